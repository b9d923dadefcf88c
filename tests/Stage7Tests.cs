using UnityEngine;
using Xunit;

public class Stage7Tests : Play
{
    /// <summary>
    /// PayTheStall restarts stage7, takes the coin from the locker and drops it on obj_box. Only
    /// after that do target taps fire. Shooting the hira drops the key. Shooting the pig or the
    /// bear brings obj_tubone3 or obj_boss10 and a game over.
    /// </summary>
    private void PayTheStall()
    {
        Start("stage7");
        Moves("tap OnTapLocker", "tap OnTapCoin", "tap onTapItemGetOk", "drop item/coin obj_box");
    }

    [Fact]
    public void ShootingTheHiraDropsTheKey()
    {
        PayTheStall();
        // The 1.5 s wait lets obj_key show before it is tapped.
        string shown = Moves("tap OnTapHira", "wait 1.5", "tap onTapKey", "tap onTapItemGetOk", "drop item/key Image_door", "tap onTapDoor", "wait 1");
        Assert.Contains("show obj_key", shown);
        Assert.Contains("image clearImage ClearScene/CL1", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 7));
    }

    /// <summary>
    /// Each row gives the target tap, the object that must appear and the GO number, so the pig
    /// expects GO2 and the bear GO1.
    /// </summary>
    [Theory]
    [InlineData("OnTapPig", "show obj_tubone3", 2)]
    [InlineData("OnTapBear", "show obj_boss10", 1)]
    public void AShotAtTheWrongTargetEndsTheGame(string tap, string comer, int end)
    {
        PayTheStall();
        string shown = Moves("tap " + tap, "wait 2.2");
        Assert.Contains(comer, shown);
        Assert.Contains("image gameOverImage ClearScene/GO" + end, shown);
    }

    [Fact]
    public void TappingTheBossEndsTheGame()
    {
        Start("stage7");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapBoss", "wait 1.1"));
    }

    [Fact]
    public void NothingShootsBeforeTheCoinIsPaid()
    {
        Start("stage7");
        // Without the coin, none of the three target taps plays s_gun within 2.5 s.
        Assert.DoesNotContain("s_gun", Moves("tap OnTapHira", "tap OnTapPig", "tap OnTapBear", "wait 2.5"));
    }

    [Fact]
    public void AfterTheHiraIsShotThePigNoLongerCounts()
    {
        PayTheStall();
        // Once the hira has been shot, a pig shot 1.5 s later starts no game over.
        Assert.DoesNotContain("gameOverPanel", Moves("tap OnTapHira", "wait 1.5", "tap OnTapPig", "wait 2.5"));
    }
}
