/*
 * Shows the pause overlay for a running level: a panel anchored to the bottom of the screen, in a
 * portrait or landscape variant, with five icon buttons. The level comes from the constructor or,
 * after reactivation, from the level manager, and the instructions and retry handlers call into
 * it. The mute button toggles music and sound together and flags the change, and ExitScreen then
 * saves the options. HandleInput closes the overlay on Back or on a tap above the panel. Draw
 * slides the panel and buttons up from below as the transition runs.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    class PauseMenuScreen : MenuScreen
    {
        #region Fields

        Texture2D portraitBG;
        Texture2D landscapeBG;
        /// <summary>
        /// Set by the mute button, and it tells ExitScreen to write the options file.
        /// </summary>
        bool AudioChanged;

        private
        Microsoft.Xna.Framework.Content.ContentManager
        content;

        private Texture2D
        m_tex_MuteCross;

        /// <summary>
        /// The level being paused. It stays null after the parameterless constructor until
        /// GameActivated fills it in.
        /// </summary>
        BaseLevel
        Level;
        #endregion

        #region Initialization


        /// <summary>
        /// Constructor.
        /// </summary>
        public
        PauseMenuScreen( BaseLevel
        level )
            : base(Resources.GamePaused)
        {
            // Flag that there is no need for the game to transition
            // off when the pause menu is on top of it.
            Level = level;
            IsPopup = true;
        }

        /// <summary>
        /// This constructor leaves Level null, so it must be set, for example by GameActivated,
        /// before instructions or retry are chosen.
        /// </summary>
        public
        PauseMenuScreen()
            : base(Resources.GamePaused)
        {
            // Flag that there is no need for the game to transition
            // off when the pause menu is on top of it.
            IsPopup = true;
        }

        public override
        void GameDeactivated(object
        sender, Microsoft.Phone.Shell.DeactivatedEventArgs
        e)
        {
            base.GameDeactivated(sender, e);
        }

        public override
        void GameActivated()
        {
            // Takes the active level from the level manager on reactivation, so the handlers act
            // on the current level.
            Level = ScreenManager.GameCore.LevelManager.CurrentlyActiveLevel;
            base.GameActivated();
        }

        public override
        void LoadContent()
        {
            base.LoadContent();
            if (content == null)
            {
                // The manager is created only once and is shared by the panels, the entries and
                // the mute cross.
                content = new Microsoft.Xna.Framework.Content.ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);
            }
            portraitBG = content.Load< Texture2D >("graphics/pauseOverlay_portrait");
            landscapeBG = content.Load< Texture2D >("graphics/pauseOverlay_landscape");
            // Entry order matters: Draw maps index 0..4 to fixed positions, so adding or
            // reordering entries moves icons. The entries are made anew if LoadContent runs again.
            MenuEntries.Clear();
            MenuEntryTexture menuEntryTexture = new MenuEntryTexture("graphics/icons/icon_menu", "graphics/icons/icon_menu_s", content);
            menuEntryTexture.Selected += LevelSelectMenuEntrySelected;
            MenuEntries.Add(menuEntryTexture);

            // This is index 1: Draw puts it 64 pixels right of centre, where the mute cross is
            // overlaid when all audio is muted.
            MenuEntryTexture MenuEntryMusicSound = new MenuEntryTexture("graphics/icons/icon_mute", "graphics/icons/icon_mute_s", content);
            MenuEntryMusicSound.Selected += MuteButton;
            MenuEntries.Add(MenuEntryMusicSound);


            MenuEntryTexture MenuEntryInstructions = new MenuEntryTexture("graphics/icons/icon_question",
                "graphics/icons/icon_question_s", content);
            MenuEntries.Add( MenuEntryInstructions );
            MenuEntryInstructions.Selected += InstructionsMenuEntrySelected;

            // Resume closes the overlay through the base cancel path.
            menuEntryTexture = new MenuEntryTexture("graphics/icons/icon_resume", "graphics/icons/icon_resume_s", content);
            menuEntryTexture.Selected += OnCancel;
            MenuEntries.Add(menuEntryTexture);

            menuEntryTexture = new MenuEntryTexture("graphics/icons/icon_retry", "graphics/icons/icon_retry_s", content);
            menuEntryTexture.Selected += LevelReloadMenuEntrySelected;
            MenuEntries.Add(menuEntryTexture);

            m_tex_MuteCross = content.Load<Texture2D>("graphics/icons/icon_crossed");
            // Sets the base TitleTexture, which is in use when Draw calls DrawTitle.
            TitleTexture = content.Load<Texture2D>("graphics/buttons/head_paused");
        }

        public override
        void UnloadContent()
        {
            // Needs LoadContent to have created content.
            content.Unload();
            base.UnloadContent();
        }

        #endregion


        #region Handle Input
        public override
        void ExitScreen() {
            // Writes settings only when the mute button was used, and the old file is deleted
            // before the new one is saved.
            if (AudioChanged) {
                OptionsSettings options = GameCore.CreateOptionSettings();
                GameCore.DeleteFile("Optionsettings");
                GameCore.Save<OptionsSettings>("Optionsettings",options);
            }
            base.ExitScreen();
        }

        void InstructionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Needs Level to be set; see the constructors and GameActivated.
            Level.ShowInstructions();
        }


        /// <summary>
        /// Event handler for when the level select menu entry is selected.
        /// </summary>
        void LevelSelectMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Hands LoadingScreen a background, the main menu and the level selection for the
            // paused level's world.
            LoadingScreen.Load(ScreenManager,
                         false,
                         ControllingPlayer, 
                         new GameScreen[] { new BackgroundScreen(), 
                                             new MainMenuScreen(),
                                             new Helpers.Screens.LevelSelectScreen( Level.World ) });
            
        }

        void LevelReloadMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {

            // The level is reloaded first, then the overlay exits, which also saves any audio
            // change.
            Level.ReloadLevel();
            ExitScreen();
        }

        #endregion

        public
        override
        void Update(Microsoft.Xna.Framework.GameTime
        gameTime, bool
        otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        void QuitGameMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            // Loads a background and the main menu, without the level selection.
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen() });
        }

        void ConfirmQuitMessageBoxAccepted(object sender, PlayerIndexEventArgs e)
        {
            LoadingScreen.Load(ScreenManager, false, ControllingPlayer, new GameScreen[] { new BackgroundScreen(), new MainMenuScreen() });
        }


        public override void HandleInput(InputState input)
        {
            PlayerIndex playerIndex;
            // Back cancels the overlay, and base input handling still runs afterwards in the same
            // call.
            if( input.IsNewButtonPress( Buttons.Back, ControllingPlayer, out playerIndex ) )
            {
                OnCancel( playerIndex  );
            }
            base.HandleInput(input);
            // After base handling, a release that hit no entry is checked against the area above
            // the panel.
            if( !entryPressed && wasRelease  )
            {
                if( GlobalStuff.GameCore.CurrentOrientation == DisplayOrientation.Portrait )
                {
                    // For example, a 480x800 viewport with a 200-pixel portrait panel gives a
                    // 480x600 area, so a release at y 599 resumes and one at y 600 does not.
                    Rectangle clickarea =
                        new Rectangle( 0,0,
                            GlobalStuff.GameCore.Viewport.Width,
                            GlobalStuff.GameCore.Viewport.Height - portraitBG.Height
                            );
                    if( clickarea.Contains( new Point( (int)prevTouchpoint.X, (int)prevTouchpoint.Y ) )  )
                    {
                        OnCancel( PlayerIndex.One );
                    }
                }
                else
                {
                    // This is the same test, using the landscape panel's height.
                    Rectangle clickarea =
                        new Rectangle( 0,0,
                            GlobalStuff.GameCore.Viewport.Width,
                            GlobalStuff.GameCore.Viewport.Height - landscapeBG.Height
                            );
                    if( clickarea.Contains( new Point( (int)prevTouchpoint.X, (int)prevTouchpoint.Y ) )  )
                    {
                        OnCancel( PlayerIndex.One  );
                    }
                }
            }
        }

        protected void MuteButton( object sender, EventArgs e)
        {
            AudioChanged = true;
            MenuEntry me = sender as MenuEntry;

            // Mutes both only when both are on. Any other state, including just one of them muted,
            // unmutes both.
            if( !GlobalStuff.Audio.IsMusicMuted && !GlobalStuff.Audio.IsSFXMuted )
            {
                GlobalStuff.Audio.MuteSFX();
                GlobalStuff.Audio.MuteMusic();
            }
            else
            {
                GlobalStuff.Audio.UnmuteSFX();
                GlobalStuff.Audio.UnmuteMusic();
            }
        }

        public override
        void Draw(Microsoft.Xna.Framework.GameTime
        gameTime)
        {
            // Squaring the transition position eases the slide, e.g. 0.5 gives 0.25, so the
            // scale starts from alpha = 0.75 before FadeInOut adds to it.
            float transitionOffset = (float)Math.Pow( TransitionPosition,2 );
            float alpha = 1-transitionOffset;
            float scale = alpha + GlobalStuff.FadeInOut( alpha );

            // Dims the level beneath to two thirds of the transition alpha.
            ScreenManager.FadeBackBufferToBlack( TransitionAlpha * 2/3 ); 

            GraphicsDevice graphics = ScreenManager.GraphicsDevice;
            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
            SpriteFont font = ScreenManager.spFont;

            Rectangle viewport = GlobalStuff.GameCore.Viewport;


            spriteBatch.Begin();
            //Draw background
            Vector2 slideOffset = new Vector2(0, (-portraitBG.Height)*(1-TransitionAlpha));
            // slideOffset is first set from the portrait panel and is recomputed for the landscape
            // panel in the else branch. At TransitionAlpha 0 it equals minus the panel height, and
            // at 1 it is zero.
            if( GlobalStuff.GameCore.CurrentOrientation == DisplayOrientation.Portrait )
            {

                // Adding the offset to the origin moves the panel together with the buttons, which
                // subtract the same offset from their positions.
                spriteBatch.Draw3(
                    portraitBG,

                    new Vector2(viewport.Width / 2, viewport.Height-portraitBG.Height/2),

                    Rectangle.Empty,
                    GlobalStuff.ColorByFloat(Color.White, TransitionAlpha),
                    0.0f,
                    new Vector2(portraitBG.Width / 2, portraitBG.Height / 2)+slideOffset,
                    scale,
                    SpriteEffects.None,
                    1.0f,
                    true
                );
            }
            else
            {
                slideOffset = new Vector2(0, -landscapeBG.Height*(1-TransitionAlpha));
                spriteBatch.Draw3(
                    landscapeBG,

                    new Vector2(viewport.Width / 2, viewport.Height-landscapeBG.Height/2),

                    Rectangle.Empty,
                    GlobalStuff.ColorByFloat(Color.White, TransitionAlpha),
                    0.0f,
                    new Vector2(landscapeBG.Width / 2, landscapeBG.Height / 2)+slideOffset,
                    scale,
                    SpriteEffects.None,
                    1.0f,
                    true
                );
            }

            // Draw each menu entry in turn.
            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);
                Vector2 p = Vector2.Zero;
                // Positions are fixed per index and use the portrait panel's height in both
                // orientations. For example, with height 800 and a 200-pixel panel, indices 0, 4,
                // 1 and 2 form a row at y 750 with x offsets -192, -64, +64 and +192, and index 3
                // is centred at y 616.
                switch( i)
                {
                    case 0:
                    // Any index beyond 4 falls back to the first slot.
                    default:
                    p = (new Vector2(
                        viewport.Width / 2-192,
                        viewport.Height-portraitBG.Height/4
                    ));
                    break;
                    case 1:
                    p = (new Vector2(
                        viewport.Width / 2+64,
                        viewport.Height-portraitBG.Height/4
                    ));
                    break;
                    case 2:
                    p = (new Vector2(
                        viewport.Width / 2 + 192,
                        viewport.Height-portraitBG.Height/4
                    ));
                    break;
                    case 3:
                    p = (new Vector2(
                        viewport.Width / 2,
                        viewport.Height-portraitBG.Height+16
                    ));
                    break;
                    case 4:
                    p = (new Vector2(
                        viewport.Width / 2 - 64,
                        viewport.Height-portraitBG.Height/4
                    ));
                        break;
                }
                
                // Subtracting the negative offset pushes each entry down by up to the panel height
                // during the transition.
                p = p - slideOffset;

                menuEntry.Scale = scale;
                menuEntry.Draw(this, p , isSelected, gameTime);
            }

            //draw Mute overlay if all audio is muted
            if( GlobalStuff.Audio.IsMusicMuted && GlobalStuff.Audio.IsSFXMuted )
            {
                // The mute cross is drawn at the mute button's slot and shifted by the same slide
                // offset, with a centred origin.
                GlobalStuff.SpriteBatch.Draw3( 
                        m_tex_MuteCross,

                        new Vector2(viewport.Width / 2 + 64,
                                    viewport.Height - portraitBG.Height / 4) - slideOffset,

                        Rectangle.Empty,
                        GlobalStuff.ColorByFloat(Color.White, TransitionAlpha),
                        0.0f,
                        new Vector2(m_tex_MuteCross.Width / 2, m_tex_MuteCross.Height / 2),
                        scale,
                        SpriteEffects.None,
                        0.0f,
                        true
                    );
            }

            // The title is drawn inside the same batch, before End.
            DrawTitle();

            spriteBatch.End();
        }

    }
}
