/*
 * Runs a point-and-click room puzzle: UI taps and item drops move the player through a chain of
 * steps that ends in a stage clear or a game over. The steps are open the locker, take the
 * machete, cut the black bamboo and take the Kaguya item, use it on the opened window so the key
 * appears, then use the key on the door. Item drops arrive through ItemUseAction, which is
 * registered with the ActionManager. Picked-up items reach itemManager.itemList only when the
 * popup's OK button calls onTapItemGetOk. The inventory helpers then redraw the five item slots
 * from that list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Stage10Action : MonoBehaviour
{

	[SerializeField] GameObject object_door;//ドア

	[SerializeField] GameObject obj_window;//窓
	[SerializeField] GameObject obj_locker;//戸棚
	[SerializeField] GameObject obj_nata;//なた

	[SerializeField] GameObject obj_bmb1;//黒竹
	[SerializeField] GameObject obj_bmb2;//ボスの竹
	[SerializeField] GameObject obj_bmb3;//青竹

	[SerializeField] GameObject obj_bmb1_before;//黒竹切られる前の根もと
	[SerializeField] GameObject obj_bmb1_after;//黒竹切ったあとの根もと
	[SerializeField] GameObject obj_bamb_tappoint;//黒竹の落ちたところの根もと

	bool bmb1_cut;//黒竹切った
	bool bmb2_cut;//ボスの竹切った
	bool bmb3_cut;//青竹切った

	[SerializeField] GameObject obj_key;//戸棚の中の鍵

	[SerializeField] Sprite image_door_open;
	[SerializeField] Sprite img_locker_open;
	[SerializeField] Sprite img_locker_close;

	[SerializeField] Sprite img_window1;
	[SerializeField] Sprite img_window2;
	[SerializeField] Sprite img_window3;

	[SerializeField] Sprite itemImgNata;
	[SerializeField] Sprite itemImgKey;
	[SerializeField] Sprite itemImgKaguya;

	/// <summary>
	/// 0 shows img_window1 and 1 shows img_window2. OnTapWindow toggles between them, and
	/// OnUseKaguya acts only at 1.
	/// </summary>
	private int window_state;

	bool isKeyDropToDoor;
	bool isLockerOpened;
	bool hasNata;
	bool canTapDoor;
	bool isDoorOpened;
	bool hasKey;

	/// <summary>
	/// Switched on before each popup, game over or timed sequence. It is switched off again by
	/// onTapItemGetOk or at the end of doKaguya.
	/// </summary>
	[SerializeField] GameObject gameOverlap;
	[SerializeField] ItemManager itemManager;
	[SerializeField] GameObject clearManager;
	[SerializeField] GameObject gameOverManager;
	[SerializeField] SnapScrollRect snapScroll;

	/// <summary>
	/// Makes sure a StageManager exists, so that onTapDoor can read StageNumber when it starts the
	/// clear.
	/// </summary>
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

	/// <summary>
	/// Registers ItemUseAction again on every enable. Nothing removes it, so enabling
	/// this object twice may register the handler twice.
	/// </summary>
	private void OnEnable()
	{
		GameObject obj = GameObject.FindGameObjectWithTag("Manager");
		if (obj != null)
		{
			obj.GetComponent<ActionManager>().AddAction(ItemUseAction);
		}
	}

	public void OnTapLocker()
	{
		SoundControl.Instance.playSE("s_locker");
		// Opening shows the machete only if it has not been taken yet. Closing always hides it.
		if (!isLockerOpened)
		{
			obj_locker.GetComponent<Image>().sprite = img_locker_open;
			isLockerOpened = true;
			obj_nata.SetActive(!hasNata);
		}
		else
		{
			obj_locker.GetComponent<Image>().sprite = img_locker_close;
			isLockerOpened = false;
			obj_nata.SetActive(false);
		}
	}

	/// <summary>
	/// The machete goes into itemManager.itemList only after the OK button calls onTapItemGetOk,
	/// which adds the value recorded by OnTappedItem.
	/// </summary>
	public void OnTapNata()
	{
		gameOverlap.SetActive(true);
		obj_nata.SetActive(false);
		hasNata = true;

		SoundControl.Instance.playSE("s_get");
		itemManager.OnTappedItem("item/nata");
		itemManager.getItemPopup("m58_nata_pop");
	}

	public void OnTapWindow()
	{
		SoundControl.Instance.playSE("s_open");

		if (window_state == 0)
		{
			obj_window.GetComponent<Image>().sprite = img_window2;
			window_state = 1;
		}
		else if (window_state == 1)
		{
			obj_window.GetComponent<Image>().sprite = img_window1;
			window_state = 0;
		}

	}

	public void onTapBoss()
	{
		gameOverlap.SetActive(true);

		SoundControl.Instance.playSE("s_ex");
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));

	}

	public void OnTapKey()
	{
		gameOverlap.SetActive(true);

		obj_key.SetActive(false);
		SoundControl.Instance.playSE("s_get");
		itemManager.OnTappedItem("item/key");
		itemManager.getItemPopup("m05_key_pop");

	}


	IEnumerator doGameOver3()
	{
		gameOverlap.SetActive(true);
		yield return new WaitForSeconds(1.0f);

		SoundControl.Instance.playSE("s_ex");
		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(3, 1f));
	}

	public void OnKeyUse()
	{
		SoundControl.Instance.playSE("s_door_open");

		object_door.GetComponent<Image>().sprite = image_door_open;
		deleteItem("item/key");
		isKeyDropToDoor = true;
	}


	/// <summary>
	/// The id comes from ItemUseAction: 0 is the black bamboo, 1 the boss bamboo and 2 the blue
	/// bamboo. Any other id only plays the sound.
	/// </summary>
	public void OnUseNata(int id)
	{
		SoundControl.Instance.playSE("s_open");

		if (id == 0)
		{
			obj_bmb1.SetActive(false);
			obj_bamb_tappoint.SetActive(true);
			bmb1_cut = true;
		}
		else if (id == 1)
		{
			obj_bmb2.SetActive(false);
			bmb2_cut = true;

			// Cutting the boss bamboo marks it cut and then ends the stage with game over type 1.
			gameOverlap.SetActive(true);
			StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
		}
		else if (id == 2)
		{
			obj_bmb3.SetActive(false);
			bmb3_cut = true;
		}

	}

	/// <summary>
	/// Replaces the uncut root image with the cut one, then offers the Kaguya item through the same
	/// popup flow as the other pickups.
	/// </summary>
	public void OnTapKaguya()
	{
		gameOverlap.SetActive(true);
		obj_bmb1_before.SetActive(false);
		obj_bmb1_after.SetActive(true);

		SoundControl.Instance.playSE("s_get");
		itemManager.OnTappedItem("item/kaguya");
		itemManager.getItemPopup("m63_kaguya_pop");
	}

	public void OnUseKaguya()
	{
		// If the window is showing img_window1, nothing happens and the Kaguya item stays in the
		// inventory.
		if (window_state == 1)
		{
			StartCoroutine(doKaguya());
		}
	}

	/// <summary>
	/// Removes the item and shows img_window3 for two seconds, then makes the key visible.
	/// window_state stays 1, so the restored img_window2 still matches it.
	/// </summary>
	IEnumerator doKaguya()
	{
		gameOverlap.SetActive(true);
		deleteItem("item/kaguya");
		obj_window.GetComponent<Image>().sprite = img_window3;

		SoundControl.Instance.playSE("s_star");
		yield return new WaitForSeconds(2.0f);
		obj_window.GetComponent<Image>().sprite = img_window2;
		obj_key.SetActive(true);

		gameOverlap.SetActive(false);
	}

	public void onTapDoor()
	{

		// Until OnKeyUse has run, tapping the door only plays a sound. After that, each tap starts
		// clear type 4 for the current stage number.
		if (!isKeyDropToDoor)
		{
			SoundControl.Instance.playSE("s_dont_open");
		}
		else
		{
			StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(4, SingletonMonoBehaviour<StageManager>.Instance.StageNumber));
		}
	}

	/// <summary>
	/// Dispatches on the dragged item's tag and the drop target's name. The cut flags stop the
	/// machete from acting twice on the same bamboo.
	/// </summary>
	public void ItemUseAction(string self, string target, string tag, string targetTag)
	{
		if (tag == "item/nata" && target == "obj_bamboo1" && !bmb1_cut)
		{
			OnUseNata(0);
		}
		else if (tag == "item/nata" && target == "obj_bamboo2" && !bmb2_cut)
		{
			OnUseNata(1);
		}
		else if (tag == "item/nata" && target == "obj_bamboo3" && !bmb3_cut)
		{
			OnUseNata(2);
		}
		else if (tag == "item/key" && target == "Image_door")
		{
			OnKeyUse();
		}
		else if (tag == "item/kaguya" && target == "obj_window")
		{
			OnUseKaguya();
		}
	}

	/// <summary>
	/// The order matters: the popup is hidden, the tapped item is stored and the slots are redrawn
	/// before the overlay is released.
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
	/// Index i of itemList maps to slot item1 to item5. "ITEM_NONE" entries hide their slot if it
	/// is showing. Known item strings set the slot's sprite and tag, and the tag is what
	/// ItemUseAction later reads as the item's tag.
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
			else if (itemManager.itemList[i] == "item/nata")
			{
				slotObj.GetComponent<Image>().sprite = itemImgNata;
				slotObj.tag = "item/nata";
				slotObj.SetActive(true);
			}
			else if (itemManager.itemList[i] == "item/key")
			{
				slotObj.GetComponent<Image>().sprite = itemImgKey;
				slotObj.tag = "item/key";
				slotObj.SetActive(true);
			}
			else if (itemManager.itemList[i] == "item/kaguya")
			{
				slotObj.GetComponent<Image>().sprite = itemImgKaguya;
				slotObj.tag = "item/kaguya";
				slotObj.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Fills the first "ITEM_NONE" entry before appending. For example, adding "item/key" to
	/// ["item/nata","ITEM_NONE"] gives ["item/nata","item/key"] with no new entry.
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
	/// Marks every matching entry as "ITEM_NONE" instead of removing it, so the other items keep
	/// their slot indices.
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
