/*
 * Plays stage26. In the way out the tobacco goes on obj_boss before the box is opened, and the
 * hole then clears. The theory pairs each tap with the ClearScene image it must show after two
 * seconds. The hammer on obj_statue gives the same GO2 as the OnTapOtubone tap.
 */
using UnityEngine;
using Xunit;

public class Stage26Tests : Play
{
    [Fact]
    public void WayOut()
    {
        Start("stage26");
        // Before the tobacco drop, a box tap shows no obj_box12.
        Assert.DoesNotContain("obj_box12", Moves("tap OnTapBox"));
        Moves("tap OnTapTobacco", "tap onTapItemGetOk", "drop item/tobacco obj_boss", "wait 2", "tap OnTapBox", "wait 4");
        // A second box tap, after the four-second wait, must not show obj_box12 either.
        Assert.DoesNotContain("obj_box12", Moves("tap OnTapBox"));
        string shown = Moves("tap OnTapHole", "wait 1.5");
        Assert.Contains("image clearImage ClearScene/CL16", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 26));
    }

    [Theory]
    [InlineData("tap OnTapBoss", "GO1")]
    [InlineData("tap OnTapBoss2", "GO1")]
    [InlineData("tap OnTapOtubone", "GO2")]
    public void GameOver(string move, string end)
    {
        Start("stage26");
        Assert.Contains("image gameOverImage ClearScene/" + end, Moves(move, "wait 2"));
    }

    [Fact]
    public void TheHammerOnTheStatueBringsTheOtubone()
    {
        Start("stage26");
        string shown = Moves("tap OnTapHammder", "tap onTapItemGetOk", "drop item/hammer obj_statue", "wait 2");
        Assert.Contains("image gameOverImage ClearScene/GO2", shown);
    }
}
