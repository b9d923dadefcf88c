/*
 * Plays stage 17. Glasses turn the man in locker 1 into a hero, the hero beats the monster for the
 * key, and the key opens the door. HeroOutOfLocker performs the change and returns its text. The
 * other tests check the game-over routes, the locked door, and that the changed man stays gone.
 */
using UnityEngine;
using Xunit;

public class Stage17Tests : Play
{
    /// <summary>
    /// Locker 1 must be open for obj_saenaiman to take the glasses, and the 4-second wait lets the
    /// change finish.
    /// </summary>
    private string HeroOutOfLocker() => Moves("tap OnTapHeroglass", "tap onTapItemGetOk", "tap OnTapLocker 1",
        "drop item/heroglass obj_saenaiman", "wait 4");

    [Fact]
    public void TheHeroBeatsTheMonsterAndTheKeyOpensTheDoor()
    {
        Start("stage17");
        Assert.Contains("show obj_hero", HeroOutOfLocker());
        Assert.Contains("show obj_key", Moves("tap OnTapHero", "tap onTapItemGetOk", "drop item/hero obj_kaiju", "wait 5"));
        string shown = Moves("tap OnTapKey", "tap onTapItemGetOk", "drop item/key Image_door", "tap onTapLockedDoor", "wait 1");
        Assert.Contains("image clearImage ClearScene/CL8", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 17));
    }

    [Fact]
    public void OpeningTheFirstLockerIsGameOver()
    {
        Start("stage17");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapLocker 0", "wait 1.5"));
    }

    [Fact]
    public void TheSpoonOnTheManIsGameOver()
    {
        Start("stage17");
        string shown = Moves("tap OnTapSpoon", "tap onTapItemGetOk", "tap OnTapLocker 1", "drop item/spoon obj_saenaiman", "wait 2.5");
        Assert.Contains("image gameOverImage ClearScene/GO6", shown);
    }

    [Fact]
    public void TappingTheMonsterIsGameOver()
    {
        Start("stage17");
        Assert.Contains("image gameOverImage ClearScene/GO7", Moves("tap OnTapKaiju", "wait 2.5"));
    }

    [Fact]
    public void TheDoorStaysShutBeforeTheKey()
    {
        Start("stage17");
        string shown = Moves("tap onTapLockedDoor", "wait 1");
        Assert.Contains("sound s_dont_open", shown);
        Assert.DoesNotContain("clearImage", shown);
    }

    [Fact]
    public void TheChangedManNoLongerShowsInTheLocker()
    {
        Start("stage17");
        HeroOutOfLocker();
        // Locker 1 is tapped twice to close and reopen it. Each output line is checked for ending
        // exactly in obj_saenai, so longer names such as obj_saenaiman do not count.
        Assert.DoesNotContain(Moves("tap OnTapLocker 1", "tap OnTapLocker 1").Split('\n'), line => line.EndsWith("show obj_saenai"));
    }
}
