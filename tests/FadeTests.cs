/*
 * Checks SceneFader's three fades against a placed Image set as the fade target: a fade out that
 * loads a scene after its duration, one that shows a text on black before loading, and an
 * out-and-in that loads nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FadeTests : Play
{
    /// <summary>
    /// Places an object named fade with an Image and hands it to the fader; each test calls this
    /// before fading.
    /// </summary>
    private static Image Target()
    {
        GameObject target = Player.Place("fade");
        SceneFader.Instance.setFadeTarget(target);
        return target.GetComponent<Image>();
    }

    [Fact]
    public void FadeOutToSceneBlacksOutThenLoads()
    {
        Start("title");
        Target();
        SceneFader.Instance.FadeOutToScene("select", 1f);
        // With a 1 second fade the load has not happened at 0.98 but has by 1.02.
        Assert.DoesNotContain("scene select", Moves("wait 0.98"));
        Assert.Contains("scene select", Moves("wait 0.04"));
    }

    [Fact]
    public void FadeOutWithTextShowsTheTextOnBlackThenLoads()
    {
        Start("title");
        Image fade = Target();
        Text text = Player.Place("fadeText").GetComponent<Text>();
        SceneFader.Instance.FadeOutWithText(text.gameObject, "select", 5f);
        // At 2.3 of 5 seconds the screen is already black and the text fully white; the load comes
        // between 5.2 and 5.6.
        Moves("wait 2.3");
        Assert.Equal(new Color(0, 0, 0, 1), fade.color);
        Assert.Equal(new Color(1, 1, 1, 1), text.color);
        Assert.DoesNotContain("scene select", Moves("wait 2.9"));
        Assert.Contains("scene select", Moves("wait 0.4"));
    }

    [Fact]
    public void FadeOutInReturnsToClearWithoutLoading()
    {
        Start("title");
        Image fade = Target();
        SceneFader.Instance.FadeOutIn();
        // After 1 second the screen is fully black; by 2.1 it is clear again with no scene loaded.
        Moves("wait 1");
        Assert.Equal(1f, fade.color.a);
        Assert.DoesNotContain("scene", Moves("wait 1.1"));
        Assert.Equal(0f, fade.color.a);
    }
}
