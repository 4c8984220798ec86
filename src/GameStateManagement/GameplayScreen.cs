/*
 * Runs a level inside the screen manager: LoadContent takes the shared level manager, starts the
 * level for levelID with its stored high score, and each Update steps the physics simulator and
 * then the level, but only while the screen is active. Touch input is split between an on-screen
 * pause button and the level, and the Back button or a completed press on the pause button pushes
 * a PauseMenuScreen. On deactivation the level ID, the level's tombstone data and whether another
 * screen had focus go into the phone state. GameActivated reads them back, so the next LoadContent
 * restores the level and the first HandleInput can reopen the pause menu.
 */
using System;
using Microsoft.Phone.Shell;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;

namespace GameStateManagement
{
    /// <summary>
    /// This screen implements the actual game logic.
    /// </summary>
    internal class GameplayScreen : GameScreen
    {
        /// <summary>
        /// Taken from ScreenManager.GameCore in LoadContent and also published through
        /// GlobalStuff.LevelManager until UnloadContent clears it.
        /// </summary>
        public LevelManager LevelManager;

        ContentManager content;

        SpriteFont FontGame;
        Random random = new Random();

        MenuEntryTexture       PauseButton;

        /// <summary>
        /// Set only by GameActivated; tells LoadContent to restore the level's saved tombstone data
        /// after StartLevel.
        /// </summary>
        bool loadTombstoneData  = false;
        /// <summary>
        /// Mirrors otherScreenHasFocus from the last Update and is saved as GP_Pause on
        /// deactivation.
        /// </summary>
        bool OtherScreenFocus   = false;
        /// <summary>
        /// True after reactivation when no other screen had focus at deactivation; acted on only in
        /// the first HandleInput call.
        /// </summary>
        bool addPauseScreen     = false;
        string LevelToLoad;
        int levelID;

        #region Initialization

        /// <summary>
        /// The ID drives both the unlock-data lookup and StartLevel in LoadContent.
        /// </summary>
        public GameplayScreen(string levelName, int level)
        {
            levelID = level;
            LevelToLoad = levelName;

            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.EnabledGestures = GestureType.Tap | GestureType.DoubleTap | GestureType.Hold | GestureType.FreeDrag | GestureType.Pinch | GestureType.Flick;
        }

        /// <summary>
        /// Used when the screen is rebuilt after reactivation; levelID stays 0 until GameActivated
        /// fills it from the saved state.
        /// </summary>
        public GameplayScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(1.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
            this.EnabledGestures = GestureType.Tap | GestureType.DoubleTap | GestureType.Hold | GestureType.FreeDrag | GestureType.Pinch | GestureType.Flick;
        }

        public override void GameDeactivated(object sender, Microsoft.Phone.Shell.DeactivatedEventArgs e)
        {
            // The screen's own level ID is kept, so it is saved even while no level is active; the
            // check below only guards the tombstone save.
            PhoneApplicationService.Current.State["GP_LevelLoad"]   = levelID;

            if (LevelManager.CurrentlyActiveLevel != null)
            {
                LevelManager.CurrentlyActiveLevel.SaveTombstoneData();
            }

            // Records whether another screen had focus, which GameActivated turns into
            // addPauseScreen.
            PhoneApplicationService.Current.State["GP_Pause"]       = OtherScreenFocus;
            base.GameDeactivated(sender, e);
        }

        /// <summary>
        /// Reads back the keys that GameDeactivated writes; the state lookup and the unboxing casts
        /// fail if those keys were never stored.
        /// </summary>
        public override void GameActivated()
        {
            int levelIndex          = (int)PhoneApplicationService.Current.State["GP_LevelLoad"];
            LevelToLoad             = "Level" + levelIndex.ToString();
            loadTombstoneData       = true;
            levelID                 = levelIndex;

            // Example: if the game was running uncovered (GP_Pause false), addPauseScreen becomes
            // true and the first input call opens the pause menu; if another screen had focus,
            // none is added here.
            addPauseScreen          = !(bool)PhoneApplicationService.Current.State["GP_Pause"];

            base.GameActivated();
        }

        /// <summary>
        /// Load graphics content for the game.
        /// </summary>
        public override void LoadContent()
        {
            base.LoadContent();

            // The content manager is created once and reused if LoadContent runs again.
            if (content == null)
            {
                content = new ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);
            }

            FontGame            = content.Load<SpriteFont>("Fonts/gamefont");

            // The global slot is only filled here if it is empty; the assignment after StartLevel
            // then sets it unconditionally.
            LevelManager = ScreenManager.GameCore.LevelManager;

            if (GlobalStuff.LevelManager == null)
            {
                GlobalStuff.LevelManager    = LevelManager;
            }
           
            PauseButton = new MenuEntryTexture("graphics/icons/icon_pause", "graphics/icons/icon_pause_s", content);
            PauseButton.Selected += new EventHandler<PlayerIndexEventArgs>(PauseMenuEntrySelected);

            // Places the button at X = button width + 10 and Y = viewport height − button height −
            // 10; Draw recomputes the same position every frame.
            PauseButton.Position = new Vector2(PauseButton.GetWidth() + 10, GlobalStuff.GameCore.Viewport.Height - PauseButton.GetHeight() - 10);

            int stars, shots, highscore;
            // Unlock data is keyed by levelID - 1, which suggests a zero-based table while level
            // IDs start at 1. Only highscore is passed on.
            GlobalStuff.GameCore.LevelsUnlockedHelper.TryGetValue(levelID - 1, out stars, out shots, out highscore);
            LevelManager.StartLevel(levelID, highscore);

            // Tombstone data is loaded after StartLevel, so it is applied to whichever level is
            // active once the level has started.
            if (loadTombstoneData && LevelManager.CurrentlyActiveLevel != null)
            {
                LevelManager.CurrentlyActiveLevel.LoadTombstoneData();
            }

            GlobalStuff.LevelManager = LevelManager;
            // Resets the game clock, so the time spent loading does not arrive as one large
            // elapsed step in the next Update.
            ScreenManager.Game.ResetElapsedTime();
        }

        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // Releases this screen's content, then empties the level manager and the shared
            // physics simulator and clears the global reference, so none of this level stays
            // reachable through GlobalStuff.
            content.Unload();
            LevelManager.Clear();
            GlobalStuff.PhysicsSimulator.Clear();
            GlobalStuff.LevelManager = null;
        }

        #endregion

        #region Update and Draw


        /// <summary>
        /// Updates the state of the game. This method checks the GameScreen.IsActive
        /// property, so the game will stop updating when the pause menu is active,
        /// or if you tab away to a different application.
        /// </summary>
        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            // Pausing follows focus: any screen on top, such as the pause menu, stops the level,
            // and the same flag is what GameDeactivated saves.
            LevelManager.Paused = OtherScreenFocus = otherScreenHasFocus;

            float elapsedGameTime = gameTime.ElapsedGameTime;
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            // Physics is stepped before the level manager updates, and neither runs while the
            // screen is inactive.
            if (IsActive)
            {
                GlobalStuff.PhysicsSimulator.Update(elapsedGameTime);
                LevelManager.Update(gameTime);
            }
        }

        /// <summary>
        /// True until the first HandleInput call after construction, so the restored pause menu is
        /// pushed at most once.
        /// </summary>
        bool firstUpdate = true;

        /// <summary>
        /// Holds whether the previous HandleInput call saw no touches; a change from touches to
        /// none marks a finger release.
        /// </summary>
        private bool noTouchPoints = true;

        /// <summary>
        /// Lets the game respond to player input. Unlike the Update method,
        /// this will only be called when the gameplay screen is active.
        /// </summary>
        public override void HandleInput(InputState input)
        {
            if (input == null)
            {
                throw new ArgumentNullException("input");
            }

            int playerIndex     = (int)ControllingPlayer.Value;
            PlayerIndex player;

            if (firstUpdate)
            {
                if (addPauseScreen)
                {
                    ScreenManager.AddScreen(new PauseMenuScreen(LevelManager.CurrentlyActiveLevel), ControllingPlayer);
                }
            }

            firstUpdate     = false;

            // The game pauses if the user presses the back button.
            if (input.IsNewButtonPress(Buttons.Back, ControllingPlayer, out player))
            {
                ScreenManager.AddScreen(new PauseMenuScreen(LevelManager.CurrentlyActiveLevel), ControllingPlayer);
            }
            else
            {
                // nonInput marks a call whose touch landed on the pause button, so the level does
                // not also receive that touch.
                bool nonInput       = false;
                bool noTouches      = true;

                TouchCollection touches = input.TouchState;

                if (touches.Count > 0)
                {
                    noTouches       = false;

                    // While the level reports BusyWithInput, touches are not tested against the
                    // button and prevTouchpoint is not updated.
                    if (LevelManager.CurrentlyActiveLevel != null && !LevelManager.CurrentlyActiveLevel.BusyWithInput)
                    {
                        Point touchpoint = new Point((int)touches[0].Position.X, (int)touches[0].Position.Y);
                        // Kept as the last known finger position, because on release the touch
                        // collection is empty and this is the only point left to test.
                        prevTouchpoint = new Vector2((int)touches[0].Position.X, (int)touches[0].Position.Y);

                        if (GetMenuEntryHitBounds(PauseButton).Contains(touchpoint))
                        {
                            nonInput                = true;
                            pausebuttonIsSelected   = true;
                        }
                    }
                }

                // Once pressed, the button stays highlighted and keeps input from the level until
                // the finger lifts, even if the finger slides off it.
                if (pausebuttonIsSelected)
                {
                    PauseButton.IsSelected = true;
                }

                wasRelease          = false;

                // Example: a touch in the previous call and none in this one gives wasRelease =
                // true for exactly one call.
                if (noTouches == true && noTouchPoints == false)
                {
                    wasRelease      = true;
                }

                noTouchPoints       = noTouches;

                if (wasRelease && pausebuttonIsSelected)
                {
                    pausebuttonIsSelected           = false;

                    
                    // The entry fires only if the last recorded point is still inside the hit box,
                    // so sliding off the button before lifting cancels the press.
                    if (GetMenuEntryHitBounds(PauseButton).Contains(new Point((int)prevTouchpoint.X, (int)prevTouchpoint.Y)))
                    {
                        entryPressed                = true; 
                        GlobalStuff.Audio.PlaySoundEffect("Accept");
                        // OnSelectEntry raises Selected, which runs PauseMenuEntrySelected.
                        PauseButton.OnSelectEntry(PlayerIndex.One);
                    }
                        PauseButton.IsSelected      = false;
                    
                }

                if (nonInput == false && pausebuttonIsSelected == false)
                {
                    LevelManager.HandleInput(input);
                }
            }
        }

        /// <summary>
        /// Set when a touch lands on the pause button and cleared only on the next release.
        /// </summary>
        private bool pausebuttonIsSelected      = false;

        protected Vector2 prevTouchpoint        = Vector2.Zero;

        /// <summary>
        /// Only texture entries have a hit box here; any other entry throws.
        /// </summary>
        protected virtual Rectangle GetMenuEntryHitBounds(MenuEntry entry)
        {
            if (entry.IsTextureEntry)
            {
                return entry.Hitbox();
            }
            else
            {
                throw new Exception("No text entries supported");
            }
        }

        protected bool wasRelease               = false;
        protected bool entryPressed             = false;

        /// <summary>
        /// Event handler for when the Pause menu entry is selected.
        /// </summary>
        void PauseMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // The level is paused at once rather than waiting for the next Update to notice the
            // pause menu's focus.
            LevelManager.Paused = true;

            ScreenManager.AddScreen(new PauseMenuScreen(LevelManager.CurrentlyActiveLevel), ControllingPlayer);
        }

        /// <summary>
        /// Draws the gameplay screen.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            // This game has a blue background.
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, new Color(116, 163, 253), 0, 0);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            PauseButton.Position = new Vector2(PauseButton.GetWidth() + 10, GlobalStuff.GameCore.Viewport.Height - PauseButton.GetHeight() - 10);

            // The level draws before the Begin below, so the batch is not open while it draws.
            LevelManager.Draw(gameTime, spriteBatch);

            spriteBatch.Begin();
            // Add in debugging drawing!
            if (GlobalStuff.GameCore.debug)
            {
                GlobalStuff.PhysicsSimulatorView.DrawPerformancePanel(spriteBatch);
                // FPS is the reciprocal of the frame's elapsed time; for example, 0.02 gives 50.
                spriteBatch.DrawString1(GlobalStuff.ScreenManager.spFont, "FPS: " + ((1.0f / gameTime.ElapsedGameTime).ToString()), Vector2.One * 200, Color.Red, "gameplayscreen");
            }

            // TransitionPosition runs from 1 (off) to 0 (fully on), so 1 − position² scales the
            // button in quickly at first; position 0.5 gives 1 − 0.25 = 0.75 before FadeInOut is
            // added.
            float modifiedPosition      = (float)Math.Pow(TransitionPosition, 2);
            float value                 = 1 - modifiedPosition;
            float factor                = value + GlobalStuff.FadeInOut(value);

            PauseButton.Scale           = factor;
            PauseButton.Draw(this, gameTime);

            spriteBatch.End();

            // While the screen is not fully on, everything drawn is darkened by 1 −
            // TransitionAlpha.
            if (TransitionPosition > 0)
            {
                ScreenManager.FadeBackBufferToBlack(1 - TransitionAlpha);
            }
        }

        #endregion
    }
}
