/*
 * Runs ClearManager.doClear on stage scenes and checks what a clear shows and saves, how the
 * share, Next and review buttons act, and that select afterwards opens on the right window and
 * page. Each test starts a scene with fresh saved data, runs the clear coroutine through Clear,
 * then plays moves and reads the player's log.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ClearTests : Play
{
    /// <summary>
    /// Starts the clear coroutine for the given ending id and stage, plays 0.2 seconds, and returns
    /// only the log lines added since, so lines from starting the scene can't satisfy the asserts.
    /// </summary>
    private string Clear(int id, int stage)
    {
        var clear = GameObject.Find("Manager").GetComponent<ClearManager>();
        int before = Player.Log.Count;
        clear.StartCoroutine(clear.doClear(id, stage));
        Moves("wait 0.2");
        return string.Join("\n", Player.Log.Skip(before));
    }

    [Fact]
    public void AClearShowsItsEndingSavesTheStageAndCountsTheTenth()
    {
        Start("stage10");
        string shown = Clear(3, 10);
        Assert.Contains("sound s_CL_b", shown);
        Assert.Contains("image clearImage ClearScene/CL3", shown);
        Assert.Contains("show clearPanel", shown);
        Assert.Contains("analytics ST_10_Clear", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 10));
    }

    [Fact]
    public void OtherStagesSendNoAnalytics()
    {
        Start("stage2");
        Assert.DoesNotContain("analytics", Clear(1, 2));
    }

    [Fact]
    public void TheShareButtonsShareTheEndingReached()
    {
        Start("sp");
        // Ending 31 cleared on the sp scene; the Line share text then names the SP stage.
        Clear(31, 31);
        Assert.Contains("SPステージ", Moves("click btnClShareLine"));
    }

    [Fact]
    public void NextGoesToSelectWithTheNextWindowOpenAlsoAfterARestart()
    {
        Start("stage2");
        Clear(1, 2);
        string shown = Moves("tap ClearManager.OnTapNext", "wait 0.6");
        Assert.Contains("scene select", shown);
        Assert.NotNull(GameObject.Find("stageWindows[2]"));
        // Starting select again restarts with the same saved data, so window 2 must come from what
        // the clear saved.
        Start("select");
        Assert.NotNull(GameObject.Find("stageWindows[2]"));
    }

    [Fact]
    public void NextAfterStage30GoesToStage31EveryTime()
    {
        // Playing the ending first saves the picture as owned; Next after clearing stage 30 must
        // still load sp and set the stage number to 31.
        Start("ending");
        Start("stage30");
        Clear(17, 30);
        Assert.Contains("scene sp", Moves("tap ClearManager.OnTapNext", "wait 0.7"));
        Assert.Equal(31, StageManager.Instance.StageNumber);
    }

    [Fact]
    public void ReviewOpensTheStore()
    {
        Start("stage2");
        Assert.Contains("open https://play.google.com/store/apps/details?id=", Moves("tap ClearManager.onTapReview"));
        // The platform picks the store: Android and iPhone open different store addresses.
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("open https://itunes.apple.com/", Moves("tap ClearManager.onTapReview"));
    }

    [Fact]
    public void TheChineseHeaderStaysOneAndAHalfHighAfterASecondClear()
    {
        Application.systemLanguage = SystemLanguage.ChineseSimplified;
        Start("stage2");
        Clear(1, 2);
        // A second clear must leave the header's y scale at 1.5, not scale it again to 2.25.
        Clear(1, 2);
        Assert.Equal(1.5f, GameObject.FindGameObjectWithTag("CL/headertext").transform.localScale.y);
    }

    [Fact]
    public void BackOnSelectSwipesTurnAndAnotherStageCanBeEntered()
    {
        Start("select");
        Moves("tap StageManager.selectStage 2", "tap ScreenFader.StartFade 2", "wait 0.6");
        Clear(1, 2);
        // Swipes are ignored while a stage is being entered, so this checks that coming back
        // through Next leaves select taking swipes and a new stage choice.
        Moves("tap ClearManager.OnTapNext", "wait 0.6", "swipe left");
        Assert.Equal(1, GameObject.Find("Scroll View").GetComponent<SnapScrollRect>().hIndex);
        Assert.Contains("scene stage3", Moves("tap StageManager.selectStage 3", "tap ScreenFader.StartFade 3", "wait 0.6"));
    }
}
