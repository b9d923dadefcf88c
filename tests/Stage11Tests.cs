/*
 * Plays stage 11. Two cups of tea for the old woman yield dango, and dango on the table seats her
 * so the door can open. PlaceDango performs the setup up to the dango drop. The door tests differ
 * only in whether the page is swiped away first, and the rest check the taps that end the game.
 */
using UnityEngine;
using Xunit;

public class Stage11Tests : Play
{
    private void PlaceDango()
    {
        Start("stage11");
        // The tea is dropped on obj_granma twice; one cup alone gives nothing, as
        // OneCupOfTeaGivesNoDango shows.
        Moves("tap OnTapTea", "tap onTapItemGetOk", "drop item/tea obj_granma", "wait 1", "drop item/tea obj_granma", "wait 1.5",
            "tap onTapItemGetOk", "drop item/dango obj_chabu", "wait 0.1");
    }

    [Fact]
    public void DangoOnTheTableSeatsTheOldWomanOnceThePageIsLeftAndTheDoorOpens()
    {
        PlaceDango();
        // The swipe is a separate call so the scene can change while the page is away; the wait
        // that follows lets the change show.
        Moves("swipe left");
        // Two door taps are needed to reach the clear.
        string shown = Moves("wait 0.1", "tap onTapDoor", "tap onTapDoor", "wait 1");
        Assert.Contains("image clearImage ClearScene/CL1", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 11));
    }

    [Fact]
    public void TheDoorIgnoresTapsUntilSheIsSeated()
    {
        PlaceDango();
        // Without leaving the page she is not seated, so the door object never changes.
        Assert.DoesNotContain("object_door", Moves("tap onTapDoor", "tap onTapDoor", "wait 1"));
    }

    [Fact]
    public void OneCupOfTeaGivesNoDango()
    {
        Start("stage11");
        Assert.DoesNotContain("dango", Moves("tap OnTapTea", "tap onTapItemGetOk", "drop item/tea obj_granma", "wait 3"));
    }

    [Fact]
    public void OpeningTheLockerIsGameOver()
    {
        Start("stage11");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapLocker", "wait 2"));
    }

    [Fact]
    public void TappingTheBossIsGameOver()
    {
        Start("stage11");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap onTapBoss", "wait 2"));
    }

    [Fact]
    public void TappingTheOldWomanIsGameOver()
    {
        Start("stage11");
        Assert.Contains("image gameOverImage ClearScene/GO2", Moves("tap OnTapTubone", "wait 2"));
    }

    [Fact]
    public void TappingTheTableBeforeSheSitsIsGameOver()
    {
        Start("stage11");
        Assert.Contains("image gameOverImage ClearScene/GO2", Moves("tap OnTapChabudai", "wait 3"));
    }
}
