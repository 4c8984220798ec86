using System;
using System.Globalization;
using System.IO;
using System.Linq;
using FarseerGames.FarseerPhysics.Collisions;
using GameStateManagement;
using GameStateManagement.GameObjects.LevelObjects;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using Vector2 = Microsoft.Xna.Framework.Vector2;
using UnityEngine;
using Xunit;

/// <summary>
/// Levels and play through the host: level select, slinging the ball, the level objects' rules,
/// finishing a level and what is saved, and the trial and world locks in front of later levels.
/// World positions below are the cells of the level maps in src/Resources/Levels/lvl_1.xml
/// (a cell is 64 px; a ball resting on a tile row sits one cell above it).
/// </summary>
public class LevelsTests : IDisposable
{
    const string Play = "tap 240 280";
    const string Back = "key Escape";
    const string NextPage = "tap 363 757";

    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "levels-tests-" + Guid.NewGuid() + ".txt");
    readonly StringWriter output = new StringWriter();
    GameHost host;

    public LevelsTests()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        Boot();
    }

    public void Dispose()
    {
        File.Delete(prefsFile);
    }

    void Boot()
    {
        host = new GameHost(output);
        host.Boot();
    }

    void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            host.Run(command);
        }
    }

    static string Top
    {
        get { return GlobalStuff.ScreenManager.GetScreens().Last().GetType().Name; }
    }

    static BaseLevel Level
    {
        get { return GlobalStuff.LevelManager.CurrentlyActiveLevel; }
    }

    static Player Ball
    {
        get { return Level.Player; }
    }

    /// <summary>
    /// A sling as the player makes it: press mid-screen, pull back by the sling vector, let go.
    /// </summary>
    static string Sling(int x, int y)
    {
        return "drag 240 400 " + (240 - x) + " " + (400 - y) + " 10";
    }

    /// <summary>
    /// A tap on the centre of the last sprite of the texture drawn in the last frame, in game pixels.
    /// </summary>
    string TapOn(string texture)
    {
        float[] r = SpriteRect(texture);
        return "tap " + (int)(r[0] + r[2] / 2) + " " + (int)(r[1] + r[3] / 2);
    }

    /// <summary>
    /// Rectangle (x, y, w, h) of the last sprite of the texture drawn in the last frame.
    /// </summary>
    float[] SpriteRect(string texture)
    {
        output.GetStringBuilder().Clear();
        Run("show");
        string line = output.ToString().Split('\n').Last(l => l.Trim().StartsWith(texture + " at ("));
        return line.Substring(line.IndexOf('(') + 1).TrimEnd(')', '\r').Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
    }

    /// <summary>
    /// Marks the levels before this one won, then opens it from level select as a player does:
    /// eight buttons a page in rows of four, 100 px apart, the arrow for each further world.
    /// </summary>
    void PlayLevel(int level)
    {
        for (int i = 1; i < level; i++)
        {
            GlobalStuff.GameCore.LevelsUnlockedHelper.AddOrAdjustLevelValue(i, 3, 2, 1000);
        }
        Run(Play, "wait 20");
        for (int world = 1; world < (level - 1) / 8 + 1; world++)
        {
            Run(NextPage, "wait 30");
        }
        Run(LevelButton(level), "wait 40");
    }

    static string LevelButton(int level)
    {
        int slot = (level - 1) % 8;
        return "tap " + (90 + 100 * (slot % 4)) + " " + (150 + 100 * (slot / 4));
    }

    /// <summary>
    /// Puts the ball somewhere in the level with a velocity, as the level's own start puts it.
    /// </summary>
    static void Place(float x, float y, float vx = 0, float vy = 0)
    {
        Ball.Position = new Vector2(x, y);
        Ball.GeneralBody.Position = new Vector2(x, y);
        Ball.GeneralBody.LinearVelocity = new Vector2(vx, vy);
    }

    [Fact]
    public void Level1IsWonWithASlingAndTheNextLevelOpensAndStaysOpenAfterARestart()
    {
        PlayLevel(1);
        Assert.Equal("GameplayScreen", Top);
        Assert.Equal(1, Level.LevelID);
        Assert.Equal(3, Level.StarsInLevel);

        Run(Sling(64, -125), "wait 200");

        Assert.Equal(1, Ball.NumberOfShots);
        Assert.Equal(3, Ball.StarsPickedUp);
        Assert.True(Level.WonLevel);
        Assert.Equal("LevelFinishScreen", Top);
        Assert.Contains(Engine.Log, line => line.StartsWith("AudioSource: play Audio/SFX/PickupStar"));

        Run(TapOn("graphics/icons/icon_next"), "wait 60");
        Assert.Equal("GameplayScreen", Top);
        Assert.Equal(2, Level.LevelID);

        Boot();
        LevelsUnlocked progress = GlobalStuff.GameCore.LevelsUnlockedHelper;
        int stars, shots, score;
        Assert.True(progress.TryGetValue(0, out stars, out shots, out score));
        Assert.Equal(new[] { 3, 1 }, new[] { stars, shots });
        // 1000 for the level, 2500 for one shot, and the stars' own bonuses.
        Assert.True(score > 3500);
        Assert.Equal(2, progress.UnlockedLvls);

        Run(Play, "wait 20", "show");
        Assert.Equal(2, output.ToString().Split('\n').Count(l => l.Contains("graphics/buttons/level_button at")));
        Run(LevelButton(2), "wait 40");
        Assert.Equal("GameplayScreen", Top);
        Assert.Equal(2, Level.LevelID);
    }

    [Fact]
    public void ALostTryOffersRetryWhichRestartsTheLevel()
    {
        // Level 4: spike mats cover cells 4 to 9 of row 6; the ball is dropped on the one in cell 5.
        PlayLevel(4);
        Place(320, 330);
        Run("wait 30");

        Assert.True(Ball.IsDead);
        Assert.False(Level.WonLevel);
        Assert.Equal("LevelFinishScreen", Top);

        Run(TapOn("graphics/icons/icon_retry"), "wait 30");

        Assert.Equal("GameplayScreen", Top);
        Assert.False(Ball.IsDead);
        Assert.False(Level.FinishedLevel);
        Assert.InRange(Ball.Position.X, 63, 65);
        Assert.InRange(Ball.Position.Y, 319, 321);
    }

    [Fact]
    public void PauseOpensWithTheBackKeyAndShowsInstructionsRetriesAndLeavesForLevelSelect()
    {
        PlayLevel(1);
        Run(Sling(40, 0), "wait 60");
        Assert.Equal(1, Ball.NumberOfShots);

        Run(Back, "wait 20");
        Assert.Equal("PauseMenuScreen", Top);
        Run(TapOn("graphics/icons/icon_question"), "wait 20", "show");
        Assert.Equal("InstructionScreen", Top);
        Assert.Contains("graphics/tutorials/tut_1 at", output.ToString());

        Run(Back, "wait 30");
        Run(TapOn("graphics/icons/icon_retry"), "wait 30");
        Assert.Equal("GameplayScreen", Top);
        Assert.Equal(0, Ball.NumberOfShots);

        Run(TapOn("graphics/icons/icon_pause"), "wait 20");
        Run(TapOn("graphics/icons/icon_menu"), "wait 60");
        Assert.Equal("LevelSelectScreen", Top);
    }

    [Fact]
    public void ThePauseMenuLoadedAgainKeepsOneOfEachEntry()
    {
        PlayLevel(1);
        Run(Back, "wait 20");
        GlobalStuff.ScreenManager.GetScreens().Last().LoadContent();
        output.GetStringBuilder().Clear();
        Run("wait 1", "show");

        Assert.Equal(1, output.ToString().Split('\n').Count(l => l.Contains("graphics/icons/icon_retry at")));
    }

    [Fact]
    public void DeactivatedWithNoLevelRunningTheGameplayScreenStillKeepsItsLevel()
    {
        PlayLevel(1);
        GameScreen gameplay = GlobalStuff.ScreenManager.GetScreens().Last();
        GlobalStuff.LevelManager.EndLevel();

        gameplay.GameDeactivated(null, new DeactivatedEventArgs());

        Assert.Equal(1, PhoneApplicationService.Current.State["GP_LevelLoad"]);
    }

    [Fact]
    public void TheCameraZoomedOutSeesAnObjectReachingInPastItsEdge()
    {
        PlayLevel(1);
        Camera2D camera = Level.Camera2DWG;
        camera.Scale = 0.5f;
        // The visible area follows the scale one update late.
        camera.Update(new GameTime());
        camera.Update(new GameTime());
        Vector2 upLeft = camera.TransformScreenToWorld(Vector2.Zero);

        // A radius of 40 reaches 10 into the view from 30 left of its edge.
        Assert.True(camera.IsWithinCamera(new Vector2(upLeft.X - 30, upLeft.Y + 100), 40));
    }

    [Fact]
    public void TheAverageNormalCountsEveryContactOnce()
    {
        PhysicsObject body = new PhysicsObject();
        ContactList contacts = new ContactList(2) { new Contact { Normal = Vector2.UnitY } };
        bool inside;
        Assert.Equal(Vector2.UnitY, body.AverageNormal(contacts, out inside));

        contacts.Add(new Contact { Normal = Vector2.UnitX });
        Vector2 average = body.AverageNormal(contacts, out inside);
        Assert.Equal(average.X, average.Y, 4);
    }

    [Fact]
    public void AFanBlowsTheBallUp()
    {
        // Level 3: the fan lies in cell (6, 6) and blows 384 px up.
        PlayLevel(3);
        Place(384, 300);
        Run("wait 10");

        Assert.True(Ball.Position.Y < 300);
        Assert.True(Ball.GeneralBody.LinearVelocity.Y < 0);
    }

    [Fact]
    public void ABlackHolePullsTheBallInAndKillsItAtItsCore()
    {
        // Level 4: the black hole is in cell (8, 2), at (512, 128); the ball starts 90 px right.
        PlayLevel(4);
        Vector2 hole = new Vector2(512, 128);
        Place(602, 128);
        Run("wait 5");

        Assert.True(Vector2.Distance(Ball.Position, hole) < 90);

        Run("wait 60");
        Assert.True(Ball.IsDead);
        Assert.Equal("LevelFinishScreen", Top);
    }

    [Fact]
    public void ALaserKillsTheBallOnlyOnceItFires()
    {
        // Level 5: the beam runs down cells (8, 3) to (8, 5); it idles 4 s, charges 1.5 s, fires.
        PlayLevel(5);
        Place(512, 300);
        Run("wait 60");
        Assert.False(Ball.IsDead);

        Run("wait 150");
        Assert.True(Ball.IsDead);
        Assert.False(Level.WonLevel);
    }

    [Fact]
    public void ALaserRestoredToItsChargeKeepsCharging()
    {
        PlayLevel(1);
        Laser laser = new Laser(new Vector2(512, 300));
        Level.AddLinkableObject(laser);

        laser.SetTimerAndPercent(1, 0.5f);
        int timer;
        float percent;
        laser.GetTimerAndPercent(out timer, out percent);

        Assert.Equal(1, timer);
        Assert.Equal(0.5f, percent);
    }

    [Fact]
    public void TheLeverOpensTheDoorThatBlockedTheBall()
    {
        // Level 2: the lever is in cell (4, 5), the door stands in cells (8, 3) to (8, 5).
        PlayLevel(2);
        Place(420, 320, 450, 0);
        Run("wait 30");
        Assert.True(Ball.Position.X < 480);

        Level.ReloadLevel();
        Place(256, 320, 650, 0);
        Run("wait 40");

        Assert.Contains(Engine.Log, line => line.StartsWith("AudioSource: play Audio/SFX/Door_Open"));
        Assert.True(Ball.Position.X > 560);
    }

    [Fact]
    public void ARockBubbleTurnsTheBallToRockWhichBreaksThroughBreakBlocks()
    {
        // Level 7: the rock bubble is in cell (4, 3); break blocks fill cells (10, 2) to (10, 5).
        PlayLevel(7);
        Place(256, 192, 600, 0);
        Run("wait 2");
        Assert.Equal(PlayerForm.Rock, Ball.CurrentForm);

        // A ball of any form stops at the blocks' left side, x 576; the rock goes on through.
        Run("wait 40");
        Assert.Contains(Engine.Log, line => line.StartsWith("AudioSource: play Audio/SFX/BreakBlock"));
        Assert.True(Ball.Position.X > 640);
    }

    [Fact]
    public void AGravitationFieldTurnsGravityUp()
    {
        // Level 8: a 3 by 3 field with gravity up is centred on cell (7, 7).
        PlayLevel(8);
        Place(448, 440);
        Run("wait 10");

        Assert.True(Ball.Position.Y < 440);
        Assert.True(Ball.GeneralBody.LinearVelocity.Y < 0);
    }

    [Fact]
    public void ASpikeBallPipeLaunchesSpikeBallsThatKillTheBall()
    {
        // Level 6: the pipe in ceiling cell (8, 1), at (512, 64), drops a ball every 4 s.
        PlayLevel(6);
        for (int frame = 0; frame < 150 && !Engine.Log.Any(l => l.StartsWith("AudioSource: play Audio/SFX/DropSpikeBall")); frame++)
        {
            Run("wait 1");
        }
        Assert.False(Ball.IsDead);

        // Hung just under the pipe, the ball falls as the spike ball does; only the launch
        // brings the spike ball onto it.
        Place(512, 150);
        Run("wait 10");
        Assert.True(Ball.IsDead);
    }

    [Fact]
    public void ABallFallingOnTilesLandsOnThemWithADustPuff()
    {
        // Level 1: the ground is tile row 7, its top at y 416, so the ball comes to rest at 384.
        PlayLevel(1);
        Place(320, 200);
        Run("wait 28", "show");
        Assert.Contains("graphics/particles/particle_dust at", output.ToString());

        Run("wait 40");
        Assert.InRange(Ball.Position.Y, 380, 386);
        Assert.InRange(Ball.Position.X, 310, 330);
    }

    [Fact]
    public void TheTrialAndTheWorldsStarLocksGuardLaterLevels()
    {
        GameCore game = GlobalStuff.GameCore;
        Assert.True(game.IsTrial());
        Assert.False(game.ShouldAddPurchaseScreen(8));
        Assert.True(game.ShouldAddPurchaseScreen(9));

        // 60% of the stars of the worlds before: 14 for world 2, 28 for world 3.
        Assert.False(game.WorldLocked(8));
        Assert.True(game.WorldLocked(9));
        for (int i = 1; i <= 4; i++)
        {
            game.LevelsUnlockedHelper.AddOrAdjustLevelValue(i, 3, 1, 0);
        }
        Assert.True(game.WorldLocked(9));
        game.LevelsUnlockedHelper.AddOrAdjustLevelValue(5, 3, 1, 0);
        Assert.False(game.WorldLocked(9));
        Assert.True(game.WorldLocked(17));
    }

    [Fact]
    public void ATrialLevelPastTheEighthOpensThePurchaseScreenWhoseNoKeepsTheTrial()
    {
        PlayLevel(9);
        Assert.Equal("PurchaseScreen", Top);

        Run(TapOn("graphics/icons/icon_no"), "wait 30");
        Assert.Equal("LevelSelectScreen", Top);
        Assert.True(GlobalStuff.GameCore.IsTrial());
    }

    /// <summary>
    /// Only test code writes the purchase key, to reach what lies past the trial.
    /// </summary>
    void Purchase()
    {
        PlayerPrefs.SetString("purchased", "test-purchase");
        PlayerPrefs.Save();
        Boot();
        Assert.False(GlobalStuff.GameCore.IsTrial());
    }

    [Fact]
    public void AWorldShortOfStarsOpensCollectMoreStarsUntilEnoughStarsAreCollected()
    {
        Purchase();
        LevelsUnlocked progress = GlobalStuff.GameCore.LevelsUnlockedHelper;
        for (int i = 1; i <= 8; i++)
        {
            progress.AddOrAdjustLevelValue(i, 0, 4, 0);
        }
        Run(Play, "wait 20", NextPage, "wait 30", LevelButton(9), "wait 20");
        Assert.Equal("CollectMoreStarsScreen", Top);

        Run(TapOn("graphics/icons/icon_accept"), "wait 30");
        for (int i = 1; i <= 5; i++)
        {
            progress.AddOrAdjustLevelValue(i, 3, 4, 0);
        }
        Run(LevelButton(9), "wait 40");
        Assert.Equal("GameplayScreen", Top);
        Assert.Equal(9, Level.LevelID);
    }

    [Fact]
    public void WinningTheLastLevelLeadsToTheGameCompleteScreenWhoseShareButtonPosts()
    {
        Purchase();
        PlayLevel(50);
        Assert.Equal(50, Level.LevelID);

        Run(Sling(99, -99), "wait 200");
        Assert.True(Level.WonLevel);
        Run(TapOn("graphics/icons/icon_next"), "wait 60");
        Assert.Equal("GameCompleteScreen", Top);

        Run(TapOn("graphics/buttons/button_facebook"), "wait 5");
        Assert.Contains(Engine.Log, line => line.StartsWith("FacebookAndroid: showDialog"));
    }
}
