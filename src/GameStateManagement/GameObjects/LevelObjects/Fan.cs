/*
 * Makes a wall-mounted fan that blows the player along its facing direction and can be smashed by
 * a Rock-form player. LoadContent attaches a second geom, BlowGeometry, that reaches ReachDistance
 * in front of the fan on the same static body, and tiles wind animations along that reach.
 * Contacts with BlowGeometry go to BlowOnCollision, which applies one impulse guarded by the
 * player's AlreadyBlown flag. Contacts with the body geom go to HitBoxOnCollision, which breaks
 * the fan when the contact normal lines up with its facing. Once IsBroken is set, the fan stops
 * pushing, stops its wind and shows the broken animation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement.GameObjects.Helpers;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using Particles;
using Particles.Emitters;
using GameStateManagement.Animations;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Content;

namespace GameStateManagement.GameObjects.LevelObjects
{
    public class Fan : LinkableObject
    {
        [XmlIgnore]
        public bool IsBroken;

        [XmlIgnore]
        private Geom BlowGeometry;

        /// <summary>
        /// Serialized as the FanReachDist attribute. It sets both the blow area's length and how
        /// many wind sprites fit along it.
        /// </summary>
        [XmlAttribute(AttributeName="FanReachDist")]
        public int ReachDistance = 320;

        /// <summary>
        /// The impulse for a Default-form player; Balloon and EightBall forms get 1.5 times this.
        /// It is not serialized, but GetCopy carries it over.
        /// </summary>
        [XmlIgnore]
        public int Power = 30;

        [XmlIgnore]
        private List<Animation2D> windanimations = new List<Animation2D>();

        [XmlIgnore]
        private int animSpeed = 20;

        [XmlIgnore]
        private int prevAnimFrame;

        public Fan() { }
        public Fan(Vector2 position) : base(position) { }

        public override LinkableObject GetCopy()
        {
            return new Fan()
            {
                Position = Position,
                IntInList = IntInList,
                Rotation = Rotation,
                Power = Power,
                ReachDistance = ReachDistance,
            };
        }

        protected override void SharedConstruct()
        {
            LayerDepth = 0.365f;
            RadiusOfObject = 40.0f;
            base.SharedConstruct();
        }

        public override void LoadContent(ContentManager content)
        {
            Animation2D anim = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/fan", animSpeed, 6, 1, 6, false);
            anim.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, anim);
            anim = new Animation2D(GlobalStuff.GameCore, "Broken", 1, "Graphics/ingame/fan_broken", 1, 1, 1, 1, false);
            anim.LoadContent(content);
            AnimationHelper.AddAnimation(anim);

            Vector2 dir = Vector2.Transform(Vector2.UnitX, Matrix.CreateRotationZ(Rotation));

            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 32, 32, 1);
            GeneralGeom = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, 36, 128, -1);
            GeneralBody.IsStatic = true;

            // The blow area is ReachDistance long and 128 wide. It is offset half its length along
            // the body's local X, so it starts at the fan and extends forward.
            BlowGeometry = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, ReachDistance, 128, (Vector2.UnitX * ReachDistance) * 0.5f, 0);
            BlowGeometry.OnCollision = BlowOnCollision;

            // Wind sprites are laid from the far end of the reach back toward the fan, each
            // centered half a frame inside the remaining distance, until less than 114 remains.
            // With a 100-pixel frame and a reach of 320, the centers fall at 270, 170 and 70, and
            // the loop stops at 20. wind1 can only be picked while 128 or more remain.
            float dist = ReachDistance;
            while (dist >= 64 + 50)
            {
                int i = GlobalStuff.Random.Next(1, 3);
                Animation2D windy;
                if (i == 1 && dist >= 128)
                {
                    windy = new Animation2D(GlobalStuff.GameCore, "wind", 1, "Graphics/ingame/wind1", animSpeed, 12, 2, 6, false);
                }
                else
                {
                    windy = new Animation2D(GlobalStuff.GameCore, "wind", 1, "Graphics/ingame/wind2", animSpeed, 10, 2, 5, false);
                }
                // A random start frame keeps neighbouring wind sprites out of step.
                int rand = GlobalStuff.Random.Next(windy.TotalFrames);
                windy.CurrentFrame = rand;
                windy.Rotation = Rotation;
                windy.LoadContent(content);
                windy.LayerDepth = 0.52f;
                windy.Position = Position + (dir * (dist - (windy.FrameWidth / 2)));

                windanimations.Add(windy);

                dist -= windy.FrameWidth;
            }

            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.All, this);

            base.LoadContent(content);
        }

        public override void RemovePhysics()
        {
            // BlowGeometry is the extra geom created in LoadContent, so it is removed here before
            // the base removal.
            if (BlowGeometry != null)
            {
                GlobalStuff.PhysicsSimulator.Remove(BlowGeometry);
            }

            base.RemovePhysics();
        }
 
        public override void Update(GameTime gameTime)
        {
            if (!IsBroken)
            {
                // Fan_Wave plays when the blade animation enters frame 0 or frame 3. Comparing
                // with prevAnimFrame stops it repeating while a frame is held. Because
                // prevAnimFrame starts at 0, the very first frame 0 is silent.
                if (AnimationHelper.CurrentAnimation.CurrentFrame == 0 || AnimationHelper.CurrentAnimation.CurrentFrame == 3)
                {
                    if (prevAnimFrame != AnimationHelper.CurrentAnimation.CurrentFrame)
                    {
                        GlobalStuff.Audio.Play3DSoundEffect("Fan_Wave", GlobalStuff.LevelManager.CurrentlyActiveLevel.Camera2DWG.Position, Position, 240, 600);
                    }
                }
                prevAnimFrame = AnimationHelper.CurrentAnimation.CurrentFrame;
                foreach (Animation2D wanim in windanimations)
                {
                    wanim.Update(gameTime);
                }
            }

            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            if (!IsBroken)
            {
                foreach (Animation2D wanim in windanimations)
                {

                    // Rotation is re-applied on every draw so the wind sprites follow changes to
                    // the fan's angle.
                    wanim.Rotation = Rotation;
                    wanim.Draw(gameTime);
                }
            }

            base.Draw(gameTime);
        }

        private bool BlowOnCollision(Geom thisGeom, Geom thatGeom, ContactList cList)
        {
            // A broken fan never pushes. Returning false, as at the end, tells Farseer to apply no
            // collision response for the blow area.
            if (IsBroken)
            {
                return false;
            }

            if (thatGeom.Tag is Player)
            {
                Vector2 dir = Vector2.Transform(Vector2.UnitX, Matrix.CreateRotationZ(Rotation));
                Player player = ((Player)thatGeom.Tag);
                //----These are players
                if (!player.AlreadyBlown)
                {
                    // InFan and AlreadyBlown are set for any form, but only Default, Balloon and
                    // EightBall receive an impulse. While AlreadyBlown stays set, later contacts
                    // skip the impulse.
                    player.InFan = true;
                    if (player.CurrentForm == PlayerForm.Default)
                    {
                        player.GeneralBody.ApplyImpulse(dir * Power); 
                    }
                    else if (player.CurrentForm == PlayerForm.Balloon || player.CurrentForm == PlayerForm.EightBall)
                    {
                        player.GeneralBody.ApplyImpulse(dir * (Power * 1.5f));
                    }
                    player.AlreadyBlown = true;
                }
            }
            return false;
        }

        public override bool HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            if (otherGeom.Tag is Player)
            {
                Vector2 dir = Vector2.Transform(Vector2.UnitX, Matrix.CreateRotationZ(Rotation));
                Player player = ((Player)otherGeom.Tag);
                if (player.CurrentForm == PlayerForm.Rock)
                {
                    // Breaks only when the averaged contact normal has a dot product above 0.5
                    // with the facing direction, which for unit vectors means within 60 degrees.
                    Vector2 norm = AverageNormal(contactList);
                    float dot = Vector2.Dot(dir, norm);
                    
                    if (dot > 0.5f)
                    {
                        // The bonus is guarded separately so that hitting an already broken fan
                        // pays nothing; Break does nothing in that case.
                        if (!IsBroken)
                        {
                            player.RecieveBonus(new BonusScore(BonusScore.TypeOfBonus.FanHater, 200), player.Position - (Vector2.UnitY * 40));
                        }
                        Break();
                    }
                }
            }
            return base.HitBoxOnCollision(thisGeom, otherGeom, contactList);
        }

        private void Break()
        {
            if (!IsBroken)
            {
                GlobalStuff.Audio.Play3DSoundEffect("Fan_Break", GlobalStuff.LevelManager.CurrentlyActiveLevel.Camera2DWG.Position, Position, 240, 600);

                // The shared Fan particle spew is aimed along the fan's Rotation before being
                // added at its position.
                Particles.EmitterHelper spewHelper = GlobalStuff.LevelManager.CurrentlyActiveLevel.GetParticleSpew("Fan");
                foreach (ParticleEmitter item in spewHelper.Emitters)
                {
                    item.particleSystem.Direction = Rotation;
                    (item.particleSystem as RectangleParticleSystem).Rotation = Rotation;
                }
                GlobalStuff.LevelManager.CurrentlyActiveLevel.AddParticleSpew(spewHelper, Position, 0.5f, LayerDepth+0.001f);


                IsBroken = true;
                AnimationHelper.PlayAnimation(1);
            }
        }

        /// <summary>
        /// Puts the fan straight into its broken state with no sound, particles or bonus.
        /// </summary>
        public void BreakNoSound()
        {
            if (!IsBroken)
            {
                IsBroken = true;
                AnimationHelper.PlayAnimation(1);
            }
        }


    }
}
