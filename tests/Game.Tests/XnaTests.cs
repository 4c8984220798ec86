/*
 * Tests the XNA layer built on the engine: mouse input turned into TouchPanel gestures by
 * GesturesTracker and ZoomScreenManager, SpriteBatch calls filled into DrawSpriteCallManager's
 * record pool and a DrawQueue's string queue, ContentManager caching, Game component updates and
 * matrix math. Drawing tests start from NewBatch, which resets the engine and creates the pool's
 * object before building a batch, and they read results by pool index through Record. Input tests
 * build a scene with NewInput, then step 1/30 s frames through Mouse and Tap. The constructor and
 * Dispose clear both static input singletons by reflection.
 */
using System;
using System.Reflection;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using UnityEngine;
using Xunit;
using Color = Microsoft.Xna.Framework.Graphics.Color;
using Matrix = Microsoft.Xna.Framework.Matrix;
using Rectangle = Microsoft.Xna.Framework.Rectangle;
using Texture2D = Microsoft.Xna.Framework.Graphics.Texture2D;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using Vector3 = Microsoft.Xna.Framework.Vector3;

/// <summary>
/// The XNA emulation layer: input reaching the gesture queue, SpriteBatch filling the draw records
/// and queues that MorphBall_EMURoot renders, and the row-vector math the game objects use.
/// </summary>
public class XnaTests : IDisposable
{
    const float FrameTime = 1f / 30f;

    /// <summary>
    /// The input singletons are found once and kept, so the ones of another scene are forgotten
    /// before and after each test.
    /// </summary>
    public XnaTests()
    {
        ForgetInputSingletons();
    }

    public void Dispose()
    {
        ForgetInputSingletons();
    }

    static void ForgetInputSingletons()
    {
        // GetField returns null if either field is missing or renamed, and SetValue then throws,
        // so the tests fail early instead of reusing an old singleton.
        typeof(GesturesTracker).GetField("_self", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(ZoomScreenManager).GetField("_self", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>
    /// A scene holding the sprite record pool, and a SpriteBatch on a device with its own queue.
    /// </summary>
    static SpriteBatch NewBatch(out DrawQueue queue)
    {
        Engine.Reset();
        // The pool object must exist before the batch draws, since Record reads
        // DrawSpriteCallManager.Self.
        new GameObject("DrawSpriteCallManager").AddComponent<DrawSpriteCallManager>();
        queue = new DrawQueue();
        SpriteBatch batch = new SpriteBatch(new GraphicsDevice(queue));
        batch.depthBaseReset();
        return batch;
    }

    static Texture2D Load(string name)
    {
        // Builds a new ContentManager on every call.
        return new ContentManager(null, "Content", new GUISkin()).Load<Texture2D>(name);
    }

    static DrawSpriteCall Record(int index)
    {
        // Records fill the pool in draw order from index 0, and lastUsed counts how many were
        // filled this frame.
        return DrawSpriteCallManager.Self.drawSpriteCallPool[index];
    }

    [Fact]
    public void AMouseClickIsReadAsATapAtTheFlippedZoomedPosition()
    {
        Engine.Reset();
        Engine.SetScreen(800, 480);
        GameObject input = new GameObject("input");
        ZoomScreenManager zoom = input.AddComponent<ZoomScreenManager>();
        input.AddComponent<GesturesTracker>();
        // wantedZoom is the target, and the thirty frames below let zoom move toward it. The check
        // later only needs the zoom to be above 1.9.
        zoom.wantedZoom = 2f;
        Engine.SetMouse(100, 380, false);
        for (int i = 0; i < 30; i++)
        {
            Engine.Frame(FrameTime);
        }

        // One frame down and one frame up at the same spot give the press and release of a single
        // tap.
        Engine.SetMouse(100, 380, true);
        Engine.Frame(FrameTime);
        Engine.SetMouse(100, 380, false);
        Engine.Frame(FrameTime);

        Assert.True(TouchPanel.IsGestureAvailable);
        GestureSample tap = TouchPanel.ReadGesture();
        Assert.Equal(GestureType.Tap, tap.GestureType);
        Assert.True(zoom.zoom > 1.9f);
        // 100 px from the left and 480 - 380 = 100 px from the top, in game pixels.
        Assert.Equal(100 * zoom.zoom, tap.Position.X, 3);
        Assert.Equal(100 * zoom.zoom, tap.Position.Y, 3);
        // Reading the tap emptied the queue, so the click produced exactly one gesture.
        Assert.False(TouchPanel.IsGestureAvailable);
    }

    /// <summary>
    /// A scene reading the mouse as gestures on an 800 x 480 screen, with the mouse up at x, y
    /// (screen pixels, origin bottom left) for a second.
    /// </summary>
    static void NewInput(float x, float y)
    {
        Engine.Reset();
        Engine.SetScreen(800, 480);
        GameObject input = new GameObject("input");
        input.AddComponent<ZoomScreenManager>();
        input.AddComponent<GesturesTracker>();
        // Thirty frames with the mouse up, one second at 1/30 s each.
        Mouse(x, y, false, 30);
    }

    static void Mouse(float x, float y, bool down, int frames = 1)
    {
        Engine.SetMouse(x, y, down);
        for (int i = 0; i < frames; i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    static void Tap(float x, float y)
    {
        // The press and the release take one frame each.
        Mouse(x, y, true);
        Mouse(x, y, false);
    }

    [Fact]
    public void TwoQuickTapsAfterALapsedWindowAreADoubleTap()
    {
        NewInput(100, 200);

        Tap(100, 200);
        // Forty idle frames (about 1.33 s) follow the first tap, so it does not pair with the
        // second tap. The third tap follows at once and makes the double tap.
        Mouse(100, 200, false, 40);
        Tap(100, 200);
        Tap(100, 200);

        Assert.Equal(GestureType.Tap, TouchPanel.ReadGesture().GestureType);
        Assert.Equal(GestureType.Tap, TouchPanel.ReadGesture().GestureType);
        Assert.Equal(GestureType.DoubleTap, TouchPanel.ReadGesture().GestureType);
    }

    [Fact]
    public void ADragUpSoonAfterATapEndsInAFlickUpTheGameScreen()
    {
        NewInput(100, 200);

        Tap(100, 200);
        Mouse(100, 200, true);
        // Starting from y 200, each frame moves 20 px up, to 400 after ten frames. The mouse is
        // held for i from 1 to 9 and released on the tenth frame.
        for (int i = 1; i <= 10; i++)
        {
            Mouse(100, 200 + 20 * i, i < 10);
        }

        GestureSample last = TouchPanel.ReadGesture();
        while (TouchPanel.IsGestureAvailable)
        {
            last = TouchPanel.ReadGesture();
            // Every gesture after the first is checked, because the press follows a tap closely
            // and must still not be read as a double tap.
            Assert.NotEqual(GestureType.DoubleTap, last.GestureType);
        }
        // Up the screen is towards game y 0, as with a drag.
        Assert.Equal(GestureType.Flick, last.GestureType);
        // Screen y grows upward, so the last 20 px step up the screen is -20 in game y.
        Assert.Equal(-20f, last.Delta.Y, 3);
    }

    [Fact]
    public void ASpriteReachesTheRecordPoolWithItsRectanglesDepthAndTransform()
    {
        SpriteBatch batch = NewBatch(out DrawQueue queue);
        Texture2D star = Load("Graphics/ingame/star");
        Texture2D back = Load("Graphics/background");
        // With row vectors the translation -30, 40 lands in M41 and M42, which the last assertions
        // read back from the record.
        Matrix camera = Matrix.CreateTranslation(new Vector3(-30, 40, 0));

        batch.Begin();
        // A destination rectangle with no source gives position 0, 0, size 800 x 480 and rectNull
        // set.
        batch.Draw1(back, new Rectangle(0, 0, 800, 480), Color.White, 0);
        batch.End();
        batch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend, null, null, null, null, camera);
        // Scale 2 is stored as the vector 2, 2, and size is the texture's full size rather than
        // the 16 x 32 source.
        batch.Draw3(star, new Vector2(5, 6), new Rectangle(16, 0, 16, 32), Color.Red, 0.5f, new Vector2(8, 16), 2f, SpriteEffects.None, 0.25f, false);
        batch.End();

        Assert.Equal(2, DrawSpriteCallManager.Self.lastUsed);
        Assert.Equal(new Vector2(0, 0), Record(0).position);
        Assert.Equal(new Vector2(800, 480), Record(0).size);
        Assert.True(Record(0).rectNull);
        DrawSpriteCall sprite = Record(1);
        Assert.Equal("Graphics/ingame/star", sprite.texture2D.ToString());
        Assert.Equal(new Vector2(5, 6), sprite.position);
        Assert.Equal(new Rectangle(16, 0, 16, 32), sprite.source);
        Assert.False(sprite.rectNull);
        Assert.Equal(new Vector2(star.Width, star.Height), sprite.size);
        Assert.Equal(new Vector2(8, 16), sprite.origin);
        Assert.Equal(new Vector2(2, 2), sprite.scale);
        Assert.Equal(0.5f, sprite.rotation);
        Assert.Equal(Color.Red, sprite.color);
        Assert.Equal(0.25f, sprite.depth, 4);
        Assert.Equal(-30f, sprite.matrix.M41);
        Assert.Equal(40f, sprite.matrix.M42);
    }

    [Fact]
    public void AFrameOfMoreSpritesThanThePoolHoldsKeepsThemAll()
    {
        SpriteBatch batch = NewBatch(out DrawQueue queue);
        // One more sprite than the pool's current length.
        int count = DrawSpriteCallManager.Self.drawSpriteCallPool.Length + 1;

        batch.Begin();
        for (int i = 0; i < count; i++)
        {
            batch.Draw2(Load("star"), new Vector2(i, 0), Color.White, 0);
        }
        batch.End();

        Assert.Equal(count, DrawSpriteCallManager.Self.lastUsed);
        // The record at index count - 1, past the old length, holds the last sprite's position, so
        // no sprite was dropped or overwritten.
        Assert.Equal(new Vector2(count - 1, 0), Record(count - 1).position);
    }

    [Fact]
    public void AFrontToBackBatchIsSortedByDepthKeepingTheCallOrderOfEqualDepths()
    {
        SpriteBatch batch = NewBatch(out DrawQueue queue);
        string[] names = { "a", "b", "c", "d", "e", "f" };
        // Front to back sorts by ascending depth: b at 0.1 comes first, then a, c, e and f at 0.5
        // in call order, then d at 0.9.
        float[] depths = { 0.5f, 0.1f, 0.5f, 0.9f, 0.5f, 0.5f };

        batch.Begin();
        // Drawn at depth 1 in an earlier batch, yet it still comes first because sorting stays
        // within one batch.
        batch.Draw2(Load("under"), Vector2.Zero, Color.White, 1f);
        batch.End();
        batch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, Matrix.CreateScale(1f));
        for (int i = 0; i < names.Length; i++)
        {
            batch.Draw2(Load(names[i]), Vector2.Zero, Color.White, depths[i]);
        }
        batch.End();

        string drawn = "";
        for (int i = 0; i < DrawSpriteCallManager.Self.lastUsed; i++)
        {
            drawn += Record(i).texture2D + " ";
        }
        // The earlier batch stays below, whatever its depth.
        Assert.Equal("under b a c e f d ", drawn);
    }

    [Fact]
    public void TextIsQueuedWithItsColourAsVector4AndMovedByTheBatchTransform()
    {
        SpriteBatch batch = NewBatch(out DrawQueue queue);
        SpriteFont font = new ContentManager(null, "Content", new GUISkin()).Load<SpriteFont>("Fonts/gamefont");

        batch.Begin(SpriteSortMode.FrontToBack, BlendState.AlphaBlend, null, null, null, null, Matrix.CreateTranslation(new Vector3(10, 20, 0)));
        // The colour 255, 0, 51 becomes 1, 0, 51/255 = 0.2 with alpha 1. The origin 0,
        // LineSpacing/2 becomes the negated offset, and the translation 10, 20 moves 100, 200 to
        // 110, 220.
        batch.DrawString2(font, "PLAY", new Vector2(100, 200), new Color(255, 0, 51), 0, new Vector2(0, font.LineSpacing / 2), 1f, SpriteEffects.None, 0, "menuentry");
        batch.End();

        DrawStringCall text = Assert.Single(queue.stringQueue);
        Assert.Equal("PLAY", text.str);
        Assert.Equal(new Vector2(110, 220), text.position);
        Assert.Equal(new Vector2(0, -(font.LineSpacing / 2)), text.offset);
        Assert.Equal(1f, text.color.X);
        Assert.Equal(0f, text.color.Y);
        Assert.Equal(0.2f, text.color.Z, 4);
        Assert.Equal(1f, text.color.W);
    }

    [Fact]
    public void ClearingTheTargetDropsWhatWasDrawnBeforeIt()
    {
        SpriteBatch batch = NewBatch(out DrawQueue queue);
        // A second device on the same queue, so its Clear acts on what the batch queued.
        GraphicsDevice device = new GraphicsDevice(queue);
        SpriteFont font = new ContentManager(null, "Content", new GUISkin()).Load<SpriteFont>("Fonts/gamefont");
        batch.Begin();
        batch.Draw2(Load("background"), Vector2.Zero, Color.White, 0);
        batch.DrawString1(font, "hidden", Vector2.Zero, Color.White, string.Empty);
        batch.End();

        // The clear drops both the earlier sprite record and the queued string, so only the sprite
        // drawn afterwards remains.
        device.Clear(ClearOptions.Target, new Color(116, 163, 253), 0, 0);
        batch.Begin();
        batch.Draw2(Load("level"), Vector2.Zero, Color.White, 0);
        batch.End();

        Assert.Equal(1, DrawSpriteCallManager.Self.lastUsed);
        Assert.Equal("level", Record(0).texture2D.ToString());
        Assert.Empty(queue.stringQueue);
    }

    [Fact]
    public void AContentManagerKeepsEachTextureUntilUnload()
    {
        Engine.Reset();
        ContentManager content = new ContentManager(null, "Content", new GUISkin());

        Texture2D star = content.Load<Texture2D>("Graphics/ingame/star");

        // The same object comes back for a lower-case path, so texture lookups ignore case.
        Assert.Same(star, content.Load<Texture2D>("graphics/ingame/star"));
        Assert.Equal(64, star.Width);
        content.Unload();
        // After Unload, loading the same name builds a new texture.
        Assert.NotSame(star, content.Load<Texture2D>("Graphics/ingame/star"));
    }

    class LeavingComponent : DrawableGameComponent
    {
        public int Updates;

        public LeavingComponent(Game game) : base(game)
        {
        }

        public override void Update(GameTime gameTime)
        {
            Updates++;
            // Each component removes itself from Components during its own Update.
            Game.Components.Remove(this);
        }
    }

    class FrameGame : Game
    {
        public void Frame()
        {
            // Runs a single Update with an empty GameTime, which the test calls as one frame.
            Update(new GameTime());
        }
    }

    [Fact]
    public void ComponentsThatLeaveTheGameDuringAFrameDoNotStopIt()
    {
        Engine.Reset();
        FrameGame game = new FrameGame();
        LeavingComponent first = new LeavingComponent(game);
        LeavingComponent second = new LeavingComponent(game);
        game.Components.Add(first);
        game.Components.Add(second);

        game.Frame();

        Assert.Empty(game.Components);
        // Both components were updated once, so removing the first during the frame did not cause
        // the second to be skipped.
        Assert.Equal(new[] { 1, 1 }, new[] { first.Updates, second.Updates });
    }

    [Fact]
    public void RotationTurnsTheFaceDirectionClockwiseFromUp()
    {
        UpdateableObject upright = new UpdateableObject();
        UpdateableObject turned = new UpdateableObject { Rotation = MathHelper.PiOver2 };

        // Rotation 0 faces 0, -1, which is up in game y. A quarter turn of pi/2 faces 1, 0, so
        // turning goes clockwise.
        Assert.Equal(0f, upright.FaceDirection.X, 5);
        Assert.Equal(-1f, upright.FaceDirection.Y, 5);
        Assert.Equal(1f, turned.FaceDirection.X, 5);
        Assert.Equal(0f, turned.FaceDirection.Y, 5);
        // Row vectors: a * b applies a first, then b.
        Vector2 moved = Vector2.Transform(Vector2.UnitX, Matrix.CreateTranslation(new Vector3(10, 0, 0)) * Matrix.CreateRotationZ(MathHelper.PiOver2));
        Assert.Equal(0f, moved.X, 4);
        // UnitX translated by 10 is 11, 0, and the quarter turn then takes it to 0, 11.
        Assert.Equal(11f, moved.Y, 4);
    }
}
