using System;
using GameStateManagement;
using Microsoft.Xna.Framework;

namespace Particles.Emitters
{
    /// <summary>
    /// Particle system whose particles start anywhere inside a circle of Radius around the burst
    /// position, evenly over its area.
    /// </summary>
    public class CircleParticleSystem : ParticleSystem
    {
        public float Radius;

        public CircleParticleSystem(Game game, ParticleSettings settings, int howManyEffects)
            : base(game, settings, howManyEffects)
        {
        }

        protected override Vector2 PickStartPosition(Vector2 where)
        {
            float angle = RandomBetween(0, MathHelper.Pi * 2);
            // The square root keeps the spread even over the area instead of crowding the centre.
            float distance = Radius * (float)Math.Sqrt(GlobalStuff.Random.NextDouble());
            return where + new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle)) * distance;
        }
    }
}
