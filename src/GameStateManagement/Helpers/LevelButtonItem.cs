using System;
using System.Collections.Generic;
using GameStateManagement.Animations;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace GameStateManagement.Helpers
{
    /// <summary>
    /// One level's button on level select, drawn centred on Position with its number on the page.
    /// It starts locked; unlocked buttons also show the best stars and shots through
    /// DrawLevelInfo.
    /// </summary>
    public class LevelButtonItem : DrawableObject
    {
        /// <summary>
        /// Name of the level the button starts, e.g. "Level12".
        /// </summary>
        public string LevelToLoad { get; private set; }

        public bool IsLocked = true;

        /// <summary>
        /// The level number, 1 to 50.
        /// </summary>
        public int Level;

        /// <summary>
        /// The number written on the button: the level's place in its world, 1 to 8.
        /// </summary>
        public int ShownLevel;

        public int World;

        /// <summary>
        /// Fewest shots the level was won in; -1 while it has not been won.
        /// </summary>
        public int Shots = -1;

        private int m_stars;
        private Texture2D m_texStar;

        private const int AnimationOpen = 0;
        private const int AnimationLocked = 1;

        public LevelButtonItem(string levelToLoad)
        {
            LevelToLoad = levelToLoad;
        }

        public void SetStars(int stars)
        {
            m_stars = stars;
        }

        public override void LoadContent(ContentManager content)
        {
            Animation2D anim = new Animation2D(GlobalStuff.GameCore, "Open", AnimationOpen, "graphics/buttons/level_button", 1, 1, 1, 1, false);
            anim.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, anim);
            anim = new Animation2D(GlobalStuff.GameCore, "Locked", AnimationLocked, "graphics/buttons/level_button_locked", 1, 1, 1, 1, false);
            anim.LoadContent(content);
            AnimationHelper.AddAnimation(anim);

            m_texStar = content.Load<Texture2D>("graphics/ingame/star");

            base.LoadContent(content);
        }

        public override void Update(GameTime gameTime)
        {
            AnimationHelper.PlayAnimation(IsLocked ? AnimationLocked : AnimationOpen);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            base.Draw(gameTime);

            SpriteFont font = GlobalStuff.ScreenManager.spFont;
            string number = ShownLevel.ToString();
            GlobalStuff.SpriteBatch.DrawString1(font, number, Position - font.MeasureString(number, GlobalStuff.guiSkin) * 0.5f, myColor, "levelbutton");
        }

        /// <summary>
        /// True when the position (screen pixels) lies on the button as drawn at full size.
        /// </summary>
        public bool OnClick(Vector2 position)
        {
            int w = AnimationHelper.CurrentAnimation.FrameWidth;
            int h = AnimationHelper.CurrentAnimation.FrameHeight;
            Rectangle bounds = new Rectangle((int)Position.X - w / 2, (int)Position.Y - h / 2, w, h);
            return bounds.Contains(new Point((int)position.X, (int)position.Y));
        }

        /// <summary>
        /// Three stars under the button, the ones won bright, and below them the shots as digits;
        /// more than 99 shots shows as 99 and a plus. The position is the left stars' centre line,
        /// and everything grows in as the screen's transition ends.
        /// </summary>
        public void DrawLevelInfo(SpriteBatch batch, Vector2 position, List<Texture2D> numbers, Texture2D plus, float transitionPosition)
        {
            float scale = 1f - (float)Math.Pow(transitionPosition, 2);
            float alpha = 1f - transitionPosition;

            for (int i = 0; i < 3; i++)
            {
                float starAlpha = i < m_stars ? alpha : alpha * 0.3f;
                batch.Draw3(m_texStar, position + new Vector2(-10 + i * 25, 38), Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, starAlpha), 0, new Vector2(m_texStar.Width / 2, m_texStar.Height / 2), scale * 0.4f, SpriteEffects.None, 1, true);
            }

            if (Shots < 0)
                return;

            Vector2 digitPosition = position + new Vector2(0, 62);
            string digits = Math.Min(Shots, 99).ToString();
            foreach (char digit in digits)
            {
                Texture2D texture = numbers[digit - '0'];
                batch.Draw3(texture, digitPosition, Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, alpha), 0, new Vector2(texture.Width / 2, texture.Height / 2), scale * 0.5f, SpriteEffects.None, 1, true);
                digitPosition.X += texture.Width * 0.5f;
            }
            if (Shots > 99)
            {
                batch.Draw3(plus, digitPosition, Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, alpha), 0, new Vector2(plus.Width / 2, plus.Height / 2), scale * 0.5f, SpriteEffects.None, 1, true);
            }
        }
    }
}
