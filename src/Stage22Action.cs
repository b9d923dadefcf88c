/*
 * Runs one stage of a tap-and-drop puzzle. Three lockers toggle open and closed, and the rod can
 * be picked up from the second one. Dropping the rod on the wig box or on a yanky figure plays a
 * timed sequence. Drops arrive through ItemUseAction, which is registered with the ActionManager
 * when the object is enabled. Pickups show an ItemManager popup and only enter itemList when
 * onTapItemGetOk runs; ResetItemList then redraws up to five slots. gameOverlap is switched on
 * when an action starts and is switched off again only by paths that do not end in game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds per-stage progress in plain bool flags that are never saved. canTapDoor is the gate
/// between the yanky animation and the stage clear.
/// </summary>
public class Stage22Action : MonoBehaviour
{
    /// <summary>
    /// 扉のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject object_door;

    /// <summary>
    /// 社長１のオブジェクト(アニメ時のイベントタップ用)
    /// </summary>
    [SerializeField]
    private GameObject obj_boss;

    /// <summary>
    /// 社長２のオブジェクト(アニメーション終了後一枚絵)
    /// </summary>
    [SerializeField]
    private GameObject obj_boss2;

    /// <summary>
    /// ズラのオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject obj_zura;

    /// <summary>
    /// 棒２のオブジェクト(ズラ用)
    /// </summary>
    [SerializeField]
    private GameObject obj_rod2;

    /// <summary>
    /// ヤンキー１のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject obj_yanky1;

    /// <summary>
    /// ヤンキー２のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject obj_yanky2;

    /// <summary>
    /// 13anim用オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject obj_anim13;

    /// <summary>
    /// アニメーションヤンキー１のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject ani_yank1;

    /// <summary>
    /// アニメーションヤンキーのオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject ani_yank2;

    /// <summary>
    /// アニメーション社長のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject ani_boss;

    /// <summary>
    /// アニメーション後画像のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject obj_after_anim;

    /// <summary>
    /// ロッカー１のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject obj_locker1;

    /// <summary>
    /// ロッカー２のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject obj_locker2;

    /// <summary>
    /// ロッカー３のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject obj_locker3;

    /// <summary>
    /// 棒のオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject obj_rod;

    /// <summary>
    /// 扉開いた画像
    /// </summary>
    [SerializeField]
    private Sprite image_door_open;

    /// <summary>
    /// ロッカー開いた画像
    /// </summary>
    [SerializeField]
    private Sprite image_locker_open;

    /// <summary>
    /// ロッカー閉じた画像
    /// </summary>
    [SerializeField]
    private Sprite image_locker_close;

    /// <summary>
    /// 棒アイテム用の画像
    /// </summary>
    [SerializeField]
    private Sprite itemImgRod;

    /// <summary>
    /// ズラアイテム用の画像
    /// </summary>
    [SerializeField]
    private Sprite itemImgZura;

    /// <summary>
    /// カギを扉に使ったフラグ
    /// </summary>
    private bool isKeyDropToDoor = false;

    /// <summary>
    /// カギの取得フラグ
    /// </summary>
    private bool hasKey = false;

    /// <summary>
    /// 棒の取得フラグ
    /// </summary>
    private bool hasRod = false;

    /// <summary>
    /// ロッカー１を開けたフラグ
    /// </summary>
    private bool isLocker1Opened = false;

    /// <summary>
    /// ロッカー２を開けたフラグ
    /// </summary>
    private bool isLocker2Opened = false;

    /// <summary>
    /// ロッカー３を開けたフラグ
    /// </summary>
    private bool isLocker3Opened = false;

    /// <summary>
    /// アニメ１３を開始したか
    /// </summary>
    private bool isAnimStarted = false;

    /// <summary>
    /// 扉がタップできるか
    /// </summary>
    private bool canTapDoor = false;

    /// <summary>
    /// 扉が開いたか
    /// </summary>
    private bool isDoorOpened = false;

    /// <summary>
    /// ゲームオーバー用Overlap
    /// </summary>
    [SerializeField]
    private GameObject gameOverlap;

    /// <summary>
    /// アイテムマネージャー
    /// </summary>
    [SerializeField]
    private ItemManager itemManager;

    /// <summary>
    /// 次画面遷移処理を担うクラス
    /// </summary>
    [SerializeField]
    private GameObject clearManager;

    /// <summary>
    /// ゲームオーバー処理
    /// </summary>
    [SerializeField]
    private GameObject gameOverManager;

    /// <summary>
    /// SnapScrollRect
    /// </summary>
    [SerializeField]
    private SnapScrollRect snapScroll;

    /// <summary>
    /// StageManagerを保持しているか確認
    /// </summary>
    public void Awake()
    {
        // Creates a StageManager when none exists yet, because onTapDoor later reads
        // StageManager.Instance.StageNumber.
        if (SingletonMonoBehaviour<StageManager>.Instance == null)
        {
            var stageManager = new GameObject("StageManager");
            stageManager.AddComponent<StageManager>();
        }
    }

    /// <summary>
    /// 破棄された時の処理
    /// </summary>
    void OnDisable()
    {
    }

    /// <summary>
    /// アクティブになったときの処理
    /// </summary>
    void OnEnable()
    {
        // Registration depends on an object tagged "Manager" existing when this component is
        // enabled. If none is found, dropped items never reach ItemUseAction.
        GameObject actionManagerObj = GameObject.FindGameObjectWithTag("Manager");
        if (actionManagerObj != null)
        {
            actionManagerObj.GetComponent<ActionManager>().AddAction(ItemUseAction);
        }
    }

    /// <summary>
    /// タップされた際の処理
    /// </summary>
    public void onTapYanky()
    {
        gameOverlap.SetActive(true);
        // Tapping a yanky directly ends the stage. The overlay is shown before the game-over
        // coroutine starts.
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(12, 0.2f));
    }

    /// <summary>
    /// タップされた際の処理
    /// </summary>
    public void OnTapBoss()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex");

        // The boss image is swapped for the second boss image before game over, so that image
        // stays visible while doGameOver waits.
        obj_boss.SetActive(false);
        obj_boss2.SetActive(true);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
    }

    /// <summary>
    /// ロッカーをタップした場合の処理
    /// </summary>
    public void OnTapLocker(int id)
    {
        // The locker sound plays for any id. Only ids 0, 1 and 2 change a sprite, so any other
        // value just plays the sound.
        SoundControl.Instance.playSE("s_locker");

        if (id == 0)
        {
            if (!isLocker1Opened)
            {
                obj_locker1.GetComponent<Image>().sprite = image_locker_open;
                isLocker1Opened = true;
            }
            else
            {
                obj_locker1.GetComponent<Image>().sprite = image_locker_close;
                isLocker1Opened = false;
            }
        }
        if (id == 1)
        {
            if (!isLocker2Opened)
            {
                obj_locker2.GetComponent<Image>().sprite = image_locker_open;
                isLocker2Opened = true;

                // The rod appears only if it has not been taken yet. Once onTapRod has set hasRod
                // to true, reopening locker 2 shows an empty locker.
                obj_rod.SetActive(!hasRod);
            }
            else
            {
                obj_locker2.GetComponent<Image>().sprite = image_locker_close;
                isLocker2Opened = false;

                // Closing locker 2 always hides the rod, so the rod can only be tapped while the
                // locker is open.
                obj_rod.SetActive(false);
            }
        }
        if (id == 2)
        {
            if (!isLocker3Opened)
            {
                obj_locker3.GetComponent<Image>().sprite = image_locker_open;
                isLocker3Opened = true;
            }
            else
            {
                obj_locker3.GetComponent<Image>().sprite = image_locker_close;
                isLocker3Opened = false;
            }
        }

    }

    /// <summary>
    /// 棒をタップした際の処理
    /// </summary>
    public void onTapRod()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get");

        obj_rod.SetActive(false);
        // Setting hasRod keeps the rod from reappearing when locker 2 is opened again.
        hasRod = true;

        //アイテムマネージャー経由でポップアップを表示する
        itemManager.OnTappedItem("item/rod");
        // The rod is not yet in itemList here. It is added only when the popup's OK button calls
        // onTapItemGetOk, which reads itemManager.tappedItem.
        itemManager.getItemPopup("m88_rod1_pop");
    }

    /// <summary>
    /// 鍵を使用した際の処理
    /// </summary>
    public void onKeyUse()
    {
        SoundControl.Instance.playSE("s_door_open");

        object_door.GetComponent<Image>().sprite = image_door_open;
        obj_boss.SetActive(true);
        // The door sound plays at once and the exclamation sound follows 0.2 seconds later, while
        // the boss image is already shown.
        StartCoroutine(SoundControl.Instance.playDelayedSE("s_ex", 0.2f));

        // deleteItem replaces every "item/key" entry with "ITEM_NONE". The list keeps its length,
        // and the slot is hidden on redraw.
        deleteItem("item/key");
        isKeyDropToDoor = true;
    }

    /// <summary>
    /// タップされた際の処理
    /// </summary>
    public void onTapDoor()
    {
        // canTapDoor becomes true only at the end of doAnim13. Until then, door taps do nothing.
        if (canTapDoor)
        {
            if (!isDoorOpened)
            {
                SoundControl.Instance.playSE("s_door_open");

                object_door.GetComponent<Image>().sprite = image_door_open;
                isDoorOpened = true;
            }
            else
            {
                // After the door is open, the next tap starts the clear sequence with the current
                // stage number.
                StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(12, StageManager.Instance.StageNumber));
            }
        }
    }

    /// <summary>
    /// 棒をズラの箱にドロップした際の処理
    /// </summary>
    public void OnRodToZura()
    {
        gameOverlap.SetActive(true);
        // gameOverlap stays on after doRodZura finishes. onTapItemGetOk then leads to game over
        // for the wig instead of switching it off.
        StartCoroutine(doRodZura());
    }

    /// <summary>
    /// 棒をズラの箱にドロップした際の処理
    /// </summary>
    private IEnumerator doRodZura()
    {
        //棒２のオブジェクトをSetActive
        obj_rod2.SetActive(true);

        // The second rod image is on screen for the 1.5-second wait that follows, together with
        // this sound.
        SoundControl.Instance.playSE("s_rod");

        //1.5秒待機
        yield return new WaitForSeconds(1.5f);

        // 棒２のオブジェクトをSetActive
        obj_rod2.SetActive(false);

        //ズラのオブジェクトをSetActive
        obj_zura.SetActive(false);

        // The wig box is hidden before the pickup popup opens, so the wig cannot be taken twice.
        SoundControl.Instance.playSE("s_get");

        //アイテムマネージャー経由でポップアップを表示する
        itemManager.OnTappedItem("item/zura");
        // The wig popup leads to game over in onTapItemGetOk once OK is pressed.
        itemManager.getItemPopup("m28_hairpiece_pop");
    }

    /// <summary>
    /// 棒をヤンキーの間取りにドロップした際の処理
    /// </summary>
    public void OnRodToYanky()
    {
        gameOverlap.SetActive(true);
        StartCoroutine(doAnim13());
    }

    /// <summary>
    /// 棒をヤンキーの間取りにドロップした際の処理
    /// </summary>
    private IEnumerator doAnim13()
    {
        //ヤンキーのオブジェクトをゲーム画面から取る
        obj_yanky1.SetActive(false);
        // Both yanky figures are hidden before the animation starts, so they cannot be tapped or
        // used as drop targets during it.
        obj_yanky2.SetActive(false);

        //13anim用オブジェクトをSetActive
        obj_anim13.SetActive(true);
        // While this flag is true, Update resizes the animated images every frame.
        this.isAnimStarted = true;

        //1.5秒待機
        yield return new WaitForSeconds(1.5f);

        // 棒SE
        SoundControl.Instance.playSE("s_rod");
        //6.68秒待機
        yield return new WaitForSeconds(6.68f);

        // 何かが走り去るSE
        SoundControl.Instance.playSE("s_run");
        //2.5秒待機
        yield return new WaitForSeconds(2.5f);
        // 13anim用オブジェクトを非表示
        obj_anim13.SetActive(false);

        // The door is unlocked only here. From now on the first door tap opens it and the second
        // one clears the stage.
        this.canTapDoor = true;
        obj_after_anim.SetActive(true);

        // The boss and the wig are removed from the scene when the animation ends, so neither can
        // trigger game over afterward.
        obj_boss.SetActive(false);
        obj_zura.SetActive(false);

        this.isAnimStarted = false;

        // Turning the overlay off returns control to the player after the 10.68-second sequence.
        gameOverlap.SetActive(false);
    }

    /// <summary>
    /// Update is called once per frame
    /// </summary>
    void Update()
    {
        // On each frame of the animation, each of the three images is set to the native size of
        // its current sprite.
        if (isAnimStarted)
        {
            ani_boss.GetComponent<Image>().SetNativeSize();
            ani_yank1.GetComponent<Image>().SetNativeSize();
            ani_yank2.GetComponent<Image>().SetNativeSize();
        }
    }

    /// <summary>
    /// アイテムを使った処理
    /// </summary>
    /// <param name="self">ドロップされたオブジェクト</param>
    /// <param name="target">ドロップしたオブジェクト</param>
    /// <param name="tag">ドロップしたアイテムのタグ</param>
    /// <param name="targetTag">ドロップ先のオブジェクトのタグ</param>
    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        // Only tag and target are compared; self and targetTag are not read. The wig box check
        // comes first. A rod dropped anywhere other than the wig box or a yanky does nothing, and
        // other items are ignored.
        if (tag == "item/rod" && target == "obj_zura")
        {
            //棒アイテムをズラの箱にドロップした時
            OnRodToZura();
        }
        else if (tag == "item/rod")
        {
            if (target == "obj_yanky1" || target == "obj_yanky2")
            {
                //棒アイテムをヤンキーの間取りにドロップした時
                OnRodToYanky();
            }
        }
    }

    /// <summary>
    /// ポップアップのOKボタンを押したときの処理
    /// </summary>
    public void onTapItemGetOk()
    {
        SoundControl.Instance.playSE("s_OK");

        //ポップアップを閉じる
        itemManager.hideItemPop();
        //アイテムを追加する
        addItem(itemManager.tappedItem);
        //SnapScroll中のアイテムを画面内に戻す
        itemManager.ResetAllItemPos();

        // Picking up the wig is a losing move: the boss changes to the second image and game over
        // starts. For every other item, the overlay is cleared.
        if (itemManager.tappedItem == "item/zura")
        {
            //社長を問答無用の笑顔に置き換える
            obj_boss.SetActive(false);
            obj_boss2.SetActive(true);
            SoundControl.Instance.playSE("s_ex");

            StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
        }
        else
        {
            gameOverlap.SetActive(false);
        }
    }

    /// <summary>
    /// アイテムをセットする処理
    /// </summary>
    private void ResetItemList()
    {
        //itemManager/itemanchor/item1/item/image
        GameObject item = itemManager.item1;

        // Slot index i is drawn on itemManager.item1 through item5, in order, for i from 0 to 4.
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (i == 0)
            {
                item = itemManager.item1;
            }
            if (i == 1)
            {
                item = itemManager.item2;
            }
            if (i == 2)
            {
                item = itemManager.item3;
            }
            if (i == 3)
            {
                item = itemManager.item4;
            }
            if (i == 4)
            {
                item = itemManager.item5;
            }

            // An empty entry hides its slot only when the slot is active. Entries other than rod
            // and wig leave the slot as it is.
            if (item.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                //アクティブかつ空白だったらアクティブを外す
                item.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/rod")
            {
                //棒の場合
                item.GetComponent<Image>().sprite = itemImgRod;
                item.tag = "item/rod";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/zura")
            {
                //ズラの場合
                item.GetComponent<Image>().sprite = itemImgZura;
                item.tag = "item/zura";
                item.SetActive(true);
            }

        }

    }

    /// <summary>
    /// アイテムを追加する処理
    /// </summary>
    /// <param name="item"></param>
    private void addItem(string item)
    {
        // isAdded records whether an empty slot was reused, so that appending happens only when
        // the list has no free slot.
        bool isAdded = false;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            // The first "ITEM_NONE" entry is reused. For example, adding the wig to [rod,
            // ITEM_NONE] gives [rod, wig], while adding it to [rod] appends and gives [rod, wig].
            if (itemManager.itemList[i] != null && itemManager.itemList[i] == "ITEM_NONE")
            {
                itemManager.itemList[i] = item;
                isAdded = true;
                break;
            }
        }
        if (!isAdded)
        {
            // With no empty entry, the list grows by one.
            itemManager.itemList.Add(item);
        }
        // The slots are redrawn right away, so the new item shows in the inventory as soon as OK
        // is pressed.
        ResetItemList();
    }

    /// <summary>
    /// アイテムを消す処理
    /// </summary>
    /// <param name="item"></param>
    private void deleteItem(string item)
    {
        // The loop has no break, so every entry equal to the item is cleared, not just the first
        // one.
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (item == itemManager.itemList[i])
            {
                // The entry is set to "ITEM_NONE" rather than removed, so the other items keep
                // their slot indexes.
                itemManager.itemList[i] = "ITEM_NONE";
            }
        }
        // Redrawing the slots hides the slot that was just emptied.
        ResetItemList();

    }

}
