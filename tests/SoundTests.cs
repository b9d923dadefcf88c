/*
 * Checks how music and sound effects appear in the output: looping starts, stops, replays of the
 * current track and delayed effects. Each test drives the scene through Moves or calls a component
 * directly, then searches the returned text or Player.Log.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class SoundTests : Play
{
    [Fact]
    public void SoundsAndMusicPlayByName()
    {
        Start("select");
        Assert.Contains("sound BGM_take2_192bit loop", Shown);
        Assert.Contains("sound s_OK", Moves("tap SoundControl.playSE s_OK"));
    }

    [Fact]
    public void TheSameMusicGoesOnAndStopsAtOnce()
    {
        Start("select");
        // Playing the track that is already running prints nothing, so the music is not restarted.
        Assert.DoesNotContain("sound", Moves("tap BgmManager.Play BGM_take2_192bit"));
        Assert.Contains("sound stopped BGM_take2_192bit", Moves("tap BgmManager.StopImmediately"));
        Assert.Contains("sound s_end loop", Moves("tap BgmManager.Play s_end"));
    }

    [Fact]
    public void StopEndsALoopingSound()
    {
        Start("spa");
        Assert.Contains("sound s_typing1 loop", Shown);
        Assert.Contains("sound stopped s_typing1", Moves("tap SoundControl.StopSE"));
    }

    [Fact]
    public void ADelayedSoundWaitsFirst()
    {
        Start("select");
        // The coroutine is started by hand. Nothing plays at 0.2 s, and the extra 0.1 s reaches
        // the 0.3 s delay.
        SoundControl.Instance.StartCoroutine(SoundControl.Instance.playDelayedSE("s_rock", 0.3f));
        Assert.DoesNotContain("s_rock", Moves("wait 0.2"));
        Assert.Contains("sound s_rock", Moves("wait 0.1"));
    }

    [Fact]
    public void TheStage10AnimationEventPlaysItsSound()
    {
        Start("stage10");
        var anim = Player.Place("anim10", typeof(EventAnim10)).GetComponent<EventAnim10>();
        // The log length before the call marks where the line from playSE must land, so the assert
        // reads exactly that entry.
        int before = Player.Log.Count;
        // playSE is non-public, so it is reached by reflection.
        typeof(EventAnim10).GetMethod("playSE", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(anim, null);
        Assert.EndsWith("sound s_ani10", Player.Log[before]);
    }
}
