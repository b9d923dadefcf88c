/*
 * Checks GameOverManager: the delayed game-over panel with its ending picture, retry reloading the
 * stage, and the Other Stage buttons, including the ad path taken on every third tap when online
 * with an ad ready. The ad counter is a private static field, so NextOtherStageTapIsThird sets it
 * by reflection before the tap under test.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GameOverTests : Play
{
    private static GameOverManager Manager => GameObject.Find("Manager").GetComponent<GameOverManager>();

    /// <summary>
    /// Sets InterAdCount to 2 so the next Other Stage tap counts as the third.
    /// </summary>
    private static void NextOtherStageTapIsThird() =>
        typeof(GameOverManager).GetField("InterAdCount", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, 2);

    [Fact]
    public void AGameOverWaitsThenShowsItsEnding()
    {
        Start("stage2");
        int before = Player.Log.Count;
        // Ending 3 with a 1 second delay: nothing of the panel shows at 0.9, all of it by 1.0.
        Manager.StartCoroutine(Manager.doGameOver(3, 1f));
        Assert.DoesNotContain("gameOverPanel", Moves("wait 0.9"));
        Moves("wait 0.1");
        string shown = string.Join("\n", Player.Log.Skip(before));
        Assert.Contains("sound s_GO_b", shown);
        Assert.Contains("image gameOverImage ClearScene/GO3", shown);
        Assert.Contains("show gameOverPanel", shown);
    }

    [Fact]
    public void RetryReloadsTheStage()
    {
        Start("stage2");
        Assert.Contains("scene stage2", Moves("tap GameOverManager.OnTapRetryStage", "wait 0.5"));
    }

    [Fact]
    public void RetryFromAFurtherSceneOfStage10ReloadsStage10()
    {
        Start("stage10");
        Load("stage10-1");
        // The appended newline makes the match exact, so stage10-1 would not count as a reload of
        // stage10.
        Assert.Contains("scene stage10\n", Moves("tap GameOverManager.OnTapRetryStage", "wait 0.5") + "\n");
    }

    [Fact]
    public void OtherStageGoesToSelectOnce()
    {
        Start("stage2");
        string shown = Moves("tap GameOverManager.OnTapOtherStage", "tap GameOverManager.OnTapOtherStage", "wait 0.5");
        // Two quick taps must load select only once.
        Assert.Single(shown.Split('\n'), l => l.EndsWith("scene select"));
    }

    [Fact]
    public void EveryThirdOtherStageGoesThroughTheAdWhenOnline()
    {
        Start("stage2");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        NextOtherStageTapIsThird();
        // Online with an ad ready, the third tap reaches select within 0.1 seconds, sooner than
        // the 0.5 a plain tap needs offline.
        Assert.Contains("scene select", Moves("tap GameOverManager.OnTapOtherStageFromMenu", "wait 0.1"));
    }

    [Fact]
    public void WithNoAdToPlayTheThirdOtherStageStillGoesToSelect()
    {
        Start("stage2");
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        // With no ad ready the third tap takes the ordinary path to select.
        UnityAdsManager.rewardReady = false;
        NextOtherStageTapIsThird();
        Assert.Contains("scene select", Moves("tap GameOverManager.OnTapOtherStage", "wait 0.5"));
    }

    [Fact]
    public void OfflineTheThirdOtherStageWaitsAsAnyOther()
    {
        Start("stage2");
        NextOtherStageTapIsThird();
        Assert.DoesNotContain("scene select", Moves("tap GameOverManager.OnTapOtherStageFromMenu", "wait 0.1"));
        Assert.Contains("scene select", Moves("wait 0.4"));
    }

    [Fact]
    public void TheDvdHintOpensTheMenusHint()
    {
        Start("stage2");
        Assert.Contains("show hintPanel", Moves("tap GameOverManager.onTapDvdHint"));
    }
}
