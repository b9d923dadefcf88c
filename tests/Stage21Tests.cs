/*
 * Plays stage 21. Records are collected and a pair is placed on the two tables. Records 2 and 4
 * start the dance that removes the boss, and the other pair tested ends the game. Records gathers
 * the records, and the tests cover the clear, a wrong pair, one record per table and the locked
 * door.
 */
using UnityEngine;
using Xunit;

public class Stage21Tests : Play
{
    /// <summary>
    /// Three clock taps share one confirm, so the clocks yield a single item, while record 2 and
    /// record 1 are each confirmed on their own.
    /// </summary>
    private string Records() => Moves("tap OnTapRecord 2", "tap onTapItemGetOk", "tap OnTapClock 1", "tap OnTapClock 2",
        "tap OnTapClock 3", "tap onTapItemGetOk", "tap OnTapRecord 1", "tap onTapItemGetOk");

    [Fact]
    public void RecordsTwoAndFourStartTheDanceAndTheKeyClears()
    {
        Start("stage21");
        Records();
        Assert.Contains("show obj_anim11", Moves("drop item/record2 obj_tableL", "drop item/record4 obj_tableR"));
        // The 13.1-second wait covers the dance until the boss is hidden.
        Assert.Contains("hide obj_boss", Moves("wait 13.1"));
        Moves("tap OnTapKey", "tap onTapItemGetOk", "drop item/key Image_door");
        Assert.Contains("image clearImage ClearScene/CL11", Moves("tap onTapLockedDoor", "wait 1"));
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 21));
    }

    [Fact]
    public void TappingTheBossIsGameOver()
    {
        Start("stage21");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap onTapBoss", "wait 1.5"));
    }

    [Fact]
    public void AnyOtherPairIsGameOver()
    {
        Start("stage21");
        Records();
        // The pair record1 and record2 plays obj_anim12 and reaches GO11 within 7.5 seconds.
        string shown = Moves("drop item/record1 obj_tableL", "drop item/record2 obj_tableR", "wait 7.5");
        Assert.Contains("show obj_anim12", shown);
        Assert.Contains("image gameOverImage ClearScene/GO11", shown);
    }

    [Fact]
    public void ATableTakesOneRecord()
    {
        Start("stage21");
        Records();
        Moves("drop item/record1 obj_tableL");
        // A table that already holds a record ignores a second one and prints nothing.
        Assert.Equal("", Moves("drop item/record2 obj_tableL"));
    }

    [Fact]
    public void TheDoorStaysShutBeforeTheKey()
    {
        Start("stage21");
        Assert.DoesNotContain("clearImage", Moves("tap onTapLockedDoor", "wait 1"));
    }
}
