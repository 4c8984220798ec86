/*
 * A decorative sun, drawn as a one-frame animation wrapped in Animation2DHelper and surrounded by
 * twelve ray sprites that turn with it. LoadContent builds the animation and the radius and loads
 * the ray texture. Update spins the sun slowly, and Draw fans the rays out every 30 degrees around
 * Position.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using GameStateManagement;
using GameStateManagement.Animations;


namespace GameStateManagement.GameObjects
{
    public class Sun : GraphicObject
    {
        Texture2D rayTex;

        public Sun(Vector2 position) : base("graphics/decoration/sun", position)
        {

        }

        public override void LoadContent(ContentManager content)
        {
            Animation2D sun = new Animation2D(GlobalStuff.GameCore, "Sun", 0, this.PathToTex, 1f, 1, 1, 1, true);
            sun.LoadContent(content);



            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, sun);
            // Half the frame's diagonal: a 200 by 200 frame gives about 141.4.
            RadiusOfObject = Vector2.Distance(Vector2.Zero, new Vector2(sun.FrameWidth / 2, sun.FrameHeight / 2));

            ParallaxSpeedX = 0.0f;
            ParallaxSpeedY = 0.0f;

            rayTex = content.Load<Texture2D>("graphics/decoration/sun_ray");

            base.LoadContent(content);
        }

        protected override void SharedConstruct()
        {
            LayerDepth = 0.04f;
            base.SharedConstruct();
        }

        public override void Update(GameTime gameTime)
        {
            VisualRotation += gameTime.ElapsedGameTime * 0.05f;
 	        base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Temp.float1 = 0;
            Temp.float2 = MathHelper.ToRadians(30);
            Temp.Vector1 = new Vector2(rayTex.Width, rayTex.Height * 0.5f);
            // Twelve 30-degree steps cover a full circle. The origin at the middle of the ray's
            // right edge makes each ray point outward from Position.
            for (int i = 0; i < 12; i++)
            {
                GlobalStuff.SpriteBatch.Draw3(rayTex,
                    Position, Rectangle.Empty, myColor, VisualRotation + Temp.float1, 
                    Temp.Vector1, 1, SpriteEffects.None, LayerDepth - 0.001f, true);
                Temp.float1 += Temp.float2;
            }
            base.Draw(gameTime);
        }
    }
}
