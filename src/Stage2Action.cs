using UnityEngine;
using UnityEngine.UI;

public class Stage2Action : MonoBehaviour
{

    [SerializeField] GameObject object_door;
    [SerializeField] GameObject obj_boss;
    [SerializeField] GameObject obj_dummyShelf;
    [SerializeField] GameObject object_key;
    [SerializeField] GameObject[] obj_paper;
    [SerializeField] GameObject[] obj_paper_a;
    [SerializeField] GameObject obj_switch;
    [SerializeField] GameObject obj_bookShelf;
    [SerializeField] GameObject obj_hole;

    //DoorImage
    [SerializeField] Sprite image_door_open; //「扉開けた」画像
    [SerializeField] Sprite image_switch2; //「スイッチ押した」画像

    //<allow item(key)>
    [SerializeField] Sprite itemKey;

    bool isSwitchOn; //本棚を動かすスイッチがオンか否か
    public bool isKeyDropToDoor; //鍵を扉にドロップ
    public bool hasKey; //鍵を持っているか

    int paperCount;

    [SerializeField] GameObject gameOverlap;

    [SerializeField] ItemManager itemManager;
    [SerializeField] GameObject clearManager;
    [SerializeField] GameObject gameOverManager;

    [SerializeField] SnapScrollRect snapScroll;

    public void Awake()
    {
        if (SingletonMonoBehaviour<StageManager>.Instance == null)
        {
            GameObject obj = new GameObject("StageManager");
            obj.AddComponent<StageManager>();
        }
    }

    private void OnDisable()
    {
    }

    private void OnEnable()
    {
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        if (manager != null)
        {
            manager.GetComponent<ActionManager>().AddAction(
                new ActionManager.ItemDropAction(ItemUseAction));
        }
    }


    //スイッチ
    public void OnTapSwitch()
    {
        if (isSwitchOn == true)
        {
            return;
        }
        SoundControl.Instance.playSE("s_switch", false);
        obj_switch.GetComponent<Image>().sprite = image_switch2;
        StartCoroutine(SoundControl.Instance.playDelayedSE("s_rock", 0.3f));
        LeanTween.moveLocalX(obj_bookShelf, obj_dummyShelf.transform.localPosition.x, 1f)
            .setOnStart(() =>
            {
                isSwitchOn = true;
                obj_hole.SetActive(true);
            }).setOnComplete
                (() =>
                {

                }
                );

    }

    //本
    public void OnTapPaper()
    {
        SoundControl.Instance.playSE("s_set", false);
        if (0 <= paperCount && paperCount <= 4)
        {
            obj_paper[paperCount].SetActive(false);
            obj_paper_a[paperCount].SetActive(true);
            if (paperCount == 3)
            {
                object_key.SetActive(true);
            }
            if (paperCount == 4)
            {
                obj_switch.SetActive(true);
            }
        }
        paperCount++;
    }

    //鍵
    public void onTapKey()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        object_key.SetActive(false);
        hasKey = true;
        itemManager.OnTappedItem("item/key");
        itemManager.getItemPopup("m05_key_pop");
    }

    public void onKeyUse()
    {
        SoundControl.Instance.playSE("s_door_open", false);
        object_door.GetComponent<Image>().sprite = image_door_open;
        obj_boss.SetActive(true);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1));
        StartCoroutine(SoundControl.Instance.playDelayedSE("s_ex", 0.2f));
        deleteItem("item/key");
        isKeyDropToDoor = true;
    }

    public void onTapDoor()
    {
        if (isKeyDropToDoor == false)
        {
            SoundControl.Instance.playSE("s_dont_open", false);
        }
    }

    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
#if UNITY_EDITOR
        Debug.Log(self + " : " + target + " : " + tag + " : " + targetTag);
#endif
        if (tag == "item/key" && target == "Image_door")
        {
            onKeyUse();
        }

    }

    public void onTapItemGetOk()
    {
        SoundControl.Instance.playSE("s_OK", false);
        itemManager.hideItemPop();
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        gameOverlap.SetActive(false);

    }

    public void OnTapHole()
    {
        StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, StageManager.Instance.StageNumber));

    }

    private void ResetItemList()
    {
#if UNITY_EDITOR
        Debug.Log("itemListLength:" + itemManager.itemList.Count);
#endif

        GameObject item = itemManager.item1;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (i == 0) item = itemManager.item1;
            if (i == 1) item = itemManager.item2;
            if (i == 2) item = itemManager.item3;
            if (i == 3) item = itemManager.item4;
            if (i == 4) item = itemManager.item5;
            if (item.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                item.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/key")
            {
#if UNITY_EDITOR
                Debug.Log("itemNum:" + i);
#endif
                item.GetComponent<Image>().sprite = itemKey;
                item.tag = "item/key";
                item.SetActive(true);
            }
        }
    }

    //アイテム追加
    private void addItem(string item)
    {
        bool isAdded = false;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (itemManager.itemList[i] != null)
            {
                if (itemManager.itemList[i] == "ITEM_NONE")
                {
                    itemManager.itemList[i] = item;
                    isAdded = true;
                    break;
                }
            }
        }
        if (isAdded == false)
        {
            itemManager.itemList.Add(item);
        }

        ResetItemList();
    }
    //アイテム削除
    private void deleteItem(string item)
    {
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (item == itemManager.itemList[i])
            {
                itemManager.itemList[i] = "ITEM_NONE";
            }
        }
        ResetItemList();
    }
}
