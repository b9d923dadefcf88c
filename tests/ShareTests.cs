/*
 * Checks that the clear-screen share actions build the stage message in the system language and
 * attach the matching picture. Each test sets Application.systemLanguage or Application.platform
 * before Start, then asserts on the text that Moves returns. Store holds the download line that is
 * expected to follow the message directly.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class ShareTests : Play
{
    /// <summary>
    /// This is the expected tail of the non-iPhone shares tested here: a newline, then the store
    /// prefix. Because the asserts join it to the message, they also prove the message ends right
    /// before it.
    /// </summary>
    private const string Store = "\nDL→ https://play.google.com/store/apps/details?id=";

    [Theory]
    [InlineData(SystemLanguage.Japanese, "ステージ2 バックれ成功", "jp")]
    [InlineData(SystemLanguage.English, "Stage2 Ditch successful!", "us")]
    [InlineData(SystemLanguage.Korean, "스테이지2 탈출 성공!", "kr")]
    [InlineData(SystemLanguage.ChineseSimplified, "关卡2 逃跑成功！", "cn")]
    [InlineData(SystemLanguage.ChineseTraditional, "關卡2 蹺班成功！", "tw")]
    public void TwitterSharesTheStageInTheLanguageWithItsPicture(SystemLanguage language, string words, string picture)
    {
        Application.systemLanguage = language;
        Start("stage2");
        // The 1.1-second wait lets the shareTwitterAtClear path finish its later step before the
        // text is read; the shareLineAtClear tests call Moves without a wait.
        string shown = Moves("tap SocialManager.shareTwitterAtClear 2", "wait 1.1");
        Assert.Contains("\n" + words + Store, shown);
        // The picture is copied to CL.png under persistentDataPath. Comparing bytes proves the
        // copy is the language's file from streamingAssets/share, so English maps to
        // sns_safe_us.png.
        string copy = Path.Combine(Application.persistentDataPath, "CL.png");
        Assert.Contains("picture " + copy, shown);
        Assert.Equal(File.ReadAllBytes(Path.Combine(Application.streamingAssetsPath, "share", "sns_safe_" + picture + ".png")), File.ReadAllBytes(copy));
    }

    [Fact]
    public void OnIPhoneTheShareGivesTheAppStoreAddressOfTheLanguage()
    {
        Application.systemLanguage = SystemLanguage.English;
        Application.platform = RuntimePlatform.IPhonePlayer;
        Start("stage2");
        Assert.Contains("\nDL→ https://itunes.apple.com/us/app/", Moves("tap SocialManager.shareLineAtClear 2"));
    }

    [Fact]
    public void LineSharesTheTextOnly()
    {
        Application.systemLanguage = SystemLanguage.English;
        Start("stage2");
        string shown = Moves("tap SocialManager.shareLineAtClear 2");
        Assert.Contains("line \"", shown);
        Assert.Contains("\nStage2 Ditch successful!" + Store, shown);
        // The shareLineAtClear output must carry no picture line at all, unlike the Twitter share.
        Assert.DoesNotContain("picture", shown);
    }

    [Fact]
    public void TheSecretStagesShareTheirOwnText()
    {
        Start("sp");
        Assert.Contains("\nSPステージ バックれ成功" + Store, Moves("tap SocialManager.shareTwitterAtClear 31", "wait 1.1"));
        // The Line text for stage 31 has two spaces where the Twitter text has one, so each share
        // keeps its own string.
        Assert.Contains("\nSPステージ  バックれ成功" + Store, Moves("tap SocialManager.shareLineAtClear 31"));
    }
}
