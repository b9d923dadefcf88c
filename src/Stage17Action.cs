/*
 * Runs one puzzle stage in which tapping scene objects picks up items into the ItemManager
 * inventory, and dropping an item on a target runs a use handler through ItemUseAction, which
 * OnEnable registers with the scene's ActionManager. A pickup shows gameOverlap and a popup, and
 * onTapItemGetOk then stores the item and hides the overlay. Coroutines swap which GameObjects are
 * active to play timed sequences, which end in GameOverManager, in ClearManager or in revealing
 * the next item. The stage moves forward when the glasses change obj_saenai into obj_hero, the
 * hero used on obj_kaiju drops the key, and the key on the door lets a door tap clear the stage.
 * gameOverlap is hidden again only by onTapItemGetOk, by the end of doChangeHero and by the
 * key-drop tween.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;
using Firebase;
using Firebase.Messaging;
using Firebase.Analytics;

public class Stage17Action : MonoBehaviour
{
	[SerializeField]
	GameObject object_door;
	[SerializeField]
	GameObject obj_locker1;
	[SerializeField]
	GameObject obj_locker2;
	[SerializeField]
	GameObject obj_boss32;
	[SerializeField]
	GameObject obj_saenai;
	[SerializeField]
	GameObject obj_saenai2;
	[SerializeField]
	GameObject obj_saenai3;
	[SerializeField]
	GameObject obj_saenai4;
	[SerializeField]
	GameObject obj_saenai41;
	[SerializeField]
	GameObject obj_saenai5;
	[SerializeField]
	GameObject obj_hero;
	[SerializeField]
    GameObject obj_kaijyu;
	[SerializeField]
    GameObject obj_kaijyu2;
	[SerializeField]
    GameObject obj_kaijyu3;
	[SerializeField]
	GameObject obj_anim8;
	[SerializeField]
	GameObject anim8_hero;
	[SerializeField]
	GameObject anim8_kaiju;
	[SerializeField]
	GameObject obj_kaiju_img;
	[SerializeField]
	GameObject obj_key;
	[SerializeField]
	GameObject obj_key_target;
	[SerializeField]
	GameObject obj_spoon;
	[SerializeField]
	GameObject obj_heroglass;

	[SerializeField]
	Sprite image_door_open;
	[SerializeField]
	Sprite image_locker_open;
	[SerializeField]
	Sprite image_locker_close;
	[SerializeField]
	Sprite itemImgKey;
	[SerializeField]
	Sprite itemImgSpoon;
	[SerializeField]
	Sprite itemImgHeroGlass;
	[SerializeField]
	Sprite itemImgHero;
	[SerializeField]
	Sprite img_fire1;
    [SerializeField]
    Sprite img_fire2;

	/// <summary>
	/// Set only by OnKeyUse; onTapLockedDoor refuses to clear until it is true.
	/// </summary>
	bool isKeyDropToDoor;

	bool isLocker1Opened;
	bool isLocker2Opened;
	bool hasNet;
	/// <summary>
	/// Set at the end of doChangeHero; from then on, opening locker 2 no longer shows obj_saenai.
	/// </summary>
	bool isSaenaiChanged;

	bool isSceneChanged;
	bool canTapDoor;
	bool isDoorOpened;

    /// <summary>
    /// Activated at the start of every tap or use action in this class, and left active on paths
    /// that end in game over.
    /// </summary>
    [SerializeField]
    GameObject gameOverlap;

    [SerializeField]
    ItemManager itemManager;

	[SerializeField]
	GameObject clearManager;

	[SerializeField]
	GameObject gameOverManager;

    //----------------------

    [SerializeField]
    SnapScrollRect snapScroll;

    /// <summary>
    /// Creates a GameObject carrying StageManager when StageManager.Instance is null, because
    /// onTapLockedDoor later reads StageManager.Instance.StageNumber.
    /// </summary>
    public void Awake()
    {
        if (StageManager.Instance == null)
        {
            GameObject managerObj = new GameObject("StageManager");
            managerObj.AddComponent<StageManager>();
        }
    }


    void OnDisable()
	{}

	void OnEnable()
	{
		// Item drops reach ItemUseAction only through this registration; if no object is tagged
		// Manager, no use handler here ever runs.
		GameObject managerObj = GameObject.FindGameObjectWithTag("Manager");

		if(managerObj != null)
		{
			managerObj.GetComponent<ActionManager> ().AddAction (ItemUseAction);
		}
	}


	//スプーンタップ
	public void OnTapSpoon()
	{
	    // The spoon is hidden here but enters itemList only later, when onTapItemGetOk calls
	    // addItem with itemManager.tappedItem.
	    gameOverlap.SetActive(true);

	    SoundControl.Instance.playSE("s_get", false);

	    obj_spoon.SetActive(false);

	    itemManager.OnTappedItem("item/spoon");
	    itemManager.getItemPopup("m97_spoon_pop");
	}

	//めがねタップ
	public void OnTapHeroglass()
	{
	    gameOverlap.SetActive(true);

	    SoundControl.Instance.playSE("s_get", false);

	    obj_heroglass.SetActive(false);

	    itemManager.OnTappedItem("item/heroglass");
	    itemManager.getItemPopup("m98_glasses_pop");
	}
	//ロッカータップ
	public void OnTapLocker(int id)
	{
		// Ids 0 and 1 toggle their locker between open and closed sprites; any other id only plays
		// the sound.
		SoundControl.Instance.playSE("s_locker", false);

		if(id == 0)
		{
			if(!isLocker1Opened)
	        {
	            gameOverlap.SetActive(true);

				obj_locker1.GetComponent<Image>().sprite = image_locker_open;
				SoundControl.Instance.playSE("s_locker", false);
			    StartCoroutine(SoundControl.Instance.playDelayedSE("s_ex", 0.2f));
				isLocker1Opened = true;

				// The first opening of locker 1 shows obj_boss32 and ends the stage with
				// doGameOver(1, 1f), so that branch has no way back.
				obj_boss32.SetActive(true);

				StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(1, 1f));
			}else{
				obj_locker1.GetComponent<Image>().sprite = image_locker_close;
				isLocker1Opened = false;
			}
		}else if(id == 1)
		{
			if(!isLocker2Opened)
			{
				obj_locker2.GetComponent<Image>().sprite = image_locker_open;
				isLocker2Opened = true;

				// Before doChangeHero has run, opening locker 2 shows obj_saenai; afterwards it
				// stays hidden.
				obj_saenai.SetActive(!isSaenaiChanged);
				
			}else{
				obj_locker2.GetComponent<Image>().sprite = image_locker_close;
				isLocker2Opened = false;

				obj_saenai.SetActive(false);
			}
		}
	}


	//扉タップ（施錠中）
	public void onTapLockedDoor()
	{
		// Until the key has been used on the door, a tap only plays s_dont_open; afterwards it
		// starts doClear with 8 and the current stage number.
		if(!isKeyDropToDoor)
		{
			SoundControl.Instance.playSE("s_dont_open", false);
			return;
		}

        //他の扉にいく

        StartCoroutine(clearManager.GetComponent<ClearManager>().doClear(8, StageManager.Instance.StageNumber));
	}

	public void OnUseSpoon()
	{
	    gameOverlap.SetActive(true);

	    SoundControl.Instance.playSE("s_ex", false);

		deleteItem("item/spoon");

		StartCoroutine(doSpoon());
	}

	/// <summary>
	/// Shows obj_saenai2 for one second, then obj_saenai3, then starts game over 6 while the
	/// overlay stays up.
	/// </summary>
	IEnumerator doSpoon()
	{
		obj_saenai.SetActive(false);
        obj_saenai2.SetActive(true);

        yield return new WaitForSeconds(1);

        obj_saenai2.SetActive(false);
        obj_saenai3.SetActive(true);

		StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(6, 1f));
	}

	public void OnUseGlass()
	{
	    gameOverlap.SetActive(true);

		StartCoroutine(doChangeHero());
	}

	/// <summary>
	/// The transformation plays obj_saenai4 and then obj_saenai41 for one second each, and then
	/// flickers before settling on obj_hero.
	/// </summary>
	IEnumerator doChangeHero()
	{
	    SoundControl.Instance.playSE("s_set", false);

		deleteItem("item/heroglass");

		obj_saenai.SetActive(false);

        obj_saenai4.SetActive(true);
        yield return new WaitForSeconds(1);
        obj_saenai4.SetActive(false);
        obj_saenai41.SetActive(true);
        yield return new WaitForSeconds(1);
        obj_saenai41.SetActive(false);
        obj_saenai5.SetActive(true);

        // Four rounds of 0.2 s each way alternate obj_saenai5 and obj_hero, which gives 1.6 s of
        // flicker that ends on obj_saenai5 before the final swap.
        for(int i = 0; i < 4; i++)
		{
           	yield return new WaitForSeconds(0.2f);
           	obj_saenai5.SetActive(false);
           	obj_hero.SetActive(true);
           	yield return new WaitForSeconds(0.2f);
           	obj_saenai5.SetActive(true);
           	obj_hero.SetActive(false);
		}
        SoundControl.Instance.playSE("s_transform", false);
		obj_saenai5.SetActive(false);
		obj_hero.SetActive(true);
		isSaenaiChanged = true;

		gameOverlap.SetActive(false);
	}

	//ヒーロータップ
    public void OnTapHero()
    {
	    gameOverlap.SetActive(true);

	    SoundControl.Instance.playSE("s_get", false);

	    obj_hero.SetActive(false);

        itemManager.OnTappedItem("item/hero");
        itemManager.getItemPopup("c50_hero_pop");
    }

	//カギタップ
    public void OnTapKey()
    {
	    gameOverlap.SetActive(true);

	    SoundControl.Instance.playSE("s_get", false);

	    obj_key.SetActive(false);

        itemManager.OnTappedItem("item/key");
        itemManager.getItemPopup("m05_key_pop");
    }


    //-------------------------------------------
    //アイテム使用判定
	public void ItemUseAction(string self, string target, string tag, string targetTag)
	{
		// Only the dragged item's tag and the target object's name are compared; any other pairing
		// does nothing.
		if(tag == "item/key" && target == "Image_door")
		{
			OnKeyUse();
		}else if(tag == "item/spoon" && target == "obj_saenaiman")
		{
			OnUseSpoon();
		}else if(tag == "item/heroglass" && target == "obj_saenaiman")
		{
			OnUseGlass();
		}else if(tag == "item/hero" && target == "obj_kaiju")
		{
			OnUseHero();
		}
	}

	/// <summary>
	/// Swaps the door sprite and sets the flag, without showing the overlay, so the door can be
	/// tapped at once.
	/// </summary>
	public void OnKeyUse()
	{
	    SoundControl.Instance.playSE("s_door_open", false);
		object_door.GetComponent<Image>().sprite = image_door_open;

		deleteItem("item/key");

		isKeyDropToDoor = true;
	}

	public void OnUseHero()
	{
        gameOverlap.SetActive(true);
        deleteItem("item/hero");        
        StartCoroutine(doAnim8());
	}

	/// <summary>
	/// Replaces obj_kaijyu with obj_anim8 and times the sounds to it; the waits add up to
	/// 0.7+0.02+0.68+0.7+0.02+0.9000001 ≈ 3.02 s before obj_kaiju_img is raised.
	/// </summary>
	IEnumerator doAnim8()
	{
		obj_kaijyu.SetActive(false);
        obj_anim8.SetActive(true);
        SoundControl.Instance.playSE("s_hero", false);
		yield return new WaitForSeconds(0.7f);
        SoundControl.Instance.playSE("s_punch", false);
		yield return new WaitForSeconds(0.02f);
        SoundControl.Instance.playSE("s_kaijyu", false);
		yield return new WaitForSeconds(0.68f);
        SoundControl.Instance.playSE("s_KaijyuBeam", false);
		yield return new WaitForSeconds(0.7f);
        SoundControl.Instance.playSE("s_beam", false);
		yield return new WaitForSeconds(0.02f);
        SoundControl.Instance.playSE("s_kaijyu", false);
		yield return new WaitForSeconds(0.9000001f);
		// Moving obj_kaiju_img to the last sibling index makes UI layout draw it after, and so in
		// front of, its siblings.
		obj_kaiju_img.transform.SetAsLastSibling();
        yield return new WaitForSeconds(1f);
		obj_key.SetActive(true);
        SoundControl.Instance.playSE("s_KeyDrop", false);
		// Drops the key to the target's local Y over 0.3 s; the overlay is hidden only in the
		// completion callback.
		LeanTween.moveLocalY(obj_key, obj_key_target.transform.localPosition.y, 0.3f).setOnComplete(() => {
			gameOverlap.SetActive(false);
		});
	}


	//怪獣タップ
    public void OnTapKaiju()
    {
        gameOverlap.SetActive(true);
        StartCoroutine(doKaijyuTap());
    }

	/// <summary>
	/// Tapping the monster directly shows obj_kaijyu2 for one second, then obj_kaijyu3 with a fire
	/// sound, and ends in game over 7.
	/// </summary>
	IEnumerator doKaijyuTap()
    {
        
        SoundControl.Instance.playSE("s_kaijyu", false);
		obj_kaijyu.SetActive(false);
        obj_kaijyu2.SetActive(true);
        yield return new WaitForSeconds(1f);
        obj_kaijyu2.SetActive(false);
        obj_kaijyu3.SetActive(true);
        SoundControl.Instance.playSE("s_KaijyuFire", false);

        StartCoroutine(gameOverManager.GetComponent<GameOverManager>().doGameOver(7, 1f));
	}

	//OKボタン押下
    public void onTapItemGetOk()
    {
	    SoundControl.Instance.playSE("s_OK", false);

	    itemManager.hideItemPop();
	    addItem(itemManager.tappedItem);

	    itemManager.ResetAllItemPos();

	    gameOverlap.SetActive(false);
    }

	/// <summary>
	/// Maps itemList indices 0 to 4 onto item1 to item5. For example, ["ITEM_NONE","item/key"]
	/// hides item1 if it is active and shows item2 with the key sprite and the tag item/key.
	/// </summary>
	private void ResetItemList()
	{
        GameObject item = itemManager.item1;
        for (int i = 0; i < itemManager.itemList.Count; i++)
        {
            if (i == 0) item = itemManager.item1;
            if (i == 1) item = itemManager.item2;
            if (i == 2) item = itemManager.item3;
            if (i == 3) item = itemManager.item4;
            if (i == 4) item = itemManager.item5;

            // An unrecognised string, or ITEM_NONE on a slot that is already inactive, leaves the
            // slot untouched.
            if (item.activeSelf && itemManager.itemList[i] == "ITEM_NONE") item.SetActive(false);
            else if (itemManager.itemList[i] == "item/key")
            {
                item.GetComponent<Image>().sprite = itemImgKey;
                item.tag = "item/key";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/spoon")
            {
                item.GetComponent<Image>().sprite = itemImgSpoon;
                item.tag = "item/spoon";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/heroglass")
            {
                item.GetComponent<Image>().sprite = itemImgHeroGlass;
                item.tag = "item/heroglass";
                item.SetActive(true);
            }
            else if (itemManager.itemList[i] == "item/hero")
            {
                item.GetComponent<Image>().sprite = itemImgHero;
                item.tag = "item/hero";
                item.SetActive(true);
            }
        }
    }

	/// <summary>
	/// Fills the first ITEM_NONE entry, otherwise appends. ["item/spoon","ITEM_NONE"] plus the key
	/// becomes ["item/spoon","item/key"], while ["item/spoon"] grows to two entries.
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


	//アイテム削除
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
