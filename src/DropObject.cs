/*
 * Logs UI drop-target pointer events on this object; the one real action is in OnPointerExit,
 * which resets every item's position when the pointer leaves during a drag. Of the event methods
 * here, the class declares only IDropHandler.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class DropObject : MonoBehaviour ,IDropHandler {

    // Use this for initialization
    void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    public void OnPointerEnter(PointerEventData pointerEventData)
    {
        Debug.Log("OnPointerEnter");
        if (pointerEventData.pointerDrag == null)
        {
            return;
        }
    }

    public void OnPointerExit(PointerEventData pointerEventData)
    {
        Debug.Log("OnPointerExit");
        // Pointer movement without a drag ends here, so items are reset only when something is
        // being dragged.
        if (pointerEventData.pointerDrag == null)
        {
            return;
        }
        GameObject.FindGameObjectWithTag("Manager").GetComponent<ItemManager>().ResetAllItemPos();       
    }

    public void OnDrop(PointerEventData e)
    {
        Debug.Log("OnDropOnDropOnDrop");
        // Returns when no object is under the pointer; otherwise only the dragged object's name is
        // logged.
        if (e.pointerEnter == null)
        {
            return;
        }

        Debug.Log("Dropped:" + e.pointerDrag.name);
    }
    public void dropped()
    {
        Debug.Log("Dropped:");
    }

    public void OnEndDrag(PointerEventData e)
    {
        Debug.Log("OnEndDragOfDoor");
    }
}
