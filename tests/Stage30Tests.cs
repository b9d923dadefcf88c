/*
 * Collects the rocket parts from stage30's lockers and boxes, builds rocket1 on obj_stage and
 * drops the spacesuit into it. The theory checks three taps that each end in their own ClearScene
 * image.
 */
using UnityEngine;
using Xunit;

public class Stage30Tests : Play
{
    [Fact]
    public void WayOut()
    {
        Start("stage30");
        string parts = Moves("tap OnTapRocket2", "tap onTapItemGetOk", "tap OnTapLocker", "tap OnTapRocket3", "tap onTapItemGetOk",
            "tap OnTapBox1", "tap OnTapRocket4", "tap onTapItemGetOk", "tap OnTapBox3", "tap OnTapRocket5");
        // Parts 2 to 5 are taken, but the rocket1 popup has not appeared yet.
        Assert.DoesNotContain("m191_rocket1_pop", parts);
        // Confirming the fifth part's popup is what brings up m191_rocket1_pop.
        Assert.Contains("image itemPopupImage Item/m191_rocket1_pop", Moves("tap onTapItemGetOk"));
        // The 11 s wait lets the whole sequence after the spacesuit drop run until the clear image
        // shows.
        string shown = Moves("tap onTapItemGetOk", "drop item/rocket1 obj_stage", "tap OnTapSpaceSuit", "tap onTapItemGetOk",
            "drop item/spacesuit obj_rocket1", "wait 11");
        Assert.Contains("image clearImage ClearScene/CL17", shown);
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 30));
    }

    [Theory]
    [InlineData("tap OnTapDoor", "GO2")]
    [InlineData("tap OnTapWindow", "GO15")]
    [InlineData("tap OnTapBox2", "GO1")]
    public void GameOver(string move, string end)
    {
        Start("stage30");
        Assert.Contains("image gameOverImage ClearScene/" + end, Moves(move, "wait 2"));
    }
}
