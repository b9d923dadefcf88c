/*
 * Runs a room puzzle in which a grandfather must be served tea twice to obtain a dango. Placing
 * the dango on the low table lets the headscarf figure sit there once the view scrolls away and
 * back, and this unlocks the door. Taps on the locker, the figure or the table before she sits end
 * in a game over. Item drops arrive through ItemUseAction, registered with the ActionManager, and
 * Update polls the scroll position every frame to detect the return to the table view. Pickups
 * enter itemManager.itemList only when the popup's OK button calls onTapItemGetOk.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage11Action : MonoBehaviour
{

	[SerializeField] GameObject object_door;//ドア
	[SerializeField] GameObject obj_locker;//戸棚

	[SerializeField] GameObject obj_boss17;//戸棚のボス
	[SerializeField] GameObject obj_otubone;//ほっかむり
	[SerializeField] GameObject obj_otubone2;//ほっかむり
	[SerializeField] GameObject target_otu2;//ほっかむり

	[SerializeField] GameObject obj_tea;//湯飲み
	[SerializeField] GameObject obj_chabudai;//卓袱台
	[SerializeField] GameObject obj_player5;//卓袱台の顔
	[SerializeField] GameObject obj_tubone4;//卓袱台のほっかむり

	[SerializeField] GameObject obj_dango;//お団子

	[SerializeField] GameObject obj_grandma;//おじいちゃん


	[SerializeField] Sprite image_door_open;
	[SerializeField] Sprite img_locker_open;

	[SerializeField] Sprite img_grandma2;//お茶飲んでないおじいちゃん
	[SerializeField] Sprite img_grandma3;//お茶2杯目カウント後に飲むおじいちゃん
	[SerializeField] Sprite img_grandma4;//お茶1杯目飲んでいるおじいちゃん

	[SerializeField] Sprite itemImgTea;
	[SerializeField] Sprite itemImgDango;



	private bool isKeyDropToDoor;

	/// <summary>
	/// isUsedDango is set by OnUseDango. isSceneChanged records that the scroll has left page 1
	/// since then, and OnCheckOtu reads both flags.
	/// </summary>
	bool isUsedDango;
	bool isSceneChanged;

	bool isDrinking;
	bool isSittingOtu;

	bool canTapDoor;
	bool isDoorOpened;
	bool hasKey;

	/// <summary>
	/// Counts finished tea servings: 0 before the first, 1 after it, and 2 once the dango has been
	/// given. At 2, doTea does nothing.
	/// </summary>
	private int teaCount;

	[SerializeField] GameObject gameOverlap;
	[SerializeField] ItemManager itemManager;
	[SerializeField] GameObject clearManager;
	[SerializeField] GameObject gameOverManager;
	[SerializeField] SnapScrollRect snapScroll;

	public void Awake()
	{
		if (SingletonMonoBehaviour<StageManager>.Instance == null)
		{
			GameObject obj = new GameObject("StageManager");
			obj.AddComponent<StageManager>();
		}
	}

	private void OnDisable()
	{
	}

	private void OnEnable()
	{
		GameObject obj = GameObject.FindGameObjectWithTag("Manager");
		if (obj != null)
		{
			obj.GetComponent<ActionManager>().AddAction(ItemUseAction);
		}
	}

	void Update()
	{
		OnCheckOtu();
	}

	/// <summary>
	/// Example: the dango is placed while hIndex is 1, so nothing happens yet. Scrolling to another
	/// page sets isSceneChanged, and returning to page 1 seats the figure. From then on
	/// doOtuToDango runs every frame, which only repeats the same settings.
	/// </summary>
	public void OnCheckOtu()
	{
		if (snapScroll.hIndex == 1 && isUsedDango)
		{
			if (isSceneChanged)
			{
				doOtuToDango();
			}
		}
		else if (isUsedDango && snapScroll.hIndex != 1)
		{
			isSceneChanged = true;
		}
	}

	/// <summary>
	/// Seating the figure both stops OnTapChabudai from ending the game and lets onTapDoor respond.
	/// </summary>
	void doOtuToDango()
	{
		isSittingOtu = true;
		obj_otubone.SetActive(false);
		obj_tubone4.SetActive(true);

		canTapDoor = true;
	}


	/// <summary>
	/// The overlay goes on first, so no other tap can interrupt the boss reveal and game over type
	/// 1.
	/// </summary>
	public void OnTapLocker()
	{
		gameOverlap.SetActive(true);

		SoundControl.Instance.playSE("s_locker");
		obj_locker.GetComponent<Image>().sprite = img_locker_open;
		StartCoroutine(doGO1());
	}

	IEnumerator doGO1()
	{
		gameOverlap.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		obj_boss17.SetActive(true);
		yield return new WaitForSeconds(0.2f);

		SoundControl.Instance.playSE("s_ex");
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
	}


	public void OnTapTubone()
	{
		gameOverlap.SetActive(true);

		SoundControl.Instance.playSE("s_ex");
		obj_otubone.SetActive(false);
		obj_otubone2.SetActive(true);
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2, 1f));

	}

	public void OnTapTea()
	{
		gameOverlap.SetActive(true);

		obj_tea.SetActive(false);
		SoundControl.Instance.playSE("s_get");
		itemManager.OnTappedItem("item/tea");
		itemManager.getItemPopup("m66_tea_pop");

	}

	/// <summary>
	/// Once the figure is seated, tapping the table does nothing.
	/// </summary>
	public void OnTapChabudai()
	{
		if (!isSittingOtu)
		{
			gameOverlap.SetActive(true);
			SoundControl.Instance.playSE("s_set");
			StartCoroutine(doGO2());
		}
	}

	IEnumerator doGO2()
	{
		gameOverlap.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		obj_player5.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		obj_otubone.SetActive(false);
		obj_otubone2.SetActive(true);

		SoundControl.Instance.playSE("s_ex");
		// The figure slides to target_otu2's local y over 0.5 seconds, and the following
		// 0.5-second wait lets the move finish before the game over starts.
		LeanTween.moveLocalY(obj_otubone2, target_otu2.transform.localPosition.y, 0.5f);

		yield return new WaitForSeconds(0.5f);

		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(2, 1f));
	}

	public void onTapBoss()
	{
		gameOverlap.SetActive(true);

		SoundControl.Instance.playSE("s_ex");
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));

	}

	IEnumerator doGameOver3()
	{
		gameOverlap.SetActive(true);
		yield return new WaitForSeconds(1.0f);

		SoundControl.Instance.playSE("s_ex");
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(3, 1f));
	}


	/// <summary>
	/// isDrinking stops a second drop from starting another serving while one is still animating.
	/// </summary>
	private void OnUseTea()
	{
		if (isDrinking)
		{
			return;
		}
		StartCoroutine(doTea());
	}

	/// <summary>
	/// The tea item is not removed here, so the same item serves both servings. The first serving
	/// shows the drinking sprite for one second and then releases the overlay.
	/// </summary>
	IEnumerator doTea()
	{
		if (teaCount == 0)
		{
			isDrinking = true;
			gameOverlap.SetActive(true);
			obj_grandma.GetComponent<Image>().sprite = img_grandma4;

			SoundControl.Instance.playSE("s_drink");
			yield return new WaitForSeconds(1.0f);

			obj_grandma.GetComponent<Image>().sprite = img_grandma2;
			teaCount++;
			gameOverlap.SetActive(false);
			isDrinking = false;
		}
		else if (teaCount == 1)
		{
			// The second serving ends by offering the dango popup and leaves the overlay on until
			// onTapItemGetOk.
			gameOverlap.SetActive(true);
			isDrinking = true;
			SoundControl.Instance.playSE("s_drink");
			obj_grandma.GetComponent<Image>().sprite = img_grandma4;
			yield return new WaitForSeconds(1.0f);
			obj_grandma.GetComponent<Image>().sprite = img_grandma3;
			yield return new WaitForSeconds(0.5f);

			SoundControl.Instance.playSE("s_get");
			itemManager.OnTappedItem("item/dango");
			itemManager.getItemPopup("m67_dango_pop");
			teaCount++;
			isDrinking = false;
		}
	}


	/// <summary>
	/// Shows the dango on the table, frees its slot, and arms the scroll check in OnCheckOtu.
	/// </summary>
	private void OnUseDango()
	{
		SoundControl.Instance.playSE("s_set");
		obj_dango.SetActive(true);
		deleteItem("item/dango");
		isUsedDango = true;
	}

	public void OnKeyUse()
	{
		SoundControl.Instance.playSE("s_door_open");
		object_door.GetComponent<Image>().sprite = image_door_open;
		deleteItem("item/key");
		isKeyDropToDoor = true;
	}

	public void onTapDoor()
	{

		// Before the figure is seated, taps are ignored. Afterwards, the first tap shows the open
		// door and the next starts clear type 1 for the current stage number.
		if (canTapDoor)
		{
			if (!isDoorOpened)
			{
				SoundControl.Instance.playSE("s_door_open");
				object_door.GetComponent<Image>().sprite = image_door_open;
				isDoorOpened = true;

			}
			else
			{
				StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(1, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
			}

		}
	}

	/// <summary>
	/// Matches the dragged item's tag against the drop target's name. Other combinations are
	/// ignored.
	/// </summary>
	public void ItemUseAction(string self, string target, string tag, string targetTag)
	{
		if (tag == "item/tea" && target == "obj_granma")
		{
			OnUseTea();
		}
		else if (tag == "item/dango" && target == "obj_chabu")
		{
			OnUseDango();
		}

	}

	/// <summary>
	/// Stores the item recorded by OnTappedItem, redraws and resets the slots, then releases the
	/// overlay.
	/// </summary>
	public void onTapItemGetOk()
	{
		SoundControl.Instance.playSE("s_OK");
		itemManager.hideItemPop();
		addItem(itemManager.tappedItem);
		itemManager.ResetAllItemPos();
		gameOverlap.SetActive(false);
	}

	/// <summary>
	/// Slots item1 to item5 follow itemList indices 0 to 4. A showing slot whose entry is
	/// "ITEM_NONE" is hidden, and known items set the sprite and the tag that ItemUseAction
	/// matches.
	/// </summary>
	void ResetItemList()
	{
		GameObject slotObj = itemManager.item1;

		for (int i = 0; i < itemManager.itemList.Count; i++)
		{


			if (i == 0)
			{
				slotObj = itemManager.item1;
			}
			if (i == 1)
			{
				slotObj = itemManager.item2;
			}
			if (i == 2)
			{
				slotObj = itemManager.item3;
			}
			if (i == 3)
			{
				slotObj = itemManager.item4;
			}
			if (i == 4)
			{
				slotObj = itemManager.item5;
			}

			if (slotObj.activeSelf && itemManager.itemList[i] == "ITEM_NONE")
			{
				slotObj.SetActive(false);
			}
			else if (itemManager.itemList[i] == "item/tea")
			{
				slotObj.GetComponent<Image>().sprite = itemImgTea;
				slotObj.tag = "item/tea";
				slotObj.SetActive(true);
			}
			else if (itemManager.itemList[i] == "item/dango")
			{
				slotObj.GetComponent<Image>().sprite = itemImgDango;
				slotObj.tag = "item/dango";
				slotObj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Reuses the first "ITEM_NONE" entry and appends only if none exists. Null entries are
	/// skipped.
	/// </summary>
	void addItem(string item)
	{
		bool addedItem = false;
		for (int i = 0; i < itemManager.itemList.Count; i++)
		{
			if (itemManager.itemList[i] != null)
			{
				if (itemManager.itemList[i] == "ITEM_NONE")
				{
					itemManager.itemList[i] = item;
					addedItem = true;
					break;
				}
			}
		}

		if (!addedItem)
		{
			itemManager.itemList.Add(item);
		}
		ResetItemList();
	}

	/// <summary>
	/// Replaces each match with "ITEM_NONE", keeping the list length and the other items' slots
	/// unchanged.
	/// </summary>
	void deleteItem(string item)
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
