/*
 * Swaps one set of screens for another. Load asks every current screen to exit and adds a
 * LoadingScreen that holds the screens to open next. Each Draw checks whether this screen is
 * active and is the only screen left. Once it is, Draw sets a flag and, when loadingIsSlow, draws
 * the loading image. The Update that follows removes this screen, adds the waiting screens for the
 * same controlling player and resets the game's elapsed time. Nine background balls are created in
 * LoadContent and updated every frame.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using GameStateManagement.Helpers;

namespace GameStateManagement
{
    internal class LoadingScreen : GameScreen
    {
        // A list of bg balls, one for each form
        List<BackgroundBall> balls = new List<BackgroundBall>();

        // Dots timer, every X seconds it will restart, to create animation
        float dotTimer = 0.0f;
        /// <summary>
        /// dotTimer wraps back to zero once it passes this value, so it stays between 0 and maxDot.
        /// </summary>
        float maxDot = 0.5f;

        #region Initialization

        /// <summary>
        /// Only when this is true does Draw show the loading image.
        /// </summary>
        bool loadingIsSlow;
        /// <summary>
        /// Set by Draw and read by the next Update to start the swap; it is never cleared, because
        /// this screen removes itself in that same Update.
        /// </summary>
        bool otherScreensAreGone;
        /// <summary>
        /// Opened once the old screens are gone; null entries are skipped.
        /// </summary>
        GameScreen[] screensToLoad;
        /// <summary>
        /// Created on the first LoadContent call; it loads the balls' graphics and the loading
        /// texture, so UnloadContent releases them together.
        /// </summary>
        ContentManager content;

        Texture2D loading;

        private LoadingScreen(ScreenManager screenManager, bool loadingIsSlow, GameScreen[] screensToLoad)
        {
            this.loadingIsSlow = loadingIsSlow;
            this.screensToLoad = screensToLoad;
            this.IsSerializable = false;

            // Length of this screen's fade-in, which drives the TransitionAlpha used to tint the
            // loading image.
            this.TransitionOnTime = TimeSpan.FromSeconds(0.5);
        }

        public static void Load(ScreenManager screenManager, bool loadingIsSlow, PlayerIndex? controllingPlayer,
                                params GameScreen[] screensToLoad)
        {
            // Every screen present is told to exit before the new one is added, and Draw later
            // waits for them to leave.
            foreach (GameScreen screen in screenManager.GetScreens())
                screen.ExitScreen();


            LoadingScreen loadingScreen = new LoadingScreen(screenManager, loadingIsSlow, screensToLoad);

            screenManager.AddScreen(loadingScreen, controllingPlayer);
        }

        public override void LoadContent()
        {
            // If LoadContent runs again, the existing manager is reused.
            if (content == null)
                content = new ContentManager(this.ScreenManager.Game.Services, @"Content", GlobalStuff.guiSkin);

            // Create three balls, three balloons and three rocks
            for (int i = 0; i < 3; i++)
                balls.Add(new BackgroundBall(PlayerForm.Ball));
            for (int i = 0; i < 3; i++)
                balls.Add(new BackgroundBall(PlayerForm.Balloon));
            for (int i = 0; i < 3; i++)
                balls.Add(new BackgroundBall(PlayerForm.Rock));

            // Load the gfx
            foreach (BackgroundBall ball in balls)
                ball.LoadContent(content);


            loading = content.Load<Texture2D>(@"graphics/buttons/loading");

            base.LoadContent();
        }

        public override void UnloadContent()
        {
            if (content != null)
                content.Unload();

            base.UnloadContent();
        }

        #endregion

        #region Update and Draw


        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);

            dotTimer += gameTime.ElapsedGameTime;

            // With maxDot 0.5 and steps of 0.2, the timer reads 0.2, then 0.4, then 0.6, which is
            // over 0.5, so it restarts at 0.
            if (dotTimer > maxDot)
                dotTimer = 0.0f;

            // Update the BackgroundBalls
            foreach (BackgroundBall ball in balls)
                ball.Update(gameTime);


            // Acting here rather than in Draw means the swap happens only after a Draw in which
            // the loading image could be drawn.
            if (otherScreensAreGone)
            {
                ScreenManager.RemoveScreen(this);

                foreach (GameScreen screen in screensToLoad)
                {
                    if (screen != null)
                    {
                        // Each new screen gets this screen's ControllingPlayer, the one passed to
                        // Load.
                        ScreenManager.AddScreen(screen, ControllingPlayer);
                    }
                }
                // Loading can take a long frame, and resetting keeps the new screens from seeing
                // that time as one large elapsed step.
                ScreenManager.Game.ResetElapsedTime();
            }
        }


        public override void Draw(GameTime gameTime)
        {
            // The old screens count as gone once this screen is active and alone in the manager's
            // list.
            if (ScreenState == ScreenState.Active &&
                ScreenManager.GetScreens().Length == 1)
            {
                otherScreensAreGone = true;
            }

            if (loadingIsSlow)
            {
                SpriteBatch spriteBatch = ScreenManager.SpriteBatch;
                SpriteFont font = ScreenManager.spFont;
                string message = "loading...";

                Viewport viewport = ScreenManager.GraphicsDevice.Viewport;
                Vector2 viewportSize = new Vector2(viewport.Width, viewport.Height);
                Vector2 textSize = font.MeasureString(message, GlobalStuff.guiSkin);
                Vector2 textPosition = (viewportSize - textSize) / 2;

                Color color = EvilXNALib.ColorByFloat(Color.White, TransitionAlpha);


                spriteBatch.Begin();

                if (otherScreensAreGone)
                {
                    float fraction = dotTimer / maxDot;

                    int dotCount = 3;

                    if (fraction < 0.33f)
                        dotCount = 1;
                    else if (fraction < 0.66f)
                        dotCount = 2;

                    // The image is centred horizontally, with its top edge at the middle of the
                    // screen; for an 800 by 480 viewport and a 200-wide image, it is drawn at
                    // (300, 240).
                    spriteBatch.Draw2(loading, new Vector2(viewport.Width/2, viewport.Height/2) - new Vector2(loading.Width / 2, 0), EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0f);
                }


                spriteBatch.End();
            }
        }
        #endregion
    }
}
