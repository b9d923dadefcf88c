/*
 * Plays stage 10. The machete from the locker cuts bamboo, and Kaguya dropped on the opened window
 * brings the key for the door. GetKaguya runs the shared opening, and each test then checks a
 * clear, a no-op or a game over.
 */
using UnityEngine;
using Xunit;

public class Stage10Tests : Play
{
    private void GetKaguya()
    {
        Start("stage10");
        // obj_bamboo1 is the bamboo to cut; cutting obj_bamboo2 ends the game in
        // CuttingTheBossBambooIsGameOver.
        Moves("tap OnTapLocker", "tap OnTapNata", "tap onTapItemGetOk", "drop item/nata obj_bamboo1",
            "tap OnTapKaguya", "tap onTapItemGetOk");
    }

    [Fact]
    public void KaguyaThroughTheOpenWindowBringsTheKeyThatOpensTheDoor()
    {
        GetKaguya();
        string shown = Moves("tap OnTapWindow", "drop item/kaguya obj_window", "wait 2", "tap OnTapKey", "tap onTapItemGetOk",
            "drop item/key Image_door", "tap onTapDoor", "wait 1");
        Assert.Contains("image clearImage ClearScene/CL4", shown);
        // Clearing stores 1 under CLEARED_SCENE_ plus the stage number.
        Assert.Equal(1, PlayerPrefs.GetInt(Const.CLEARED_SCENE_ + 10));
    }

    [Fact]
    public void KaguyaOnTheShutWindowDoesNothing()
    {
        GetKaguya();
        // Without a tap on the window first, dropping Kaguya never brings out obj_key.
        Assert.DoesNotContain("obj_key", Moves("drop item/kaguya obj_window", "wait 2"));
    }

    [Fact]
    public void TappingTheBossIsGameOver()
    {
        Start("stage10");
        Assert.Contains("image gameOverImage ClearScene/GO1", Moves("tap onTapBoss", "wait 2"));
    }

    [Fact]
    public void CuttingTheBossBambooIsGameOver()
    {
        Start("stage10");
        string shown = Moves("tap OnTapLocker", "tap OnTapNata", "tap onTapItemGetOk", "drop item/nata obj_bamboo2", "wait 2");
        Assert.Contains("image gameOverImage ClearScene/GO1", shown);
    }
}
