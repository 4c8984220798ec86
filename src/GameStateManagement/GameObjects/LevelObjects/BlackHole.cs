/*
 * Makes a static hazard that drags nearby physics objects toward its center, shrinks them as they
 * close in, and destroys them at the core, while also rewarding the player for skimming past.
 * Update spins the visuals, replays a 3D hum each time sfxTimer finishes, and tracks whether a
 * moving player has dipped inside 120 units and come back out. HitBoxOnCollision runs for objects
 * touching the 250-unit square geom and hands each to AffectAndCheckKill, which applies the pull
 * and returns the shrink factor. playerClose is the only bonus state carried between frames.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using GameStateManagement.GameObjects.Helpers;
using FarseerGames.FarseerPhysics.Factories;
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using Particles.Emitters;
using Particles;
using GameStateManagement.Animations;
using System.Xml.Serialization;
using Microsoft.Xna.Framework.Content;

namespace GameStateManagement.GameObjects.LevelObjects
{
    public class BlackHole : LinkableObject
    {
        [XmlIgnore]
        private Texture2D m_texOuter;

        [XmlIgnore]
        private float outerRotation;

        [XmlIgnore]
        private ParticleEmitter trailEm;

        /// <summary>
        /// Restarted in Update each time it finishes, so the hum is re-issued on a 0.1 interval of
        /// game time.
        /// </summary>
        [XmlIgnore]
        private Timer sfxTimer = new Timer(0.1f, false);

        /// <summary>
        /// Becomes true once a moving, eligible player is within 120 units. The bonus is paid when
        /// that player is next seen moving outside that distance.
        /// </summary>
        [XmlIgnore]
        private bool playerClose;

        public BlackHole() { }
        public BlackHole(Vector2 position) : base(position) { }

        public override LinkableObject GetCopy()
        {
            BlackHole copy = new BlackHole();
            copy.Position = Position;
            return copy;
        }

        protected override void SharedConstruct()
        {
            RadiusOfObject = 250;
            LayerDepth = 0.25f;
            base.SharedConstruct();
        }

        public override void LoadContent(ContentManager content)
        {
            Animation2D anim = new Animation2D(GlobalStuff.GameCore, "Idle", 0, "Graphics/ingame/blackhole", 1, 1, 1, 1, true);
            anim.LoadContent(content);
            m_texOuter = content.Load<Texture2D>("Graphics/ingame/blackhole_outer");

            AnimationHelper = new Animation2DHelper(GlobalStuff.GameCore, anim);
            AnimationHelper.CurrentAnimation.Stop();

            GeneralBody = BodyFactory.Instance.CreateRectangleBody(GlobalStuff.PhysicsSimulator, 250, 250, 1);
            GeneralGeom = GeomFactory.Instance.CreateRectangleGeom(GlobalStuff.PhysicsSimulator, GeneralBody,  250, 250, -1);
            GeneralBody.IsStatic = true;
            CollisionHelper.SetCollisions(GeneralGeom, OurCollisionCategories.All, this);

            ParticleSettings settings = new ParticleSettings();
            settings.TextureFilename = "graphics/particles/particle_glow2";
            settings.Direction = -(float)Math.PI/2;
            settings.DirectionSpread = (float)Math.PI;
            settings.Gravity = 0.0f;
            settings.Wind = 0;
            settings.MinInitialSpeed = 20;
            settings.MaxInitialSpeed = 20;
            settings.MinAcceleration = 0;
            settings.MaxAcceleration = 0;
            settings.MinLifetime = 0.75f;
            settings.MaxLifetime = 1.5f;
            settings.StartScale = 1.0f;
            settings.EndScale = 0f;
            settings.StartAlpha = 1f;
            settings.EndAlpha = 1f;
            settings.FadeInAndOutAlpha = false;
            settings.MinNumParticles = 10;
            settings.MaxNumParticles = 10;
            settings.MinRotationSpeed = (float)Math.PI / 4;
            settings.MaxRotationSpeed = (float)Math.PI/4;
            settings.SpriteBlendMode = BlendState.AlphaBlend;
            settings.colors.Add(Microsoft.Xna.Framework.Graphics.Color.White);
            ParticleSystem trailSystem = new CircleParticleSystem(GlobalStuff.GameCore, settings, 1);
            (trailSystem as CircleParticleSystem).Radius = 100;
            trailEm = new ParticleEmitter(trailSystem, 200, Vector2.Zero);

            base.LoadContent(content);
        }

        public override void Draw(GameTime gameTime)
        {
            trailEm.Draw(gameTime, GlobalStuff.SpriteBatch, LayerDepth + 0.001f);

            // The outer ring is tinted mid-grey, pivots on its texture center and turns by
            // outerRotation, independently of the core animation drawn by base.Draw.
            GlobalStuff.SpriteBatch.Draw3(m_texOuter, Position, Rectangle.Empty, new Color(0.5f,0.5f,0.5f), outerRotation,
                new Vector2(m_texOuter.Width * 0.5f, m_texOuter.Height * 0.5f), 1.0f, SpriteEffect, LayerDepth + 0.001f, true);
            base.Draw(gameTime);
        }

        public override void Update(GameTime gameTime)
        {
            trailEm.Update(gameTime, Position, true);

            sfxTimer.Update(gameTime);
            if (sfxTimer.FinishedThisFrame)
            {
                sfxTimer.Restart(false);
                GlobalStuff.Audio.Play3DSoundEffect("BlackHole", GlobalStuff.LevelManager.CurrentlyActiveLevel.Camera2DWG.Position, Position, 240, 600);
            }
            float dt = gameTime.ElapsedGameTime;
            // The core turns at 0.5 per unit of dt and the ring at 1. The ring angle is wrapped
            // into -pi..pi so it never grows without bound.
            VisualRotation += dt * 0.5f;

            outerRotation += dt;
            outerRotation = MathHelper.WrapAngle(outerRotation);

            Player player = GlobalStuff.LevelManager.CurrentlyActiveLevel.Player;

            // Rock form, and players whose CanRecieveBlackHoleBonus is false, reset playerClose. A
            // player who is not moving leaves playerClose unchanged.
            if (player.CanRecieveBlackHoleBonus && player.CurrentForm != PlayerForm.Rock)
            {
                if (player.IsMoving)
                {
                    // Compares squared distances to skip a square root. 120*120 is 14400, the same
                    // 120-unit radius that AffectAndCheckKill uses as its start point.
                    if (Vector2.DistanceSquared(player.Position, Position) < (120*120))
                    {
                        playerClose = true;
                    }
                    else
                    {
                        if (playerClose)
                        {
                            playerClose = false;
                            // Paying out clears CanRecieveBlackHoleBonus and restarts the player's
                            // BlackHoleBonusReciever, so one pass yields a single 650-point
                            // Suction bonus.
                            player.CanRecieveBlackHoleBonus = false;
                            player.BlackHoleBonusReciever.Restart(false);
                            player.RecieveBonus(new BonusScore(BonusScore.TypeOfBonus.Suction, 650), player.Position - (Vector2.UnitY * 40));
                        }
                    }
                }
            }
            else
            {
                playerClose = false;
            }

            base.Update(gameTime); 
        }

        public override bool  HitBoxOnCollision(Geom thisGeom, Geom otherGeom, ContactList contactList)
        {
 	        // Only PhysicsObject tags are affected. The player is split out because it dies,
 	        // whereas other objects are flagged for removal.
 	        if (otherGeom.Tag is PhysicsObject)
            {
                float scale = 0f;
                if (otherGeom.Tag is Player)
                {
                    Player player = ((Player)otherGeom.Tag);
                    // The gravity multiplier is zeroed on every contact so gravity does not work
                    // against the pull.
                    player.GravityMulti = 0f;
                    
                    if (AffectAndCheckKill(player.GeneralGeom, out scale))
                    {
                        player.Die();
                    }
                    // Scale is written after the kill check, so a killed player ends at scale 0.
                    player.Scale = Vector2.One * scale;
                }
                else
                {
                    PhysicsObject obj = ((PhysicsObject)otherGeom.Tag);
                    obj.GravityMulti =  0f;
                    if (AffectAndCheckKill(obj.GeneralGeom, out scale))
                    {
                        obj.RemoveMe = true;
                    }
                    obj.Scale = Vector2.One * scale;
                }
            }

            // Always reports false, whereas BreakBlock and a closed Door report true.
            return false; 
        }

        /// <summary>
        /// Pulls the body toward Position with a force that rises from 0 at 120 units to 300 at 24
        /// units, and outputs a scale that falls from 1 to 0 over the same range. Inside 24 units
        /// it returns true without applying force. Example: at 72 units, (72-24)/96 gives scale
        /// 0.5, reach 0.5 and a force of 150 toward the center. At 120 units or more, scale stays 1
        /// and the force is zero.
        /// </summary>
        private bool AffectAndCheckKill(Geom geom, out float scale)
        {
            scale = 1;
            Vector2 dir = Position - geom.Body.Position;
            // A body exactly at the center keeps a zero direction, because normalizing a zero
            // vector in XNA yields NaN components.
            if (dir != Vector2.Zero)
            {
                dir.Normalize();
            }

            float reach = 0;
            float maxPull = 300;
            float dist = Vector2.Distance(geom.Body.Position, Position);
            float deadEnd = 24;
            float startpoint = 120;

            if (dist < deadEnd)
            {
                reach = 1;
                scale = 0;
                return true;
            }
            else if (dist < startpoint)
            {
                dist -= deadEnd;
                scale = (dist / (startpoint - deadEnd));
                reach = 1 - scale;
            }

            geom.Body.ApplyForce(dir * reach * maxPull);

            return false;
        }
    }
}
