using Microsoft.Xna.Framework;

namespace Particles.Emitters
{
    /// <summary>
    /// Particle system whose particles all start at the burst position.
    /// </summary>
    public class PointParticleSystem : ParticleSystem
    {
        public PointParticleSystem(Game game, ParticleSettings settings, int howManyEffects)
            : base(game, settings, howManyEffects)
        {
        }

        protected override Vector2 PickStartPosition(Vector2 where)
        {
            return where;
        }
    }
}
