/*
 * Runs a room with two lockers, a three-part shelf, a door and a breaker. Locker 1 reveals a book
 * and a zura, the middle shelf reveals a driver, and each pickup goes through itemManager's popup
 * before onTapItemGetOk puts it in itemManager.itemList and redraws the slots. Dropping the driver
 * on obj_breaker arrives through ItemUseAction and unlocks the breaker, and tapping the unlocked
 * breaker fades to the spd scene. The has flags keep taken items hidden whenever their container
 * is opened again.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SP2Action : MonoBehaviour
{
    [SerializeField]
    private GameObject object_door;
    [SerializeField]
    private GameObject obj_locker1;
    [SerializeField]
    private GameObject obj_locker2;
    [SerializeField]
    private GameObject obj_sweat;
    [SerializeField]
    private GameObject obj_book;
    [SerializeField]
    private GameObject obj_zura;
    [SerializeField]
    private GameObject obj_driver;
    [SerializeField]
    private GameObject obj_breaker;
    [SerializeField]
    private GameObject obj_open_shelf_up;
    [SerializeField]
    private GameObject obj_open_shelf_mid;
    [SerializeField]
    private GameObject obj_open_shelf_down;
    [SerializeField]
    private GameObject obj_shelf_root;


    [SerializeField]
    private Sprite image_door_open;
    [SerializeField]
    private Sprite image_door_close;
    [SerializeField]
    private Sprite image_locker_open;
    [SerializeField]
    private Sprite image_locker_close;
    [SerializeField]
    private Sprite image_breaker2;
    [SerializeField]
    private Sprite image_breaker3;

    [SerializeField]
    private Sprite itemImgBook;
    [SerializeField]
    private Sprite itemImgZura;
    [SerializeField]
    private Sprite itemImgDriver;

    /// <summary>
    /// Set by OnKeyUse and read by onTapLockedDoor to decide whether the refusal sound plays.
    /// </summary>
    bool isKeyDropToDoor = false;//扉に鍵が落ちているかどうか
    bool isShelfOpened = false;
    /// <summary>
    /// hasBook, hasZura and hasDriver turn true at pickup and are never cleared, so reopening
    /// locker 1 or the middle shelf keeps taken items hidden.
    /// </summary>
    bool hasBook = false;
    bool hasZura = false;
    bool hasDriver = false;
    /// <summary>
    /// Gate for OnTapBreaker; only OnUseDriver sets it.
    /// </summary>
    bool isUsedDriver = false;
    bool canTapDoor = false;
    bool isDoorOpened = false;
    bool isLocker1Opened = false;
    bool isLocker2Opened = false;


    [SerializeField]
    private GameObject gameOverlap;
    [SerializeField]
    private ItemManager itemManager;//アイテムのList受け渡し用のオブジェクト
    [SerializeField]
    GameObject clearManager;
    [SerializeField]
    GameObject gameOverManager;

    [SerializeField] SnapScrollRect snapScroll;

    public void Awake()
    {
        // Awake runs before OnEnable, so a StageManager object is created here whenever the
        // singleton reports none.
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
            // Registers ItemUseAction with the ActionManager on the object tagged Manager; without
            // that object, driver drops are not routed here.
            objMgr.GetComponent<ActionManager>().AddAction(new ActionManager.ItemDropAction(ItemUseAction));
        }
        // The animation runs as a coroutine on this component, so deactivating this GameObject
        // stops it.
        StartCoroutine(obj_sweat.GetComponent<SpriteAnimation>().StartAnimation());
        BgmManager.Instance.StopImmediately();
        
        SoundControl.Instance.playSE("s_typing2",true);
    }

    public void OnTapBook()//本をタップした時
    {
        // gameOverlap stays active until onTapItemGetOk confirms the popup; the book is hidden at
        // once and hasBook keeps it hidden on later locker openings.
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_book.SetActive(false);
        hasBook = true;
        itemManager.OnTappedItem("item/book");
        itemManager.getItemPopup("m177_book_pop");
    }

    public void OnTapZura()//ヅラをタップした時
    {
        // Same pickup pattern as the book: hide the object, set the flag, hand the name to
        // itemManager and leave gameOverlap on for the popup.
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_zura.SetActive(false);
        hasZura = true;
        itemManager.OnTappedItem("item/zura");
        itemManager.getItemPopup("m28_hairpiece_pop");
    }

    public void OnTapDriver()//ドライバーをタップした時
    {
        // The driver is the only pickup with a later use here; OnUseDriver removes it when it is
        // dropped on the breaker.
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get",false);
        obj_driver.SetActive(false);
        hasDriver = true;
        itemManager.OnTappedItem("item/driver");
        itemManager.getItemPopup("m203_driver_pop");
    }

    public void OnTapLocker1()//ロッカー1をタップした時
    {
        SoundControl.Instance.playSE("s_locker",false);
        // Opening shows the book and zura only if not yet taken; closing hides both regardless, so
        // neither is visible behind a closed locker.
        if (!isLocker1Opened)
        {
            obj_locker1.GetComponent<Image>().sprite = image_locker_open;
            isLocker1Opened = true;
            obj_book.SetActive(!hasBook);
            obj_zura.SetActive(!hasZura);
        }else
        {
            obj_locker1.GetComponent<Image>().sprite = image_locker_close;
            isLocker1Opened = false;
            obj_book.SetActive(false);
            obj_zura.SetActive(false);
        }
    }

    public void OnTapLocker2()//ロッカー2をタップした時
    {
        SoundControl.Instance.playSE("s_locker",false);
        // Locker 2 only swaps its sprite and holds no items.
        if (!isLocker2Opened)
        {
            obj_locker2.GetComponent<Image>().sprite = image_locker_open;
            isLocker2Opened = true;
        }else
        {
            obj_locker2.GetComponent<Image>().sprite = image_locker_close;
            isLocker2Opened = false;
        }
    }

    public void OnKeyUse()//鍵を使った時
    {
        SoundControl.Instance.playSE("s_door_open", false);
        object_door.GetComponent<Image>().sprite = image_door_open;
        deleteItem("item/key");
        isKeyDropToDoor = true;
    }

    public void OnTapDoor()//扉をタップした時
    {
        SoundControl.Instance.playSE("s_door_open",false);
        // The door toggles between open and closed sprites on each tap, with the same sound either
        // way.
        if (!isDoorOpened)
        {
            isDoorOpened = true;
            object_door.GetComponent<Image>().sprite = image_door_open;
        }else
        {
            object_door.GetComponent<Image>().sprite = image_door_close;
            isDoorOpened = false;
        }
    }

    public void onTapLockedDoor()//鍵のかかった扉をタップした時
    {
        // Only plays the refusal sound while isKeyDropToDoor is false; once it is true, a tap does
        // nothing here.
        if (!isKeyDropToDoor)
        {
            SoundControl.Instance.playSE("s_dont_open",false);
        }
    }

    public void OnTapShelfs(int id)//棚をタップした時
    {
        SoundControl.Instance.playSE("s_open",false);
        // The first tap opens the root and shows only the panel for id: 0 upper, 1 middle, 2
        // lower; any other id opens the root and leaves the three panels as they were. The next
        // tap closes everything whatever its id, so OnTapShelfs(1) followed by OnTapShelfs(0)
        // leaves the shelf closed instead of switching panels.
        if (!isShelfOpened)
        {
            isShelfOpened = true;
            obj_shelf_root.SetActive(true);
            if (id == 0)
            {
                obj_open_shelf_up.SetActive(true);
                obj_open_shelf_mid.SetActive(false);
                obj_open_shelf_down.SetActive(false);
            }
            else if (id == 1)
            {
                obj_open_shelf_up.SetActive(false);
                obj_open_shelf_mid.SetActive(true);
                obj_open_shelf_down.SetActive(false);
                // The driver sits on the middle shelf and is shown only until it is picked up.
                obj_driver.SetActive(!hasDriver);
            }
            else if (id == 2)
            {
                obj_open_shelf_up.SetActive(false);
                obj_open_shelf_mid.SetActive(false);
                obj_open_shelf_down.SetActive(true);
            }
        }
        else
        {
            isShelfOpened = false;
            obj_open_shelf_up.SetActive(false);
            obj_open_shelf_mid.SetActive(false);
            obj_open_shelf_down.SetActive(false);
            obj_shelf_root.SetActive(false);
        }
    }

    public void OnTapOpenedShelf()//開かれた棚をタップした時
    {
        SoundControl.Instance.playSE("s_open",false);
        // Clearing isShelfOpened here makes the next OnTapShelfs open a panel instead of closing.
        isShelfOpened = false;
        obj_open_shelf_up.SetActive(false);
        obj_open_shelf_mid.SetActive(false);
        obj_open_shelf_down.SetActive(false);
        obj_shelf_root.SetActive(false);
    }

    public void OnUseDriver()//ドライバーを使った時
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_open", false);
        // The driver leaves the inventory before the breaker is marked usable; gameOverlap is
        // turned on and off within this call.
        deleteItem("item/driver");
        isUsedDriver = true;
        obj_breaker.GetComponent<Image>().sprite = image_breaker2;
        gameOverlap.SetActive(false);
    }
    public void OnTapBreaker()//ブレーカーをタップした時
    {
        // Taps before the driver is used are ignored, with no sound.
        if (!isUsedDriver) return;
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_set",false);
        obj_breaker.GetComponent<Image>().sprite = image_breaker3;
        // gameOverlap is not turned off here; doSPd hands it to SceneFader as the fade target
        // before fading to spd.
        doSPd();
    }

    private void doSPd()
    {
        SingletonMonoBehaviour<SceneFader>.Instance.setFadeTarget(gameOverlap);
        SingletonMonoBehaviour<SceneFader>.Instance.FadeOutToScene("spd", 3);
    }

    //アイテム使用時に起動、targetは自分以外のobjectの名前
    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        // Only the driver dropped on the object named obj_breaker has an effect; every other pair
        // is ignored.
        if ((tag == "item/driver") && (target == "obj_breaker"))
        {
            OnUseDriver();
        }

    }

    public void onTapItemGetOk()
    {
        SoundControl.Instance.playSE("s_OK",false);

        itemManager.hideItemPop();
        // Adds whatever itemManager.tappedItem holds, then resets slot positions and releases the
        // gameOverlap left active by the pickup handler.
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        gameOverlap.SetActive(false);
    }

    private void ResetItemList()
    {
        // Maps indexes 0 to 4 onto item1 to item5, with later indexes reusing item5. An active
        // ITEM_NONE slot is hidden, and book, zura and driver entries get their sprite and a tag
        // matching the name. Example: ["item/book", "ITEM_NONE", "item/driver"] shows the book in
        // item1, hides item2 and shows the driver in item3.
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
            else if (itemManager.itemList[i] == "item/book")
            {
                checkItem.GetComponent<Image>().sprite = itemImgBook;
                checkItem.tag = "item/book";
                checkItem.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/zura")
            {
                checkItem.GetComponent<Image>().sprite = itemImgZura;
                checkItem.tag = "item/zura";
                checkItem.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/driver")
            {
                checkItem.GetComponent<Image>().sprite = itemImgDriver;
                checkItem.tag = "item/driver";
                checkItem.SetActive(true);
            }
        }
    }

    private void addItem(string item)
    {
        // Fills the first ITEM_NONE entry, or appends when none is free. Example: [book,
        // ITEM_NONE] plus driver becomes [book, driver], while [book, zura] plus driver grows to
        // three entries.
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
        // Every matching entry becomes ITEM_NONE, keeping the list length, so the other items stay
        // in their slots.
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
