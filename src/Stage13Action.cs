/*
 * Runs a stage where tapping the boss, opening the second locker or tapping the bike ends in game
 * over, and the broken door is the way out. The mohawk is picked up through the item popup and
 * then dropped on obj_yank, which ItemUseAction routes to OnUseMohikan; that sets isMohikanUsed.
 * Update calls OnCheckAnim05 every frame, and once the player has scrolled away from page 1 and
 * back, the bike animation plays once, breaks the door and sets canTapDoor, which onTapDoor needs
 * before it starts the clear. Inventory slots use the shared itemManager.itemList with ITEM_NONE
 * holes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// アイテム


public class Stage13Action :  MonoBehaviour
{
    //引数として画像を作成する．
    [SerializeField] GameObject object_door;
	[SerializeField] GameObject obj_yank1;
    [SerializeField] GameObject obj_yank2;
    [SerializeField] GameObject obj_locker1;
	[SerializeField] GameObject obj_locker2;
    [SerializeField] GameObject obj_boss17;
    [SerializeField] GameObject obj_otubone;
    [SerializeField] GameObject target_otubone;
    [SerializeField] GameObject obj_player;
    [SerializeField] GameObject obj_hahen;
	[SerializeField] GameObject obj_cone1;
	[SerializeField] GameObject obj_cone2;
	[SerializeField] GameObject obj_cones;
    [SerializeField] GameObject obj_bike;
    [SerializeField] GameObject obj_mohikan;
    [SerializeField] GameObject obj_ani5;

    [SerializeField] Sprite image_door_open;
    [SerializeField] Sprite image_door_broken;

    [SerializeField] Sprite image_locker_open;
    [SerializeField] Sprite image_locker_close;

    [SerializeField] Sprite image_bike_mohikan;

    [SerializeField] Sprite itemImgMohikan;
    //各フラグ　これらのフラグ管理はこのクラスで行う
    bool isKeyDropToDoor = false;

    bool isLocker1Opened = false; //扉を開けたかどうかのフラグ
    bool isLocker2Opened = false; //扉を開けたかどうかのフラグ
    bool isMohikanUsed = false;
    bool isSceneChanged = false; //一旦スライドする
    bool canTapDoor = false; //trueになったら右下のドアを開ける
    bool isDoorOpened = false; //右下のドアが開いたかどうか
    bool isStartAnim = false;

    [SerializeField] GameObject gameOverlap;
	[SerializeField] ItemManager itemManager;
	[SerializeField] GameObject clearManager;
    [SerializeField] GameObject gameOverManager;
    [SerializeField] SnapScrollRect snapScroll;

	// Use this for initialization
	public void Awake(){
		//初回起動時にステージマネージャーを生成
        if (SingletonMonoBehaviour<StageManager>.Instance == null)
		{
			// The StageManager is made only when no instance exists; onTapDoor reads its
			// StageNumber.
			GameObject stageManager = new GameObject("StageManager");
			stageManager.AddComponent<StageManager>();
		}
	}


	private void OnDisable(){
	}
	void OnEnable(){
		// ItemUseAction is registered with the ActionManager on the Manager-tagged object on each
		// enable; if that object is absent, item drops are not routed here.
		GameObject obj = GameObject.FindGameObjectWithTag ("Manager");
		if (obj != null) {
			//アイテム使用のリスナーに追加
			ActionManager am = obj.GetComponent<ActionManager> ();
			am.AddAction (new ActionManager.ItemDropAction (ItemUseAction));
		}
	}
    //ボスが死ぬ処理
    public void OnTapBoss()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_ex", false);
        //死亡コルーチン開始
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1.0f));
    }

    /// <summary>
    /// An id of 0 toggles the first locker freely; an id of 1 kills only on opening. Any other id
    /// just plays the locker sound.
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
            }
            else
            {
                obj_locker1.GetComponent<Image>().sprite = image_locker_close;
                isLocker1Opened = false;
            }
        }
        else if (id == 1)
        {
            if (!isLocker2Opened)
            {
                gameOverlap.SetActive(true);
                obj_locker2.GetComponent<Image>().sprite = image_locker_open;
                // The explosion sound is delayed 0.2 seconds by a SoundControl coroutine, while
                // the boss appears at once.
                StartCoroutine(SoundControl.Instance.playDelayedSE("s_ex", 0.2f));
                isLocker2Opened = true;
                //死亡オブジェクトを表示
                obj_boss17.SetActive(true);
                StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1.0f));
            }
            else
            {
                obj_locker2.GetComponent<Image>().sprite = image_locker_close;
                isLocker2Opened = false;
            }
        }
    }
    /// <summary>
    /// Tapping the bike directly is a game over: the bike is hidden and the player shown before
    /// doGO2 runs.
    /// </summary>
    public void OnTapBike()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_set", false);
        obj_bike.SetActive(false);
        obj_player.SetActive(true);
        StartCoroutine(doGO2());
    }
    IEnumerator doGO2()
    {
        obj_otubone.SetActive(true);
        // The slide starts after 0.5 seconds and lasts 0.5 seconds, but game over 2 starts one
        // frame later without waiting for it.
        LeanTween.moveLocalX(obj_otubone, target_otubone.transform.localPosition.x, 0.5f).setDelay(0.5f);
        yield return null;
        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2, 1.0f));
    }

    //モヒカンを拾う
    public void OnTapMohikan()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_get", false);
        obj_mohikan.SetActive(false);
        itemManager.OnTappedItem("item/mohikan");
        itemManager.getItemPopup("m73_mohawk_pop");
    }
    /// <summary>
    /// gameOverlap stays on through doYanky, which swaps yank1 for yank2 for half a second and then
    /// sets isMohikanUsed.
    /// </summary>
    public void OnUseMohikan()
    {
        gameOverlap.SetActive(true);
        //モヒカンアイテムを削除
        deleteItem("item/mohikan");
        SoundControl.Instance.playSE("s_set", false);
        obj_yank1.SetActive(false);
        StartCoroutine(doYanky());
    }
    IEnumerator doYanky()
    {
        obj_yank2.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        obj_yank2.SetActive(false);
        isMohikanUsed = true;
        gameOverlap.SetActive(false);
    }
    void Update()
    {
        OnCheckAnim05();
    }

    public void OnCheckAnim05()
    {
        // Example: the mohawk is used while hIndex is 1, so nothing happens yet; scrolling to
        // another page sets isSceneChanged; returning to page 1 starts doAnim05, and isStartAnim
        // keeps it from starting a second time.
        if (snapScroll.hIndex == 1 && isMohikanUsed)
        {
            if (isSceneChanged && !isStartAnim)
            {
                //一旦スライドすると、アニーメーションが始まるように。
                isStartAnim = true;
                StartCoroutine(doAnim05());
            }
        }
        else if (isMohikanUsed && snapScroll.hIndex != 1)
        {
            isSceneChanged = true;
        }
    }

    IEnumerator doAnim05()
    {
        gameOverlap.SetActive(true);
        SoundControl.Instance.playSE("s_bike", false);
        obj_bike.SetActive(false);
        obj_ani5.SetActive(true);
        // The sprite animation coroutine is started on this component, so StopAllCoroutines below
        // ends it along with any other coroutine started here.
        StartCoroutine(obj_ani5.GetComponentInChildren<SpriteAnimation>().StartAnimation());

        // At 1.6 seconds the cones' Animator is enabled; 0.1 seconds later the bike sound is cut
        // and the door is shown broken.
        yield return new WaitForSeconds(1.6f);
        obj_cones.GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(0.1f);
        SoundControl.Instance.StopSE();
        SoundControl.Instance.playSE("s_BreakDoor", false);
        object_door.GetComponent<Image>().sprite = image_door_broken;
        obj_hahen.SetActive(true);
        StopAllCoroutines();
        obj_ani5.SetActive(false);
        //破壊された扉をタップ可能にする．
        canTapDoor = true;
        gameOverlap.SetActive(false);
    }


    //扉が壊れていれば、右下ドアをタップするとクリアマネージャー起動
    public void onTapDoor()
    {
        // The clear is started with 6 and the StageNumber of the StageManager that Awake makes
        // sure exists.
        if (canTapDoor)
        {
            StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(6, SingletonMonoBehaviour<StageManager>.Instance.StageNumber)); //クリアマネージャー起動
        }
    }

    public void ItemUseAction(string self, string target, string tag, string targetTag)
    {
		 // Only the mohawk dropped on the object named obj_yank is handled; any other drop is
		 // ignored.
		 if (tag == "item/mohikan" && target == "obj_yank") {
			OnUseMohikan ();
		}
	}

	//アイテム続行boxタップ処理
	public void onTapItemGetOk(){
        SoundControl.Instance.playSE("s_OK", false);
        itemManager.hideItemPop ();
		// tappedItem was recorded by OnTappedItem in OnTapMohikan, so the mohawk enters the
		// inventory only when OK is pressed.
		addItem (itemManager.tappedItem);
		itemManager.ResetAllItemPos ();
		gameOverlap.SetActive (false);
	}

	//アイテムリストとタグ内容に基づいて，タグリストの更新を行う
	private void ResetItemList(){
		// Indexes 0 to 4 map to item1 to item5. Only the mohawk tag sets a sprite; an ITEM_NONE
		// entry hides a visible slot, and any other entry leaves its slot unchanged.
		GameObject itemImg = itemManager.item1;
		for (int i = 0; i < itemManager.itemList.Count; i++) {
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


            if (itemImg.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
            {
                itemImg.SetActive(false);
            }
            else if (itemManager.itemList[i] == "item/mohikan")
            {
                itemImg.GetComponent<Image>().sprite = itemImgMohikan;
                itemImg.tag = "item/mohikan";
                itemImg.SetActive(true);
            }
		}
	}

	//タグリストにタグを追加する処理
	private void addItem(string item){
		// Reuses the first ITEM_NONE hole, skipping null entries, and appends the item when no
		// hole is found.
		bool added = false;
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (itemManager.itemList [i] != null) {
				if (itemManager.itemList [i] == "ITEM_NONE") {
					itemManager.itemList [i] = item;
					added = true;
					break;
				}
			}
		}
		if (!added) {
			itemManager.itemList.Add (item);
		}

		ResetItemList ();
	}

	//タグリスト内のタグを削除する処理
	private void deleteItem(string item){
		// Matching entries become ITEM_NONE rather than being removed, so the remaining items keep
		// their slots.
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (item == itemManager.itemList [i]) {
				itemManager.itemList [i] = "ITEM_NONE";
			}
		}
 
		ResetItemList ();
	}
}
