/*
 * The opening screen plays its splash logos one at a time, updating and drawing only the first in
 * the list and dropping it once it reports Finished. When the list is empty, the screen adds the
 * background and main menu screens and removes itself. A tap or double tap skips the current logo
 * if that logo allows skipping.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Input.Touch;
using System.Collections.Generic;
using System.Linq;

namespace GameStateManagement
{
    public class SplashScreen : GameScreen
    {
        List<SplashLogo> m_splashLogos = new List<SplashLogo>();

        public SplashScreen()
        {
            EnabledGestures = GestureType.Tap | GestureType.DoubleTap;
        }

        public override void LoadContent()
        {
            // One skippable logo: 2 seconds fading in, 3 seconds shown and 2 seconds fading out,
            // about 7 seconds unless tapped.
            SplashLogo sl = new SplashLogo(ScreenManager.GameCore, 2f, 2f, 3f, true);
            sl.LoadContent(ScreenManager.Game.Content, "graphics/splash01");

            m_splashLogos.Add(sl);

            base.LoadContent();
        }

        public override void Update(GameTime gameTime, bool otherScreenHasFocus, bool coveredByOtherScreen)
        {

            // The screen change happens on the Update after the last logo is removed, so one frame
            // in between draws only the black clear.
            if (m_splashLogos.Count > 0)
            {
                m_splashLogos.First().Update(gameTime);

                if (m_splashLogos.First().Finished)
                {
                    m_splashLogos.Remove(m_splashLogos.First());
                }
            }
            else
            {
                ScreenManager.AddScreen(new BackgroundScreen(), null);
                ScreenManager.AddScreen(new MainMenuScreen(), null);
                ScreenManager.RemoveScreen(this);
            }

            base.Update(gameTime, otherScreenHasFocus, coveredByOtherScreen);
        }

        public override void Draw(GameTime gameTime)
        {
            ScreenManager.GraphicsDevice.Clear(ClearOptions.Target, Color.Black, 0, 0);
            // The logo's Draw runs between this Begin and End; alpha blending lets its faded
            // colour fall over the black clear.
            ScreenManager.SpriteBatch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            if (m_splashLogos.Count > 0)
            {
                m_splashLogos.First().Draw(gameTime);
            }

            ScreenManager.SpriteBatch.End();
            base.Draw(gameTime);
        }

        public override void HandleInput(InputState input)
        {
            foreach (GestureSample gesture in input.Gestures)
            {
                if (gesture.GestureType == GestureType.Tap || gesture.GestureType == GestureType.DoubleTap)
                {
                    Point pos = new Point((int)gesture.Position.X, (int)gesture.Position.Y);

                    if (m_splashLogos.Count > 0)
                    {
                        m_splashLogos.First().Skip();
                    }
                }
            }

            base.HandleInput(input);
        }
    }
}
