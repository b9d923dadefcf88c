/*
 * Runs a puzzle room built from tap handlers and item drops. Tapping a pickup hides it and shows a
 * popup through ItemManager, and onTapItemGetOk then adds the item to itemList and redraws the
 * five inventory slots. Item drops reach ItemUseAction once OnEnable registers it with
 * ActionManager. The remocon on the fan and the hera on the tennin, in either order, start the
 * smoke animation, which makes the key collectable. The key on the door sets isKeyDropToDoor,
 * after which tapping the door clears the stage. Tapping a boss, the tsubone, or the key too early
 * ends the game, and gameOverlap is shown while popups and animations run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage4Action : MonoBehaviour
{

	//ドアの画像
	[SerializeField] GameObject object_door;
	[SerializeField] GameObject obj_boss;
	[SerializeField] GameObject obj_boss7;
	[SerializeField] GameObject obj_key;
	[SerializeField] GameObject obj_open_shelf_up;
	[SerializeField] GameObject obj_open_shelf_mid;
	[SerializeField] GameObject obj_open_shelf_down;
	[SerializeField] GameObject obj_shelf_root;
	[SerializeField] GameObject obj_remocon;
	[SerializeField] GameObject obj_hera;
	[SerializeField] GameObject obj_food;
	[SerializeField] GameObject obj_tennin;
	[SerializeField] GameObject obj_fan;
	[SerializeField] GameObject obj_afterAnim1;
	[SerializeField] GameObject obj_afterAnim2;

	[SerializeField] GameObject obj_hira;
	[SerializeField] GameObject obj_boss8;
	[SerializeField] GameObject obj_tsubone;
	[SerializeField] Sprite img_boss2;
	//ドアを開けた状態の画像
	[SerializeField] Sprite image_door_open;
	[SerializeField] Sprite image_Tennin2;
	[SerializeField] Sprite img_fan1;
	[SerializeField] Sprite img_fan2;
	[SerializeField] Sprite itemImgKey;
	[SerializeField] Sprite itemImgRemocon;
	[SerializeField] Sprite itemImgHera;
	[SerializeField] Sprite img_tsubone2;
	[SerializeField] Sprite img_boss4;
	[SerializeField] GameObject obj_smoke;
	[SerializeField] GameObject a_smoke1;
	[SerializeField] GameObject a_smoke2;
	[SerializeField] GameObject a_smoke3;

	//扉が鍵で開けられたかどうか
	[System.NonSerialized]
	private bool isKeyDropToDoor;
	/// <summary>
	/// Set only when startAnim1 finishes. It decides whether onTapKey picks the key up or ends the
	/// game, and it stops CheckAnim from starting the smoke again.
	/// </summary>
	[System.NonSerialized]
	private bool isAnim1Played;

	[System.NonSerialized]
	private bool isShelfOpened;
	[System.NonSerialized]
	private bool hasKey;
	[System.NonSerialized]
	private bool hasRemocon;
	[System.NonSerialized]
	private bool hasHera;

	[System.NonSerialized]
	private bool isRemoconUsed;
	[System.NonSerialized]
	private bool isHeraUsed;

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
	/// If no object is tagged Manager, nothing is registered and no item drop reaches
	/// ItemUseAction.
	/// </summary>
	void OnEnable()
	{
		var gameObj = GameObject.FindGameObjectWithTag("Manager");
		if (gameObj != null)
		{
			gameObj.GetComponent<ActionManager>().AddAction(ItemUseAction);
		}
	}


	/// <summary>
	/// A losing tap: stops any running sound, swaps the tsubone sprite and resizes the Image to
	/// that sprite's native size, then starts GameOverManager.doGameOver with 2 and 1f.
	/// </summary>
	public void OnTapTsubone()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.StopSE();
		SoundControl.Instance.playSE("s_ex");
		obj_tsubone.GetComponent<Image>().sprite = img_tsubone2;
		obj_tsubone.GetComponent<Image>().SetNativeSize();
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2, 1f));
	}

	public void OnTapBoss8()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.StopSE();
		SoundControl.Instance.playSE("s_ex");
		obj_boss8.GetComponent<Image>().sprite = img_boss4;
		obj_boss8.GetComponent<Image>().SetNativeSize();
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
	}

	public void OnTapBoss()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.StopSE();
		SoundControl.Instance.playSE("s_ex");
		obj_boss.GetComponent<Image>().sprite = img_boss2;
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
	}

	/// <summary>
	/// The item enters itemList only when the player confirms the popup: OnTappedItem records it,
	/// and onTapItemGetOk later reads it back from itemManager.tappedItem.
	/// </summary>
	public void OnTapHera()
	{
		gameOverlap.SetActive(true);
		obj_hera.SetActive(false);
		SoundControl.Instance.playSE("s_get");
		hasHera = true;
		itemManager.OnTappedItem("item/hera");
		itemManager.getItemPopup("m19_hera_pop");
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

	//鍵を取る
	public void onTapKey()
	{
		// Before the smoke animation finishes, touching the key swaps obj_boss for obj_boss7 and
		// ends the game instead of giving the key.
		gameOverlap.SetActive(true);
		if (isAnim1Played)
		{
			SoundControl.Instance.playSE("s_get");
			obj_key.SetActive(false);
			hasKey = true;

			itemManager.OnTappedItem("item/key");
			itemManager.getItemPopup("m05_key_pop");
		}
		else
		{
			SoundControl.Instance.playSE("s_ex");
			obj_boss.SetActive(false);
			obj_boss7.SetActive(true);
			StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
		}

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
		// Closes the shelf whatever its state, leaving isShelfOpened false so the next OnTapShelfs
		// call opens a drawer.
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
		// Takes the key out of the inventory and sets the flag that lets onTapDoor clear the
		// stage.
		SoundControl.Instance.playSE("s_door_open");
		object_door.GetComponent<Image>().sprite = image_door_open;
		deleteItem("item/key");

		isKeyDropToDoor = true;
	}


	//Remoconを使う
	public void OnRemoconUse()
	{
		// Toggles the fan: the first use starts "s_fan" with playSE's second argument true and
		// shows img_fan2, the next stops sound effects and shows img_fan1. After the toggle it
		// runs CheckAnim, so the fan counts toward the smoke only while it is on.
		if (!isRemoconUsed)
		{
			SoundControl.Instance.playSE("s_fan", true);
			obj_fan.GetComponent<Image>().sprite = img_fan2;
		}
		else
		{
			SoundControl.Instance.StopSE();
			obj_fan.GetComponent<Image>().sprite = img_fan1;
		}

		isRemoconUsed = !isRemoconUsed;
		CheckAnim();
	}

	//heraを使う
	public void OnHeraUse()
	{
		// Uses up the hera on the tennin, changes its sprite, shows the food, and then checks
		// whether the smoke animation can start.
		SoundControl.Instance.playSE("s_set");
		obj_tennin.GetComponent<Image>().sprite = image_Tennin2;
		obj_food.SetActive(true);
		deleteItem("item/hera");
		isHeraUsed = true;
		CheckAnim();
	}

	private void CheckAnim()
	{
		// Needs both the fan running and the hera used, in either order; the check runs after each
		// one, and the smoke plays only once.
		if (isRemoconUsed && isHeraUsed && !isAnim1Played)
		{
			StartCoroutine(startAnim1());
		}
	}

	/// <summary>
	/// Shows three smoke frames for one second each, then the first frame again for 0.2 s, about
	/// 3.2 s in total. It then shows the after-animation objects and hides hira and the boss.
	/// isAnim1Played is set only at the end, so until then onTapKey still takes the game-over path.
	/// </summary>
	private IEnumerator startAnim1()
	{
		gameOverlap.SetActive(true);
		obj_smoke.SetActive(false);
		a_smoke1.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		a_smoke1.SetActive(false);
		a_smoke2.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		a_smoke2.SetActive(false);
		a_smoke3.SetActive(true);
		yield return new WaitForSeconds(1.0f);
		a_smoke3.SetActive(false);
		a_smoke1.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		obj_afterAnim1.SetActive(true);
		obj_afterAnim2.SetActive(true);
		obj_hira.SetActive(false);
		obj_boss.SetActive(false);
		isAnim1Played = true;
		gameOverlap.SetActive(false);

	}

	public void onTapDoor()
	{
		// Until the key has been used on the door, a tap only plays the locked sound.
		if (!isKeyDropToDoor)
		{
			SoundControl.Instance.playSE("s_dont_open");
			return;
		}

		StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(2, StageManager.Instance.StageNumber));

	}


	/// <summary>
	/// Chooses the action from the dropped item's tag and the target's name. Any other pairing,
	/// such as the key dropped on the fan, does nothing.
	/// </summary>
	public void ItemUseAction(String self, String target, String tag, String targetTag)
	{
		if (tag == "item/key" && target == "Image_door")
		{
			OnKeyUse();
		}
		else if (tag == "item/hera" && target == "obj_tennin")
		{
			OnHeraUse();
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
		// addItem reads itemManager.tappedItem, so this must follow a pickup handler's
		// OnTappedItem call.
		addItem(itemManager.tappedItem);
		itemManager.ResetAllItemPos();
		gameOverlap.SetActive(false);
	}

	/// <summary>
	/// Redraws each slot from itemList. Index 0 to 4 picks item1 to item5, and a later index keeps
	/// item5. "ITEM_NONE" hides a slot that is showing. A known item sets the sprite and the slot's
	/// tag, and that tag is what ItemUseAction later matches. Example: ["item/key", "ITEM_NONE"]
	/// shows the key in item1 and hides item2.
	/// </summary>
	private void ResetItemList()
	{
		GameObject obj = itemManager.item1;

		for (int i = 0; i < itemManager.itemList.Count; i++)
		{

			if(i == 0)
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



			if (obj.activeSelf == true && itemManager.itemList[i] == "ITEM_NONE")
			{
				obj.SetActive(false);
			}
			else if (itemManager.itemList[i] == "item/key")
			{
				obj.GetComponent<Image>().sprite = itemImgKey;
				obj.tag = "item/key";
				obj.SetActive(true);
			}
			else if (itemManager.itemList[i] == "item/remocon")
			{
				obj.GetComponent<Image>().sprite = itemImgRemocon;
				obj.tag = "item/remocon";
				obj.SetActive(true);
			}
			else if (itemManager.itemList[i] == "item/hera")
			{
				obj.GetComponent<Image>().sprite = itemImgHera;
				obj.tag = "item/hera";
				obj.SetActive(true);
			}

		}
	}

	/// <summary>
	/// Reuses the first "ITEM_NONE" hole before appending. Example: with ["item/key", "ITEM_NONE"],
	/// adding "item/hera" fills index 1 and the list stays at two entries.
	/// </summary>
	private void addItem(string item)
	{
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

		if (!isAdded)
		{
			itemManager.itemList.Add(item);
		}

		ResetItemList();
	}

	/// <summary>
	/// Replaces every matching entry with "ITEM_NONE" rather than removing it, so the other items
	/// keep their indexes and slots.
	/// </summary>
	private void deleteItem(string item)
	{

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
