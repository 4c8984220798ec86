/*
 * Makes a breakable static wall block that only a fast-moving Rock-form player can smash.
 * HitBoxOnCollision detects the hit, knocks the player back, pays a BlockBreaker bonus and calls
 * Break. Break sets IsBreaking and plays the crack animation, which has been stopped since
 * LoadContent. From then on Update keeps the three debris emitters triggered until the animation
 * finishes. It then stops them, hides the sprite, and flags the block for removal once the emitter
 * helper reports clean. The block reports itself solid while intact and not solid once breaking.
 */
using System;
using FarseerGames.FarseerPhysics;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Factories;
using GameStateManagement.Animations;
using GameStateManagement.GameObjects.Helpers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Particles;
using Particles.Emitters;
using System.Xml.Serialization;


namespace GameStateManagement.GameObjects.LevelObjects
{
    public class BreakBlock : LinkableObject
    {
        /// <summary>
        /// Set only by Break. Update and HitBoxOnCollision both branch on it, and once it is set
        /// the collision handler returns false.
        /// </summary>
        [XmlIgnore]
        public bool IsBreaking;
        [XmlIgnore]
        private EmitterHelper Part_Effect_Debris;

        public BreakBlock() { }
        public BreakBlock(Vector2 position) : base(position) { }

        public override void LoadContent(ContentManager content)
        {
            Animation2D anim = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/wallcrack", 60, 10, 5, 2, true);
            anim.LoadContent(content);

            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, anim);
            // Stays stopped until Break plays it. Its IsFinished state is what ends the debris
            // phase in Update.
            AnimationHelper.CurrentAnimation.Stop();

            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 32, 32, 1);
            // Contacts come from the 64-unit square geom, not the 32-unit square body it is
            // attached to.
            GeneralGeom = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody, 64, 64, -1);
            GeneralBody.IsStatic = true;
            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.All, this);

            // Builds three debris systems, two with 5 particles per burst and one with 10. Each
            // spreads particles over a 50 by 50 rectangle and differs in texture, speed, gravity
            // and spin. All three are merged into Part_Effect_Debris.
            ParticleSettings settinga = new ParticleSettings();
            settinga.TextureFilename = "graphics/particles/particle_crack2";
            settinga.Direction = (float)Math.PI * 1.5f;
            settinga.DirectionSpread = (float)Math.PI / 4;
            settinga.Gravity = 0.8f;
            settinga.Wind = 0;
            settinga.MinInitialSpeed = 60;
            settinga.MaxInitialSpeed = 100;
            settinga.MinAcceleration = 60;
            settinga.MaxAcceleration = 100;
            settinga.MinLifetime = 0.5f;
            settinga.MaxLifetime = 1.5f;
            settinga.StartScale = 1.0f;
            settinga.EndScale =  1f;
            settinga.StartAlpha = 1f;
            settinga.EndAlpha = 1f;
            settinga.FadeInAndOutAlpha = false;
            settinga.MinNumParticles = 5;
            settinga.MaxNumParticles = 5;
            settinga.MinRotationSpeed = (float)-(Math.PI * 2);
            settinga.MaxRotationSpeed = (float)Math.PI * 2;
            settinga.SpriteBlendMode = BlendState.AlphaBlend;
            ParticleSystem systemA = new RectangleParticleSystem(GlobalStuff.GameCore, settinga, 1);
            (systemA as RectangleParticleSystem).Width = 50;
            (systemA as RectangleParticleSystem).Height = 50;
            systemA.Initialize();
            systemA.LoadContent(content);
            ParticleEmitter emitterA = new ParticleEmitter(systemA, 15, Vector2.Zero);


            ParticleSettings settingb = new ParticleSettings();
            settingb.TextureFilename = "graphics/particles/particle_crack3";
            settingb.Direction = (float)Math.PI * 1.5f; 
            settingb.DirectionSpread = (float)Math.PI/4;
            settingb.Gravity = 0.8f;
            settingb.Wind = 0;
            settingb.MinInitialSpeed = 30;
            settingb.MaxInitialSpeed = 60;
            settingb.MinAcceleration = 20;
            settingb.MaxAcceleration = 40;
            settingb.MinLifetime = 0.5f;
            settingb.MaxLifetime = 1.5f;
            settingb.StartScale = 1.0f;
            settingb.EndScale =  1f;
            settingb.StartAlpha = 1f;
            settingb.EndAlpha = 1f;
            settingb.FadeInAndOutAlpha = false;
            settingb.MinNumParticles = 5;
            settingb.MaxNumParticles = 5;
            settingb.MinRotationSpeed = (float)-(Math.PI * 2);
            settingb.MaxRotationSpeed = (float)Math.PI * 2;
            settingb.SpriteBlendMode = BlendState.AlphaBlend;
            ParticleSystem systemB = new RectangleParticleSystem(GlobalStuff.GameCore, settingb, 1);
            (systemB as RectangleParticleSystem).Width = 50;
            (systemB as RectangleParticleSystem).Height = 50;
            systemB.Initialize();
            systemB.LoadContent(content);
            ParticleEmitter emitterB = new ParticleEmitter(systemB, 15, Vector2.Zero);

            ParticleSettings settingc = new ParticleSettings();
            settingc.TextureFilename = "graphics/particles/particle_crack1";
            settingc.Direction = (float)Math.PI * 1.5f;
            settingc.DirectionSpread = (float)Math.PI / 4;
            settingc.Gravity = 0.6f;
            settingc.Wind = 0;
            settingc.MinInitialSpeed = 60;
            settingc.MaxInitialSpeed = 100;
            settingc.MinAcceleration = 60;
            settingc.MaxAcceleration = 100;
            settingc.MinLifetime = 0.5f;
            settingc.MaxLifetime = 1.5f;
            settingc.StartScale = 1.0f;
            settingc.EndScale =  1f;
            settingc.StartAlpha = 1f;
            settingc.EndAlpha = 1f;
            settingc.FadeInAndOutAlpha = false;
            settingc.MinNumParticles = 10;
            settingc.MaxNumParticles = 10;
            settingc.MinRotationSpeed = (float)-Math.PI / 2;
            settingc.MaxRotationSpeed = (float)Math.PI;
            settingc.SpriteBlendMode = BlendState.AlphaBlend;
            ParticleSystem systemC = new RectangleParticleSystem(GlobalStuff.GameCore, settingc, 1);
            (systemC as RectangleParticleSystem).Width = 50;
            (systemC as RectangleParticleSystem).Height = 50;
            systemC.Initialize();
            systemC.LoadContent(content);
            ParticleEmitter emitterC = new ParticleEmitter(systemC, 30, Vector2.Zero);
            // The helper starts untriggered, so no debris spawns until the block is breaking.
            Part_Effect_Debris = new EmitterHelper();
            Part_Effect_Debris.AddEmitter(emitterA);
            Part_Effect_Debris.AddEmitter(emitterB);
            Part_Effect_Debris.AddEmitter(emitterC);
            Part_Effect_Debris.Trigger = false;

            base.LoadContent(content);
        }

        protected override void SharedConstruct()
        {
            LayerDepth = 0.365f;
            RadiusOfObject = 40.0f;
            base.SharedConstruct();
        }

        public override void Update(GameTime gameTime)
        {
            // Emitters are updated every frame, not only while breaking, so particles already in
            // flight keep moving after Trigger is turned off.
            Part_Effect_Debris.Update(gameTime, Position);
            if (IsBreaking)
            {
                // Debris spawns for as long as the crack animation runs. When it ends, spawning
                // stops and the sprite is hidden, but RemoveMe waits for IsClean so live debris is
                // not cut off along with the object.
                if (AnimationHelper.CurrentAnimation.IsFinished)
                {
                    Part_Effect_Debris.Trigger = false;
                    DrawAnimation = false;
                    if (Part_Effect_Debris.IsClean())
                    {
                        RemoveMe = true;
                    }
                }
                else
                {
                    Part_Effect_Debris.Trigger = true;
                }
            }
            base.Update(gameTime);
        }

        public override void Draw(GameTime gameTime)
        {
            // Debris is drawn just above the block's own layer.
            Part_Effect_Debris.Draw(gameTime, GlobalStuff.SpriteBatch, LayerDepth + 0.001f); 
            base.Draw(gameTime);
        }

        public override LinkableObject GetCopy()
        {
            // Only Position is copied, so the copy starts unbroken.
            return new BreakBlock()
            {
                Position = Position,
            };
        }

        public override bool HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
            if (otherGeom.Tag is Player)
            {
                Player player = ((Player)otherGeom.Tag);
                if (player.CurrentForm == PlayerForm.Rock)
                {
                    // The IsBreaking check stops a second hit from paying the bonus again and
                    // restarting Break while the block crumbles.
                    if (!IsBreaking)
                    {
                        // The speed threshold is 200. The player is pushed back along its reversed
                        // velocity with an impulse of half its speed. Example: velocity (300, 0)
                        // gives dir (-1, 0), iforce 150 and an impulse of (-150, 0).
                        if (player.GeneralBody.LinearVelocity.Length() > 200.0f)
                        {
                            Vector2 dir = -player.GeneralBody.LinearVelocity;
                            float iforce = dir.Length();
                            if (dir != Vector2.Zero)
                            {
                                dir.Normalize();
                            }
                            iforce *= 0.5f;
                            player.GeneralBody.ApplyImpulse(dir * iforce);
                            player.RecieveBonus(new BonusScore(BonusScore.TypeOfBonus.BlockBreaker, 150), player.Position - (Vector2.UnitY * 40));
                            
                            Break();
                        }
                    }
                }
            }

            // Reports false while breaking and true while intact, so the crumbling block stops
            // counting as solid as soon as Break runs.
            if (IsBreaking)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Public, so other code can break the block without a collision. It does not check
        /// IsBreaking itself.
        /// </summary>
        public void Break()
        {
            IsBreaking = true;
            AnimationHelper.CurrentAnimation.Play();
            GlobalStuff.Audio.PlaySoundEffect("BreakBlock");
        }
    }
}
