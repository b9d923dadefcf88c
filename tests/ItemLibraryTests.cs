/*
 * Checks the items scene: only items saved as owned get a window, a tapped item's popup uses the
 * machine's language for its name and fonts, and the popup closes and Home returns to the title.
 */
using UnityEngine;
using Xunit;

public class ItemLibraryTests : Play
{
    /// <summary>
    /// Starts items for fresh saved data, saves each item as owned, then reloads items so the
    /// windows are built from those saved flags.
    /// </summary>
    private void LibraryOwning(params string[] items)
    {
        Start("items");
        foreach (string item in items) PlayerPrefs.SetInt(Const.ITEM_ + item, 1);
        Load("items");
    }

    [Fact]
    public void OnlyOwnedItemsShow()
    {
        LibraryOwning(Const.POP_ITEM_CLUB);
        // The club owns window 1; window 0 is for an item not owned here.
        Assert.Null(GameObject.Find("itemWindows[0]"));
        Assert.NotNull(GameObject.Find("itemWindows[1]"));
    }

    /// <summary>
    /// Both Chinese variants share the ZN fonts while keeping their own item names.
    /// </summary>
    [Theory]
    [InlineData(SystemLanguage.Japanese, "ゴルフクラブ", "JP")]
    [InlineData(SystemLanguage.English, "Golf Club", "EN")]
    [InlineData(SystemLanguage.Korean, "골프채", "KO")]
    [InlineData(SystemLanguage.ChineseSimplified, "高尔夫球杆", "ZN")]
    [InlineData(SystemLanguage.ChineseTraditional, "高爾夫球桿", "ZN")]
    public void ATapShowsTheItemInTheLanguage(SystemLanguage language, string name, string fonts)
    {
        Application.systemLanguage = language;
        LibraryOwning(Const.POP_ITEM_CLUB);
        string shown = Moves("tap onTapItem 1");
        Assert.Contains("image itemPopupImage Item/" + Const.POP_ITEM_CLUB, shown);
        Assert.Contains("text itemName \"" + name + "\"", shown);
        Assert.Contains("font itemName ItemTitleFont_" + fonts, shown);
        Assert.Contains("font itemDetail ItemTextFont_" + fonts, shown);
        Assert.Contains("font size itemDetail 26", shown);
        Assert.Contains("show itemPopPanel", shown);
    }

    [Fact]
    public void CloseAndHome()
    {
        Start("items");
        Moves("tap onTapItem 0");
        Assert.Contains("hide itemPopPanel", Moves("tap hideItemPop"));
        Assert.Contains("scene title", Moves("tap onTapHome", "wait 0.2"));
    }
}
