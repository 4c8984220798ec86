/*
 * A decorative sprite in one of the player forms that falls or rises across the screen. Update
 * moves it by velocity times elapsed time, damps it with friction, applies a vertical pull that
 * depends on the form, and calls Respawn once it leaves the span from -50 to 850. Respawn clears
 * its speed, picks a spin angle, and places it at the top or bottom edge near the horizontal
 * centre. Draw renders the body and a shadow, both faded by the caller's alpha.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement;
using GameStateManagement.Helpers.Audio;

namespace GameStateManagement.Helpers
{
    public class BackgroundBall
    {
        /// <summary>
        /// The share of velocity removed per unit of elapsed time; Update multiplies the velocity
        /// by 1 - Friction * elapsed.
        /// </summary>
        public const float Friction = 0.9f;

        Texture2D tex;
        Texture2D shadowtex;
        PlayerForm CurrentForm;
        
        Vector2 position, Velocity;

        float Rotation;

        public BackgroundBall(PlayerForm form)
        {
            this.CurrentForm = form;
        }

        public void LoadContent(ContentManager content)
        {
            switch (CurrentForm)
            {
                case PlayerForm.Ball:
                    tex = content.Load<Texture2D>("Graphics/Animations/player_ball");
                    break;
                case PlayerForm.Balloon:
                    tex = content.Load<Texture2D>("Graphics/Animations/player_balloon");
                    break;
                case PlayerForm.Rock:
                    tex = content.Load<Texture2D>("Graphics/Animations/player_rock");
                    break;
            }
            shadowtex = content.Load<Texture2D>("Graphics/animations/player_shadow");

            // Respawn places the sprite at an edge; the random Y in 0..800 then spreads the first
            // sprites over the screen instead of starting them all at that edge.
            Respawn();
            position.Y = (float)GlobalStuff.Random.NextDouble() * 800;
        }

        public void Update(GameTime gameTime)
        {
            float elapsedTime = gameTime.ElapsedGameTime;

            this.position += Velocity * elapsedTime;
            // With an elapsed time of 0.016 the factor is 0.9856, about 1.4 percent lost in that
            // step.
            Velocity *= (1-Friction * elapsedTime);

            switch (CurrentForm)
            {
                // Ball and rock fall and spin at one radian per unit of time, the rock with three
                // times the pull. The balloon rises without spinning and keeps the angle Respawn
                // gave it.
                case PlayerForm.Ball:
                    Velocity += Vector2.UnitY * 100 * elapsedTime;
                    Rotation += elapsedTime;
                    if (position.Y > 850)
                    {
                        Respawn();
                    }
                    break;
                case PlayerForm.Balloon:
                    Velocity -= Vector2.UnitY * 30 * elapsedTime ;
                    if (position.Y < -50)
                    {
                        Respawn();
                    }
                    break;
                case PlayerForm.Rock:
                    Velocity += Vector2.UnitY * 300 * elapsedTime;
                    Rotation += elapsedTime;
                    if (position.Y > 850)
                    {
                        Respawn();
                    }
                    break;
            }
        }

        private void Respawn()
        {
            Velocity = Vector2.Zero;
            // Ball and rock keep this random angle; the balloon overrides it with a fixed tilt
            // below.
            Rotation = (float)GlobalStuff.Random.NextDouble() * MathHelper.Pi * 2;
            switch (CurrentForm)
            {
                case PlayerForm.Ball:
                    position.Y = -50;
                    // X lands within 240 pixels either side of the viewport centre: an 800-wide
                    // viewport gives 160 to 640.
                    position.X = GlobalStuff.GameCore.Viewport.Width / 2 - 240 +(float)GlobalStuff.Random.NextDouble() * 480;
                    break;
                case PlayerForm.Balloon:
                    position.Y = 850;
                    position.X = GlobalStuff.GameCore.Viewport.Width / 2 - 240 + (float)GlobalStuff.Random.NextDouble() * 480;
                    Rotation = -MathHelper.Pi * 3 / 4;
                    break;
                case PlayerForm.Rock:
                    position.Y = -50;
                    position.X = GlobalStuff.GameCore.Viewport.Width / 2 - 240 + (float)GlobalStuff.Random.NextDouble() * 480;
                    break;
            }
        }

        public void Draw(GameTime gameTime, float screenAlpha)
        {
            // The body is drawn at half alpha and, like the shadow below, scales with screenAlpha.
            GlobalStuff.SpriteBatch.Draw3(tex, position, Rectangle.Empty, EvilXNALib.ColorByFloat(Color.White, 0.5f * screenAlpha), Rotation,
                new Vector2(tex.Width / 2, tex.Height / 2), 1f, SpriteEffects.None, 0, true);

            #region shadow
            float shadowAlpha = 0.2f * screenAlpha;
            Color shadowColor = EvilXNALib.ColorByFloat(Color.White, shadowAlpha);

            // The shadow is offset by half its size, centring it on the same point the body's
            // centre origin uses, and it does not rotate.
            GlobalStuff.SpriteBatch.Draw2(shadowtex, position - new Vector2(shadowtex.Width / 2, shadowtex.Height / 2), shadowColor, 0f);
            #endregion shadow
        }
    }
}
