/*
 * Drives one puzzle stage: tap handlers and item-drop callbacks switch scene objects on and off,
 * play sound effects, and end in either a game over or a stage clear. Awake makes sure a
 * StageManager exists, and OnEnable registers ItemUseAction with the ActionManager on the object
 * tagged "Manager", which sends dropped items to the hammer or tobacco sequence. Picking up an
 * item shows a popup, and onTapItemGetOk then stores the item in itemManager.itemList and redraws
 * the item slots. The box sequence runs only after the tobacco sequence sets isBossMoved, and it
 * sets isBossEscaped at its end so later box taps do nothing. gameOverlap is switched on when a
 * sequence starts and switched off only where a sequence hands control back to the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage26Action : MonoBehaviour
{
    [SerializeField] private GameObject object_door;
    [SerializeField] private GameObject obj_hannmer;
    [SerializeField] private GameObject obj_tobacco;
    [SerializeField] private GameObject obj_boss;
    [SerializeField] private GameObject obj_boss4;
    [SerializeField] private GameObject obj_otu;
    [SerializeField] private GameObject obj_otu2;

    [SerializeField] private GameObject obj_player;
    [SerializeField] private GameObject obj_otu_move;
    [SerializeField] private GameObject obj_otu_move_target;
    [SerializeField] private GameObject obj_boss_tobaco1;
    [SerializeField] private GameObject obj_boss_tobaco1_target;
    [SerializeField] private GameObject obj_boss_tobaco2;
    [SerializeField] private GameObject obj_boss_tobaco_tapped;

    [SerializeField] private GameObject obj_open_shelf_up;
    [SerializeField] private GameObject obj_open_shelf_mid;
    [SerializeField] private GameObject obj_open_shelf_down;
    [SerializeField] private GameObject obj_shelf_root;
    [SerializeField] private GameObject obj_box1;
    [SerializeField] private GameObject obj_box12;
    [SerializeField] private GameObject obj_box13;

    [SerializeField] private GameObject obj_boss_statue;
    [SerializeField] private GameObject obj_statue;
    [SerializeField] private GameObject obj_statue_target;
    [SerializeField] private GameObject obj_hole;
    [SerializeField] private GameObject obj_boss_hole;
    [SerializeField] private GameObject obj_player_hole;
   

    [SerializeField] private Sprite image_door_open;

    [SerializeField] private Sprite itemImgTobacco;
    [SerializeField] private Sprite itemImgHammer;

    bool isKeyDropToDoor = false;
    bool isShelfOpened = false;
    bool hasHammer = false;
    bool hasTobacco = false;
    /// <summary>
    /// Set when the tobacco walk finishes; OnTapBox does nothing while it is false.
    /// </summary>
    bool isBossMoved = false;
    bool isSceneChanged = false;
    bool canTapDoor = false;
    bool isDoorOpened = false;
    /// <summary>
    /// Set at the end of doAfterMoveStatue, so the box sequence can run only once.
    /// </summary>
    bool isBossEscaped = false;

    [SerializeField] private GameObject gameOverlap;
    [SerializeField] private ItemManager itemManager;
    [SerializeField] private GameObject clearManager;
    [SerializeField] private GameObject gameOverManager;
    [SerializeField] private SnapScrollRect snapScroll;


    public void Awake()
    {
        // doClear calls read StageManager.Instance.StageNumber, so an instance is created here
        // when none exists yet.
        if (StageManager.Instance == null)
        {
            GameObject go = new GameObject("StageManager");
            go.AddComponent<StageManager>();
        }
     
    }

    private void OnDisable()
    {
      
    }

    private void OnEnable()
    {
        // If no object carries the "Manager" tag, ItemUseAction is not registered here and
        // dropping items on objects has no effect.
        GameObject go = GameObject.FindGameObjectWithTag("Manager");
        if (go != null)
        {
            ActionManager manager = go.GetComponent<ActionManager>();
            manager.AddAction(ItemUseAction);
        }
    }

    /// <summary>
    /// Tapping the boss directly fails: gameOverlap blocks further input, the boss is swapped for
    /// obj_boss4, and doGameOver starts with 1 and 1.0f.
    /// </summary>
    public void OnTapBoss()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        obj_boss.SetActive(false);
        obj_boss4.SetActive(true);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1.0f));
    }
    /// <summary>
    /// The same failure for the boss in the pose it takes after doTobacco.
    /// </summary>
    public void OnTapBoss2()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);

        obj_boss_tobaco2.SetActive(false);
        obj_boss_tobaco_tapped.SetActive(true);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1.0f));
    }
    /// <summary>
    /// Tapping obj_otu fails too, but doGameOver is started with 2 instead of 1.
    /// </summary>
    public void OnTapOtubone()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        obj_otu.SetActive(false);
        obj_otu2.SetActive(true);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2, 1.0f));
    }

    /// <summary>
    /// gameOverlap stays on while the popup is shown. onTapItemGetOk later turns it off and adds
    /// itemManager.tappedItem, so the tag string passed here must match the strings that
    /// ItemUseAction and ResetItemList compare against.
    /// </summary>
    public void OnTapHammder()
    {
        gameOverlap.SetActive(true);
        obj_hannmer.SetActive(false);
        SoundControl.Instance.playSE("s_get", false);
        hasHammer = true;
        itemManager.OnTappedItem("item/hammer");
        
        itemManager.getItemPopup("m215_hummer_pop");
    }
    public void OnTapTobacco()
    {
        gameOverlap.SetActive(true);
        obj_tobacco.SetActive(false);
        SoundControl.Instance.playSE("s_get", false);
        hasTobacco = true;
        itemManager.OnTappedItem("item/tobacco");

        itemManager.getItemPopup("m169_tabaco_pop");
    }

    /// <summary>
    /// Toggles the shelf view. The first tap shows the root and the section chosen by id (0 up, 1
    /// mid, 2 down), and any tap while it is open closes everything whatever the id. For example,
    /// OnTapShelfs(1) opens the mid section and a following OnTapShelfs(0) closes all. An id
    /// outside 0–2 shows the root and leaves the sections as they were.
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
    /// Hides the up, mid and down sections and their shared parent, obj_shelf_root.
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


    public void OnUseHammer()
    {
        gameOverlap.SetActive(true);
        StartCoroutine(doHammer());
    }

    /// <summary>
    /// Using the hammer on the statue fails: obj_otu_move slides to the target x over 0.2 s while
    /// the delayed s_ex fires at 0.2 s, and the game over starts after 0.3 s, once the tween has
    /// ended.
    /// </summary>
    IEnumerator doHammer()
    {
        obj_player.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);
        StartCoroutine(SoundControl.Instance.playDelayedSE("s_ex", 0.2f));


        obj_otu_move.SetActive(true);
        LeanTween.moveLocalX(obj_otu_move, obj_otu_move_target.transform.localPosition.x, 0.2f);
        yield return new WaitForSeconds(0.3f);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2, 1.0f));
    }

    public void OnUseTobacco()
    {
        gameOverlap.SetActive(true);
        // The tobacco leaves the inventory before the animation starts, so its slot shows as empty
        // at once.
        deleteItem("item/tobacco");
        StartCoroutine(doTobacco());
    }


    IEnumerator doTobacco()
    {
        SoundControl.Instance.playSE("s_set", false);
        obj_boss.SetActive(false);
        obj_boss_tobaco1.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        // The slide begins after the 1.0 s wait plus a 0.3 s delay and lasts 0.5 s, so the boss
        // arrives about 1.8 s after the item is used. Only then is isBossMoved set and input
        // released. The yield below only ends the coroutine; the tween runs on by itself.
        LeanTween.moveLocalX(obj_boss_tobaco1, obj_boss_tobaco1_target.transform.localPosition.x, 0.5f).setDelay(0.3f).setOnComplete(() =>
        {
            obj_boss_tobaco1.SetActive(false);
            obj_boss_tobaco2.SetActive(true);
            isBossMoved = true;
            gameOverlap.SetActive(false);
        });
        yield return null;
    }

    public void OnTapBox()
    {
        // Box taps are ignored until the boss has moved and again after it has escaped.
        if (!isBossMoved)
        {
            return;
        }
        if (isBossEscaped)
        {
            return;
        }
        gameOverlap.SetActive(true);
        StartCoroutine(doBox());
       
    }

       /// <summary>
       /// The box steps through obj_box1, obj_box12 and obj_box13 after 1.0 s and 0.7 s. The boss
       /// is then replaced by obj_boss_statue and the statue slides over 0.7 s. The hole appears
       /// when the slide starts, and doAfterMoveStatue runs when it completes, about 2.4 s after
       /// the tap.
       /// </summary>
       IEnumerator doBox()
    {
        obj_box1.SetActive(false);
        obj_box12.SetActive(true);
        
        yield return new WaitForSeconds(1.0f);
        obj_box12.SetActive(false);
        obj_box13.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);
        yield return new WaitForSeconds(0.7f);

        obj_boss_tobaco2.SetActive(false);
        obj_boss_statue.SetActive(true);

        LeanTween.moveLocalX(obj_statue, obj_statue_target.transform.localPosition.x, 0.7f).setOnStart(()=> 
        { 
            obj_boss_tobaco2.SetActive(false); 
            obj_hole.SetActive(true); 
            SoundControl.Instance.playSE("s_rock", false); }).
            setOnComplete(()=> { StartCoroutine(doAfterMoveStatue()); });
        
    }



     /// <summary>
     /// After one second the box goes back to its first frame, isBossEscaped is set and input is
     /// released. obj_hole stays visible, so OnTapHole can follow.
     /// </summary>
     IEnumerator doAfterMoveStatue()
    {
        obj_boss_statue.SetActive(false);
        obj_boss_hole.SetActive(true);

        SoundControl.Instance.playSE("s_set", false);
        yield return new WaitForSeconds(1.0f);
        obj_boss_hole.SetActive(false);
        SoundControl.Instance.playSE("s_set", false);
        obj_box1.SetActive(true);
        obj_box13.SetActive(false);
        isBossEscaped = true;
        gameOverlap.SetActive(false);
    }

/// <summary>
/// Checks no flag itself and depends on doBox having shown obj_hole.
/// </summary>
public void OnTapHole()
    {
        gameOverlap.SetActive(true);
        StartCoroutine(doEscape());

    }

    IEnumerator doEscape()
    {
        obj_player_hole.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);

        yield return new WaitForSeconds(1.0f);
        obj_player_hole.SetActive(false);
        // Stage clear, started with 16 and the current stage number.
        StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(16, StageManager.Instance.StageNumber));
    }


    /// <summary>
    /// The door takes two taps: the first swaps in the open sprite and sets isDoorOpened, and the
    /// second stops sound effects and starts doClear with 1.
    /// </summary>
    public void onTapDoor()
    {
        if (!isDoorOpened)
        {
            SoundControl.Instance.playSE("s_door_open", false);
            object_door.GetComponent<Image>().sprite = image_door_open;
            isDoorOpened = true;
        }
        else
        {
            SoundControl.Instance.StopSE();
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, StageManager.Instance.StageNumber));
        }
    }


 



    /// <summary>
    /// Matches the dragged item's tag against the drop target's name; any other pair is ignored.
    /// For example, the hammer dropped on obj_boss does nothing.
    /// </summary>
    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        if (tag == "item/hammer" && target == "obj_statue")
        {
            OnUseHammer();
        }
     
        else if (tag == "item/tobacco" && target == "obj_boss")
        {
            OnUseTobacco();
        }
        else if (tag == "item/remocon" && target == "obj_tv")
        {
        }


    }

  


    public void onTapItemGetOk()
    {
        // Hides the popup, stores the tapped item in the list, resets item positions and releases
        // input, in that order.
        SoundControl.Instance.playSE("s_OK", false);
        itemManager.hideItemPop();
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        gameOverlap.SetActive(false);
    }



    /// <summary>
    /// List indices 0–4 map to slots item1–item5. Each slot is redrawn from its entry, and the tag
    /// set here is the one ItemUseAction later receives.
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

            // An empty slot that is already hidden falls through to the other branches, which
            // don't match "ITEM_NONE", so it stays as it is. Unknown strings also leave a slot
            // unchanged.
            if (item.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                item.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/hammer")
            {
                item.GetComponent<Image>().sprite = itemImgHammer;
                item.tag = "item/hammer";
                item.SetActive(true);
        }
            else if (itemManager.itemList[i] == "item/tobacco")
            {
                item.GetComponent<Image>().sprite = itemImgTobacco;
                item.tag = "item/tobacco";
                item.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Fills the first "ITEM_NONE" entry, or appends if there is none. For example,
    /// ["item/hammer","ITEM_NONE"] plus tobacco becomes ["item/hammer","item/tobacco"], while
    /// ["item/hammer"] grows to two entries.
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
    /// Matching entries are overwritten with "ITEM_NONE" instead of being removed, so every other
    /// item keeps its index and slot.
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
