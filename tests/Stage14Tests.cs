/*
 * Plays stage 14. A cloth from the locker rubs one of three lamps, and the genie from the middle
 * lamp, dropped on the carpet, flies off to the clear. GetCloth fetches the cloth, and the tests
 * check what each lamp does, that the cloth is used up, and the game-over routes.
 */
using UnityEngine;
using Xunit;

public class Stage14Tests : Play
{
    private void GetCloth()
    {
        Start("stage14");
        Moves("tap OnTapLocker", "tap OnTapCloth", "tap onTapItemGetOk");
    }

    [Fact]
    public void TheGenieFromTheMiddleLampFliesOffOnTheCarpet()
    {
        GetCloth();
        string shown = Moves("drop item/cloth obj_lamp2", "wait 0.1", "tap OnTapDevil", "tap onTapItemGetOk", "drop item/devil obj_carpet", "wait 5");
        Assert.Contains("image clearImage ClearScene/CL7", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 14));
    }

    [Fact]
    public void TheClothPolishesOneLampOnly()
    {
        GetCloth();
        // Lamp 3 brings out a yankee and uses up the cloth, so a second drop reports it missing
        // from the bag.
        Assert.Contains("show obj_yank_lamp", Moves("drop item/cloth obj_lamp3", "wait 0.6"));
        Assert.Contains("error item/cloth is not in the bag", Moves("drop item/cloth obj_lamp2"));
    }

    [Fact]
    public void PolishingTheFirstLampIsGameOver()
    {
        GetCloth();
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("drop item/cloth obj_lamp1", "wait 2"));
    }

    [Fact]
    public void TappingTheBossIsGameOver()
    {
        Start("stage14");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap onTapBoss", "wait 2"));
    }

    [Fact]
    public void OpeningTheDoorWithTheKeyIsGameOver()
    {
        Start("stage14");
        // The key here does not clear; using it on the door ends with GO2.
        Assert.Contains("image gameOverImage ClearScene/GO2", Moves("tap OnTapKey", "tap onTapItemGetOk", "drop item/key Image_door", "wait 2"));
    }
}
