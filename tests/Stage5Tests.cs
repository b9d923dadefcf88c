/*
 * TakeRemocon restarts stage5, takes the remocon and waits 3 s, returning what that showed. One
 * remocon drop on obj_fan shows obj_boss9 and lets two door taps reach the clear. Two drops show
 * obj_boss3 and leave the door shut. Taking the drink shows its panel and then GO16.
 */
using UnityEngine;
using Xunit;

public class Stage5Tests : Play
{
    private string TakeRemocon()
    {
        Start("stage5");
        // TheDoorStaysShutWhileTheFanIsOff checks this 3 s wait for no drinkPanel, so taking the
        // remocon alone starts no drink.
        return Moves("tap OnTapRemoCon", "tap onTapItemGetOk", "wait 3");
    }

    [Fact]
    public void TheBigFanBlowsTheBossAwayFromTheDoor()
    {
        TakeRemocon();
        string shown = Moves("drop item/remocon obj_fan", "tap onTapDoor", "tap onTapDoor", "wait 1");
        Assert.Contains("show obj_boss9", shown);
        Assert.Contains("image clearImage ClearScene/CL1", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 5));
    }

    [Fact]
    public void TappingTheBossEndsTheGame()
    {
        Start("stage5");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapBoss3", "wait 1.1"));
    }

    [Fact]
    public void TakingTheDrinkEndsTheGame()
    {
        Start("stage5");
        string shown = Moves("tap OnTapDrink", "tap onTapItemGetOk", "wait 3");
        // Within the 3 s, imageDrink3 and s_GO_d show before the GO16 image.
        Assert.Contains("image drinkPanel imageDrink3", shown);
        Assert.Contains("sound s_GO_d", shown);
        Assert.Contains("image gameOverImage ClearScene/GO16", shown);
    }

    [Fact]
    public void TheDoorStaysShutWhileTheFanIsOff()
    {
        Assert.DoesNotContain("drinkPanel", TakeRemocon());
        // Before any drop, the door does not open.
        Assert.DoesNotContain("image_door_open", Moves("tap onTapDoor"));
        // A second remocon drop brings obj_boss3 back, and the door tap that follows still does
        // not open the door.
        string shown = Moves("drop item/remocon obj_fan", "drop item/remocon obj_fan", "tap onTapDoor");
        Assert.Contains("show obj_boss3", shown);
        Assert.DoesNotContain("image_door_open", shown);
    }
}
