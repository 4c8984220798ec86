using Microsoft.Xna.Framework;

namespace Particles.Emitters
{
    /// <summary>
    /// Particle system whose particles start anywhere inside a Width by Height rectangle centred
    /// on the burst position and turned by Rotation (radians).
    /// </summary>
    public class RectangleParticleSystem : ParticleSystem
    {
        public float Width;
        public float Height;
        public float Rotation;

        public RectangleParticleSystem(Game game, ParticleSettings settings, int howManyEffects)
            : base(game, settings, howManyEffects)
        {
        }

        protected override Vector2 PickStartPosition(Vector2 where)
        {
            Vector2 offset = new Vector2(RandomBetween(-Width * 0.5f, Width * 0.5f), RandomBetween(-Height * 0.5f, Height * 0.5f));
            return where + Vector2.Transform(offset, Matrix.CreateRotationZ(Rotation));
        }
    }
}
