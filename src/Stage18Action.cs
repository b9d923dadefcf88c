/*
 * Runs one escape-room stage from UI tap handlers and item-drop callbacks. Tapping a collectible
 * opens a pickup popup, and its OK button (onTapItemGetOk) stores the item in the shared
 * itemManager.itemList and redraws the inventory slots. ItemUseAction routes drops by item tag and
 * target name: the key on the door, the boss figure on the chair, and the 3D glasses on the seated
 * boss move the puzzle forward. Once the blue lens, red lens and frame are all held, they are
 * swapped for the 3D glasses. gameOverlap is turned on when a popup or animation starts and off
 * when it ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage18Action : MonoBehaviour
{
    [SerializeField]
    GameObject object_door;

    [SerializeField]
    GameObject obj_boss;

    [SerializeField]
    GameObject obj_locker1;

    [SerializeField]
    GameObject obj_blue_lens;
    
    [SerializeField]
    GameObject obj_red_lens;
    
    [SerializeField]
    GameObject obj_frame;

    [SerializeField]
    GameObject obj_open_shelf_up;

    [SerializeField]
    GameObject obj_open_shelf_mid;

    [SerializeField]
    GameObject obj_open_shelf_down;

    [SerializeField]
    GameObject obj_shelf_root;

    [SerializeField]
    GameObject obj_box11;

    [SerializeField]
    GameObject obj_box12;

    [SerializeField]
    GameObject obj_box21;

    [SerializeField]
    GameObject obj_box22;

    [SerializeField]
    GameObject obj_box_dummy;

    [SerializeField]
    GameObject obj_poster;

    [SerializeField]
    GameObject obj_boss_sit;

    [SerializeField]
    GameObject obj_anim9;

    [SerializeField]
    GameObject obj_dragon;

    [SerializeField]
    GameObject obj_anim_boss;

    [SerializeField]
    GameObject obj_chair;

    [SerializeField]
    GameObject obj_key;

    [SerializeField]
    GameObject obj_drink;

    [SerializeField]
    Sprite image_door_open;

    [SerializeField]
    Sprite image_locker_open;

    [SerializeField]
    Sprite image_locker_close;

    [SerializeField]
    Sprite image_poster2;

    [SerializeField]
    Sprite itemImgKey;

    [SerializeField]
    Sprite itemImgBoss;

    [SerializeField]
    Sprite itemImgBlue;

    [SerializeField]
    Sprite itemImgRed;

    [SerializeField]
    Sprite itemImgFrame;

    [SerializeField]
    Sprite itemImg3Dglass;

    [SerializeField]
    Sprite itemImgDrink;

    /// <summary>
    /// Open/closed and possession flags shared by the tap handlers; the has-flags are set when an
    /// item is tapped, before its popup is confirmed.
    /// </summary>
    bool isLocker1Opened;
    bool isBox1Opened;
    bool isBox2Opened;
    bool isKeyDropToDoor;
    bool isShelfOpened;
    bool hasBlue;
    bool hasRed;
    bool hasFrame;
    bool has3DGlass;
    bool hasDrink;
    bool isSceneChanged;
    bool canTapDoor = false;
    bool isDoorOpened = false;

    [SerializeField]
    GameObject gameOverlap;

    [SerializeField]
    ItemManager itemManager;

    [SerializeField]
    GameObject clearManager;

    [SerializeField]
    GameObject gameOverManager;

    [SerializeField]
    SnapScrollRect snapScroll;

    [SerializeField]
    DrinkManager drinkManager;

    /// <summary>
    /// Set only in doAnim9 and never cleared, so Update resizes the two animated images on every
    /// frame after the glasses are used.
    /// </summary>
    bool isAnim9start;

    /// <summary>
    /// Adds a StageManager object when the singleton reports none, because onTapLockedDoor reads
    /// StageManager.Instance.StageNumber.
    /// </summary>
    public void Awake()
    {
        if (SingletonMonoBehaviour<StageManager>.Instance == null)
        {
            GameObject stageManager = new GameObject("StageManager");
            stageManager.AddComponent<StageManager>();
        }
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Registers ItemUseAction with the ActionManager on the object tagged "Manager" each time this
    /// component is enabled. With no such object, drops are not routed here. The drink panel is
    /// hidden on every enable.
    /// </summary>
    private void OnEnable()
    {
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        if (manager != null)
        {
            manager.GetComponent<ActionManager>().AddAction(new ActionManager.ItemDropAction(ItemUseAction));
        }
        drinkManager.HidePanel();
    }

    /// <summary>
    /// Pickups follow one pattern: block taps, hide the scene object, set the has-flag, record the
    /// tapped item, then show the popup. The item reaches the inventory only when onTapItemGetOk
    /// runs.
    /// </summary>
    public void OnTapDrink()
    {
        gameOverlap.SetActive(true);
        obj_drink.SetActive(false);
        SoundControl.Instance.playSE("s_get", false);
        hasDrink = true;
        itemManager.OnTappedItem("item/drink");
        itemManager.getItemPopup("m15_drink_pop");
    }

    /// <summary>
    /// No flag is set for the boss figure; it leaves the inventory again in OnBossUse.
    /// </summary>
    public void OnTapBoss()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_boss.SetActive(false);
        itemManager.OnTappedItem("item/boss18");
        itemManager.getItemPopup("c55_boss18_pop");
    }

    public void OnTapBlueLens()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_blue_lens.SetActive(false);
        // hasBlue, hasRed and hasFrame together trigger the 3D glasses swap in onTapItemGetOk.
        hasBlue = true;
        itemManager.OnTappedItem("item/bluelens");
        itemManager.getItemPopup("m104_lens2_pop");
    }

    public void OnTapRedLens()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_red_lens.SetActive(false);
        hasRed = true;
        itemManager.OnTappedItem("item/redlens");
        itemManager.getItemPopup("m103_lens1_pop");
    }

    public void OnTapFrame()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_frame.SetActive(false);
        hasFrame = true;
        itemManager.OnTappedItem("item/frame");
        itemManager.getItemPopup("m102_frame_pop");
    }

    /// <summary>
    /// Each tap flips between the closed image (box11) and the open image (box12), and the open
    /// sound plays both ways.
    /// </summary>
    public void OnTapBox1()
    {
        SoundControl.Instance.playSE("s_open", false);
        if (!isBox1Opened)
        {
            obj_box11.SetActive(false);
            obj_box12.SetActive(true);
            isBox1Opened = true;
        }
        else
        {
            obj_box11.SetActive(true);
            obj_box12.SetActive(false);
            isBox1Opened = false;
        }
    }

    /// <summary>
    /// Box 2 also controls the drink and obj_box_dummy, which are shown only while this box is
    /// open.
    /// </summary>
    public void OnTapBox2()
    {
        SoundControl.Instance.playSE("s_open", false);
        if (!isBox2Opened)
        {
            obj_box21.SetActive(false);
            obj_box22.SetActive(true);
            // The drink is shown with the open box until it is taken; closing the box hides it again.
            obj_drink.SetActive(!hasDrink);
            obj_box_dummy.SetActive(true);
            isBox2Opened = true;
        }
        else
        {
            obj_box21.SetActive(true);
            obj_box22.SetActive(false);
            obj_drink.SetActive(false);
            obj_box_dummy.SetActive(false);
            isBox2Opened = false;
        }
    }

    /// <summary>
    /// The blue lens appears only while the locker is open and the lens has not been taken. Closing
    /// the locker always hides it.
    /// </summary>
    public void OnTapLocker()
    {
        SoundControl.Instance.playSE("s_locker", false);
        if (!isLocker1Opened)
        {
            obj_locker1.GetComponent<Image>().sprite = image_locker_open;
            isLocker1Opened = true;
            if(!hasBlue)
            {
                obj_blue_lens.SetActive(true);
            }
        }
        else
        {
            obj_locker1.GetComponent<Image>().sprite = image_locker_close;
            isLocker1Opened = false;
            obj_blue_lens.SetActive(false);
        }
    }

    /// <summary>
    /// While closed, id chooses the drawer: 0 up, 1 middle, 2 down. Any other id shows the root
    /// with no drawer changed. While open, any tap closes everything whatever the id.
    /// </summary>
    public void OnTapShelfs(int id)
    {
        SoundControl.Instance.playSE("s_open", false);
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

    /// <summary>
    /// Closes the shelf view in the same way as a second OnTapShelfs call.
    /// </summary>
    public void OnTapOpenedShelf()
    {
        SoundControl.Instance.playSE("s_open", false);
        isShelfOpened = false;
        obj_open_shelf_up.SetActive(false);
        obj_open_shelf_mid.SetActive(false);
        obj_open_shelf_down.SetActive(false);
        obj_shelf_root.SetActive(false);
    }

    /// <summary>
    /// Reached through ItemUseAction when the key is dropped on "Image_door". Setting
    /// isKeyDropToDoor is what lets onTapLockedDoor clear the stage.
    /// </summary>
    public void OnKeyUse()
    {
        SoundControl.Instance.playSE("s_door_open", false);
        object_door.GetComponent<Image>().sprite = image_door_open;
        deleteItem("item/key");
        isKeyDropToDoor = true;
    }

    /// <summary>
    /// The key object stays active but is made fully transparent (alpha 0) and stops receiving
    /// raycasts, so it cannot be tapped a second time.
    /// </summary>
    public void OnTapKey()
    {
        gameOverlap.SetActive(true);
        obj_key.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        obj_key.GetComponent<Image>().raycastTarget = false;
        SoundControl.Instance.playSE("s_get", false);
        itemManager.OnTappedItem("item/key");
        itemManager.getItemPopup("m05_key_pop");
    }

    /// <summary>
    /// Before the key is used, this only plays the locked sound. Afterwards it starts
    /// ClearManager.doClear with 1 and the current stage number.
    /// </summary>
    public void onTapLockedDoor()
    {
        if (!isKeyDropToDoor)
        {
            SoundControl.Instance.playSE("s_dont_open", false);
        }
        else
        {
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
        }
    }

    /// <summary>
    /// Reached when the glasses are dropped on "obj_boss_sit". Taps stay blocked until doAnim9
    /// finishes.
    /// </summary>
    public void On3dGlassUse()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);
        deleteItem("item/3dglass");
        obj_boss_sit.SetActive(false);
        obj_chair.SetActive(false);
        obj_poster.GetComponent<Image>().sprite = image_poster2;
        StartCoroutine(doAnim9());
    }

    /// <summary>
    /// Timeline from the start: the fire sound plays at 2.62 s, the boss sound at 3.82 s (2.62 +
    /// 1.2), and then taps are unblocked.
    /// </summary>
    IEnumerator doAnim9()
    {
        obj_anim9.SetActive(true);
        isAnim9start = true;
        yield return new WaitForSeconds(2.62f);
        SoundControl.Instance.playSE("s_KaijyuFire", false);
        yield return new WaitForSeconds(1.2f);
        SoundControl.Instance.playSE("s_boss", false);
        gameOverlap.SetActive(false);
    }

    /// <summary>
    /// SetNativeSize makes each Image match the pixel size of the sprite it currently shows, so the
    /// images follow sprite changes frame by frame.
    /// </summary>
    private void Update()
    {
        if(isAnim9start)
        {
            obj_dragon.GetComponent<Image>().SetNativeSize();
            obj_anim_boss.GetComponent<Image>().SetNativeSize();
        }
    }

    /// <summary>
    /// Showing the seated boss creates the "obj_boss_sit" target that the 3D glasses must be
    /// dropped on.
    /// </summary>
    public void OnBossUse()
    {
        SoundControl.Instance.playSE("s_set", false);
        obj_boss_sit.SetActive(true);
        deleteItem("item/boss18");
    }

    /// <summary>
    /// Matches on the dragged item's tag and the target's name; self and targetTag are not read.
    /// Any other pair does nothing.
    /// </summary>
    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        if (tag == "item/key" && target == "Image_door")
        {
            OnKeyUse();
        }
        else if (tag == "item/boss18" && target == "obj_chair")
        {
            OnBossUse();
        }
        else if (tag == "item/3dglass" && target == "obj_boss_sit")
        {
            On3dGlassUse();
        }
    }

    /// <summary>
    /// The confirmed item is stored before the combination check runs. Example: the frame is
    /// confirmed last, so all three flags are true and the three parts are deleted. The glasses
    /// popup opens, and confirming it calls this method again. That second call stores
    /// "item/3dglass" and, with has3DGlass now true, takes the else branch.
    /// </summary>
    public void onTapItemGetOk()
    {
        SoundControl.Instance.playSE("s_OK", false);
        itemManager.hideItemPop();
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        if (hasBlue && hasRed && hasFrame && !has3DGlass)
        {
            gameOverlap.SetActive(true);
            has3DGlass = true;
            SoundControl.Instance.playSE("s_get", false);
            deleteItem("item/bluelens");
            deleteItem("item/redlens");
            deleteItem("item/frame");
            itemManager.OnTappedItem("item/3dglass");
            itemManager.getItemPopup("m105_3dglasses_pop");
        }
        // Skipped while the 3D glasses popup is open, so taps stay blocked until its OK.
        else
        {
            gameOverlap.SetActive(false);
        }
        // The drink manager is notified only after the drink is already in the inventory list.
        if(itemManager.tappedItem == "item/drink")
        {
            drinkManager.OnGetDrink();
        }
    }

    /// <summary>
    /// List indexes 0–4 map to slot objects item1–item5. An index above 4 keeps the item5 slot.
    /// </summary>
    void ResetItemList()
    {
        GameObject item = itemManager.item1;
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
            // "ITEM_NONE" hides an active slot. Recognised tags set the sprite and tag, then show
            // the slot. Unrecognised strings leave the slot unchanged.
            if (item.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                item.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/key")
            {
                item.GetComponent<Image>().sprite = itemImgKey;
                item.tag = "item/key";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/boss18")
            {
                item.GetComponent<Image>().sprite = itemImgBoss;
                item.tag = "item/boss18";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/bluelens")
            {
                item.GetComponent<Image>().sprite = itemImgBlue;
                item.tag = "item/bluelens";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/redlens")
            {
                item.GetComponent<Image>().sprite = itemImgRed;
                item.tag = "item/redlens";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/frame")
            {
                item.GetComponent<Image>().sprite = itemImgFrame;
                item.tag = "item/frame";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/3dglass")
            {
                item.GetComponent<Image>().sprite = itemImg3Dglass;
                item.tag = "item/3dglass";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/drink")
            {
                item.GetComponent<Image>().sprite = itemImgDrink;
                item.tag = "item/drink";
                item.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fills the first "ITEM_NONE" hole before growing the list. Example: adding "item/drink" to
    /// ["item/key","ITEM_NONE","item/frame"] places it at index 1.
    /// </summary>
    void addItem(string item)
    {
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
        if (!isAdded)
        {
            itemManager.itemList.Add(item);
        }
        ResetItemList();
    }

    /// <summary>
    /// Matching entries are overwritten with "ITEM_NONE" rather than removed, so other items keep
    /// their indexes and slots. Every duplicate is cleared, and the list never shrinks.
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
