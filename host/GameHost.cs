using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Does Unity's part for the game and no more: builds the splash scene and, once the splash asks
/// for "SCENE", the game's scene, then runs frames of 1/30 s and plays commands as a user would:
/// taps, drags, pinches and keys. Positions in commands and in what "show" prints are game pixels
/// with the origin at the top left, the space the game's own input code works in.
/// </summary>
public class GameHost
{
    /// <summary>
    /// Length of one frame in seconds.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    const int ScreenWidth = 480;
    const int ScreenHeight = 800;

    /// <summary>
    /// The splash fades for 1.5 s; ten seconds without "SCENE" means it never will.
    /// </summary>
    const int SplashFramesMax = 300;

    /// <summary>
    /// Frames a drag or pinch takes when the command does not say.
    /// </summary>
    const int DefaultSteps = 10;

    readonly TextWriter output;

    /// <summary>
    /// The output "show" writes to.
    /// </summary>
    public GameHost(TextWriter output)
    {
        this.output = output;
    }

    /// <summary>
    /// Starts from nothing: the splash scene until it loads "SCENE", then the game's scene and
    /// its first frame, in which the game starts.
    /// </summary>
    public void Boot()
    {
        Engine.Reset();
        Engine.SetScreen(ScreenWidth, ScreenHeight);

        // The splash scene sets no fields, so its objects wake as they are made.
        GameObject splash = new GameObject("Splash");
        // The splash picture is a blank placeholder, as big as the stand-in's textures.
        splash.AddComponent<GUITexture>().pixelInset = new Rect(0, 0, 64, 64);
        splash.AddComponent<SplashScript>();
        GameObject splashCamera = new GameObject("Main Camera");
        splashCamera.AddComponent<Camera>();

        int frames = 0;
        while (Engine.LoadedLevel != "SCENE")
        {
            if (frames++ == SplashFramesMax)
            {
                throw new InvalidOperationException("The splash did not load SCENE.");
            }
            Engine.Frame(FrameTime);
        }

        // Loading a level ends the old scene: its objects are gone before the new one wakes.
        UnityEngine.Object.Destroy(splash);
        UnityEngine.Object.Destroy(splashCamera);
        Engine.Frame(FrameTime);

        Engine.LoadScene(BuildScene);
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// The objects of "SCENE" with the fields the scene sets, in this order, so that the input
    /// trackers update before the camera's root ticks the game in each frame.
    /// </summary>
    void BuildScene()
    {
        GameOptions options = new GameObject("#GameOptions").AddComponent<GameOptions>();
        // The trial stays on: nothing here may pass the purchase check.
        options.isTrialVersion = true;
        options.gameLanguage = SystemLanguage.English;
        options.scriptsFolersToPreload = new string[] { "Lua" };
        options.showInterstitials = true;
        options.facebookON = true;

        GameObject loader = new GameObject("BGLoader");
        loader.AddComponent<GUITexture>();
        loader.AddComponent<BGLoader>();

        LevelLoader levelLoader = new GameObject("LevelLoader").AddComponent<LevelLoader>();
        levelLoader.levels = LevelAssets();

        new GameObject("DrawSpriteCallManager").AddComponent<DrawSpriteCallManager>();

        EvilAudioManager audio = new GameObject("EvilAudioManager").AddComponent<EvilAudioManager>();
        audio.maxSfxChannels = 8;
        audio.maxMusicVolume = 1f;
        audio.maxSfxVolume = 1f;
        audio.musicFadeTime = 0.5f;
        audio.musicPath = "Audio/Music/";
        audio.sfxPath = "Audio/SFX/";

        new GameObject("GesturesTracker").AddComponent<GesturesTracker>();
        new GameObject("ZoomScreenManager").AddComponent<ZoomScreenManager>();

        ScreenShotter shotter = new GameObject("ScreenShotter").AddComponent<ScreenShotter>();
        shotter.key = KeyCode.Tab;
        shotter.superSize = 1;

        GameObject mainCamera = new GameObject("Main Camera");
        mainCamera.AddComponent<Camera>();
        MorphBall_EMURoot root = mainCamera.AddComponent<MorphBall_EMURoot>();
        root.guiMaterial = new Material();
    }

    /// <summary>
    /// One text asset per file of the Levels resource folder, named after the file.
    /// </summary>
    static TextAsset[] LevelAssets()
    {
        List<TextAsset> levels = new List<TextAsset>();
        string folder = Path.Combine(Engine.ResourcesFolder, "Levels");
        if (Directory.Exists(folder))
        {
            string[] files = Directory.GetFiles(folder);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                levels.Add(new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllText(file)));
            }
        }
        return levels.ToArray();
    }

    /// <summary>
    /// Plays one command line; returns false for "quit". Blank lines and lines starting with
    /// '#' do nothing.
    /// </summary>
    public bool Run(string command)
    {
        string[] words = command.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#", StringComparison.Ordinal))
        {
            return true;
        }

        switch (words[0])
        {
            case "wait":
                Frames(int.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                Tap(Number(words, 1), Number(words, 2));
                break;
            case "drag":
                Drag(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4), Steps(words, 5));
                break;
            case "pinch":
                Pinch(Number(words, 1), Number(words, 2), Number(words, 3), Number(words, 4), Steps(words, 5));
                break;
            case "key":
                Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "show":
                Show();
                break;
            case "quit":
                return false;
            default:
                output.WriteLine("unknown command: " + command);
                break;
        }
        return true;
    }

    static float Number(string[] words, int index)
    {
        return float.Parse(words[index], CultureInfo.InvariantCulture);
    }

    static int Steps(string[] words, int index)
    {
        return words.Length > index ? int.Parse(words[index], CultureInfo.InvariantCulture) : DefaultSteps;
    }

    void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Game pixels (origin top left) to Unity screen pixels (origin bottom left): the inverse of
    /// what the game's touch code and GesturesTracker do with the zoom.
    /// </summary>
    static Vector2 ToScreen(float x, float y)
    {
        float zoom = ZoomScreenManager.Self.zoom;
        return new Vector2(x / zoom, (ZoomScreenManager.Self.screenWH.y - y) / zoom);
    }

    /// <summary>
    /// Press for one frame, release in the next.
    /// </summary>
    void Tap(float x, float y)
    {
        Vector2 p = ToScreen(x, y);
        Engine.SetMouse(p.x, p.y, true);
        Engine.Frame(FrameTime);
        Engine.SetMouse(p.x, p.y, false);
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Press at the start, move in even steps over the given frames, release at the end. The
    /// finger lifts while it still moves on by one more step, so a fast drag (4 px a frame or
    /// more, held longer than a tap) also ends in a flick, as on the phone.
    /// </summary>
    void Drag(float x1, float y1, float x2, float y2, int steps)
    {
        Vector2 p = ToScreen(x1, y1);
        Engine.SetMouse(p.x, p.y, true);
        Engine.Frame(FrameTime);
        for (int i = 1; i <= steps + 1; i++)
        {
            float t = (float)i / steps;
            p = ToScreen(x1 + (x2 - x1) * t, y1 + (y2 - y1) * t);
            Engine.SetMouse(p.x, p.y, i <= steps);
            Engine.Frame(FrameTime);
        }
    }

    /// <summary>
    /// Two fingers side by side about (x, y), moving from d1 to d2 apart over the given frames,
    /// then lifted.
    /// </summary>
    void Pinch(float x, float y, float d1, float d2, int steps)
    {
        Vector2 left = ToScreen(x - d1 / 2, y);
        Vector2 right = ToScreen(x + d1 / 2, y);
        Engine.SetTouches(
            new Touch(left, Vector2.zero, TouchPhase.Began),
            new Touch(right, Vector2.zero, TouchPhase.Began));
        Engine.Frame(FrameTime);
        for (int i = 1; i <= steps; i++)
        {
            float d = d1 + (d2 - d1) * i / steps;
            Vector2 newLeft = ToScreen(x - d / 2, y);
            Vector2 newRight = ToScreen(x + d / 2, y);
            Engine.SetTouches(
                new Touch(newLeft, newLeft - left, TouchPhase.Moved),
                new Touch(newRight, newRight - right, TouchPhase.Moved));
            Engine.Frame(FrameTime);
            left = newLeft;
            right = newRight;
        }
        Engine.SetTouches(
            new Touch(left, Vector2.zero, TouchPhase.Ended),
            new Touch(right, Vector2.zero, TouchPhase.Ended));
        Engine.Frame(FrameTime);
        Engine.SetTouches();
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// Holds the key for one frame, then lets it go for one, as Tap does with the mouse.
    /// </summary>
    void Key(KeyCode key)
    {
        Engine.SetKey(key, true);
        Engine.Frame(FrameTime);
        Engine.SetKey(key, false);
        Engine.Frame(FrameTime);
    }

    /// <summary>
    /// What the last frame drew, in game pixels (origin top left): each label's text and
    /// position, and each sprite's texture and rectangle (x, y, width, height).
    /// </summary>
    void Show()
    {
        float zoom = ZoomScreenManager.Self.zoom;
        float height = ZoomScreenManager.Self.screenWH.y;

        output.WriteLine("labels: " + Engine.Labels.Count);
        foreach (DrawnLabel label in Engine.Labels)
        {
            output.WriteLine("  \"" + label.Text + "\" at (" + Round(label.Rect.x * zoom) + ", " + Round(label.Rect.y * zoom) + ")");
        }

        output.WriteLine("sprites: " + Engine.Quads.Count);
        foreach (DrawnQuad quad in Engine.Quads)
        {
            // Quads are in screen pixels with the origin at the bottom left.
            output.WriteLine("  " + (quad.Texture ?? "(no texture)") + " at (" +
                Round(quad.Rect.x * zoom) + ", " + Round(height - (quad.Rect.y + quad.Rect.height) * zoom) + ", " +
                Round(quad.Rect.width * zoom) + ", " + Round(quad.Rect.height * zoom) + ")");
        }
    }

    static string Round(float value)
    {
        return ((int)Math.Round(value)).ToString(CultureInfo.InvariantCulture);
    }
}
