/*
 * Plays a scripted cutscene as soon as the object is enabled, without waiting on any tap, and ends
 * with a fade to the ending scene. OnEnable registers the item-drop callback, starts the s_typing2
 * sound and launches doSpD, which steps through fixed waits, sprite swaps, LeanTween moves and
 * SceneFader calls in one coroutine. The item helpers at the bottom follow the same slot-list
 * scheme as the other rooms, but ItemUseAction reacts to no drop.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class SP_d_Action : MonoBehaviour
{
    //ゲームオブジェクト
    [SerializeField] GameObject obj_player1;
    [SerializeField] GameObject obj_boss1;
    [SerializeField] GameObject obj_boss1_target;
    [SerializeField] GameObject obj_door;
    [SerializeField] GameObject obj_light;
    [SerializeField] GameObject obj_ex;
    [SerializeField] GameObject obj_player_boss;
    [SerializeField] GameObject obj_player_boss11;
    [SerializeField] GameObject obj_player_boss21;
    [SerializeField] GameObject obj_player_boss11_target;
    [SerializeField] GameObject obj_player_boss21_target;

    //画像
    [SerializeField] Sprite img_player_L;
    [SerializeField] Sprite img_player_R;
    [SerializeField] Sprite img_door_open;
    [SerializeField] Sprite img_door_close;

    [SerializeField]
    private GameObject gameOverlap;
    [SerializeField]
    private ItemManager itemManager;//アイテムのList受け渡し用のオブジェクト
    [SerializeField]
    GameObject clearManager;
    [SerializeField]
    GameObject gameOverManager;

    [SerializeField] SnapScrollRect snapScroll;

    public void Awake()
    {
        // Awake runs before OnEnable, so a StageManager object is created whenever the singleton
        // reports none.
        if (SingletonMonoBehaviour<StageManager>.Instance == null)
        {
            var stageManager = new GameObject("StageManager");
            stageManager.AddComponent<StageManager>();
        }
    }

    void OnDisable()
    {

    }

    void OnEnable()
    {
        GameObject objMgr = GameObject.FindGameObjectWithTag("Manager");
        if (objMgr != null)
        {
            objMgr.GetComponent<ActionManager>().AddAction(new ActionManager.ItemDropAction(ItemUseAction));
        }

        SoundControl.Instance.playSE("s_typing2", true);
        // The cutscene starts on each enable, so re-enabling this object plays it again from the
        // beginning.
        StartCoroutine(doSpD());
    }

    private IEnumerator doSpD()
    {

        // gameOverlap is turned on first and never turned off in this coroutine; it later becomes
        // the SceneFader's fade target.
        gameOverlap.SetActive(true);
        yield return new WaitForSeconds(1);

        // ex
        obj_ex.SetActive(true);
        // StopSE is called before s_ex is played, after the s_typing2 sound started in OnEnable.
        SoundControl.Instance.StopSE();
        obj_light.SetActive(false);
        SoundControl.Instance.playSE("s_ex",false);
        yield return new WaitForSeconds(2);
        obj_ex.SetActive(false);

        // Three 0.7 second swaps turn the player right, left and right, 2.1 seconds in all, before
        // boss1 enters.
        obj_player1.GetComponent<Image>().sprite = img_player_R;
        yield return new WaitForSeconds(0.7f);

        obj_player1.GetComponent<Image>().sprite = img_player_L;
        yield return new WaitForSeconds(0.7f);

        obj_player1.GetComponent<Image>().sprite = img_player_R;
        yield return new WaitForSeconds(0.7f);

        obj_player1.GetComponent<Image>().sprite = img_player_L;
        obj_boss1.SetActive(true);
        // The 1 second wait below matches this 1 second tween, so the player's next sprite change
        // comes after boss1 reaches its target.
        LeanTween.moveLocalX(obj_boss1, obj_boss1_target.transform.localPosition.x, 1);
        yield return new WaitForSeconds(1);

        obj_player1.GetComponent<Image>().sprite = img_player_R;
        yield return new WaitForSeconds(3);

        // The scroll and the boss scene below begin 1 second after FadeOutIn is called.
        SingletonMonoBehaviour<SceneFader>.Instance.setFadeTarget(gameOverlap);
        SingletonMonoBehaviour<SceneFader>.Instance.FadeOutIn();
        yield return new WaitForSeconds(1);

        //ボス戦
        snapScroll.ScrollTo(1,0);
        obj_player_boss.SetActive(true);
        obj_door.GetComponent<Image>().sprite = img_door_close;
        LeanTween.moveLocalY(obj_player_boss11, obj_player_boss11_target.transform.localPosition.y, 3);
        LeanTween.moveLocalY(obj_player_boss21, obj_player_boss21_target.transform.localPosition.y, 3);
        // Both y tweens take 3 seconds; the 5 second wait holds them at their targets 2 more
        // seconds before the door opens.
        yield return new WaitForSeconds(5);

        SoundControl.Instance.playSE("s_door_open",false);
        obj_door.GetComponent<Image>().sprite = img_door_open;
        yield return new WaitForSeconds(2);
        obj_player_boss.SetActive(false);

        obj_door.GetComponent<Image>().sprite = img_door_close;
        SoundControl.Instance.playSE("s_door_open", false);
        yield return new WaitForSeconds(2);

        // Counting every wait, this fade starts about 19.1 seconds after doSpD begins: 1 + 2 + 2.1
        // + 1 + 3 + 1 + 5 + 2 + 2.
        SingletonMonoBehaviour<SceneFader>.Instance.FadeOutToScene("ending", 4);


        yield break;
    }



    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
        // The branch for a key dropped on Image_door has no body, so no drop changes anything in
        // this scene.
        if ((tag == "item/key") && (target == "Image_door"))
        {
            
        }

    }

    public void onTapItemGetOk()
    {
        // Adds itemManager.tappedItem to the list, resets slot positions and turns gameOverlap
        // off.
        SoundControl.Instance.playSE("s_OK",false);

        itemManager.hideItemPop();
        addItem(itemManager.tappedItem);
        itemManager.ResetAllItemPos();
        gameOverlap.SetActive(false);
    }

    private void ResetItemList()
    {
        // Same slot mapping as the other rooms, but a key entry only gets its tag and is
        // activated; the slot keeps whatever sprite it already had.
        GameObject checkItem = itemManager.item1;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (i == 0)
            {
                checkItem = itemManager.item1;
            }
            if (i == 1)
            {
                checkItem = itemManager.item2;
            }
            if (i == 2)
            {
                checkItem = itemManager.item3;
            }
            if (i == 3)
            {
                checkItem = itemManager.item4;
            }
            if (i == 4)
            {
                checkItem = itemManager.item5;
            }
            if (checkItem.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                checkItem.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/key")
            {
                checkItem.tag = "item/key";
                checkItem.SetActive(true);
            }
        }
    }

    private void addItem(string item)
    {
        // Fills the first ITEM_NONE entry, or appends when none is free, then redraws the slots.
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
        if (isAdded == false)
            itemManager.itemList.Add(item);
        ResetItemList();
    }

    private void deleteItem(string item)
    {
        // Every matching entry becomes ITEM_NONE, keeping the list length and the other items'
        // slots.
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
