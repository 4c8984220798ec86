using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Particles
{
    /// <summary>
    /// A group of emitters that make one effect: they share one Trigger, follow one position and
    /// are updated and drawn together.
    /// </summary>
    public class EmitterHelper
    {
        public List<ParticleEmitter> Emitters = new List<ParticleEmitter>();

        /// <summary>
        /// While set, the emitters start new particles; cleared, they only move and fade the ones
        /// alive. Set from the start, so a new effect runs until told to stop.
        /// </summary>
        public bool Trigger = true;

        private Vector2 position;

        /// <summary>
        /// Whether added emitters are moved to the helper's position.
        /// </summary>
        private bool placesEmitters;

        /// <summary>
        /// Emitters added keep the position they were made with.
        /// </summary>
        public EmitterHelper()
        {
        }

        /// <summary>
        /// Emitters added are moved to position, so their first Update does not draw a trail from
        /// where they were made.
        /// </summary>
        public EmitterHelper(Vector2 position)
        {
            this.position = position;
            placesEmitters = true;
        }

        public void AddEmitter(ParticleEmitter emitter)
        {
            if (placesEmitters)
                emitter.previousPosition = position;
            Emitters.Add(emitter);
        }

        /// <summary>
        /// Moves every emitter to position, emitting on the way while triggered, and moves their
        /// live particles on.
        /// </summary>
        public void Update(GameTime gameTime, Vector2 position)
        {
            this.position = position;
            foreach (ParticleEmitter emitter in Emitters)
            {
                emitter.Update(gameTime, position, Trigger);
            }
        }

        public void Draw(GameTime gameTime, SpriteBatch batch, float layerDepth)
        {
            foreach (ParticleEmitter emitter in Emitters)
            {
                emitter.Draw(gameTime, batch, layerDepth);
            }
        }

        /// <summary>
        /// True when none of the emitters has a live particle left.
        /// </summary>
        public bool IsClean()
        {
            foreach (ParticleEmitter emitter in Emitters)
            {
                if (!emitter.particleSystem.IsClean())
                    return false;
            }
            return true;
        }
    }
}
