/*
 * Sets stage28's three lamps by tapping them and then presses OnTapButton. The lamp taps made
 * before the press decide whether the key appears or the boss comes.
 */
using UnityEngine;
using Xunit;

public class Stage28Tests : Play
{
    [Fact]
    public void WayOut()
    {
        Start("stage28");
        // Lamp 1 tapped once and lamp 2 tapped twice is the set that gives the key. The assert
        // checks lamp 2's image after its second tap.
        Assert.Contains("image obj_lamps[2] image_lamps[2]", Moves("tap OnTapLamp 1", "tap OnTapLamp 2", "tap OnTapLamp 2"));
        Assert.Contains("show obj_key", Moves("tap OnTapButton"));
        Assert.Contains("sound s_dont_open", Moves("tap onTapLockedDoor"));
        // The button is pressed again before the key is taken, and the whole clear sequence must
        // not mention obj_boss.
        string shown = Moves("tap OnTapButton", "tap OnTapKey", "tap onTapItemGetOk", "drop item/key Image_door", "tap onTapLockedDoor", "wait 1");
        Assert.DoesNotContain("obj_boss", shown);
        Assert.Contains("image clearImage ClearScene/CL1", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 28));
    }

    [Fact]
    public void AWrongColourBringsTheBoss()
    {
        Start("stage28");
        // The extra tap on lamp 0 changes the set, so the button brings obj_boss and GO1 instead
        // of the key.
        string shown = Moves("tap OnTapLamp 0", "tap OnTapLamp 1", "tap OnTapLamp 2", "tap OnTapLamp 2", "tap OnTapButton", "wait 2");
        Assert.Contains("show obj_boss", shown);
        Assert.Contains("image gameOverImage ClearScene/GO1", shown);
    }
}
