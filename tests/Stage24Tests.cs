/*
 * Plays stage 24. The bell is rung, scissors cut the rope, and the rope goes out the opened window
 * to escape. Rope fetches the rope. The tests check that this order matters, that the door leads
 * to the otubone after the bell, and four game overs.
 */
using UnityEngine;
using Xunit;

public class Stage24Tests : Play
{
    private string Rope() => Moves("tap OnTapShelfs 2", "tap OnTapScissor", "tap onTapItemGetOk",
        "drop item/scissor obj_rope", "tap OnTapRope", "tap onTapItemGetOk");

    [Fact]
    public void WayOut()
    {
        Start("stage24");
        // The bell must come first; TheRopeBeforeTheBellBringsTheBoss shows that the other order
        // ends with GO1.
        Moves("tap OnTapBell", "wait 4");
        Rope();
        string shown = Moves("tap OnTapWindow", "drop item/rope obj_window", "wait 1");
        Assert.Contains("image clearImage ClearScene/CL14", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 24));
    }

    [Fact]
    public void TheRopeBeforeTheBellBringsTheBoss()
    {
        Start("stage24");
        Rope();
        // Without a window tap first, the rope drop does nothing.
        Assert.DoesNotContain("s_rod", Moves("drop item/rope obj_window"));
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapWindow", "drop item/rope obj_window", "wait 2"));
    }

    [Fact]
    public void TheDoorIsLockedUntilTheBellThenTheOtuboneIsThere()
    {
        Start("stage24");
        Assert.Contains("sound s_dont_open", Moves("tap onTapLockedDoor", "wait 2"));
        // After the bell the door opens onto the otubone and ends with GO2.
        Assert.Contains("image gameOverImage ClearScene/GO2", Moves("tap OnTapBell", "wait 4", "tap onTapLockedDoor", "wait 2"));
    }

    [Theory]
    [InlineData("tap OnTapDog\nwait 9", "GO4")]
    [InlineData("tap OnTapBoss\nwait 2", "GO1")]
    [InlineData("tap OnTapOtubone\nwait 2", "GO2")]
    [InlineData("tap OnTapDrink\ntap onTapItemGetOk\nwait 4", "GO16")]
    public void GameOver(string moves, string end)
    {
        Start("stage24");
        // Each case carries its own wait; the dog case needs 9 seconds.
        Assert.Contains("image gameOverImage ClearScene/" + end, Moves(moves.Split('\n')));
    }
}
