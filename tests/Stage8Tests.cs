/*
 * Page swipes the view and waits 0.1 s. TakeFromTheSink restarts stage8, goes one page left and
 * takes the nekocan and the nekojarasi from the sink. The way out needs the can in obj_bowl, the
 * nekojarasi on obj_boss, and a trip right and back left, which shows img_esa_cats and obj_boss12.
 * The can alone leaves the boss in place. The onion in the bowl ends in GO3.
 */
using UnityEngine;
using Xunit;

public class Stage8Tests : Play
{
    private string Page(string way) => Moves("swipe " + way, "wait 0.1");

    private void TakeFromTheSink()
    {
        Start("stage8");
        Page("left");
        Moves("tap OnTapSink", "tap OnTapNekocan", "tap onTapItemGetOk", "tap OnTapNekojarasi", "tap onTapItemGetOk");
    }

    [Fact]
    public void TheCatsFedAndTheBossPlayedWithLeaveTheDoorFree()
    {
        TakeFromTheSink();
        string shown = Moves("drop item/nekocan obj_bowl", "drop item/nekojarasi obj_boss", "tap onTapDoor");
        // A door tap straight after the two drops does not open the door.
        Assert.DoesNotContain("image_door_open", shown);
        // After the right and left round trip the bowl and the boss change, and two door taps lead
        // to the clear.
        shown = Page("right") + Page("left") + Moves("tap onTapDoor", "tap onTapDoor", "wait 1");
        Assert.Contains("image obj_bowl img_esa_cats", shown);
        Assert.Contains("show obj_boss12", shown);
        Assert.Contains("image clearImage ClearScene/CL1", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 8));
    }

    [Fact]
    public void TheCatCanAloneDoesNotMoveTheBoss()
    {
        TakeFromTheSink();
        // This is the same round trip without the nekojarasi drop, so only the bowl image changes.
        string shown = Moves("drop item/nekocan obj_bowl") + Page("right") + Page("left") + Moves("tap onTapDoor");
        Assert.Contains("image obj_bowl img_esa_cats", shown);
        Assert.DoesNotContain("obj_boss12", shown);
        Assert.DoesNotContain("image_door_open", shown);
    }

    [Fact]
    public void TheOnionInTheBowlEndsTheGame()
    {
        Start("stage8");
        Page("left");
        // The onion comes from OnTapFrzDown. After the round trip, obj_cats_onion and GO3 show
        // within 2.1 s.
        string shown = Moves("tap OnTapFrzDown", "tap OnTapOnion", "tap onTapItemGetOk", "drop item/onion obj_bowl") + Page("right") + Page("left") + Moves("wait 2.1");
        Assert.Contains("show obj_cats_onion", shown);
        Assert.Contains("image gameOverImage ClearScene/GO3", shown);
    }

    [Fact]
    public void TappingTheBossEndsTheGame()
    {
        Start("stage8");
        // Here the boss tap is the lower-case onTapBoss.
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap onTapBoss", "wait 1.1"));
    }
}
