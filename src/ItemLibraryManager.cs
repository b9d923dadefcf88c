/*
 * Drives the item library screen. Awake shows each item window only if PlayerPrefs marks that item
 * as owned. onTapItem fills a popup with the image, name and detail from the current language's
 * tables: Taiwanese Chinese, simplified Chinese, Korean, English, or Const as the fallback. The
 * tag table is indexed by itemID + 1, while the name and detail arrays use itemID. dummyPane is
 * shown with the popup, and hideItemPop turns both off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class ItemLibraryManager : MonoBehaviour
{
    [SerializeField]
    private GameObject itemPopPanel;
    [SerializeField]
    private GameObject itemPopupImage;
    [SerializeField]
    private Text itemName;
    [SerializeField]
    private Text itemDetail;
    [SerializeField]
    private GameObject dummyPane;

    /// <summary>
    /// A window's array index is the itemID passed to checkItemOwnStatus; null entries are skipped.
    /// </summary>
    [SerializeField]
    private GameObject[] itemWindows;

    private ADManager admobManager;

    void Awake()
    {
        itemPopPanel.SetActive(false);

        // Example: window 0 checks the tag at ItemDicToName[1].
        for(int i=0;i<itemWindows.Length;i++)
        {
            if (itemWindows[i] != null)
            {
                if (checkItemOwnStatus(i))
                {
                    itemWindows[i].SetActive(true);
                }else
                {
                    itemWindows[i].SetActive(false);
                }
            }
        }
    }

    public void onTapItem(int itemID)
    {
        // dummyPane is turned on before the popup and stays on until hideItemPop.
        dummyPane.SetActive(true);

        SoundControl.Instance.playSE("s_get");

        if(SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseTW()){   // ChineseTW
            // Example: itemID 4 reads tag ItemDicToName[5] for the sprite "Item/<tag>" but
            // ItemName[4] and ItemDetail[4] for the text.
            string itemNameTag = ConstZh_TW.ItemDicToName[itemID + 1];
            itemPopupImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/" + itemNameTag);
            itemName.text = ConstZh_TW.ItemName[itemID];
            itemName.font = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemTitleFont();
            itemDetail.text = ConstZh_TW.ItemDetail[itemID];
            itemDetail.font = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemTextFont();
            itemDetail.fontSize = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemDetailFontSize();
        }else if(SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseCH()){   // ChineseCH
            string itemNameTag = ConstZh_CN.ItemDicToName[itemID + 1];
            itemPopupImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/" + itemNameTag);
            itemName.text = ConstZh_CN.ItemName[itemID];
            itemName.font = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemTitleFont();
            itemDetail.text = ConstZh_CN.ItemDetail[itemID];
            itemDetail.font = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemTextFont();
            itemDetail.fontSize = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemDetailFontSize();
        } else if(SingletonMonoBehaviour<LocalizeUtil>.Instance.isKorea()) {    // Koria
            string itemNameTag = ConstKo.ItemDicToName[itemID + 1];
            itemPopupImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/" + itemNameTag);
            itemName.text = ConstKo.ItemName[itemID];
            itemName.font = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemTitleFont();
            itemDetail.text = ConstKo.ItemDetail[itemID];
            itemDetail.font = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemTextFont();
            itemDetail.fontSize = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemDetailFontSize();
        } else if(SingletonMonoBehaviour<LocalizeUtil>.Instance.isEnglish()){  // English
            string itemNameTag = ConstEn.ItemDicToName[itemID + 1];
            itemPopupImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/" + itemNameTag);          
            itemName.text = ConstEn.ItemName[itemID];
            itemName.font = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemTitleFont();
            itemDetail.text = ConstEn.ItemDetail[itemID];
            itemDetail.font = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemTextFont();
            itemDetail.fontSize = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemDetailFontSize();            
        }else
        {
            // Reached when none of the four language checks match; fonts and size still come from
            // LocalizeUtil.
            string itemNameTag = Const.ItemDicToName[itemID + 1];
            itemPopupImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/" + itemNameTag);
            itemName.text = Const.ItemName[itemID];
            itemName.font = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemTitleFont();
            itemDetail.text = Const.ItemDetail[itemID];
            itemDetail.font = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemTextFont();
            itemDetail.fontSize = SingletonMonoBehaviour<LocalizeUtil>.Instance.getItemDetailFontSize();
        }

        itemPopPanel.SetActive(true);
    }
    
    public void onTapHome()
    {
        SingletonMonoBehaviour<ADManager>.Instance.hideBannerADs();
        SoundControl.Instance.playSE("s_OK");
        // The scene change is deferred by the 0.1 s wait in LoadScene.
        StartCoroutine(LoadScene("title"));
    }

    public IEnumerator LoadScene (string sceneName)
    {
        yield return new WaitForSeconds(0.1f);
        
        SceneManager.LoadScene(sceneName);
    }

    /// <summary>
    /// Plays the OK sound and returns the stored "ITEM_COUNT", or 0 if it was never saved.
    /// </summary>
    public int getItemCount()
    {
        SoundControl.Instance.playSE("s_OK");
        return PlayerPrefs.GetInt("ITEM_COUNT", 0);
            
    }

    public bool checkItemOwnStatus(int itemID)
    {

        // Starts from the Const tag and replaces it with the first matching language's tag, so the
        // PlayerPrefs key is built from the current language's table.
        string itemNameTag = Const.ItemDicToName[itemID + 1];
        if(SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseTW()){    // ChineseTW
            itemNameTag= ConstZh_TW.ItemDicToName[itemID+1];
        }else if(SingletonMonoBehaviour<LocalizeUtil>.Instance.isChineseCH()){    // ChineseCH
            itemNameTag = ConstZh_CN.ItemDicToName[itemID + 1];
        }else if(SingletonMonoBehaviour<LocalizeUtil>.Instance.isKorea()) {    // Koria
            itemNameTag= ConstKo.ItemDicToName[itemID+1];
        }else if(SingletonMonoBehaviour<LocalizeUtil>.Instance.isEnglish()){  // English
            itemNameTag= ConstEn.ItemDicToName[itemID+1];          
        }


        int itemOwnStatus = PlayerPrefs.GetInt("ITEM_OWN_" + itemNameTag, 0);
        // A missing key reads as 0 and counts as not owned; any nonzero value counts as owned.
        if (itemOwnStatus == 0)
        {
            return false;
        }
        return true;
    }

    public void hideItemPop()
    {

        SoundControl.Instance.playSE("s_OK");

        itemPopPanel.SetActive(false);        
        dummyPane.SetActive(false);


    }


}
