/*
 * Builds a rectangular field, sized in tiles and centred on its position, that gives its own
 * gravity direction to physics objects whose centre lies inside it. It also animates arrows that
 * drift through the field along that direction. LoadContent turns the degree angle into a gravity
 * vector and builds the static geom, the hitbox and the arrows, so it must run before Update or
 * Draw. Update moves each arrow and sends any arrow that leaves the hitbox back to the border it
 * entered from, the upwind border.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using GameStateManagement.GameObjects.Helpers;
using Microsoft.Xna.Framework.Content;
using GameStateManagement.Animations;
using FarseerGames.FarseerPhysics.Factories;
using Microsoft.Xna.Framework.Graphics;
using System.Xml.Serialization;

namespace GameStateManagement.GameObjects
{
    /// <summary>
    /// Direction is given the field's unit gravity vector, so Speed alone sets how far Update moves
    /// the arrow per unit of dt.
    /// </summary>
    public class GravityArrow
    {
        public Vector2 Position;
        public Vector2 Direction;
        public float Speed;

        public GravityArrow(Vector2 pos, Vector2 dir, float speed)
        {
            Speed = speed;
            Direction = dir;
            Position = pos;
        }

        public void Update(float dt)
        {
            Position += Direction * dt * Speed;
        }
    }

    public class GravitationField : LinkableObject
    {
        /// <summary>
        /// Axis-aligned box in world pixels that does not turn with GravRotation; it stays empty
        /// until LoadContent fills it.
        /// </summary>
        [XmlIgnoreAttribute]
        private Rectangle FieldHitbox;

        [XmlAttributeAttribute(AttributeName = "GFWidth")]
        public int Width = 3;
        [XmlAttributeAttribute(AttributeName = "GFHeight")]
        public int Height = 3;
        [XmlAttributeAttribute(AttributeName = "GFRot")]
        public int GravRotation = 0;

        [XmlIgnoreAttribute]
        private Texture2D arrowTex;
        /// <summary>
        /// LoadContent appends to this list, so each further call adds another batch of arrows.
        /// </summary>
        [XmlIgnoreAttribute]
        public List<GravityArrow> Arrows = new List<GravityArrow>();

        public GravitationField() { }
        public GravitationField(Vector2 position): base(position) { }

        public override void LoadContent(ContentManager content)
        {
            Animation2D tempAni;
            tempAni = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/gravity_field", 1, 1, 1, 1, true);
            tempAni.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, tempAni);

            arrowTex = content.Load<Texture2D>("Graphics/ingame/gravity_arrow");

            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 32, 32, 1);
            GeneralGeom = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, Width * Tile.SizeNormal, Height * Tile.SizeNormal);
            GeneralBody.IsStatic = true;
            
            //und nach 90* wieder -90, da wir mitm boden eine gravitation von 90* ausgehen und nicht von 0*
            VisualRotation = MathHelper.ToRadians(GravRotation);
            // Rotating (0,-1) by θ gives (sin θ, -cos θ), so GravRotation 90 yields (1,0) and 180
            // yields (0,1).
            GravityDir = Vector2.Transform(-Vector2.UnitY, Matrix.CreateRotationZ(VisualRotation));
            StdGravityDir = GravityDir;
            VisualRotation -= MathHelper.PiOver2;

            // Built before the arrow loop because RandomPointInRectangle reads it; the half sizes
            // are truncated to int.
            FieldHitbox = new Rectangle((int)Position.X - (int)(Width * Tile.SizeNormal * 0.5f),
                                        (int)Position.Y - (int)(Height * Tile.SizeNormal * 0.5f),
                                        Width * Tile.SizeNormal,
                                        Height * Tile.SizeNormal);

            //Arrow stuff
            int numOfArrows = (int)(Width * Height * 0.5f);

            // One arrow per two tiles, rounded down: 3x3 gives 4 and 1x1 gives none. Each starts
            // at a random point with a speed from 40 to 80.
            for (int i = 0; i < numOfArrows; i++)
            {
                Arrows.Add(new GravityArrow(RandomPointInRectangle(), GravityDir, 40 + (float)GlobalStuff.Random.NextDouble() * 40));
            }

            base.LoadContent(content);
        }

        private Vector2 RandomPointInRectangle()
        {
            return new Vector2(FieldHitbox.Location.X + (float)GlobalStuff.Random.NextDouble() * FieldHitbox.Width,
                               FieldHitbox.Location.Y + (float)GlobalStuff.Random.NextDouble() * FieldHitbox.Height);
        }

        /// <summary>
        /// Starts at the centre, steps against GravityDir by the half-diagonal, then slides a
        /// random amount along the perpendicular. Because dist is at least both half extents,
        /// clamping pins the point to the upwind border. With GravityDir (0,1), line is (-1,0), and
        /// the offset (dist - 2·dist·rn, -dist) lands on the top edge.
        /// </summary>
        private Vector2 RandomPointAtEdgeRectangle()
        {
            Vector2 rnd = Vector2.Zero;

            float halfWidth = Width * Tile.SizeNormal * 0.5f;
            float halfHeight = Height * Tile.SizeNormal * 0.5f;

            float dist = Vector2.Distance(Vector2.Zero, new Vector2(halfWidth, halfHeight));
            
            Vector2 line = Vector2.Transform(GravityDir, Matrix.CreateRotationZ(MathHelper.PiOver2));

            rnd += -GravityDir * dist;
            rnd += -line * dist;

            float rn = (float)GlobalStuff.Random.NextDouble();
            rnd += (line * rn) * dist * 2;

            if (rnd.X < -halfWidth)
                rnd.X = -halfWidth;
            else if (rnd.X > halfWidth)
                rnd.X = halfWidth;

            if (rnd.Y < -halfHeight)
                rnd.Y = -halfHeight;
            else if (rnd.Y > halfHeight)
                rnd.Y = halfHeight;

            return rnd + Position;
        }

        protected override void SharedConstruct()
        {
            RadiusOfObject = Vector2.Distance(Vector2.Zero, new Vector2(Tile.SizeNormal * Width * 0.5f, Tile.SizeNormal * Height * 0.5f));
            base.SharedConstruct();
        }
        
        /// <summary>
        /// An object takes the field's gravity only when its Position lies inside the geom. A
        /// Player is flagged on any contact, even while its centre is still outside. Returns false
        /// in every case.
        /// </summary>
        public override bool HitBoxOnCollision(FarseerGames.FarseerPhysics.Collisions.Geom thisGeom, FarseerGames.FarseerPhysics.Collisions.Geom otherGeom, FarseerGames.FarseerPhysics.Collisions.ContactList contactList)
        {
            if (otherGeom.Tag is PhysicsObject)
            {
                PhysicsObject tempPhysicsObject = (PhysicsObject)otherGeom.Tag;

                if (GeneralGeom.Collide(tempPhysicsObject.Position))
                {
                    tempPhysicsObject.GravityDir = GravityDir;
                }

                if (otherGeom.Tag is Player)
                {
                    Player tempPlayer = (Player)otherGeom.Tag;

                    tempPlayer.InGravitationField = true;
                }
            }
            return false;
        }

        public override void Update(GameTime gameTime)
        {
            for (int i = 0; i < Arrows.Count; ++i)
            {
                Arrows[i].Update(gameTime.ElapsedGameTime);

                // The test truncates positions to whole pixels. An arrow that has left is reused
                // with a new speed, so the arrow count stays fixed.
                if (!FieldHitbox.Contains(new Point((int)Arrows[i].Position.X, (int)Arrows[i].Position.Y)))
                {
                    Arrows[i].Position = RandomPointAtEdgeRectangle();

                    Arrows[i].Speed = 40 + (float)GlobalStuff.Random.NextDouble() * 40;
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            Temp.Vector3 = new Vector2(arrowTex.Width * 0.5f, arrowTex.Height * 0.5f);
            Temp.Vector1 = new Vector2(Tile.SizeNormal * Width * 0.5f, Tile.SizeNormal * Height * 0.5f) - Vector2.One * 32;

            for (int i = 0; i < Arrows.Count; ++i)
            {
                // Each arrow turns about its texture centre and sits at a depth 1e-6 above the
                // previous one, so overlapping arrows get distinct depths; base.Draw isn't called
                // here.
                GlobalStuff.SpriteBatch.Draw3(arrowTex, Arrows[i].Position, Rectangle.Empty, EvilXNALib.ColorByFloat(myColor, 0.6f), VisualRotation, Temp.Vector3, 1f, SpriteEffects.None, LayerDepth + i * 1e-6f, true);
            }
        }

        public override void DrawNotWithPhysics(GameTime gameTime, Vector2 pos, float rotation, Color col)
        {
            Scale.X = Width;
            Scale.Y = Height;
            if (AnimationHelper != null)
            {
                AnimationHelper.Draw(gameTime, pos, rotation, col, Scale, SpriteEffect, LayerDepth);
            }
        }

        public override LinkableObject GetCopy()
        {
            // Copies only the serialized settings; the copy gets its geom, hitbox and arrows from
            // its own LoadContent.
            return new GravitationField() { Width = Width, Height = Height, GravRotation = GravRotation, Position = Position };
        }
    }
}
