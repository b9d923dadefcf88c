/*
 * Plays stage27. The way out gives the book to obj_yanky and the banana to obj_hira, and it
 * gathers three zabuton items: two from OnTapZabuA with indices 0 and 1, one from OnTapZabuB. All
 * three go on obj_boss before the key and the locked door. The other two tests each check one
 * game-over path.
 */
using UnityEngine;
using Xunit;

public class Stage27Tests : Play
{
    [Fact]
    public void WayOut()
    {
        Start("stage27");
        // Before the book drop, OnTapZabuA 0 shows no obj_zabuA1, so the book has to come first.
        Assert.DoesNotContain("obj_zabuA1", Moves("tap OnTapZabuA 0"));
        Moves("tap OnTapShelfs 2", "tap OnTapBook", "tap onTapItemGetOk", "drop item/book obj_yanky",
            "tap OnTapZabuA 0", "tap onTapItemGetOk", "tap OnTapZabuA 1", "tap onTapItemGetOk",
            "tap OnTapBanana", "tap onTapItemGetOk", "drop item/banana obj_hira", "wait 1", "tap OnTapZabuB", "tap onTapItemGetOk");
        // Two zabuton on obj_boss are not enough, and obj_anim16 stays hidden.
        Assert.DoesNotContain("obj_anim16", Moves("drop item/zabuton1 obj_boss", "drop item/zabuton2 obj_boss", "wait 1"));
        // The third drop shows obj_anim16, and the 3.5 s wait lets it finish before the door is
        // tried.
        Assert.Contains("show obj_anim16", Moves("drop item/zabuton3 obj_boss", "wait 3.5"));
        Assert.Contains("sound s_dont_open", Moves("tap onTapLockedDoor"));
        string shown = Moves("tap OnTapKey", "tap onTapItemGetOk", "drop item/key Image_door", "tap onTapLockedDoor", "wait 1");
        Assert.Contains("image clearImage ClearScene/CL1", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 27));
    }

    [Fact]
    public void TappingTheBossEndsTheRound()
    {
        Start("stage27");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapBoss", "wait 2"));
    }

    [Fact]
    public void TheDrinkEndsTheRound()
    {
        Start("stage27");
        // The drink is behind shelf 1. Picking it up and waiting four seconds is enough for GO16.
        string shown = Moves("tap OnTapShelfs 1", "tap OnTapDrink", "tap onTapItemGetOk", "wait 4");
        Assert.Contains("image gameOverImage ClearScene/GO16", shown);
    }
}
