/*
 * Checks the in-stage menu: opening and closing, hint, how-to and info, retry, other stage, and
 * the sound switch, whose off setting must survive a restart with the same saved data.
 */
using UnityEngine;
using Xunit;

public class MenuTests : Play
{
    [Fact]
    public void TheMenuOpensWithTheSoundIconAndCloses()
    {
        Start("stage2");
        string shown = Moves("click btnMenu");
        Assert.Contains("image btnSound soundOn", shown);
        Assert.Contains("show menuPanel", shown);
        Assert.Contains("hide menuPanel", Moves("click btnClose"));
    }

    [Fact]
    public void HintHowToAndInfoOpen()
    {
        Start("stage2");
        string shown = Moves("click btnMenu", "click btnHint", "click btnHowto", "click btnInfo");
        Assert.Contains("show hintPanel", shown);
        Assert.Contains("show howtoPanel", shown);
        // Info opens a link, so only the open prefix is checked.
        Assert.Contains("open ", shown);
    }

    [Fact]
    public void RetryRestartsTheStage()
    {
        Start("stage2");
        Assert.Contains("scene stage2", Moves("click btnMenu", "click btnRetry"));
    }

    [Fact]
    public void OtherStageClearsTheChoiceAndGoesToSelect()
    {
        Start("stage2");
        Assert.Contains("scene select", Moves("click btnMenu", "click btnOther", "wait 0.5"));
        // Leaving by Other Stage clears isSelected so select takes a new choice.
        Assert.False(StageManager.Instance.isSelected);
    }

    [Fact]
    public void SoundOffSilencesSoundsAndMusicAndStaysOffAfterARestart()
    {
        Start("select");
        Moves("tap StageManager.selectStage 2", "tap ScreenFader.StartFade 2", "wait 0.6", "click btnMenu");
        string shown = Moves("click btnSound", "click btnClose", "tap OnTapPaper");
        Assert.Contains("image btnSound soundOff", shown);
        // Turning sound off stops the music, and later taps play no effect sounds.
        Assert.Contains("sound stopped BGM_take2_192bit", shown);
        Assert.DoesNotContain("sound s_", shown);

        Start("select");
        // After the restart nothing plays on select, since the saved setting is still off.
        Assert.DoesNotContain("sound", Shown);
        Assert.Contains("image btnSound soundOff", Moves("tap StageManager.selectStage 2", "tap ScreenFader.StartFade 2", "wait 0.6", "click btnMenu"));
        // Switching back on makes the next tap's effect sound play again.
        shown = Moves("click btnSound", "tap OnTapPaper");
        Assert.Contains("image btnSound soundOn", shown);
        Assert.Contains("sound s_set", shown);
    }
}
