/*
 * Runs a stage in which lockers hold an umbrella and a club, a boss stands by the door, and items
 * are dropped onto scene objects. Pickups go through ItemManager's popup and are stored by
 * onTapItemGetOk; drops reach ItemUseAction through ActionManager. Tapping the boss, dropping the
 * umbrella on it or dropping the club on the turf starts a game over. Dropping the club on the
 * boss sets a flag that Update checks against snapScroll.hIndex every frame: once the view has
 * left hIndex 1 and returned, the boss is swapped for its playing image and the door becomes
 * usable, opening on one tap and clearing the stage on the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage3Action : MonoBehaviour
{
	// ref
	[SerializeField] private GameObject object_door;
	[SerializeField] private GameObject obj_boss;
	[SerializeField] private GameObject obj_boss2;
	[SerializeField] private GameObject obj_locker1;
	[SerializeField] private GameObject obj_locker2;
	[SerializeField] private GameObject obj_locker3;
	[SerializeField] private GameObject obj_umbrella;
	[SerializeField] private GameObject obj_club;
	[SerializeField] private GameObject obj_boss_umbrella;
	[SerializeField] private GameObject obj_boss_club;
	[SerializeField] private GameObject obj_hira_play;
	[SerializeField] private GameObject obj_boss_play;
	[SerializeField] private Sprite image_door_open;
	[SerializeField] private Sprite image_locker_open;
	[SerializeField] private Sprite image_locker_close;
	[SerializeField] private Sprite itemUmbrella;
	[SerializeField] private Sprite itemClub;
	// data
	private bool isKeyDropToDoor = false;
	private bool hasKey = false;
	private bool hasClub = false;
	private bool hasUmbrella = false;
	private bool isLocker1Opened = false;
	private bool isLocker2Opened = false;
	private bool isLocker3Opened = false;
	/// <summary>
	/// Set by OnClubUseToBoss; OnCheckBoss waits for it before watching the scroll position.
	/// </summary>
	private bool isUsedClubToBoss = false;
	/// <summary>
	/// Becomes true once the view leaves hIndex 1 after the club was given to the boss.
	/// </summary>
	private bool isSceneChanged = false;
	/// <summary>
	/// Set by doPreClear; until then onTapDoor does nothing.
	/// </summary>
	private bool canTapDoor = false;
	/// <summary>
	/// Makes the first allowed door tap open the door and the second clear the stage.
	/// </summary>
	private bool isDoorOpened = false;

	[SerializeField] private GameObject gameOverlap;
	[SerializeField] private ItemManager itemManager;
	[SerializeField] private GameObject clearManager;
	[SerializeField] private GameObject gameOverManager;
	[SerializeField] private SnapScrollRect snapScroll;

	public void Awake()
	{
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
		GameObject Manager = GameObject.FindGameObjectWithTag("Manager");
		if (Manager != null)
			Manager.GetComponent<ActionManager>().AddAction(new ActionManager.ItemDropAction(ItemUseAction));
	}
	/// <summary>
	/// Tapping the boss directly ends the game.
	/// </summary>
	public void OnTapBoss()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_ex");
		obj_boss.SetActive(false);
		obj_boss2.SetActive(true);
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1));
	}
	/// <summary>
	/// ids 0, 1 and 2 select lockers 1 to 3, and any other id only plays the sound. Lockers 1 and 2
	/// show the umbrella or the club only while it is untaken; locker 3 toggles its sprite and
	/// shows nothing.
	/// </summary>
	public void OnTapLocker(int id)
	{
		SoundControl.Instance.playSE("s_locker");
		if (id == 0)
		{
			if (!isLocker1Opened)
			{
				obj_locker1.GetComponent<Image>().sprite = image_locker_open;
				isLocker1Opened = true;
				obj_umbrella.SetActive(!hasUmbrella);
			}
			else
			{
				obj_locker1.GetComponent<Image>().sprite = image_locker_close;
				isLocker1Opened = false;
				obj_umbrella.SetActive(false);
			}
		}
		else if (id == 1)
		{
			if (!isLocker2Opened)
			{
				obj_locker2.GetComponent<Image>().sprite = image_locker_open;
				isLocker2Opened = true;
				obj_club.SetActive(!hasClub);
			}
			else
			{
				obj_locker2.GetComponent<Image>().sprite = image_locker_close;
				isLocker2Opened = false;
				obj_club.SetActive(false);
			}
		}
		else if (id == 2)
		{
			if (!isLocker3Opened)
			{
				obj_locker3.GetComponent<Image>().sprite = image_locker_open;
				isLocker3Opened = true;
			}
			else
			{
				obj_locker3.GetComponent<Image>().sprite = image_locker_close;
				isLocker3Opened = false;
			}
		}
	}
	public void onTapUmbrella()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_get");
		obj_umbrella.SetActive(false);
		hasUmbrella = true;

		itemManager.OnTappedItem("item/umbrella");
		itemManager.getItemPopup("m13_umbrella_pop");
	}
	public void onTapClub()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_get");
		obj_club.SetActive(false);
		hasClub = true;

		itemManager.OnTappedItem("item/club");
		itemManager.getItemPopup("m14_club_pop");
	}
	/// <summary>
	/// The game over starts before the umbrella is removed from the inventory.
	/// </summary>
	public void OnUmbrellaUse()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_ex");
		obj_boss.SetActive(false);
		obj_boss_umbrella.SetActive(true);
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1));
		deleteItem("item/umbrella");
	}
	/// <summary>
	/// The boss stays on screen with the club shown; gameOverlap is released, so play continues.
	/// </summary>
	public void OnClubUseToBoss()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_set");
		isUsedClubToBoss = true;
		obj_boss_club.SetActive(true);
		deleteItem("item/club");
		gameOverlap.SetActive(false);
	}
	private void Update()
	{
		OnCheckBoss();
	}
	/// <summary>
	/// Example: the club is given at hIndex 1; scrolling to another index sets isSceneChanged, and
	/// scrolling back to 1 calls doPreClear. doPreClear then runs on every frame while the view
	/// stays at 1, reapplying the same state.
	/// </summary>
	public void OnCheckBoss()
	{
		if (snapScroll.hIndex == 1 && isUsedClubToBoss)
		{
			if(isSceneChanged)
			{
				doPreClear();
			}
		}
		else if (isUsedClubToBoss && snapScroll.hIndex != 1)
		{
			isSceneChanged = true;
		}
	}
	/// <summary>
	/// Swaps the boss and club images for the playing image and unlocks onTapDoor.
	/// </summary>
	private void doPreClear()
	{
		obj_boss.SetActive(false);
		obj_boss_club.SetActive(false);
		obj_boss_play.SetActive(true);
		canTapDoor = true;
	}
	/// <summary>
	/// Private, but reached from ItemUseAction when the club is dropped on obj_turf1.
	/// </summary>
	private void OnClubUseToTurf()
	{
		gameOverlap.SetActive(true);
		SoundControl.Instance.playSE("s_set");
		deleteItem("item/club");
		StartCoroutine(doHiraPlaying());
	}
	/// <summary>
	/// Shows obj_hira_play, then after 0.3 s replaces the boss with obj_boss2 and starts the game
	/// over.
	/// </summary>
	public IEnumerator doHiraPlaying()
	{
		obj_hira_play.SetActive(true);

		yield return new WaitForSeconds(0.3f);
		SoundControl.Instance.playSE("s_ex");
		obj_boss.SetActive(false);
		obj_boss2.SetActive(true);
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1));
	}
	/// <summary>
	/// Opens the door image and shows the boss, removes the key and sets isKeyDropToDoor; it does
	/// not set isDoorOpened or canTapDoor.
	/// </summary>
	public void onKeyUse()
	{
		SoundControl.Instance.playSE("s_door_open");
		object_door.GetComponent<Image>().sprite = image_door_open;
		obj_boss.SetActive(true);
		StartCoroutine(SoundControl.Instance.playDelayedSE("s_ex", 0.2f));
		deleteItem("item/key");
		isKeyDropToDoor = true;
	}
	/// <summary>
	/// Ignored until doPreClear has run; the clear uses the current StageNumber.
	/// </summary>
	public void onTapDoor()
	{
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
	/// Only tag and target are compared; the club's effect depends on whether it lands on the boss
	/// or the turf.
	/// </summary>
	public void ItemUseAction(string self, string target, string tag, string targetTag)
	{
		if (tag == "item/umbrella" && target == "obj_boss")
			OnUmbrellaUse();
		else if (tag == "item/club" && target == "obj_boss")
			OnClubUseToBoss();
		else if (tag == "item/club" && target == "obj_turf1")
			OnClubUseToTurf();
	}
	/// <summary>
	/// Adds the confirmed pickup to itemList and releases gameOverlap, which the pickup taps had
	/// switched on.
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
	/// Syncs the item slots; only the umbrella and the club get a sprite.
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
			// An ITEM_NONE slot that is already inactive falls to the else branch and stays
			// inactive.
			if (item.activeSelf == true && itemManager.itemList[i] == "ITEM_NONE")
			{
				item.SetActive(false);
			}
			else
			{
				if (itemManager.itemList[i] == "item/umbrella")
				{
					item.GetComponent<Image>().sprite = itemUmbrella;
					item.tag = "item/umbrella";
					item.SetActive(true);
				}
				else if (itemManager.itemList[i] == "item/club")
				{
					item.GetComponent<Image>().sprite = itemClub;
					item.tag = "item/club";
					item.SetActive(true);
				}
			}
		}
	}
	/// <summary>
	/// Fills the first ITEM_NONE entry, skipping null entries, and appends when there is none, then
	/// redraws the slots.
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
	/// Every matching entry becomes ITEM_NONE and the list keeps its length, so the remaining items
	/// stay in their slots.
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
