/*
 * Checks the splash on the title scene. The constructor resets the static
 * SplashManager.isShowedSplash, and xUnit makes a new instance for each test, so every test starts
 * as if the splash had never been shown. A tap on hide hides CanvasSplash at once.
 */
using UnityEngine;
using Xunit;

public class TitleTests : Play
{
    public TitleTests() => SplashManager.isShowedSplash = false;

    [Fact]
    public void TheSplashFadesInDimsThenHides()
    {
        Start("title");
        // The CanvasGroup's alpha is read directly to follow the fade.
        var panel = GameObject.Find("SplashPanel").GetComponent<CanvasGroup>();
        // After FadeIn and 1.48 s the alpha is 1. A further 1.2 s brings it to 0.3, checked to
        // three decimal places.
        Moves("tap FadeIn", "wait 1.48");
        Assert.Equal(1f, panel.alpha);
        Moves("wait 1.2");
        Assert.Equal(0.3f, panel.alpha, 3);
        Assert.NotNull(GameObject.Find("CanvasSplash"));
        // 0.2 s after the dim, CanvasSplash is hidden.
        Assert.Contains("hide CanvasSplash", Moves("wait 0.2"));
    }

    [Fact]
    public void AReloadedTitleHidesTheSplashOnceShown()
    {
        Start("title");
        // Reloading before the splash has run keeps CanvasSplash. After FadeIn and 3 s, a reload
        // finds no CanvasSplash.
        Load("title");
        Assert.NotNull(GameObject.Find("CanvasSplash"));
        Moves("tap FadeIn", "wait 3");
        Load("title");
        Assert.Null(GameObject.Find("CanvasSplash"));
    }

    [Fact]
    public void HideHidesTheSplash()
    {
        Start("title");
        Assert.Contains("hide CanvasSplash", Moves("tap hide"));
    }
}
