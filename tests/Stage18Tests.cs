/*
 * Plays stage 18. The boss, placed in the chair and given 3D glasses assembled from three parts,
 * leaves the key for the door. Parts collects items by tapping each one and confirming its popup.
 * The other tests check the drink game over, that taken items do not come back, and the shut door.
 */
using UnityEngine;
using Xunit;

public class Stage18Tests : Play
{
    /// <summary>
    /// Each name gets its own tap followed by onTapItemGetOk, and the texts are joined so an assert
    /// can see a popup from any step; with no names it returns "".
    /// </summary>
    private string Parts(params string[] taps)
    {
        string shown = "";
        foreach (string tap in taps) shown += Moves("tap " + tap, "tap onTapItemGetOk");
        return shown;
    }

    [Fact]
    public void TheBossInTheChairWith3dGlassesLeavesTheKey()
    {
        Start("stage18");
        Moves("tap OnTapBoss", "tap onTapItemGetOk", "drop item/boss18 obj_chair", "tap OnTapLocker");
        // The glasses popup appears only after the third part; TwoPartsMakeNoGlasses shows that
        // two are not enough.
        Assert.Contains("image itemPopupImage Item/m105_3dglasses_pop", Parts("OnTapBlueLens", "OnTapRedLens", "OnTapFrame"));
        // The first onTapItemGetOk confirms the glasses popup, and then the glasses go to the
        // seated boss.
        Moves("tap onTapItemGetOk", "drop item/3dglass obj_boss_sit", "wait 4", "tap OnTapKey", "tap onTapItemGetOk", "drop item/key Image_door");
        Assert.Contains("image clearImage ClearScene/CL1", Moves("tap onTapLockedDoor", "wait 1"));
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 18));
    }

    [Fact]
    public void TakingTheDrinkIsTheDrinkGameOver()
    {
        Start("stage18");
        string shown = Moves("tap OnTapBox2", "tap OnTapDrink", "tap onTapItemGetOk", "wait 3.5");
        Assert.Contains("image drinkPanel imageDrink3", shown);
        Assert.Contains("image gameOverImage ClearScene/GO16", shown);
    }

    [Fact]
    public void TheTakenDrinkIsNotInTheReopenedBox()
    {
        Start("stage18");
        Moves("tap OnTapBox2", "tap OnTapDrink", "tap onTapItemGetOk");
        // Tapping Box2 twice closes and reopens it, and the taken drink must not be shown again.
        Assert.DoesNotContain("show obj_drink", Moves("tap OnTapBox2", "tap OnTapBox2"));
    }

    [Fact]
    public void TwoPartsMakeNoGlasses()
    {
        Start("stage18");
        Assert.DoesNotContain("m105_3dglasses_pop", Parts("OnTapRedLens", "OnTapFrame"));
    }

    [Fact]
    public void TheTakenLensIsNotOfferedAgain()
    {
        Start("stage18");
        Moves("tap OnTapLocker");
        Parts("OnTapBlueLens");
        // The second tap pair reopens the locker, where the taken blue lens must be missing.
        Assert.DoesNotContain("show obj_blue_lens", Moves("tap OnTapLocker", "tap OnTapLocker"));
    }

    [Fact]
    public void TheDoorStaysShutBeforeTheKey()
    {
        Start("stage18");
        Assert.DoesNotContain("clearImage", Moves("tap onTapLockedDoor", "wait 1"));
    }
}
