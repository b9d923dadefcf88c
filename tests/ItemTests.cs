/*
 * Checks item pickup and use on stage2: a found item's popup and one-time count, the key counting
 * as owned from the start, dropping a bag item on an object, and DropObject putting a dragged item
 * back when the pointer leaves. A drop move names the item's tag and the target object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ItemTests : Play
{
    [Fact]
    public void AFoundItemPopsUpAndCountsOnce()
    {
        Start("stage2");
        // Getting the same item twice must add to ITEM_COUNT only once.
        string shown = Moves("tap ItemManager.getItemPopup m13_umbrella_pop", "tap ItemManager.getItemPopup m13_umbrella_pop");
        Assert.Contains("image itemPopupImage Item/m13_umbrella_pop", shown);
        Assert.Contains("show itemPopPanel", shown);
        Assert.Equal(1, PlayerPrefs.GetInt("ITEM_COUNT"));
        Assert.Equal(1, PlayerPrefs.GetInt("ITEM_OWN_m13_umbrella_pop"));
    }

    [Fact]
    public void TheKeyCountsAsOwnedFromTheStart()
    {
        Start("stage2");
        Moves("tap ItemManager.getItemPopup m05_key_pop");
        // The key counts as owned already, so taking it leaves the count at 0.
        Assert.Equal(0, PlayerPrefs.GetInt("ITEM_COUNT"));
    }

    [Fact]
    public void ABagItemDroppedOnAnObjectReachesTheStagesItemAction()
    {
        Start("stage2");
        // Four taps on the paper reveal the key, which is taken and lands in the first bag slot,
        // item1.
        Moves("tap OnTapPaper", "tap OnTapPaper", "tap OnTapPaper", "tap OnTapPaper", "tap onTapKey", "tap onTapItemGetOk");
        Assert.Equal("item/key", GameObject.Find("item1").tag);
        Assert.Contains("image object_door image_door_open", Moves("drop item/key Image_door"));
    }

    [Fact]
    public void AnItemNotInTheBagCannotBeDropped()
    {
        Start("stage2");
        Assert.Contains("error item/key is not in the bag", Moves("drop item/key Image_door"));
    }

    [Fact]
    public void LeavingADropTargetWhileDraggingPutsTheItemsBack()
    {
        Start("stage2");
        Moves("tap OnTapPaper", "tap OnTapPaper", "tap OnTapPaper", "tap OnTapPaper", "tap onTapKey", "tap onTapItemGetOk");
        GameObject item = GameObject.Find("item1");
        Vector3 home = item.transform.localPosition;
        DropObject target = Player.Place("Image_door", typeof(DropObject)).GetComponent<DropObject>();

        item.transform.localPosition = new Vector3(300, 200, 0);
        // With no pointerDrag the exit does nothing and the item stays where it was moved.
        target.OnPointerExit(new PointerEventData());
        Assert.Equal(300, item.transform.localPosition.x);

        // With a dragged item the exit returns it to its slot position.
        target.OnPointerExit(new PointerEventData { pointerDrag = item });
        Assert.Equal(home, item.transform.localPosition);
    }

    [Fact]
    public void ResettingItemsWithNoListenerThrows()
    {
        Start("title");
        var actions = Player.Place("Manager", typeof(ActionManager)).GetComponent<ActionManager>();
        // An ActionManager placed on its own has no listener, so ResetItem throws.
        Assert.Throws<System.NullReferenceException>(() => actions.ResetItem());
    }
}
