/*
 * Plays stage 13. The mohawk item on the yankee sends him through the door on the bike once the
 * page is left. CrownTheYankee is the shared setup, and the other tests cover taps that end the
 * game or do nothing.
 */
using UnityEngine;
using Xunit;

public class Stage13Tests : Play
{
    private void CrownTheYankee()
    {
        Start("stage13");
        Moves("tap OnTapMohikan", "tap onTapItemGetOk", "drop item/mohikan obj_yank", "wait 0.6");
    }

    [Fact]
    public void TheMohawkedYankeeRidesThroughTheDoorOnceThePageIsLeft()
    {
        CrownTheYankee();
        Moves("swipe left");
        // The 2-second wait after the swipe lets the bike break the door, which then shows
        // image_door_broken.
        string shown = Moves("wait 2", "tap onTapDoor", "wait 1");
        Assert.Contains("image object_door image_door_broken", shown);
        Assert.Contains("image clearImage ClearScene/CL6", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 13));
    }

    [Fact]
    public void TheDoorIgnoresTapsUntilTheBikeBreaksIt()
    {
        CrownTheYankee();
        Assert.DoesNotContain("clearPanel", Moves("tap onTapDoor", "wait 1"));
    }

    [Fact]
    public void TappingTheBossIsGameOver()
    {
        Start("stage13");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapBoss", "wait 2"));
    }

    [Fact]
    public void OnlyTheSecondLockerIsGameOver()
    {
        Start("stage13");
        // Locker index 0 is harmless; only index 1 ends the game.
        Assert.DoesNotContain("gameOver", Moves("tap OnTapLocker 0", "wait 2"));
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapLocker 1", "wait 2"));
    }

    [Fact]
    public void RidingTheBikeIsGameOver()
    {
        Start("stage13");
        Assert.Contains("image gameOverImage ClearScene/GO2", Moves("tap OnTapBike", "wait 2"));
    }
}
