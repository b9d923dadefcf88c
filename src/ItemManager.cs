/*
 * Tracks which collectible items the player owns and shows a popup when one is picked up.
 * Ownership and a running owned-item count persist in PlayerPrefs under ITEM_OWN_<name> and
 * ITEM_COUNT. getItemPopup and getItemNonPop both check ownership first, so each item is counted
 * only once. Up to five draggable item objects are hidden in Awake with their starting local
 * positions saved. OnEnable then registers their reset methods with the ActionManager on the
 * object tagged Manager, and ResetAllItemPos moves them all back at once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase.Analytics;

public class ItemManager : MonoBehaviour
{
	[SerializeField]
	private GameObject itemPopPanel; // アイテムウィンドウ
	[SerializeField]
	private GameObject itemPopupImage; // アイテム表示
	public List<string> itemList; // 所有アイテムリスト

	[SerializeField]
	public GameObject item1; // 虫眼鏡S画像：拡大ボタンのGameObjectを入れる
	[SerializeField]
	public GameObject item2; // 虫眼鏡L画像：拡大ボタンのGameObjectを入れる
	[SerializeField]
	public GameObject item3; // ペン画像：拡大ボタンのGameObjectを入れる
	[SerializeField]
	public GameObject item4; // パズル：拡大ボタンのGameObjectを入れる
	[SerializeField]
	public GameObject item5; // カードリーダー：拡大ボタンのGameObjectを入れる

	/// <summary>
	/// Starting local positions captured in Awake. They stay at zero for an unassigned slot, but
	/// the reset methods return early for such slots anyway.
	/// </summary>
	private Vector3 item1Pos;
	private Vector3 item2Pos;
	private Vector3 item3Pos;
	private Vector3 item4Pos;
	private Vector3 item5Pos;
	/// <summary>
	/// Written only by OnTappedItem with whatever tag the caller passes, and empty until the first
	/// tap.
	/// </summary>
	public string tappedItem = string.Empty;

	/// <summary>
	/// Unity runs Awake before OnEnable on the same object, so the saved positions exist before any
	/// reset callback is registered.
	/// </summary>
	void Awake () {
		itemList = new List<string>();
		// nullの場合は、そもそもアイテムでは無いのでなにもしない
		if (item1 != null) {
			// 初期表示位置を保持して、非表示にしておく
			item1Pos = item1.gameObject.transform.localPosition;
			item1.SetActive(false);
		}
		if (item2 != null) {
			// 初期表示位置を保持して、非表示にしておく
			item2Pos = item2.gameObject.transform.localPosition;
			item2.SetActive(false);
		}
		if (item3 != null) {
			// 初期表示位置を保持して、非表示にしておく
			item3Pos = item3.gameObject.transform.localPosition;
			item3.SetActive(false);
		}
		if (item4 != null) {
			// 初期表示位置を保持して、非表示にしておく
			item4Pos = item4.gameObject.transform.localPosition;
			item4.SetActive(false);
		}
		if (item5 != null) {
			// 初期表示位置を保持して、非表示にしておく
			item5Pos = item5.gameObject.transform.localPosition;
			item5.SetActive(false);
		}
	}
	
	void OnEnable () {
		// Looked up by tag. If no object has the tag, no callback is registered and items are
		// reset only through direct calls.
		GameObject managerObj = GameObject.FindGameObjectWithTag("Manager");
		if (managerObj != null) {
			managerObj.GetComponent<ActionManager>().AddCallback(new ActionManager.Callback(this.ResetItem1Pos));
			managerObj.GetComponent<ActionManager>().AddCallback(new ActionManager.Callback(this.ResetItem2Pos));
			managerObj.GetComponent<ActionManager>().AddCallback(new ActionManager.Callback(this.ResetItem3Pos));
			managerObj.GetComponent<ActionManager>().AddCallback(new ActionManager.Callback(this.ResetItem4Pos));
			managerObj.GetComponent<ActionManager>().AddCallback(new ActionManager.Callback(this.ResetItem5Pos));
		}
	}

	public void OnTappedItem (string tag) {
		tappedItem = tag;
	}

	/// <summary>
	/// 虫眼鏡S：位置リセット
	/// </summary>
	public void ResetItem1Pos () {
		// Returning early for an unassigned slot lets ResetAllItemPos call all five resets
		// whatever subset of items the scene uses.
		if (item1 == null) return; 
		item1.transform.localPosition = new Vector3(item1Pos.x, item1Pos.y, item1Pos.z);
	}

	/// <summary>
	/// 虫眼鏡L：位置リセット
	/// </summary>
	public void ResetItem2Pos () {
		if (item2 == null) return; 
		item2.transform.localPosition = new Vector3(item2Pos.x, item2Pos.y, item2Pos.z);
	}

	/// <summary>
	/// ペン：位置リセット
	/// </summary>
	public void ResetItem3Pos () {
		if (item3 == null) return; 
		item3.transform.localPosition = new Vector3(item3Pos.x, item3Pos.y, item3Pos.z);
	}

	/// <summary>
	/// パズル：位置リセット
	/// </summary>
	public void ResetItem4Pos () {
		if (item4 == null) return; 
		item4.transform.localPosition = new Vector3(item4Pos.x, item4Pos.y, item4Pos.z);
	}

	/// <summary>
	/// カードリーダー：位置リセット
	/// </summary>
	public void ResetItem5Pos () {
		if (item5 == null) return; 
		item5.transform.localPosition = new Vector3(item5Pos.x, item5Pos.y, item5Pos.z);
	}

	/// <summary>
	/// アイテム位置リセット
	/// </summary>
	public void ResetAllItemPos () {
		ResetItem1Pos();
		ResetItem2Pos();
		ResetItem3Pos();
		ResetItem4Pos();
		ResetItem5Pos();
	}

	/// <summary>
	/// アイテム所持数を取得する
	/// </summary>
	public int getItemCount() {
		// A missing key returns 0, so a fresh save starts with no items.
		return PlayerPrefs.GetInt("ITEM_COUNT", 0);
	}

	// アイテム所持数
	public void setItemCount(int count) {
		PlayerPrefs.SetInt("ITEM_COUNT", count);
	}

	/// <summary>
	/// アイテム所持の状態をチェック
	/// </summary>
	public bool checkItemOwnStatus(string itemName) {
		// キーだけは最初から取得済みにしたいので、キーの場合はtrueを返す
        if(itemName == "m05_key_pop"){
			return true;
		}
		// Any saved value other than 0 counts as owned. A key that was never written reads as 0,
		// which means not owned.
		int ownStatus = PlayerPrefs.GetInt("ITEM_OWN_" + itemName, 0);
		if (ownStatus == 0) {
			return false;
		}
		else {
			return true;
		}
	}

	// アイテム所持状態をセーブ
	public void setItemOwnStatus(string itemName) {
		PlayerPrefs.SetInt("ITEM_OWN_" + itemName, 1);
	}

	public void getItemPopup(string itemName) {
		// The sprite is loaded from Resources under Item/<name> on every call, so picking up an
		// item that is already owned still shows its popup.
		itemPopupImage.GetComponent<Image>().sprite = Resources.Load<Sprite>("Item/" + itemName);
		// 既に取得済みの場合は所持数を増やさない
		if (!(checkItemOwnStatus(itemName))) {
			// 所持アイテム数を1増やす
			int itemCount = getItemCount();
			// Example: with ITEM_COUNT at 2 and the item not yet owned, the count becomes 3 and
			// ITEM_OWN_<name> is set to 1. A second call for the same name leaves the count at 3.
			// The key item always reads as owned, so it never reaches this step and is never
			// counted.
			setItemCount(itemCount + 1);
			// 今後判定のため所持をセーブしておく
			setItemOwnStatus(itemName);
		}
		// The panel stays open until hideItemPop is called.
		itemPopPanel.SetActive(true);
	}

	/// <summary>
	/// Counts and saves ownership the same way as getItemPopup but leaves the popup image and panel
	/// untouched.
	/// </summary>
	public void getItemNonPop(string itemName) {
		// 既に取得済みの場合は所持数を増やさない
		if (!(checkItemOwnStatus(itemName))) {
			// 所持アイテム数を1増やす
			int itemCount = getItemCount();
			setItemCount(itemCount + 1);
			// 今後判定のため所持をセーブしておく
			setItemOwnStatus(itemName);
		}
	}
	
	public void hideItemPop() {
		itemPopPanel.SetActive(false);
	}

	// アイテムを持っているかどうかの判定
    public bool hasItem(string itemName) {
		// Gives the same result as checkItemOwnStatus, including true for the key item.
		if (checkItemOwnStatus(itemName)) {
			return true;
		}
		else {
			return false;
		}
	}
}
