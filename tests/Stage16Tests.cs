/*
 * Plays stage 16. The orange on the kotatsu and the remote on the tv change the kotatsu only when
 * the page is left and then returned to. PageTwo swipes and OrangeAndTv places the items; the
 * order of these two calls decides whether the change happens. Both helpers return their text so
 * it can be joined with later output.
 */
using UnityEngine;
using Xunit;

public class Stage16Tests : Play
{
    /// <summary>
    /// Two left swipes leave the page and come back to it, which is when the change appears.
    /// </summary>
    private string PageTwo() => Moves("swipe left", "swipe left");

    private string OrangeAndTv() => Moves("tap OnTapOrange", "tap onTapItemGetOk", "tap OnTapRemoCon", "tap onTapItemGetOk",
        "drop item/orange obj_kotatu", "drop item/remocon2 obj_tv");

    [Fact]
    public void OrangeAndTvThenBackOnThePageAndTwoDoorTapsClear()
    {
        Start("stage16");
        OrangeAndTv();
        // Joining the swipe and wait output lets one assert find imgKotatu2 in either.
        Assert.Contains("image obj_kotatu imgKotatu2", PageTwo() + Moves("wait 0.1"));
        Assert.Contains("image clearImage ClearScene/CL1", Moves("tap onTapDoor", "tap onTapDoor", "wait 1"));
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 16));
    }

    [Fact]
    public void TappingTheChangedKotatsuIsGameOver()
    {
        Start("stage16");
        OrangeAndTv();
        PageTwo();
        Assert.Contains("image gameOverImage ClearScene/GO5", Moves("wait 0.1", "tap OnTapKotatu", "wait 1.5"));
    }

    [Fact]
    public void TappingTheBossesIsGameOver()
    {
        Start("stage16");
        Assert.Contains("image gameOverImage ClearScene/GO5", Moves("tap OnTapBosses", "wait 1.5"));
    }

    [Fact]
    public void NothingChangesWhileStayingOnThePageAndDoorAndKotatsuWait()
    {
        Start("stage16");
        PageTwo();
        // Here the swipes come first, so the items are placed while the page is showing and
        // nothing changes.
        string shown = OrangeAndTv() + Moves("wait 0.5", "tap onTapDoor", "tap OnTapKotatu", "wait 1.5");
        Assert.DoesNotContain("imgKotatu2", shown);
        Assert.DoesNotContain("object_door", shown);
        Assert.DoesNotContain("gameOverImage", shown);
    }

    [Fact]
    public void TurningTheTvOffAgainStopsTheChange()
    {
        Start("stage16");
        OrangeAndTv();
        // A second remote drop turns the tv off again, so the later swipes change nothing.
        Assert.Contains("image obj_tv imgTvOff", Moves("drop item/remocon2 obj_tv"));
        PageTwo();
        Assert.DoesNotContain("imgKotatu2", Moves("wait 0.5"));
    }
}
