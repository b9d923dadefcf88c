/*
 * Plays stage 23. Coins go into the vending machine, the first juice seats the otubone, and a
 * 100-yen coin buys a second juice for the rich man, who leaves the key. Juice1 collects a 50 coin
 * and three 10 coins and buys juice1. The other tests check the game overs, the chabu and the
 * wrong use of the first juice.
 */
using UnityEngine;
using Xunit;

public class Stage23Tests : Play
{
    private string Juice1() => Moves("tap OnTapLocker", "tap OnTap50Yen", "tap onTapItemGetOk",
        "tap OnTap10Yen 0", "tap onTapItemGetOk", "tap OnTap10Yen 1", "tap onTapItemGetOk", "tap OnTap10Yen 2", "tap onTapItemGetOk",
        "drop item/coin50 obj_jihan", "drop item/coin10_1 obj_jihan", "drop item/coin10_2 obj_jihan", "drop item/coin10_3 obj_jihan",
        "tap onTapItemGetOk");

    [Fact]
    public void WayOut()
    {
        Start("stage23");
        // A single 50 coin buys nothing; juice1 comes only after all four coins in Juice1.
        Assert.DoesNotContain("juice1_pop", Moves("drop item/coin50 obj_jihan"));
        Juice1();
        string shown = Moves("drop item/juice1 obj_otu", "wait 2", "tap OnTap100Yen", "tap onTapItemGetOk",
            "drop item/coin obj_jihan", "tap onTapItemGetOk", "drop item/juice2 obj_hugou", "wait 3",
            "tap OnTapKey", "tap onTapItemGetOk", "drop item/key Image_door", "tap onTapLockedDoor", "wait 1");
        Assert.Contains("image clearImage ClearScene/CL13", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 23));
    }

    [Fact]
    public void TheDoorStaysShutWithoutTheKey()
    {
        Start("stage23");
        string shown = Moves("tap onTapLockedDoor", "wait 1");
        Assert.Contains("sound s_dont_open", shown);
        Assert.DoesNotContain("clearPanel", shown);
    }

    [Theory]
    [InlineData("tap OnTapBoss", "GO1")]
    [InlineData("tap OnTapOtubone", "GO2")]
    [InlineData("tap OnTapBook\ntap onTapItemGetOk", "GO18")]
    public void GameOver(string moves, string end)
    {
        Start("stage23");
        // Each case joins its moves with newlines. Adding the wait and splitting gives the
        // argument list, so the book case becomes three moves.
        Assert.Contains("image gameOverImage ClearScene/" + end, Moves((moves + "\nwait 2").Split('\n')));
    }

    [Fact]
    public void TheChabuAngersTheOtuboneUntilSheSits()
    {
        Start("stage23");
        Assert.Contains("image gameOverImage ClearScene/GO2", Moves("tap OnTapChabu", "wait 2"));
        // Start is called again to reset the stage before the second half.
        Start("stage23");
        Juice1();
        Moves("drop item/juice1 obj_otu", "wait 2");
        Assert.DoesNotContain("gameOverImage", Moves("tap OnTapChabu", "wait 2"));
    }

    [Fact]
    public void TheWarmDrinkGivenToTheRichManEndsTheRound()
    {
        Start("stage23");
        Juice1();
        // Giving juice1 to obj_hugou reaches GO13 within 1 second.
        Assert.Contains("image gameOverImage ClearScene/GO13", Moves("drop item/juice1 obj_hugou", "wait 1"));
    }
}
