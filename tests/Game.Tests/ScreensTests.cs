/*
 * Drives the game through a GameHost that takes text commands (taps, drags, pinches, keys, waits,
 * show) and whose output is captured in a StringWriter. The tests then inspect the screen stack
 * through GlobalStuff.ScreenManager, along with the engine's log and quads and the saved settings.
 * Each instance names its own temporary preferences file in PLAYERPREFS_FILE before the host is
 * built and booted, and deletes it on dispose. Run feeds commands to the host in order, and Top
 * treats the last screen returned as the topmost. StateMachineTests separately drives
 * FiniteStateMachine with a State subclass that counts enters and exits and returns a fixed next
 * id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameStateManagement;
using GameStateManagement.States;
using Microsoft.Phone.Shell;
using Microsoft.Xna.Framework;
using UnityEngine;
using Xunit;

/// <summary>
/// The start, the menus and the screen stack, played through the host as a user would: taps,
/// drags, pinches and keys on the game started from the splash scene.
/// </summary>
public class ScreensTests : IDisposable
{
    // Main menu entries on the 480 x 800 screen: a column about the centre, 120 px apart.
    const string Play = "tap 240 280";
    const string Options = "tap 240 400";
    const string Credits = "tap 240 520";
    const string Back = "key Escape";

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a file name of its own and
    /// starts without the saved options or progress of another test.
    /// </summary>
    readonly string prefsFile = Path.Combine(Path.GetTempPath(), "screens-tests-" + Guid.NewGuid() + ".txt");
    readonly StringWriter output = new StringWriter();
    readonly GameHost host;

    public ScreensTests()
    {
        // Set before GameHost is created and booted, so anything those steps read from this
        // variable already sees this instance's file.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
        host = new GameHost(output);
        host.Boot();
    }

    public void Dispose()
    {
        // File.Delete does not throw when the file was never written, so tests that save nothing
        // still dispose cleanly.
        File.Delete(prefsFile);
    }

    void Run(params string[] commands)
    {
        foreach (string command in commands)
        {
            // Commands run one after another on the same host, so a wait placed between two inputs
            // lets a transition finish before the next input arrives.
            host.Run(command);
        }
    }

    static GameScreen[] Screens
    {
        get { return GlobalStuff.ScreenManager.GetScreens(); }
    }

    static GameScreen ScreenNamed(string typeName)
    {
        // Single throws when no screen, or more than one screen, of that type is on the stack, so
        // each lookup also checks that the type appears exactly once.
        return Screens.Single(s => s.GetType().Name == typeName);
    }

    static string Top
    {
        // The expected order of background then main menu shows that the last entry is the topmost
        // screen.
        get { return Screens.Last().GetType().Name; }
    }

    [Fact]
    public void StartShowsTheBackgroundAndMainMenuWithTheCatalogLoaded()
    {
        Run("wait 20", "show");

        Assert.Equal(new[] { "BackgroundScreen", "MainMenuScreen" }, Screens.Select(s => s.GetType().Name));
        // A value that differs from the key shows the lookup found a catalog entry.
        Assert.NotEqual("MENU_START", CatalogManager.Self["MENU_START"]);
        Assert.Contains(CatalogManager.Self["MENU_START"], Engine.Log);
        Assert.Contains("ChartBoostAndroid: showInterstitial MAINMENU", Engine.Log);
        Assert.Null(GameObject.Find("BGLoader"));
        Assert.Contains("graphics/buttons/button_play", output.ToString());
        Assert.Contains("graphics/ingame/subtlebackclouds", output.ToString());
        // The play button is drawn where a tap on play lands (screen pixels, origin bottom left).
        Rect play = Engine.Quads.Single(q => q.Texture == "graphics/buttons/button_play").Rect;
        // The tap's y of 280 is measured from the top, so it becomes 800 - 280 = 520 in the Rect's
        // bottom-left origin.
        Assert.True(play.Contains(new UnityEngine.Vector2(240, 800 - 280)));
    }

    [Fact]
    public void APictureDrawnAloneKeepsItsTextureFromFrameToFrame()
    {
        Run("wait 20");
        foreach (GameScreen screen in Screens)
        {
            GlobalStuff.ScreenManager.RemoveScreen(screen);
        }
        // The game's plain loading picture, the only sprite of each frame.
        Type picture = typeof(GameCore).Assembly.GetType("GameStateManagement.Helpers.Screens.SimpleSplashScreen");
        GlobalStuff.ScreenManager.AddScreen((GameScreen)Activator.CreateInstance(picture), null);

        Run("wait 2");

        // Assert.Single fails if the two waited frames draw any other quad, or if the picture's
        // texture name changes between frames.
        Assert.Equal("graphics/nowLoading", Assert.Single(Engine.Quads).Texture);
    }

    [Fact]
    public void MainMenuReachesLevelSelectOptionsAndCreditsAndBackReturns()
    {
        Run(Play, "wait 20");
        Assert.Equal("LevelSelectScreen", Top);

        Run(Back, "wait 20");
        Assert.Equal("MainMenuScreen", Top);

        Run(Options, "wait 20");
        Assert.Equal("OptionsMenuScreen", Top);

        // Back first returns to the main menu, so the Credits tap lands on the main menu's entry.
        Run(Back, "wait 20", Credits, "wait 20");
        Assert.Equal("CreditsScreen", Top);
    }

    [Fact]
    public void BackOnTheMainMenuLeavesTheGame()
    {
        // The twenty waits let the start settle, so Back arrives with the main menu on top.
        Run("wait 20", Back);

        Assert.Contains("Game.Exit", Engine.Log);
    }

    [Fact]
    public void CreditsScrollAndThePrivacyButtonOpensTheWebView()
    {
        Run(Credits, "wait 20");
        float before = Engine.Quads.First(q => q.Texture == "graphics/published_by").Rect.y;
        Run("wait 10");
        // Both readings come from the first quad with that texture, taken ten waits apart.
        float after = Engine.Quads.First(q => q.Texture == "graphics/published_by").Rect.y;

        // The parts scroll up the screen (up is +y in screen pixels).
        Assert.True(after > before);

        // The privacy button sits an eighth of the width in from the right, at the back button's
        // height.
        Run("tap 420 726");
        // An eighth of 480 is 60, so the tap at 420 is 480 - 60 pixels from the left.
        Assert.Contains(Engine.Log, line => line.StartsWith("EtceteraAndroid: showWebView ") && line.Contains("privacy"));
    }

    [Fact]
    public void CreditsSuspendedTwiceSaveOnePositionPerPart()
    {
        Run(Credits, "wait 20");

        // Suspend, resume, then suspend again, so the credits positions are saved into the same
        // state entry twice.
        GlobalStuff.ScreenManager.GameDeactivated(null, new DeactivatedEventArgs());
        GlobalStuff.ScreenManager.GameActivated(null, new ActivatedEventArgs());
        GlobalStuff.ScreenManager.GameDeactivated(null, new DeactivatedEventArgs());

        // Nine entries after two suspensions, not eighteen, show that the second save replaces the
        // list instead of adding to it.
        Assert.Equal(9, ((List<Microsoft.Xna.Framework.Vector2>)PhoneApplicationService.Current.State["CS_Positions"]).Count);
    }

    [Fact]
    public void OptionsAreSavedOnLeavingAndRestoredAtTheNextStart()
    {
        Run(Options, "wait 20");

        // The effects mute button, left of the effects slider.
        Run("tap 90 280");
        Assert.True(GlobalStuff.Audio.IsSFXMuted);

        // The music slider handle starts at 0.7 of its strip; dragged past the left end it
        // mutes the music.
        Run("drag 297 180 150 180", "wait 2", Back);
        Assert.True(GlobalStuff.Audio.IsMusicMuted);
        // The zero volume is read back from the stored settings, so leaving through Back must have
        // saved them.
        Assert.Equal(0f, GameCore.Load<OptionsSettings>("Optionsettings").MusicVolume);

        // Booting the same host again starts the game over with the same preferences file, so the
        // muted music has to come back from that file.
        host.Boot();
        Run("wait 45");

        Assert.Equal(0f, GlobalStuff.Audio.musicVolume);
        Assert.True(GlobalStuff.Audio.IsMusicMuted);
    }

    [Fact]
    public void ResetWipesTheProgressThroughResetAndResetCompleteScreens()
    {
        LevelsUnlocked progress = GlobalStuff.GameCore.LevelsUnlockedHelper;
        // The progress is adjusted and saved before the options open, which gives the reset saved
        // data to wipe.
        progress.AddOrAdjustLevelValue(1, 3, 2, 100);
        GameCore.Save("Autosave", progress);
        Assert.Equal(2, progress.UnlockedLvls);

        // The reset button, then yes (right) on the popup, then accept.
        Run(Options, "wait 20", "tap 240 380", "wait 20");
        Assert.Equal("ResetGameScreen", Top);
        // 302 is right of the centre at 240, which is where the yes button sits.
        Run("tap 302 417", "wait 20");
        Assert.Equal("ResetCompleteScreen", Top);
        Run("tap 240 417", "wait 20");

        Assert.Equal("OptionsMenuScreen", Top);
        // The saved entry is gone and the live helper is back to a single unlocked level, so the
        // reset cleared both the stored progress and the progress in memory.
        Assert.False(PlayerPrefs.HasKey("Autosave"));
        Assert.Equal(1, GlobalStuff.GameCore.LevelsUnlockedHelper.UnlockedLvls);
    }

    [Fact]
    public void TheOptionsLoadedAgainKeepTwoSlidersAndOneBackEntry()
    {
        Run(Options, "wait 20");
        // Loading the options content a second time must not add a second set of sliders or back
        // entries.
        ScreenNamed("OptionsMenuScreen").LoadContent();
        // Clearing the captured text leaves only what the next wait and show write.
        output.GetStringBuilder().Clear();
        Run("wait 1", "show");

        string[] lines = output.ToString().Split('\n');
        Assert.Equal(2, lines.Count(l => l.Contains("Images/sliderHandle at")));
        Assert.Equal(1, lines.Count(l => l.Contains("graphics/icons/icon_back at")));
    }

    [Fact]
    public void TabAsksForAScreenshot()
    {
        Run("key Tab");

        Assert.Single(Engine.Screenshots);
    }

    [Fact]
    public void APinchZoomsAndTheLevelSelectBringsTheZoomBack()
    {
        Run("wait 20", "pinch 240 400 100 200", "wait 10");
        Assert.True(ZoomScreenManager.Self.zoom < 0.9f);

        // The menu is laid out on the zoomed viewport, so play is found there.
        Rectangle viewport = GlobalStuff.GameCore.Viewport;
        // Play is 120 px above the centre: on the 800 px screen that is 400 - 120 = 280, the Play
        // constant. Here the same offset is taken from the zoomed viewport's centre.
        Run("tap " + viewport.Width / 2 + " " + (viewport.Height / 2 - 120), "wait 30");

        Assert.Equal("LevelSelectScreen", Top);
        // Compared to two decimal places, so the zoom only has to be near 1 after thirty waits.
        Assert.Equal(1f, ZoomScreenManager.Self.zoom, 2);
    }

    [Fact]
    public void APopupTakesTheFocusButLeavesTheScreenBeneathShown()
    {
        Run(Options, "wait 20", "tap 240 380", "wait 20");

        GameScreen options = ScreenNamed("OptionsMenuScreen");
        Assert.True(ScreenNamed("ResetGameScreen").IsActive);
        Assert.False(options.IsActive);
        // The options screen loses focus to the popup but stays Active, so it is still drawn.
        Assert.Equal(ScreenState.Active, options.ScreenState);
        // The full options screen covers the main menu, which is then not drawn.
        Assert.Equal(ScreenState.Hidden, ScreenNamed("MainMenuScreen").ScreenState);
    }

    [Fact]
    public void AScreenTransitionsOnAndAnExitingScreenFadesOffAndIsRemoved()
    {
        Run(Options, "wait 4");
        GameScreen options = ScreenNamed("OptionsMenuScreen");
        Assert.Equal(ScreenState.TransitionOn, options.ScreenState);
        // A position strictly between 0.1 and 0.9 shows the screen partway through coming on after
        // four waits.
        Assert.InRange(options.TransitionPosition, 0.1f, 0.9f);

        Run("wait 20");
        Assert.Equal(ScreenState.Active, options.ScreenState);
        Assert.Equal(0f, options.TransitionPosition);

        Run(Back, "wait 4");
        Assert.True(options.IsExiting);
        Assert.Equal(ScreenState.TransitionOff, options.ScreenState);
        // An exiting screen stays on the stack while it fades off and is removed only once the
        // fade ends.
        Assert.Contains(options, Screens);

        Run("wait 20");
        Assert.DoesNotContain(options, Screens);
        Assert.Equal(ScreenState.Active, ScreenNamed("MainMenuScreen").ScreenState);
    }

    [Fact]
    public void AnEntryFiresOnlyWhenTheTouchIsLiftedOverIt()
    {
        // Pressed on play, slid off and lifted elsewhere.
        Run("wait 20", "drag 240 280 420 280", "wait 20");

        // The touch was released over empty space, so the main menu stays on top.
        Assert.Equal("MainMenuScreen", Top);
    }
}

/// <summary>
/// The finite state machine, driven through its public calls.
/// </summary>
public class StateMachineTests
{
    [Fact]
    public void TheStateMachineSwitchesToTheStateWhoseIdTheCurrentStateReturns()
    {
        // Both states return 2. The first update moves from state 1 to state 2, and the second
        // update returns state 2's own id, which must not exit or re-enter it.
        TestState first = new TestState(1, 2);
        TestState second = new TestState(2, 2);
        FiniteStateMachine machine = new FiniteStateMachine(null, first);
        machine.AddState(second);

        machine.Update(new GameTime());
        machine.Update(new GameTime());

        Assert.Same(second, machine.CurrentState);
        Assert.Equal(1, first.Exits);
        Assert.Equal(1, second.Enters);
    }

    [Fact]
    public void RemovingAStateBeforeTheCurrentOneKeepsTheCurrentState()
    {
        TestState first = new TestState(1, 2);
        TestState second = new TestState(2, 2);
        FiniteStateMachine machine = new FiniteStateMachine(null, first);
        machine.AddState(second);
        machine.Update(new GameTime());

        // State 1 comes before the current state 2, and removing it must leave state 2 current.
        machine.RemoveState(1);

        Assert.Same(second, machine.CurrentState);
    }

    sealed class TestState : State
    {
        readonly int next;
        public int Enters;
        public int Exits;

        public TestState(int id, int next)
            : base(null, id, "State" + id)
        {
            this.next = next;
        }

        public override void Enter()
        {
            Enters++;
        }

        public override void Exit()
        {
            Exits++;
        }

        public override int Update(GameTime gameTime)
        {
            return next;
        }
    }
}
