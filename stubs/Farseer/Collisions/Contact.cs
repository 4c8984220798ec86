/*
 * Small replacement of the physics library's Contact (2.x API), filled from an Aether.Physics2D
 * contact manifold by the simulator. A value type, so a copy can be changed on its own.
 */
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>
    /// One point where two geoms touch.
    /// </summary>
    public struct Contact
    {
        /// <summary>
        /// World position in pixels.
        /// </summary>
        public Vector2 Position;

        /// <summary>
        /// Unit normal pointing from the other geom into the moving one (see
        /// PhysicsSimulator.ReportCollision).
        /// </summary>
        public Vector2 Normal;
    }
}
