/*
 * Small replacement of the physics library's Geom (2.x API), handing the work to an
 * Aether.Physics2D fixture on its body's Aether body. The geom's outline lies in its body's frame:
 * centred on the geom's own centre, turned by its rotation offset and moved by its offset.
 * OnCollision and OnSeparation are plain delegate fields (the game sets them with = as well as
 * +=); the simulator calls them.
 */
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using AetherFixture = nkast.Aether.Physics2D.Dynamics.Fixture;
using AetherShape = nkast.Aether.Physics2D.Collision.Shapes.Shape;
using AetherTransform = nkast.Aether.Physics2D.Common.Transform;
using AetherVector2 = nkast.Aether.Physics2D.Common.Vector2;

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>
    /// The collision shape of a body.
    /// </summary>
    public class Geom
    {
        /// <summary>
        /// Called in every step the geom touches another geom. Returning false (from this geom's
        /// handler or the other's) lets the two pass through each other in that step.
        /// </summary>
        public CollisionEventHandler OnCollision;

        /// <summary>
        /// Called in the first step a geom that touched this one no longer does.
        /// </summary>
        public SeparationEventHandler OnSeparation;

        internal readonly AetherFixture Fixture;

        private Vector2 offset; //in the body's frame

        internal Geom(Body body, AetherShape shape, Vector2 offset)
        {
            Body = body;
            this.offset = offset;
            Fixture = new AetherFixture(shape);
            Fixture.Tag = this;
        }

        public Body Body { get; private set; }

        public object Tag { get; set; }

        /// <summary>
        /// Aether mixes the two geoms' values of a pair as the square root of their product.
        /// </summary>
        public float FrictionCoefficient
        {
            get { return Fixture.Friction; }
            set { Fixture.Friction = value; }
        }

        /// <summary>
        /// Aether uses the larger of the two geoms' values of a pair.
        /// </summary>
        public float RestitutionCoefficient
        {
            get { return Fixture.Restitution; }
            set { Fixture.Restitution = value; }
        }

        /// <summary>
        /// The geom's centre in the world.
        /// </summary>
        public Vector2 Position
        {
            get { return PhysicsSimulator.ToPixels(Body.AetherBody.GetWorldPoint(PhysicsSimulator.ToMetres(offset))); }
        }

        /// <summary>
        /// True when the world point lies inside the geom.
        /// </summary>
        public bool Collide(Vector2 point)
        {
            AetherTransform transform;
            Body.AetherBody.GetTransform(out transform);
            AetherVector2 worldPoint = PhysicsSimulator.ToMetres(point);
            return Fixture.Shape.TestPoint(ref transform, ref worldPoint);
        }
    }
}
