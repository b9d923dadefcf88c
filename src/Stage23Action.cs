/*
 * Runs one puzzle room: scene tap handlers and an item-use dispatcher change sprites, show or hide
 * objects, and end the stage through GameOverManager or ClearManager. A pickup hides the scene
 * object and shows a popup through itemManager; the item enters itemManager.itemList only when
 * onTapItemGetOk runs, and the inventory slots are then redrawn by ResetItemList. ItemUseAction is
 * registered with the tagged manager in OnEnable and routes each dropped item by its tag and
 * target name. Most actions switch gameOverlap on when they start and off when they finish, and
 * the boolean fields carry puzzle progress between taps.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class Stage23Action : MonoBehaviour {
	[SerializeField]
	GameObject object_door;
	[SerializeField]
	GameObject obj_boss;
	[SerializeField]
	GameObject obj_locker1;
	[SerializeField]
	GameObject obj_otu1;
	[SerializeField]
	GameObject obj_otu2;
	[SerializeField]
	GameObject obj_boss10;
	[SerializeField]
	GameObject obj_boss10_target;
	[SerializeField]
	GameObject obj_otu7;
	[SerializeField]
	GameObject obj_otu2_target;
	[SerializeField]
	GameObject obj_hugou;
	[SerializeField]
	GameObject obj_hugou2;
	[SerializeField]
	GameObject obj_key;
	[SerializeField]
	GameObject obj_50Yen;
	[SerializeField]
	GameObject obj_10Yen1;
	[SerializeField]
	GameObject obj_10Yen2;
	[SerializeField]
	GameObject obj_10Yen3;
	[SerializeField]
	GameObject obj_100Yen;
	[SerializeField]
	GameObject obj_book;
	[SerializeField]
	GameObject obj_jihanki;
	[SerializeField]
	GameObject obj_player;
	[SerializeField]
	GameObject obj_open_shelf_up;
	[SerializeField]
	GameObject obj_open_shelf_mid;
	[SerializeField]
	GameObject obj_open_shelf_down;
	[SerializeField]
	GameObject obj_shelf_root;
	[SerializeField]
	Sprite image_door_open;
	[SerializeField]
	Sprite image_locker_open;
	[SerializeField]
	Sprite image_locker_close;
	[SerializeField]
	Sprite image_boss2;
	[SerializeField]
	Sprite image_jihan2;
	[SerializeField]
	Sprite image_hugou3;
	[SerializeField]
	Sprite image_hugou4;
	[SerializeField]
	Sprite itemImgCoin10;
	[SerializeField]
	Sprite itemImgCoin50;
	[SerializeField]
	Sprite itemImgCoin100;
	[SerializeField]
	Sprite itemImgBook;
	[SerializeField]
	Sprite itemImgJuice1;
	[SerializeField]
	Sprite itemImgJuice2;
	[SerializeField]
	Sprite itemImgKey;
	/// <summary>
	/// Running total of coin value put into the vending machine by OnCoinUse1: 10 for each coin10
	/// tag and 50 for coin50. Nothing shown here resets it.
	/// </summary>
	int CoinUseCount;
	bool isLocker1Opened;
	bool isKeyDropToDoor;
	/// <summary>
	/// One flag shared by all three shelves, so while any shelf is open, the next tap on any shelf
	/// closes them all.
	/// </summary>
	bool isShelfOpened;
	/// <summary>
	/// This flag and the has10Yen/hasBook flags keep a taken item from showing again when its
	/// locker or shelf is reopened.
	/// </summary>
	bool has50Yen;
	bool has10Yen1;
	bool has10Yen2;
	bool has10Yen3;
	bool hasBook;
	bool isSceneChanged;
	bool canTapDoor;
	bool isDoorOpened;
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






	/// <summary>
	/// Creates a StageManager object when the singleton has no instance, so onTapLockedDoor can
	/// read StageNumber from it later.
	/// </summary>
	public void Awake() {
		if(SingletonMonoBehaviour<StageManager>.Instance == null) {
			GameObject obj = new GameObject ("StageManager");
			obj.AddComponent<StageManager> ();
		}
	}
	void OnDisable(){


	}

	/// <summary>
	/// Registers ItemUseAction with the ActionManager on the object tagged "Manager". If no such
	/// object exists, dropped items are never dispatched.
	/// </summary>
	void OnEnable () {
		GameObject manager = GameObject.FindGameObjectWithTag("Manager");
		if (manager != null) {
			manager.GetComponent<ActionManager> ().AddAction (ItemUseAction);
		}

	}


	/// <summary>
	/// Pickup pattern shared by the other OnTap item handlers: hide the scene object, record the
	/// tapped tag and show the popup. gameOverlap stays on until onTapItemGetOk runs.
	/// </summary>
	public void OnTapKey(){
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE ("s_get", false);
		obj_key.SetActive (false);
		itemManager.OnTappedItem ("item/key");
		itemManager.getItemPopup ("m05_key_pop");
	}
	public void OnTapBoss(){
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE ("s_ex", false);
		obj_boss.GetComponent<Image> ().sprite = image_boss2;
		// Game-over id 1, with 1f passed as the delay.
		StartCoroutine (gameOverManager.GetComponent<GameOverManager> ().doGameOver (1, 1f));
	}
	public void OnTapChabu(){
		// After doOtuSit has shown obj_otu7, this tap does nothing.
		if (obj_otu7.activeSelf) {
			return;
		}
		gameOverlap.SetActive (true);
		StartCoroutine (doChabu ());
	}

	/// <summary>
	/// Shows the player, waits 0.5s, swaps otu1 for otu2, then slides otu2 to the target's local y
	/// over 0.2s. Game over 2 starts only when that tween completes.
	/// </summary>
	IEnumerator doChabu(){
		obj_player.SetActive (true);
		SoundControl.Instance.playSE ("s_set", false);
		yield return new WaitForSeconds (0.5f);
		obj_otu1.SetActive (false);
		obj_otu2.SetActive (true);
		SoundControl.Instance.playSE ("s_ex", false);
		LeanTween.moveLocalY (obj_otu2, obj_otu2_target.transform.localPosition.y, 0.2f).setOnComplete(() => {
			StartCoroutine(gameOverManager.GetComponent<GameOverManager> ().doGameOver (2, 1f));
		});
	}

	/// <summary>
	/// The same game-over id 2 as doChabu, but with no move animation.
	/// </summary>
	public void OnTapOtubone(){
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE ("s_ex", false);
		obj_otu1.SetActive (false);
		obj_otu2.SetActive (true);
		StartCoroutine (gameOverManager.GetComponent<GameOverManager> ().doGameOver (2, 1f));
	}
	public void OnTap100Yen(){
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE ("s_get", false);
		obj_100Yen.SetActive (false);
		itemManager.OnTappedItem ("item/coin");
		itemManager.getItemPopup ("m36_100yen_pop");
	}
	public void OnTap50Yen(){
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE ("s_get", false);
		obj_50Yen.SetActive (false);
		has50Yen = true;
		itemManager.OnTappedItem ("item/coin50");
		itemManager.getItemPopup ("m143_50yen_pop");
	}
	/// <summary>
	/// Ids 0 to 2 pick the coin. Any other id still sets gameOverlap and plays the sound, but no
	/// popup opens to clear the overlap.
	/// </summary>
	public void OnTap10Yen(int id){
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE ("s_get", false);
		if (id == 0) {
			obj_10Yen1.SetActive (false);
			has10Yen1 = true;
			itemManager.OnTappedItem ("item/coin10_1");
			itemManager.getItemPopup ("m144_10yen_pop");
		} else if (id == 1) {
			obj_10Yen2.SetActive (false);
			has10Yen2 = true;
			itemManager.OnTappedItem ("item/coin10_2");
			itemManager.getItemPopup ("m144_10yen_pop");
		} else if (id == 2) {
			obj_10Yen3.SetActive (false);
			has10Yen3 = true;
			itemManager.OnTappedItem ("item/coin10_3");
			itemManager.getItemPopup ("m144_10yen_pop");
		}
	}
	public void OnTapBook(){
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE ("s_get", false);
		obj_book.SetActive (false);
		hasBook = true;
		itemManager.OnTappedItem ("item/book");
		itemManager.getItemPopup ("m177_book_pop");
	}


	/// <summary>
	/// Toggles the locker. On opening, the 50-yen coin appears only if it was not taken yet; on
	/// closing, it is always hidden.
	/// </summary>
	public void OnTapLocker(){
		SoundControl.Instance.playSE ("s_locker", false);
		if (!isLocker1Opened) {
			obj_locker1.GetComponent<Image> ().sprite = image_locker_open;
			isLocker1Opened = true;
			obj_50Yen.SetActive (!has50Yen);
		} else {
			obj_locker1.GetComponent<Image> ().sprite = image_locker_close;
			isLocker1Opened = false;
			obj_50Yen.SetActive (false);
		}
	}
	/// <summary>
	/// On opening, id 0 (top) holds no coin, id 1 (middle) shows coin10_1 and id 2 (bottom) shows
	/// coin10_2, each only if not yet taken. An unknown id shows only the shelf root. When a shelf
	/// is already open, the id is ignored and everything closes.
	/// </summary>
	public void OnTapShelfs(int id){
		SoundControl.Instance.playSE ("s_open", false);
		if(!isShelfOpened) {
			isShelfOpened = true;
			obj_shelf_root.SetActive (true);
			if (id == 0) {
				obj_open_shelf_up.SetActive (true);
				obj_open_shelf_mid.SetActive (false);
				obj_open_shelf_down.SetActive (false);
			} else if (id == 1) {
				obj_open_shelf_up.SetActive (false);
				obj_open_shelf_mid.SetActive (true);
				obj_open_shelf_down.SetActive (false);
				obj_10Yen1.SetActive (!has10Yen1);
			} else if (id == 2) {
				obj_open_shelf_up.SetActive (false);
				obj_open_shelf_mid.SetActive (false);
				obj_open_shelf_down.SetActive (true);
				obj_10Yen2.SetActive (!has10Yen2);
			}
		} else {
			isShelfOpened = false;
			obj_open_shelf_up.SetActive (false);
			obj_open_shelf_mid.SetActive (false);
			obj_open_shelf_down.SetActive (false);
			obj_shelf_root.SetActive (false);
		}
	}
	/// <summary>
	/// Same close path as the else branch of OnTapShelfs.
	/// </summary>
	public void OnTapOpenedShelf(){
		SoundControl.Instance.playSE ("s_open", false);
		isShelfOpened = false;
		obj_open_shelf_up.SetActive (false);
		obj_open_shelf_mid.SetActive (false);
		obj_open_shelf_down.SetActive (false);
		obj_shelf_root.SetActive (false);
	}


	/// <summary>
	/// deleteItem removes every slot holding the key, then the door shows as open and unlocks
	/// onTapLockedDoor.
	/// </summary>
	public void OnKeyUse(){
		SoundControl.Instance.playSE ("s_door_open", false);
		object_door.GetComponent<Image> ().sprite = image_door_open;
		deleteItem ("item/key");
		isKeyDropToDoor = true;
	}
	public void onTapLockedDoor(){
		// Before the key is used, the door only plays a refusal sound.
		if (!isKeyDropToDoor) {
			SoundControl.Instance.playSE ("s_dont_open", false);
			return;
		}
		StartCoroutine (clearManager.GetComponent<ClearManager> ().doClear(13, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
	}

	/// <summary>
	/// The 100-yen coin buys juice2 directly, with no running total. The overlap is left on for the
	/// popup.
	/// </summary>
	public void OnCoinUse2(){
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE ("s_money", false);
		deleteItemOnce ("item/coin");
		StartCoroutine(SoundControl.Instance.playDelayedSE ("s_jihanki", 0.1f));
		itemManager.OnTappedItem ("item/juice2");
		itemManager.getItemPopup ("m148_juice2_pop");
	}
	/// <summary>
	/// Removes the coin and then adds its value. For example, 50, then 10 (60), then 10 (70) gives
	/// nothing; one more 10 makes 80 and gives juice1. Because the check is &gt;= 80 and the total
	/// is never reset, each coin after that gives juice1 again.
	/// </summary>
	public void OnCoinUse1(string itemTag){
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE ("s_money", false);
		deleteItemOnce (itemTag);
		if (itemTag.Contains ("item/coin10")) {
			CoinUseCount += 10;
		} else if (itemTag == "item/coin50") {
			CoinUseCount += 50;
		}
		// Unlike OnCoinUse2, the overlap is cleared at the end even when the juice popup is shown.
		if (CoinUseCount >= 80) {
			SoundControl.Instance.playSE ("s_jihanki", false);
			obj_jihanki.GetComponent<Image> ().sprite = image_jihan2;
			itemManager.OnTappedItem ("item/juice1");
			itemManager.getItemPopup ("m147_juice1_pop");
		}
		gameOverlap.SetActive (false);
	}

	public void OnUseJuice1(){
		gameOverlap.SetActive (true);
		deleteItemOnce ("item/juice1");
		LeanTween.moveLocalY (obj_otu1, obj_otu2_target.transform.localPosition.y, 0.3f).setOnComplete(() => {
			StartCoroutine(doOtuSit());
		});
		gameOverlap.SetActive (false);
	}
	/// <summary>
	/// After 0.5s, otu1 is swapped for otu7, which also blocks OnTapChabu. After a further 0.3s,
	/// the 100-yen coin appears.
	/// </summary>
	IEnumerator doOtuSit(){
		yield return new WaitForSeconds (0.5f);
		obj_otu1.SetActive (false);
		obj_otu7.SetActive (true);
		SoundControl.Instance.playSE ("s_drink", false);
		yield return new WaitForSeconds (0.3f);
		obj_100Yen.SetActive (true);
		SoundControl.Instance.playSE ("s_money", false);
	}

	IEnumerator do100Yen(){
		yield return new WaitForSeconds (0.3f);
		obj_100Yen.SetActive (true);
		SoundControl.Instance.playSE ("s_money", false);
	}

	/// <summary>
	/// Giving juice1 to the target ends the stage with game-over id 13 after 0.5f. Only juice2
	/// advances the puzzle.
	/// </summary>
	public void OnUseJuice1ToHugou(){
		gameOverlap.SetActive (true);
		deleteItem ("item/juice1");
		StartCoroutine (gameOverManager.GetComponent<GameOverManager> ().doGameOver (13, 0.5f));
	}
	public void OnUseJuice2ToHugou(){
		gameOverlap.SetActive (true);
		deleteItem ("item/juice2");
		StartCoroutine (doJuice2 ());
	}
	/// <summary>
	/// Plays two sprite steps, 1s and then 1.5s apart, and reveals the key on the last step. The
	/// overlap stays on for the whole sequence.
	/// </summary>
	IEnumerator doJuice2(){
		obj_hugou.SetActive (false);
		obj_hugou2.SetActive (true);
		SoundControl.Instance.playSE ("s_drink", false);
		yield return new WaitForSeconds (1f);
		obj_hugou2.GetComponent<Image> ().sprite = image_hugou3;
		yield return new WaitForSeconds (1.5f);
		obj_hugou2.GetComponent<Image> ().sprite = image_hugou4;
		obj_key.SetActive (true);
		gameOverlap.SetActive (false);
	}









	public void ItemUseAction(string self, string target, string tag, string targetTag){
		if (tag == "item/key" && target == "Image_door") {
			OnKeyUse ();
			return;
		}
		if (target == "obj_jihan") {
			if (tag.Contains ("item/coin10") || tag == "item/coin50") {
				OnCoinUse1 (tag);
			} else if (tag == "item/coin") {
				OnCoinUse2 ();
			} 
			return;
		}

		if (tag == "item/juice1" && target == "obj_otu") {
			OnUseJuice1 ();
			return;
		}


		if (tag == "item/juice1" && target == "obj_hugou") {
			OnUseJuice1ToHugou ();
			return;
		}
		if (tag == "item/juice2" && target == "obj_hugou") {
			OnUseJuice2ToHugou ();
			return;
		}
		return;
	}





	/// <summary>
	/// Commits itemManager.tappedItem to the inventory and redraws the slots. Because hasBook is
	/// set in OnTapBook before this OK, confirming the book starts doBook.
	/// </summary>
	public void onTapItemGetOk(){
		SoundControl.Instance.playSE ("s_OK", false);
		itemManager.hideItemPop ();
		addItem (itemManager.tappedItem);
		itemManager.ResetAllItemPos ();
		if (hasBook) {
			StartCoroutine (doBook ());
		}
		gameOverlap.SetActive (false);
	}

	/// <summary>
	/// Waits one frame, shows boss10 and slides it to the target's local x over 0.2s. Game over 18
	/// starts when the slide completes.
	/// </summary>
	IEnumerator doBook(){
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE ("s_ex", false);
		yield return null;
		obj_boss10.SetActive (true);
		LeanTween.moveLocalX (obj_boss10, obj_boss10_target.transform.localPosition.x, 0.2f).setOnComplete(() => {
			StartCoroutine(gameOverManager.GetComponent<GameOverManager> ().doGameOver (18, 0.5f));
		});
	}




	/// <summary>
	/// Maps list index 0 to 4 onto slots item1 to item5. "ITEM_NONE" hides a slot only if it is
	/// active. Each known tag sets the slot's sprite and Unity tag and activates it. An unknown
	/// string leaves the slot as it was.
	/// </summary>
	private void ResetItemList() {
		GameObject item = itemManager.item1;
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (i == 0) {
				item = itemManager.item1;
			}
			if (i == 1) {
				item = itemManager.item2;
			}
			if (i == 2) {
				item = itemManager.item3;
			}
			if (i == 3) {
				item = itemManager.item4;
			}
			if (i == 4) {
				item = itemManager.item5;
			}
			if (item.activeSelf && itemManager.itemList [i] == "ITEM_NONE") {
				item.SetActive (false);
			} else if (itemManager.itemList [i] == "item/coin10_1") {
				item.GetComponent<Image> ().sprite = itemImgCoin10;
				item.tag = "item/coin10_1";
				item.SetActive (true);
			} else if (itemManager.itemList [i] == "item/coin10_2") {
				item.GetComponent<Image> ().sprite = itemImgCoin10;
				item.tag = "item/coin10_2";
				item.SetActive (true);
			} else if (itemManager.itemList [i] == "item/coin10_3") {
				item.GetComponent<Image> ().sprite = itemImgCoin10;
				item.tag = "item/coin10_3";
				item.SetActive (true);
			} else if (itemManager.itemList [i] == "item/coin50") {
				item.GetComponent<Image> ().sprite = itemImgCoin50;
				item.tag = "item/coin50";
				item.SetActive (true);
			} else if (itemManager.itemList [i] == "item/coin") {
				item.GetComponent<Image> ().sprite = itemImgCoin100;
				item.tag = "item/coin";
				item.SetActive (true);
			} else if (itemManager.itemList [i] == "item/book") {
				item.GetComponent<Image> ().sprite = itemImgBook;
				item.tag = "item/book";
				item.SetActive (true);
			} else if (itemManager.itemList [i] == "item/juice1") {
				item.GetComponent<Image> ().sprite = itemImgJuice1;
				item.tag = "item/juice1";
				item.SetActive (true);
			} else if (itemManager.itemList [i] == "item/juice2") {
				item.GetComponent<Image> ().sprite = itemImgJuice2;
				item.tag = "item/juice2";
				item.SetActive (true);
			} else if (itemManager.itemList [i] == "item/key") {
				item.GetComponent<Image> ().sprite = itemImgKey;
				item.tag = "item/key";
				item.SetActive (true);
			}

		}

	}

	/// <summary>
	/// Reuses the first "ITEM_NONE" entry so slot order stays stable, and appends only when none is
	/// free. For example, adding the book to [key, ITEM_NONE, coin] gives [key, book, coin].
	/// </summary>
	private void addItem(string item) {
		bool added = false;
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (itemManager.itemList [i] != null && itemManager.itemList [i] == "ITEM_NONE") {
				itemManager.itemList [i] = item;
				added = true;
				break;
			}
		}
		if(!added) {
			itemManager.itemList.Add (item);
		}
		ResetItemList();
	}

	/// <summary>
	/// Blanks only the first matching entry to "ITEM_NONE" instead of removing it, so later items
	/// keep their slot positions.
	/// </summary>
	private void deleteItemOnce(string item) {
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (item == itemManager.itemList [i]) {
				itemManager.itemList [i] = "ITEM_NONE";
				break;
			}
		}
		ResetItemList();
	}

	/// <summary>
	/// Blanks every entry matching the tag, not just the first.
	/// </summary>
	private void deleteItem(string item) {
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (item == itemManager.itemList [i]) {
				itemManager.itemList [i] = "ITEM_NONE";
			}
		}
		ResetItemList();
	}






}
