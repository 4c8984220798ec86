/*
 * A font for SpriteBatch.DrawString*. Text is drawn by Unity's GUI with the skin's label style,
 * so sizes are measured with that style rather than from glyph data.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    using UnityEngine;

    public class SpriteFont
    {
        private GUISkin skin;

        internal SpriteFont(GUISkin skin)
        {
            this.skin = skin;
        }

        /// <summary>
        /// Height of one line of text in the skin of the ContentManager that loaded the font.
        /// </summary>
        public int LineSpacing
        {
            get { return (int)this.skin.label.CalcSize(new GUIContent("Ag")).y; }
        }

        /// <summary>
        /// Width and height of the text as the given skin's label style lays it out.
        /// </summary>
        public Microsoft.Xna.Framework.Vector2 MeasureString(string text, GUISkin skin)
        {
            UnityEngine.Vector2 size = skin.label.CalcSize(new GUIContent(text));
            return new Microsoft.Xna.Framework.Vector2(size.x, size.y);
        }
    }
}
