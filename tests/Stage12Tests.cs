/*
 * Plays stage 12. Beer from the freezer, given to the boss mirror, makes it harmless. After that
 * the water can be taken and poured on the flower to grow the key. GiveBeer runs that opening, and
 * the tests cover the clear, the calmed mirror, the locked door and three game overs.
 */
using UnityEngine;
using Xunit;

public class Stage12Tests : Play
{
    private void GiveBeer()
    {
        Start("stage12");
        Moves("tap OnTapFrzDown", "tap OnTapBier", "tap onTapItemGetOk", "drop item/bier obj_boss", "wait 1");
    }

    [Fact]
    public void WaterFromTheTipsyMirrorGrowsTheKeyThatOpensTheDoor()
    {
        GiveBeer();
        string shown = Moves("tap OnTapWater", "tap onTapItemGetOk", "drop item/water obj_flower", "wait 2",
            "tap OnTapKey", "tap onTapItemGetOk", "drop item/key Image_door", "tap onTapLockedDoor", "wait 1");
        Assert.Contains("image clearImage ClearScene/CL5", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 12));
    }

    [Fact]
    public void AfterTheBeerTheMirrorIsSafe()
    {
        GiveBeer();
        Assert.DoesNotContain("gameOver", Moves("tap onTapBoss", "wait 2"));
    }

    [Fact]
    public void TheDoorStaysShutWithoutTheKey()
    {
        Start("stage12");
        string shown = Moves("tap onTapLockedDoor", "wait 1");
        // Without the key, the locked door only plays s_dont_open and no clear panel appears.
        Assert.Contains("sound s_dont_open", shown);
        Assert.DoesNotContain("clearPanel", shown);
    }

    [Fact]
    public void TappingTheMirrorIsGameOver()
    {
        Start("stage12");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap onTapBoss", "wait 2"));
    }

    [Fact]
    public void TakingTheWaterBeforeTheBeerIsGameOver()
    {
        Start("stage12");
        // Taking the water before the beer ends the game.
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapWater", "wait 2"));
    }

    [Fact]
    public void TakingTheBookIsGameOver()
    {
        Start("stage12");
        Assert.Contains("image gameOverImage ClearScene/GO18", Moves("tap OnTapBook", "tap onTapItemGetOk", "wait 2"));
    }
}
