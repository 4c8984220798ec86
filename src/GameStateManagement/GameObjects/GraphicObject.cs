/*
 * Describes a textured, optionally animated scene graphic whose texture path, frame-sheet layout,
 * frame rate and parallax speeds are stored as XML attributes. The constructor that takes a loaded
 * texture builds a single-frame animation from it and derives a bounding radius from it. The other
 * constructors only record the path and the sheet data. At run time SetParallaxOffset turns the
 * camera position into DrawOffset, and both OnClick and Draw place the object at Position plus
 * that offset.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement.Animations;
using GameStateManagement.GameObjects.Helpers;
using Microsoft.Xna.Framework.Content;
using System.Xml.Serialization;


namespace GameStateManagement.GameObjects
{
    public class GraphicObject : DrawableObject
    {

        #region Variables
        [XmlAttribute(AttributeName = "LPath")]
        public string PathToTex;

        [XmlAttribute(AttributeName = "LFPS")]
        public float FPS;

        [XmlAttribute(AttributeName = "LParallaxX")]
        public float ParallaxSpeedX = 1;

        [XmlAttribute(AttributeName = "LParallaxY")]
        public float ParallaxSpeedY = 1;

        [XmlAttribute(AttributeName = "LFrames")]
        public int Frames;

        [XmlAttribute(AttributeName = "LColumns")]
        public int Columns;

        [XmlAttribute(AttributeName = "LRows")]
        public int Rows;

        /// <summary>
        /// The XmlSerializer does not write this field, unlike the attribute fields above.
        /// RadiusOfObject below has no attribute at all, so it is written as a child element.
        /// </summary>
        [XmlIgnore]
        public int TextureKey;

        public float RadiusOfObject;
        #endregion

        #region Constructor

        public GraphicObject(string pathToTexture, Vector2 position)
            : base(position)
        {
            PathToTex = pathToTexture;
        }

        public GraphicObject(string pathToTexture, Vector2 position, float fps, int frames, int columns, int rows)
            : base(position)
        {
            PathToTex = pathToTexture;
            FPS = fps;
            Frames = frames;
            Columns = columns;
            Rows = rows;
        }

        public GraphicObject(Texture2D texture, string pathToTexture, Vector2 position)
            : base(position)
        {
            this.PathToTex = pathToTexture;

            Animation2D animation = new Animation2D(GlobalStuff.GameCore, "Name", 0, texture, 1.0f, 1, 1, 1, true);

            // The radius is half the frame diagonal: a 64 by 32 frame gives the distance from
            // (0,0) to (32,16), about 35.8.
            this.RadiusOfObject = Vector2.Distance(Vector2.Zero, new Vector2(animation.FrameWidth / 2, animation.FrameHeight / 2));
            this.AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, animation);
        }

        #endregion
        #region XNA Methods

        public override void LoadContent(ContentManager content)
        {
            base.LoadContent(content);
        }

        public bool OnClick(Vector2 pos)
        {
            int w = (int)(this.AnimationHelper.CurrentAnimation.FrameWidth * this.Scale.X);
            int h = (int)(this.AnimationHelper.CurrentAnimation.FrameHeight * this.Scale.Y);

            // This is an axis-aligned box of the scaled frame, centred on the drawn position; a 40
            // by 20 frame at scale 2 spans 80 by 40.
            Rectangle bounds = new Rectangle((int)(this.Position.X + this.DrawOffset.X) - w / 2, (int)(this.Position.Y + this.DrawOffset.Y) - h / 2, w, h);

            Vector2 diff = pos - (this.Position + this.DrawOffset);

            // Turning the click offset by the negative rotation moves the click into the sprite's
            // unrotated frame, so the plain box test below still works for rotated sprites.
            if (this.Rotation != 0)
                diff = Vector2.Transform(diff, Matrix.CreateRotationZ(-this.Rotation));

            Vector2 clickedPos = (this.Position + this.DrawOffset + diff);

            // Coordinates are truncated to int before the test, and Rectangle.Contains excludes
            // the right and bottom edges.
            if (bounds.Contains(new Point((int)clickedPos.X, (int)clickedPos.Y)))
                return true;

            return false;
        }

        public void Draw(GameTime gameTime, SpriteBatch batch, Texture2D tex)
        {
            // The origin is the texture centre, which matches the centred box that OnClick tests.
            Temp.Vector1 = new Vector2(tex.Width * 0.5f, tex.Height * 0.5f);

            batch.Draw4(tex, this.Position + this.DrawOffset, Rectangle.Empty, this.myColor, this.Rotation, Temp.Vector1, this.Scale, SpriteEffect, LayerDepth, true);
        }

        #endregion
        #region Custom Methods

        public void SetParallaxOffset(Camera2D camera)
        {
            // The negated speed vector scales the camera-to-object gap: a camera at (100,0) and an
            // object at (0,0) with speed 1 give DrawOffset (-100,0), and speed 0 keeps the offset
            // at zero.
            DrawOffset = (camera.Position - Position) * -new Vector2(ParallaxSpeedX, ParallaxSpeedY);
        }

        #endregion
    }
}
