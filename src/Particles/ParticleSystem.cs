using System;
using System.Collections.Generic;
using GameStateManagement;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Particles
{
    /// <summary>
    /// A fixed pool of particles sharing one texture and one set of settings. AddParticles starts
    /// a burst at a place, Update moves and ages the live particles and frees the dead ones, and
    /// Draw puts the live ones into the caller's sprite batch. Subclasses decide where inside their
    /// shape a new particle starts.
    /// </summary>
    public abstract class ParticleSystem : DrawableGameComponent
    {
        /// <summary>
        /// One particle of the pool; it is live while Age is below Lifetime.
        /// </summary>
        private class Particle
        {
            public Vector2 Position;
            public Vector2 Velocity;
            public Vector2 Acceleration;
            public float Lifetime;
            public float Age;
            public float Rotation;
            public float RotationSpeed;
            public Color Color;
        }

        /// <summary>
        /// Main heading of new particles in radians; copied from the settings and re-aimed by
        /// callers (a broken fan turns its spew along its own rotation).
        /// </summary>
        public float Direction;

        private float directionSpread;
        private float gravity;
        private float wind;
        private float minInitialSpeed;
        private float maxInitialSpeed;
        private float minAcceleration;
        private float maxAcceleration;
        private float minLifetime;
        private float maxLifetime;
        private float startScale;
        private float endScale;
        private float startAlpha;
        private float endAlpha;
        private bool fadeInAndOutAlpha;
        private int minNumParticles;
        private int maxNumParticles;
        private float minRotationSpeed;
        private float maxRotationSpeed;
        private List<Color> colors;
        private string textureFilename;

        private Texture2D texture;
        private Vector2 origin;

        private Particle[] particles;
        private Queue<Particle> freeParticles;

        /// <summary>
        /// Copies the settings and fills the pool with room for howManyEffects bursts of the
        /// largest size. The texture is loaded through the game's content manager here, so a
        /// system that is drawn without LoadContent (the black hole's trail) still has one.
        /// </summary>
        protected ParticleSystem(Game game, ParticleSettings settings, int howManyEffects)
            : base(game)
        {
            Direction = settings.Direction;
            directionSpread = settings.DirectionSpread;
            gravity = settings.Gravity;
            wind = settings.Wind;
            minInitialSpeed = settings.MinInitialSpeed;
            maxInitialSpeed = settings.MaxInitialSpeed;
            minAcceleration = settings.MinAcceleration;
            maxAcceleration = settings.MaxAcceleration;
            minLifetime = settings.MinLifetime;
            maxLifetime = settings.MaxLifetime;
            startScale = settings.StartScale;
            endScale = settings.EndScale;
            startAlpha = settings.StartAlpha;
            endAlpha = settings.EndAlpha;
            fadeInAndOutAlpha = settings.FadeInAndOutAlpha;
            minNumParticles = settings.MinNumParticles;
            maxNumParticles = settings.MaxNumParticles;
            minRotationSpeed = settings.MinRotationSpeed;
            maxRotationSpeed = settings.MaxRotationSpeed;
            colors = new List<Color>(settings.colors);
            textureFilename = settings.TextureFilename;

            particles = new Particle[howManyEffects * maxNumParticles];
            freeParticles = new Queue<Particle>(particles.Length);
            for (int i = 0; i < particles.Length; i++)
            {
                particles[i] = new Particle();
                freeParticles.Enqueue(particles[i]);
            }

            SetTexture(game.Content.Load<Texture2D>(textureFilename));
        }

        /// <summary>
        /// Loads the particle texture through the caller's content manager.
        /// </summary>
        public void LoadContent(ContentManager content)
        {
            SetTexture(content.Load<Texture2D>(textureFilename));
        }

        private void SetTexture(Texture2D tex)
        {
            texture = tex;
            // Particles spin and scale about the texture centre.
            origin = new Vector2(texture.Width * 0.5f, texture.Height * 0.5f);
        }

        /// <summary>
        /// Starts one burst at where: between MinNumParticles and MaxNumParticles particles, fewer
        /// if the pool runs out.
        /// </summary>
        public void AddParticles(Vector2 where)
        {
            int numParticles = GlobalStuff.Random.Next(minNumParticles, maxNumParticles + 1);
            for (int i = 0; i < numParticles && freeParticles.Count > 0; i++)
            {
                InitializeParticle(freeParticles.Dequeue(), where);
            }
        }

        /// <summary>
        /// Start position of a new particle for a burst at where, picked inside the system's
        /// shape.
        /// </summary>
        protected abstract Vector2 PickStartPosition(Vector2 where);

        private void InitializeParticle(Particle p, Vector2 where)
        {
            float angle = Direction + RandomBetween(-directionSpread, directionSpread);
            Vector2 heading = new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));

            p.Position = PickStartPosition(where);
            p.Velocity = heading * RandomBetween(minInitialSpeed, maxInitialSpeed);
            p.Acceleration = heading * RandomBetween(minAcceleration, maxAcceleration);
            p.Lifetime = RandomBetween(minLifetime, maxLifetime);
            p.Age = 0;
            p.Rotation = RandomBetween(0, MathHelper.Pi * 2);
            p.RotationSpeed = RandomBetween(minRotationSpeed, maxRotationSpeed);
            p.Color = colors.Count > 0 ? colors[GlobalStuff.Random.Next(colors.Count)] : Color.White;
        }

        /// <summary>
        /// Moves, turns and ages the live particles; a particle whose lifetime is used up goes
        /// back to the pool.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            float dt = gameTime.ElapsedGameTime;
            // Gravity and Wind are shares of the world's gravity (Stats.GravityY, +Y is down).
            Vector2 pull = new Vector2(wind, gravity) * Stats.GravityY;

            foreach (Particle p in particles)
            {
                if (p.Age >= p.Lifetime)
                    continue;

                p.Velocity += (p.Acceleration + pull) * dt;
                p.Position += p.Velocity * dt;
                p.Rotation += p.RotationSpeed * dt;
                p.Age += dt;

                if (p.Age >= p.Lifetime)
                    freeParticles.Enqueue(p);
            }

            base.Update(gameTime);
        }

        /// <summary>
        /// Draws the live particles into a batch the caller has begun, all at layerDepth, with
        /// scale and alpha taken at the point of each particle's life.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch batch, float layerDepth)
        {
            foreach (Particle p in particles)
            {
                if (p.Age >= p.Lifetime)
                    continue;

                float life = p.Age / p.Lifetime;
                float alpha = fadeInAndOutAlpha ? GlobalStuff.FadeInOut(life) : MathHelper.Lerp(startAlpha, endAlpha, life);
                float scale = MathHelper.Lerp(startScale, endScale, life);

                batch.Draw3(texture, p.Position, Rectangle.Empty, EvilXNALib.ColorByFloat(p.Color, alpha), p.Rotation,
                    origin, scale, SpriteEffects.None, layerDepth, true);
            }
        }

        /// <summary>
        /// True when no particle is live.
        /// </summary>
        public bool IsClean()
        {
            return freeParticles.Count == particles.Length;
        }

        protected static float RandomBetween(float min, float max)
        {
            return min + (float)GlobalStuff.Random.NextDouble() * (max - min);
        }
    }
}
