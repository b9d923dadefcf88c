/*
 * Runs a pond stage in which lockers hold a fishing net and a pump. Dropping the pump on obj_pond
 * plays a four-frame drain sequence and reveals obj_kame. Dropping the net on obj_kame adds it as
 * an item, and dropping that item on obj_suisou moves the keeper and enables the door. Tapping the
 * pond before it is drained, tapping obj_kame, or tapping the boss leads to a game over, each with
 * its own id. Pickups reach itemManager.itemList through their popup's OK button, and gameOverlap
 * blocks taps while a popup or sequence runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage19Action : MonoBehaviour
{
    [SerializeField]
    GameObject object_door;

    [SerializeField]
    GameObject obj_boss;

    [SerializeField]
    GameObject obj_locker1;

    [SerializeField]
    GameObject obj_locker2;

    [SerializeField]
    GameObject obj_net;

    [SerializeField]
    GameObject obj_pump;

    [SerializeField]
    GameObject obj_pond;

    [SerializeField]
    GameObject obj_kame;

    [SerializeField]
    GameObject obj_suisou;

    [SerializeField]
    GameObject obj_player;

    [SerializeField]
    GameObject obj_keeper;

    [SerializeField]
    GameObject obj_keeper2;

    [SerializeField]
    GameObject obj_keeper3;

    [SerializeField]
    GameObject target_keeper2;

    [SerializeField]
    Sprite image_door_open;

    [SerializeField]
    Sprite image_locker_open;

    [SerializeField]
    Sprite image_locker_close;

    [SerializeField]
    Sprite image_wide_locker_open;

    [SerializeField]
    Sprite image_wide_locker_close;

    [SerializeField]
    Sprite image_pond2;

    [SerializeField]
    Sprite image_pond3;

    [SerializeField]
    Sprite image_pond4;

    [SerializeField]
    Sprite image_pond5;

    [SerializeField]
    Sprite image_suisou2;

    [SerializeField]
    Sprite image_boss2;

    [SerializeField]
    Sprite itemImgKame;

    [SerializeField]
    Sprite itemImgNet;

    [SerializeField]
    Sprite itemImgPump;

    bool isKeyDropToDoor;
    bool isLocker1Opened;
    bool isLocker2Opened;
    bool hasNet;
    bool hasPump;
    bool canTapDoor = false;
    bool isDoorOpened = false;
    bool isPumped = false;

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

    /// <summary>
    /// Adds a StageManager object when the singleton reports none, because the clear calls read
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
    /// Registers ItemUseAction with the ActionManager on the object tagged "Manager" on every
    /// enable. With no such object, drops are not routed here.
    /// </summary>
    private void OnEnable()
    {
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        if (manager != null)
        {
            manager.GetComponent<ActionManager>().AddAction(new ActionManager.ItemDropAction(ItemUseAction));
        }
    }

    /// <summary>
    /// After draining, pond taps are ignored. Before it, obj_player is shown and rotated to -35°
    /// over 0.2 s after a 0.5 s delay, so doGameOver(17) starts about 0.7 s after the tap.
    /// </summary>
    public void OnTapPond()
    {
        if(isPumped)
        {
            return;
        }
        gameOverlap.SetActive(true);
        obj_player.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        LeanTween.rotateZ(obj_player, -35f, 0.2f).setDelay(0.5f).setOnComplete(() => {
            StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(17, 1f));
        });
    }

    public void OnTapNet()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_net.SetActive(false);
        hasNet = true;
        itemManager.OnTappedItem("item/fishingnet");
        itemManager.getItemPopup("m111_fishing_pop");
    }

    /// <summary>
    /// A direct tap on obj_kame always ends the game with id 8. The item can only be taken by
    /// dropping the net on it.
    /// </summary>
    public void OnTapKame()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_bite", false);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(8, 1f));
    }

    public void OnTapPump()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_pump.SetActive(false);
        hasPump = true;
        itemManager.OnTappedItem("item/pump");
        itemManager.getItemPopup("m116_pump_pop");
    }

    /// <summary>
    /// id 0 is the small locker holding the net, and id 1 is the wide locker holding the pump. Each
    /// item shows only while its locker is open and the item has not been taken. Any other id only
    /// plays the sound.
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
                obj_net.SetActive(!hasNet);
            }
            else
            {
                obj_locker1.GetComponent<Image>().sprite = image_locker_close;
                isLocker1Opened = false;
                obj_net.SetActive(false);
            }
        }
        else if(id == 1)
        {
            if (!isLocker2Opened)
            {
                obj_locker2.GetComponent<Image>().sprite = image_wide_locker_open;
                isLocker2Opened = true;
                obj_pump.SetActive(!hasPump);
            }
            else
            {
                obj_locker2.GetComponent<Image>().sprite = image_wide_locker_close;
                isLocker2Opened = false;
                obj_pump.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Clears with id 5 only when isKeyDropToDoor is set; the keeper sequence leads to a clear
    /// through onTapDoor instead.
    /// </summary>
    public void onTapLockedDoor()
    {
        if (!isKeyDropToDoor)
        {
            SoundControl.Instance.playSE("s_dont_open", false);
        }
        else
        {
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(5, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
        }
    }

    /// <summary>
    /// Swaps the boss sprite and then starts game over id 1.
    /// </summary>
    public void onTapBoss()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        obj_boss.GetComponent<Image>().sprite = image_boss2;
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
    }

    /// <summary>
    /// Matches on the dragged item's tag and the target's object name; self and targetTag are not
    /// read.
    /// </summary>
    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        if (tag == "item/pump" && target == "obj_pond")
        {
            OnUsePump();
        }
        else if (tag == "item/fishingnet" && target == "obj_kame")
        {
            OnUseNet();
        }
        else if (tag == "item/kame" && target == "obj_suisou")
        {
            OnUseKame();
        }
    }

    /// <summary>
    /// Consumes the item, changes the obj_suisou sprite and starts doKeeper. Taps stay blocked
    /// until the keeper tween completes.
    /// </summary>
    void OnUseKame()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);
        deleteItem("item/kame");
        obj_suisou.GetComponent<Image>().sprite = image_suisou2;
        StartCoroutine(doKeeper());
    }

    /// <summary>
    /// After 0.2 s the standing keeper is swapped for keeper2, which moves over 0.5 s to
    /// target_keeper2's local position. When the move completes, keeper3 is shown, the door becomes
    /// usable and taps are unblocked.
    /// </summary>
    IEnumerator doKeeper()
    {
        yield return new WaitForSeconds(0.2f);
        obj_keeper.SetActive(false);
        obj_keeper2.SetActive(true);
        LeanTween.moveLocal(obj_keeper2, target_keeper2.transform.localPosition, 0.5f).setOnComplete(() => {
            SoundControl.Instance.playSE("s_set", false);
            obj_keeper2.SetActive(false);
            obj_keeper3.SetActive(true);
            canTapDoor = true;
            gameOverlap.SetActive(false);
        });
    }

    /// <summary>
    /// Ignores taps until canTapDoor is set. The first tap after that opens the door sprite, and
    /// each later tap starts doClear with 9 and the stage number.
    /// </summary>
    public void onTapDoor()
    {
        if(canTapDoor)
        {
            if (!isDoorOpened)
            {
                SoundControl.Instance.playSE("s_door_open", false);
                object_door.GetComponent<Image>().sprite = image_door_open;
                isDoorOpened = true;
            }
            else
            {
                StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(9, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
            }
        }
    }

    /// <summary>
    /// The net is not deleted, so it stays in the inventory. obj_kame becomes the tapped item and
    /// is stored when its popup is confirmed.
    /// </summary>
    void OnUseNet()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_kame.SetActive(false);
        itemManager.OnTappedItem("item/kame");
        itemManager.getItemPopup("m122_snapping_pop");
    }

    /// <summary>
    /// The pump leaves the inventory as soon as the drain starts.
    /// </summary>
    void OnUsePump()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_pump", false);
        deleteItem("item/pump");
        StartCoroutine(doPump());
    }

    /// <summary>
    /// The sprites change at 0, 0.5, 1.0 and 1.5 s. Only after the last frame is obj_kame shown and
    /// isPumped set, which also makes OnTapPond ignore taps.
    /// </summary>
    IEnumerator doPump()
    {
        obj_pond.GetComponent<Image>().sprite = image_pond2;
        yield return new WaitForSeconds(0.5f);
        obj_pond.GetComponent<Image>().sprite = image_pond3;
        yield return new WaitForSeconds(0.5f);
        obj_pond.GetComponent<Image>().sprite = image_pond4;
        yield return new WaitForSeconds(0.5f);
        obj_pond.GetComponent<Image>().sprite = image_pond5;
        obj_kame.SetActive(true);
        isPumped = true;
        gameOverlap.SetActive(false);
    }

    /// <summary>
    /// Every confirmation unblocks taps, because no follow-up popup is chained here.
    /// </summary>
    public void onTapItemGetOk()
    {
        SoundControl.Instance.playSE("s_OK", false);
        itemManager.hideItemPop();
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        gameOverlap.SetActive(false);
    }

    /// <summary>
    /// Slots follow the same index mapping as list entries 0–4. Only the pump, net and obj_kame
    /// item tags are drawn, and other strings leave their slot unchanged.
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
            if (item.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                item.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/pump")
            {
                item.GetComponent<Image>().sprite = itemImgPump;
                item.tag = "item/pump";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/fishingnet")
            {
                item.GetComponent<Image>().sprite = itemImgNet;
                item.tag = "item/fishingnet";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/kame")
            {
                item.GetComponent<Image>().sprite = itemImgKame;
                item.tag = "item/kame";
                item.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Reuses the first "ITEM_NONE" hole and appends only when none exists, then redraws the slots.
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
    /// Overwrites each match with "ITEM_NONE" so the remaining items keep their slot positions.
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
