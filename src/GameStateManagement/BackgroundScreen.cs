/*
 * Draws an animated backdrop of sky colour, a stretched cloud texture, a sun and rows of scenery
 * held by spawners. LoadContent builds the sun and a top-to-bottom stack of spawner rows: two
 * cloud rows, one mountain row, then hill rows down to the bottom of the screen. Each row gets a
 * constructor value that grows by 15 per row already added. Update moves the sun and hands its
 * vertical position to every spawner. Draw re-places the sun from the current screen size and then
 * draws the rows in list order, and Update loads content itself when the flag says it has not been
 * loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using GameStateManagement;
using GameStateManagement.GameObjects;
using GameStateManagement.Helpers;
using GameStateManagement.Helpers.XMLData;








namespace GameStateManagement
{
    class BackgroundScreen : GameScreen
    {
        private Texture2D debugTexture1;
        private Texture2D debugTexture2;

        private ContentManager content;
        private Texture2D backgroundTexture;

        private Texture2D TextureFull;
        private Sun sun;

        /// <summary>
        /// Rows in top-to-bottom order; the list's count at creation time sets each new row's third
        /// constructor argument.
        /// </summary>
        private List<BackgroundSpawner> backgroundSpawners = new List<BackgroundSpawner>();

        List<BackgroundBall> balls = new List<BackgroundBall>();

        public BackgroundScreen()
        {
            TransitionOnTime = TimeSpan.FromSeconds(0.5);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);
        }

        // Load graphics content for the game.
        public override void LoadContent()
        {


            // Scenery rows are laid out from the zoom manager's screen size, while the sun's start
            // position below uses the viewport.
            Vector2 screenSize = new Vector2(ZoomScreenManager.Self.screenWH.x, ZoomScreenManager.Self.screenWH.y);

            // Created only once, so a repeated LoadContent reuses the same manager and its cached
            // assets.
            if (content == null)
                content = new ContentManager(ScreenManager.Game.Services, "Content", GlobalStuff.guiSkin);


            // Centre of the viewport raised by 150 pixels; on an 800×480 viewport that is (400,
            // 90).
            sun = new Sun(new Vector2(GlobalStuff.GameCore.Viewport.Width * 0.5f, GlobalStuff.GameCore.Viewport.Height * 0.5f) - (Vector2.UnitY * 150));
            sun.LoadContent(content);
            BackgroundSpawner spawner;
            // LoadContent runs again on activation; the rows are rebuilt, not added twice.
            backgroundSpawners.Clear();
            // Row values come out as 3 + 15 × rows already added: 3 and 18 for the clouds, 33 for
            // the mountains, then 48, 63 and so on for the hills.
            int speedMultiply = 15;


            //  clouds
            spawner = new BackgroundSpawner(content, Vector2.UnitY * 50, 3 + (speedMultiply * backgroundSpawners.Count), BackgroundSpawns.Clouds);
            // Items start at x = 100 and step by a random 150 to 249 pixels until x passes the
            // screen width plus 200, so the row runs past the right edge.
            for (int x = 100; x <= screenSize.X + 200; x += UnityEngine.Random.Range(150, 250))
                spawner.SpawnNew(Vector2.UnitX * x);
            backgroundSpawners.Add(spawner);

            spawner = new BackgroundSpawner(content, Vector2.UnitY * 85, 3 + (speedMultiply * backgroundSpawners.Count), BackgroundSpawns.Clouds);
            for (int x = 100; x <= screenSize.X + 200; x += UnityEngine.Random.Range(150, 250))
                spawner.SpawnNew(Vector2.UnitX * x);
            backgroundSpawners.Add(spawner);


            //  mountains
            spawner = new BackgroundSpawner(content, Vector2.UnitY * 135, 3 + (speedMultiply * backgroundSpawners.Count), BackgroundSpawns.Mountains);
            // Mountains reach 500 pixels past the right edge instead of 200.
            for (int x = 100; x <= screenSize.X + 500; x += UnityEngine.Random.Range(150, 250))
                spawner.SpawnNew(Vector2.UnitX * x);
            backgroundSpawners.Add(spawner);

            //  hills
            for (int y = 235; y < screenSize.Y; y += UnityEngine.Random.Range(80, 100))
            {
                spawner = new BackgroundSpawner(content, Vector2.UnitY * y, 3 + (speedMultiply * backgroundSpawners.Count), BackgroundSpawns.Hills);
                // Hill items are spaced more widely, 200 to 349 pixels apart.
                for (int x = 100; x <= screenSize.X + 500; x += UnityEngine.Random.Range(200, 350))
                    spawner.SpawnNew(Vector2.UnitX * x);
                backgroundSpawners.Add(spawner);
            }

            TextureFull = content.Load<Texture2D>("blank");
            backgroundTexture = content.Load<Texture2D>("graphics/ingame/subtlebackclouds");
            debugTexture1 = content.Load<Texture2D>("graphics/debug/16Grid_128");
            debugTexture2 = content.Load<Texture2D>("graphics/Ingame/bubble_balloon");

            base.LoadContent();
        }


        /// <summary>
        /// Unload graphics content used by the game.
        /// </summary>
        public override void UnloadContent()
        {
            // The sun and spawners were given this manager, so their assets are released here too.
            content.Unload();
        }



        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            if (!hasLoadedContent)
                LoadContent();

            sun.Update(gameTime);
            foreach (BackgroundSpawner spawner in backgroundSpawners)
            {
                spawner.Update(gameTime, new Vector2(0, sun.Position.Y));
            }

            // The base update is always told the screen is uncovered, whatever the caller passed.
            base.Update(gameTime, otherScreenHasFocus, false);
        }

        /// <summary>
        /// This is called when the screen requests to draw itself.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            int w = (int)ZoomScreenManager.Self.screenWH.x;
            int h = (int)ZoomScreenManager.Self.screenWH.y;

            SpriteBatch batch = ScreenManager.SpriteBatch;
            Rectangle screenRect = new Rectangle(0, 0, w, h);

            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, new Color(116, 163, 253), 0, 0);

            batch.Begin();

            // The cloud texture is stretched over the whole screen and faded with the transition.
            batch.Draw1(backgroundTexture, new Rectangle(0, 0, w, h), EvilXNALib.ColorByFloat(Color.White, TransitionAlpha), 0);

            //  sun
            sun.Position = new Vector2(w * 0.5f, h * 0.5f) - (Vector2.UnitY * 150);
            sun.Draw(gameTime);



            //  Clouds
            foreach (BackgroundSpawner spawner in backgroundSpawners)
            {
                spawner.Draw(gameTime, batch);
            }
            batch.End();
        }
    }
}
