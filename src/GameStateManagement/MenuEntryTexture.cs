/*
 * Makes a menu entry that is drawn as one of two images, one for selected and one for not
 * selected, with no text. Both images are loaded once in the constructor. Each Draw overload skips
 * unavailable entries, picks an image from the selection state and draws it centred on Position,
 * with the entry's colour faded by the screen's TransitionAlpha. Draw also records the selection
 * state in m_isSelected, which Hitbox and the size queries read. Those queries therefore describe
 * the image chosen at the last Draw, and before any Draw they use the not-selected image.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    #region MenuEntryTexture


    internal class MenuEntryTexture : MenuEntry
    {
        /// <summary>
        /// Both images are loaded from the ContentManager passed to the constructor, so they stay
        /// valid only until that manager is unloaded.
        /// </summary>
        protected Texture2D m_selectedTexture;
        protected Texture2D m_notSelectedTexture;

        /// <summary>
        /// Written by each Draw and read by Hitbox, GetHeight and GetWidth.
        /// </summary>
        private bool m_isSelected;

        public MenuEntryTexture(string pathToUnselectedTexture, string pathToSelectedTexture, ContentManager content)
            : base(string.Empty)  // because we're a texture 'button' we don't have a text
        {
            // An empty text is passed to the base, and this flag marks the entry as an image entry
            // instead.
            this.IsTextureEntry = true;

            // The constructor takes the not-selected path first and the selected path second.
            m_selectedTexture = content.Load<Texture2D>(pathToSelectedTexture);
            m_notSelectedTexture = content.Load<Texture2D>(pathToUnselectedTexture);
        }

        #region Update
        public override void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // When the menu selection changes, entries gradually fade between
            // their selected and deselected appearance, rather than instantly
            // popping to the new state.
            float fadeSpeed = gameTime.ElapsedGameTime * 4;

            // This uses the same fade as the base class: four times the elapsed time per frame,
            // kept between 0 and 1.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed , 0);
        }
        #endregion

        #region Draw

        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public override void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            if (!Available)
                return;

            // Records the state so the size queries match the image chosen below.
            m_isSelected = IsSelected;

            //the texture
            Texture2D tex = IsSelected ? m_selectedTexture : m_notSelectedTexture;

            // The entry's colour is kept as given; only the transition fade below changes it.
            Color color = Color;

            double time = gameTime.TotalGameTime;

            float pulsate = (float)Math.Sin(time * 6) + 1;

            // Modify the alpha to fade the texture out during transitions.
            color = EvilXNALib.ColorByFloat(new Color(color.R, color.G, color.B), screen.TransitionAlpha);
            
            // Draw the texture, centered on its position.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            
            // The origin is the image centre, so a 128 by 64 image gets origin (64, 32) and is
            // drawn centred on Position.
            Vector2 origin = new Vector2(tex.Width / 2, tex.Height / 2);

            Vector2 offset = Vector2.UnitX * pulsate * 3;

            // The image is drawn at Position, scaled by the entry's Scale field.
            spriteBatch.Draw3(tex, this.Position, Microsoft.Xna.Framework.Rectangle.Empty, color, 0, origin,
                Scale, SpriteEffects.None, 0f, true);
        }

        public override void Draw(MenuScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            // Records the position before the availability check, so Hitbox follows it even while
            // the entry is hidden.
            Position = position;

            if (!Available)
                return;

            // Records the state so the size queries match the image chosen below.
            m_isSelected = IsSelected;

            //the texture
            Texture2D tex = IsSelected ? m_selectedTexture : m_notSelectedTexture;

            Color color = Color;

            double time = gameTime.TotalGameTime;

            float pulsate = (float)Math.Sin(time * 6) + 1;

            // Modify the alpha to fade the texture out during transitions.
            color = EvilXNALib.ColorByFloat(new Color(color.R, color.G, color.B), screen.TransitionAlpha);

            // Draw the texture, centered on its position.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            Vector2 origin = new Vector2(tex.Width / 2, tex.Height / 2);

            Vector2 offset = Vector2.UnitX * pulsate * 3;

            

            spriteBatch.Draw3(tex, Position, Microsoft.Xna.Framework.Rectangle.Empty, color, 0, origin,
                Scale, SpriteEffects.None, 0f, true);
        }

        public override void Draw(MenuScreen screen, Vector2 offset, GameTime gameTime)
        {
            if (!Available)
                return;

            // Records the state so the size queries match the image chosen below.
            m_isSelected = IsSelected;

            //the texture
            Texture2D tex = m_isSelected ? m_selectedTexture : m_notSelectedTexture;

            Color color = Color;

            double time = gameTime.TotalGameTime;

            float pulsate = (float)Math.Sin(time * 6) + 1;

            // Modify the alpha to fade the texture out during transitions.
            color = EvilXNALib.ColorByFloat(new Color(color.R, color.G, color.B), screen.TransitionAlpha);

            // Draw the texture, centered on its position.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            Vector2 origin = new Vector2(tex.Width / 2, tex.Height / 2);

            Vector2 added = Vector2.UnitX * pulsate * 3;

            // The offset is added only for this draw and is not stored, so Hitbox still reports
            // the area around Position without the offset.
            spriteBatch.Draw3(tex, Position + offset, Microsoft.Xna.Framework.Rectangle.Empty, color, 0, origin,
                Scale, SpriteEffects.None, 0f, true);
        }


        /// <summary>
        /// Draws the spicified texture ON THE SCREEN
        /// </summary>
        public void Draw(GameScreen screen, GameTime gameTime)
        {
            // Accepts any GameScreen, not only a MenuScreen, so the image can be drawn outside a
            // menu; it is still placed at Position.
            if (!Available)
                return;

            m_isSelected = IsSelected;

            //the texture
            Texture2D tex = m_isSelected ? m_selectedTexture : m_notSelectedTexture;

            Color color = Color;

            double time = gameTime.TotalGameTime;

            float pulsate = (float)Math.Sin(time * 6) + 1;

            // Modify the alpha to fade the texture out during transitions.
            color = EvilXNALib.ColorByFloat(new Color(color.R, color.G, color.B), screen.TransitionAlpha);

            // Draw the texture, centered on its position.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;

            Vector2 origin = new Vector2(tex.Width / 2, tex.Height / 2);

            Vector2 offset = Vector2.UnitX * pulsate * 3;

            spriteBatch.Draw3(tex, Position, Microsoft.Xna.Framework.Rectangle.Empty, color, 0, origin,
                Scale, SpriteEffects.None, 0f, true);
        }
        #endregion


        #region Dimensions
        public override Rectangle Hitbox()
        {
            //the texture
            Texture2D tex = m_isSelected ? m_selectedTexture : m_notSelectedTexture;

            Vector2 origin = new Vector2(tex.Width / 2, tex.Height / 2);

            // The rectangle matches the drawn image. For Position (400, 240) and a 128 by 64
            // image, the result is (336, 208, 128, 64). Odd sizes lose a pixel to integer
            // division: a 129-wide image gives origin 64 and a width of 128.
            return new Rectangle((int)(Position.X - origin.X), (int)(Position.Y - origin.Y), (int)(origin.X * 2), (int)(origin.Y * 2));
        }

        public override int GetHeight(MenuScreen screen)
        {
            //the texture
            Texture2D tex = m_isSelected ? m_selectedTexture : m_notSelectedTexture;

            // The height of the image chosen at the last Draw; the screen argument is not needed.
            return tex.Height;
        }

        /// <summary>
        /// The same as the override, for callers without a MenuScreen.
        /// </summary>
        public int GetHeight()
        {
            //the texture
            Texture2D tex = m_isSelected ? m_selectedTexture : m_notSelectedTexture;

            return tex.Height;
        }

        public override int GetWidth(MenuScreen screen)
        {
            //the texture
            Texture2D tex = m_isSelected ? m_selectedTexture : m_notSelectedTexture;

            // The width of the image chosen at the last Draw, used for centring instead of a text
            // measurement.
            return tex.Width;
        }

        /// <summary>
        /// The same as the override, for callers without a MenuScreen.
        /// </summary>
        public int GetWidth()
        {
            //the texture
            Texture2D tex = m_isSelected ? m_selectedTexture : m_notSelectedTexture;

            return tex.Width;
        }
        #endregion
    }


    #endregion
}
