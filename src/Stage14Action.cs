/*
 * Runs one puzzle stage through tap handlers and a drop callback registered with the
 * ActionManager, and these drive item pickup, item use, one clear route and several game-over
 * endings. Picking something up turns on a blocking overlay and shows a popup through ItemManager.
 * onTapItemGetOk later writes the pending item into itemManager.itemList and redraws the inventory
 * slots. Dropped items are routed by ItemUseAction on the item's tag and the target's name, and
 * each route ends in GameOverManager, ClearManager or a revealed object. The overlay is lifted
 * only by the popup OK and by the lamp 2 and lamp 3 outcomes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GoogleMobileAds;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Stage14Action : MonoBehaviour
{
    [SerializeField] private GameObject object_door;

    [SerializeField] private GameObject obj_locker;
    [SerializeField] private GameObject obj_cloth;

    [SerializeField] private GameObject obj_lamp1;
    [SerializeField] private GameObject obj_lamp2;
    [SerializeField] private GameObject obj_lamp3;
    [SerializeField] private GameObject obj_player1;
    [SerializeField] private GameObject obj_player2;
    [SerializeField] private GameObject obj_player3;
    [SerializeField] private GameObject obj_boss_lamp;
    [SerializeField] private GameObject obj_devil_lamp;
    [SerializeField] private GameObject obj_yank_lamp;

    [SerializeField] private GameObject obj_key;
    [SerializeField] private GameObject obj_otubone;

    [SerializeField] private GameObject obj_carpet;
    [SerializeField] private GameObject obj_carpet2;
    [SerializeField] private GameObject target_carpet2;
    [SerializeField] private GameObject target_carpet3;
    [SerializeField] private GameObject obj_carpet_player;

    
    [SerializeField] private Sprite image_door_open;
    [SerializeField] private Sprite img_locker_open;
    [SerializeField] private Sprite img_locker_close;
    [SerializeField] private Sprite img_lamp1;

    [SerializeField] Sprite itemImgCloth;
    [SerializeField] Sprite itemImgDevil;
    [SerializeField] Sprite itemImgKey;

    /// <summary>
    /// Set by OnKeyUse and read by onTapLockedDoor to decide between a refusal sound and the clear.
    /// </summary>
    private bool isKeyDropToDoor;
    /// <summary>
    /// Toggled on every locker tap, so taps alternate between open and closed.
    /// </summary>
    private bool isLockerOpened;
    private bool isUsedDango;
    private bool isSceneChanged;
    private bool isDrinking;
    private bool canTapDoor;
    private bool isDoorOpened;
    private bool hasKey;
    /// <summary>
    /// Set once the cloth is taken, so reopening the locker no longer shows it.
    /// </summary>
    private bool hasCloth;
    private int teaCount;
    

    /// <summary>
    /// Overlay turned on to block taps while a popup, animation or ending runs.
    /// </summary>
    [SerializeField] private GameObject gameOverlap;
    [SerializeField] ItemManager itemManager;
    [SerializeField] GameObject clearManager;
    [SerializeField] GameObject gameOverManager;
    [SerializeField] SnapScrollRect snapScroll;

    public void Awake()
    {
        // Creates a StageManager when none exists, because the clear calls read
        // StageManager.Instance.StageNumber.
        if (SingletonMonoBehaviour<StageManager>.Instance == null)
        {
            var manager = new GameObject("StageManager");
            manager.AddComponent<StageManager>();
        }
    }
    private void OnDisable()
    {
        
    }
    private void OnEnable()
    {
        //アクションマネージャーにアクションを追加
        GameObject actionManager = GameObject.FindGameObjectWithTag("Manager");
        // Without an object tagged "Manager", ItemUseAction is never registered and drops on this
        // stage do nothing.
        if (actionManager != null)
        {
            actionManager.GetComponent<ActionManager>().AddAction(new ActionManager.ItemDropAction(ItemUseAction));
        }
    }

    public void OnTapLocker()
    {
        SoundControl.Instance.playSE("s_locker");
        // Opening shows the cloth only while it has not been taken. Closing always hides it.
        if (!isLockerOpened)
        {
            obj_locker.GetComponent<Image>().sprite = img_locker_open;
            isLockerOpened = true;
            obj_cloth.SetActive(!hasCloth);
        }
        else
        {
            obj_locker.GetComponent<Image>().sprite = img_locker_close;
            isLockerOpened = false;
            obj_cloth.SetActive(false);
        }
    }

    public void OnTapCloth()
    {
        gameOverlap.SetActive(true);
        // The cloth joins the inventory only when onTapItemGetOk passes itemManager.tappedItem to
        // addItem, and that also lifts the overlay.
        obj_cloth.SetActive(false);
        hasCloth = true;
        SoundControl.Instance.playSE("s_get");

        //アイテムマネージャー
        itemManager.OnTappedItem("item/cloth");
        //ポップアップ
        itemManager.getItemPopup("m79_cloth_pop");
    }

    public void OnTapKey()
    {
        gameOverlap.SetActive(true);
        // Same pickup path as the cloth: the overlay stays on until the popup's OK is tapped.
        obj_key.SetActive(false);
        hasKey = true;
        SoundControl.Instance.playSE("s_get");

        //アイテムマネージャー
        itemManager.OnTappedItem("item/key");
        //ポップアップ
        itemManager.getItemPopup("m05_key_pop");
    }

    //---中ボス---
    public void OnTapDevil()
    {
        gameOverlap.SetActive(true);
        // Hides the object that OnFinishLamp2 revealed.
        obj_devil_lamp.SetActive(false);
        SoundControl.Instance.playSE("s_get");

        //アイテムマネージャー
        itemManager.OnTappedItem("item/devil");
        //ポップアップ
        itemManager.getItemPopup("c44_majin1_pop");
    }

    //---大ボス---
    public void onTapBoss()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex");
        // Same ending type as OnFinishLamp1, reached by tapping the boss directly.
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
    }
    IEnumerator doGameOver3()
    {
        gameOverlap.SetActive(true);
        // Waits one second before the sound and game-over type 3, with the overlay already
        // blocking input.
        yield return new WaitForSeconds(1);
        SoundControl.Instance.playSE("s_ex");
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(3, 1f));
    }

    //---鍵---
    //使用
    public void OnKeyUse()
    {
        SoundControl.Instance.playSE("s_door_open");
        // Marks the key as used on the door before doGo2 starts its ending.
        object_door.GetComponent<Image>().sprite = image_door_open;
        deleteItem("item/key");
        isKeyDropToDoor = true;
        StartCoroutine(doGo2());
    }

    IEnumerator doGo2()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex");
        // Shows this object, waits one frame, then starts game-over type 2. The overlay is not
        // lifted here.
        obj_otubone.SetActive(true);
        yield return null;
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2, 1f));
    }

    //クリア判定（扉）
    public void onTapLockedDoor()
    {
        if (!isKeyDropToDoor)
        {
            SoundControl.Instance.playSE("s_dont_open");
        }
        else
        {
            // Clears with type 1 and the current stage number, which Awake makes sure is
            // available.
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, StageManager.Instance.StageNumber));
        }
    }

    public void OnUseLamp(int id)
    {
        // While any lamp animation object is visible, further lamp drops are ignored so two
        // sequences cannot overlap.
        if (obj_player1.activeSelf || obj_player2.activeSelf || obj_player3.activeSelf)
        {
            return;
        }
        StartCoroutine(doLamp(id));
    }

    IEnumerator doLamp(int id)
    {
        //アイテムを削除
        deleteItem("item/cloth");
        if (id == 0)
        {
            gameOverlap.SetActive(true);
            obj_lamp1.SetActive(false);
            obj_player1.SetActive(true);
            // The finish handler is subscribed before the animation starts so it runs when this
            // lamp's animation ends.
            obj_player1.GetComponent<SpriteAnimation>().onFinished += OnFinishLamp1;            
            StartCoroutine(obj_player1.GetComponent<SpriteAnimation>().StartAnimation());
            yield return null;


        }

        if (id == 1)
        {
            gameOverlap.SetActive(true);
            obj_lamp2.SetActive(false);
            obj_player2.SetActive(true);
            obj_player2.GetComponent<SpriteAnimation>().onFinished += OnFinishLamp2;
            StartCoroutine(obj_player2.GetComponent<SpriteAnimation>().StartAnimation());
            yield return null;

        }

        if (id == 2)
        {
            gameOverlap.SetActive(true);
            obj_lamp3.SetActive(false);
            obj_player3.SetActive(true);
            obj_player3.GetComponent<SpriteAnimation>().onFinished += OnFinishLamp3;
            StartCoroutine(obj_player3.GetComponent<SpriteAnimation>().StartAnimation());
            yield return null;

        }
    }

    public void OnFinishLamp1()
    {
        obj_player1.SetActive(false);
        // Restores the lamp, reveals the boss and ends with game-over type 1. The overlay stays
        // on.
        obj_lamp1.SetActive(true);
        SoundControl.Instance.playSE("s_lamp");
        obj_boss_lamp.SetActive(true);
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
    }


    public void OnFinishLamp2()
    {
        obj_player2.SetActive(false);
        // Lamp 2 swaps to img_lamp1, reveals the devil object used by OnTapDevil and lifts the
        // overlay so play continues.
        obj_lamp2.GetComponent<Image>().sprite = img_lamp1;
        obj_lamp2.SetActive(true);
        SoundControl.Instance.playSE("s_lamp");
        obj_devil_lamp.SetActive(true);

        gameOverlap.SetActive(false);
    }

    public void OnFinishLamp3()
    {
        obj_player3.SetActive(false);
        obj_lamp3.SetActive(true);
        SoundControl.Instance.playSE("s_lamp");
        // Reveals this object and lifts the overlay. Nothing further is wired to it here.
        obj_yank_lamp.SetActive(true);
       
        gameOverlap.SetActive(false);
    }

    public void OnDevilUse()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_set");
        // Consumes the devil item before the carpet sequence, so it cannot be dropped again.
        deleteItem("item/devil");
        StartCoroutine(doCarpet());
    }

    /// <summary>
    /// The coroutine only starts the tweens and returns after one frame. The sequence then runs in
    /// LeanTween callbacks: carpet2 moves to target_carpet2's local y over 1.5 s, then after a 2 s
    /// delay it moves to target_carpet3's local x over 0.7 s, and then the stage clears with type
    /// 7. That is about 4.2 s from the drop to the clear call, and the sound is timed to the 2 s
    /// delay.
    /// </summary>
    IEnumerator doCarpet()
    {
        obj_carpet.SetActive(false);
        obj_carpet2.SetActive(true);
        StartCoroutine(obj_carpet_player.GetComponent<SpriteAnimation>().StartAnimation());
        LeanTween.moveLocalY(obj_carpet2, target_carpet2.transform.localPosition.y, 1.5f).setOnComplete(() =>
        {

            StartCoroutine(SoundControl.Instance.playDelayedSE("s_a06", 2f));
            LeanTween.moveLocalX(obj_carpet2, target_carpet3.transform.localPosition.x, 0.7f).setDelay(2).setOnComplete(() =>
            {
                StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(7, StageManager.Instance.StageNumber));
            });
        });
        yield return null;

    }

    public void ItemUseAction(string self, string target, string tag, string targetTag)//第1引数にはドロップされた(ドロップ元)、第2引数にはドロップした(ドロップ先)オブジェクトの名前が入っている(アイテム欄はタグで){
    {
        // Only tag and target are read, and self and targetTag are ignored. Any pair not listed
        // here is dropped without effect.
        if (tag == "item/cloth" && target == "obj_lamp1")
        {
            OnUseLamp(0);
        }
        else if (tag == "item/cloth" && target == "obj_lamp2")
        {
            OnUseLamp(1);
        }
        else if (tag == "item/cloth" && target == "obj_lamp3")
        {
            OnUseLamp(2);
        }
        else if (tag == "item/key" && target == "Image_door")
        {
            OnKeyUse();
        }
        else if (tag == "item/devil" && target == "obj_carpet")
        {
            OnDevilUse();
        }



    }

    public void onTapItemGetOk()
    {
        // The popup is hidden before addItem reads itemManager.tappedItem, then item positions are
        // reset and input is unblocked last.
        SoundControl.Instance.playSE("s_OK");
        itemManager.hideItemPop();
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        gameOverlap.SetActive(false);
    }

    /// <summary>
    /// Redraws the inventory slots from itemManager.itemList, one slot per index. Entries after
    /// index 4 keep pointing at item5. An unknown string leaves its slot as it was.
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

            // An "ITEM_NONE" entry hides the slot only when it is active. An inactive slot is left
            // untouched.
            if (item.activeSelf == true && itemManager.itemList[i] == "ITEM_NONE")
            {
                item.SetActive(false);

            }
            else if (itemManager.itemList[i] == "item/cloth")
            {
                item.GetComponent<Image>().sprite = itemImgCloth;
                // The slot's tag is what ItemUseAction later matches against when this slot is
                // dropped.
                item.tag = "item/cloth";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/key")
            {
                item.GetComponent<Image>().sprite = itemImgKey;
                item.tag = "item/key";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/devil")
            {
                item.GetComponent<Image>().sprite = itemImgDevil;
                item.tag = "item/devil";
                item.SetActive(true);
            }
        }
    }

    void addItem(string item)
    {

        bool isAdded = false;
        // Reuses the first "ITEM_NONE" entry before growing the list, so freed slots are refilled
        // in order. For example, adding "item/cloth" to [key, ITEM_NONE] gives [key, cloth], while
        // [key] becomes [key, cloth] by Add.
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
        {
            itemManager.itemList.Add(item);
        }
        ResetItemList();
    }

    /// <summary>
    /// Matching entries are replaced with "ITEM_NONE" instead of being removed, so other items keep
    /// their index and slot. Every matching entry is cleared. If nothing matches, the list is
    /// unchanged but still redrawn.
    /// </summary>
    void deleteItem(string item)
    {
        //アイテム情報削除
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
