/*
 * Checks LocalizeUtil's choices by language: the stage label's text and font on entering a stage,
 * the SP label of the secret stage, and the hint and battle command font sizes.
 */
using UnityEngine;
using Xunit;

public class LanguageTests : Play
{
    /// <summary>
    /// Both Chinese variants use the ZN font but keep their own label texts.
    /// </summary>
    [Theory]
    [InlineData(SystemLanguage.Japanese, "ステージ2", "JP")]
    [InlineData(SystemLanguage.English, "Stage2", "EN")]
    [InlineData(SystemLanguage.Korean, "스테이지2", "KO")]
    [InlineData(SystemLanguage.ChineseSimplified, "关卡2", "ZN")]
    [InlineData(SystemLanguage.ChineseTraditional, "關卡2", "ZN")]
    public void TheStageLabelFollowsTheMachinesLanguage(SystemLanguage language, string label, string font)
    {
        Application.systemLanguage = language;
        Start("stage2");
        Assert.Contains("text stageText \"" + label + "\"", Shown);
        Assert.Contains("font stageText StageNumberFont_" + font, Shown);
    }

    [Fact]
    public void TheSecretStagesLabelReadsSP()
    {
        Start("sp");
        Assert.Contains("text stageText \"SP\"", Shown);
    }

    [Fact]
    public void SizesDifferForEnglishHintsAndKoreanCommands()
    {
        Start("title");
        // The language is read at each call, so changing it after the scene starts changes the
        // sizes returned.
        Application.systemLanguage = SystemLanguage.English;
        Assert.Equal(20, LocalizeUtil.Instance.getHintFontSize());
        Assert.Equal(48, LocalizeUtil.Instance.getBattleCommandFontSize());
        Application.systemLanguage = SystemLanguage.Korean;
        Assert.Equal(24, LocalizeUtil.Instance.getHintFontSize());
        Assert.Equal(40, LocalizeUtil.Instance.getBattleCommandFontSize());
    }
}
