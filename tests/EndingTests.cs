/*
 * Plays the ending scene and checks its timed sequence, the news panel and one-time review panel
 * after Next, where each review answer leads, and the text each share button sends.
 */
using UnityEngine;
using Xunit;

public class EndingTests : Play
{
    /// <summary>
    /// Brings a fresh ending to the review panel: 26 seconds for Next to appear, then 8 more before
    /// the news panel's continue is tapped.
    /// </summary>
    private string ToReview()
    {
        Start("ending");
        return Moves("wait 26", "tap OnTapEndingNext", "wait 8", "tap onTapNewInfoNextContinue");
    }

    [Fact]
    public void TheSequenceEndsOnNextAndThePictureIsOwned()
    {
        Start("ending");
        // Entering the ending saves the picture item as owned before any time passes.
        Assert.Equal(1, PlayerPrefs.GetInt(Const.ITEM_ + Const.POP_ITEM_IMPORTANT));
        string shown = Moves("wait 24");
        Assert.Contains("show btnTwitter", shown);
        // At 24 seconds the share button is up but Next is not; Next appears within the following
        // 2.
        Assert.DoesNotContain("btnNext", shown);
        Assert.Contains("show btnNext", Moves("wait 2"));
    }

    [Fact]
    public void NextShowsTheNewsThenTheReviewTheFirstTimeOnly()
    {
        string shown = ToReview();
        Assert.Contains("show panelNewInfo", shown);
        Assert.Contains("show infoIcons", shown);
        Assert.Contains("show panelReview", shown);
        Assert.Contains("scene title", Moves("tap onTapReviewNG", "wait 0.2"));
        // The second run keeps the saved data, so the review panel is skipped and the title
        // follows directly.
        shown = ToReview() + Moves("wait 0.2");
        Assert.DoesNotContain("panelReview", shown);
        Assert.Contains("scene title", shown);
    }

    [Fact]
    public void ReviewYesOpensTheStoreThenTheTitle()
    {
        ToReview();
        string shown = Moves("tap onTapReviewOK", "wait 0.2");
        Assert.Contains("analytics PushEndReviewYes", shown);
        Assert.Contains("open https://play.google.com/store/apps/details?id=", shown);
        Assert.Contains("scene title", shown);
        ToReview();
        Application.platform = RuntimePlatform.IPhonePlayer;
        Assert.Contains("open https://itunes.apple.com/", Moves("tap onTapReviewOK"));
    }

    [Fact]
    public void TheEndingSharesTheSecretText()
    {
        Start("ending");
        Assert.Contains("\nSPステージ バックれ成功", Moves("tap onTapTwitter", "wait 1.1"));
        // The Line text has a doubled space where the Twitter text has one, so each is matched on
        // its own.
        Assert.Contains("\nSPステージ  バックれ成功", Moves("tap onTapLine"));
    }
}
