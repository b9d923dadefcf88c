/*
 * Plays stage25 through scripted taps, drops, swipes and waits, then checks the text each batch of
 * moves returns for the images, sounds and objects it names. PutOutTheFire is shared by three
 * tests and does the fire in the order the scene needs: the snowman first, then bucket1 filled at
 * obj_watersupply, then bucket2 on obj_fire. Only with the fire out does the key path reach the
 * clear.
 */
using UnityEngine;
using Xunit;

public class Stage25Tests : Play
{
    /// <summary>
    /// Each wait gives a drop time to finish before the next tap. Only
    /// TheKeyComesOnlyAfterLeavingTheFirePage reads the returned text.
    /// </summary>
    private string PutOutTheFire() => Moves("tap OnTapSnowMan", "tap onTapItemGetOk", "drop item/snowman obj_fire", "wait 1.5",
        "tap OnTapBucket", "tap onTapItemGetOk", "drop item/bucket1 obj_watersupply", "wait 1", "tap onTapItemGetOk",
        "drop item/bucket2 obj_fire", "wait 3.5");

    [Fact]
    public void WayOut()
    {
        Start("stage25");
        // The locked door is tried before any key is held, so it must answer with s_dont_open.
        Assert.Contains("sound s_dont_open", Moves("tap onTapLockedDoor"));
        PutOutTheFire();
        string shown = Moves("tap OnTapKey", "tap onTapItemGetOk", "drop item/key Image_door", "tap onTapLockedDoor", "wait 1");
        Assert.Contains("image clearImage ClearScene/CL15", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 25));
    }

    [Fact]
    public void TheKeyComesOnlyAfterLeavingTheFirePage()
    {
        Start("stage25");
        Moves("swipe left", "swipe left");
        // After two left swipes the fire is put out, and a further second passes with no obj_key
        // shown.
        Assert.DoesNotContain("show obj_key", PutOutTheFire() + Moves("wait 1"));
        Moves("swipe right");
        // One right swipe then brings obj_key within 0.1 s.
        Assert.Contains("show obj_key", Moves("wait 0.1"));
    }

    [Fact]
    public void TheFireBurnsUntilItIsPutOut()
    {
        Start("stage25");
        PutOutTheFire();
        Assert.DoesNotContain("gameOverImage", Moves("tap OnTapFire", "wait 2"));
        // Start is called again to reset the scene, so the same tap is checked with the fire still
        // burning.
        Start("stage25");
        Assert.Contains("image gameOverImage ClearScene/GO14", Moves("tap OnTapFire", "wait 2"));
    }

    [Theory]
    [InlineData("tap OnTapWater", "GO1")]
    [InlineData("tap OnTapBoss", "GO1")]
    public void GameOver(string move, string end)
    {
        Start("stage25");
        Assert.Contains("image gameOverImage ClearScene/" + end, Moves(move, "wait 3"));
    }
}
