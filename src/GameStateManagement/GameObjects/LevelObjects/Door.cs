/*
 * Makes a linkable sliding door out of two mirrored halves. Activate opens it and Deactivate
 * closes it, and each starts a 0.5-second timer that Draw uses to shrink or grow the visible part
 * of both halves. IsOpen flips at the start of either transition, so the door stops reporting
 * collisions as soon as it begins to open and reports them again the moment it begins to close.
 * While closed, a player whose center lies inside the door's geom is killed.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement.GameObjects.Helpers;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using Particles.Emitters;
using GameStateManagement.Animations;
using System.Xml.Serialization;

namespace GameStateManagement.GameObjects.LevelObjects
{
    public class Door : LinkableObject
    {
        [XmlIgnore]
        private bool IsOpen;

        [XmlIgnore]
        private Texture2D m_doorTex;

        /// <summary>
        /// Only one transition is meant to run at a time. When Open or Close interrupts the other,
        /// it reads the other timer's progress first.
        /// </summary>
        [XmlIgnore]
        private Timer TimerOpen = new Timer(0.5f, true);

        [XmlIgnore]
        private Timer TimerClose = new Timer(0.5f, true);

        public Door() { }
        public Door(Vector2 position) : base(position) { }

        public override LinkableObject GetCopy()
        {
            return new Door()
            {
                Position = Position,
                Rotation = Rotation,
            };
        }

        public override void LoadContent(Microsoft.Xna.Framework.Content.ContentManager content)
        {
            Animation2D anim = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/door_part", 1, 1, 1, 1, false);
            anim.LoadContent(content);
            m_doorTex = content.Load<Texture2D>("Graphics/ingame/door_part");

            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, anim);

            // Body and geom take the serialized Rotation, and VisualRotation is set to match so
            // the sprite lines up with the collider.
            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 192 + 4, 16, 1);
            GeneralGeom = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, 192, 16 * 2, -1);
            GeneralBody.Rotation = Rotation;
            GeneralBody.IsStatic = true;
            VisualRotation = Rotation;

            base.LoadContent(content);
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            TimerOpen.Update(gameTime);
            TimerClose.Update(gameTime);

            base.Update(gameTime);
        }

        protected override void SharedConstruct()
        {
            CanBeLinked = true;
            RadiusOfObject = 120;
            base.SharedConstruct();
        }

        public override void Draw(Microsoft.Xna.Framework.GameTime gameTime)
        {
            // Both halves draw a source rectangle of the same texture. While opening with progress
            // p, the rectangle starts at p*width and is (1-p)*width wide. For a 64-pixel texture
            // at p = 0.25, that is X 16 and width 48. Closing uses the inverse values, and a
            // settled open door draws empty rectangles.
            int doorW = m_doorTex.Width;

            Rectangle rect01 = new Rectangle(0, 0, doorW, m_doorTex.Height);
            Rectangle rect02 = new Rectangle(0, 0, doorW, m_doorTex.Height);

            if (!TimerOpen.Finished)
            {
                rect01.X = (int)(TimerOpen.Percentage * doorW);
                rect02.X = (int)(TimerOpen.Percentage * doorW);
                rect01.Width = (int)(TimerOpen.InversePercentage * doorW);
                rect02.Width = (int)(TimerOpen.InversePercentage * doorW);
            }
            else if (!TimerClose.Finished)
            {
                rect01.X = (int)(TimerClose.InversePercentage * doorW);
                rect01.Width = (int)(TimerClose.Percentage * doorW);

                rect02.X = (int)(TimerClose.InversePercentage * doorW);
                rect02.Width = (int)(TimerClose.Percentage * doorW);
            }
            else if (IsOpen)
            {
                rect01.Width = 0;
                rect01.Height = 0;

                rect02.Width = 0;
                rect02.Height = 0;
            }

            Vector2 dir = Vector2.Transform(Vector2.UnitX, Matrix.CreateRotationZ(VisualRotation));
            // The first half is offset one texture width along the door's direction and turned by
            // pi, mirroring the second half, which is anchored at Position.
            GlobalStuff.SpriteBatch.Draw3(m_doorTex, Position + (dir * doorW), rect01, myColor, VisualRotation + (float)Math.PI,
                new Vector2(0, m_doorTex.Height * 0.5f), 1.0f, SpriteEffect, LayerDepth, false);

            GlobalStuff.SpriteBatch.Draw3(m_doorTex, Position, rect02, myColor, VisualRotation,
                new Vector2(m_doorTex.Width, m_doorTex.Height * 0.5f), 1.0f, SpriteEffect, LayerDepth, false);

            

        }

        public override void Activate()
        {
            Open();
            base.Activate();
        }

        public override void Deactivate()
        {
            Close();
            base.Deactivate();
        }

        private void SetDoor(bool open)
        {
            IsOpen = open;
        }

        /// <summary>
        /// If a close is still running, its remaining fraction goes to the open timer through
        /// SetCounted, and the close timer is restarted with true before the open timer starts.
        /// </summary>
        private void Open()
        {
            if (!TimerClose.Finished)
            {
                TimerOpen.SetCounted(TimerClose.InversePercentage);
                TimerClose.Restart(true);
            }

            TimerOpen.Restart(false);
            IsOpen = true;
            GlobalStuff.Audio.Play3DSoundEffect("Door_Open", GlobalStuff.LevelManager.CurrentlyActiveLevel.Camera2DWG.Position, Position, 240, 600);
        }

        /// <summary>
        /// Mirrors Open, except that no sound is played.
        /// </summary>
        private void Close()
        {
            if (!TimerOpen.Finished)
            {
                TimerClose.SetCounted(TimerOpen.InversePercentage);
                TimerOpen.Restart(true);
            }

            TimerClose.Restart(false);
            IsOpen = false;
        }

        

        public override void CheckAttachedObject(LinkableObject obj)
        {
            base.CheckAttachedObject(obj);
        }

        public override bool HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            // Only a closed door kills, and only when the player's position is inside the geom
            // rather than merely touching it.
            if (!IsOpen && otherGeom.Tag is Player)
            {
                Player player = ((Player)otherGeom.Tag);
                if (GeneralGeom.Collide(player.Position))
                {
                    player.Die();
                }
            }

            // Reports a collision only while IsOpen is false.
            return !IsOpen; 
        }
    }
}
