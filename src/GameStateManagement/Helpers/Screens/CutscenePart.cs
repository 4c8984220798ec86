/*
 * Animates one cutscene image that fades in at its start scale, holds while its scale blends to
 * the end scale, then fades out, drifting along a fixed direction the whole time. Three timers are
 * chained in Update: the end of the fade-in restarts the hold timer, the end of the hold restarts
 * the fade-out, and the end of the fade-out sets IsFinished. Draw picks the phase from which
 * timers read as finished and multiplies its alpha by the public Alpha field.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;
using GameStateManagement;
using Rectangle = Microsoft.Xna.Framework.Rectangle;



namespace GameStateManagement.Helpers.Screens
{
    public class CutscenePart
    {
        public bool IsFinished;
        private Timer fadeInTimer;
        private Timer fadeOutTimer;
        private Timer showTimer;
        public Vector2 Position;
        Vector2 Direction;
        float MoveSpeed;
        /// <summary>
        /// Extra multiplier applied on top of the phase alpha in Draw.
        /// </summary>
        public float Alpha = 1;
        public Texture2D tex;

        float StartScale;
        float EndScale;

        public CutscenePart(Vector2 startPosition, float fadeIn, float fadeOut, float showTime, MoveDir dir, float speed, float startScale, float endScale, Texture2D texture)
        {
            StartScale = startScale;
            EndScale = endScale;
            Position = startPosition;

            fadeInTimer = new Timer(fadeIn, false);
            // Created with true, unlike the fade-in; Draw's branch order relies on the fade-out
            // reading as finished while the hold timer runs.
            fadeOutTimer = new Timer(fadeOut, true);
            showTimer = new Timer(showTime, true);
            if (dir == MoveDir.Down)
            {
                Direction = Vector2.UnitY;
            }
            else if (dir == MoveDir.Left)
            {
                // Update subtracts Direction, so for Left the X coordinate decreases over time.
                Direction = Vector2.UnitX;
            }
            else if (dir == MoveDir.Up)
            {
                Direction = -Vector2.UnitY;
            }
            else 
            {
                Direction = -Vector2.UnitX;
            }
            MoveSpeed = speed;
            tex = texture;
        }

        public float PercentComplete
        {
            // Reports only the hold phase's progress, not the fade-in or fade-out.
            get { return showTimer.Percentage; }
        }

        public void Update(GameTime gameTime)
        {
            fadeInTimer.Update(gameTime);
            fadeOutTimer.Update(gameTime);
            showTimer.Update(gameTime);

            // The else-if chain moves on by one phase at most per frame.
            if (fadeInTimer.FinishedThisFrame)
                showTimer.Restart(false);
            else if (showTimer.FinishedThisFrame)
                fadeOutTimer.Restart(false);
            else if (fadeOutTimer.FinishedThisFrame)
                IsFinished = true;

            // Scaled by elapsed game time, so drift does not depend on the frame rate.
            Position -= Direction * MoveSpeed * gameTime.ElapsedGameTime ;
        }

        public void Draw(GameTime gameTime, SpriteBatch batch)
        {
            // Stays 0 once all three timers are finished, so a completed part draws invisibly.
            float alpha = 0;
            float scale = 1;

            if (fadeInTimer.Finished == false)
            {
                scale = StartScale;
                alpha = fadeInTimer.Percentage;
            }
            else if (fadeOutTimer.Finished == false)
            {
                scale = EndScale;
                alpha = fadeOutTimer.InversePercentage;
            }
            else if (showTimer.Finished == false)
            {
                // With start 1, end 1.5 and the hold 40% done, the scale is 1.2.
                scale = MathHelper.Lerp(StartScale, EndScale, showTimer.Percentage);
                alpha = 1;
            }

            // Centres the origin so the scaling keeps the image centred on Position.
            Temp.Vector1 = new Vector2(tex.Width * 0.5f, tex.Height * 0.5f);
            batch.Draw3(tex, Position, Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, alpha * Alpha), 0, Temp.Vector1, scale, SpriteEffects.None, 0, true);
        }
    }
}
