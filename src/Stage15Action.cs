/*
 * Runs one stage's interactions. UI buttons call the public OnTap methods, and OnEnable registers
 * ItemUseAction with the ActionManager, so dropping an inventory slot on a scene object is handled
 * by matching the slot's tag and the target's name. Picking something up hides it, records it in
 * ItemManager and shows a popup; onTapItemGetOk then stores it in itemManager.itemList, and
 * ResetItemList redraws the slots from that list. Using an item removes it with deleteItem and
 * plays a coroutine or tween. gameOverlap stays active until the popup is confirmed or an
 * animation finishes; on paths that end in clear or game over, it is not turned off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage15Action : MonoBehaviour
{
    [SerializeField] private GameObject object_door; //ドアのGameObject

    [SerializeField] private GameObject obj_step; // 踏み台
    [SerializeField] private GameObject obj_locker1; // ロッカー1
    [SerializeField] private GameObject obj_locker2; // ロッカー2
    [SerializeField] private GameObject obj_boss32; // ボス君2
    [SerializeField] private GameObject obj_net; // 網
    [SerializeField] private GameObject obj_step2; // 踏み台2
    [SerializeField] private GameObject obj_player2; // 踏み台2の上に乗るプレイヤー
    [SerializeField] private GameObject obj_player22; // 踏み台2の上に乗るプレイヤー
    [SerializeField] private GameObject target_step; // ターゲットの踏み台

    [SerializeField] private GameObject obj_spider2; // 蜘蛛2
    [SerializeField] private GameObject target_spider; // ターゲットの蜘蛛

    [SerializeField] private GameObject obj_anim; // アニメーションオブジェクト
    [SerializeField] private GameObject obj_anim_player1; // プレイヤー1のアニメーションオブジェクト
    [SerializeField] private GameObject obj_anim_player2; // プレイヤー2のアニメーションオブジェクト

    [SerializeField] private GameObject obj_web; // 蜘蛛の巣
    [SerializeField] private GameObject obj_spider; // 蜘蛛
    [SerializeField] private GameObject obj_thread; // 糸
    [SerializeField] private GameObject target_thread; // ターゲットの糸

    [SerializeField] private GameObject obj_otu1; // おつ
    [SerializeField] private GameObject obj_otu2; // おつ

    [SerializeField] private Sprite image_door_open; // ドアアル開封後の画像データ

    [SerializeField] private Sprite image_locker_open; // ロッカー開封後の画像データ
    [SerializeField] private Sprite image_locker_close; // ロッカー未封後の画像データ

    // items
    [SerializeField] private Sprite itemImgStep; // 踏み台
    [SerializeField] private Sprite itemImgNet; // 網
    [SerializeField] private Sprite itemImgSpider; // 蜘蛛

    /// <summary>
    /// Read by onTapLockedDoor: false plays the refusal sound, true starts doClear with 5 and the
    /// stage number.
    /// </summary>
    private bool isKeyDropToDoor = false; // 鍵をドアにドラッグ&ドロップしたかどうかを表すフラグ
    private bool isLocker1Opened = false; // ロッカー1が開いているかどうかを表すフラグ
    private bool isLocker2Opened = false; // ロッカー2が開いているかどうかを表すフラグ
    /// <summary>
    /// Set when the net is picked up, so reopening locker 1 no longer shows the net.
    /// </summary>
    private bool hasNet = false;
    private bool isSceneChanged = false;
    private bool canTapDoor = false;
    private bool isDoorOpened = false;

    [SerializeField] private GameObject gameOverlap; // 全体を覆うボタン
    [SerializeField] private ItemManager itemManager;	// アイテムマネージャー
    [SerializeField] private GameObject clearManager; // クリアマネージャー
    [SerializeField] private GameObject gameOverManager;	// ゲームオーバーオブジェクト
    [SerializeField] private SnapScrollRect snapScroll;

    /// <summary>
    /// Awake runs before OnEnable and creates a StageManager when Instance is null, because the
    /// clear calls read SingletonMonoBehaviour&lt;StageManager&gt;.Instance.StageNumber.
    /// </summary>
    public void Awake() {
        // StageManagerが存在しなければ、ここで作る
        if(SingletonMonoBehaviour<StageManager>.Instance == null) {
                GameObject obj = new GameObject("StageManager");
                obj.AddComponent<StageManager>();
        }
    }

    private void OnDisable()
    {
    }

    void OnEnable()
    {
        // When no object tagged Manager exists, registration is skipped and item drags never reach
        // ItemUseAction.
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        if (manager != null)
        {
            manager.GetComponent<ActionManager>().AddAction(ItemUseAction);
        }
    }


    /// <summary>
    /// This tap leads straight to game over: the overlap blocks further input, obj_otu1 is swapped
    /// for obj_otu2 and doGameOver starts with 2 and 1.0f. The overlap is never released on this
    /// path.
    /// </summary>
    public void OnTapOtu() {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        obj_otu1.SetActive(false);
        obj_otu2.SetActive(true);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2,1.0f));
    }


    //踏み台をタップした時の処理
    public void OnTapStep()
    {
        // The overlap stays on until onTapItemGetOk, which adds the item recorded here by
        // OnTappedItem to the inventory.
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_step.SetActive(false);
        itemManager.OnTappedItem("item/step");
        itemManager.getItemPopup("m213_step_pop");
    }

    //網をタップした時の処理
    public void OnTapNet()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_net.SetActive(false);
        hasNet = true;
        itemManager.OnTappedItem("item/net");
        itemManager.getItemPopup("m80_net_pop");
    }

    /// <summary>
    /// id 0 toggles locker 1 and id 1 toggles locker 2, swapping the sprite and showing or hiding
    /// the contents; any other id only plays the sound. Locker 1 shows the net only while hasNet is
    /// false, so opening it after OnTapNet leaves obj_net hidden. Locker 2 shows obj_boss32 while
    /// open.
    /// </summary>
    public void OnTapLocker(int id) {
        SoundControl.Instance.playSE("s_locker", false);

        if (id == 0)
        {
            if (!isLocker1Opened) // ロッカーが閉じている場合
            {
                obj_locker1.GetComponent<Image>().sprite = image_locker_open;
                isLocker1Opened = true;
                obj_net.SetActive(!hasNet);
            }
            else // ロッカーが開いている場合
            {
                obj_locker1.GetComponent<Image>().sprite = image_locker_close;
                isLocker1Opened = false;
                obj_net.SetActive(false);
            }
        }
        else if (id == 1)
        {
            if (!isLocker2Opened) // ロッカーが閉じている場合
            {
                obj_locker2.GetComponent<Image>().sprite = image_locker_open;
                isLocker2Opened = true;
                obj_boss32.SetActive(true);
            }
            else // ロッカーが開いている場合
            {
                obj_locker2.GetComponent<Image>().sprite = image_locker_close;
                isLocker2Opened = false;
                obj_boss32.SetActive(false);
            }
        }
    }

    // 鍵をかけられたドアのタップ処理
    public void onTapLockedDoor() {
        // 鍵をかけられたドアのタップ処理
        if(!isKeyDropToDoor) {
            // 鍵が刺さっていない場合
            SoundControl.Instance.playSE("s_dont_open", false);
        } else {
            // ゲームクリアページに飛ぶ
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(5, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
        }
    }


    /// <summary>
    /// Called by ActionManager after a drag. Only the slot's tag and the target's GameObject name
    /// are compared; self and targetTag are not read, and any other pairing does nothing. The tags
    /// are the strings ResetItemList writes to each slot.
    /// </summary>
    public void ItemUseAction(string self, string target, string tag, string targetTag) {
        // self:アイテムの名前の文字列、tag:アイテムのタグの文字列、target:ドラッグ先の名前の文字列、targetTag:ドラッグ先のタグの文字列
        if (tag == "item/step" && target == "target_step")
        {
            OnUseStep();
        }
        else if (tag == "item/net" && target == "obj_spider")
        {
            OnUseNet();
        }
        else if (tag == "item/spider" && target == "obj_web")
        {
            OnUseSpider();
        }
    }

    public void OnTapThread()
    {
        // The overlap is never released here, because this path ends in the clear sequence.
        gameOverlap.SetActive(true);
        StartCoroutine(doAnim7());
    }

    IEnumerator doAnim7() {
        // The tween returns at once, so the loop below runs alongside it. obj_anim rises to local
        // Y 800 over 3 seconds, and then doClear starts with 18 and the stage number.
        LeanTween.moveLocalY(obj_anim, 800, 3.0f).setOnComplete(() =>
        {
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(18, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
        }); ;
        // Five rounds of two 0.5 second waits take 5 seconds, so the player frames keep
        // alternating for about 2 seconds after the clear coroutine has begun, ending with
        // obj_anim_player2 shown.
        for (int i = 0; i < 5; i++)
        {
            obj_anim_player1.SetActive(true);
            obj_anim_player2.SetActive(false);
            yield return new WaitForSeconds(0.5f);
            obj_anim_player1.SetActive(false);
            obj_anim_player2.SetActive(true);
            yield return new WaitForSeconds(0.5f);
        }
    }



    private void OnUseSpider() {
        // The spider leaves the inventory before the animation, so its slot is hidden at once; the
        // overlap stays on until the last tween in doSpider completes.
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);
        deleteItem("item/spider");
        StartCoroutine(doSpider());
    }

    /// <summary>
    /// Timeline: spider2 appears, then a 0.3 s wait, a 0.5 s tween delay and a 1 s move to
    /// target_spider's local position. The thread then appears and takes 1 s to drop, so input is
    /// released after about 2.8 s.
    /// </summary>
    IEnumerator doSpider() {
        obj_spider2.SetActive(true);
        yield return new WaitForSeconds(0.3f);
        LeanTween.moveLocal(obj_spider2, target_spider.transform.localPosition, 1.0f).setDelay(0.5f).setOnComplete(()=> {
            obj_thread.SetActive(true);
            SoundControl.Instance.playSE("s_star", false);
            // Only the local Y is tweened, so the thread keeps its current X and Z.
            LeanTween.moveLocalY(obj_thread, target_thread.transform.localPosition.y, 1.0f).setOnComplete(()=> {
                gameOverlap.SetActive(false);
            });
        });
    }

    private void OnUseNet() {
        // Dropping the net on obj_spider hides the spider in the scene and makes it the pending
        // item; as with other pickups, the overlap is released in onTapItemGetOk.
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_spider.SetActive(false);
        itemManager.OnTappedItem("item/spider");
        itemManager.getItemPopup("m81_spider1_pop");
    }

    // 踏み台使用処理
    private void OnUseStep() {
        // The step leaves the inventory, and doStep ends in game over, so the overlap is never
        // released.
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);
        deleteItem("item/step");
        StartCoroutine(doStep());
    }

    /// <summary>
    /// After a 1 second pause the player object is swapped and the step is tipped to -110 degrees
    /// around Z. The tween has duration 0, so the tilt is instant. Then the web is hidden and
    /// doGameOver starts with 4 and 1.0f.
    /// </summary>
    IEnumerator doStep() {
        obj_step2.SetActive(true);
        obj_player2.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        SoundControl.Instance.playSE("s_drop", false);
        obj_player2.SetActive(false);
        obj_player22.SetActive(true);
        LeanTween.rotateZ(obj_step2, -110f, 0);
        obj_web.SetActive(false);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(4,1.0f));
    }

    //道具入手ポップアップのOKボタンを押したときの処理
    public void onTapItemGetOk() {
        // Final step of every pickup. addItem stores itemManager.tappedItem before ResetAllItemPos
        // runs, so the new entry is already in the list; only then is the overlap released.
        SoundControl.Instance.playSE("s_OK", false);
        itemManager.hideItemPop();	// アイテムポップアップ非表示
        addItem(itemManager.tappedItem);	// 道具アイテムリストに入手した道具を登録
        itemManager.ResetAllItemPos();	// 獲得した道具を登録順に並び替える
        gameOverlap.SetActive(false); // オーバーラップを解除
    }

    //道具画像を変更する処理
    private void ResetItemList() {
        // Redraws the inventory: itemList indexes 0 to 4 map to slots item1 to item5, and an index
        // of 5 or more reuses item5 because obj keeps its last value. ITEM_NONE hides an active
        // slot; a known item sets the slot's sprite and GameObject tag; any other string leaves
        // the slot untouched. Example: [item/step, ITEM_NONE, item/net] shows the step in item1,
        // hides item2 and shows the net in item3.
        GameObject obj = itemManager.item1;
        for (int ind = 0; ind < itemManager.itemList.Count; ind++)
        {
            if (ind == 0)
            {
                obj = itemManager.item1;
            }
            if (ind == 1)
            {
                obj = itemManager.item2;
            }
            if (ind == 2)
            {
                obj = itemManager.item3;
            }
            if (ind == 3)
            {
                obj = itemManager.item4;
            }
            if (ind == 4)
            {
                obj = itemManager.item5;
            }
            if (obj.activeSelf && itemManager.itemList[ind] == "ITEM_NONE")
            {
                obj.SetActive(false);
            }
            else if (itemManager.itemList[ind] == "item/step")
            {
                obj.GetComponent<Image>().sprite = itemImgStep;
                // Unity throws when assigning a tag missing from the Tag Manager, so each item
                // string here must be defined as a tag.
                obj.tag = "item/step";
                obj.SetActive(true);
            }
            else if (itemManager.itemList[ind] == "item/net")
            {
                obj.GetComponent<Image>().sprite = itemImgNet;
                obj.tag = "item/net";
                obj.SetActive(true);
            }
            else if (itemManager.itemList[ind] == "item/spider")
            {
                obj.GetComponent<Image>().sprite = itemImgSpider;
                obj.tag = "item/spider";
                obj.SetActive(true);
            }
        }
    }

    //道具を追加する処理１(引数：アイテム名)
    private void addItem(string item) {
        // Fills the first ITEM_NONE entry, skipping nulls, and appends only when none is free, so
        // removed items leave holes that the next pickup reuses. Example: [item/step, ITEM_NONE]
        // plus item/net becomes [item/step, item/net] with no growth.
        bool isAdded = false;
        for (int ind = 0; ind < itemManager.itemList.Count; ind++)
        {
            if (itemManager.itemList[ind] != null)
            {
                if (itemManager.itemList[ind] == "ITEM_NONE")
                {
                    itemManager.itemList[ind] = item;
                    isAdded = true;
                    break;
                }
            }
        }
        if (!isAdded)
        {
            itemManager.itemList.Add(item);
        }
        ResetItemList();
    }

    /// <summary>
    /// Each matching entry, duplicates included, becomes ITEM_NONE rather than being removed, so
    /// the list length and other items' positions stay fixed. A name not in the list changes
    /// nothing but still triggers a redraw.
    /// </summary>
    private void deleteItem(string item)
    {
        for (int ind = 0; ind < itemManager.itemList.Count; ind++)
        {
            if (item == itemManager.itemList[ind])
            {
                itemManager.itemList[ind] = "ITEM_NONE";
            }
        }
        ResetItemList();
    }
}
