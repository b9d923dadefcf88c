/*
 * Runs one escape-room stage in which collected items are applied to scene objects, and the stage
 * ends in either a game over or a clear. A pickup shows itemManager's popup, and onTapItemGetOk
 * then stores the item in itemManager.itemList, where addItem and deleteItem edit slots and
 * ResetItemList redraws up to five slot images. The puzzle chain is: book on obj_yanky enables
 * cushion pickup, banana on obj_hira reveals a third cushion, three cushions on the boss play a
 * closing animation, and the key on the door allows the clear. gameOverlap is turned on while most
 * steps run and turned off when they finish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage27Action : MonoBehaviour
{
	[SerializeField] GameObject object_door;
	[SerializeField] GameObject obj_boss;
	[SerializeField] GameObject obj_boss_zabu1;
	[SerializeField] GameObject obj_boss_zabu2;
	[SerializeField] GameObject[] obj_zabu_add;
	[SerializeField] GameObject obj_drink;
	[SerializeField] GameObject obj_book;
	[SerializeField] GameObject obj_banana;
	[SerializeField] GameObject obj_hira;
	[SerializeField] GameObject obj_hira2;
	[SerializeField] GameObject obj_hira3;
	[SerializeField] GameObject obj_zabuA1;
	[SerializeField] GameObject obj_zabuA2;
	[SerializeField] GameObject obj_hira_zabu;
	[SerializeField] GameObject obj_yanky;
	[SerializeField] GameObject obj_yanky2;
	[SerializeField] GameObject obj_key;
	[SerializeField] GameObject obj_anim16;
	[SerializeField] GameObject obj_open_shelf_up;
	[SerializeField] GameObject obj_open_shelf_mid;
	[SerializeField] GameObject obj_open_shelf_down;
	[SerializeField] GameObject obj_shelf_root;

    [SerializeField] Sprite image_door_open;

	[SerializeField] Sprite itemImgDrink;
	[SerializeField] Sprite itemImgBook;
	[SerializeField] Sprite itemImgBanana;
	[SerializeField] Sprite itemImgZabuton;
	[SerializeField] Sprite itemImgKey;

	/// <summary>
	/// Cushions placed on the boss so far. It is the next index into obj_zabu_add, and the
	/// animation starts when it reaches 3.
	/// </summary>
	int ZabuUseCount;
	bool isKeyDropToDoor = false;
	bool isShelfOpened;
	/// <summary>
	/// hasBook and hasDrink record pickups so that reopening a shelf does not show the item again.
	/// </summary>
	bool hasBook;
	bool hasDrink;
	/// <summary>
	/// Stays false until the book is used, so the two obj_zabuA cushions cannot be taken before
	/// then.
	/// </summary>
	bool canTapZabu;

	bool isSceneChanged;


    bool canTapDoor = false;
    bool isDoorOpened = false;

	[SerializeField] GameObject gameOverlap;

	[SerializeField] ItemManager itemManager;

	[SerializeField] GameObject clearManager;
	[SerializeField] GameObject gameOverManager;

	[SerializeField] SnapScrollRect snapScroll;

	[SerializeField] DrinkManager drinkManager;

	// Use this for initialization
	public void Awake() {
		// Creates a StageManager if none exists, because onTapLockedDoor reads its StageNumber.
		if (SingletonMonoBehaviour<StageManager>.Instance == null) {
			GameObject go = new GameObject ("StageManager");
			go.AddComponent<StageManager> ();
		}
		// Starts with the drink panel hidden. onTapItemGetOk hands over to drinkManager once the
		// drink is collected.
		drinkManager.HidePanel();
	}

	void OnDisable()
	{
	}

	void OnEnable()
	{
		// Registers ItemUseAction with the tagged ActionManager. If no object carries the
		// "Manager" tag, item use does nothing in this stage.
		GameObject manager = GameObject.FindGameObjectWithTag("Manager");
		if (manager != null)
		{            
			manager.GetComponent<ActionManager>().AddAction(ItemUseAction);
		}
	}

	public void OnTapKey() {
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE("s_get", false);
		obj_key.SetActive (false);
		// The key is also made fully transparent and stops catching raycasts, so it stays
		// invisible and untappable even if reactivated.
		obj_key.GetComponent<Image>().color = new Color(1, 1, 1, 0);
		obj_key.GetComponent<Image>().raycastTarget = false;
		itemManager.OnTappedItem ("item/key");
		itemManager.getItemPopup ("m05_key_pop");
	}

	public void OnTapBoss() {
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE("s_ex", false);
		// Touching the boss directly ends the stage in a game over after 1 second.
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1.0f));
	}

	public void OnTapDrink() {
		gameOverlap.SetActive (true);
		obj_drink.SetActive (false);
		SoundControl.Instance.playSE("s_get", false);
		hasDrink = true;
		itemManager.OnTappedItem ("item/drink");
		itemManager.getItemPopup ("m15_drink_pop");
	}

	public void OnTapBook() {
		gameOverlap.SetActive (true);
		obj_book.SetActive (false);
		SoundControl.Instance.playSE("s_get", false);
		hasBook = true;
		itemManager.OnTappedItem ("item/book");
		itemManager.getItemPopup ("m177_book_pop");
	}

	public void OnTapBanana() {
		gameOverlap.SetActive (true);
		obj_banana.SetActive (false);
		SoundControl.Instance.playSE("s_get", false);
		itemManager.OnTappedItem ("item/banana");
		itemManager.getItemPopup ("m178_banana_pop");
	}

	public void OnUseBanana() {
		gameOverlap.SetActive (true);
		deleteItem ("item/banana");
		StartCoroutine (doBanana ());
	}
	/// <summary>
	/// The object changes from obj_hira to obj_hira2, and the cushion obj_hira_zabu appears. After
	/// 0.5 s it changes to obj_hira3, and only then is the overlay released.
	/// </summary>
	IEnumerator doBanana() {
		obj_hira.SetActive (false);
		obj_hira2.SetActive (true);
		obj_hira_zabu.SetActive (true);
		SoundControl.Instance.playSE("s_set", false);
		yield return new WaitForSeconds (0.5f);
		obj_hira2.SetActive (false);
		obj_hira3.SetActive (true);
		gameOverlap.SetActive (false);
	}

	public void OnUseBook() {
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE("s_set", false);
		deleteItem ("item/book");
		obj_yanky.SetActive (false);
		obj_yanky2.SetActive (true);
		// Unlocks OnTapZabuA. The overlay is released in the same call because no animation
		// follows.
		canTapZabu = true;
		gameOverlap.SetActive (false);
	}

	/// <summary>
	/// id 0 or 1 picks which of the two cushions is taken. Any other id still shows the cushion
	/// popup but collects nothing.
	/// </summary>
	public void OnTapZabuA(int id) {		
		if (!canTapZabu)
			return;
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE("s_get", false);
		if (id == 0) {
			obj_zabuA1.SetActive (false);
			itemManager.OnTappedItem ("item/zabuton1");
		} else if (id == 1) {
			obj_zabuA2.SetActive (false);
			itemManager.OnTappedItem ("item/zabuton2");
		}
		itemManager.getItemPopup ("m176_cushion_pop");
	}

	public void OnTapZabuB() {
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE("s_get", false);
		obj_hira_zabu.SetActive (false);
		itemManager.OnTappedItem ("item/zabuton3");
		itemManager.getItemPopup ("m176_cushion_pop");
	}

	/// <summary>
	/// tag is the slot tag of the cushion that was dropped: zabuton1, 2 or 3. Only that one is
	/// removed from the inventory.
	/// </summary>
	public void OnUseZabuton(string tag) {
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE("s_set", false);
		deleteItem (tag);
		// Placements go in order into obj_zabu_add[0], [1] and [2]. A fourth placement would index
		// past three, but doAnim16 takes over at 3.
		obj_zabu_add [ZabuUseCount].SetActive (true);
		// Raises the boss by half the height of the first added cushion. For a height of 80, the
		// boss rises 40 per cushion and 120 after three.
		obj_boss.transform.localPosition = new Vector3 (
			obj_boss.transform.localPosition.x,
			obj_boss.transform.localPosition.y + (obj_zabu_add[0].GetComponent<RectTransform>().sizeDelta.y)*0.5f,
			obj_boss.transform.localPosition.z);
		ZabuUseCount++;
		if (ZabuUseCount == 3) {
			StartCoroutine (doAnim16 ());
		} else {
			gameOverlap.SetActive (false);
		}
	}

	/// <summary>
	/// Hides the cushions and every boss image, then plays obj_anim16. The drop sound comes 2.4 s
	/// later and the key-drop sound 0.3 s after that. The overlay stays on for the full 3.0 s.
	/// </summary>
	IEnumerator doAnim16() {
		yield return new WaitForSeconds (0.3f);
		obj_zabu_add [0].SetActive (false);
		obj_zabu_add [1].SetActive (false);
		obj_zabu_add [2].SetActive (false);
		obj_boss.SetActive (false);
		obj_boss_zabu1.SetActive (false);
		obj_boss_zabu2.SetActive (false);
		obj_anim16.SetActive (true);
		yield return new WaitForSeconds (2.4f);
		SoundControl.Instance.playSE("s_drop", false);
		yield return new WaitForSeconds (0.3f);
		SoundControl.Instance.playSE("s_KeyDrop", false);
		gameOverlap.SetActive (false);
	}

	/// <summary>
	/// Works as a toggle. When closed, a tap opens the shelf chosen by id (0 up, 1 mid, 2 down).
	/// When open, any tap closes every shelf view.
	/// </summary>
	public void OnTapShelfs(int id) {
		SoundControl.Instance.playSE ("s_open", false);
		if (!isShelfOpened) {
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
				// The shelf view is reactivated on each opening, so the drink is shown only if it
				// has not been picked up yet. The book below follows the same rule.
				if (hasDrink)
					obj_drink.SetActive (false);
				else
					obj_drink.SetActive (true);
			} else if (id == 2) {
				obj_open_shelf_up.SetActive (false);
				obj_open_shelf_mid.SetActive (false);
				obj_open_shelf_down.SetActive (true);
				if (hasBook)
					obj_book.SetActive (false);
				else
					obj_book.SetActive (true);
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
	/// Closes the open shelf the same way as the second branch of OnTapShelfs, so either tap target
	/// resets isShelfOpened.
	/// </summary>
	public void OnTapOpenedShelf() {
		SoundControl.Instance.playSE ("s_open", false);
		isShelfOpened = false;
		obj_open_shelf_up.SetActive (false);
		obj_open_shelf_mid.SetActive (false);
		obj_open_shelf_down.SetActive (false);
		obj_shelf_root.SetActive (false);
	}

	public void OnKeyUse() {
		SoundControl.Instance.playSE("s_door_open", false);
		object_door.GetComponent<Image>().sprite = image_door_open;
		deleteItem ("item/key");
		isKeyDropToDoor = true;
    }

    /// <summary>
    /// Before the key is used this only plays a refusal sound. Afterwards it starts the clear for
    /// the current stage number.
    /// </summary>
    public void onTapLockedDoor() {
    	if (!isKeyDropToDoor)
			SoundControl.Instance.playSE("s_dont_open", false);
		else
			StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
	}

	/// <summary>
	/// Picks the action from the dragged item's tag and the name of the object it was dropped on.
	/// Contains lets all three cushion tags reach OnUseZabuton. Other pairs are ignored.
	/// </summary>
	public void ItemUseAction(string self, string target, string tag, string targetTag){
		if (tag=="item/key" && target=="Image_door") 
			OnKeyUse();
		else if (tag=="item/banana" && target=="obj_hira") 
			OnUseBanana();
		else if (tag=="item/book" && target=="obj_yanky") 
			OnUseBook();
		else if(tag.Contains("item/zabuton") && target=="obj_boss")
			OnUseZabuton(tag);

	}

	/// <summary>
	/// Stores the popup's item and redraws the slots. For the drink, the overlay stays on and
	/// control passes to drinkManager.OnGetDrink.
	/// </summary>
	public void onTapItemGetOk() {
		SoundControl.Instance.playSE("s_OK", false);
		itemManager.hideItemPop();
		addItem (itemManager.tappedItem);
		itemManager.ResetAllItemPos ();
		if(itemManager.tappedItem == "item/drink"){
			drinkManager.OnGetDrink();
		}else{
			gameOverlap.SetActive (false);
		}
	}

	/// <summary>
	/// Maps list index 0–4 to item1–item5. Empty "ITEM_NONE" slots are hidden. The three cushions
	/// share a sprite but keep distinct tags, so deleteItem can remove one specific cushion.
	/// </summary>
	void ResetItemList() {
		GameObject obj = itemManager.item1;
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (i == 0)
				obj = itemManager.item1;
			if (i == 1)
				obj = itemManager.item2;
			if (i == 2)
				obj = itemManager.item3;
			if (i == 3)
				obj = itemManager.item4;
			if (i == 4)
				obj = itemManager.item5;
			
			if (obj.activeSelf && itemManager.itemList [i] == "ITEM_NONE") {
				obj.SetActive (false);
			} else if (itemManager.itemList [i] == "item/drink") {
				obj.GetComponent<Image> ().sprite = itemImgDrink;
				obj.tag = "item/drink";
				obj.SetActive (true);
			} else if (itemManager.itemList [i] == "item/book") {
				obj.GetComponent<Image> ().sprite = itemImgBook;
				obj.tag = "item/book";
				obj.SetActive (true);
			} else if (itemManager.itemList [i] == "item/key") {
				obj.GetComponent<Image> ().sprite = itemImgKey;
				obj.tag = "item/key";
				obj.SetActive (true);
			} else if (itemManager.itemList [i] == "item/banana") {
				obj.GetComponent<Image> ().sprite = itemImgBanana;
				obj.tag = "item/banana";
				obj.SetActive (true);
			} else if (itemManager.itemList [i] == "item/zabuton1") {
				obj.GetComponent<Image> ().sprite = itemImgZabuton;
				obj.tag = "item/zabuton1";
				obj.SetActive (true);
			} else if (itemManager.itemList [i] == "item/zabuton2") {
				obj.GetComponent<Image> ().sprite = itemImgZabuton;
				obj.tag = "item/zabuton2";
				obj.SetActive (true);
			} else if (itemManager.itemList [i] == "item/zabuton3") {
				obj.GetComponent<Image> ().sprite = itemImgZabuton;
				obj.tag = "item/zabuton3";
				obj.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Reuses the first "ITEM_NONE" slot before appending. For example, with ["item/key",
	/// "ITEM_NONE"], adding the banana fills index 1 instead of growing the list.
	/// </summary>
	void addItem(string item) {
		bool isInsertToEmpty = false;
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (itemManager.itemList [i] != null && itemManager.itemList [i] == "ITEM_NONE") {
				itemManager.itemList [i] = item;
				isInsertToEmpty = true;
				break;
			}
		}
		if (!isInsertToEmpty)
			itemManager.itemList.Add (item);
		
		ResetItemList ();
	}
	void deleteItemOnce(string item) {
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (item == itemManager.itemList [i]) {
				itemManager.itemList [i] = "ITEM_NONE";
				break;
			}
		}
		ResetItemList ();
	}
	/// <summary>
	/// Every slot holding the item becomes "ITEM_NONE" rather than being removed, so the other
	/// items keep their positions.
	/// </summary>
	void deleteItem(string item) {
		for (int i = 0; i < itemManager.itemList.Count; i++) {
			if (item == itemManager.itemList [i]) {
				itemManager.itemList [i] = "ITEM_NONE";
			}
		}
		ResetItemList ();
	}

}
