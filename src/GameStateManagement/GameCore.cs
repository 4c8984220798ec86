/*
 * Builds and drives the game: the constructor reads the #GameOptions component, sets the frame
 * rate, physics, screen manager and audio, loads saved options and level progress from
 * PlayerPrefs, and either restores saved screens or adds the background and main menu. Tick turns
 * a frame's delta seconds into a GameTime and calls Update, which refreshes orientation and
 * viewport data, updates audio and applies the saved options once audio is ready. Save and Load
 * store XML-serialized objects as PlayerPrefs strings under a key. World locking compares total
 * collected stars against per-world thresholds built by CalcStarsNeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using FarseerGames.FarseerPhysics;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.IO;
using System.Xml.Serialization;

using Microsoft.Devices;
using Microsoft.Phone.Shell;

using GameStateManagement;

using UnityEngine;

namespace GameStateManagement
{
    //=======================================================================
    // CLASS  =   GameCore
    //        =   Main class, controller of all the states.
    //=======================================================================
	public class GameCore : Microsoft.Xna.Framework.Game
	{

        /// <summary>
        /// Running total of 100-nanosecond ticks accumulated by Tick, passed to Update as the total
        /// game time.
        /// </summary>
        private long totalTicks;
        public GameCore( DrawQueue _drawQueue ){
            Debug.Log("NEW GAMECORE CREATED");
            GameObject gameoptions = GameObject.Find("#GameOptions");
            var optionsComponent = gameoptions.GetComponent<GameOptions>();
            if( optionsComponent == null )
            {
                Debug.LogError("#GAMEOPTIONS NOT FOUND");
                Application.Quit();
            }

            // Trial state starts from the options component; a stored purchase further down can
            // switch it off.
            GlobalStuff.isTrialModeGlobals = optionsComponent.isTrialVersion;

            // A target frame rate of zero removes the cap when bypass is set; otherwise the cap is
            // 50 frames per second.
            if( optionsComponent.bypassTargetFramerate )
            {           
              Application.targetFrameRate = 0;
            }
            else
            {
              Application.targetFrameRate = 50;
            }

        	DrawQueue = _drawQueue;
			// GameActivated reloads screen content only while ReturnFromTombStone is set, and
			// GameDeactivated forwards to the screen manager.
			PhoneApplicationService.Current.Launching += new EventHandler<LaunchingEventArgs>(GameLaunched);
            PhoneApplicationService.Current.Activated += new EventHandler<ActivatedEventArgs>(GameActivated);
            PhoneApplicationService.Current.Deactivated += new EventHandler<DeactivatedEventArgs>(GameDeactivated);
            Content.RootDirectory = "Content";
			graphics = new GraphicsDeviceManager(this);
			graphics.IsFullScreen = true;
			// 333333 ticks of 100 ns is about 33.3 ms, which gives roughly 30 fixed-step updates
			// per second.
			this.TargetElapsedTime = TimeSpan.FromTicks(333333);

			// Exposes this instance as a GlobalStuff static; the simulator, view, screen manager
			// and audio are published the same way below.
			GlobalStuff.GameCore = this;

			m_physicsSimulator = new PhysicsSimulator(new Microsoft.Xna.Framework.Vector2(Stats.GravityX, Stats.GravityY));
			m_physicsSimulatorView = new PhysicsSimulatorView(m_physicsSimulator);
			GlobalStuff.PhysicsSimulator = m_physicsSimulator;
			GlobalStuff.PhysicsSimulatorView = m_physicsSimulatorView;

            // Set the screen to Portrait
            graphics.SupportedOrientations = DisplayOrientation.Portrait;

            // Create the screen manager component.
            gamecore_screenManager = new ScreenManager(this);
            Components.Add(gamecore_screenManager);
            gamecore_screenManager.Initialize();

            GlobalStuff.ScreenManager = gamecore_screenManager;
			GlobalStuff.Audio = new GameStateManagement.Helpers.Audio.AudioHelper(this);

            //load the given settings
            settings = LoadOrCreate<OptionsSettings>("Optionsettings");

            LevelsUnlocked levelsUnlocked = LoadOrCreate<LevelsUnlocked>("Autosave");

            // A save with no unlocked levels gets a starting entry for level 0, so a first run has
            // a level to play.
            if( levelsUnlocked.UnlockedLvls == 0 )
            {
				levelsUnlocked.AddOrAdjustLevelValue( 0 , -1, -1, 0 );
            }
			
			LevelsUnlockedHelper = levelsUnlocked;
			
			LevelsInTrial = Stats.LevelsInTrial;
			
            GlobalStuff.unlockAllLevels = optionsComponent.unlockAllLevels;

            // Any stored purchase key marks the game as purchased, but trial mode is turned off
            // only when the trimmed string is longer than one character; e.g. "ab" clears trial
            // and "a" does not.
            if( PlayerPrefs.HasKey("purchased") )
            {
              string purchased = PlayerPrefs.GetString("purchased");
              if( purchased.Trim().Length > 1 )
              {
                GlobalStuff.isTrialModeGlobals = false;
              }
              GameOptions.Self.isPurchased = true;
            }

            // TESTING ALL LEVELS //
            if( GlobalStuff.unlockAllLevels == true )
            {
				// The unlockAllLevels option from GameOptions unlocks every level in the loaded
				// progress object.
				LevelsUnlockedHelper.UnlockAll();
			}
            // ///////////////////////////

            //Deserialize the state of the ScreenManger to resume gameplay.
            PhoneApplicationService.Current.StartupMode = StartupMode.Launch;

            // StartupMode is assigned Launch just above, so this branch runs. It flags
            // ReturnFromTombStone and tries to restore the saved screen stack, and a failed
            // restore clears screenManagerDeserialized.
            if (PhoneApplicationService.Current.StartupMode == StartupMode.Launch)
            {
                ReturnFromTombStone = true;
                // Try to deserialize the screen manager
                if (!gamecore_screenManager.DeserializeState())
                    screenManagerDeserialized  = false;
            }
            else
            {
                screenManagerDeserialized = false;
            }

            // screenManagerDeserialized starts true and is cleared only on a failed restore, so a
            // successful restore keeps the saved screens.
            if (!screenManagerDeserialized)
            {
                // If the screen manager can't be deserialze then Add the intial screens
                gamecore_screenManager.RemoveAllScreens();
                // The screens are added in this order: the background first, then the main menu.
                gamecore_screenManager.AddScreen(new BackgroundScreen(), null);
				gamecore_screenManager.AddScreen(new MainMenuScreen(), null);
			}

            // Fills StarsToUnlockWorld, which WorldLocked indexes.
            CalcStarsNeeded();
        }

    //#############################################
    //###########                       ###########
    //##                                         ##
    //                  GETTER SETTER
    //##                                         ##
    //###########                       ###########
    //#############################################
        #region GETTER/SETTER

    	Rectangle _Viewport;
        public Rectangle Viewport
		{
            get
			{
        		return _Viewport;
			}
            set
			{
				// The setter does not use the assigned value. It stores a rectangle at the origin
				// sized to ZoomScreenManager's current screen width and height, truncated to ints.
				_Viewport = new Rectangle( 0 , 0 , (int)(ZoomScreenManager.Self.screenWH.x) , (int)(ZoomScreenManager.Self.screenWH.y) );
			}
        }

        #endregion

        /// <summary>
        /// Counts the worlds beyond the first from Stats.LevelsTotal in steps of 8 courses. For
        /// world i it stores 60% of i worlds' stars, at 24 stars per world. E.g. 50 levels:
        /// 50→42→…→2 gives 6 worlds and thresholds 14, 28, 43, 57, 72, 86. A remainder of exactly 8
        /// is not counted, so 16 levels give only one threshold.
        /// </summary>
        private void CalcStarsNeeded()
        {
            int levels = Stats.LevelsTotal;
            int coursesPerWorld = 8;
            int starsPerWorld = coursesPerWorld * 3;
            int remaining = levels;
            int worlds = 0;
            while( remaining > coursesPerWorld )
            {
              remaining -= coursesPerWorld;
              worlds++;
            }
            for( int i = 1 ; i <= worlds ; ++i )
            {
              int unlock = (int)(starsPerWorld * i * 0.6f);
              StarsToUnlockWorld.Add( unlock );
            }
        }


    //#############################################
    //#############################################
    //###########                       ###########
    //##                                         ##
    //                  Stars & WORLD LOCKING
    //##                                         ##
    //###########                       ###########
    //#############################################
        #region Stars & World LOCKING

       // PROPERTIES //
       public List<int> StarsToUnlockWorld = new List<int>();

    //#############################################
    //#############################################
		#endregion
    //#############################################
    //#############################################

		
        protected override void Initialize()
        {
            base.Initialize();
        }
		
		
        protected override void LoadContent()
        {
			// Calls Initialize again before publishing the screen manager's SpriteBatch and the
			// shared Random through GlobalStuff.
			Initialize();
			GlobalStuff.SpriteBatch = gamecore_screenManager.SpriteBatch;
			GlobalStuff.Random = m_random;
			
            base.LoadContent();
        }

	    /// <summary>
	    /// Called from Tick each frame with the built GameTime. Runs the base update, then
	    /// refreshes orientation unless it is locked, copies the back-buffer viewport and
	    /// title-safe area, updates audio, and applies saved options once.
	    /// </summary>
	    public void Update( GameTime gameTime )
		{
			base.Update(gameTime);

			if( !OrientationLocked )
			{
			  CurrentOrientation = Window.CurrentOrientation;
			}
			Viewport backBufferViewport = GraphicsDevice.Viewport;
			BackBufferChanged = false;
			Rectangle newVp = new Rectangle(backBufferViewport.X, backBufferViewport.Y, backBufferViewport.Width, backBufferViewport.Height);
			CurrentBackBufferWidth = newVp.Width;
			// This assignment goes through the Viewport setter, which stores the zoom manager's
			// screen size instead of newVp.
			Viewport = newVp;
			TitleSafeArea = backBufferViewport.TitleSafeArea;

            if (GlobalStuff.Audio != null)
            {
			  GlobalStuff.Audio.Update(gameTime);
            }


            // DidSetOptions is cleared each frame and set only by SetOptionSettings. That method
            // also sets OptionsSetOnce, so saved options are applied once, on the first frame
            // audio reports checkedForControl with settings present.
            DidSetOptions = false;
            // bypass audiomanager not initialized
            if( !OptionsSetOnce && (GlobalStuff.Audio != null) && (GlobalStuff.Audio.checkedForControl) && (settings != null) )
            {
                // set the options according to current setings (from file etc...)
                SetOptionSettings(settings); 
            }
		}
		
		public bool DidSetOptions = false;

    /// <summary>
    /// Saves the screen stack before the base handler runs, so a later launch can restore it
    /// through DeserializeState.
    /// </summary>
    protected override void OnDeactivated(object sender, EventArgs args)
    {
        // Serializes the screen manager when the game deactivated.
        gamecore_screenManager.SerializeState();

        base.OnDeactivated(sender, args);
    }

    protected override void OnExiting(object sender, EventArgs args)
    {
        base.OnExiting(sender, args);
    }

    public bool IsTrial()
    {
      // Reads the global trial flag, which the constructor sets from the options component and
      // from a stored purchase.
      if(GlobalStuff.isTrialModeGlobals)
      {
        return true;
      }
      return false;
    }

    private void GameDeactivated(object sender, DeactivatedEventArgs e)
    {
        gamecore_screenManager.GameDeactivated(sender, e);
		Debug.Log("Game deactivated");
    }

    private void GameLaunched(object sender, LaunchingEventArgs e)
    {
        GameIsLaunched = true;
        Debug.Log("Game launched");
    }

    private void GameActivated(object sender, ActivatedEventArgs e)
    {
        GameIsActivated = true;
        Debug.Log("Game activated");
        // Only the first activation after the constructor's launch branch reactivates the screens
        // and reloads their content; the flag is cleared afterwards either way.
        if (ReturnFromTombStone)
        {
            gamecore_screenManager.GameActivated(sender, e);
            gamecore_screenManager.LoadScreenContent(); // Hack: force reload screens Content to avoid empty/null textures use preDraw()..
        }
        ReturnFromTombStone = false;
    }

    #region OrientationLock

    /// <summary>
    /// Toggles the lock. Locking pins the supported orientations to the current window orientation,
    /// and unlocking returns to portrait only.
    /// </summary>
    public void LockOrUnlockOrientation()
    {
        Debug.Log("LockOrUnlockOrientation");
        OrientationLocked = !OrientationLocked;

        if (OrientationLocked)
        {
            graphics.SupportedOrientations = Window.CurrentOrientation;
        }
        else
        {
            graphics.SupportedOrientations = DisplayOrientation.Portrait;
        }

        CurrentOrientation = Window.CurrentOrientation;
    }

    /// <summary>
    /// Trial players starting past the last trial level get the purchase screen; e.g. with
    /// LevelsInTrial 5, level 6 returns true and level 5 returns false.
    /// </summary>
    public bool ShouldAddPurchaseScreen( int levelToStart )
    {
      bool trial = IsTrial();
      // level not within borderlines ===> purchase screen
      if( trial && levelToStart > LevelsInTrial )
      {
        return true;
      }
      return false;
    }

    /// <summary>
    /// Levels 1 to 8 are always open. For higher levels, subtracting 8 until at most 8 remain gives
    /// a world count k, and the level stays locked while total stars are below
    /// StarsToUnlockWorld[k-1]. E.g. level 20 goes 20→12→4, so k=2 and it needs
    /// StarsToUnlockWorld[1], which is 28; level 16 stops at 8 with k=1.
    /// </summary>
    public bool WorldLocked( int levelToStart )
    {
      int worldSize = 8;
      if( levelToStart <= worldSize )
      {
        return false;
      }

      int whichWorldToUnlock = 0;
      // /////////////////////////////////
      // LEVELS = 50 - COURSES = 8
      // /////////////////////////////////
      while( levelToStart > worldSize )       // eg. 32 - 8 sizta runde - 8 = 24 - 8 = 16 - 8 = 8 => 8  4eme tour
      {                                       // eg. 40 - 8 = 32 - 8 = 24 - 8 = 16 - 8 = 8 => 8   5eme tour
        levelToStart -= worldSize;
        whichWorldToUnlock++;
      }
      if( LevelsUnlockedHelper.TotalStarsCollected() < StarsToUnlockWorld[ whichWorldToUnlock - 1] )
      {
       return true;
      }
      return false;
    }

    public void LockOrientation(DisplayOrientation orientation)
    {
        Debug.Log("LockOrientation");
        // Sets the lock, then sets both the supported and the current orientation to the given
        // value.
        OrientationLocked = true;

        if (OrientationLocked)
        {
            graphics.SupportedOrientations = orientation;
            CurrentOrientation = orientation;
        }

    }

    #endregion

    /// <summary>
    /// Serializes using the item's runtime type, writes the XML string to PlayerPrefs under path,
    /// and flushes PlayerPrefs to storage.
    /// </summary>
    public static void Save<T>(string path, T item)
    {
        XmlSerializer xs = new XmlSerializer(item.GetType());
        StringWriter sw = new StringWriter();
        xs.Serialize(sw, item);
        string serializeString = sw.ToString();
        
		PlayerPrefs.SetString(path, serializeString);
    PlayerPrefs.Save();
    }
    
    /// <summary>
    /// An exception from Load, or a null result for a missing key, falls back to a new instance
    /// from T's parameterless constructor.
    /// </summary>
    public static T LoadOrCreate<T>(string path)
    {
        T result = default(T); 

        try
        {
            result = Load<T>(path);
            if (result == null)
            {
                result = Activator.CreateInstance<T>();
            }
        }
        catch
        {
            result = Activator.CreateInstance<T>();
        }
        return result;
    }
    
    /// <summary>
    /// Snapshots the current audio volumes and orientation. The orientation enum is stored as an
    /// int and cast back in SetOptionSettings.
    /// </summary>
    public static OptionsSettings CreateOptionSettings()
    {
        OptionsSettings s = new OptionsSettings();

        s.MusicVolume = GlobalStuff.Audio.musicVolume;
        s.SfxVolume = GlobalStuff.Audio.soundEffectVolume;
        s.OrientationLocked = GlobalStuff.GameCore.OrientationLocked;
        s.Orientation = (int)GlobalStuff.GameCore.Window.CurrentOrientation;

        return s;
    }
    
    OptionsSettings settings;
    public bool BackBufferChanged = false;
    public float CurrentBackBufferWidth = 1f;
    public bool ReturnFromTombStone = false;
    
    public bool OptionsSetOnce = false; 
    
    private void SetOptionSettings(OptionsSettings settings)
    {
		// Marks the options as applied, so the check in Update does not run this again.
		OptionsSetOnce = true;
      DidSetOptions = true;

        GlobalStuff.Audio.soundEffectVolume = settings.SfxVolume;
		
		// A saved effect volume of zero also mutes effects outright.
		if( GlobalStuff.Audio.soundEffectVolume == 0 )
		{
			GlobalStuff.Audio.MuteSFX();
		}

        // On a real device the saved music volume is used as is. Elsewhere it is clamped to
        // between 0.000001 and 1, and that floor counts as muted below, so a saved 0 still mutes.
        if (Microsoft.Devices.Environment.DeviceType == Microsoft.Devices.DeviceType.Device)
        {
            GlobalStuff.Audio.musicVolume = (settings.MusicVolume);
        }
        else
        {
            GlobalStuff.Audio.musicVolume = (MathHelper.Clamp(settings.MusicVolume, .000001f,1f));
        }
        
        MediaPlayer.Volume = GlobalStuff.Audio.musicVolume; 


        if (GlobalStuff.Audio.musicVolume == 0f || ((Microsoft.Devices.Environment.DeviceType != Microsoft.Devices.DeviceType.Device) && (GlobalStuff.Audio.musicVolume == .000001f)))
        {
        	GlobalStuff.Audio.MuteMusic();
		}
        
        OrientationLocked = settings.OrientationLocked;
        
        // An orientation is restored only when the saved state is locked; the int stored by
        // CreateOptionSettings is cast back to DisplayOrientation.
        if (OrientationLocked) 
            LockOrientation((DisplayOrientation)settings.Orientation);
    }

    //Naive load and save
    public static T Load<T>(string path)
    {
        // Returns default(T) when the key is absent; malformed XML throws from Deserialize, and
        // LoadOrCreate catches that.
        T result = default(T);

        if (PlayerPrefs.HasKey(path))
        {
            string serializeString = PlayerPrefs.GetString(path);
            XmlSerializer xs = new XmlSerializer(typeof(T));
            StringReader sr = new StringReader(serializeString);
            result = (T)xs.Deserialize(sr);
        }
        
        return result;
    } 
    
    
    /// <summary>
    /// Removes the stored key and flushes PlayerPrefs; path is the same key that Save and Load use.
    /// </summary>
    public static void DeleteFile(string path)
    {
		Debug.Log("DELETE FILE: "+path);
		PlayerPrefs.DeleteKey(path);
		PlayerPrefs.Save();
        
    }
    
    public static void DeleteDir(string path)
    {
		Debug.Log("DELETEDIR: "+path);
        
    }
    
    GraphicsDeviceManager graphics;
    public ScreenManager gamecore_screenManager;

    // Utility methods //
    public DisplayOrientation CurrentOrientation;
	
	public Rectangle TitleSafeArea;
	private FarseerGames.FarseerPhysics.PhysicsSimulator m_physicsSimulator;
	private PhysicsSimulatorView m_physicsSimulatorView;
		
		public bool debug;
		
		public bool OrientationLocked;
    
    /// <summary>
    /// Starts true and is cleared only when restoring the screen stack fails, which makes the
    /// constructor add the initial screens.
    /// </summary>
    public bool screenManagerDeserialized = true;

	public bool GameIsLaunched;
	public bool GameIsActivated;

    

    /// <summary>
    /// The constructor replaces this with the loaded progress and reassigns LevelsInTrial from the
    /// same Stats value.
    /// </summary>
    public LevelsUnlocked LevelsUnlockedHelper = new LevelsUnlocked();
    public int LevelsInTrial = Stats.LevelsInTrial;
    public LevelManager LevelManager = new LevelManager();

   //##########################
   // TOOLS
   //##########################

    // CREE UNE INSTANCE RANDOM GLOBALE
		System.Random m_random = new System.Random();

    /// <summary>
    /// Converts a frame's delta in seconds into 100-nanosecond ticks, adds them to totalTicks, and
    /// calls Update with a GameTime built from two zero spans plus the total and elapsed ticks.
    /// E.g. 0.02 s gives 20000 µs, which is 200000 ticks.
    /// </summary>
    internal void Tick(float deltaTime)
    {
        // The cast to int drops any fraction of a microsecond.
        long elapsedMicroseconds =
        (int)(deltaTime * 1000000);
        long elapsedTicks = elapsedMicroseconds * 10;
        totalTicks += elapsedTicks;      // may overflow, but ignored      
        GameTime gameTime = new GameTime(new TimeSpan(0), new TimeSpan(0), new TimeSpan(totalTicks),new TimeSpan(elapsedTicks));
        this.Update(gameTime);
    }
}
}
