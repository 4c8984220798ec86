using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Particles
{
    /// <summary>
    /// Drives one ParticleSystem from a moving point: while triggered it starts particlesPerSecond
    /// bursts a second, spread evenly along the way from the previous position to the new one, so
    /// a fast-moving emitter leaves an even trail instead of clumps.
    /// </summary>
    public class ParticleEmitter
    {
        public ParticleSystem particleSystem;

        private float timeBetweenParticles;

        /// <summary>
        /// Where the emitter was after the last Update; the next bursts start from here.
        /// </summary>
        internal Vector2 previousPosition;

        /// <summary>
        /// Time carried over from earlier frames toward the next burst.
        /// </summary>
        private float timeLeftOver;

        public ParticleEmitter(ParticleSystem particleSystem, float particlesPerSecond, Vector2 initialPosition)
        {
            this.particleSystem = particleSystem;
            timeBetweenParticles = 1.0f / particlesPerSecond;
            previousPosition = initialPosition;
        }

        /// <summary>
        /// Moves the live particles on, then, if trigger is set, starts the bursts due this frame
        /// between the previous position and newPosition. The emitter ends at newPosition either
        /// way.
        /// </summary>
        public void Update(GameTime gameTime, Vector2 newPosition, bool trigger)
        {
            particleSystem.Update(gameTime);

            float elapsedTime = gameTime.ElapsedGameTime;
            if (trigger && elapsedTime > 0)
            {
                float timeToSpend = timeLeftOver + elapsedTime;
                // Starts before this frame by the carried-over time, so the spacing stays even
                // across frames.
                float currentTime = -timeLeftOver;

                while (timeToSpend > timeBetweenParticles)
                {
                    currentTime += timeBetweenParticles;
                    timeToSpend -= timeBetweenParticles;

                    // Share of the way through this frame, e.g. 0.5 starts the burst halfway
                    // between the two positions.
                    float mu = currentTime / elapsedTime;
                    particleSystem.AddParticles(previousPosition + (newPosition - previousPosition) * mu);
                }

                timeLeftOver = timeToSpend;
            }

            previousPosition = newPosition;
        }

        public void Draw(GameTime gameTime, SpriteBatch batch, float layerDepth)
        {
            particleSystem.Draw(gameTime, batch, layerDepth);
        }
    }
}
