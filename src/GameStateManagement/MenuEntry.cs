/*
 * Represents one text entry of a menu. It holds the text, a position, a base colour, a scale and
 * flags for availability and forced selection. Update moves selectionFade towards 1 while the
 * entry is selected and back towards 0 otherwise. The Draw overloads skip entries that are not
 * available, choose yellow for the selected state and apply the screen's TransitionAlpha before
 * drawing the text. The text starts at Position on the left and is centred on it vertically.
 * GetHeight and GetWidth report font-based sizes for layout, and OnSelectEntry raises Selected for
 * any subscribers.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;

namespace GameStateManagement
{
    /// <summary>
    /// Helper class represents a single entry in a MenuScreen. By default this
    /// just draws the entry text string, but it can be customized to display menu
    /// entries in different ways. This also provides an event that will be raised
    /// when the menu entry is selected.
    /// </summary>
    internal class MenuEntry
    {
        public bool customScale = false;

        /// <summary>
        /// False for text entries. The texture subclass sets it to true, so code holding a
        /// MenuEntry can tell the two kinds apart.
        /// </summary>
        public bool IsTextureEntry { get; protected set; }

        /// <summary>
        /// The text rendered for this entry.
        /// </summary>
        string entrytext;

        /// <summary>
        /// The Draw overloads that take no position read this field to choose yellow.
        /// </summary>
        public bool IsSelected;

        /// <summary>
        /// When false, every Draw overload returns without drawing; the overload that takes a
        /// position still records it first.
        /// </summary>
        public bool Available = true;


        /// <summary>
        /// Passed to the text draw as its scale; 1 draws the text at the font's natural size.
        /// </summary>
        public float Scale = 1.0f;

        /// <summary>
        /// Used when the entry is not drawn as selected, and combined with the screen's
        /// TransitionAlpha when drawn.
        /// </summary>
        public Color Color = Color.White;

        /// <summary>
        /// Tracks a fading selection effect on the entry.
        /// <remarks>The entries transition out of the selection effect when they are deselected.</remarks>
        /// </summary>
        protected float selectionFade;

        /// <summary>
        /// The position at which the entry is drawn. This is set by the MenuScreen
        /// each frame in Update.
        /// </summary>
        private Vector2 position;

        public bool customPosition;


        /// <summary>
        /// Event raised when the menu entry is selected.
        /// </summary>
        public event EventHandler<PlayerIndexEventArgs> Selected;


        /// <summary>
        /// Forces the entry to be drawn as selected.
        /// </summary>
        public bool ForceSelected = false;

        /// <summary>
        /// Constructs a new menu entry with the specified text.
        /// </summary>
        public MenuEntry(string entrytext)
        {
            this.IsTextureEntry = false;
            this.entrytext = entrytext;
        }


        /// <summary>
        /// Gets or sets the text of this menu entry.
        /// </summary>
        public string Text
        {
            get { return entrytext; }
            set { entrytext = value; }
        }

        /// <summary>
        /// Gets or sets the position at which to draw this menu entry.
        /// </summary>
        public Vector2 Position
        {
            get { return position; }
            set { position = value; }
        }


        #region Methods

        /// <summary>
        /// Method for raising the ItemSelected event.
        /// </summary>
        protected internal virtual void OnSelectEntry(PlayerIndex playerIndex)
        {
            // With no subscribers the null check does nothing; otherwise each handler receives
            // this entry as the sender and the player index in the event args.
            if (Selected != null)
                Selected(this, new PlayerIndexEventArgs(playerIndex));
        }

        /// <summary>
        /// Updates the menu entry.
        /// </summary>
        public virtual void Update(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            // The selection fade follows whether the entry is selected.
            float fadeSpeed = gameTime.ElapsedGameTime * 4;

            // Fade the entry in and out.
            if (isSelected)
                selectionFade = Math.Min(selectionFade + fadeSpeed, 1);
            else
                selectionFade = Math.Max(selectionFade - fadeSpeed, 0);
        }



        /// <summary>
        /// Draws the menu entry. This can be overridden to customize the appearance.
        /// </summary>
        public virtual void Draw(MenuScreen screen, bool isSelected, GameTime gameTime)
        {
            if (!Available)
                return;

            // Draw the selected entry in yellow, otherwise in the entry's color.
            Color color = IsSelected
                ? Color.Yellow
                : Color;

            double time = gameTime.TotalGameTime;

            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 1 + pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = EvilXNALib.ColorByFloat(color, screen.TransitionAlpha);

            // Draw text, vertically centered on the position.
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.spFont;

            // The origin is half a line down, so the text is centred vertically on position; with
            // LineSpacing 40, it spans from 20 above position to 20 below.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            spriteBatch.DrawString2(font, entrytext, position, color, 0, origin,
                Scale, SpriteEffects.None, 0, "menuentry");
        }

        public virtual void Draw(MenuScreen screen, Vector2 position, bool isSelected, GameTime gameTime)
        {
            // Stores the given position so that Hitbox and the other overloads use it.
            Position = position;

            if (!Available)
                return;

            isSelected = false;

            if (ForceSelected)
                isSelected = true;

            // Draw the selected entry in yellow, otherwise in the entry's color.
            Color color = isSelected ? Color.Yellow : Color;

            double time = gameTime.TotalGameTime;

            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 1;

            scale += pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = EvilXNALib.ColorByFloat( new Color(color.R, color.G, color.B), screen.TransitionAlpha);
            
            // Draw text, vertically centered on the position.
            
            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.spFont;
            
            // This uses the same half-line origin as the first overload, so all overloads line up
            // the text the same way.
            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            spriteBatch.DrawString2(font, entrytext, position, color, 0, origin,
                                   Scale, SpriteEffects.None, 0, "menuentry");
             
        }

        public virtual void Draw(MenuScreen screen, Vector2 offsetPosition, GameTime gameTime)
        {
            Position = position;

            if (!Available)
                return;

            // Draw the selected entry in yellow, otherwise in the entry's color.
            Color color = IsSelected ? Color.Yellow : Color;

            double time = gameTime.TotalGameTime;

            float pulsate = (float)Math.Sin(time * 6) + 1;

            float scale = 1;

            scale += pulsate * 0.05f * selectionFade;

            // Modify the alpha to fade text out during transitions.
            color = EvilXNALib.ColorByFloat(new Color(color.R, color.G, color.B), screen.TransitionAlpha);

            // Draw text, vertically centered on the position.

            ScreenManager screenManager = screen.ScreenManager;
            SpriteBatch spriteBatch = screenManager.SpriteBatch;
            SpriteFont font = screenManager.spFont;

            Vector2 origin = new Vector2(0, font.LineSpacing / 2);

            spriteBatch.DrawString2(font, entrytext, position + offsetPosition, color, 0, origin,
                                   Scale, SpriteEffects.None, 0, "menuentry");

        }


        // <summary>
        // Queries how much space this menu entry requires.
        // </summary>
        public virtual int GetHeight(MenuScreen screen)
        {
            // Every text entry reports one font line, whatever its Text or Scale.
            return screen.ScreenManager.spFont.LineSpacing;
        }

        // <summary>
        // Queries how wide the entry is, used for centering on the screen.
        // </summary>
        public virtual int GetWidth(MenuScreen screen)
        {
            // The measured width is truncated toward zero, so 123.7 becomes 123. Scale is not
            // applied.
            return (int)screen.ScreenManager.spFont.MeasureString(Text, GlobalStuff.guiSkin).X;
        }


        public virtual Rectangle Hitbox()
        {
            // Text entries report a fixed 10 by 10 rectangle at the origin, not tied to Position.
            // The texture subclass overrides this with its image bounds.
            return new Rectangle(0, 0, 10, 10);
        }


        #endregion
    }
}
