/*
 * Runs one puzzle stage where tapping scene objects collects two papers and a key, and dropped
 * items are routed through ItemUseAction to the shredder, the goat or the door. Each route ends in
 * a game over or a clear. Item tags live in itemManager.itemList: addItem fills its slots,
 * deleteItem blanks them with "ITEM_NONE", and ResetItemList redraws panels item1 to item5 from
 * the list after every change. Most actions switch gameOverlap on first to block taps. Only
 * onTapItemGetOk, after a pickup popup, and the end of the goat sequence switch it off again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage6Action : MonoBehaviour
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
    private GameObject obj_paper2;
    [SerializeField]
    private GameObject obj_paper3;
    [SerializeField]
    private GameObject obj_hira;
    [SerializeField]
    private GameObject obj_boss10;
    [SerializeField]
    private GameObject obj_tsubone3;
    [SerializeField]
    private GameObject obj_boss_dummy;
    [SerializeField]
    private GameObject obj_tsubone_dummy;
    [SerializeField]
    private GameObject obj_player;
    [SerializeField]
    private GameObject obj_paper_eat;
    [SerializeField]
    private GameObject obj_goat;
    [SerializeField]
    private GameObject obj_hun;
    [SerializeField]
    private GameObject obj_hun2;
    [SerializeField]
    private GameObject obj_key;
    [SerializeField]
    private Sprite img_boss2;
    [SerializeField]
    private Sprite img_hira3;
    [SerializeField]
    private Sprite image_door_open;
    [SerializeField]
    private Sprite img_paper2;
    [SerializeField]
    private Sprite img_paper3;
    [SerializeField]
    private Sprite itemImgKey;
    /// <summary>
    /// Set by OnKeyUse and read by onTapDoor to choose between the locked-door sound and the stage
    /// clear.
    /// </summary>
    private bool isKeyDropToDoor = false;
    private bool isUsePaper1 = false;
    private bool isUsePaper2 = false;
    private bool canTapDoor = false;
    private bool isDoorOpened = false;
    /// <summary>
    /// Counts finished goat feedings in finishAnim2: after one, hun appears; from two on, hun2 and
    /// the key appear too. startAnim02 reads it to attach animation handlers only while it is still
    /// 0.
    /// </summary>
    private int goatEatCount = 0;
    private bool hasKey = false;

    /// <summary>
    /// Creates a GameObject carrying StageManager when the singleton's Instance is null, so the
    /// stage can run in a scene that has none placed.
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
    /// Registers ItemUseAction with the ActionManager on the object tagged Manager; when no such
    /// object is found, item drops never reach this class.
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
    ///  ボスタップ
    /// </summary>
    public void OnTapBoss()
    {
        //画面押せないようにする
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        obj_boss.GetComponent<Image>().sprite = img_boss2;
        // The game over runs as a coroutine on this component with arguments 1 and 1f, and nothing
        // on this path lifts the overlap again.
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
    }

    /// <summary>
    /// 紙タップ
    /// </summary>
    public void OnTapPaper2()
    {
        //画面押せないようにする
        gameOverlap.SetActive(true);
        // obj_paper2 yields the item tag item/paper1, and obj_paper3 yields item/paper2; the drop
        // handlers match on these tags. The tag only enters itemList, and the overlap only lifts,
        // when onTapItemGetOk runs for the popup.
        obj_paper2.SetActive(false);
        SoundControl.Instance.playSE("s_get", false);
        itemManager.OnTappedItem("item/paper1");
        itemManager.getItemPopup("m10_paper2_pop");

    }

    /// <summary>
    /// 紙タップ
    /// </summary>
    public void OnTapPaper3()
    {
        //画面押せないようにする
        gameOverlap.SetActive(true);
        obj_paper3.SetActive(false);
        SoundControl.Instance.playSE("s_get", false);
        itemManager.OnTappedItem("item/paper2");
        itemManager.getItemPopup("m10_paper3_pop");

    }

    /// <summary>
    /// シュレッダー　ペーパー２
    /// </summary>
    public void OnShredderPaper2()
    {
        gameOverlap.SetActive(true);
        // Both shredder drops end in the same doGameOver5 sequence; only the removed item tag
        // differs.
        deleteItem("item/paper1");
        SoundControl.Instance.playSE("s_shredder", false);
        obj_hira.SetActive(true);
        StartCoroutine(doGameOver5());
    }

    /// <summary>
    /// After a one-second pause, reveals boss10 and tsubone3 by alpha and swaps the hira sprite. It
    /// then slides both to the x of their dummy markers over 0.5 seconds. The game over (5, .1f)
    /// starts from the tsubone tween's completion, and the boss tween has the same length.
    /// </summary>
    private IEnumerator doGameOver5()
    {
        yield return new WaitForSeconds(1.0f);

        obj_boss10.GetComponent<CanvasGroup>().alpha = 1;
        obj_tsubone3.GetComponent<CanvasGroup>().alpha = 1;

        obj_hira.GetComponent<Image>().sprite = img_hira3;

        //ボスを移動
        LeanTween.moveLocalX(obj_boss10, obj_boss_dummy.transform.localPosition.x, .5f);

        //ツボネを移動
        LeanTween.moveLocalX(obj_tsubone3, obj_tsubone_dummy.transform.localPosition.x, .5f).setOnComplete(() =>
        {
            StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(5, .1f));
        });
    }

    /// <summary>
    /// シュレッダー　ペーパー３
    /// </summary>
    public void OnShredderPaper3()
    {
        gameOverlap.SetActive(true);
        deleteItem("item/paper2");
        SoundControl.Instance.playSE("s_shredder", false);
        obj_hira.SetActive(true);
        StartCoroutine(doGameOver5());
    }

    /// <summary>
    /// ヤギ
    /// </summary>
    public void OnGoat(string tag)
    {
        gameOverlap.SetActive(true);
        // tag is item/paper1 or item/paper2, as filtered in ItemUseAction; that paper leaves the
        // inventory before the eating animation starts.
        deleteItem(tag);
        StartCoroutine(startAnim02());
    }

    /// <summary>
    /// Plays the player animation, waits one second, then plays the paper-eating and goat
    /// animations together; finishAnim2 is started from the goat animation's onFinished handler.
    /// </summary>
    private IEnumerator startAnim02()
    {
        //方言のアニメーション
        obj_player.SetActive(true);
        StartCoroutine(obj_player.GetComponent<SpriteAnimation>().StartAnimation());
        yield return new WaitForSeconds(1.0f);

        //音
        SoundControl.Instance.playSE("s_a02", false);

        obj_paper_eat.GetComponent<CanvasGroup>().alpha = 1;
        StartCoroutine(obj_paper_eat.GetComponent<SpriteAnimation>().StartAnimation());
        // Handlers are attached only on the first feeding, while goatEatCount is still 0; later
        // feedings assign nothing here and keep whatever onFinished already holds.
        if (goatEatCount == 0)
        {
            obj_paper_eat.GetComponent<SpriteAnimation>().onFinished = () =>
            {
                obj_paper_eat.GetComponent<CanvasGroup>().alpha = 0;
            };
        }
        StartCoroutine(obj_goat.GetComponent<SpriteAnimation>().StartAnimation());
        if (goatEatCount == 0)
            obj_goat.GetComponent<SpriteAnimation>().onFinished = () => { StartCoroutine(finishAnim2()); };
    }

    /// <summary>
    /// Increments goatEatCount before the 0.2 second pause, then hides the player and shows the
    /// result for the new count: 1 shows hun, 2 or more shows hun2 and the key. This is the only
    /// place on the goat path that lifts gameOverlap.
    /// </summary>
    private IEnumerator finishAnim2()
    {
        //方言のアニメーション
        goatEatCount++;
        yield return new WaitForSeconds(0.2f);

        obj_player.SetActive(false);
        if (goatEatCount == 1)
        {
            obj_hun.SetActive(true);
        }
        else if (goatEatCount > 1)
        {
            obj_hun2.SetActive(true);
            obj_key.SetActive(true);
        }
        //画面押せるように
        gameOverlap.SetActive(false);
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

        // Removes the key from the inventory and flags the door as unlocked; the door sprite
        // changes here, but the clear waits for onTapDoor.
        deleteItem("item/key");
        isKeyDropToDoor = true;
    }

    public void onTapDoor()
    {
        if (!isKeyDropToDoor)
        {
            SoundControl.Instance.playSE("s_dont_open", false);
        }
        else
        {
            // Clear runs with type 3 and the StageNumber of the StageManager singleton, which
            // Awake creates if it was missing.
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(3, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
        }
    }

    /// <summary>
    /// 鍵タップ
    /// </summary>
    public void onTapKey()
    {
        // Uses the same pickup pattern as the papers: the key object hides, its tag goes to
        // ItemManager as the tapped item, and the inventory only changes when the popup's OK is
        // tapped.
        gameOverlap.SetActive(true);
        hasKey = true;
        SoundControl.Instance.playSE("s_get", false);
        obj_key.SetActive(false);
        itemManager.OnTappedItem("item/key");
        itemManager.getItemPopup("m05_key_pop");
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

        // Each pair of dragged tag and target name matches at most one of these independent
        // checks, so a drop runs at most one handler; any other pair is ignored.
        if(tag == "item/paper1" && target == "obj_shredder")
        {
            OnShredderPaper2();
        }

        if (tag == "item/paper2" && target == "obj_shredder")
        {
            OnShredderPaper3();
        }

        if (tag == "item/paper1" || tag == "item/paper2")
        {
            if (target == "obj_yagi")
            {
                OnGoat(tag);
            }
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
        // Slot index i maps to panels item1 to item5 for i from 0 to 4; for i of 5 or more,
        // itemPanel keeps item5, so later slots redraw that same panel.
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

            // An ITEM_NONE slot hides its panel only when the panel is active. An unknown tag, or
            // a blank slot whose panel is already hidden, leaves the panel unchanged. Known tags
            // set both the sprite and the GameObject tag.
            if (itemPanel.activeSelf == true && itemManager.itemList[i] == "ITEM_NONE")
            {
                itemPanel.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/paper1")
            {
                itemPanel.GetComponent<Image>().sprite = img_paper2;
                itemPanel.tag = "item/paper1";
                itemPanel.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/paper2")
            {
                itemPanel.GetComponent<Image>().sprite = img_paper3;
                itemPanel.tag = "item/paper2";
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
        // Fills the first ITEM_NONE slot, skipping null entries, and appends only when none is
        // free. Example: [item/key, ITEM_NONE, item/paper2] plus item/paper1 becomes [item/key,
        // item/paper1, item/paper2]; [item/key] plus item/paper1 becomes [item/key, item/paper1].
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
        // Blanks every slot holding the tag instead of removing it, so the list never shrinks and
        // each index stays tied to the same panel. A tag not in the list changes nothing but still
        // triggers a redraw.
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
