/*
 * Runs one stage's puzzle: tap handlers open the sink and two fridge doors and pick up items, and
 * touching the mirror or the water too early kills the player. ItemUseAction receives
 * item-on-object drops from ActionManager and routes them to the beer, key and water uses. The
 * chain is the beer from the lower fridge onto the mirror, which sets isBierUsed, then the water
 * from the tap, then the water onto the flower, which reveals the key, then the key onto the door,
 * which lets the door start the clear. A picked item reaches the shared itemManager.itemList only
 * when the popup's OK is pressed, and addItem and deleteItem then redraw up to five inventory
 * slots through ResetItemList.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// アイテム


public class Stage12Action :  MonoBehaviour
{
    //引数として画像を作成する．
    [SerializeField] GameObject object_door;
    [SerializeField] GameObject obj_boss;
    [SerializeField] GameObject obj_water;
    [SerializeField] GameObject obj_book;

    [SerializeField] GameObject obj_boss10;
    [SerializeField] GameObject target_boss10;
    [SerializeField] GameObject obj_sink_open;
    [SerializeField] GameObject obj_sink_close;

    [SerializeField] GameObject obj_frz_up_open;
    [SerializeField] GameObject obj_frz_up_close;
    [SerializeField] GameObject obj_frz_down_open;
    [SerializeField] GameObject obj_frz_down_close;

    [SerializeField] GameObject obj_bier;
    [SerializeField] GameObject obj_player16;
    [SerializeField] GameObject obj_flower;

    [SerializeField] GameObject obj_key;

    [SerializeField] Sprite image_door_open;
    [SerializeField] Sprite img_boss2;
    [SerializeField] Sprite img_boss14;
    [SerializeField] Sprite img_boss15;

    [SerializeField] Sprite img_flower2;

    [SerializeField] Sprite itemImgBier;
    [SerializeField] Sprite itemImgBook;
    [SerializeField] Sprite itemImgKey;
    [SerializeField] Sprite itemImgWater;


    //各フラグ　これらのフラグ管理はこのクラスで行う
    bool isKeyDropToDoor = false;

    bool isSinkOpen = false;
    bool isFrzUpOpen = false;
    bool isFrzDownOpen = false;
    /// <summary>
    /// Set only at the end of doBier; onTapBoss and OnTapWater both check it to decide between
    /// death and the safe path.
    /// </summary>
    bool isBierUsed = false;

    bool hasBier = false;
    bool canTapDoor = false; //trueになったら右下のドアを開ける
    bool isDoorOpened = false; //右下のドアが開いたかどうか
    bool hasKey = false;

    [SerializeField] GameObject gameOverlap;
    [SerializeField] ItemManager itemManager;
    [SerializeField] GameObject clearManager;
    [SerializeField] GameObject gameOverManager;
    [SerializeField] SnapScrollRect snapScroll;

    // Use this for initialization
    public void Awake()
    {
        //初回起動時にステージマネージャーを生成
        if (SingletonMonoBehaviour<StageManager>.Instance == null)
        {
            // The StageManager is created only when no instance exists yet, so later loads reuse
            // the first one; onTapLockedDoor reads its StageNumber.
            GameObject stageManager = new GameObject("StageManager");
            stageManager.AddComponent<StageManager>();
        }
    }


    private void OnDisable()
    {
    }
    void OnEnable()
    {
        // ItemUseAction is added to the ActionManager on the object tagged Manager each time this
        // component is enabled; with no such object, drops on this stage are not routed here.
        GameObject obj = GameObject.FindGameObjectWithTag("Manager");
        if (obj != null)
        {
            //アイテム使用のリスナーに追加
            ActionManager am = obj.GetComponent<ActionManager>();
            am.AddAction(new ActionManager.ItemDropAction(ItemUseAction));
        }
    }
    /// <summary>
    /// The item is not added to the inventory here: OnTappedItem records it, and the popup waits
    /// for onTapItemGetOk, which adds it and, for the book, starts the boss sequence.
    /// </summary>
    public void OnTapBook()
    {
        gameOverlap.SetActive(true);
        obj_book.SetActive(false);
        hasBier = true;
        SoundControl.Instance.playSE("s_get", false);
        itemManager.OnTappedItem("item/book");
        itemManager.getItemPopup("m177_book_pop");
    }
    /// <summary>
    /// obj_bier is shown only while the lower fridge is open and hasBier is false, so this tap can
    /// only come from that state.
    /// </summary>
    public void OnTapBier()
    {
        gameOverlap.SetActive(true);
        obj_bier.SetActive(false);
        hasBier = true;
        SoundControl.Instance.playSE("s_get", false);
        itemManager.OnTappedItem("item/bier");
        itemManager.getItemPopup("m71_beer_pop"); //ビール瓶拾ったワードを出す
    }
    /// <summary>
    /// Each tap flips between the closed and open objects, and the sound plays in both directions.
    /// </summary>
    public void OnTapSink()
    {
        SoundControl.Instance.playSE("s_open", false);
        if (!isSinkOpen)
        {
            obj_sink_close.SetActive(false);
            obj_sink_open.SetActive(true);
            isSinkOpen = true;
        }
        else
        {
            obj_sink_close.SetActive(true);
            obj_sink_open.SetActive(false);
            isSinkOpen = false;
        }
    }
    //上の冷蔵庫
    public void OnTapFrzUp()
    {
        SoundControl.Instance.playSE("s_open", false);
        if (!isFrzUpOpen)
        {
            obj_frz_up_close.SetActive(false);
            obj_frz_up_open.SetActive(true);
            isFrzUpOpen = true;
        }
        else
        {
            obj_frz_up_close.SetActive(true);
            obj_frz_up_open.SetActive(false);
            isFrzUpOpen = false;
        }
    }
    //下の冷蔵庫 ビール隠す
    public void OnTapFrzDown()
    {
        SoundControl.Instance.playSE("s_open", false);
        if (!isFrzDownOpen)
        {
            obj_frz_down_close.SetActive(false);
            obj_frz_down_open.SetActive(true);
            isFrzDownOpen = true;
            // Opening shows the beer only until it has been picked up; closing always hides it.
            obj_bier.SetActive(!hasBier);//hasBierがfalseの時だけビール表示
        }
        else
        {
            obj_frz_down_close.SetActive(true);
            obj_frz_down_open.SetActive(false);
            isFrzDownOpen = false;
            obj_bier.SetActive(false);
        }
    }
    //鏡を触ると死
    public void onTapBoss()
    {
        //鏡の前にビール飲んでいれば触っても大丈夫
        if (isBierUsed)
        {
            // Once doBier has finished, the mirror is harmless and taps on it do nothing.
            return;
        }

        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        // The boss image changes before the game over coroutine is started with 1 and 1 second.
        obj_boss.GetComponent<Image>().sprite = img_boss2;

        //死亡コルーチン開始
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
    }
    /// <summary>
    /// The same tap either kills the player, while the beer is undrunk, or picks up the water; the
    /// first branch repeats onTapBoss.
    /// </summary>
    public void OnTapWater()
    {
        if (!isBierUsed)
        {
            gameOverlap.SetActive(true);
            SoundControl.Instance.playSE("s_ex", false);
            obj_boss.GetComponent<Image>().sprite = img_boss2;
            //死亡コルーチン開始
            StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
        }
        else
        {
            gameOverlap.SetActive(true);
            obj_water.SetActive(false);
            SoundControl.Instance.playSE("s_get", false);
            itemManager.OnTappedItem("item/water");
            itemManager.getItemPopup("m70_water_pop");
        }
    }

    //鍵を拾う
    public void OnTapKey()
    {
        gameOverlap.SetActive(true);
        obj_key.SetActive(false);
        SoundControl.Instance.playSE("s_get", false);
        itemManager.OnTappedItem("item/key");
        itemManager.getItemPopup("m05_key_pop");

    }
    /// <summary>
    /// Shows gameOverlap, waits one second, then plays the sound and starts game over 3.
    /// </summary>
    IEnumerator doGameOver3()
    {
        //鍵を拾ったアクションが終わったら
        gameOverlap.SetActive(true);
        yield return new WaitForSeconds(1.0f);
        SoundControl.Instance.playSE("s_ex", false);

        //死亡コルーチン開始
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(3, 1f));
    }

    // 鍵アイテム使用時
    public void OnKeyUse()
    {
        // Reached through ItemUseAction when the key is dropped on Image_door; the door sprite,
        // the removal of the key slot and isKeyDropToDoor all change together here.
        SoundControl.Instance.playSE("s_door_open", false);
        //ドアオープン
        object_door.GetComponent<Image>().sprite = image_door_open;

        //鍵を削除
        deleteItem("item/key");
        isKeyDropToDoor = true;
    }


    //右下ドアをタップすると、isKeyDropToDoorを確認して、falseならセリフ、trueならクリアマネージャー起動
    public void onTapLockedDoor()
    {
        if (!isKeyDropToDoor) //鍵が入れてなかったら、セリフ
        {
            SoundControl.Instance.playSE("s_dont_open", false);
        }
        else //鍵が入っていて、trueなら開ける
        {
            // The clear is started with 5 and the current StageNumber from the StageManager that
            // Awake makes sure exists.
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(5, SingletonMonoBehaviour<StageManager>.Instance.StageNumber)); //クリアマネージャー起動
        }
    }
    /// <summary>
    /// The beer slot is cleared first, then the drinking animation runs; isBierUsed becomes true
    /// only when that animation ends.
    /// </summary>
    void OnBierUse()
    {
        //ビールアイテムを削除
        deleteItem("item/bier");
        //鏡を触ると飲める
        StartCoroutine(doBier());
    }
    IEnumerator doBier()
    {
        //鏡のほうのPlayerにビール持たせる
        gameOverlap.SetActive(true);
        obj_boss.GetComponent<Image>().sprite = img_boss15;
        SoundControl.Instance.playSE("s_drink", false);
        // isBierUsed is set only after this one-second wait, so the mirror and the water stay
        // deadly until the animation has finished.
        yield return new WaitForSeconds(1.0f);
        obj_boss.GetComponent<Image>().sprite = img_boss14;
        isBierUsed = true;
        gameOverlap.SetActive(false);
    }

    public void OnUseWater()
    {
        //水アイテムを削除
        deleteItem("item/water");
        //花に水をあげる
        StartCoroutine(doWater());
    }
    /// <summary>
    /// Player16 is shown for two seconds while the water sound plays, then the flower sprite
    /// changes and obj_key appears for OnTapKey.
    /// </summary>
    IEnumerator doWater()
    {
        gameOverlap.SetActive(true);
        obj_player16.SetActive(true);
        SoundControl.Instance.playSE("s_water", false);
        yield return new WaitForSeconds(2.0f);
        obj_player16.SetActive(false);
        SoundControl.Instance.playSE("s_star", false);
        obj_flower.GetComponent<Image>().sprite = img_flower2;
        obj_key.SetActive(true);
        gameOverlap.SetActive(false);

    }

    /// <summary>
    /// tag is the dragged item's tag and target is the name of the object it was dropped on; pairs
    /// not listed here are ignored, so for example the key dropped on the mirror does nothing.
    /// </summary>
    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        if (tag == "item/bier" && target == "obj_boss")
        {
            OnBierUse();
        }
        else if (tag == "item/key" && target == "Image_door")
        {
            OnKeyUse();
        }
        else if (tag == "item/water" && target == "obj_flower")
        {
            OnUseWater();
        }
    }

    //アイテム続行boxタップ処理
    public void onTapItemGetOk()
    {
        SoundControl.Instance.playSE("s_OK", false);
        itemManager.hideItemPop();
        // tappedItem was set by OnTappedItem in the tap handler, so a pickup enters the inventory
        // only once OK is pressed.
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        gameOverlap.SetActive(false);

        // The book has already been added to the inventory above before this check; the boss then
        // slides in and game over 18 follows.
        if (itemManager.tappedItem == "item/book")
        {
            SoundControl.Instance.playSE("s_ex", false);
            StartCoroutine(doBoss10());
        }
    }

    IEnumerator doBoss10()
    {
        gameOverlap.SetActive(true);
        obj_boss10.SetActive(true);
        LeanTween.moveLocalX(obj_boss10, target_boss10.transform.localPosition.x, 0.3f);
        // Waits one frame so the 0.3 second slide has begun before game over starts; the tween
        // keeps running alongside it.
        yield return null;
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(18, 1f));
    }

    //アイテムリストとタグ内容に基づいて，タグリストの更新を行う
    private void ResetItemList()
    {
        // List index i maps to item1 to item5 for i from 0 to 4. Example: the list [item/key,
        // ITEM_NONE] shows the key sprite in item1 and hides item2 if it was visible.
        GameObject itemImg = itemManager.item1;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (i == 0)
            {
                itemImg = itemManager.item1;
            }
            if (i == 1)
            {
                itemImg = itemManager.item2;
            }
            if (i == 2)
            {
                itemImg = itemManager.item3;
            }
            if (i == 3)
            {
                itemImg = itemManager.item4;
            }
            if (i == 4)
            {
                itemImg = itemManager.item5;
            }


            // An ITEM_NONE entry whose image is already hidden matches none of the branches and is
            // left as it is, and so is any tag not listed below.
            if (itemImg.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                itemImg.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/key")
            {
                itemImg.GetComponent<Image>().sprite = itemImgKey;
                itemImg.tag = "item/key";
                itemImg.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/bier")
            {
                itemImg.GetComponent<Image>().sprite = itemImgBier;
                itemImg.tag = "item/bier";
                itemImg.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/book")
            {
                itemImg.GetComponent<Image>().sprite = itemImgBook;
                itemImg.tag = "item/book";
                itemImg.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/water")
            {
                itemImg.GetComponent<Image>().sprite = itemImgWater;
                itemImg.tag = "item/water";
                itemImg.SetActive(true);
            }
        }
    }

    //タグリストにタグを追加する処理
    private void addItem(string item)
    {
        // Fills the first ITEM_NONE hole so that freed slots are reused, and skips null entries.
        // Example: [item/key, ITEM_NONE, item/bier] plus item/water gives [item/key, item/water,
        // item/bier]; with no hole the item is appended at the end.
        bool added = false;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (itemManager.itemList[i] != null)
            {
                if (itemManager.itemList[i] == "ITEM_NONE")
                {
                    itemManager.itemList[i] = item;
                    added = true;
                    break;
                }
            }
        }
        if (!added)
        {
            itemManager.itemList.Add(item);
        }

        ResetItemList();
    }

    //タグリスト内のタグを削除する処理
    private void deleteItem(string item)
    {
        // Every matching entry becomes ITEM_NONE instead of being removed, so the other items keep
        // their slot positions.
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
