/*
 * Runs a stage built around a lamp puzzle. Each tap on one of three lamps cycles its sprite, and
 * one press of the big button opens the locker, showing the key if the lamps match and otherwise
 * the boss and a game over. The key is collected through itemManager's popup, stored in
 * itemManager.itemList by addItem, and dropped on the door through ItemUseAction. After that,
 * tapping the door clears the stage.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stage28Action : MonoBehaviour
{
	[SerializeField] GameObject object_door;
	[SerializeField] GameObject obj_boss;
	[SerializeField] GameObject obj_key;
	[SerializeField] GameObject obj_locker2;
	[SerializeField] GameObject[] obj_lamps;

    [SerializeField] Sprite image_door_open;
    [SerializeField] Sprite image_wide_locker_open;
    [SerializeField] Sprite image_wide_locker_close;
	[SerializeField] Sprite[] image_lamps;
	/// <summary>
	/// Tap counts per lamp. Only each count modulo 3 matters, both for the sprite and for the
	/// solution check.
	/// </summary>
	int lamp1Count = 0;
	int lamp2Count = 0;
	int lamp3Count = 0;

	[SerializeField] Sprite itemImgKey;
	bool isKeyDropToDoor = false;

	/// <summary>
	/// Set after the first button press, so the locker can be opened only once, whatever the
	/// outcome.
	/// </summary>
	bool isLocker2Opened;
	bool hasKey;

    bool canTapDoor = false;
    bool isDoorOpened = false;

	[SerializeField] GameObject gameOverlap;

	[SerializeField] ItemManager itemManager;

	[SerializeField] GameObject clearManager;
	[SerializeField] GameObject gameOverManager;

	[SerializeField] SnapScrollRect snapScroll;

	// Use this for initialization
	public void Awake() {
		if (SingletonMonoBehaviour<StageManager>.Instance == null) {
			GameObject go = new GameObject ("StageManager");
			go.AddComponent<StageManager> ();
		}
	}

	void OnDisable()
	{
	}

	void OnEnable()
	{
		// Registers ItemUseAction with the tagged ActionManager so that dropping items on scene
		// objects reaches this stage.
		GameObject manager = GameObject.FindGameObjectWithTag("Manager");
		if (manager != null)
		{            
			manager.GetComponent<ActionManager>().AddAction(ItemUseAction);
		}
	}

	/// <summary>
	/// Each tap advances that lamp's count and shows image_lamps[count % 3], so image_lamps needs
	/// at least three sprites. Ids other than 0–2 only play the sound.
	/// </summary>
	public void OnTapLamp(int id) {
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE("s_patlamp", false);
		if (id == 0) {
			++lamp1Count;
			obj_lamps [id].GetComponent<Image>().sprite = image_lamps[lamp1Count % 3];
		} else if (id == 1) {
			++lamp2Count;
			obj_lamps [id].GetComponent<Image>().sprite = image_lamps[lamp2Count % 3];
		} else if (id == 2) {
			++lamp3Count;
			obj_lamps [id].GetComponent<Image>().sprite = image_lamps[lamp3Count % 3];
		}
		gameOverlap.SetActive (false);
	}

	public void OnTapButton() {
		if (isLocker2Opened)
			return;
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE("s_BigButton", false);
		obj_locker2.GetComponent<Image>().sprite = image_wide_locker_open;
		// The solution is lamp states 0, 1, 2. For example, tapping lamp 1 three times (3 % 3 =
		// 0), lamp 2 once and lamp 3 twice reveals the key. Any other combination starts the game
		// over.
		if (lamp1Count % 3 == 0 && lamp2Count % 3 == 1 && lamp3Count % 3 == 2) {
			obj_key.SetActive (true);
		} else {
			obj_boss.SetActive (true);
			StartCoroutine(SoundControl.Instance.playDelayedSE("s_booo", 0.2f));
			StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1.0f));
		}
		isLocker2Opened = true;
		gameOverlap.SetActive (false);
	}

	public void OnTapKey() {
		gameOverlap.SetActive (true);
		SoundControl.Instance.playSE("s_get", false);
		obj_key.SetActive (false);
		itemManager.OnTappedItem ("item/key");
		itemManager.getItemPopup ("m05_key_pop");
	}


	/// <summary>
	/// Dropping the key opens the door sprite and removes the key. The clear itself waits for a tap
	/// in onTapLockedDoor.
	/// </summary>
	public void OnKeyUse() {
		SoundControl.Instance.playSE("s_door_open", false);
		object_door.GetComponent<Image>().sprite = image_door_open;
		deleteItem ("item/key");
		isKeyDropToDoor = true;
    }

    /// <summary>
    /// Before the key is used this plays a refusal sound. Afterwards it starts the clear for the
    /// current stage number.
    /// </summary>
    public void onTapLockedDoor() {
    	if (!isKeyDropToDoor)
			SoundControl.Instance.playSE("s_dont_open", false);
		else
			StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
	}

	/// <summary>
	/// Only the key dropped on "Image_door" is handled. Every other item and target pair is
	/// ignored.
	/// </summary>
	public void ItemUseAction(string self, string target, string tag, string targetTag){
		if (tag=="item/key" && target=="Image_door") 
			OnKeyUse();

	}

    /// <summary>
    /// Works only while canTapDoor is true. The first tap opens the door, and the next starts a
    /// clear with 9 as the first argument.
    /// </summary>
    public void onTapDoor() {
		if (!canTapDoor)
			return;
    	if (!isDoorOpened) {
			SoundControl.Instance.playSE("s_door_open", false);
			object_door.GetComponent<Image>().sprite = image_door_open;
			isDoorOpened = true;
        } else {
			StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(9, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
        }
    }

	public void onTapItemGetOk() {
		SoundControl.Instance.playSE("s_OK", false);
		itemManager.hideItemPop();
		addItem (itemManager.tappedItem);
		itemManager.ResetAllItemPos ();
		gameOverlap.SetActive (false);
	}

	/// <summary>
	/// Redraws slots item1–item5 from the list. Only the key has a sprite here, and empty
	/// "ITEM_NONE" slots are hidden.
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
			} else if (itemManager.itemList [i] == "item/key") {
				obj.GetComponent<Image> ().sprite = itemImgKey;
				obj.tag = "item/key";
				obj.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Fills the first "ITEM_NONE" slot if there is one, otherwise appends, then redraws the slots.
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
	/// <summary>
	/// Marks every matching slot as "ITEM_NONE" instead of removing it, keeping the slot positions
	/// stable.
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
