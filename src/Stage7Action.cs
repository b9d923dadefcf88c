/*
 * Drives a stage through a few flags. isLockerOpened toggles the locker, hasCoin stops the coin
 * reappearing once taken, and isCoinUsed gates every shot. isHiraTapped shuts off the pig and bear
 * shots once the hira sequence starts, and isKeyDropToDoor gates the clear. Drops arrive through
 * ItemUseAction, registered with ActionManager in OnEnable. Pickups go through an ItemManager
 * popup, onTapItemGetOk stores the tag in itemList, and ResetItemList redraws the five panels. The
 * shot sequences block input with gameOverlap; only the hira sequence lifts it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A coin in the box arms the player. Shooting the hira drops
/// the key. Shooting the pig or the bear ends the game.
/// </summary>
public class Stage7Action : MonoBehaviour
{
    [SerializeField]
    private GameObject gameOverlap;
    [SerializeField]
    private ItemManager itemManager;
    [SerializeField]
    private GameObject clearManager;
    [SerializeField]
    private GameObject gameOverManager;
    [SerializeField]
    private SnapScrollRect snapScroll;

    [SerializeField]
    private GameObject object_door;
    [SerializeField]
    private GameObject obj_boss;
    [SerializeField]
    private GameObject obj_locker1;
    [SerializeField]
    private GameObject obj_coin;
    [SerializeField]

    private GameObject obj_player;
    [SerializeField]
    private GameObject obj_bullet;
    [SerializeField]
    private GameObject obj_pig;
    [SerializeField]
    private GameObject obj_bear;
    [SerializeField]
    private GameObject obj_bear2;
    [SerializeField]
    private GameObject obj_hira;
    [SerializeField]
    private GameObject obj_hira_a2;
    [SerializeField]
    private GameObject obj_hira_a3;
    [SerializeField]
    private GameObject obj_boss10;
    [SerializeField]
    private GameObject obj_tubone3;
    [SerializeField]
    private GameObject target_boss10;
    [SerializeField]
    private GameObject target_tubone3;
    [SerializeField]
    private GameObject obj_key;
    [SerializeField]
    private Sprite img_locker_open;
    [SerializeField]
    private Sprite img_locker_close;
    [SerializeField]
    private Sprite image_door_open;
    [SerializeField]
    private Sprite img_pig_broken;
    [SerializeField]
    private Sprite img_boss2;
    [SerializeField]
    private Sprite imgCoin;
    [SerializeField]
    private Sprite itemImgKey;
    private bool isKeyDropToDoor = false;
    /// <summary>
    /// Flipped by each OnTapLocker call; the locker sprite and the coin's visibility follow it.
    /// </summary>
    private bool isLockerOpened = false;
    /// <summary>
    /// Set when the coin is picked up, so reopening the locker no longer shows it.
    /// </summary>
    private bool hasCoin = false;
    /// <summary>
    /// Set by OnUseCoin; hira, pig and bear taps do nothing until it is true.
    /// </summary>
    private bool isCoinUsed = false;
    private bool canTapDoor = false;
    private bool isDoorOpened = false;
    private bool hasKey = false;
    /// <summary>
    /// Set at the start of doHira; from then on, pig and bear taps are ignored.
    /// </summary>
    private bool isHiraTapped = false;

    /// <summary>
    /// Creates a StageManager object when the singleton's Instance is null, so onTapDoor has a
    /// StageManager to read StageNumber from.
    /// </summary>
    public void Awake()
    {
        //StageManagerがない　置いてない場合は勝手に生成する
        if (SingletonMonoBehaviour<StageManager>.Instance == null)
        {
            //StageManagerを作成しStageManagerコンポーネントをアタッチ
            GameObject stgMgr = new GameObject("StageManager");
            stgMgr.AddComponent<StageManager>();
        }
    }

    private void OnDisable()
    {
    }

    /// <summary>
    /// Hooks ItemUseAction into the ActionManager on the object tagged Manager; without that
    /// object, no drop reaches this stage.
    /// </summary>
    private void OnEnable()
    {
        //隠し通路の実行はActionManagerに依存してるのでactionにセット
        GameObject managementObject = GameObject.FindGameObjectWithTag("Manager");
        if (managementObject != null)
        {
            managementObject.GetComponent<ActionManager>().AddAction(ItemUseAction);
        }
    }

    /// <summary>
    /// ロッカータップ
    /// </summary>
    public void OnTapLocker()
    {
        // The sound plays on both opening and closing. Opening shows the coin only while hasCoin
        // is false; closing always hides it.
        SoundControl.Instance.playSE("s_locker", false);
        if (!isLockerOpened)
        {
            obj_locker1.GetComponent<Image>().sprite = img_locker_open;
            isLockerOpened = true;
            obj_coin.SetActive(!hasCoin);
        }
        else
        {
            obj_locker1.GetComponent<Image>().sprite = img_locker_close;
            isLockerOpened = false;
            obj_coin.SetActive(false);
        }

    }

    /// <summary>
    /// コインタップ
    /// </summary>
    public void OnTapCoin()
    {
        // Hides the coin, marks hasCoin and hands item/coin to ItemManager's popup. The tag enters
        // itemList, and the overlap lifts, only when onTapItemGetOk runs.
        gameOverlap.SetActive(true);
        obj_coin.SetActive(false);
        hasCoin = true;
        SoundControl.Instance.playSE("s_get", false);
        itemManager.OnTappedItem("item/coin");
        itemManager.getItemPopup("m36_100yen_pop");
    }

    /// <summary>
    /// コインを入れる
    /// </summary>
    public void OnUseCoin()
    {
        // Spends the coin and shows the player, after which the three shot handlers accept taps.
        // Unlike a pickup, it does not touch gameOverlap.
        SoundControl.Instance.playSE("s_money", false);
        deleteItem("item/coin");
        isCoinUsed = true;
        obj_player.SetActive(true);
    }

    /// <summary>
    /// ヒラタップ
    /// </summary>
    public void OnTapHira()
    {
        if (isCoinUsed)
        {
            StartCoroutine(doHira());
        }

    }

    /// <summary>
    /// Shows the bullet for 0.5 seconds, then swaps hira for hira_a2 for 1 second. It then shows
    /// hira_a3, hides the player and reveals the key before lifting the overlap. isHiraTapped is
    /// set before the first wait, so pig and bear taps are refused from that moment on.
    /// </summary>
    private IEnumerator doHira()
    {
        gameOverlap.SetActive(true);
        isHiraTapped = true;
        SoundControl.Instance.playSE("s_gun", false);
        obj_bullet.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        obj_bullet.SetActive(false);
        obj_hira.SetActive(false);
        obj_hira_a2.SetActive(true);
        SoundControl.Instance.playSE("s_dead", false);
        yield return new WaitForSeconds(1f);


        obj_hira_a2.SetActive(false);
        obj_hira_a3.SetActive(true);
        obj_player.SetActive(false);
        obj_key.SetActive(true);
        gameOverlap.SetActive(false);
    }

    /// <summary>
    /// ブタ
    /// </summary>
    public void OnTapPig()
    {
        // Needs the coin spent and the hira not yet shot.
        if (isCoinUsed && !isHiraTapped)
        {
            StartCoroutine(doPig());
        }
    }

    /// <summary>
    /// Shows the bullet for 0.5 seconds, then the broken pig sprite for 1 second. tubone3 then
    /// slides to target_tubone3's x over 0.5 seconds, and the game over starts with arguments 2 and
    /// .1f when the tween completes. The overlap is not lifted on this path.
    /// </summary>
    private IEnumerator doPig()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_gun", false);
        obj_bullet.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        obj_bullet.SetActive(false);
        obj_pig.GetComponent<Image>().sprite = img_pig_broken;
        SoundControl.Instance.playSE("s_break", false);
        yield return new WaitForSeconds(1f);

        obj_tubone3.SetActive(true);

        //ツボネを移動
        LeanTween.moveLocalX(obj_tubone3, target_tubone3.transform.localPosition.x, .5f).setOnComplete(() =>
        {
            StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2, .1f));
        });
    }

    /// <summary>
    /// クマ
    /// </summary>
    public void OnTapBear()
    {
        if (isCoinUsed && !isHiraTapped)
        {
            StartCoroutine(doBear());
        }
    }

    /// <summary>
    /// Uses the same timing as doPig, but replaces the bear object with bear2 and slides boss10 to
    /// target_boss10, ending in a game over with arguments 1 and .1f.
    /// </summary>
    private IEnumerator doBear()
    {
        gameOverlap.SetActive(true);

        SoundControl.Instance.playSE("s_gun", false);
        obj_bullet.SetActive(true);
        yield return new WaitForSeconds(0.5f);

        obj_bullet.SetActive(false);
        obj_bear.SetActive(false);
        obj_bear2.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);
        yield return new WaitForSeconds(1f);

        obj_boss10.SetActive(true);

        //ボスを移動
        LeanTween.moveLocalX(obj_boss10, target_boss10.transform.localPosition.x, .5f).setOnComplete(() =>
        {
            StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, .1f));
        });
    }

    private IEnumerator doGameOver5()
    {
        yield return new WaitForSeconds(1.0f);
    }

    /// <summary>
    /// 鍵を入れる
    /// </summary>
    public void OnKeyUse()
    {
        //音
        SoundControl.Instance.playSE("s_door_open", false);

        //絵差し替え
        object_door.GetComponent<Image>().sprite = image_door_open;

        // Opens the door sprite at once and removes the key, but the clear only starts on the next
        // onTapDoor.
        deleteItem("item/key");
        isKeyDropToDoor = true;
    }

    public void onTapDoor()
    {
        // Until the key has been dropped on the door, a tap only plays the locked sound.
        if (!isKeyDropToDoor)
        {
            SoundControl.Instance.playSE("s_dont_open", false);
        }
        else
        {
            // Clear type 1 for this stage.
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
        }
    }

    /// <summary>
    /// 鍵タップ
    /// </summary>
    public void onTapKey()
    {
        // The key revealed at the end of doHira goes through the same popup path as the coin.
        gameOverlap.SetActive(true);
        hasKey = true;
        SoundControl.Instance.playSE("s_get", false);
        obj_key.SetActive(false);
        itemManager.OnTappedItem("item/key");
        itemManager.getItemPopup("m05_key_pop");
    }

    /// <summary>
    /// ボスタップ
    /// </summary>
    public void OnTapBoss()
    {
        //画面押せないようにする
        gameOverlap.SetActive(true);
        // A boss tap ends the game straight away with arguments 1 and 1f, whatever the stage flags
        // hold.
        SoundControl.Instance.playSE("s_ex", false);
        obj_boss.GetComponent<Image>().sprite = img_boss2;
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
    }

    /// <summary>
    /// itemをドロップした時の処理
    /// </summary>
    /// <param name="self">ドラッグしたimage</param>
    /// <param name="target">ドロップした先のimage</param>
    /// <param name="tag">ドラッグしたimageのタグ</param>
    /// <param name="targetTag">ドロップした先のimageのタグ</param>
    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        //鍵を使った時
        if (tag == "item/key" && target == "Image_door")
        {
            OnKeyUse();
        }

        // Coin dropped on obj_box; together with the key-on-door check, these are the only drops
        // this stage reacts to.
        if (tag == "item/coin" && target == "obj_box")
        {
            OnUseCoin();
        }
    }


    /// <summary>
    /// アイテム獲得OKタップ
    /// </summary>
    public void onTapItemGetOk()
    {
        //OKボタン選択音
        SoundControl.Instance.playSE("s_OK", false);
        //アイテムポップを閉じる
        itemManager.hideItemPop();
        //押したアイテムを次のリストポジションに挿入
        addItem(itemManager.tappedItem);
        //パネルをリセットする
        itemManager.ResetAllItemPos();

        //画面押せるように
        gameOverlap.SetActive(false);
    }

    /// <summary>
    /// 先頭から詰めるように並び替え
    /// </summary>
    private void ResetItemList()
    {
        // Uses the same slot-to-panel mapping as Stage6Action: indexes 0 to 4 go to item1 to
        // item5, and later indexes reuse item5. Only item/coin and item/key get a sprite here;
        // other tags leave their panel unchanged.
        GameObject itemPanel = itemManager.item1;

        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (i == 0)
            {
                itemPanel = itemManager.item1;
            }

            if (i == 1)
            {
                itemPanel = itemManager.item2;
            }

            if (i == 2)
            {
                itemPanel = itemManager.item3;
            }

            if (i == 3)
            {
                itemPanel = itemManager.item4;
            }

            if (i == 4)
            {
                itemPanel = itemManager.item5;
            }

            // A blank slot hides its panel only when that panel is currently active.
            if (itemPanel.activeSelf == true && itemManager.itemList[i] == "ITEM_NONE")
            {
                itemPanel.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/coin")
            {
                itemPanel.GetComponent<Image>().sprite = imgCoin;
                itemPanel.tag = "item/coin";
                itemPanel.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/key")
            {
                itemPanel.GetComponent<Image>().sprite = itemImgKey;
                itemPanel.tag = "item/key";
                itemPanel.SetActive(true);
            }
        }
    }

    /// <summary>
    /// 先頭に代入
    /// </summary>
    private void addItem(string item)
    {
        // Reuses the first ITEM_NONE slot, so a key picked up after the coin was spent can take
        // the coin's old slot; with no free slot, the tag is appended. Example: [ITEM_NONE] plus
        // item/key gives [item/key].
        bool inserted = false;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (itemManager.itemList[i] != null && itemManager.itemList[i] == "ITEM_NONE")
            {
                itemManager.itemList[i] = item;
                inserted = true;
                break;
            }
        }

        if (!inserted)
        {
            itemManager.itemList.Add(item);
        }

        ResetItemList();
    }

    private void deleteItem(string item)
    {
        // Replaces matching slots with ITEM_NONE rather than removing them, which keeps each index
        // tied to its panel, then redraws.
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
