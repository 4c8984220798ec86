using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FuzzyLogic;
using GameStateManagement.Helpers.Audio;
using Microsoft.Xna.Framework.Media;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's own helpers (Lua localization, easing, logging, fuzzy logic) and the plugin
/// stand-ins, each through the first-commit code that uses it.
/// </summary>
public class HelpersTests : IDisposable
{
    const float FrameTime = 1f / 30f;

    public HelpersTests()
    {
        ForgetSceneSingletons();
    }

    /// <summary>
    /// The scene objects these tests make must not stay cached in the game's Self singletons for
    /// the tests after them (the stand-in keeps a forgotten object non-null).
    /// </summary>
    public void Dispose()
    {
        ForgetSceneSingletons();
    }

    static void ForgetSceneSingletons()
    {
        foreach (Type type in new[] { typeof(GameOptions), typeof(EvilAudioManager) })
        {
            type.GetField("_self", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    static void Frames(float seconds)
    {
        for (float t = 0; t < seconds; t += FrameTime)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// A scene GameOptions with the Lua folder to preload, and the Lua state made and loaded as
    /// MorphBall_EMURoot.Start does.
    /// </summary>
    static void LoadLua()
    {
        new GameObject("#GameOptions").AddComponent<GameOptions>();
        GameOptions.Self.scriptsFolersToPreload = new[] { "Lua" };
        LuaManager.getGameLua();
        LuaManager.preloadScripts();
    }

    [Fact]
    public void LoadCatalogFillsTheCatalogThroughTheLuaScript()
    {
        Engine.Reset();
        LoadLua();

        CatalogManager.loadCatalog("English");

        Assert.Equal("Start", CatalogManager.Self["MENU_START"]);
        Assert.Equal("KA-POW!", CatalogManager.Self["KA-POW"]);
        Assert.Equal("NO_SUCH_KEY", CatalogManager.Self["NO_SUCH_KEY"]);
    }

    [Fact]
    public void ALanguageTheScriptLacksIsLoggedNotThrown()
    {
        Engine.Reset();
        LoadLua();

        CatalogManager.loadCatalog("French");

        Assert.Contains(Engine.Log, line => line.StartsWith("WARNING: ") && line.Contains("French"));
    }

    [Fact]
    public void LoginAndPostReachesTheDialogWithCaptionAndMessage()
    {
        Engine.Reset();
        FacebookMB.init();

        FacebookMB.loginAndPost("I'm playing!", "All levels done");

        string dialog = Engine.Log.Single(line => line.StartsWith("FacebookAndroid: showDialog"));
        Assert.Contains("stream.publish", dialog);
        Assert.Contains("caption=I'm playing!", dialog);
        Assert.Contains("description=All levels done", dialog);
    }

    [Fact]
    public void SplashLoadsTheSceneOnceItsFadeHasRun()
    {
        Engine.Reset();
        GameObject splash = new GameObject("Splash");
        splash.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 64, 64);
        splash.AddComponent<SplashScript>();

        Frames(1.4f);
        Assert.Null(Engine.LoadedLevel);

        Frames(0.2f);
        Assert.Equal("SCENE", Engine.LoadedLevel);
    }

    /// <summary>
    /// A scene with a main camera and an EvilAudioManager set up as the scene sets it (its Awake
    /// runs again once the fields are set, as Unity sets them before Awake).
    /// </summary>
    static EvilAudioManager MakeAudioManager()
    {
        new GameObject("Main Camera").AddComponent<Camera>();
        EvilAudioManager audio = new GameObject("EvilAudioManager").AddComponent<EvilAudioManager>();
        audio.maxSfxChannels = 2;
        audio.maxMusicVolume = 0.5f;
        audio.maxSfxVolume = 1f;
        audio.musicFadeTime = 0.5f;
        audio.musicPath = "Music/";
        audio.sfxPath = "Sfx/";
        audio.Awake();
        return audio;
    }

    [Fact]
    public void AudioManagerPlaysAndMutesMusic()
    {
        Engine.Reset();
        EvilAudioManager audio = MakeAudioManager();

        audio.PlayMusic("Menu", true);
        Assert.Contains("AudioSource: play Music/Menu volume 0.5", Engine.Log);

        // Muted, the next track fades the present one out and starts silent.
        audio.MuteMusic(true);
        audio.PlayMusic("Credits", true);
        Frames(0.4f);
        Assert.DoesNotContain(Engine.Log, line => line.StartsWith("AudioSource: play Music/Credits"));
        Frames(0.2f);
        Assert.Contains("AudioSource: play Music/Credits volume 0", Engine.Log);
    }

    [Fact]
    public void AudioManagerRaisesTheMusicMaximumAgainAfterLoweringIt()
    {
        Engine.Reset();
        EvilAudioManager audio = MakeAudioManager();

        audio.SetMaxMusicVolume(0.2f);
        audio.SetMaxMusicVolume(0.9f);
        audio.PlayMusic("Menu", true);

        Assert.Contains("AudioSource: play Music/Menu volume 0.9", Engine.Log);
    }

    [Fact]
    public void AudioManagerMutesAnEffectGroup()
    {
        Engine.Reset();
        EvilAudioManager audio = MakeAudioManager();
        audio.SetSFXGroupVolume("Game", 0.8f);

        audio.PlaySFX("Tap", "Game", 0f, 0f);
        audio.MuteSFXsByGroup("Game", true);
        audio.PlaySFX("Tap", "Game", 0f, 0f);

        Assert.Equal(new[] { "AudioSource: play Sfx/Tap volume 0.8", "AudioSource: play Sfx/Tap volume 0" },
            Engine.Log.Where(line => line.StartsWith("AudioSource: play Sfx/")));
    }

    [Fact]
    public void APositionalEffectPlaysAtItsDistanceVolume()
    {
        Engine.Reset();
        MakeAudioManager();
        AudioHelper helper = new AudioHelper(null);

        // 420 px off, halfway between full volume at 240 and silence at 600.
        helper.Play3DSoundEffect("Zap", Microsoft.Xna.Framework.Vector2.Zero, new Microsoft.Xna.Framework.Vector2(420, 0), 240f, 600f);
        helper.Update(new Microsoft.Xna.Framework.GameTime());

        Assert.Contains("AudioSource: play Sfx/Zap volume 0.5", Engine.Log);
    }

    [Fact]
    public void APausedSongIsReportedPaused()
    {
        Engine.Reset();
        MakeAudioManager();
        AudioHelper helper = new AudioHelper(null);
        helper.PlaySong("Menu");

        // MediaPlayer.Pause only logs here, so the state the player reports is set by hand.
        MediaPlayer.State = MediaState.Paused;
        try
        {
            Assert.True(helper.CurrentSongPaused());
        }
        finally
        {
            MediaPlayer.State = MediaState.Stopped;
        }
    }

    /// <summary>
    /// Distance 60 is 0.3 near and 0.7 far; near means slow (around 25) and far means fast
    /// (around 75).
    /// </summary>
    static FuzzyModule SpeedFromDistance()
    {
        FuzzyModule module = new FuzzyModule();

        FuzzyVariable distance = module.CreateFuzzyVariable("distance");
        FuzzySet near = new FuzzySetLeftShoulder(25, 25, 50);
        FuzzySet far = new FuzzySetRightShoulder(75, 50, 25);
        distance.AddSet(near, 0, 75);
        distance.AddSet(far, 25, 100);

        FuzzyVariable speed = module.CreateFuzzyVariable("speed");
        FuzzySet slow = new FuzzySetTriangle(25, 25, 25);
        FuzzySet fast = new FuzzySetTriangle(75, 25, 25);
        speed.AddSet(slow, 0, 50);
        speed.AddSet(fast, 50, 100);

        module.AddRule(new FzSet(near, Hedge.Normal), new FzSet(slow, Hedge.Normal));
        module.AddRule(new FzSet(far, Hedge.Normal), new FzSet(fast, Hedge.Normal));

        module.Fuzzify("distance", 60);
        return module;
    }

    [Fact]
    public void FuzzyModuleDefuzzifiesByMaxAverage()
    {
        // (25 * 0.3 + 75 * 0.7) / (0.3 + 0.7)
        Assert.Equal(60f, SpeedFromDistance().DeFuzzify("speed", DefuzzifyMethod.MaxAverage), 3);
    }

    [Fact]
    public void FuzzyModuleDefuzzifiesByCentroid()
    {
        // Slow cut at 0.3 and fast at 0.7, sampled at the middles of 15 slices of 0..100. A set
        // cut low keeps more of its area than its degree says, so slow weighs more here than by
        // max-average and the result is below 60.
        Assert.Equal(57.1698f, SpeedFromDistance().DeFuzzify("speed", DefuzzifyMethod.Centroid), 3);
    }
}
