/*
 * Exercises ImageAnimator on a bare object in the game scene: Animator builds one with two
 * three-frame clips at 10 frames per second, and Frames samples the Image sprite name every tenth
 * of a second, so each letter of an expected string is one animation frame. The tests check the
 * wrap modes and how Play, Pause and Stop decide where playback resumes.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ImageAnimatorTests : GameTest
{
    static ImageAnimator Animator(WrapMode wrap)
    {
        UnityHost.Launch(Constants.GAME_SCENE);
        GameObject go = new GameObject("Animated");
        // The fields are set while the object is inactive and it is activated afterwards, so they
        // are in place before the component is activated; bPlayOnStart false means nothing plays
        // until Play is called.
        go.SetActive(false);
        go.AddComponent<Image>();
        ImageAnimator animator = go.AddComponent<ImageAnimator>();
        animator.bPlayOnStart = false;
        // Clips with no wrap mode of their own, such as idle, and the Default case fall back to
        // PingPong, which is why Default expects the PingPong frames.
        animator.defaultWrapMode = WrapMode.PingPong;
        animator.animList = new[]
        {
            new ImageAnimator.ImageAnimation { animName = "idle", images = new[] { new Sprite("x"), new Sprite("y"), new Sprite("z") }, fps = 10 },
            new ImageAnimator.ImageAnimation { animName = "walk", images = new[] { new Sprite("a"), new Sprite("b"), new Sprite("c") }, wrapMode = wrap, fps = 10 }
        };
        go.SetActive(true);
        return animator;
    }

    // The frame shown now and after each tenth of a second.
    static string Frames(ImageAnimator animator, int count)
    {
        // The first letter is the frame shown at once, before any time passes.
        string frames = animator.GetComponent<Image>().sprite.name;
        for (int i = 1; i < count; i++)
        {
            UnityHost.Run(0.1f);
            frames += animator.GetComponent<Image>().sprite.name;
        }
        return frames;
    }

    // Played again, a running animation goes on and one that has ended starts over.
    [Theory]
    [InlineData(WrapMode.Loop, "abcabca", "abc")]
    [InlineData(WrapMode.Once, "abccccc", "abc")]
    [InlineData(WrapMode.PingPong, "abcbabc", "cba")]
    [InlineData(WrapMode.Default, "abcbabc", "cba")]
    public void PlayByNameShowsTheFramesInItsWrapMode(WrapMode wrap, string frames, string again)
    {
        ImageAnimator animator = Animator(wrap);
        animator.Play("walk");
        Assert.Equal(frames, Frames(animator, 7));
        Assert.Equal(wrap != WrapMode.Once, animator.isPlaying);
        // A still-running clip continues from its current frame, so for Loop and PingPong the
        // first letter of `again` equals the last of `frames`; Once has ended on c and restarts at
        // a.
        animator.Play("walk");
        Assert.Equal(again, Frames(animator, 3));
    }

    [Fact]
    public void PauseResumesFromTheSameFrameStopAndAnotherAnimationFromTheFirst()
    {
        ImageAnimator animator = Animator(WrapMode.Loop);
        // Play(1) selects walk by its index in animList.
        animator.Play(1);
        UnityHost.Run(0.1f);
        // Paused on b, the clip does not advance during 0.3 seconds, and resuming shows b, c, a.
        animator.Pause();
        UnityHost.Run(0.3f);
        Assert.False(animator.isPlaying);
        animator.Play(1);
        Assert.Equal("bca", Frames(animator, 3));
        // After Stop, playing again starts from the first frame.
        animator.Stop();
        animator.Play(1);
        Assert.Equal("ab", Frames(animator, 2));
        Assert.Equal("walk", animator.Playing());
        // Switching clips starts each from its first frame; idle ping-pongs as x, y, z, y.
        animator.Play("idle");
        Assert.Equal("xyzy", Frames(animator, 4));
        animator.Play("walk");
        Assert.Equal("abca", Frames(animator, 4));
    }
}
