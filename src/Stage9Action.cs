/*
 * Runs a second room stage with the same sink and two-compartment layout: the upper compartment
 * holds a hairpiece and the lower one a drink. Pickups raise an overlay and enter ItemManager's
 * list on onTapItemGetOk, where the drink also notifies DrinkManager. Dropping the hairpiece on
 * the doll plays a timed animation that reveals a key and hides the boss. Dropping the key on the
 * door lets the next door tap clear the stage. Tapping the boss or the flower starts a game over.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage9Action : MonoBehaviour {
	[SerializeField] GameObject object_door;
	[SerializeField] GameObject obj_boss;
	/// <summary>
	/// obj_doll_zura, obj_boss10, obj_anim3 and obj_anim4 are activated in turn by doAnim3 and
	/// OnTapFlower. obj_dummy_anim3 only supplies a position.
	/// </summary>
	[SerializeField] GameObject obj_doll_zura;
	[SerializeField] GameObject obj_boss10;

	[SerializeField] GameObject obj_sink_open;
	[SerializeField] GameObject obj_sink_close;
	[SerializeField] GameObject obj_frz_up_open;
	[SerializeField] GameObject obj_frz_up_close;
	[SerializeField] GameObject obj_frz_down_open;
	[SerializeField] GameObject obj_frz_down_close;

	[SerializeField] GameObject obj_zura;
	[SerializeField] GameObject obj_drink;
	[SerializeField] GameObject obj_anim3;
	[SerializeField] GameObject obj_anim4;
	[SerializeField] GameObject obj_dummy_anim3;

	[SerializeField] GameObject obj_key;

	[SerializeField] Sprite image_door_open;
	[SerializeField] Sprite img_boss2;

	[SerializeField] Sprite itemImgZura;
	[SerializeField] Sprite itemImgDrink;
	[SerializeField] Sprite itemImgKey;
	[SerializeField] Image imgAnim4;

    /// <summary>
    /// isKeyDropToDoor alone decides whether onTapDoor clears the stage; only OnKeyUse sets it.
    /// </summary>
    private bool isKeyDropToDoor;
	private bool isSinkOpen;
	private bool isFrzUpOpen;
	private bool isFrzDownOpen;
	private bool hasZura;
	private bool hasDrink;

	private bool canTapDoor;
	private bool isDoorOpened;
	private bool hasKey;

	[SerializeField] private GameObject gameOverlap;
	[SerializeField] ItemManager itemManager;
	[SerializeField] GameObject clearManager;
	[SerializeField] GameObject gameOverManager;

	[SerializeField] SnapScrollRect snapScroll;
	[SerializeField] DrinkManager drinkManager;

	public void Awake () {
		if (SingletonMonoBehaviour<StageManager>.Instance == null) {
			GameObject stageManager = new GameObject ("StageManager");
			stageManager.AddComponent<StageManager> ();
		}
	}
	void OnDisable () {
	}
	void OnEnable () {
		GameObject manager = GameObject.FindGameObjectWithTag ("Manager");
		if (manager != null) {
			manager.GetComponent<ActionManager> ().AddAction (ItemUseAction);		}
	}

	//像でゲームオーバー
	public void onTapBoss(){
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE ("s_ex");
		// The boss image is swapped and the overlay stays up while the game-over coroutine runs.
		obj_boss.GetComponent<Image> ().sprite = img_boss2;
		StartCoroutine (gameOverManager.GetComponent<GameOverManager>().doGameOver (1,1f));
	}

	//台所を開ける
	public void OnTapSink(){
		SoundControl.Instance.playSE ("s_open");
		if (!isSinkOpen) {
			obj_sink_close.SetActive(false);
			obj_sink_open.SetActive(true);
			isSinkOpen = true;
		} else {
			obj_sink_close.SetActive(true);
			obj_sink_open.SetActive(false);
			isSinkOpen = false;
		}
	}

	//冷蔵庫（上側）を開ける
	public void OnTapFrzUp(){
		SoundControl.Instance.playSE ("s_open");
		if (!isFrzUpOpen) {
			obj_frz_up_close.SetActive(false);
			obj_frz_up_open.SetActive(true);
			// The hairpiece is shown only until it has been taken, and closing hides it.
			obj_zura.SetActive(!hasZura);
			isFrzUpOpen = true;
		} else {
			obj_frz_up_close.SetActive(true);
			obj_frz_up_open.SetActive(false);
			obj_zura.SetActive(false);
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
			// The drink appears only while it has not been picked up.
			obj_drink.SetActive(!hasDrink);
		} else {
			obj_frz_down_close.SetActive(true);
			obj_frz_down_open.SetActive(false);
			isFrzDownOpen = false;
			obj_drink.SetActive(false);
		}

	}
		
	//ツラを手に入れる
	public void OnTapZura(){
		gameOverlap.SetActive(true);
		obj_zura.SetActive(false);
		hasZura = true;
		SoundControl.Instance.playSE ("s_get");
		itemManager.OnTappedItem ("item/zura");
		itemManager.getItemPopup("m28_hairpiece_pop");
	}

	public void OnTapKey(){
		gameOverlap.SetActive(true);
		obj_key.SetActive(false);
		hasZura = true;
		SoundControl.Instance.playSE ("s_get");
		itemManager.OnTappedItem ("item/key");
		itemManager.getItemPopup("m05_key_pop");
	}

	public void OnTapDrink(){
		// Like the other pickups this raises the overlap, and onTapItemGetOk lowers it.
		gameOverlap.SetActive(true);
		obj_drink.SetActive(false);
		hasDrink = true;
		SoundControl.Instance.playSE ("s_get");
		itemManager.OnTappedItem ("item/drink");
		itemManager.getItemPopup("m15_drink_pop");
	}
		
	//ツラを使ったときの処理
	private void OnUseZura(){
		// The overlay stays raised through doAnim3, which lowers it at the end, so input is
		// blocked for the roughly 6.95 seconds the sequence takes.
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE ("s_set");
		deleteItem ("item/zura");
		StartCoroutine (doAnim3 ());
	}

	IEnumerator doGameOver3(){
		gameOverlap.SetActive(true);
		yield return new WaitForSeconds(1f);
		SoundControl.Instance.playSE ("s_ex");
		obj_boss.SetActive (false);
		StartCoroutine (gameOverManager.GetComponent<GameOverManager>().doGameOver (3,1f));
	}



	IEnumerator doAnim3(){
		obj_doll_zura.SetActive (true);
		obj_boss10.SetActive (true);
		// Timing is 0.5 s with obj_boss10 shown, 6.25 s for the obj_anim3 sprite animation, then
		// 0.2 s after the sound before the key appears.
		yield return new WaitForSeconds(0.5f);
		obj_boss10.SetActive (false);
		obj_anim3.SetActive (true);
		StartCoroutine (obj_anim3.GetComponent<SpriteAnimation>().StartAnimation());
		yield return new WaitForSeconds(6.25f);
		// A duration of 0 moves obj_anim3 instantly to the dummy object's local position.
		LeanTween.moveLocalY(obj_anim3,obj_dummy_anim3.transform.localPosition.y,0.0f);
		LeanTween.moveLocalX(obj_anim3,obj_dummy_anim3.transform.localPosition.x,0.0f);
		SoundControl.Instance.playSE ("s_a03_04");

		yield return new WaitForSeconds(0.2f);
		obj_key.SetActive (true);
		// After this the boss is hidden and the key is tappable, so OnTapKey can put the key into
		// the inventory.
		obj_boss.SetActive (false);
		gameOverlap.SetActive(false);
	}

	void LateUpdate(){
		// While obj_anim4 is active, its child Image is resized to its current sprite's native
		// size every frame after the Animator has run.
		if (obj_anim4.activeSelf) {
			obj_anim4.GetComponentInChildren<Image>().SetNativeSize ();
		}
	}
		
	public void OnTapFlower(){
		gameOverlap.SetActive(true);
		obj_anim4.SetActive(true);
		obj_anim4.GetComponentInChildren<Animator> ().enabled = true;
		// The sound is timed for 5.5 s into the animation, and GameOverManager receives 6f, so the
		// overlay is never lowered on this path.
		StartCoroutine (SoundControl.Instance.playDelayedSE ("s_a03_04", 5.5f));
		StartCoroutine (gameOverManager.GetComponent<GameOverManager>().doGameOver(4,6f));
	}

	//---------------------------------
	//Tapped
	//ドアをタップした
	public void OnKeyUse(){
		SoundControl.Instance.playSE ("s_door_open");
		// The door sprite changes when the key is used, and the clear waits for a separate tap
		// through onTapDoor.
		object_door.GetComponent<Image> ().sprite = image_door_open;
		deleteItem ("item/key");
		isKeyDropToDoor = true;
	}

	public void onTapDoor(){
		if (!isKeyDropToDoor) {
			// Until the key has been dropped on the door, a tap only plays the refusal sound.
			SoundControl.Instance.playSE ("s_dont_open");
		} else {
			StartCoroutine (clearManager.GetComponent<ClearManager>().doClear(1,SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
		}
	}


	//アイテム使用方法アクション
	public void ItemUseAction(string self,string target,string tag,string targetTag ){
		// The key drop matches the target name "Image_door", and any other item and target pair is
		// ignored.
		if (tag == "item/zura" && target== "obj_doll") {
			OnUseZura();
		} else if (tag == "item/key" && target== "Image_door") {
			OnKeyUse ();
		} 
	}

	//アイテムエリアの処理
	public void onTapItemGetOk(){
		SoundControl.Instance.playSE ("s_OK");
		itemManager.hideItemPop ();
		addItem (itemManager.tappedItem);
		itemManager.ResetAllItemPos();
		gameOverlap.SetActive (false);
		// DrinkManager is notified only after the drink is in the inventory list and the overlay
		// is down.
		if (itemManager.tappedItem == "item/drink") {
			drinkManager.OnGetDrink ();
		}
	}

	private void ResetItemList(){
		//各アイテムListの変更
		GameObject item = itemManager.item1;
		// Index 0 to 4 maps to slots item1 to item5, and a later index reuses item5.
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (i == 0) { item = itemManager.item1; }
			if (i == 1) { item = itemManager.item2; }
			if (i == 2) { item = itemManager.item3; }
			if (i == 3) { item = itemManager.item4; }
			if (i == 4) { item = itemManager.item5; }

			// ITEM_NONE hides a visible slot, and an item string not listed here leaves its slot
			// as it was.
			if (item.activeSelf && itemManager.itemList [i] == "ITEM_NONE") {
				item.SetActive (false);
			} else if(itemManager.itemList [i] == "item/zura"){
				item.GetComponent<Image>().sprite = itemImgZura;
				item.tag = "item/zura";
				item.SetActive (true);
			}else if(itemManager.itemList [i] == "item/drink"){
				item.GetComponent<Image>().sprite = itemImgDrink;
				item.tag = "item/drink";
				item.SetActive (true);
			}else if(itemManager.itemList [i] == "item/key"){
				item.GetComponent<Image>().sprite = itemImgKey;
				item.tag = "item/key";
				item.SetActive (true);
			} 
		}
	}

	private void addItem(string item){
		//リストになければ追加
		bool hasAdded = false;
		// Fills the first "ITEM_NONE" entry, and appends only when no such entry exists.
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
