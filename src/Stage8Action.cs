/*
 * Runs one stage of a tap-and-drag room puzzle: the sink and the two freezer compartments toggle
 * open and closed and reveal pickups, and pickups go into a shared inventory list held by
 * ItemManager. Each pickup raises an input-blocking overlay, and the item only enters the list
 * when onTapItemGetOk is called. ActionManager reports item drops to ItemUseAction, which turns a
 * drop on the boss or the bowl into a state flag. Update then checks the scroll page every frame,
 * so each effect appears only once the player scrolls away from page 1 and back. Feeding the bowl
 * with the onion ends the game. Using both the toy on the boss and the can on the bowl sends the
 * boss away, and the door then opens on one tap and clears the stage on the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage8Action : MonoBehaviour {
	[SerializeField] GameObject object_door;
	/// <summary>
	/// obj_boss, obj_boss4, obj_boss11 and obj_boss12 are alternate boss images, and the code shows
	/// one of them by deactivating the others.
	/// </summary>
	[SerializeField] GameObject obj_boss;
	[SerializeField] GameObject obj_boss4;
	[SerializeField] GameObject obj_boss11;
	[SerializeField] GameObject obj_boss12;
	[SerializeField] GameObject obj_bowl;

	/// <summary>
	/// Each container has an open object and a closed object, and after every tap exactly one of
	/// the pair is active.
	/// </summary>
	[SerializeField] GameObject obj_sink_open;
	[SerializeField] GameObject obj_sink_close;
	[SerializeField] GameObject obj_frz_up_open;
	[SerializeField] GameObject obj_frz_up_close;
	[SerializeField] GameObject obj_frz_down_open;
	[SerializeField] GameObject obj_frz_down_close;

	[SerializeField] GameObject obj_onion;
	[SerializeField] GameObject obj_nekocan;
	[SerializeField] GameObject obj_nekojarasi;

	[SerializeField] GameObject obj_cat_white;
	[SerializeField] GameObject obj_cat_mike;

	[SerializeField] GameObject obj_cats_onion;

	[SerializeField] GameObject obj_key;

	[SerializeField] Sprite image_door_open;
	[SerializeField] Sprite img_esa_onion;
	[SerializeField] Sprite img_esa_nekokan;
	[SerializeField] Sprite img_esa_cats;

	/// <summary>
	/// These sprites are drawn into the inventory slot objects by ResetItemList, chosen by the item
	/// string held in each slot.
	/// </summary>
	[SerializeField] Sprite itemImgOnion;
	[SerializeField] Sprite itemImgNekocan;
	[SerializeField] Sprite itemImgNekojarasi;

	/// <summary>
	/// Several of these flags are only ever written here or never read; the puzzle state that
	/// matters is the has*, isUse* and isSceneChanged flags.
	/// </summary>
	private bool isKeyDropToDoor;
	private bool isSinkOpen;
	private bool isFrzUpOpen;
	private bool isFrzDownOpen;
	private bool hasOnion;
	private bool hasNekocan;
	private bool hasNekojarasi;
	private bool isUsedJarasi;
	private bool isUseNekocan;
	private bool isUseOnion;
	private bool isSceneChanged;
	private bool isSceneChangedForBoss;

	/// <summary>
	/// Only doBoss sets canTapDoor, and isDoorOpened makes the door take two taps: the first opens
	/// it and the second clears the stage.
	/// </summary>
	private bool canTapDoor;
	private bool isDoorOpened;
	private bool hasKey;

	[SerializeField] private GameObject gameOverlap;
	[SerializeField] ItemManager itemManager;
	[SerializeField] GameObject clearManager;
	[SerializeField] GameObject gameOverManager;

	[SerializeField] SnapScrollRect snapScroll;


	/// <summary>
	/// Creates a StageManager when none exists yet, because onTapDoor reads StageNumber from its
	/// Instance.
	/// </summary>
	public void Awake () {
		if (SingletonMonoBehaviour<StageManager>.Instance == null) {
			GameObject stageManager = new GameObject ("StageManager");
			stageManager.AddComponent<StageManager> ();
		}
	}
	void OnDisable () {
	}
	void OnEnable () {
		// If no object is tagged "Manager", ItemUseAction is never registered, and dropping items
		// in this stage has no effect.
		GameObject manager = GameObject.FindGameObjectWithTag ("Manager");
		if (manager != null) {
			manager.GetComponent<ActionManager> ().AddAction (ItemUseAction);		}
	}


	//便座でゲームオーバー
	public void onTapBoss(){
		// The overlay is never lowered on this path, so input stays blocked while the game-over
		// coroutine runs.
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE ("s_ex");
		obj_boss.SetActive (false);
		obj_boss4.SetActive (true);
		StartCoroutine (gameOverManager.GetComponent<GameOverManager>().doGameOver (1,1f));
	}

	//台所を開ける
	public void OnTapSink(){
		SoundControl.Instance.playSE ("s_open");
		if (!isSinkOpen) {
			obj_sink_close.SetActive(false);
			obj_sink_open.SetActive(true);
 			isSinkOpen = true;
			// A pickup reappears only if it has not been taken yet, so reopening the sink after
			// taking the can shows only the toy.
			obj_nekocan.SetActive(!hasNekocan);
			obj_nekojarasi.SetActive(!hasNekojarasi);
		} else {
			obj_sink_close.SetActive(true);
			obj_sink_open.SetActive(false);
			isSinkOpen = false;
			obj_nekocan.SetActive(false);
			obj_nekojarasi.SetActive(false);
		}
	}

	//冷蔵庫（上側）を開ける
	public void OnTapFrzUp(){
		SoundControl.Instance.playSE ("s_open");
		if (!isFrzUpOpen) {
			obj_frz_up_close.SetActive(false);
			obj_frz_up_open.SetActive(true);
			isFrzUpOpen = true;
		} else {
			obj_frz_up_close.SetActive(true);
			obj_frz_up_open.SetActive(false);
			isFrzUpOpen = false;
		}
	}

	//冷蔵庫（下側）を開ける
	public void OnTapFrzDown(){
		SoundControl.Instance.playSE ("s_open");
		if (!isFrzDownOpen) {
			obj_frz_down_close.SetActive(false);
			obj_frz_down_open.SetActive(true);
			isFrzDownOpen = true;
			// The onion shows only until it is picked up, and closing the compartment always hides
			// it.
			obj_onion.SetActive(!hasOnion);
		} else {
			obj_frz_down_close.SetActive(true);
			obj_frz_down_open.SetActive(false);
			isFrzDownOpen = false;
			obj_onion.SetActive(false);
		}

	}

	//玉ねぎを手に入れる
	public void OnTapOnion(){
		// Picking something up raises the overlay and records the item with ItemManager. It is
		// added to the inventory list only when onTapItemGetOk reads itemManager.tappedItem.
		gameOverlap.SetActive(true);
		obj_onion.SetActive(false);
		hasOnion = true;
		SoundControl.Instance.playSE ("s_get");
		itemManager.OnTappedItem ("item/onion");
		itemManager.getItemPopup("m45_onion_pop");
	}

	//猫缶を手に入れる
	public void OnTapNekocan(){
		gameOverlap.SetActive(true);
		obj_nekocan.SetActive(false);
		hasNekocan = true;
		SoundControl.Instance.playSE ("s_get");
		itemManager.OnTappedItem ("item/nekocan");
		itemManager.getItemPopup("m46_feed_pop");
	}

	//猫じゃらしを手に入れる
	public void OnTapNekojarasi(){
		gameOverlap.SetActive(true);
		obj_nekojarasi.SetActive(false);
		hasNekojarasi = true;
		SoundControl.Instance.playSE ("s_get");
		itemManager.OnTappedItem ("item/nekojarasi");
		itemManager.getItemPopup("m38_neko_pop");
	}

	/// <summary>
	/// Swaps the boss image to obj_boss11. The boss only leaves after the can has also been used
	/// and page 1 has been left and re-entered (see OnCheckBoss).
	/// </summary>
	private void OnUseJarasi(){
		SoundControl.Instance.playSE ("s_set");
		deleteItem ("item/nekojarasi");
		obj_boss.SetActive (false);
		obj_boss11.SetActive (true);
		isUsedJarasi = true;
	}
		
	//猫缶で水皿を美味しかったに書き換える
	private void OnUseNekoCan(){
		// The can and the onion shut each other out. Whichever reaches the bowl first wins, and a
		// refused drop returns before deleteItem, so the item stays in the inventory.
		if (isUseOnion) { return; }
		SoundControl.Instance.playSE ("s_set");
		deleteItem ("item/nekocan");
		obj_bowl.GetComponent<Image> ().sprite = img_esa_nekokan;
		obj_cat_mike.SetActive (false);
		obj_cat_white.SetActive (false);
		isUseNekocan = true;
	}

	//次のシーンに猫となめたことを表示する
	private void OnCheckNekoCan(){
		// For example, if the can is used while hIndex is 0, the next frame sets isSceneChanged.
		// When hIndex becomes 1, doNekoCan runs once and the flag clears. If the can is used while
		// already on page 1, nothing shows until the player leaves and returns.
		if (snapScroll.hIndex == 1 && isUseNekocan) {
			// isSceneChanged is shared with OnCheckOnion; only one of isUseNekocan and isUseOnion
			// can be true, so the two never compete for it.
			if (isSceneChanged) {
				isSceneChanged = false;
				StartCoroutine (doNekoCan());
			}
		} else if (isUseNekocan && snapScroll.hIndex != 1) {
			isSceneChanged = true;
		}
	}

	private IEnumerator doNekoCan(){
		obj_bowl.GetComponent<Image> ().sprite = img_esa_cats;
		// SetNativeSize resizes the bowl to the cats sprite, which may differ in size from the
		// bowl sprite set in OnUseNekoCan.
		obj_bowl.GetComponent<Image> ().SetNativeSize ();
		yield return null;
	}

	//次のシーンにボスが退散したのを表示する
	private void OnCheckBoss(){
		// Uses its own flag, isSceneChangedForBoss, because OnCheckNekoCan runs first in the same
		// Update and clears isSceneChanged on the frame page 1 is entered.
		if (snapScroll.hIndex == 1 && isUsedJarasi && isUseNekocan) {
			if (isSceneChangedForBoss) {
				isSceneChangedForBoss = false;
				StartCoroutine(doBoss ());
			}
		} else if (isUseNekocan && isUsedJarasi && snapScroll.hIndex != 1) {
			isSceneChangedForBoss = true;
		}
	}

	//ボスが退散したのを表示する
	private IEnumerator doBoss(){
		obj_boss.SetActive (false);
		obj_boss11.SetActive (false);
		obj_boss12.SetActive (true);
		// From here on, onTapDoor responds to taps.
		canTapDoor = true;

		yield return null;
	}
		
	//玉ねぎを使ったときの処理
	private void OnUseOnion(){
		if (isUseNekocan) { return; }
		SoundControl.Instance.playSE ("s_set");
		deleteItem ("item/onion");
		obj_bowl.GetComponent<Image> ().sprite = img_esa_onion;
		obj_cat_mike.SetActive (false);
		obj_cat_white.SetActive (false);
		isUseOnion = true;
	}

	//玉ねぎでゲームオーバーになる
	private void OnCheckOnion(){
		// Uses the same leave-and-return latch as OnCheckNekoCan, but here it leads to doGameOver3
		// instead of a reveal.
		if (snapScroll.hIndex == 1 && isUseOnion) {
			if (isSceneChanged) {
				isSceneChanged = false;
				StartCoroutine(doGameOver3 ());
			}
		} else if (isUseOnion && snapScroll.hIndex != 1) {
			isSceneChanged = true;
		}
	}



	void Update(){
		// All three checks run every frame, and each one fires its coroutine at most once per
		// return to page 1.
		OnCheckOnion ();
		OnCheckNekoCan ();
		OnCheckBoss ();
	}

	IEnumerator doGameOver3(){
		gameOverlap.SetActive(true);
		// The cats-with-onion image shows for one second before the boss image switches and
		// GameOverManager takes over.
		obj_cats_onion.SetActive (true);
		yield return new WaitForSeconds(1f);
		SoundControl.Instance.playSE ("s_ex");
		obj_boss.SetActive (false);
		obj_boss11.SetActive (false);
		obj_boss4.SetActive (true);
		StartCoroutine (gameOverManager.GetComponent<GameOverManager>().doGameOver (3,1f));
	}



	//---------------------------------
	//Tapped
	//ドアをタップした
	public void onTapDoor(){
		if (canTapDoor) {
			if(!isDoorOpened){
				SoundControl.Instance.playSE ("s_door_open");
				object_door.GetComponent<Image> ().sprite = image_door_open;
				isDoorOpened = true;
			}else{
				// Reached only on a tap after the door is open; the stage number comes from the
				// StageManager that Awake ensures exists.
				StartCoroutine (clearManager.GetComponent<ClearManager>().doClear(1,SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
			}
		}
	}
		

	//アイテム使用方法アクション
	public void ItemUseAction(string self,string target,string tag,string targetTag ){
		// The drop is matched on the dragged item's tag and the target object's name, and any
		// other pairing is ignored.
		if (tag == "item/nekojarasi" && target== "obj_boss") {
			//猫じゃらしをボスに
			OnUseJarasi();
		} else if (tag == "item/nekocan" && target== "obj_bowl") {
			//猫缶をエサ皿に
			OnUseNekoCan ();
		} else if (tag == "item/onion" && target== "obj_bowl") {
			//エサ皿に使う
			OnUseOnion ();
		} 
	}

	//アイテムエリアの処理
	public void onTapItemGetOk(){
		SoundControl.Instance.playSE ("s_OK");
		// The item is added before ResetAllItemPos runs and before the overlay drops, so the slots
		// are already redrawn when input comes back.
		itemManager.hideItemPop ();
		addItem (itemManager.tappedItem);
		itemManager.ResetAllItemPos();
		gameOverlap.SetActive (false);
	}

	private void ResetItemList(){
		//各アイテムListの変更
		GameObject item = itemManager.item1;
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (i == 0) { item = itemManager.item1; }
			if (i == 1) { item = itemManager.item2; }
			if (i == 2) { item = itemManager.item3; }
			if (i == 3) { item = itemManager.item4; }
			if (i == 4) { item = itemManager.item5; }

			// A slot marked ITEM_NONE is hidden only if it is showing. A string with no matching
			// branch leaves the slot unchanged.
			if (item.activeSelf && itemManager.itemList [i] == "ITEM_NONE") {
				item.SetActive (false);
			} else if(itemManager.itemList [i] == "item/onion"){
				item.GetComponent<Image>().sprite = itemImgOnion;
				item.tag = "item/onion";
				item.SetActive (true);
			}else if(itemManager.itemList [i] == "item/nekocan"){
				item.GetComponent<Image>().sprite = itemImgNekocan;
				item.tag = "item/nekocan";
				item.SetActive (true);
			}else if(itemManager.itemList [i] == "item/nekojarasi"){
				item.GetComponent<Image>().sprite = itemImgNekojarasi;
				item.tag = "item/nekojarasi";
				item.SetActive (true);
			} 
		}
	}

	private void addItem(string item){
		//リストになければ追加
		bool hasAdded = false;
		// The first "ITEM_NONE" entry is reused before the list grows. For example,
		// ["item/onion","ITEM_NONE"] plus the can becomes ["item/onion","item/nekocan"].
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (itemManager.itemList [i] != null && itemManager.itemList [i] == "ITEM_NONE") {
				itemManager.itemList [i] = item;
				hasAdded = true;	
				break;
			}
		}
		if (!hasAdded) {
			itemManager.itemList.Add (item);
		}
		ResetItemList ();
	}

	private void deleteItem(string item){
		//リストに含まれていたら消去
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (item == itemManager.itemList [i]) {
				itemManager.itemList [i] = "ITEM_NONE"; 
			}
		}
		ResetItemList ();
	}


}
