using System;
using GameStateManagement.Helpers.Screens;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement
{
    /// <summary>
    /// The first menu, over the background: play opens the level select, options and credits
    /// open their screens on top of it, and the back key leaves the game. Entries are drawn as a
    /// centred column in the order they are added.
    /// </summary>
    internal class MainMenuScreen : MenuScreen
    {
        ContentManager content;

        /// <summary>
        /// Vertical distance between the centres of two entries.
        /// </summary>
        const float EntrySpacing = 120f;

        public MainMenuScreen()
            : base("Main Menu")
        {
            // The interstitial cached under "MAINMENU" at start is shown whenever the main menu
            // is opened.
            ShowInterstitial("MAINMENU");
        }

        public override void LoadContent()
        {
            // Reuses the manager if LoadContent runs again; the entries are then made anew.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);

            MenuEntries.Clear();

            MenuEntryTexture entry = new MenuEntryTexture("graphics/buttons/button_play", "graphics/buttons/button_play_s", content);
            entry.Selected += PlayMenuEntrySelected;
            MenuEntries.Add(entry);

            entry = new MenuEntryTexture("graphics/buttons/button_options", "graphics/buttons/button_options_s", content);
            entry.Selected += OptionsMenuEntrySelected;
            MenuEntries.Add(entry);

            entry = new MenuEntryTexture("graphics/buttons/button_credits", "graphics/buttons/button_credits_s", content);
            entry.Selected += CreditsMenuEntrySelected;
            MenuEntries.Add(entry);

            // Positions are set here so the entries take touches before the first Draw; Draw
            // sets them again from the current viewport.
            PlaceEntries();

            TitleTexture = content.Load<Texture2D>("graphics/buttons/head_mainmenu");

            base.LoadContent();
        }

        public override void UnloadContent()
        {
            content.Unload();
        }

        /// <summary>
        /// A column centred on the screen, one EntrySpacing apart, the middle entry at the centre.
        /// For an 800-high viewport the three entries sit at 280, 400 and 520.
        /// </summary>
        void PlaceEntries()
        {
            Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
            float top = viewport.Height / 2 - EntrySpacing * (MenuEntries.Count - 1) / 2;

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntries[i].Position = new Vector2(viewport.Width / 2, top + EntrySpacing * i);
            }
        }

        #region Handle Input

        void PlayMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new LevelSelectScreen(), e.PlayerIndex);
        }

        void OptionsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new OptionsMenuScreen(), e.PlayerIndex);
        }

        void CreditsMenuEntrySelected(object sender, PlayerIndexEventArgs e)
        {
            ScreenManager.AddScreen(new CreditsScreen(), e.PlayerIndex);
        }

        /// <summary>
        /// Back on the main menu leaves the game.
        /// </summary>
        protected override void OnCancel(PlayerIndex playerIndex)
        {
            ScreenManager.Game.Exit();
        }

        #endregion

        public override void Draw(GameTime gameTime)
        {
            // Squaring eases the transition, e.g. a TransitionPosition of 0.5 gives a scale of
            // 0.75 + FadeInOut(0.75), as in the other menus.
            float transitionOffset = (float)Math.Pow(TransitionPosition, 2);
            float alpha = 1 - transitionOffset;
            float scale = alpha + GlobalStuff.FadeInOut(alpha);

            SpriteBatch spriteBatch = ScreenManager.SpriteBatch;

            PlaceEntries();

            spriteBatch.Begin();

            for (int i = 0; i < MenuEntries.Count; i++)
            {
                MenuEntry menuEntry = MenuEntries[i];

                bool isSelected = IsActive && (i == selectedEntry);

                menuEntry.Scale = scale;
                menuEntry.Draw(this, menuEntry.Position, isSelected, gameTime);
            }

            DrawTitle();

            spriteBatch.End();
        }
    }
}
