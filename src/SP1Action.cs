/*
 * Runs one room of a tap-driven scene: a rack, a window, a pot that hides a key, and a locked
 * door. Tapping the open pot's key records it with itemManager and shows a popup, and
 * onTapItemGetOk then writes the item into itemManager.itemList and redraws the five slot objects.
 * Dropping the key on the object named Image_door arrives through ItemUseAction, which opens the
 * door and sets isKeyDropToDoor. A later tap on that door plays a cutscene split over two
 * coroutines that selects stage 32 and fades to the spa scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SP1Action : MonoBehaviour
{
    [SerializeField]
    private GameObject object_door;
    [SerializeField]
    private GameObject obj_rack;
    [SerializeField]
    private GameObject obj_rack2;
    [SerializeField]
    private GameObject obj_window;
    [SerializeField]
    private GameObject obj_key;
    [SerializeField]
    private GameObject obj_pot;
    [SerializeField]
    private GameObject obj_pot2;
    [SerializeField]
    private GameObject obj_young_boss;
    [SerializeField]
    private GameObject obj_young_boss2;
    [SerializeField]
    private GameObject obj_young_boss_target;
    [SerializeField]
    private GameObject obj_president;
    [SerializeField]
    private GameObject obj_president_target;
    
    

    [SerializeField]
    private Sprite image_door_open;
    [SerializeField]
    private Sprite image_youngBoss2;
    [SerializeField]
    private Sprite image_window_open;
    [SerializeField]
    private Sprite image_window_close;



    [SerializeField]
    private Sprite itemImgKey;

    /// <summary>
    /// isOpenedPod is the state OnTapPotAuto reads and isPotTapped the one OnTapPot2 reads;
    /// resetPot clears both, so either handler starts from a closed pot after it runs.
    /// </summary>
    bool isOpenedPod = false;//ポッドが開いてるかどうか
    bool isKeyDropToDoor = false;//扉に鍵が落ちているかどうか
    bool isWindowOpen = false;
    bool isRackOpen = false;
    /// <summary>
    /// hasKey turns true at pickup and is never cleared, so reopening the pot keeps obj_key hidden.
    /// </summary>
    bool hasKey = false;
    bool canTapDoor = false;
    bool isDoorOpened = false;
    bool isPotTapped = false;

    [SerializeField]
    private GameObject gameOverlap;
    [SerializeField]
    private ItemManager itemManager;//アイテムのList受け渡し用のオブジェクト
    [SerializeField]
    GameObject clearManager;
    [SerializeField]
    GameObject gameOverManager;

    [SerializeField]  SnapScrollRect snapScroll;

    float podPosY;
    
    public void Awake()
    {
        // Awake runs before OnEnable, so when the singleton reports no StageManager one is created
        // here before any tap handler or the cutscene reads it.
        if (SingletonMonoBehaviour<StageManager>.Instance == null)
        {
            var stageManager = new GameObject("StageManager");
            stageManager.AddComponent<StageManager>();
        }
    }

    void OnDisable()
    {
		
    }

    void OnEnable()
    {
        //アイテム使用を監視
        GameObject objMgr = GameObject.FindGameObjectWithTag("Manager");
        if (objMgr != null)
        {
            // Registers ItemUseAction with the ActionManager on the object tagged Manager; when no
            // such object exists, registration is skipped and item drops are not routed to this
            // class.
            objMgr.GetComponent<ActionManager>().AddAction(new ActionManager.ItemDropAction(ItemUseAction));
        }
        BgmManager.Instance.StopImmediately();
    }
    public void OnTapRac()//棚をタップ
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_open", false);
        // Swaps the closed rack object for the open one and back, so exactly one of obj_rack and
        // obj_rack2 is active after each tap.
        if (!isRackOpen)
        {
            obj_rack.SetActive(false);
            obj_rack2.SetActive(true);
            isRackOpen = true;
        }
        else
        {
            obj_rack.SetActive(true);
            obj_rack2.SetActive(false);
            isRackOpen = false;
        }
        gameOverlap.SetActive(false);
    }

    public void OnTapWindow()//窓をタップ
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_open",false);
        if (!isWindowOpen)
        {
            obj_window.GetComponent<Image>().sprite = image_window_open;
            isWindowOpen = true;
        }
        else
        {
            obj_window.GetComponent<Image>().sprite = image_window_close;
            isWindowOpen = false;
        }
        gameOverlap.SetActive(false);
    }
    public void OnTapPotAuto()//ポッドをタップした時(2秒後自動で閉じる)
    {
        if (!isOpenedPod)
        {
            SoundControl.Instance.playSE("s_set", false);
            isOpenedPod = true;
            // The key shows only while the pot is open and only until it has been taken.
            obj_key.SetActive(!hasKey);
            obj_pot.SetActive(false);
            obj_pot2.SetActive(true);
            // Closes the pot after 2 seconds unless a second tap closes it first; in that case
            // resetPot's CancelInvoke drops this pending call.
            Invoke("resetPot", 2);
        }
        else
        {
            SoundControl.Instance.playSE("s_set",false);
            resetPot();
        }
    }

    public void resetPot()//ポッドを閉じる
    {
        // CancelInvoke with no argument cancels every pending Invoke on this component, which is
        // how a manual close stops the timed one.
        CancelInvoke();
        SoundControl.Instance.playSE("s_set",false);
        obj_key.SetActive(false);
        obj_pot2.SetActive(false);
        obj_pot.SetActive(true);
        isOpenedPod = false;
        isPotTapped = false;
    }

    public void OnTapPot2()//ポッドをタップした時
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_open", false);
        if (!isPotTapped)
        {
            obj_pot.SetActive(false);
            obj_pot2.SetActive(true);
            // Same reveal rule as OnTapPotAuto, but without a timer: the pot stays open until
            // tapped again or resetPot runs.
            obj_key.SetActive(!hasKey);
            isPotTapped = true;
        }
        else
        {
            obj_pot.SetActive(true);
            obj_pot2.SetActive(false);
            obj_key.SetActive(false);
            isPotTapped = false;
        }
        gameOverlap.SetActive(false);
    }

    public void OnTapKey()//鍵をタップした時
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get",false);
        // The key is marked taken before resetPot closes the pot, so a later reopening does not
        // show it again.
        hasKey = true;
        obj_key.SetActive(false);
        // gameOverlap stays active after this; onTapItemGetOk later adds itemManager.tappedItem to
        // the list and turns the overlap off once the popup is confirmed.
        itemManager.OnTappedItem("item/key");
        itemManager.getItemPopup("m05_key_pop");
        resetPot();
    }
    public void OnKeyUse()//鍵を使った時
    {
        SoundControl.Instance.playSE("s_door_open",false);
        object_door.GetComponent<Image>().sprite = image_door_open;       
        // Turns every key entry into ITEM_NONE and redraws the slots, so the key leaves the
        // inventory once it opens the door.
        deleteItem("item/key");
        // From now on onTapLockedDoor starts the cutscene instead of playing the refusal sound.
        isKeyDropToDoor = true;
    }

    public void onTapLockedDoor()//鍵のかかった扉にタップした時
    {
        if (!isKeyDropToDoor)
        {
            SoundControl.Instance.playSE("s_dont_open",false);
        }
        else
        {
            StartCoroutine(doSp1());
        }
    }
    private IEnumerator doSp1()
    {
        gameOverlap.SetActive(true);
        obj_young_boss.SetActive(true);
        // The young boss tweens to its target over 2 seconds and the wait below matches it, so the
        // president appears only after the boss has arrived.
        LeanTween.moveLocal(obj_young_boss,  obj_young_boss_target.transform.localPosition, 2);
        yield return new WaitForSeconds(2);
        obj_president.SetActive(true);
        // The rest of the sequence runs in a second coroutine started from this tween's completion
        // callback, 0.5 seconds after the president starts moving.
        LeanTween.moveLocalX(obj_president, obj_president_target.transform.localPosition.x, 0.5f).setOnComplete(() =>{
            StartCoroutine(doSP1_after());
        });
        yield break;
    }

    private IEnumerator doSP1_after()
    {
        yield return new WaitForSeconds(1.5f);
        obj_young_boss.SetActive(false);
        obj_young_boss2.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        obj_young_boss.GetComponent<Image>().sprite = image_youngBoss2;
        // Stage 32 is selected on the StageManager that Awake ensures, 2 seconds before the fade
        // to the spa scene.
        SingletonMonoBehaviour<StageManager>.Instance.selectStage(32);
        yield return new WaitForSeconds(2);
        SingletonMonoBehaviour<SceneFader>.Instance.setFadeTarget(gameOverlap);
        SingletonMonoBehaviour<SceneFader>.Instance.FadeOutToScene("spa", 4);
    }

    //アイテム使用時に起動、targetは自分以外のobjectの名前
    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        // Only the key dropped on the object named Image_door has an effect; every other item and
        // target pair is ignored.
        if ((tag == "item/key") && (target == "Image_door"))
        {
            OnKeyUse();
        }
        
    }

    public void onTapItemGetOk()
    {
        SoundControl.Instance.playSE("s_OK",false);

        itemManager.hideItemPop();
        // Adds whatever itemManager.tappedItem holds, then resets slot positions and releases the
        // gameOverlap that the pickup handler left active.
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        gameOverlap.SetActive(false);
    }

    private void ResetItemList()
    {
        // Maps list indexes 0 to 4 onto item1 to item5; indexes past 4 keep item5, since no branch
        // reassigns it. An active slot whose entry is ITEM_NONE is hidden, a key entry gets the
        // key sprite and the item/key tag that ItemUseAction compares, and any other entry leaves
        // its object as it is. Example: ["ITEM_NONE", "item/key"] hides item1 if shown and shows
        // the key in item2.
        GameObject checkItem = itemManager.item1;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (i == 0)
            {
                checkItem = itemManager.item1;
            }
            if (i == 1)
            {
                checkItem = itemManager.item2;
            }
            if (i == 2)
            {
                checkItem = itemManager.item3;
            }
            if (i == 3)
            {
                checkItem = itemManager.item4;
            }
            if (i == 4)
            {
                checkItem = itemManager.item5;
            }
            if (checkItem.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                checkItem.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/key")
            {
                checkItem.GetComponent<Image>().sprite = itemImgKey;
                checkItem.tag = "item/key";
                checkItem.SetActive(true);
            }
        }
    }

    private void addItem(string item)
    {
        // Reuses the first ITEM_NONE entry so items keep their slot positions, and grows the list
        // only when none is free; null entries are skipped. Example: adding item/key to
        // [ITEM_NONE, ITEM_NONE] fills index 0, while adding it to an empty list appends it as
        // index 0.
        bool isAdded = false;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (itemManager.itemList[i] != null && itemManager.itemList[i] == "ITEM_NONE")
            {
                itemManager.itemList[i] = item;
                isAdded = true;
                break;
            }
        }
        if (isAdded == false)
            itemManager.itemList.Add(item);
        ResetItemList();
    }

    private void deleteItem(string item)
    {
        // Every matching entry, duplicates included, becomes ITEM_NONE instead of being removed,
        // so the list length and other items' indexes stay the same; an absent item changes
        // nothing but triggers the redraw.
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
