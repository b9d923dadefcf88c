/*
 * Plays stage29. CallTheBee puts the vase on obj_stand and the flower in obj_stand_vase, which
 * calls the bee. Net takes the fishingnet from the locker. The way out needs the net dropped on
 * obj_stand_bee before the door. Leaving with the bee free, or netting obj_bee_hive, ends in GO4.
 * A separate key path through the locked door clears with CL13 rather than CL1.
 */
using UnityEngine;
using Xunit;

public class Stage29Tests : Play
{
    /// <summary>
    /// Shelf 2 is tapped a second time before shelf 1 is tapped, and only then is the flower taken.
    /// The 4.5 s wait covers what the flower drop starts.
    /// </summary>
    private string CallTheBee() => Moves("tap OnTapShelfs 2", "tap OnTapFlowerVase", "tap onTapItemGetOk", "tap OnTapShelfs 2",
        "tap OnTapShelfs 1", "tap OnTapFlower", "tap onTapItemGetOk", "drop item/vase obj_stand", "drop item/flower obj_stand_vase", "wait 4.5");

    private string Net() => Moves("tap OnTapLocker", "tap OnTapNet", "tap onTapItemGetOk");

    [Fact]
    public void WayOut()
    {
        Start("stage29");
        // While no bee is caught, a door tap shows no object_door.
        Assert.DoesNotContain("object_door", Moves("tap onTapDoor"));
        CallTheBee();
        Net();
        // The door is tapped twice after the catch, and one second is left for the clear image.
        string shown = Moves("drop item/fishingnet obj_stand_bee", "tap onTapDoor", "tap onTapDoor", "wait 1");
        Assert.Contains("image clearImage ClearScene/CL1", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 29));
    }

    [Fact]
    public void TheKeyGoesInTheBagAndOpensTheDoor()
    {
        Start("stage29");
        // Confirming the key puts itemImgKey in the item1 slot.
        Assert.Contains("image item1 itemImgKey", Moves("tap OnTapKey", "tap onTapItemGetOk"));
        Assert.Contains("image clearImage ClearScene/CL13", Moves("drop item/key Image_door", "tap onTapLockedDoor", "wait 1"));
    }

    [Fact]
    public void TheBeeStingsWhoLeavesWithoutCatchingIt()
    {
        Start("stage29");
        CallTheBee();
        Assert.Contains("image gameOverImage ClearScene/GO4", Moves("tap onTapDoor", "wait 3"));
    }

    [Fact]
    public void TheNetOnTheHiveAngersTheBees()
    {
        Start("stage29");
        Net();
        Assert.Contains("image gameOverImage ClearScene/GO4", Moves("drop item/fishingnet obj_bee_hive", "wait 5"));
    }

    [Fact]
    public void TappingTheBossEndsTheRound()
    {
        Start("stage29");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapBoss", "wait 2"));
    }
}
