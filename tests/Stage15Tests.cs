/*
 * Plays stage 15. The net from locker 0 catches the spider, the spider put back on its web lets
 * down a thread, and tapping the thread climbs out. The door stays shut, and the old woman and the
 * step both end the game.
 */
using UnityEngine;
using Xunit;

public class Stage15Tests : Play
{
    [Fact]
    public void TheSpiderBackOnItsWebLetsDownAThreadToClimbOut()
    {
        Start("stage15");
        string shown = Moves("tap OnTapLocker 0", "tap OnTapNet", "tap onTapItemGetOk", "drop item/net obj_spider", "tap onTapItemGetOk",
            "drop item/spider obj_web", "wait 3", "tap OnTapThread", "wait 4");
        Assert.Contains("show obj_thread", shown);
        // This stage clears with image CL18 although it is stage 15.
        Assert.Contains("image clearImage ClearScene/CL18", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 15));
    }

    [Fact]
    public void TheDoorStaysShut()
    {
        Start("stage15");
        string shown = Moves("tap onTapLockedDoor", "wait 1");
        Assert.Contains("sound s_dont_open", shown);
        Assert.DoesNotContain("clearPanel", shown);
    }

    [Fact]
    public void TappingTheOldWomanIsGameOver()
    {
        Start("stage15");
        Assert.Contains("image gameOverImage ClearScene/GO2", Moves("tap OnTapOtu", "wait 2"));
    }

    [Fact]
    public void ClimbingTheStepIsGameOver()
    {
        Start("stage15");
        // The step must be confirmed into the bag and dropped on target_step before the game ends
        // with GO4.
        Assert.Contains("image gameOverImage ClearScene/GO4", Moves("tap OnTapStep", "tap onTapItemGetOk", "drop item/step target_step", "wait 3"));
    }
}
