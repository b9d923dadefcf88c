/*
 * Stage2 hides a key and a switch under the papers. TakeKey restarts the scene, taps the paper
 * four times and takes the key, so each test that calls it begins holding the key. The switch and
 * the hole lead to the clear, while the key in the door calls the boss.
 */
using UnityEngine;
using Xunit;

public class Stage2Tests : Play
{
    private string TakeKey()
    {
        Start("stage2");
        // Four paper taps are needed, because the key only shows on the fourth, as
        // TheKeyShowsOnlyWithTheFourthPaper checks.
        return Moves("tap OnTapPaper", "tap OnTapPaper", "tap OnTapPaper", "tap OnTapPaper", "tap onTapKey", "tap onTapItemGetOk");
    }

    [Fact]
    public void TheSwitchUnderThePapersOpensTheHoleOut()
    {
        TakeKey();
        // A fifth paper tap comes before the switch, and the switch then opens obj_hole.
        string shown = Moves("tap OnTapPaper", "tap OnTapSwitch", "wait 1", "tap OnTapHole", "wait 1");
        Assert.Contains("show obj_hole", shown);
        Assert.Contains("image clearImage ClearScene/CL1", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 2));
    }

    [Fact]
    public void TheKeyInTheDoorCallsTheBoss()
    {
        TakeKey();
        string shown = Moves("drop item/key Image_door", "wait 1.1");
        Assert.Contains("show obj_boss", shown);
        Assert.Contains("image gameOverImage ClearScene/GO1", shown);
    }

    [Fact]
    public void TheKeyShowsOnlyWithTheFourthPaper()
    {
        Start("stage2");
        Assert.DoesNotContain("show object_key", Moves("tap OnTapPaper", "tap OnTapPaper", "tap OnTapPaper"));
        string shown = Moves("tap OnTapPaper");
        Assert.Contains("show object_key", shown);
        // The fourth tap shows object_key but not yet obj_switch.
        Assert.DoesNotContain("show obj_switch", shown);
    }

    [Fact]
    public void TheKeyOnAnotherObjectDoesNothing()
    {
        TakeKey();
        // Dropping the key on obj_boss starts no game over within 1.5 s.
        Assert.DoesNotContain("gameOverPanel", Moves("drop item/key obj_boss", "wait 1.5"));
    }
}
