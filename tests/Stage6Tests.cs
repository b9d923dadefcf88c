/*
 * TakePapers restarts stage6 and takes two papers: they are tapped as OnTapPaper2 and OnTapPaper3
 * but carried as item/paper1 and item/paper2. Each paper fed to obj_yagi counts. One feed shows
 * obj_hun, and two show obj_hun2 and then obj_key. Either paper in obj_shredder brings obj_hira
 * and GO5.
 */
using UnityEngine;
using Xunit;

public class Stage6Tests : Play
{
    private void TakePapers()
    {
        Start("stage6");
        Moves("tap OnTapPaper2", "tap onTapItemGetOk", "tap OnTapPaper3", "tap onTapItemGetOk");
    }

    [Fact]
    public void TheGoatFedTwiceGivesUpTheKey()
    {
        TakePapers();
        // The 2 s waits let each feed finish before the next drop.
        string shown = Moves("drop item/paper1 obj_yagi", "wait 2", "drop item/paper2 obj_yagi", "wait 2");
        Assert.Contains("show obj_hun2", shown);
        Assert.Contains("show obj_key", shown);
        shown = Moves("tap onTapKey", "tap onTapItemGetOk", "drop item/key Image_door", "tap onTapDoor", "wait 1");
        Assert.Contains("image clearImage ClearScene/CL3", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 6));
    }

    [Fact]
    public void OneFeedingGivesNoKeyYet()
    {
        TakePapers();
        // A single feed, even with paper2, shows obj_hun without the key and hides gameOverlap
        // again.
        string shown = Moves("drop item/paper2 obj_yagi", "wait 2");
        Assert.Contains("show obj_hun", shown);
        Assert.DoesNotContain("show obj_key", shown);
        Assert.Contains("hide gameOverlap", shown);
    }

    [Fact]
    public void TappingTheBossEndsTheGame()
    {
        Start("stage6");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapBoss", "wait 1.1"));
    }

    [Theory]
    [InlineData("item/paper1")]
    [InlineData("item/paper2")]
    public void APaperInTheShredderEndsTheGame(string paper)
    {
        TakePapers();
        // Both papers must give the same shredder result, so the theory runs once with each.
        string shown = Moves("drop " + paper + " obj_shredder", "wait 1.7");
        Assert.Contains("show obj_hira", shown);
        Assert.Contains("image gameOverImage ClearScene/GO5", shown);
    }
}
