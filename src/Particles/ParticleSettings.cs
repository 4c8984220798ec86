using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Particles
{
    /// <summary>
    /// Everything a ParticleSystem needs to know about its particles. A system copies the values
    /// when it is made, so one settings object can be changed and reused for the next system.
    /// Angles are radians measured from +X toward +Y (down the screen); speeds are pixels per
    /// second; Gravity and Wind are fractions of the world's gravity, pulling along +Y and +X.
    /// </summary>
    public class ParticleSettings
    {
        /// <summary>
        /// Content path of the one texture every particle of the system is drawn with.
        /// </summary>
        public string TextureFilename;

        /// <summary>
        /// Main heading of new particles; each one leaves within plus or minus DirectionSpread.
        /// </summary>
        public float Direction;
        public float DirectionSpread;

        public float Gravity;
        public float Wind;

        public float MinInitialSpeed;
        public float MaxInitialSpeed;

        /// <summary>
        /// Acceleration along each particle's own heading; negative values slow it down and can
        /// turn it back.
        /// </summary>
        public float MinAcceleration;
        public float MaxAcceleration;

        /// <summary>
        /// Seconds a particle lives.
        /// </summary>
        public float MinLifetime;
        public float MaxLifetime;

        /// <summary>
        /// Scale and alpha run from the start to the end value over a particle's life.
        /// </summary>
        public float StartScale;
        public float EndScale;
        public float StartAlpha;
        public float EndAlpha;

        /// <summary>
        /// When set, alpha ignores StartAlpha and EndAlpha and instead rises from 0 to full at
        /// half the life and falls back to 0.
        /// </summary>
        public bool FadeInAndOutAlpha;

        /// <summary>
        /// Particles added per emission (both ends included). MaxNumParticles times the system's
        /// effect count is also the size of its particle pool.
        /// </summary>
        public int MinNumParticles;
        public int MaxNumParticles;

        /// <summary>
        /// Spin in radians per second.
        /// </summary>
        public float MinRotationSpeed;
        public float MaxRotationSpeed;

        /// <summary>
        /// Particles are drawn into the caller's batch, so they blend the way that batch was begun
        /// (every caller asks for AlphaBlend, as its batches are).
        /// </summary>
        public BlendState SpriteBlendMode;

        /// <summary>
        /// Tints a new particle picks from at random; left empty, particles keep the texture's own
        /// colours (white).
        /// </summary>
        public List<Color> colors = new List<Color>();
    }
}
