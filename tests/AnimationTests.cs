/*
 * Checks that SpriteAnimation shows each sprite of its clip for its matching interval and calls
 * onFinished after the last one, by stepping play time through the player.
 */
using UnityEngine;
using Xunit;

public class AnimationTests : Play
{
    [Fact]
    public void AFrameAnimationShowsEachFrameForItsIntervalThenFinishes()
    {
        Start("stage6");
        var animation = GameObject.Find("obj_goat").GetComponent<SpriteAnimation>();
        animation.clip = new[] { new Sprite { name = "frame1" }, new Sprite { name = "frame2" } };
        animation.intervals = new[] { 0.1f, 0.2f };
        bool finished = false;
        animation.onFinished = () => finished = true;
        animation.StartCoroutine(animation.StartAnimation());

        // At 0.05 the first 0.1 interval has not passed; by 0.15 the second frame shows, and
        // finished is set only after its 0.2 interval, by 0.35.
        Assert.DoesNotContain("frame2", Moves("wait 0.05"));
        Assert.Contains("image obj_goat frame1", Shown);
        Assert.Contains("image obj_goat frame2", Moves("wait 0.1"));
        Assert.False(finished);
        Moves("wait 0.2");
        Assert.True(finished);
    }
}
