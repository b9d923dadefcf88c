/*
 * Plays stage 22. The rod from locker 1, used on the second thug, starts a scene that sends the
 * thugs away, and then two door taps clear. Rod fetches the rod, and the other tests cover the
 * thugs, the boss, the hairpiece and the door before they leave.
 */
using UnityEngine;
using Xunit;

public class Stage22Tests : Play
{
    private string Rod() => Moves("tap OnTapLocker 1", "tap onTapRod", "tap onTapItemGetOk");

    [Fact]
    public void TheRodSendsTheThugsOffAndTheDoorClears()
    {
        Start("stage22");
        Assert.Contains("image item1 itemImgRod", Rod());
        // The 10.7-second wait lets the scene play until obj_after_anim shows.
        Assert.Contains("show obj_after_anim", Moves("drop item/rod obj_yanky2", "wait 10.7"));
        Assert.Contains("image clearImage ClearScene/CL12", Moves("tap onTapDoor", "tap onTapDoor", "wait 1"));
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 22));
    }

    [Fact]
    public void TappingTheThugsIsGameOver()
    {
        Start("stage22");
        Assert.Contains("image gameOverImage ClearScene/GO12", Moves("tap onTapYanky", "wait 0.5"));
    }

    [Fact]
    public void TappingTheBossIsGameOver()
    {
        Start("stage22");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap OnTapBoss", "wait 1.5"));
    }

    [Fact]
    public void TakingTheHairpieceIsGameOver()
    {
        Start("stage22");
        Rod();
        // The rod on obj_zura brings up the hairpiece popup, and confirming it ends the game.
        Assert.Contains("image itemPopupImage Item/m28_hairpiece_pop", Moves("drop item/rod obj_zura", "wait 1.6"));
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap onTapItemGetOk", "wait 1.5"));
    }

    [Fact]
    public void TheDoorWaitsForTheThugsToLeave()
    {
        Start("stage22");
        Rod();
        // While the thugs are there, door taps and even a rod dropped on the door print nothing.
        Assert.Equal("", Moves("tap onTapDoor", "drop item/rod Image_door", "tap onTapDoor"));
    }
}
