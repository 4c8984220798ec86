/*
 * Tests sprite-sheet animations and their named parts on a booted game, driving them by hand with
 * fixed-size updates instead of the host's frame loop. Each test instance gets its own prefs file
 * through PLAYERPREFS_FILE and boots a fresh GameHost, so GlobalStuff.GameCore exists before Sheet
 * or any test uses it. Dispose deletes that file afterwards.
 */
using System;
using System.IO;
using GameStateManagement;
using GameStateManagement.Animations;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

/// <summary>
/// Sprite-sheet animations on the started game: an eight-frame, eight-column sheet at 10 FPS,
/// stepped one frame per 0.15 s update.
/// </summary>
public class AnimationTests : IDisposable
{
    /// <summary>
    /// A new Guid per test instance gives each test its own prefs file, so progress saved by one
    /// test cannot reach another.
    /// </summary>
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "animation-tests-" + Guid.NewGuid() + ".txt");
    /// <summary>
    /// Only the elapsed game time is set, and every update advances the animation by this same 0.15
    /// s.
    /// </summary>
    static readonly GameTime Step = new GameTime(TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.FromSeconds(0.15));

    public AnimationTests()
    {
        // The variable is set before Boot, so anything the boot reads through PLAYERPREFS_FILE
        // finds this test's file.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        new GameHost(new StringWriter()).Boot();
    }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }

    static Animation2D Sheet()
    {
        Texture2D texture = GlobalStuff.GameCore.Content.Load<Texture2D>("graphics/sheet");
        return new Animation2D(GlobalStuff.GameCore, "Sheet", 0, texture, 10, 8, 8, 1, false);
    }

    static void Update(Animation2D animation, int times)
    {
        for (int i = 0; i < times; i++)
        {
            animation.Update(Step);
        }
    }

    [Fact]
    public void AnAnimationMadeFromAPathDraws()
    {
        new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/star", 1, 1, 1, 1, false).Draw(Step);
    }

    [Fact]
    public void AOneShotPlayedBackwardStopsOnItsFirstFrame()
    {
        Animation2D animation = Sheet();
        animation.Loop = false;
        animation.Reverse = true;
        animation.CurrentFrame = 3;

        // Going backward from frame 3, the frames 2, 1 and 0 take three updates. The other three
        // show the one-shot stays on frame 0 instead of wrapping around.
        Update(animation, 6);

        Assert.True(animation.IsFinished);
        Assert.Equal(0, animation.CurrentFrame);
    }

    [Fact]
    public void TheFirstPartAddedPlaysItsRangeWhenAskedFor()
    {
        Animation2D animation = Sheet();
        animation.AddAnimationPart(new AnimationPart("Walk", 1, 2, 4, true));

        new Animation2DHelper(GlobalStuff.GameCore, animation).PlayAnimation("Walk");

        // No Update runs, so playing the part must move the animation to frame 2 at once.
        Assert.Equal(2, animation.CurrentFrame);
    }

    [Fact]
    public void AOneShotPingPongPartBouncesAfterAnEarlierPartHas()
    {
        Animation2D animation = Sheet();
        animation.PingPong = true;
        animation.AddAnimationPart(new AnimationPart("Wave", 1, 0, 4));
        animation.AddAnimationPart(new AnimationPart("Nod", 2, 4, 8));
        animation.PlayPart("Wave");
        Update(animation, 8);
        // Wave has to run to the end first, so Nod starts after an earlier part has finished.
        Assert.True(animation.IsFinished);

        animation.PlayPart("Nod");
        Update(animation, 3);

        Assert.False(animation.IsFinished);
        // Three updates from frame 4 reach frame 7. Nod is still running, so the finished state
        // left by Wave must not carry over to it.
        Assert.Equal(7, animation.CurrentFrame);
    }
}
