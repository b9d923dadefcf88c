/*
 * Plays stage 20. A rod in the tank catches a fish, the fish fed to the whale clears the overlay,
 * and the key opens the door. Fish returns the catch text. Other tests compare what the whale is
 * given: bait ends the game, and the bone ends well. Further tests check that the key returns and
 * that the tank holds one fish.
 */
using UnityEngine;
using Xunit;

public class Stage20Tests : Play
{
    /// <summary>
    /// The rod on obj_suisou and a 1.6-second wait bring the catch, and the confirm adds it as
    /// item2.
    /// </summary>
    private string Fish() => Moves("tap OnTapRod", "tap onTapItemGetOk", "drop item/rod obj_suisou", "wait 1.6", "tap onTapItemGetOk");

    [Fact]
    public void TheFishForTheWhaleAndTheKeyClear()
    {
        Start("stage20");
        Assert.Contains("image item2 itemImgFish", Fish());
        Assert.Contains("hide gameOverlap", Moves("drop item/fish obj_whale", "wait 2.5"));
        Moves("tap OnTapKey", "tap onTapItemGetOk", "drop item/key Image_door");
        Assert.Contains("image clearImage ClearScene/CL10", Moves("tap onTapLockedDoor", "wait 1"));
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 20));
    }

    [Fact]
    public void TappingTheWhaleIsGameOver()
    {
        Start("stage20");
        Assert.Contains("image gameOverImage ClearScene/GO9", Moves("tap OnTapWhale", "wait 1.5"));
    }

    [Fact]
    public void TheBaitForTheWhaleIsGameOver()
    {
        Start("stage20");
        string shown = Moves("tap OnTapLocker 1", "tap OnTapFishFood", "tap onTapItemGetOk", "drop item/fishfood obj_whale", "wait 3.5");
        // obj_anim_item1 index 0 plays for the bait and index 1 for the bone; only the bait
        // reaches GO10.
        Assert.Contains("show obj_anim_item1[0]", shown);
        Assert.Contains("image gameOverImage ClearScene/GO10", shown);
    }

    [Fact]
    public void TheBoneForTheWhaleEndsWell()
    {
        Start("stage20");
        string shown = Moves("tap OnTapLocker 0", "tap OnTapFishBone", "tap onTapItemGetOk", "drop item/fishbone obj_whale", "wait 3.5");
        Assert.Contains("show obj_anim_item1[1]", shown);
        Assert.Contains("hide gameOverlap", shown);
        Assert.DoesNotContain("gameOverImage", shown);
    }

    [Fact]
    public void TheKeyIsBackAfterTheWhaleIsFed()
    {
        Start("stage20");
        Moves("tap OnTapLocker 0", "tap OnTapFishBone", "tap onTapItemGetOk", "drop item/fishbone obj_whale", "wait 3.5");
        // GameObject.Find returns only active objects, so a hidden key would throw here before
        // activeSelf is read.
        Assert.True(GameObject.Find("obj_key").activeSelf);
    }

    [Fact]
    public void TheTankHoldsOneFish()
    {
        Start("stage20");
        Fish();
        // A second cast prints nothing once the single fish is taken.
        Assert.Equal("", Moves("drop item/rod obj_suisou", "wait 1.6"));
    }

    [Fact]
    public void TheDoorStaysShutBeforeTheKey()
    {
        Start("stage20");
        Assert.DoesNotContain("clearImage", Moves("tap onTapLockedDoor", "wait 1"));
    }
}
