/*
 * Checks the select screen: which stage windows exist and carry a cleared mark, the page it opens
 * on, swipes and page dots, and entering a stage. SelectWithCleared saves cleared stages and
 * reloads select so the windows are built from them.
 */
using UnityEngine;
using Xunit;

public class SelectTests : Play
{
    /// <summary>
    /// Window i is for stage i+1; null means that window was not made.
    /// </summary>
    private static GameObject Window(int i) => GameObject.Find("stageWindows[" + i + "]");

    private static int Page => GameObject.Find("Scroll View").GetComponent<SnapScrollRect>().hIndex;

    private void SelectWithCleared(params int[] stages)
    {
        Start("select");
        foreach (int stage in stages) StageManager.Instance.clearStage(stage);
        Load("select");
    }

    [Fact]
    public void ClearedStagesOpenTheNextWindowAndMarkTheirOwn()
    {
        SelectWithCleared(1, 2);
        Assert.NotNull(Window(0));
        Assert.NotNull(Window(1));
        Assert.NotNull(Window(2));
        Assert.Null(Window(3));
        // Window 1 is stage 2, cleared, so its mark shows; window 2 is stage 3, open but not
        // cleared.
        Assert.True(Window(1).transform.Find("Image").gameObject.activeSelf);
        Assert.False(Window(2).transform.Find("Image").gameObject.activeSelf);
    }

    /// <summary>
    /// Ten windows a page: clearing 9 opens window 9, still page 0; clearing 10 opens window 10,
    /// first on page 1; clearing 20 opens page 2.
    /// </summary>
    [Theory]
    [InlineData(9, 0)]
    [InlineData(10, 1)]
    [InlineData(20, 2)]
    public void ThePageOpensAtTheHighestUnlockedWindowsTen(int cleared, int page)
    {
        SelectWithCleared(cleared);
        Assert.Equal(page, Page);
    }

    [Fact]
    public void SwipesTurnPagesWithinThreeAndTheDotsFollow()
    {
        Start("select");
        // Three left swipes stop at page 2, the last, and its dot turns white; three right swipes
        // stop at 0.
        string shown = Moves("swipe left", "swipe left", "swipe left");
        Assert.Equal(2, Page);
        Assert.Contains("color pages[2] 1 1 1 1", shown);
        Moves("swipe right", "swipe right", "swipe right");
        Assert.Equal(0, Page);
        Assert.Equal(new Color(1, 1, 1, 1), GameObject.Find("pages[0]").GetComponent<UnityEngine.UI.Image>().color);
    }

    [Fact]
    public void SwipesAreIgnoredWhileAStageIsBeingEntered()
    {
        Start("select");
        // Once a stage is chosen the swipe is ignored.
        Moves("tap StageManager.selectStage 2", "swipe left");
        Assert.Equal(0, Page);
    }

    [Fact]
    public void EnteringAStageLoadsItsSceneWithItsNumber()
    {
        Start("select");
        string shown = Moves("tap StageManager.selectStage 3", "tap ScreenFader.StartFade 3", "wait 0.6");
        Assert.Contains("scene stage3", shown);
        // The label is Japanese, the language Play sets by default.
        Assert.Contains("text stageText \"ステージ3\"", shown);
        Assert.Equal(3, StageManager.Instance.StageNumber);
    }

    [Fact]
    public void HomeGoesToTheTitle()
    {
        Start("select");
        Assert.Contains("scene title", Moves("tap onTapHome", "wait 0.2"));
    }
}
