/*
 * Plays a longer timed scene in which a boss image changes over time, followed by alternating
 * sweat images, then fades out with text. OnEnable registers ItemUseAction with the ActionManager
 * on the object tagged "Manager", when it exists, and starts the coroutine. The overlay blocks the
 * screen for the whole sequence and is given to the scene fader at the end. onTapItemGetOk,
 * addItem and deleteItem change ItemManager's item list, and each change ends in ResetItemList,
 * which shows or hides the five bag slot objects to match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Utils;

public class SP_b_Action : MonoBehaviour
{

    [SerializeField] private GameObject obj_sweat;
    [SerializeField] private GameObject obj_sweat2;
    [SerializeField] private GameObject obj_boss;
    [SerializeField] private Sprite image_boss1;
    [SerializeField] private Sprite image_boss2;
    [SerializeField] private Sprite image_boss3;
    [SerializeField] private Sprite image_boss4;
    [SerializeField] private GameObject gameOverlap;

    // 追加機能
    [SerializeField] private ItemManager itemManager;  // マウスアクション機能用

    // 単体でプレイする用の初期化処理
    public void Awake()
    {
        // When no StageManager singleton exists yet, one is built on a new object so this scene
        // can be played on its own.
        if (SingletonMonoBehaviour<StageManager>.Instance == null)
        {
            GameObject manager = new GameObject("StageManager");
            manager.AddComponent<StageManager>();
        }
    }

    [SerializeField] private GameObject clearManager;   // ステージクリア判定用オブジェクト
    [SerializeField] private GameObject gameOverManager;    // ゲームオーバー判定用オブジェクト
    [SerializeField] private SnapScrollRect snapScroll;

    private void OnDisable()
    {
    }

    private void OnEnable()
    {
        // 一度限りのイベントにしたい場合は削除する
        GameObject manager = GameObject.FindGameObjectWithTag("Manager");
        if (manager != null)
        {
            // The callback is added again on every enable, so enabling the component repeatedly
            // stacks callbacks.
            manager.GetComponent<ActionManager>().AddAction(new ActionManager.ItemDropAction(ItemUseAction));
        }
        StartCoroutine(doSpB());


    }

    private IEnumerator doSpB()
    {
        // In this class only onTapItemGetOk deactivates the overlay again.
        gameOverlap.SetActive (true);
        SoundControl.Instance.playSE("s_typing1", true);

        // Timeline: typing for 6 s, then boss sprite 3 at 6 s, sprite 4 at 8 s, sprite 3 at 12 s
        // and sprite 1 at 13 s. Then 5 sweat passes of 0.8 s each, so the fade begins at 13 + 4 =
        // 17 s.
        yield return new WaitForSeconds(6.0f);
        SoundControl.Instance.StopSE();
        obj_boss.GetComponent<Image>().sprite = image_boss3;
        yield return new WaitForSeconds(2.0f);
        obj_boss.GetComponent<Image>().sprite = image_boss4;
        yield return new WaitForSeconds(4.0f);
        obj_boss.GetComponent<Image>().sprite = image_boss3;
        yield return new WaitForSeconds(1.0f);
        obj_boss.GetComponent<Image>().sprite = image_boss1;

        // The typing sound is restarted because it was stopped before the sprite changes.
        SoundControl.Instance.playSE("s_typing1", true);

        for (int i = 0; i < 5; i++) {
            obj_sweat.SetActive(true);
            obj_sweat2.SetActive(false);
            yield return new WaitForSeconds(0.4f);
            obj_sweat.SetActive(false);
            obj_sweat2.SetActive(true);
            yield return new WaitForSeconds(0.4f);
        }

        SoundControl.Instance.StopSE();
        // The fade target is set first, then the overlay fades out over 5 seconds with fadeText
        // and the "spc" argument.
        SingletonMonoBehaviour<SceneFader>.Instance.setFadeTarget(gameOverlap);
        SingletonMonoBehaviour<SceneFader>.Instance.FadeOutWithText(fadeText, "spc", 5.0f);
    }

    [SerializeField] private GameObject fadeText;

    // noneに鍵を使ったとき
    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        if (tag == "item/key" && target == "Image_door")
        {
        }
    }


    // マウスアクション機能用


    /// <summary>
    /// マウスアクション機能用
    /// 現在表示中のアイテムポップを消して見つけたアイテムをバッグにいれる
    /// </summary>
    public void onTapItemGetOk()
    {
        SoundControl.Instance.playSE("s_OK");
        itemManager.hideItemPop();  //呼び出し先実装
        addItem(itemManager.tappedItem);    //アイテムをアイテムリストに追加
        itemManager.ResetAllItemPos();  // アイテムの位置の初期化
        gameOverlap.SetActive(false);
    }


    /// <summary>
    /// アイテムリスト(バッグにいれた)の中身の描画を更新する
    /// 使われた(ITEM_NONEになった)なら非表示
    /// 新規アイテムなら追加表示
    /// </summary>
    private void ResetItemList()
    {
        // item starts as item1, so it is assigned before its first use. Indexes 0 to 4 select
        // item1 to item5.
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
            // Only a slot that is showing with an "ITEM_NONE" entry is hidden. An "item/key" entry
            // tags the slot "item/key" and shows it. Other names change nothing.
            if (item.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                item.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/key")
            {
                item.tag = "item/key";
                item.SetActive(true);
            }
        }
    }

    /// <summary>
    /// アイテムリスト(バッグにいれた)に追加
    /// Noneの所に追加
    /// いっぱいだったらそのまま追加
    /// </summary>
    /// <param name="item"> アイテム名</param>
    private void addItem(string item)
    {
        // The first "ITEM_NONE" entry is reused. For example, ["item/key", "ITEM_NONE"] plus "x"
        // gives ["item/key", "x"]. When the list has no such entry, the name is appended instead.
        // Null entries are skipped.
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

    /// <summary>
    /// アイテムリスト(バッグにいれた)から削除
    /// 一応
    /// </summary>
    /// <param name="item"></param>
    private void deleteItem(string item)
    {
        // All copies of the name are replaced with "ITEM_NONE". Indexes stay the same, so each
        // entry stays tied to the same slot object.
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
