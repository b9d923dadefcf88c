/*
 * Runs a room whose exit depends on a fan. Tapping the remocon or drink shows a pickup popup
 * through ItemManager, and onTapItemGetOk adds the item to itemList. For the drink, it also calls
 * DrinkManager.OnGetDrink. Dropping the remocon on the fan, routed through ItemUseAction once
 * OnEnable registers it with ActionManager, toggles the fan and swaps obj_boss3 for obj_boss9.
 * While the fan is on, the first door tap opens the door and the second clears the stage. Tapping
 * obj_boss3 ends the game.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class Stage5Action : MonoBehaviour
{

	//ドアの画像
	[SerializeField] GameObject object_door;
	[SerializeField] GameObject obj_boss3;
	[SerializeField] GameObject obj_boss4;
	[SerializeField] GameObject obj_boss9;
	[SerializeField] GameObject obj_boss_zura;
	[SerializeField] GameObject obj_open_shelf_up;
	[SerializeField] GameObject obj_open_shelf_mid;
	[SerializeField] GameObject obj_open_shelf_down;
	[SerializeField] GameObject obj_shelf_root;

	[SerializeField] GameObject obj_remocon;
	[SerializeField] GameObject obj_drink;
	[SerializeField] GameObject obj_fan;

	//ドアを開けた状態の画像
	[SerializeField] Sprite image_door_open;
	[SerializeField] Sprite img_fan1;
	[SerializeField] Sprite img_fan2;

	[SerializeField] Sprite itemImgDrink;
	[SerializeField] Sprite itemImgRemocon;

	//扉が鍵で開けられたかどうか
	[System.NonSerialized]
	private bool isKeyDropToDoor;

	[System.NonSerialized]
	private bool isShelfOpened;
	[System.NonSerialized]
	private bool hasRemocon;
	[System.NonSerialized]
	private bool hasDrink;

	[System.NonSerialized]
	private bool isRemoconUsed;
	[System.NonSerialized]
	private bool isFanUsed;


	//Doorタップ可能かどうか
	private bool canTapDoor;

	//扉が空いたかどうか（次ステージに行けるかどうか）
	private bool isDoorOpened;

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
	private DrinkManager drinkManager;

	/// <summary>
	/// When StageManager.Instance is null, adds a new StageManager object; onTapDoor later reads
	/// StageManager.Instance.StageNumber.
	/// </summary>
	public void Awake()
	{
		if (StageManager.Instance == null)
		{
			GameObject gameObj = new GameObject("StageManager");
			gameObj.AddComponent<StageManager>();
		}
	}

	void OnDisable()
	{
	}

	/// <summary>
	/// Besides registering the drop handler, hides the drink panel each time this component is
	/// enabled.
	/// </summary>
	void OnEnable()
	{
		var gameObj = GameObject.FindGameObjectWithTag("Manager");
		if (gameObj != null)
		{
			gameObj.GetComponent<ActionManager>().AddAction(ItemUseAction);
		}
		drinkManager.HidePanel();
	}

	/// <summary>
	/// A losing tap: stops sounds, replaces obj_boss3 with obj_boss4 and starts
	/// GameOverManager.doGameOver with 1 and 1f.
	/// </summary>
	public void OnTapBoss3()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.StopSE();
		SoundControl.Instance.playSE("s_ex");
		obj_boss3.SetActive(false);
		obj_boss4.SetActive(true);
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
	}


	/// <summary>
	/// The drink is added to itemList only when the popup is confirmed in onTapItemGetOk.
	/// </summary>
	public void OnTapDrink()
	{
		gameOverlap.SetActive(true);
		obj_drink.SetActive(false);
		SoundControl.Instance.playSE("s_get");
		hasDrink = true;
		itemManager.OnTappedItem("item/drink");
		itemManager.getItemPopup("m15_drink_pop");
	}

	public void OnTapRemoCon()
	{
		gameOverlap.SetActive(true);
		obj_remocon.SetActive(false);
		SoundControl.Instance.playSE("s_get");
		hasRemocon = true;
		itemManager.OnTappedItem("item/remocon");
		itemManager.getItemPopup("m20_remocon_pop");
	}

	//棚を開ける
	public void OnTapShelfs(int id)
	{
		SoundControl.Instance.playSE("s_open");
		if (!isShelfOpened)
		{
			isShelfOpened = true;
			obj_shelf_root.SetActive(true);
			if (id == 0)
			{
				obj_open_shelf_up.SetActive(true);
				obj_open_shelf_mid.SetActive(false);
				obj_open_shelf_down.SetActive(false);
			}
			else if (id == 1)
			{
				obj_open_shelf_up.SetActive(false);
				obj_open_shelf_mid.SetActive(true);
				obj_open_shelf_down.SetActive(false);
			}
			else if (id == 2)
			{
				obj_open_shelf_up.SetActive(false);
				obj_open_shelf_mid.SetActive(false);
				obj_open_shelf_down.SetActive(true);
			}
		}
		else
		{
			isShelfOpened = false;
			obj_open_shelf_up.SetActive(false);
			obj_open_shelf_mid.SetActive(false);
			obj_open_shelf_down.SetActive(false);

			obj_shelf_root.SetActive(false);
		}
	}

	//棚戻す
	public void OnTapOpenedShelf()
	{
		SoundControl.Instance.playSE("s_open");
		isShelfOpened = false;
		obj_open_shelf_up.SetActive(false);
		obj_open_shelf_mid.SetActive(false);
		obj_open_shelf_down.SetActive(false);

		obj_shelf_root.SetActive(false);
	}

	//Keyを使う
	public void OnKeyUse()
	{
	}


	//Remoconを使う
	public void OnRemoconUse()
	{
		// The fan state also picks which boss is shown: obj_boss9 while the fan runs, obj_boss3
		// while it is off. The big-fan sound starts with playSE's second argument true, and StopSE
		// ends it.
		if (!isRemoconUsed)
		{
			SoundControl.Instance.playSE("s_bigfan", true);
			obj_fan.GetComponent<Image>().sprite = img_fan2;
			obj_boss3.SetActive(false);
			obj_boss9.SetActive(true);

		}
		else
		{
			SoundControl.Instance.StopSE();
			obj_fan.GetComponent<Image>().sprite = img_fan1;
			obj_boss9.SetActive(false);
			obj_boss3.SetActive(true);
		}
		isRemoconUsed = !isRemoconUsed;
	}

	public void onTapDoor()
	{
		// With the fan off, a door tap does nothing, even after the door has been opened.
		if (!isRemoconUsed)
		{

			return;
		}
		//未開放の時
		if (!isDoorOpened)
		{
			SoundControl.Instance.playSE("s_door_open");
			object_door.GetComponent<Image>().sprite = image_door_open;
			isDoorOpened = true;
		}
		else
		{
			// The second tap with the fan running stops the fan sound before the clear coroutine
			// starts.
			SoundControl.Instance.StopSE();
			StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, StageManager.Instance.StageNumber));
		}
	}


	/// <summary>
	/// Only the remocon dropped on obj_fan changes the room. Other tag and target pairs fall
	/// through or reach empty branches.
	/// </summary>
	public void ItemUseAction(String self, String target, String tag, String targetTag)
	{
		if (tag == "item/key" && target == "Image_door")
		{
			OnKeyUse();
		}
		else if (tag == "item/hera" && target == "obj_tennin")
		{
		}
		else if (tag == "item/remocon" && target == "obj_fan")
		{
			OnRemoconUse();
		}
	}


	public void onTapItemGetOk()
	{
		SoundControl.Instance.playSE("s_OK");
		itemManager.hideItemPop();
		addItem(itemManager.tappedItem);

		itemManager.ResetAllItemPos();
		gameOverlap.SetActive(false);
		// itemManager.tappedItem still holds the confirmed pickup after addItem, so a drink pickup
		// also notifies DrinkManager.
		if (itemManager.tappedItem == "item/drink")
		{
			drinkManager.OnGetDrink();
		}
	}

	/// <summary>
	/// Indexes 0 to 4 map to item1 to item5, and later
	/// indexes reuse the item5 slot.
	/// </summary>
	private void ResetItemList()
	{
		GameObject obj = itemManager.item1;

		for (int i = 0; i < itemManager.itemList.Count; i++)
		{
			if (i == 0)
			{
				obj = itemManager.item1;
			}
			if (i == 1)
			{
				obj = itemManager.item2;
			}
			if (i == 2)
			{
				obj = itemManager.item3;
			}
			if (i == 3)
			{
				obj = itemManager.item4;
			}
			if (i == 4)
			{
				obj = itemManager.item5;
			}



			// A slot is hidden only when it is showing and its entry is "ITEM_NONE". Unknown item
			// strings leave the slot as it was.
			if (obj.activeSelf == true && itemManager.itemList[i] == "ITEM_NONE")
			{
				obj.SetActive(false);
			}
			else if (itemManager.itemList[i] == "item/drink")
			{
				obj.GetComponent<Image>().sprite = itemImgDrink;
				obj.tag = "item/drink";
				obj.SetActive(true);
			}
			else if (itemManager.itemList[i] == "item/remocon")
			{
				obj.GetComponent<Image>().sprite = itemImgRemocon;
				obj.tag = "item/remocon";
				obj.SetActive(true);
			}

		}
	}

	private void addItem(string item)
	{
		bool isAdded = false;
		// Fills the first "ITEM_NONE" hole, or appends when there is none, then redraws the slots.
		for (int i = 0; i < itemManager.itemList.Count; i++)
		{
			if (itemManager.itemList[i] != null && itemManager.itemList[i] == "ITEM_NONE")
			{
				itemManager.itemList[i] = item;
				isAdded = true;
				break;
			}
		}

		if (!isAdded)
		{
			itemManager.itemList.Add(item);
		}

		ResetItemList();
	}

	private void deleteItem(string item)
	{

		// Marks every entry equal to item as "ITEM_NONE" instead of removing it, so slot indexes
		// stay aligned.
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
