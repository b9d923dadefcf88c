/*
 * Follows the secret scene chain: spa to spb, spc and sp2 by time, spd to the ending that grants
 * the picture, and stage 30's game over, whose Other Stage goes to sp until the picture is owned
 * and to select after.
 */
using UnityEngine;
using Xunit;

public class SecretChainTests : Play
{
    /// <summary>
    /// Tapping the door on stage 30 brings ending 2 within 1.1 seconds, then Other Stage is tapped
    /// from the game-over panel.
    /// </summary>
    private string GameOverOnStage30ThenOtherStage()
    {
        Start("stage30");
        Assert.Contains("image gameOverImage ClearScene/GO2", Moves("tap OnTapDoor", "wait 1.1"));
        return Moves("tap GameOverManager.OnTapOtherStageSP", "wait 1");
    }

    [Fact]
    public void TheTimedScenesRunFromSpaThroughSpbAndSpcToSp2()
    {
        Start("spa");
        // The waits run 12, 23 and 9 seconds; the pattern only needs the three loads in order.
        string shown = Moves("wait 12", "wait 23", "wait 9");
        Assert.Matches(@"scene spb[\s\S]*scene spc[\s\S]*scene sp2", shown);
    }

    [Fact]
    public void SpdRunsToTheEndingWhichGrantsThePictureAndGoesToTitle()
    {
        Start("spd");
        Assert.Contains("scene ending", Moves("wait 24"));
        Assert.Equal(1, PlayerPrefs.GetInt("ITEM_OWN_m207_picture_pop"));
        Assert.Contains("show btnNext", Moves("wait 26"));
        Moves("tap OnTapEndingNext", "wait 8", "tap OnTapInfoNext");
        Assert.Contains("scene title", Moves("tap onTapReviewNG", "wait 1"));
    }

    [Fact]
    public void Stage30GameOverGoesToSelectOnceThePictureIsOwned()
    {
        Start("ending");
        Assert.Contains("scene select", GameOverOnStage30ThenOtherStage());
    }

    [Fact]
    public void Stage30GameOverGoesToSpWithoutThePicture()
    {
        string shown = GameOverOnStage30ThenOtherStage();
        // The newline makes the match exact, so sp2 or spa would not count.
        Assert.Contains("scene sp\n", shown + "\n");
        Assert.DoesNotContain("scene select", shown);
    }
}
