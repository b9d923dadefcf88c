/*
 * Runs one stage's tap-and-drop puzzle. Taps on scene objects open or close a locker and two
 * boxes, pick up rocket parts and a space suit, or start a game-over sequence through
 * GameOverManager. A pickup only records the item and opens ItemManager's popup; onTapItemGetOk
 * then stores it in itemManager.itemList, and once parts 2 to 5 have been taken it swaps them for
 * rocket1. Item drops arrive through ActionManager at ItemUseAction, which dispatches on item tag
 * and target name. addItem and deleteItem edit itemList and always finish with ResetItemList,
 * which redraws the five slot objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage30Action : MonoBehaviour
{
	// ref
	[SerializeField] private GameObject object_door;
	[SerializeField] private GameObject obj_locker1;
	/// <summary>
	/// obj_rocket1 appears on the stage when the assembled rocket is placed and is hidden when the
	/// launch animation starts; obj_rocket3, 4 and 5 sit inside the locker, box 1 and box 3 and are
	/// shown only while those are open.
	/// </summary>
	[SerializeField] private GameObject obj_rocket1;
	[SerializeField] private GameObject obj_rocket2;
	[SerializeField] private GameObject obj_rocket3;
	[SerializeField] private GameObject obj_rocket4;
	[SerializeField] private GameObject obj_rocket5;
	[SerializeField] private GameObject obj_window;
	[SerializeField] private GameObject obj_spacesuit;
	[SerializeField] private GameObject obj_box1;
	[SerializeField] private GameObject obj_box2;
	[SerializeField] private GameObject obj_box3;
	[SerializeField] private GameObject obj_box1_open;
	[SerializeField] private GameObject obj_box2_open;
	[SerializeField] private GameObject obj_box3_open;
	[SerializeField] private GameObject obj_otubone;
	/// <summary>
	/// Moved to obj_box2_boss_target's local y by OnTapBox2 before the game over starts.
	/// </summary>
	[SerializeField] private GameObject obj_box2_boss;
	[SerializeField] private GameObject obj_box2_boss_target;
	[SerializeField] private GameObject obj_anim18;
	[SerializeField] private Sprite image_door_open;
	[SerializeField] private Sprite image_locker_open;
	[SerializeField] private Sprite image_locker_close;
	[SerializeField] private Sprite image_window5;
	[SerializeField] private Sprite itemImgSpaceSuit;
	[SerializeField] private Sprite itemImgRocket1;
	[SerializeField] private Sprite itemImgRocket2;
	[SerializeField] private Sprite itemImgRocket3;
	[SerializeField] private Sprite itemImgRocket4;
	[SerializeField] private Sprite itemImgRocket5;
	// data
	private bool isLocker1Opened = false;
	private bool isBox1Opened = false;
	private bool isBox2Opened = false;
	private bool isBox3Opened = false;
	/// <summary>
	/// Set by OnKeyUse; onTapLockedDoor clears the stage only once it is true.
	/// </summary>
	private bool isKeyDropToDoor = false;
	/// <summary>
	/// Set when parts 2 to 5 are combined, so the combination in onTapItemGetOk happens once.
	/// </summary>
	private bool hasRocket1 = false;
	private bool hasRocket2 = false;
	private bool hasRocket3 = false;
	private bool hasRocket4 = false;
	private bool hasRocket5 = false;
	private bool canTapDoor = false;
	private bool isDoorOpened = false;

	/// <summary>
	/// Switched on at the start of most actions; only OnUseRocket and onTapItemGetOk switch it off
	/// again.
	/// </summary>
	[SerializeField] private GameObject gameOverlap;
	[SerializeField] private ItemManager itemManager;
	[SerializeField] private GameObject clearManager;
	[SerializeField] private GameObject gameOverManager;
	[SerializeField] private SnapScrollRect snapScroll;

	public void Awake()
	{
		// Creates a StageManager when none exists, since onTapLockedDoor and doAnim18 read
		// StageNumber from its instance.
		if (SingletonMonoBehaviour<StageManager>.Instance == null)
		{
			GameObject stageManager = new GameObject("StageManager");
			stageManager.AddComponent<StageManager>();
		}
	}
	private void OnDisable()
	{
	}
	private void OnEnable()
	{
		// Registers ItemUseAction with the ActionManager on the object tagged "Manager"; without
		// that object, item drops never reach this class.
		GameObject Manager = GameObject.FindGameObjectWithTag("Manager");
		if (Manager != null)
			Manager.GetComponent<ActionManager>().AddAction(new ActionManager.ItemDropAction(ItemUseAction));
	}
	/// <summary>
	/// Opening this door is a losing choice: obj_otubone is shown and the game-over coroutine
	/// starts while gameOverlap stays on.
	/// </summary>
	public void OnTapDoor()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_door_open");
		object_door.GetComponent<Image>().sprite = image_door_open;
		obj_otubone.SetActive(true);
		StartCoroutine(SoundControl.Instance.playDelayedSE("s_ex", 0.2f));
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2, 1));
	}
	/// <summary>
	/// Toggles locker 1. Opening shows rocket part 3 only if it has not been taken; closing always
	/// hides it, so an untaken part vanishes with the closed door and returns on reopening.
	/// </summary>
	public void OnTapLocker()
	{
		SoundControl.Instance.playSE("s_locker");
		if (!isLocker1Opened)
		{
			obj_locker1.GetComponent<Image>().sprite = image_locker_open;
			isLocker1Opened = true;
			if (!hasRocket3)
				obj_rocket3.SetActive(true);
		}
		else
		{
			obj_locker1.GetComponent<Image>().sprite = image_locker_close;
			isLocker1Opened = false;
			obj_rocket3.SetActive(false);
		}
	}
	/// <summary>
	/// Another losing choice; gameOverlap is left on and the game over runs with different
	/// arguments from the door's.
	/// </summary>
	public void OnTapWindow()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_open");
		obj_window.GetComponent<Image>().sprite = image_window5;
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(15, 1));
	}
	/// <summary>
	/// Hiding the object prevents a second pickup. The item enters the inventory only when the
	/// popup is confirmed in onTapItemGetOk.
	/// </summary>
	public void OnTapSpaceSuit()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_get");
		obj_spacesuit.SetActive(false);

		itemManager.OnTappedItem("item/spacesuit");
		itemManager.getItemPopup("m196_spacesuit_pop");
	}
	/// <summary>
	/// hasRocket2 is set at tap time, before the popup is confirmed, and onTapItemGetOk's
	/// combination check relies on these flags rather than on itemList.
	/// </summary>
	public void OnTapRocket2()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_get");
		obj_rocket2.SetActive(false);
		hasRocket2 = true;

		itemManager.OnTappedItem("item/rocket2");
		itemManager.getItemPopup("m192_rocket2_pop");
	}
	public void OnTapRocket3()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_get");
		obj_rocket3.SetActive(false);
		hasRocket3 = true;

		itemManager.OnTappedItem("item/rocket3");
		itemManager.getItemPopup("m193_rocket3_pop");
	}
	public void OnTapRocket4()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_get");
		obj_rocket4.SetActive(false);
		hasRocket4 = true;

		itemManager.OnTappedItem("item/rocket4");
		itemManager.getItemPopup("m194_rocket4_pop");
	}
	public void OnTapRocket5()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_get");
		obj_rocket5.SetActive(false);
		hasRocket5 = true;

		itemManager.OnTappedItem("item/rocket5");
		itemManager.getItemPopup("m195_rocket5_pop");
	}
	public void OnTapBox1()
	{
		SoundControl.Instance.playSE("s_open");
		if (!isBox1Opened)
		{
			obj_box1.SetActive(false);
			obj_box1_open.SetActive(true);
			// Shows part 4 only while it is still untaken, so a reopened box is empty after
			// pickup.
			obj_rocket4.SetActive(!hasRocket4);
			isBox1Opened = true;
		}
		else
		{
			obj_box1.SetActive(true);
			obj_box1_open.SetActive(false);
			obj_rocket4.SetActive(false);
			isBox1Opened = false;
		}
	}
	/// <summary>
	/// A one-way trap with no open flag: the box stays open and the game ends.
	/// </summary>
	public void OnTapBox2()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_open");
		StartCoroutine(SoundControl.Instance.playDelayedSE("s_ex", 0.2f));
		obj_box2.SetActive(false);
		obj_box2_open.SetActive(true);
		obj_box2_boss.SetActive(true);
		// The boss slides to the target's local y over 0.1 s after a 0.1 s delay, and the game
		// over starts only when that tween completes.
		LeanTween.moveLocalY(obj_box2_boss, obj_box2_boss_target.transform.localPosition.y, 0.1f).setDelay(0.1f).setOnComplete(() =>
		{
			StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1));
		});
	}
	public void OnTapBox3()
	{
		SoundControl.Instance.playSE("s_open");
		if (!isBox3Opened)
		{
			obj_box3.SetActive(false);
			obj_box3_open.SetActive(true);
			// Same rule as box 1, for part 5.
			obj_rocket5.SetActive(!hasRocket5);
			isBox3Opened = true;
		}
		else
		{
			obj_box3.SetActive(true);
			obj_box3_open.SetActive(false);
			obj_rocket5.SetActive(false);
			isBox3Opened = false;
		}
	}
	/// <summary>
	/// Reached from ItemUseAction when the key is dropped on Image_door; it removes the key and
	/// arms onTapLockedDoor.
	/// </summary>
	public void OnKeyUse()
	{
		SoundControl.Instance.playSE("s_door_open");
		object_door.GetComponent<Image>().sprite = image_door_open;
		deleteItem("item/key");
		isKeyDropToDoor = true;
	}
	/// <summary>
	/// Before the key is used, a tap only plays the refusal sound; afterwards each tap starts the
	/// clear coroutine with the current stage number.
	/// </summary>
	public void onTapLockedDoor()
	{
		if (!isKeyDropToDoor)
		{
			SoundControl.Instance.playSE("s_dont_open");
		}
		else
		{
			StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
		}
	}

	/// <summary>
	/// Places the assembled rocket on the stage; gameOverlap is switched on and off within the same
	/// call.
	/// </summary>
	public void OnUseRocket()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_set");
		deleteItem("item/rocket1");
		obj_rocket1.SetActive(true);
		gameOverlap.SetActive(false);
	}
	/// <summary>
	/// gameOverlap stays on, since the launch sequence ends in a clear.
	/// </summary>
	public void OnUseSpaceSuite()
	{
		gameOverlap.SetActive(true);
		deleteItem("item/spacesuit");
		StartCoroutine(doAnim18());
	}
	/// <summary>
	/// Hides the placed rocket and plays the launch animation, with sounds at 3 s and 7.2 s and the
	/// clear at 10.5 s (3 + 4.2 + 3.3).
	/// </summary>
	private IEnumerator doAnim18()
	{
		obj_rocket1.SetActive(false);
		obj_anim18.SetActive(true);
		yield return new WaitForSeconds(3);
		SoundControl.Instance.playSE("s_count");
		yield return new WaitForSeconds(4.2f);
		SoundControl.Instance.playSE("s_rocket");
		yield return new WaitForSeconds(3.3f);
		StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(17, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
	}

	/// <summary>
	/// Only tag and target are compared; any other pair is ignored.
	/// </summary>
	public void ItemUseAction(string self, string target, string tag, string targetTag)
	{
		if (tag == "item/key" && target == "Image_door")
			OnKeyUse();
		else if (tag == "item/rocket1" && target == "obj_stage")
			OnUseRocket();
		else if (tag == "item/spacesuit" && target == "obj_rocket1")
			OnUseSpaceSuite();
	}
	/// <summary>
	/// Confirms a pickup: hides the popup, adds itemManager.tappedItem to itemList and resets item
	/// positions. If parts 2 to 5 are all flagged, say after confirming the fourth part taken,
	/// their entries become ITEM_NONE and the rocket1 popup opens; confirming that popup runs this
	/// method again, which adds rocket1, and hasRocket1 stops a second combination.
	/// </summary>
	public void onTapItemGetOk()
	{
		SoundControl.Instance.playSE("s_OK");
		itemManager.hideItemPop();
		addItem(itemManager.tappedItem);
		itemManager.ResetAllItemPos();
		if (hasRocket2 && hasRocket3 && hasRocket4 && hasRocket5 && !hasRocket1)
		{
			gameOverlap.SetActive(true);
			hasRocket1 = true;
			SoundControl.Instance.playSE("s_get");
			deleteItem("item/rocket2");
			deleteItem("item/rocket3");
			deleteItem("item/rocket4");
			deleteItem("item/rocket5");
			itemManager.OnTappedItem("item/rocket1");
			itemManager.getItemPopup("m191_rocket1_pop");
		}
		// Runs in both branches, so gameOverlap always ends inactive here.
		gameOverlap.SetActive(false);
	}
	/// <summary>
	/// Redraws slot objects item1 to item5 from itemList indexes 0 to 4. Entries other than the six
	/// strings checked below, such as item/key, leave that slot object unchanged.
	/// </summary>
	private void ResetItemList()
	{
		GameObject item = itemManager.item1;
		for (int i = 0; i < itemManager.itemList.Count; i++)
		{
			if (i == 0)
				item = itemManager.item1;
			if (i == 1)
				item = itemManager.item2;
			if (i == 2)
				item = itemManager.item3;
			if (i == 3)
				item = itemManager.item4;
			if (i == 4)
				item = itemManager.item5;
			// An ITEM_NONE slot that is already inactive falls to the else branch, matches nothing
			// and stays inactive.
			if (item.activeSelf == true && itemManager.itemList[i] == "ITEM_NONE")
			{
				item.SetActive(false);
			}
			else
			{
				if (itemManager.itemList[i] == "item/spacesuit")
				{
					item.GetComponent<Image>().sprite = itemImgSpaceSuit;
					item.tag = "item/spacesuit";
					item.SetActive(true);
				}
				else if (itemManager.itemList[i] == "item/rocket1")
				{
					item.GetComponent<Image>().sprite = itemImgRocket1;
					item.tag = "item/rocket1";
					item.SetActive(true);
				}
				else if (itemManager.itemList[i] == "item/rocket2")
				{
					item.GetComponent<Image>().sprite = itemImgRocket2;
					item.tag = "item/rocket2";
					item.SetActive(true);
				}
				else if (itemManager.itemList[i] == "item/rocket3")
				{
					item.GetComponent<Image>().sprite = itemImgRocket3;
					item.tag = "item/rocket3";
					item.SetActive(true);
				}
				else if (itemManager.itemList[i] == "item/rocket4")
				{
					item.GetComponent<Image>().sprite = itemImgRocket4;
					item.tag = "item/rocket4";
					item.SetActive(true);
				}
				else if (itemManager.itemList[i] == "item/rocket5")
				{
					item.GetComponent<Image>().sprite = itemImgRocket5;
					item.tag = "item/rocket5";
					item.SetActive(true);
				}
			}
		}
	}
	/// <summary>
	/// Fills the first ITEM_NONE entry, skipping null entries, and appends only when none exists.
	/// For example, [rocket2, ITEM_NONE, rocket4] plus rocket1 gives [rocket2, rocket1, rocket4].
	/// </summary>
	private void addItem(string item)
	{
		bool isAdded = false;
		for (int i = 0; i < itemManager.itemList.Count; i++)
		{
			if (itemManager.itemList[i] != null)
			{
				if (itemManager.itemList[i] == "ITEM_NONE")
				{
					itemManager.itemList[i] = item;
					isAdded = true;
					break;
				}
			}
		}
		if (!isAdded)
		{
			itemManager.itemList.Add(item);
		}
		ResetItemList();
	}

	/// <summary>
	/// Marks every matching entry ITEM_NONE without shrinking the list, so other items keep their
	/// slot positions; an item that is absent changes nothing but still triggers the redraw.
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
