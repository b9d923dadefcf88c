/*
 * Checks the canvas and safe area scripts on a tall screen and on the 1080 by 1920 reference shape
 * that Play sets by default.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LayoutTests : Play
{
    [Fact]
    public void ATallScreenMatchesWidthAndMovesTheBarsDown()
    {
        Start("title");
        Screen.width = 1080;
        Screen.height = 2340;
        var canvas = Player.Place("Canvas", typeof(CanvasScaler), typeof(CanvasScreenAutoFix)).GetComponent<CanvasScaler>();
        var header = Player.Place("Header", typeof(SafeArea)).GetComponent<RectTransform>();
        var items = Player.Place("Items", typeof(SafeAreaItems)).GetComponent<RectTransform>();

        Assert.Equal(0f, canvas.matchWidthOrHeight);
        // 1080x2340 is taller than the reference, so the canvas matches width and each bar moves
        // down by a fixed offset scaled by 1920/2340: the header 157 units to about 128.8, the
        // items 72 to about 59.1.
        Assert.Equal(-157f * 1920 / 2340, header.anchoredPosition.y, 3);
        Assert.Equal(-72f * 1920 / 2340, items.anchoredPosition.y, 3);
    }

    [Fact]
    public void AScreenOfTheReferenceShapeKeepsItsLayout()
    {
        Start("title");
        var canvas = Player.Place("Canvas", typeof(CanvasScaler), typeof(CanvasScreenAutoFix)).GetComponent<CanvasScaler>();
        var header = Player.Place("Header", typeof(SafeArea)).GetComponent<RectTransform>();
        var items = Player.Place("Items", typeof(SafeAreaItems)).GetComponent<RectTransform>();

        // At the reference shape the canvas matches height and neither bar moves.
        Assert.Equal(1f, canvas.matchWidthOrHeight);
        Assert.Equal(0f, header.anchoredPosition.y);
        Assert.Equal(0f, items.anchoredPosition.y);
    }
}
