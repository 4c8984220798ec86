/*
 * A plain holder for a body's position, rotation, and linear and angular velocity.
 */
using Microsoft.Xna.Framework;

namespace GameStateManagement
{
    public class SafePosition
    {
        public Vector2 Position;
        public float Rotation;
        public Vector2 LinearVelocity;
        public float AngularVelocity;
    }
}
