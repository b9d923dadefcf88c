/*
 * Plays stage 19. The pump drains the pond and reveals the turtle. The turtle, netted and put in
 * the tank, moves the keeper, and then the door clears on two taps. DrainThePond is the shared
 * setup and returns its text; the other tests cover game overs and the door before the keeper
 * moves.
 */
using UnityEngine;
using Xunit;

public class Stage19Tests : Play
{
    private string DrainThePond() => Moves("tap OnTapLocker 1", "tap OnTapPump", "tap onTapItemGetOk", "drop item/pump obj_pond", "wait 1.6");

    [Fact]
    public void TheTurtleInTheTankMovesTheKeeperAndTheDoorClears()
    {
        Start("stage19");
        Assert.Contains("show obj_kame", DrainThePond());
        // The net from locker 0 goes on obj_kame, and confirming the popup adds the turtle to the
        // bag.
        Moves("tap OnTapLocker 0", "tap OnTapNet", "tap onTapItemGetOk", "drop item/fishingnet obj_kame", "tap onTapItemGetOk");
        Assert.Contains("show obj_keeper3", Moves("drop item/kame obj_suisou", "wait 1"));
        Assert.Contains("image clearImage ClearScene/CL9", Moves("tap onTapDoor", "tap onTapDoor", "wait 1"));
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 19));
    }

    [Fact]
    public void TappingTheFullPondIsGameOver()
    {
        Start("stage19");
        Assert.Contains("image gameOverImage ClearScene/GO17", Moves("tap OnTapPond", "wait 2"));
    }

    [Fact]
    public void TappingTheTurtleIsGameOver()
    {
        Start("stage19");
        Assert.Contains("image gameOverImage ClearScene/GO8", Moves("tap OnTapKame", "wait 1.5"));
    }

    [Fact]
    public void TappingTheBossIsGameOver()
    {
        Start("stage19");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap onTapBoss", "wait 1.5"));
    }

    [Fact]
    public void TheDrainedPondIsSafe()
    {
        Start("stage19");
        DrainThePond();
        // Once the pond is drained, tapping it no longer ends the game.
        Assert.DoesNotContain("gameOverImage", Moves("tap OnTapPond", "wait 2"));
    }

    [Fact]
    public void TheDoorWaitsForTheKeeper()
    {
        Start("stage19");
        // Before the keeper moves, both door taps print nothing at all.
        Assert.Equal("", Moves("tap onTapDoor", "tap onTapDoor"));
    }
}
