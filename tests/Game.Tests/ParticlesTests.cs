using System;
using GameStateManagement;
using GameStateManagement.GameObjects;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using UnityEngine;
using Xunit;
using Vector2 = Microsoft.Xna.Framework.Vector2;

/// <summary>
/// The particle system as the game's objects configure it.
/// </summary>
public class ParticlesTests
{
    const float FrameTime = 1f / 30f;

    /// <summary>
    /// The scene objects the game core reads, then the game core itself, as the scene starts it.
    /// </summary>
    static void StartGameCore()
    {
        Engine.Reset();
        Engine.SetScreen(480, 800);
        GameOptions options = new GameObject("#GameOptions").AddComponent<GameOptions>();
        options.isTrialVersion = true;
        new GameObject("DrawSpriteCallManager").AddComponent<DrawSpriteCallManager>();
        new GameObject("EvilAudioManager").AddComponent<EvilAudioManager>();
        new GameObject("ZoomScreenManager").AddComponent<ZoomScreenManager>();
        new GameCore(new DrawQueue());
    }

    /// <summary>
    /// A taken star bursts for half a second and is removed only when the last burst particle
    /// (living 0.25 to 0.75 s) has died, not when the burst stops.
    /// </summary>
    [Fact]
    public void ATakenStarIsRemovedOnlyAfterItsBurstParticlesDie()
    {
        StartGameCore();
        Star star = new Star(new Vector2(100, 100));
        star.LoadContent(new ContentManager(null, "Content", GlobalStuff.guiSkin));
        GameTime gameTime = new GameTime(TimeSpan.Zero, TimeSpan.Zero, TimeSpan.Zero, TimeSpan.FromSeconds(FrameTime));

        star.pickedUp = true;
        float time = 0;
        while (!star.RemoveMe && time < 3)
        {
            star.Update(gameTime);
            time += FrameTime;
        }

        Assert.True(star.RemoveMe);
        Assert.InRange(time, 0.5f + 0.25f - FrameTime, 0.5f + 0.75f + 2 * FrameTime);
    }
}
