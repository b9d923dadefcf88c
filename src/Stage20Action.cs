/*
 * Runs one puzzle room: picking up a key, fish bone, bait, rod and fish, opening two lockers,
 * feeding the whale and unlocking the door. Tap handlers show the gameOverlap blocker, play a
 * sound, hide the scene object and pass the item name to itemManager for a popup. When the player
 * confirms the popup, onTapItemGetOk stores that item in itemManager.itemList and redraws the
 * inventory slots. Item drops arrive through ItemUseAction, which is registered on enable and
 * routes by item tag and target name. Coroutines animate the whale and the rod, and each outcome
 * either releases the blocker, starts a game over or, once the key is on the door, lets the next
 * door tap start the clear.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class Stage20Action : MonoBehaviour
{
    /// <summary>
    /// Door image whose sprite switches to image_door_open when the key is dropped on it.
    /// </summary>
    [SerializeField] private GameObject object_door;

    [SerializeField] private GameObject obj_locker1;
    [SerializeField] private GameObject obj_locker2;
    [SerializeField] private GameObject obj_fishbone;
    [SerializeField] private GameObject obj_fishfood;
    [SerializeField] private GameObject obj_whale;
    [SerializeField] private GameObject obj_whale2;
    [SerializeField] private GameObject obj_key;
    [SerializeField] private GameObject obj_rod;
    [SerializeField] private GameObject obj_rod_using;
    [SerializeField] private GameObject obj_fish;

    [SerializeField] private GameObject anim10_root;
    [SerializeField] private GameObject obj_a10_1;
    [SerializeField] private GameObject obj_a10_2;
    [SerializeField] private GameObject obj_a10_3;
    [SerializeField] private GameObject obj_a10_4;
    [SerializeField] private GameObject obj_a10_5;
    /// <summary>
    /// Both arrays are indexed by the item id from doAnim10 (0 bait, 1 bone, 2 fish), and the
    /// animation alternates between their two frames.
    /// </summary>
    [SerializeField] private GameObject[] obj_anim_item1;
    [SerializeField] private GameObject[] obj_anim_item2;
    
    [SerializeField] private Sprite image_door_open;
    [SerializeField] private Sprite image_locker_open;
    [SerializeField] private Sprite image_locker_close;
    [SerializeField] private Sprite itemImgKey;
    [SerializeField] private Sprite itemImgFishbone;
    [SerializeField] private Sprite itemImgFishfood;
    [SerializeField] private Sprite itemImgRod;
    [SerializeField] private Sprite itemImgFish;

    /// <summary>
    /// Set only by OnKeyUse; onTapLockedDoor reads it to choose between the locked sound and the
    /// clear.
    /// </summary>
    private bool isKeyDropToDoor = false;
    private bool isLocker1Opened = false;
    private bool isLocker2Opened = false;
    /// <summary>
    /// Once an item is taken, reopening its locker no longer shows it.
    /// </summary>
    private bool hasFishbone = false;
    private bool hasFishfood = false;
    private bool canTapDoor = false;
    private bool isDoorOpened = false;
    
    /// <summary>
    /// Blocking overlay turned on when an interaction starts; it is turned off in onTapItemGetOk or
    /// at the end of a harmless whale animation.
    /// </summary>
    [SerializeField] private GameObject gameOverlap;
    [SerializeField] private ItemManager itemManager;
    [SerializeField] private GameObject clearManager;
    [SerializeField] private GameObject gameOverManager;
    [SerializeField] private SnapScrollRect snapScroll;
    
    /// <summary>
    /// Creates a StageManager if none exists, so onTapLockedDoor can later read
    /// Instance.StageNumber.
    /// </summary>
    public void Awake()
	{
		if(SingletonMonoBehaviour<StageManager>.Instance == null)
		{
			GameObject obj = new GameObject("StageManager");
			obj.AddComponent<StageManager>();
		}
	}

    void OnDisable()
    {
    }

    void OnEnable()
    {
        // If no object carries the "Manager" tag, no drop handler is registered, and dropping
        // items in this room does nothing.
        GameObject actionObj = GameObject.FindGameObjectWithTag("Manager");
        if (actionObj != null) {
            ActionManager actionManager = actionObj.GetComponent<ActionManager>();
            //addItemAction アイテム所持時の行動追加
            actionManager.AddAction(new ActionManager.ItemDropAction(ItemUseAction));
        }
    }

    /// <summary>
    /// The item joins itemList only when the popup is confirmed in onTapItemGetOk; this method only
    /// records it as the tapped item.
    /// </summary>
    public void OnTapFishBone() {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_fishbone.SetActive(false);
        hasFishbone = true;
        itemManager.OnTappedItem("item/fishbone");
        itemManager.getItemPopup("m124_bone_pop");
    }

    public void OnTapFishFood() {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_fishfood.SetActive(false);
        hasFishfood = true;
        itemManager.OnTappedItem("item/fishfood");
        itemManager.getItemPopup("m123_bait_pop");
    }

    /// <summary>
    /// Tapping the whale with no item shows its first squirt frame and then starts game over 9
    /// after one second.
    /// </summary>
    public void OnTapWhale() {
        gameOverlap.SetActive(true);
        anim10_root.SetActive(false);
        obj_a10_1.SetActive(true);
        obj_a10_4.SetActive(false);
        SoundControl.Instance.playSE("s_whale", false);
        obj_whale.SetActive(false);
        obj_whale2.SetActive(true);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(9, 1f));
    }

    /// <summary>
    /// Id 0 is locker one with the fish bone and id 1 is locker two with the bait, while any other
    /// id only plays the sound. Each tap toggles the locker: opening shows its item unless it was
    /// already taken, and closing always hides it.
    /// </summary>
    public void OnTapLocker(int id) {
        SoundControl.Instance.playSE("s_locker", false);
        if (id == 0) {
            if (!isLocker1Opened) {
                obj_locker1.GetComponent<Image>().sprite = image_locker_open;
                isLocker1Opened = true;

                obj_fishbone.SetActive(!hasFishbone);
            }
            else {
                obj_locker1.GetComponent<Image>().sprite = image_locker_close;
                isLocker1Opened = false;

                obj_fishbone.SetActive(false);
            }
        }
        else if (id == 1) {
            if (!isLocker2Opened) {
                obj_locker2.GetComponent<Image>().sprite = image_locker_open;
                isLocker2Opened = true;

                obj_fishfood.SetActive(!hasFishfood);
            }
            else {
                obj_locker2.GetComponent<Image>().sprite = image_locker_close;
                isLocker2Opened = false;
                
                obj_fishfood.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The first key drop only opens the door sprite, and a later tap here starts
    /// ClearManager.doClear with 10 and the current stage number.
    /// </summary>
    public void onTapLockedDoor() {
        if (!isKeyDropToDoor) {
            SoundControl.Instance.playSE("s_dont_open", false);
        }
        else {
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(10, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
        }
    }

    public void OnTapKey() {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_key.SetActive(false);
        itemManager.OnTappedItem("item/key");
        itemManager.getItemPopup("m05_key_pop");
    }

    public void OnTapRod() {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_rod.SetActive(false);
        itemManager.OnTappedItem("item/rod");
        itemManager.getItemPopup("m88_rod1_pop");
    }

    /// <summary>
    /// The item is deleted before the animation runs, so it is used up whatever the outcome.
    /// </summary>
    public void OnUseToWhale(string tag) {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_whale", false);
        deleteItem(tag);
        StartCoroutine(doAnim10(tag));
    }

    /// <summary>
    /// The sequence lasts about 2.2 seconds: a 0.5 s whale swap, two 0.1 s frames, three 0.2 s
    /// squirt cycles, a 0.1 s pause and two 0.4 s item cycles.
    /// </summary>
    IEnumerator doAnim10(string tag) {
        anim10_root.SetActive(false);
        obj_a10_1.SetActive(true);
        obj_a10_4.SetActive(false);

        // A tag that matches none of these leaves id at 0 and so takes the bait path, but
        // ItemUseAction passes only these three tags.
        int id = 0;
        if (tag == "item/fishfood") {
            id = 0;
        }
        else if (tag == "item/fishbone") {
            id = 1;
        }
        else if (tag == "item/fish") {
            id = 2;
        }

        // All three item frames are hidden here, so both item arrays need at least three entries.
        for (int i = 0; i < 3; i++) {
            obj_anim_item1[i].SetActive(false);
            obj_anim_item2[i].SetActive(false);
        }
        // The key is hidden during the whale animation and shown again after it if it was there.
        bool isKeyShown = obj_key.activeSelf;
        obj_key.SetActive(false);
        obj_whale.SetActive(false);
        obj_whale2.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        obj_whale.SetActive(true);
        obj_whale2.SetActive(false);
        anim10_root.SetActive(true);
        SoundControl.Instance.playSE("s_squirting", false);


        obj_a10_1.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        obj_a10_1.SetActive(false);
        obj_a10_2.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        // Alternates obj_a10_2 and obj_a10_3 three times, 0.2 s per cycle.
        for (int i = 0; i < 3; i++) {
            obj_a10_2.SetActive(false);
            obj_a10_3.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            obj_a10_2.SetActive(true);
            obj_a10_3.SetActive(false);
            yield return new WaitForSeconds(0.1f);
        }

        obj_a10_2.SetActive(false);
        obj_a10_3.SetActive(false);
        obj_a10_5.SetActive(true);
        obj_anim_item2[id].SetActive(true);

        yield return new WaitForSeconds(0.1f);
        // Two cycles of 0.4 s that swap the whale frames and the item frames together.
        for (int i = 0; i < 2; i++) {
            obj_a10_4.SetActive(true);
            obj_a10_5.SetActive(false);
            obj_anim_item1[id].SetActive(true);
            obj_anim_item2[id].SetActive(false);
            yield return new WaitForSeconds(0.2f);
            obj_a10_4.SetActive(false);
            obj_a10_5.SetActive(true);
            obj_anim_item1[id].SetActive(false);
            obj_anim_item2[id].SetActive(true);
            yield return new WaitForSeconds(0.2f);
        }
        // Leaves the whale on obj_a10_4 with the first item frame visible once the animation ends.
        obj_a10_4.SetActive(true);
        obj_a10_5.SetActive(false);
        obj_anim_item1[id].SetActive(true);
        obj_anim_item2[id].SetActive(false);
        obj_key.SetActive(isKeyShown);


        // Bait ends in game over 10, while the bone or the fish only release the overlay so play
        // can go on.
        if (id == 0) {
            SoundControl.Instance.playSE("s_ex", false);
            StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(10, 1f));
        }
        else if (id == 1) {
            gameOverlap.SetActive(false);
        }
        else if (id == 2) {
            gameOverlap.SetActive(false);
        }
    }

    public void OnUseRod() {
        // Once the fish has been caught, the rod does nothing and the overlay is never shown.
        if (!obj_fish.activeSelf) return;

        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_rod", false);
        StartCoroutine(doRod());
    }


    /// <summary>
    /// After 1.5 s the fish becomes the tapped item, and the overlay stays on until the popup is
    /// confirmed.
    /// </summary>
    IEnumerator doRod() {
        obj_rod_using.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        obj_rod_using.SetActive(false);
        SoundControl.Instance.playSE("s_get", false);
        obj_fish.SetActive(false);
        itemManager.OnTappedItem("item/fish");
        itemManager.getItemPopup("m125_fish_pop");
    }

    /// <summary>
    /// The key works only on "Image_door" and the rod only on "obj_suisou", while the whale accepts
    /// the bone, the bait or the fish. Every other pair is ignored.
    /// </summary>
    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        if (tag == "item/key" && target == "Image_door") {
            OnKeyUse();
        }
        else if (target == "obj_whale") {
            if (tag == "item/fishbone" || tag == "item/fishfood" || tag == "item/fish") {
                OnUseToWhale(tag);
            }
        }
        else if (tag == "item/rod" && target == "obj_suisou") {
            OnUseRod();
        }
    }

    /// <summary>
    /// Opens the door sprite and uses up the key, but the clear waits for the next tap on the door.
    /// </summary>
    public void OnKeyUse() {
        SoundControl.Instance.playSE("s_door_open", false);
        object_door.GetComponent<Image>().sprite = image_door_open;
        deleteItem("item/key");
        isKeyDropToDoor = true;
    }

    /// <summary>
    /// Adds itemManager.tappedItem, which OnTappedItem set in the last pickup handler, so this must
    /// follow a pickup popup.
    /// </summary>
    public void onTapItemGetOk() {
        SoundControl.Instance.playSE("s_OK", false);
        itemManager.hideItemPop();
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        gameOverlap.SetActive(false);
    }

    /// <summary>
    /// Redraws the slots by mapping list indexes 0 to 4 onto item1 to item5 and giving each slot
    /// the sprite and tag of its entry.
    /// </summary>
    private void ResetItemList() {
        //アイテム欄の表示数をリセット
        GameObject itemObj = itemManager.item1;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (i == 0)
            {
                itemObj = itemManager.item1;
            }
            if(i == 1)
            {
                itemObj = itemManager.item2;
            }
            if(i == 2)
            {
                itemObj = itemManager.item3;
            }
            if(i == 3)
            {
                itemObj = itemManager.item4;
            }
            if(i == 4)
            {
                itemObj = itemManager.item5;
            }


            // A visible empty slot is hidden. An already hidden empty slot falls into the else
            // branch, where no tag matches, so it stays hidden.
            if (itemObj.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                itemObj.SetActive(false);
            }
            else
            {
                if (itemManager.itemList[i] == "item/key") {
                    itemObj.GetComponent<Image>().sprite = itemImgKey;
                    itemObj.tag = "item/key";
                    itemObj.SetActive(true);
                }
                if (itemManager.itemList[i] == "item/fishbone") {
                    itemObj.GetComponent<Image>().sprite = itemImgFishbone;
                    itemObj.tag = "item/fishbone";
                    itemObj.SetActive(true);
                }
                if (itemManager.itemList[i] == "item/fishfood") {
                    itemObj.GetComponent<Image>().sprite = itemImgFishfood;
                    itemObj.tag = "item/fishfood";
                    itemObj.SetActive(true);
                }
                if (itemManager.itemList[i] == "item/rod") {
                    itemObj.GetComponent<Image>().sprite = itemImgRod;
                    itemObj.tag = "item/rod";
                    itemObj.SetActive(true);
                }
                if (itemManager.itemList[i] == "item/fish") {
                    itemObj.GetComponent<Image>().sprite = itemImgFish;
                    itemObj.tag = "item/fish";
                    itemObj.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Fills the first "ITEM_NONE" hole before appending. For example, [key, ITEM_NONE, rod] plus
    /// the fish becomes [key, fish, rod].
    /// </summary>
    private void addItem(string item)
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
    /// Matching entries become "ITEM_NONE" and are not removed, so the other items keep their
    /// slots. For example, [key, rod] becomes [ITEM_NONE, rod], which hides slot one.
    /// </summary>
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
