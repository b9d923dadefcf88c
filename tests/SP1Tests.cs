/*
 * Plays the sp stage: the key from the pot opens the door, which then leads to the spa scene as
 * stage 32, while the door stays locked if the key is dropped elsewhere.
 */
using Xunit;

public class SP1Tests : Play
{
    /// <summary>
    /// Opens the second pot, takes the key and confirms, leaving it in the bag.
    /// </summary>
    private void GetKey() => Moves("tap OnTapPot2", "tap OnTapKey", "tap onTapItemGetOk");

    [Fact]
    public void TheKeyFromThePotOpensTheDoorAndTheSceneLeadsToSpa()
    {
        Start("sp");
        GetKey();
        Assert.Contains("image object_door image_door_open", Moves("drop item/key Image_door"));
        string shown = Moves("tap onTapLockedDoor", "wait 11");
        Assert.Contains("sound s_ex", shown);
        Assert.Contains("scene spa", shown);
        Assert.Equal(32, StageManager.Instance.StageNumber);
    }

    [Fact]
    public void TheDoorStaysLockedUntilTheKeyIsDroppedOnIt()
    {
        Start("sp");
        Assert.Contains("sound s_dont_open", Moves("tap onTapLockedDoor"));
        GetKey();
        string shown = Moves("drop item/key obj_window", "tap onTapLockedDoor", "wait 11");
        Assert.Contains("sound s_dont_open", shown);
        Assert.DoesNotContain("scene spa", shown);
    }

    [Fact]
    public void TheAutoPotClosesByItselfAndOffersNoKeyOnceTaken()
    {
        Start("sp");
        // The auto pot shows obj_pot again within 2.1 seconds with no tap; once the key is taken,
        // opening it no longer shows the key.
        Assert.Contains("show obj_pot\n", Moves("tap OnTapPotAuto", "wait 2.1") + "\n");
        Moves("tap OnTapPotAuto", "tap OnTapKey", "tap onTapItemGetOk");
        Assert.DoesNotContain("show obj_key", Moves("tap OnTapPotAuto"));
    }
}
