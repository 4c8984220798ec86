/*
 * A collectible star that bobs and tilts inside a glowing particle aura until a player touches it.
 * The first player contact scores the star and starts the pickup sequence. The sprite is hidden,
 * the glow stops, a burst of star particles emits for half a time unit, and removal is flagged
 * only after those particles have gone. LoadContent must run first, because it creates both
 * particle effects that Update and Draw use.
 */
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using GameStateManagement.Animations;
using GameStateManagement.GameObjects.Helpers;
using Particles;
using Particles.Emitters;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Xml.Serialization;

namespace GameStateManagement.GameObjects
{
    public class Star : LinkableObject
    {
        [XmlIgnoreAttribute]
        private EmitterHelper Part_Effect_Glow;
        [XmlIgnoreAttribute]
        private EmitterHelper Part_Effect_Pickup;
        /// <summary>
        /// Set by the first player contact; it stops the same star from scoring twice and drives
        /// the pickup sequence in Update.
        /// </summary>
        [XmlIgnoreAttribute]
        public bool pickedUp = false;
        //Visual helpers
        [XmlIgnoreAttribute]
        private Vector2 tOffsetPulsate;
        /// <summary>
        /// Tilt angle that swings past about ±0.3 at 0.5 per time unit, with tiltIncreasing giving
        /// the direction; Draw advances both.
        /// </summary>
        [XmlIgnoreAttribute]
        private float tOffsetRot;
        [XmlIgnoreAttribute]
        private bool tiltIncreasing;
        /// <summary>
        /// How long the pickup burst keeps emitting after the star is collected.
        /// </summary>
        [XmlIgnoreAttribute]
        private float pickupEmitTimeLeft = 0.5f;

        public Star() { }
        public Star(Vector2 position): base(position) { }

        protected override void SharedConstruct()
        {
            LayerDepth = 0.35f;
            RadiusOfObject = 16;
            base.SharedConstruct();
        }

        public override void LoadContent(ContentManager content)
        {
            Animation2D tempAni;
            tempAni = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/star", 1, 1, 1, 1, false);
            tempAni.LoadContent(content);
            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, tempAni);

            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 32, 32, 1);
            GeneralGeom = GeomFactory.Instance.CreateCircleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, 16, 24);
            GeneralBody.IsStatic = true;

            #region Particle Effect for in level
            Part_Effect_Glow = new EmitterHelper();
            ParticleSettings set1 = new ParticleSettings();
            set1.TextureFilename = "graphics/particles/particle_glow";
            // Glow: 8 particles per emission, spread π/8 around 3π/2, with speeds from -20 to 20
            // so they can move either way along that axis, and alpha rising from 0 to 1.
            set1.Direction = ((float)Math.PI) * 3 / 2;
            set1.DirectionSpread = (float)Math.PI / 8;
            set1.Gravity = -0.1f;
            set1.Wind = 0.0f;
            set1.MinInitialSpeed = -20;
            set1.MaxInitialSpeed = 20;
            set1.MinAcceleration = -10;
            set1.MaxAcceleration = -10;
            set1.MinLifetime = 0.5f;
            set1.MaxLifetime = 1.5f;
            set1.StartScale = 0.4f; set1.EndScale = 0.5f;
            set1.StartAlpha = 0.0f; set1.EndAlpha = 1.0f;
            set1.FadeInAndOutAlpha = false;
            set1.MinNumParticles = 8; set1.MaxNumParticles = 8;
            set1.MinRotationSpeed = -MathHelper.Pi / 2;
            set1.MaxRotationSpeed = MathHelper.Pi;
            set1.SpriteBlendMode = BlendState.AlphaBlend;

            // The emission radius of 16 matches the star's geom radius and RadiusOfObject.
            ParticleSystem glow = new CircleParticleSystem(GlobalStuff.GameCore, set1 , 1);
            ((CircleParticleSystem)glow).Radius = 16.0f;

            glow.Initialize();
            glow.LoadContent(content);

            ParticleEmitter glowEmitter = new ParticleEmitter(glow, 30.0f, Position);
            Part_Effect_Glow.AddEmitter(glowEmitter);

            ParticleSettings set2 = new ParticleSettings();
            set2.TextureFilename = "graphics/particles/particle_star";
            set2.Direction = 0;
            set2.DirectionSpread = (float)Math.PI;
            set2.Gravity = 0;
            set2.Wind = 0.0f;
            // Burst: 20 particles start at speed 200 and slow by 350 per time unit. 200/350 is
            // about 0.57, which falls inside the 0.25 to 0.75 lifetime range.
            set2.MinInitialSpeed = 200;
            set2.MaxInitialSpeed = 200;
            set2.MinAcceleration = -350;
            set2.MaxAcceleration = -350;
            set2.MinLifetime = 0.25f;
            set2.MaxLifetime = 0.75f;
            set2.StartScale = 1; set2.EndScale = 1f;
            set2.StartAlpha = 1f; set2.EndAlpha = 1f;
            set2.FadeInAndOutAlpha = false;
            set2.MinNumParticles = 20; set2.MaxNumParticles = 20;
            set2.MinRotationSpeed = -MathHelper.Pi * 3;
            set2.MaxRotationSpeed = MathHelper.Pi * 3;
            set2.SpriteBlendMode = BlendState.AlphaBlend;
            // now some colors to pick from
            set2.colors.Add(Color.White);
            set2.colors.Add(Color.Yellow);

            ParticleSystem pointPartSys = new PointParticleSystem(GlobalStuff.GameCore, set2, 1);
            ParticleEmitter pickupEmitter = new ParticleEmitter(pointPartSys, 40.0f, Vector2.Zero);
            pointPartSys.Initialize();
            pointPartSys.LoadContent(content);

            // The burst emitter is created at the origin; its helper starts at the star and is
            // moved to Position on each Update after pickup.
            Part_Effect_Pickup = new EmitterHelper(Position);
            Part_Effect_Pickup.AddEmitter(pickupEmitter);
            #endregion
            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.All, this);
            base.LoadContent(content);
        }

        public override void Update(GameTime gameTime)
        {
            if (pickedUp)
            {
                Part_Effect_Glow.Trigger = false;
                pickupEmitTimeLeft -= gameTime.ElapsedGameTime;
                Part_Effect_Pickup.Update(gameTime, Position);
                // Once the 0.5 runs out, the burst stops triggering, but removal still waits for
                // IsClean.
                if (pickupEmitTimeLeft < 0)
                {
                    Part_Effect_Pickup.Trigger = false;
                    if (Part_Effect_Pickup.IsClean()) //die partikel msesn noch weg gehen waren emitter leer :D
                    {
                        RemoveMe = true;
                    }
                }
            }
            // The glow follows the bobbing sprite using the offset set in the previous Draw. It
            // keeps updating after pickup so that its remaining particles can finish.
            Part_Effect_Glow.Update(gameTime, Position + tOffsetPulsate);
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // The particle effects are drawn just above and just below the star's depth, and they
            // are still drawn after pickup, when the sprite is skipped.
            Part_Effect_Glow.Draw(gameTime, GlobalStuff.SpriteBatch, LayerDepth + 0.001f);
            Part_Effect_Pickup.Draw(gameTime, GlobalStuff.SpriteBatch, LayerDepth - 0.001f);
          
            double time = gameTime.TotalGameTime;
            float waveform = (float)Math.Sin(time * 3.0f) + 1;
            tOffsetPulsate = Vector2.UnitY * waveform * 3;
            
            if (tiltIncreasing)
            {
                tOffsetRot += gameTime.ElapsedGameTime * 0.5f;
                if (tOffsetRot > 0.3f)
                    tiltIncreasing = false;
            }
            else
            {
                tOffsetRot -= gameTime.ElapsedGameTime * 0.5f;
                // The limit check comes after the step, so the tilt can overshoot ±0.3 by one
                // frame's change.
                if (tOffsetRot < -0.3f)
                    tiltIncreasing = true;
            }

            VisualRotation = tOffsetRot;
            DrawOffset = tOffsetPulsate;

            if(!pickedUp)
                base.Draw(gameTime);
        }

        public override LinkableObject GetCopy()
        {
            return new Star() { Position = Position };
        }

        public override bool HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            if (otherGeom.Tag is Player && !pickedUp)
            {
                pickedUp = true;
                Player tempPlayer = (Player)otherGeom.Tag;
                tempPlayer.StarsPickedUp++;
                tempPlayer.StarsCollectedThisShot++;
                // The score uses the running count after the increment: the first star pays 1000,
                // the second 2000 and the third 3000.
                tempPlayer.RecieveBonus(new BonusScore(BonusScore.TypeOfBonus.StarCollected, 1000 * tempPlayer.StarsPickedUp),
                    Position);

                GlobalStuff.Audio.PlaySoundEffect("PickupStar");

                return false;
            }

            // Contacts from anything other than a player, and repeat contacts after pickup, do
            // nothing; every path returns false.
            return false;
        }
    }
}
