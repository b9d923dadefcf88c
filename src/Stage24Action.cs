/*
 * Runs one puzzle room: UI tap handlers and item-drop callbacks swap sprites, toggle objects and
 * play sounds, and each route ends in a game-over coroutine with a numeric id, a clear coroutine,
 * or a return to play. Shared flags, chiefly isAnim15Finished (the bell sequence) and
 * isWindowOpened, decide where a tap leads; for example, the rope dropped on an open window clears
 * the stage only after the bell sequence, and otherwise ends the game. The inventory is the string
 * list itemManager.itemList, where "ITEM_NONE" marks a free slot; addItem and deleteItem edit it
 * and ResetItemList redraws the slot objects. gameOverlap is turned on at the start of most
 * handlers and turned off only where the action finishes without a popup, game over or clear.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Stage24Action : MonoBehaviour
{
    [SerializeField] private GameObject object_door;
    [SerializeField] private GameObject obj_boss;
    [SerializeField] private GameObject obj_boss7;
    [SerializeField] private GameObject obj_bg;
    [SerializeField] private GameObject obj_window;
    [SerializeField] private GameObject obj_drink;
    [SerializeField] private GameObject obj_scissor;
    [SerializeField] private GameObject obj_rope;
    [SerializeField] private GameObject obj_rope2;
    [SerializeField] private GameObject obj_dog;
    [SerializeField] private GameObject obj_anim14;
    [SerializeField] private GameObject obj_anim14_player;
    [SerializeField] private GameObject obj_anim15;
    [SerializeField] private GameObject obj_chars;
    [SerializeField] private GameObject obj_chars_target2;
    [SerializeField] private GameObject obj_chars_target3;
    [SerializeField] private GameObject obj_bell;
    [SerializeField] private GameObject obj_otu;
    [SerializeField] private GameObject obj_key;
    [SerializeField] private GameObject obj_open_shelf_up;
    [SerializeField] private GameObject obj_open_shelf_mid;
    [SerializeField] private GameObject obj_open_shelf_down;
    [SerializeField] private GameObject obj_shelf_root;

    [SerializeField] private Sprite image_door_open;
    [SerializeField] private Sprite image_boss2;
    [SerializeField] private Sprite image_window1;
    [SerializeField] private Sprite image_window2;
    [SerializeField] private Sprite image_bell2;
    [SerializeField] private Sprite image_bg2;
    [SerializeField] private Sprite itemImgDrink;
    [SerializeField] private Sprite itemImgScissor;
    [SerializeField] private Sprite itemImgKey;
    [SerializeField] private Sprite itemImgRope;

    private int CoinUseCount;
    private bool isKeyDropToDoor = false;
    private bool isShelfOpened = false;
    private bool hasScissor = false;
    private bool hasDrink = false;
    private bool isSceneChanged = false;
    private bool canTapDoor = false;
    private bool isDoorOpened = false;
    /// <summary>
    /// Set at the end of doAnim15; it stops later bell taps, lets the locked door respond, and
    /// picks the outcome of using the rope.
    /// </summary>
    private bool isAnim15Finished= false;
    /// <summary>
    /// Toggled by OnTapWindow; OnUseRope does nothing while this is false.
    /// </summary>
    private bool isWindowOpened = false;
    [SerializeField] private GameObject gameOverlap;
    [SerializeField] private ItemManager itemManager;
    [SerializeField] private GameObject clearManager;
    [SerializeField] private GameObject gameOverManager;
    [SerializeField] private SnapScrollRect snapScroll;
    [SerializeField] private DrinkManager drinkManager;
    public void Awake()
    {
        // If no StageManager instance is found, a new GameObject carrying that component is
        // created; OnUseRope's clear path reads StageNumber from this singleton.
        if(SingletonMonoBehaviour<StageManager>.Instance == null)
        {
            var stageManager = new GameObject("StageManager");
            stageManager.AddComponent<StageManager>();
        }

        drinkManager.HidePanel();
    }

    private void OnDisable()
    {
    }

    private void OnEnable()
    {
        // ItemUseAction is registered only when an object tagged "Manager" is found at enable
        // time; without that registration, dropped items never reach OnKeyUse, OnUseScissor or
        // OnUseRope.
        var _manager = GameObject.FindGameObjectWithTag("Manager");
        if(_manager != null)
        {
            _manager.GetComponent<ActionManager>().AddAction(ItemUseAction);
        }
    }

    public void OnTapBell()
    {
        // Only the finished state blocks the tap; the flag is set at the end of doAnim15, not
        // here.
        if(isAnim15Finished)
        {
            return;
        }
        gameOverlap.SetActive(true);
        obj_bell.GetComponent<Image>().sprite = image_bell2;
        SoundControl.Instance.playSE("s_buzzer",false);
        StartCoroutine(doAnim15());
    }

    /// <summary>
    /// Timeline: 0.5 s wait, then the animator starts with a run sound; 1 s later the door sound
    /// plays, the boss is hidden and the background changes; after 2 s more the flag is set and the
    /// overlay cleared, 3.5 s after the tap.
    /// </summary>
    private IEnumerator doAnim15()
    {
        yield return new WaitForSeconds(0.5f);
        obj_anim15.GetComponent<Animator>().enabled = true;
        SoundControl.Instance.playSE("s_run",false);
        yield return new WaitForSeconds(1f);
        SoundControl.Instance.playSE("s_door_open",false);
        obj_boss.SetActive(false);
        obj_bg.GetComponent<Image>().sprite = image_bg2;
        yield return new WaitForSeconds(2f);
        isAnim15Finished = true;
        gameOverlap.SetActive(false);
    }

    private void Update()
    {
    
        // Runs every frame while obj_anim14 is active, resizing the player image to the native
        // size of whatever sprite it currently shows.
        if(obj_anim14.activeSelf)
        {
            obj_anim14_player.GetComponent<Image>().SetNativeSize();
        }
    }

    public void OnTapKey()
    {
        // The overlay stays on here and is turned off in onTapItemGetOk once the pickup popup is
        // confirmed.
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get",false);
        obj_key.SetActive(false);
        itemManager.OnTappedItem("item/key");
        itemManager.getItemPopup("m05_key_pop");
    }


    public void OnTapDog()
    {
        gameOverlap.SetActive(true);
        StartCoroutine(doAnim14());
    }

    /// <summary>
    /// Dog route: the animation shows for 3 s before the bite sound, then 4.5 s more, so the
    /// game-over coroutine starts 7.5 s after the tap.
    /// </summary>
    private IEnumerator doAnim14()
    {
        obj_dog.SetActive(false);
        obj_anim14.SetActive(true);
        yield return new WaitForSeconds(3f);
        
        SoundControl.Instance.playSE("s_bite",false);
        yield return new WaitForSeconds(4.5f);
        // Game-over ids by route: 1 for the boss tap or the rope used too early, 2 for the otubone
        // or the door opened after the bell sequence, 4 for the dog.
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(4, 1f));
    }

    public void OnTapBoss()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex",false);
        obj_boss.GetComponent<Image>().sprite = image_boss2;
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
    }

    public void OnTapWindow()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_open",false);
        if(!isWindowOpened)
        {
            obj_window.GetComponent<Image>().sprite = image_window2;
            isWindowOpened = true;
        }
        else
        {
            obj_window.GetComponent<Image>().sprite = image_window1;
            isWindowOpened = false;
        }
        

        // Nothing here waits, so the overlay is released within the same call.
        gameOverlap.SetActive(false);
    }

    public void OnTapDrink()
    {
        // Unlike the other pickups, confirming the drink popup passes control to
        // drinkManager.OnGetDrink instead of clearing this overlay.
        gameOverlap.SetActive(true);
        obj_drink.SetActive(false);
        SoundControl.Instance.playSE("s_get",false);
        hasDrink = true;
        itemManager.OnTappedItem("item/drink");
        itemManager.getItemPopup("m15_drink_pop");
    }

    public void OnTapOtubone()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex",false);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2, 1f));
    }

    public void OnTapShelfs(int id)
    {
        SoundControl.Instance.playSE("s_open",false);
        // A tap while closed opens just the shelf chosen by id (0 top, 1 middle, 2 bottom); any
        // tap while open closes everything whatever the id. An id outside 0 to 2 opens the root
        // with no shelf shown.
        if(!isShelfOpened)
        {
            isShelfOpened = true;
            obj_shelf_root.SetActive(true);
            if(id == 0)
            {
                obj_open_shelf_up.SetActive(true);
                obj_open_shelf_mid.SetActive(false);
                obj_open_shelf_down.SetActive(false);
            }
            else if(id == 1)
            {
                obj_open_shelf_up.SetActive(false);
                obj_open_shelf_mid.SetActive(true);
                obj_open_shelf_down.SetActive(false);
            }
            else if(id == 2)
            {
                obj_open_shelf_up.SetActive(false);
                obj_open_shelf_mid.SetActive(false);
                obj_open_shelf_down.SetActive(true);
                // The scissors appear on the bottom shelf only until OnTapScissor sets hasScissor.
                obj_scissor.SetActive(!hasScissor);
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
    /// Performs the same closing steps as the open-state branch of OnTapShelfs.
    /// </summary>
    public void OnTapOpenedShelf()
    {
        SoundControl.Instance.playSE("s_open",false);
            isShelfOpened = false;
            obj_open_shelf_up.SetActive(false);
            obj_open_shelf_mid.SetActive(false);
            obj_open_shelf_down.SetActive(false);
            obj_shelf_root.SetActive(false);
    }

    public void OnKeyUse()
    {
        SoundControl.Instance.playSE("s_door_open",false);
        // onTapLockedDoor checks isAnim15Finished, not isKeyDropToDoor, so after this the door tap
        // still depends only on the bell sequence.
        object_door.GetComponent<Image>().sprite = image_door_open;
        deleteItem("item/key");
        isKeyDropToDoor = true;
    }

    public void onTapLockedDoor()
    {
        // Before the bell sequence finishes the door refuses with a sound and no overlay;
        // afterwards it opens on the otubone and ends the game with id 2.
        if(!isAnim15Finished)
        {
            SoundControl.Instance.playSE("s_dont_open",false);
            return;
        }

        gameOverlap.SetActive(true);
        // Stops the bell-sequence animator before the door sprite is changed.
        obj_anim15.GetComponent<Animator>().enabled = false;
        SoundControl.Instance.playSE("s_door_open",false);
        StartCoroutine(SoundControl.Instance.playDelayedSE("s_ex",0.2f));
        object_door.GetComponent<Image>().sprite = image_door_open;
        obj_otu.SetActive(true);
        
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2, 1f));
    }

    public void OnTapScissor()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get",false);
        obj_scissor.SetActive(false);
        hasScissor = true;
        itemManager.OnTappedItem("item/scissor");
        itemManager.getItemPopup("m155_scissors_pop");
    }

    public void OnUseScissor()
    {
        gameOverlap.SetActive(true);
        // Swaps in the cut rope, which OnTapRope can then pick up.
        obj_rope.SetActive(false);
        obj_rope2.SetActive(true);
        SoundControl.Instance.playSE("s_scissors",false);
        gameOverlap.SetActive(false);
    }

    public void OnTapRope()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get",false);
        obj_rope2.SetActive(false);
        itemManager.OnTappedItem("item/rope");
        itemManager.getItemPopup("m154_rope2_pop");
    }

    public void OnUseRope()
    {
        // The check comes before deleteItem, so a rope dropped on a closed window stays in the
        // inventory.
        if(!isWindowOpened)
        {
            return;
        }
        gameOverlap.SetActive(true);
        deleteItem("item/rope");
        SoundControl.Instance.playSE("s_rod",false);
        // While the bell sequence is unfinished the boss is still present and the game ends with
        // id 1; afterwards the stage clears through doClear with 14 and the current stage number.
        if(!isAnim15Finished)
        {
            obj_boss.SetActive(false);
            obj_boss7.SetActive(true);
            StartCoroutine(SoundControl.Instance.playDelayedSE("s_ex",0.1f));
            StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
        }
        else
        {
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(14,SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
        }
    }

    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        // Routes on the dragged item's tag and the drop target's name; any other pair is ignored.
        if(tag == "item/key" && target == "Image_door")
        {  
            OnKeyUse();
        }
        else if(tag == "item/scissor" && target == "obj_rope")
        {
            OnUseScissor();
        }
        else if(tag == "item/rope" && target == "obj_window")
        {
            OnUseRope();
        }
    }


    public void onTapItemGetOk()
    {
        SoundControl.Instance.playSE("s_OK",false);
        itemManager.hideItemPop();
        // The item added is whatever itemManager.tappedItem holds; each pickup handler passed its
        // tag to OnTappedItem before showing its popup.
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();

        if(itemManager.tappedItem == "item/drink")
        {
            drinkManager.OnGetDrink();
        }
        else
        {
            gameOverlap.SetActive(false);
        }
    }

    private void  ResetItemList()
    {
        // Indexes 0 to 4 map to item1 to item5; from index 5 on, _item keeps item5, so a six-entry
        // list redraws item5 for both i=4 and i=5.
        GameObject _item = itemManager.item1;
        for(int i = 0; i < itemManager.itemList.Count; i++)
        {
            if(i == 0)
            {
                _item = itemManager.item1;
            }
            if(i == 1)
            {
                _item = itemManager.item2;
            }
            if(i == 2)
            {
                _item = itemManager.item3;
            }
            if(i == 3)
            {
                _item = itemManager.item4;
            }
            if(i == 4)
            {
                _item = itemManager.item5;
            }
            
            // An ITEM_NONE entry is hidden only if its slot is active; an inactive one falls to
            // the else branch, matches no item and stays hidden, and an unrecognized string leaves
            // the slot as it was.
            if(_item.activeSelf == true && itemManager.itemList[i] == "ITEM_NONE")
            {
                _item.SetActive(false);
            }
            else
            {
                if(itemManager.itemList[i] == "item/drink")
                {
                    _item.GetComponent<Image>().sprite = itemImgDrink;
                    _item.tag = "item/drink";
                    _item.SetActive(true);
                }
                else if(itemManager.itemList[i] == "item/scissor")
                {
                    _item.GetComponent<Image>().sprite = itemImgScissor;
                    _item.tag = "item/scissor";
                    _item.SetActive(true);
                }
                else if(itemManager.itemList[i] == "item/key")
                {
                    _item.GetComponent<Image>().sprite = itemImgKey;
                    _item.tag = "item/key";
                    _item.SetActive(true);
                }
                else if(itemManager.itemList[i] == "item/rope")
                {
                    _item.GetComponent<Image>().sprite = itemImgRope;
                    _item.tag = "item/rope";
                    _item.SetActive(true);
                }
            }
        }
    }

    //アイテムをリストに追加
    private void addItem(string item)
    {
        // Reuses the first free slot so other items keep their positions, and appends only when
        // none is free: ["item/key","ITEM_NONE"] plus "item/rope" becomes
        // ["item/key","item/rope"].
        bool isAdded = false;
        for(int i = 0; i < itemManager.itemList.Count; i++)
        {
            if(itemManager.itemList[i] != null && itemManager.itemList[i] == "ITEM_NONE")
            {
                itemManager.itemList[i] = item;
                isAdded = true;
                break;
            }
        }

        if(isAdded == false)
        {
            itemManager.itemList.Add(item);
        }

        ResetItemList();
    }

    /// <summary>
    /// Clears only the first match, where deleteItem clears every match: with two "item/key"
    /// entries this leaves one, deleteItem leaves none.
    /// </summary>
    private void deleteItemOnce(string item)
    {
        for(int i = 0; i < itemManager.itemList.Count; i++)
        {
            if(item == itemManager.itemList[i])
            {
                itemManager.itemList[i] = "ITEM_NONE";
                break;
            }
        }
        
        ResetItemList();
    }

    //アイテムをリストから削除
    private void deleteItem(string item)
    {
        // The list never shrinks; matches become "ITEM_NONE" so that addItem can refill them.
        for(int i = 0; i < itemManager.itemList.Count; i++)
        {
            if(item == itemManager.itemList[i])
            {
                itemManager.itemList[i] = "ITEM_NONE";
            }
        }
        
        ResetItemList();
    }

}
