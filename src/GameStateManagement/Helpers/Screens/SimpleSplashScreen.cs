/*
 * Draws a fixed now-loading picture that appears at once and takes half a second to transition
 * off. The texture is loaded in the constructor through the services reached via
 * GlobalStuff.GameCore, so LoadContent has nothing left to do, and UnloadContent releases the
 * texture through the same manager.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

namespace GameStateManagement.Helpers.Screens
{
    class SimpleSplashScreen : GameScreen
    {

        Texture2D backgroundTexture;
        ContentManager content;
        bool startedLoading;

        public SimpleSplashScreen()
        {
            // A zero on-time shows the picture immediately, and the 0.5 second off-time sets how
            // long it takes to leave.
            TransitionOnTime = TimeSpan.FromSeconds(0.0);
            TransitionOffTime = TimeSpan.FromSeconds(0.5);

            if (content == null)
            {
                content = new Microsoft.Xna.Framework.Content.ContentManager(GlobalStuff.GameCore.Services, "Content", GlobalStuff.guiSkin);
            }
            backgroundTexture = content.Load<Texture2D>("graphics/nowLoading");
        }

        public override void LoadContent()
        {
        }


        public override void UnloadContent()
        {
            if( content != null )
            {
                // Releases the picture that the constructor loaded.
                content.Unload();
            }
            base.UnloadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {
            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            // The picture is drawn in white at (100,100), regardless of viewport size.
            GlobalStuff.SpriteBatch.Begin();

            //draw the loading picture
            GlobalStuff.SpriteBatch.Draw2(
                backgroundTexture,
                Vector2.One*100,
                Color.White,
                0);
            GlobalStuff.SpriteBatch.End();
            base.Draw(gameTime);
        }
    }
}
