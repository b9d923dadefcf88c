/*
 * Page swipes the view and waits 0.1 s. Take restarts stage3, opens the given locker and takes one
 * item. The clear needs the club dropped on obj_boss, then the page left and entered again, after
 * which the door opens. The umbrella on the boss and the club on obj_turf1 each end in GO1.
 */
using UnityEngine;
using Xunit;

public class Stage3Tests : Play
{
    private string Page(string way) => Moves("swipe " + way, "wait 0.1");

    private void Take(int locker, string tap)
    {
        Start("stage3");
        Moves("tap OnTapLocker " + locker, "tap " + tap, "tap onTapItemGetOk");
    }

    [Fact]
    public void TheClubByTheBossThenAWalkAwayAndBackOpensTheDoor()
    {
        Take(1, "onTapClub");
        Page("left");
        // Right after the club drop, a door tap does not open the door.
        string shown = Moves("drop item/club obj_boss", "wait 0.1", "tap onTapDoor");
        Assert.DoesNotContain("image_door_open", shown);
        Page("right");
        // Swiping right and back left is what lets obj_boss_play show. The door is then tapped
        // twice.
        shown = Page("left") + Moves("tap onTapDoor", "tap onTapDoor", "wait 1");
        Assert.Contains("show obj_boss_play", shown);
        Assert.Contains("image clearImage ClearScene/CL1", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 3));
    }

    [Fact]
    public void TappingTheBossWakesHim()
    {
        Start("stage3");
        // 1.1 s is long enough for the boss tap to reach GO1.
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapBoss", "wait 1.1"));
    }

    [Fact]
    public void TheUmbrellaOnTheBossEndsTheGame()
    {
        Take(0, "onTapUmbrella");
        string shown = Moves("drop item/umbrella obj_boss", "wait 1.1");
        Assert.Contains("show obj_boss_umbrella", shown);
        Assert.Contains("image gameOverImage ClearScene/GO1", shown);
    }

    [Fact]
    public void PlayingGolfOnTheTurfEndsTheGame()
    {
        Take(1, "onTapClub");
        string shown = Moves("drop item/club obj_turf1", "wait 1.5");
        Assert.Contains("show obj_hira_play", shown);
        Assert.Contains("image gameOverImage ClearScene/GO1", shown);
    }
}
