/*
 * TakeHeraAndRemocon restarts stage4 and takes the hera and the remocon. With the hera on
 * obj_tennin and the remocon on obj_fan, obj_boss is hidden and the key can be taken. The theory
 * lists the taps that end the game, with the GO image number each must show.
 */
using UnityEngine;
using Xunit;

public class Stage4Tests : Play
{
    private void TakeHeraAndRemocon()
    {
        Start("stage4");
        Moves("tap OnTapHera", "tap onTapItemGetOk", "tap OnTapRemoCon", "tap onTapItemGetOk");
    }

    [Fact]
    public void TheFanAndTheHeraClearTheRoomForTheKey()
    {
        TakeHeraAndRemocon();
        // The hera is dropped before the remocon, and the 3.3 s wait lets the room clear before
        // the key is tapped.
        string shown = Moves("drop item/hera obj_tennin", "drop item/remocon obj_fan", "wait 3.3", "tap onTapKey", "tap onTapItemGetOk",
            "drop item/key Image_door", "tap onTapDoor", "wait 1");
        Assert.Contains("hide obj_boss", shown);
        Assert.Contains("image clearImage ClearScene/CL2", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 4));
    }

    [Theory]
    [InlineData("OnTapTsubone", 2)]
    [InlineData("OnTapBoss8", 1)]
    [InlineData("OnTapBoss", 1)]
    [InlineData("onTapKey", 1)]
    public void ATapOnSomeoneWatchingEndsTheGame(string tap, int end)
    {
        Start("stage4");
        // The number is appended to GO, so the row with 2 checks ClearScene/GO2.
        Assert.Contains("image gameOverImage ClearScene/GO" + end, Moves("tap " + tap, "wait 1.1"));
    }

    [Fact]
    public void TheHeraWithTheFanTurnedOffAgainStartsNothing()
    {
        TakeHeraAndRemocon();
        // Two remocon drops leave obj_fan on img_fan1, and the hera drop after them starts no
        // a_smoke1.
        string shown = Moves("drop item/remocon obj_fan", "drop item/remocon obj_fan", "drop item/hera obj_tennin", "wait 0.1");
        Assert.Contains("image obj_fan img_fan1", shown);
        Assert.DoesNotContain("a_smoke1", shown);
    }
}
