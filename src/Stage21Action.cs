/*
 * Runs one escape-room stage: tap handlers and dragged items change sprites, visibility and local
 * flags, and those flags decide between clearing the stage and a game over. Pickups go through
 * itemManager's popup, and the item joins the inventory only when onTapItemGetOk runs; addItem,
 * deleteItem and ResetItemList keep itemManager.itemList and the slot objects item1 to item5 in
 * step. Items dropped on the scene reach ItemUseAction through the ActionManager registration made
 * in OnEnable. Update polls the two record tables every frame: records 2 (left) and 4 (right)
 * start doAnim11, and any other full pair starts doAnim12, which ends in game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage21Action : MonoBehaviour
{

    //trigger
    [SerializeField] GameObject object_door;
    [SerializeField] GameObject obj_boss;
    [SerializeField] GameObject obj_locker1;
    [SerializeField] GameObject obj_locker2;
    [SerializeField] GameObject obj_record1;
    [SerializeField] GameObject obj_record2;
    [SerializeField] GameObject obj_record3;
    [SerializeField] GameObject obj_clock;
    [SerializeField] GameObject obj_clock_dest1;
    [SerializeField] GameObject obj_clock_dest2;
    [SerializeField] GameObject obj_cusion1;
    [SerializeField] GameObject obj_tableL;
    [SerializeField] GameObject obj_tableR;
    [SerializeField] GameObject obj_key;

    [SerializeField] GameObject obj_dj;
    [SerializeField] GameObject obj_anim11;
    [SerializeField] GameObject obj_anim12;

    [SerializeField] GameObject obj_anim11_boss;
    [SerializeField] GameObject obj_anim11_dj;
    [SerializeField] GameObject obj_anim11_blue;
    [SerializeField] GameObject obj_anim11_purple;
    [SerializeField] GameObject obj_anim11_green;
    [SerializeField] GameObject obj_anim11_yellow;
    [SerializeField] GameObject obj_anim12_boss;

    //active sprites
    [SerializeField] Sprite image_door_open;
    [SerializeField] Sprite image_locker_open;
    [SerializeField] Sprite image_locker_close;
    [SerializeField] Sprite image_cusion1;
    [SerializeField] Sprite image_cusion2;
    [SerializeField] Sprite image_clock_dest1;
    [SerializeField] Sprite image_clock_dest2;
    [SerializeField] Sprite image_table1;
    [SerializeField] Sprite image_table2;
    [SerializeField] Sprite image_table3;
    [SerializeField] Sprite image_table4;
    [SerializeField] Sprite image_boss2;
    [SerializeField] Sprite itemImgKey;
    [SerializeField] Sprite itemImgRecord1;
    [SerializeField] Sprite itemImgRecord2;
    [SerializeField] Sprite itemImgRecord3;
    [SerializeField] Sprite itemImgRecord4;


    //status
    bool isKeyDropToDoor = false;
    bool isLocker1Opened = false;
    bool isLocker2Opened = false;
    bool isCusionOpened = false;
    bool hasRecord1 = false;
    bool hasRecord2 = false;
    bool hasRecord3 = false;
    bool hasRecord4 = false;
    bool isAnim11Started = false;
    bool isAnim12Started = false;
    /// <summary>
    /// Holds the number of the record placed on the left table, 1 to 4; 0 means empty, and
    /// CheckTable waits while either table is 0.
    /// </summary>
    int tableL_id = 0; //1:1, 2:2, 3:3, 4:4
    int tableR_id = 0;
    bool canTapDoor;
    bool isDoorOpened;

    //それ以外の管理・格納するもの
    [SerializeField] GameObject gameOverlap;
    [SerializeField] ItemManager itemManager;//itemManager。図鑑とかも含めてアイテムに関するすべてのデータをもとう
    [SerializeField] GameObject clearManager;//クリアさせるやつ
    [SerializeField] GameObject gameOverManager;//ゲームオーバーさせるやつ
    [SerializeField] SnapScrollRect snapScroll;


    /// <summary>
    /// Creates a StageManager object when StageManager.Instance is null, because onTapLockedDoor
    /// reads StageManager.Instance.StageNumber when the stage is cleared.
    /// </summary>
    public void Awake()
    {
        if (StageManager.Instance == null)
        {
            GameObject gm = new GameObject("StageManager");
            gm.AddComponent<StageManager>();
        }
    }

    void OnDisable()
    {

    }
    void OnEnable()
    {
        // ItemUseAction is registered only when an object tagged "Manager" exists; without one,
        // dragging items onto the scene does nothing here.
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        if (manager != null)
        {
            //ここでアイテム使用内容を登録
            manager.GetComponent<ActionManager>().AddAction(ItemUseAction);
        }
    }

    /// <summary>
    /// Tapping the boss is always fatal: gameOverlap is switched on, the boss sprite changes, and
    /// GameOverManager.doGameOver starts with 1 and a 1.0 second argument.
    /// </summary>
    public void onTapBoss()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        obj_boss.GetComponent<Image>().sprite = image_boss2;
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1.0f));
    }

    /// <summary>
    /// Ids 1 to 3 pick up the matching record: its scene object is hidden, its flag is set, and the
    /// item popup opens; the item is added to the inventory later, in onTapItemGetOk, which also
    /// switches gameOverlap off again.
    /// </summary>
    public void OnTapRecord(int id)
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        if (id == 1)
        {
            obj_record1.SetActive(false);
            hasRecord1 = true;
            itemManager.OnTappedItem("item/record1");
            itemManager.getItemPopup("m128_record1_pop");
        }
        else if (id == 2)
        {
            obj_record2.SetActive(false);
            hasRecord2 = true;
            itemManager.OnTappedItem("item/record2");
            itemManager.getItemPopup("m129_record2_pop");
        }
        else if (id == 3)
        {
            obj_record3.SetActive(false);
            hasRecord3 = true;
            itemManager.OnTappedItem("item/record3");
            itemManager.getItemPopup("m130_record3_pop");
        }
        
    }

    /// <summary>
    /// Each tap moves the clock one stage further: id 1 swaps the clock for obj_clock_dest1, id 2
    /// swaps dest1 for dest2, and id 3 removes dest2 and picks up record 4 through the popup.
    /// </summary>
    public void OnTapClock(int id)
    {
        if (id == 1)
        {
            gameOverlap.SetActive(true);
            SoundControl.Instance.playSE("s_break", false);
            obj_clock.SetActive(false);
            obj_clock_dest1.SetActive(true);
            gameOverlap.SetActive(false);
        }
        else if (id == 2)
        {
            gameOverlap.SetActive(true);
            SoundControl.Instance.playSE("s_break", false);
            obj_clock_dest1.SetActive(false);
            obj_clock_dest2.SetActive(true);
            gameOverlap.SetActive(false);
        }
        else if (id == 3)
        {
            gameOverlap.SetActive(true);
            SoundControl.Instance.playSE("s_get", false);
            obj_clock_dest2.SetActive(false);
            hasRecord4 = true;
            itemManager.OnTappedItem("item/record4");
            itemManager.getItemPopup("m131_record4_pop");
        }
        
    }

    /// <summary>
    /// Id 0 toggles locker 1 and id 1 toggles locker 2, and the sound plays for any id. Opening
    /// shows the record inside only if it has not been taken, so a collected record never
    /// reappears; closing always hides it.
    /// </summary>
    public void OnTapLocker(int id)
    {
        SoundControl.Instance.playSE("s_locker", false);
        if (id == 0)
        {
            if (!isLocker1Opened)
            {
                obj_locker1.GetComponent<Image>().sprite = image_locker_open;
                isLocker1Opened = true;
                obj_record1.SetActive(!hasRecord1);
            }
            else
            {
                obj_locker1.GetComponent<Image>().sprite = image_locker_close;
                isLocker1Opened = false;
                obj_record1.SetActive(false);
            }
        }
        else if (id == 1)
        {
            if (!isLocker2Opened)
            {
                obj_locker2.GetComponent<Image>().sprite = image_locker_open;
                isLocker2Opened = true;
                obj_record2.SetActive(!hasRecord2);
            }
            else
            {
                obj_locker2.GetComponent<Image>().sprite = image_locker_close;
                isLocker2Opened = false;
                obj_record2.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Toggles the cushion sprite the same way the lockers do; record 3 shows when the cushion is
    /// open only if it has not been taken.
    /// </summary>
    public void OnTapCusion()
    {
        SoundControl.Instance.playSE("s_set", false);
        if (!isCusionOpened)
        {
            obj_cusion1.GetComponent<Image>().sprite = image_cusion2;
            isCusionOpened = true;
            obj_record3.SetActive(!hasRecord3);
        }
        else
        {
            obj_cusion1.GetComponent<Image>().sprite = image_cusion1;
            isCusionOpened = false;
            obj_record3.SetActive(false);
        }
    }

    /// <summary>
    /// The stage clears only after OnKeyUse has set isKeyDropToDoor; before that the tap just plays
    /// a sound.
    /// </summary>
    public void onTapLockedDoor()
    {
        if (isKeyDropToDoor)
        {
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(11, StageManager.Instance.StageNumber));
        }
        else
        {
            SoundControl.Instance.playSE("s_dont_open", false);
        }
        
    }

    public void OnTapKey()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_key.SetActive(false);
        // The key is hidden, made fully transparent and no longer receives raycasts, so it cannot
        // be tapped again while the popup is open.
        obj_key.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
        obj_key.GetComponent<Image>().raycastTarget = false;
        itemManager.OnTappedItem("item/key");
        itemManager.getItemPopup("m05_key_pop");

    }

    /// <summary>
    /// Removes the record from the inventory, then shows it on the left table and stores its number
    /// in tableL_id; Update then reads tableL_id through CheckTable.
    /// </summary>
    public void OnUseRecordL(string tag)
    {
        SoundControl.Instance.playSE("s_set", false);
        deleteItem(tag);
        if (tag == "item/record1")
        {
            obj_tableL.GetComponent<Image>().sprite = image_table1;
            tableL_id = 1;
        }
        else if(tag == "item/record2")
        {
            obj_tableL.GetComponent<Image>().sprite = image_table2;
            tableL_id = 2;
        }
        else if (tag == "item/record3")
        {
            obj_tableL.GetComponent<Image>().sprite = image_table3;
            tableL_id = 3;
        }
        else if (tag == "item/record4")
        {
            obj_tableL.GetComponent<Image>().sprite = image_table4;
            tableL_id = 4;
        }
    }

    /// <summary>
    /// The right-table counterpart of OnUseRecordL; it writes tableR_id.
    /// </summary>
    public void OnUseRecordR(string tag)
    {
        SoundControl.Instance.playSE("s_set", false);
        deleteItem(tag);
        if (tag == "item/record1")
        {
            obj_tableR.GetComponent<Image>().sprite = image_table1;
            tableR_id = 1;
        }
        else if (tag == "item/record2")
        {
            obj_tableR.GetComponent<Image>().sprite = image_table2;
            tableR_id = 2;
        }
        else if (tag == "item/record3")
        {
            obj_tableR.GetComponent<Image>().sprite = image_table3;
            tableR_id = 3;
        }
        else if (tag == "item/record4")
        {
            obj_tableR.GetComponent<Image>().sprite = image_table4;
            tableR_id = 4;
        }
    }

    /// <summary>
    /// Order matters: record 2 on the left with record 4 on the right starts doAnim11, while 4 on
    /// the left with 2 on the right, or any other pair such as 1 and 3, starts doAnim12. The
    /// started flag is set first so Update stops calling this method.
    /// </summary>
    void CheckTable()
    {
        if (tableL_id == 0 || tableR_id == 0) return;
        else if (tableL_id==2 && tableR_id == 4)
        {
            isAnim11Started = true;
            StartCoroutine(doAnim11());
        }
        else
        {
            isAnim12Started = true;
            StartCoroutine(doAnim12());
        }
    }

    /// <summary>
    /// Runs for 13 seconds with "s_dj" playing (true as the second argument), then stops it, plays
    /// the key-drop sound and hides the boss, which leaves onTapBoss unreachable.
    /// </summary>
    IEnumerator doAnim11()
    {
        gameOverlap.SetActive(true);
        obj_dj.SetActive(false);
        obj_anim11.SetActive(true);
        SoundControl.Instance.playSE("s_dj", true);
        yield return new WaitForSeconds(13f);
        SoundControl.Instance.StopSE();
        SoundControl.Instance.playSE("s_KeyDrop", false);
        obj_boss.SetActive(false);
        gameOverlap.SetActive(false);
    }

    /// <summary>
    /// After 3 seconds "s_dj2" plays, and after 3 more the explosion sound plays and game over 11
    /// starts; gameOverlap is left on.
    /// </summary>
    IEnumerator doAnim12()
    {
        gameOverlap.SetActive(true);
        obj_dj.SetActive(false);
        obj_anim12.SetActive(true);
        yield return new WaitForSeconds(3f);
        SoundControl.Instance.playSE("s_dj2", false);
        yield return new WaitForSeconds(3f);
        SoundControl.Instance.playSE("s_ex", false);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(11, 1.0f));
    }

    // Update is called once per frame
    void Update()
    {
        // Polls the tables every frame until one of the two animations has started; after that
        // neither table check nor animation runs again.
        if (!isAnim11Started && !isAnim12Started)
        {
            CheckTable();
        }
        if (isAnim12Started)
        {
            // Resizes the anim12 boss Image every frame to the native size of whatever sprite it
            // shows while that animation plays.
            obj_anim12_boss.GetComponent<Image>().SetNativeSize();
        }
    }

    /// <summary>
    /// target is compared with object names and tag with item tags; self and targetTag are not
    /// read. The key check is separate from the table checks.
    /// </summary>
    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        //キーがドアにさされたとき
        if (tag == "item/key" && target == "Image_door")
        {
            OnKeyUse();
        }
        //テーブルにレコードがささったとき
        if (target == "obj_tableL" && tableL_id==0)
        {
            if (tag == "item/record1" || tag == "item/record2" || tag == "item/record3" || tag == "item/record4")
            {
                OnUseRecordL(tag);
            }
        }
        else if (target == "obj_tableR" && tableR_id == 0)
        {
            if (tag == "item/record1" || tag == "item/record2" || tag == "item/record3" || tag == "item/record4")
            {
                OnUseRecordR(tag);
            }
        }
    }
    public void OnKeyUse()
    {
        SoundControl.Instance.playSE("s_door_open", false);
        object_door.GetComponent<Image>().sprite = image_door_open;
        // The key leaves the inventory once the door is opened; its slot becomes "ITEM_NONE".
        deleteItem("item/key");
        isKeyDropToDoor = true;
    }

    public void onTapItemGetOk()
    {
        SoundControl.Instance.playSE("s_OK", false);
        itemManager.hideItemPop();
        // Adds the item last remembered by itemManager.tappedItem, so a pickup reaches the
        // inventory only after its popup is confirmed.
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        gameOverlap.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the visible inventory from itemManager.itemList: slot i of the list drives item1 to
    /// item5 in order, setting sprite and tag for known items. An active slot holding "ITEM_NONE"
    /// is hidden, and a string this method does not recognise leaves its slot unchanged.
    /// </summary>
    void ResetItemList()
    {
        //まとめるぞおらーー
        GameObject _item = itemManager.item1;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (i == 0) { _item = itemManager.item1; }
            if (i == 1) { _item = itemManager.item2; }
            if (i == 2) { _item = itemManager.item3; }
            if (i == 3) { _item = itemManager.item4; }
            if (i == 4) { _item = itemManager.item5; }

            if (_item.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                _item.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/key")
            {
                _item.GetComponent<Image>().sprite = itemImgKey;
                _item.tag = "item/key";
                _item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/record1")
            {
                _item.GetComponent<Image>().sprite = itemImgRecord1;
                _item.tag = "item/record1";
                _item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/record2")
            {
                _item.GetComponent<Image>().sprite = itemImgRecord2;
                _item.tag = "item/record2";
                _item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/record3")
            {
                _item.GetComponent<Image>().sprite = itemImgRecord3;
                _item.tag = "item/record3";
                _item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/record4")
            {
                _item.GetComponent<Image>().sprite = itemImgRecord4;
                _item.tag = "item/record4";
                _item.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Reuses the first "ITEM_NONE" slot before appending. For example, ["item/key", "ITEM_NONE"]
    /// plus "item/record1" becomes ["item/key", "item/record1"], while ["item/key"] plus it becomes
    /// a two-entry list.
    /// </summary>
    void addItem(string item)
    {
        bool isAdd = false;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (itemManager.itemList[i] != null && itemManager.itemList[i] == "ITEM_NONE")
            {
                itemManager.itemList[i] = item;
                isAdd = true;
                break;
            }
        }
        if (!isAdd)
        {
            itemManager.itemList.Add(item);
        }
        ResetItemList();
    }

    /// <summary>
    /// Every matching entry becomes "ITEM_NONE" rather than being removed, so the other items keep
    /// their slots and the list never shrinks.
    /// </summary>
    void deleteItem(string item)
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
