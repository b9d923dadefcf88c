/*
 * Runs a stage whose exit opens only after a scroll-dependent change. The orange must be placed on
 * obj_kotatu and the TV switched on, and the view must leave snapScroll.hIndex 2 and come back;
 * Update then swaps the kotatu state. Pickups hide the object, record it in ItemManager, show a
 * popup and are added to itemList when onTapItemGetOk confirms. Item drops arrive through
 * ItemUseAction, which OnEnable registers with ActionManager. Tapping the bosses, or the kotatu
 * after its change, leads to game over; tapping the door twice after the change opens it and
 * starts the clear.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage16Action : MonoBehaviour
{
    [SerializeField] private GameObject object_door; //ドアのGameObject

    [SerializeField] private GameObject obj_boss3; // ボス3
    [SerializeField] private GameObject obj_otu; // おつ君
    [SerializeField] private GameObject obj_bosses; // ボスたち
    [SerializeField] private GameObject obj_open_shelf_up; // 開封後の食器棚
    [SerializeField] private GameObject obj_open_shelf_mid; // 開封後の食器棚
    [SerializeField] private GameObject obj_open_shelf_down; // 開封後の食器棚
    [SerializeField] private GameObject obj_shelf_root;
    [SerializeField] private GameObject obj_remocon; // リモコン
    [SerializeField] private GameObject obj_orange; // オレンジ
    [SerializeField] private GameObject obj_tv; // テレビ
    [SerializeField] private GameObject obj_kotatu; // コタツ
    [SerializeField] private GameObject obj_mikanSet; // コタツに置いたみかん

    [SerializeField] private Sprite image_door_open; // ドアアル開封後の画像データ

    [SerializeField] private Sprite imgTVon; // テレビON
    [SerializeField] private Sprite imgTvOff; // テレビOFF
    [SerializeField] private Sprite imgKotatu2; // コタツ2
    [SerializeField] private Sprite imgKotatu3; // コタツ3

    // items
    [SerializeField] private Sprite itemImgOrange; // オレンジ
    [SerializeField] private Sprite itemImgRemocon; // リモコン

    private bool isKeyDropToDoor = false; // 鍵をドアにドラッグ&ドロップしたかどうかを表すフラグ
    private bool isShelfOpened = false; // 食器棚が開いているかどうかを表すフラグ
    private bool hasRemocon = false; // リモコンを取得したかどうかを表すフラグ
    private bool hasOrange = false; // オレンジを取得したかどうかを表すフラグ
    /// <summary>
    /// Flipped on each remote use, so switching the TV off again withdraws one of the two
    /// conditions OnCheckKotatu needs.
    /// </summary>
    private bool isRemoconUsed = false; // テレビがついているかどうかを表すフラグ
    private bool isOrangeUsed = false; // オレンジをコタツに置いたかどうかを表すフラグ
    /// <summary>
    /// Set once in OnCheckKotatu. It gates OnTapKotatu and onTapDoor and keeps doKotatu from
    /// running twice.
    /// </summary>
    private bool isKotatuChanged = false; // コタツが変化したかどうかを表すフラグ
    /// <summary>
    /// Set when both items are used while hIndex is not 2. It is never reset, so it records that
    /// the view has been away from index 2 while both conditions held.
    /// </summary>
    private bool isSceneChanged = false;
    private bool canTapDoor = false;
    private bool isDoorOpened = false;

    [SerializeField] private GameObject gameOverlap; // 全体を覆うボタン
    [SerializeField] private ItemManager itemManager;	// アイテムマネージャー
    [SerializeField] private GameObject clearManager; // クリアマネージャー
    [SerializeField] private GameObject gameOverManager;	// ゲームオーバーオブジェクト
    [SerializeField] private SnapScrollRect snapScroll;

    /// <summary>
    /// Creates a StageManager when Instance is null, because onTapDoor reads its StageNumber for
    /// the clear.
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
        // When no object tagged Manager exists, item drops never reach ItemUseAction.
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        if (manager != null)
        {
            manager.GetComponent<ActionManager>().AddAction(ItemUseAction);
        }
    }

    /// <summary>
    /// Polls every frame, so the kotatu swaps on the first frame the scroll index and flags line
    /// up.
    /// </summary>
    private void Update() {
        OnCheckKotatu();
    }
    
    /// <summary>
    /// Hides obj_boss3 and obj_otu and shows the second kotatu sprite. canTapDoor is set here, but
    /// onTapDoor checks isKotatuChanged.
    /// </summary>
    private void doKotatu() {
        obj_boss3.SetActive(false);
        obj_otu.SetActive(false);
        obj_kotatu.GetComponent<Image>().sprite = imgKotatu2;
        canTapDoor = true;

    }

    /// <summary>
    /// Example: placing the orange and turning on the TV while at index 2 does nothing yet.
    /// Scrolling elsewhere sets isSceneChanged, and returning to index 2 sets the latch and runs
    /// doKotatu once. Because isSceneChanged stays true, turning the TV off while away and on again
    /// at index 2 also triggers it, if it has not fired.
    /// </summary>
    public void OnCheckKotatu() {
        if (snapScroll.hIndex == 2 && isRemoconUsed && isOrangeUsed)
        {
            if (isSceneChanged && !isKotatuChanged)
            {
                isKotatuChanged = true;
                doKotatu();
                
            }
        }
        else
        {
            if(isOrangeUsed && isRemoconUsed && snapScroll.hIndex != 2) {
                isSceneChanged = true;
            }
        }
    }

    public void OnTapKotatu() {
        // Ignored until the kotatu has changed. After that, a tap shows the third sprite and
        // starts game over with 5 and 1.0f, leaving the overlap on.
        if(!isKotatuChanged) return;
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        obj_kotatu.GetComponent<Image>().sprite = imgKotatu3;
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(5,1.0f));
    }

    public void OnTapBosses() {
        // Always leads to game over: boss3 and otu are replaced by obj_bosses, with the same
        // doGameOver arguments as OnTapKotatu.
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        obj_boss3.SetActive(false);
        obj_otu.SetActive(false);
        obj_bosses.SetActive(true);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(5,1.0f));
    }

    // オレンジのタップ処理
    public void OnTapOrange() {
        // The overlap stays on until onTapItemGetOk adds the orange to the inventory.
        gameOverlap.SetActive(true);
        obj_orange.SetActive(false);
        SoundControl.Instance.playSE("s_get", false);
        hasOrange = true;
        itemManager.OnTappedItem("item/orange");
        itemManager.getItemPopup("m93_orange_pop");
    }
    public void OnTapRemoCon() {
        gameOverlap.SetActive(true);
        obj_remocon.SetActive(false);       // リモコン削除    
        SoundControl.Instance.playSE("s_get", false);       
        hasRemocon = true;    // リモコン取得フラグをtrueにする        
        // This tag string must match the one in ResetItemList and ItemUseAction, or the remote
        // cannot be drawn or used.
        itemManager.OnTappedItem("item/remocon2");
        itemManager.getItemPopup("m96_remocon2_pop");       
    }

    /// <summary>
    /// When closed, any tap shows obj_shelf_root, and id 0, 1 or 2 shows only the upper, middle or
    /// lower panel. For example, id 1 shows just the middle panel. When open, any id hides all
    /// three panels and the root.
    /// </summary>
    public void OnTapShelfs(int id) {
        SoundControl.Instance.playSE("s_open", false);
        if (!isShelfOpened) //食器棚が閉じている場合
        {
            isShelfOpened = true;
            obj_shelf_root.SetActive(true);
            if(id == 0) {
                obj_open_shelf_up.SetActive(true);
                obj_open_shelf_mid.SetActive(false);
                obj_open_shelf_down.SetActive(false);
            } else if(id == 1) {
                obj_open_shelf_up.SetActive(false);
                obj_open_shelf_mid.SetActive(true);
                obj_open_shelf_down.SetActive(false);
            } else if(id == 2) {
                obj_open_shelf_up.SetActive(false);
                obj_open_shelf_mid.SetActive(false);
                obj_open_shelf_down.SetActive(true);
            }
        }
        else //食器棚が開いている場合
        {
            isShelfOpened = false;
            obj_open_shelf_up.SetActive(false);
            obj_open_shelf_mid.SetActive(false);
            obj_open_shelf_down.SetActive(false);
            obj_shelf_root.SetActive(false);
        }
    }

    //開封後の食器棚タップ時の処理(開閉用)
    public void OnTapOpenedShelf() {
        // Repeats the closing branch of OnTapShelfs, so isShelfOpened matches the visible panels
        // whichever way the shelf is closed.
        SoundControl.Instance.playSE("s_open", false);
        isShelfOpened = false;
        obj_open_shelf_up.SetActive(false);
        obj_open_shelf_mid.SetActive(false);
        obj_open_shelf_down.SetActive(false);
        obj_shelf_root.SetActive(false);
    }

    public void OnKeyUse() {
        
    }

    public void OnOrangeUse() {
        // The orange leaves the inventory and the placed fruit appears. isOrangeUsed is one of the
        // two flags OnCheckKotatu waits for and is never cleared.
        deleteItem("item/orange");
        SoundControl.Instance.playSE("s_set", false);
        obj_mikanSet.SetActive(true);
        isOrangeUsed = true;
    }

    public void OnRemoconUse() {
        // The remote stays in the inventory, so each drop on the TV flips the sprite and
        // isRemoconUsed; after an even number of uses the TV is off.
        SoundControl.Instance.playSE("s_set", false);
        if(!isRemoconUsed) {
            obj_tv.GetComponent<Image>().sprite = imgTVon;
        } else {
            obj_tv.GetComponent<Image>().sprite = imgTvOff;    
        }
        isRemoconUsed = !isRemoconUsed;
    }

    // ドアのタップ処理
    public void onTapDoor() {
        // Nothing happens before the kotatu change. The first tap after it shows the open door;
        // the second stops sound effects and starts doClear with 1 and the stage number.
        if(!isKotatuChanged) return;
        if(!isDoorOpened) {
            SoundControl.Instance.playSE("s_door_open", false);
            // ドアオブジェクトのImageコンポーネントを参照し、スプライトをドアを開いた状態のものに書き換える
            object_door.GetComponent<Image>().sprite = image_door_open;
            isDoorOpened = true;
        } else {
            // ゲームクリアページに飛ぶ
            SoundControl.Instance.StopSE();
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
        }
    }


    /// <summary>
    /// Compares the dragged slot's tag with the drop target's name. Only orange on obj_kotatu and
    /// remote on obj_tv have an effect, and self and targetTag are not read.
    /// </summary>
    public void ItemUseAction(string self, string target, string tag, string targetTag) {
        // self:アイテムの名前の文字列、tag:アイテムのタグの文字列、target:ドラッグ先の名前の文字列、targetTag:ドラッグ先のタグの文字列
        if (tag == "item/key" && target == "Image_door")
        {

        }
        else if (tag == "item/orange" && target == "obj_kotatu")
        {
            OnOrangeUse();
        }
        else if (tag == "item/remocon2" && target == "obj_tv")
        {
            OnRemoconUse();
        }
    }

    //道具入手ポップアップのOKボタンを押したときの処理
    public void onTapItemGetOk() {
        // addItem stores the pending item before ResetAllItemPos runs, and the overlap is released
        // last.
        SoundControl.Instance.playSE("s_OK", false);
        itemManager.hideItemPop();	// アイテムポップアップ非表示
        addItem(itemManager.tappedItem);	// 道具アイテムリストに入手した道具を登録
        itemManager.ResetAllItemPos();	// 獲得した道具を登録順に並び替える
        gameOverlap.SetActive(false); // オーバーラップを解除
    }

    //道具画像を変更する処理
    private void ResetItemList() {
        // Same slot mapping as the other stage: indexes 0 to 4 use item1 to item5, and later
        // indexes reuse item5. ITEM_NONE hides an active slot, and strings other than orange and
        // remocon2 leave the slot as it was.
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
            else if (itemManager.itemList[ind] == "item/orange")
            {
                obj.GetComponent<Image>().sprite = itemImgOrange;
                // The tag must be defined in Unity's Tag Manager, because assigning an unknown tag
                // throws.
                obj.tag = "item/orange";
                obj.SetActive(true);
            }
            else if (itemManager.itemList[ind] == "item/remocon2")
            {
                obj.GetComponent<Image>().sprite = itemImgRemocon;
                obj.tag = "item/remocon2";
                obj.SetActive(true);
            }
        }
    }

    //道具を追加する処理１(引数：アイテム名)
    private void addItem(string item) {
        // Reuses the first ITEM_NONE entry and appends only when none is free. Example:
        // [ITEM_NONE, item/orange] plus item/remocon2 becomes [item/remocon2, item/orange].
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
    /// Matching entries become ITEM_NONE instead of being removed, so other items keep their slots.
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
