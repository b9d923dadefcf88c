/*
 * GetKey restarts stage9, takes the zura from OnTapFrzUp, puts it on obj_doll and, after 7 s,
 * picks up the key. The door clears only once the key is dropped on Image_door. The statue, flower
 * and drink taps each end in their own GO image.
 */
using UnityEngine;
using Xunit;

public class Stage9Tests : Play
{
    private void GetKey()
    {
        Start("stage9");
        // The 7 s wait lets the doll's response run before the key is tapped.
        Moves("tap OnTapFrzUp", "tap OnTapZura", "tap onTapItemGetOk", "drop item/zura obj_doll", "wait 7",
            "tap OnTapKey", "tap onTapItemGetOk");
    }

    [Fact]
    public void TheKeyFromTheDollOpensTheDoor()
    {
        GetKey();
        string shown = Moves("drop item/key Image_door", "tap onTapDoor", "wait 1");
        Assert.Contains("image clearImage ClearScene/CL1", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 9));
    }

    [Fact]
    public void TheDoorStaysShutUntilTheKeyIsUsed()
    {
        GetKey();
        // Holding the key is not enough: a door tap plays s_dont_open and shows no clearPanel.
        string shown = Moves("tap onTapDoor", "wait 1");
        Assert.Contains("sound s_dont_open", shown);
        Assert.DoesNotContain("clearPanel", shown);
    }

    [Fact]
    public void TappingTheStatueIsGameOver()
    {
        Start("stage9");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap onTapBoss", "wait 2"));
    }

    [Fact]
    public void TappingTheFlowerIsGameOver()
    {
        Start("stage9");
        // The flower needs the full 7 s to reach GO4.
        Assert.Contains("image gameOverImage ClearScene/GO4", Moves("tap OnTapFlower", "wait 7"));
    }

    [Fact]
    public void TakingTheDrinkIsGameOver()
    {
        Start("stage9");
        // The drink is behind OnTapFrzDown, and four seconds after it is taken GO16 shows.
        Assert.Contains("image gameOverImage ClearScene/GO16", Moves("tap OnTapFrzDown", "tap OnTapDrink", "tap onTapItemGetOk", "wait 4"));
    }
}
