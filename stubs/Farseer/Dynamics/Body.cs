/*
 * Small replacement of the physics library's Body (2.x API), handing the work to an
 * Aether.Physics2D body. Values are in pixels (the simulator converts them to Aether's metres).
 * LinearVelocity is a field, as the game sets its X or Y in place: the simulator hands it to
 * Aether before each step and reads it back after. Forces and impulses gather here until the next
 * step; a force lasts that one step.
 */
using Microsoft.Xna.Framework;
using AetherBody = nkast.Aether.Physics2D.Dynamics.Body;
using AetherBodyType = nkast.Aether.Physics2D.Dynamics.BodyType;

namespace FarseerGames.FarseerPhysics.Dynamics
{
    /// <summary>
    /// A rigid body with the mass and moment of inertia its factory gave it; geoms give it shape.
    /// </summary>
    public class Body
    {
        /// <summary>
        /// Pixels per second.
        /// </summary>
        public Vector2 LinearVelocity;

        internal readonly AetherBody AetherBody;

        private bool isStatic;
        private float mass;
        private float momentOfInertia; //in pixels squared
        private Vector2 force;
        private Vector2 impulse;

        internal Body(float mass, float momentOfInertia)
        {
            this.mass = mass;
            this.momentOfInertia = momentOfInertia;
            AetherBody = new AetherBody();
            AetherBody.BodyType = AetherBodyType.Dynamic;
            // A body at rest keeps reporting its contacts every step (a ball lying in the goal),
            // so Aether may not put it to sleep.
            AetherBody.SleepingAllowed = false;
            ResetMass();
        }

        public Vector2 Position
        {
            get { return PhysicsSimulator.ToPixels(AetherBody.Position); }
            set { AetherBody.Position = PhysicsSimulator.ToMetres(value); }
        }

        /// <summary>
        /// Radians.
        /// </summary>
        public float Rotation
        {
            get { return AetherBody.Rotation; }
            set { AetherBody.Rotation = value; }
        }

        /// <summary>
        /// Radians per second.
        /// </summary>
        public float AngularVelocity
        {
            get { return AetherBody.AngularVelocity; }
            set { AetherBody.AngularVelocity = value; }
        }

        /// <summary>
        /// A static body never moves; other bodies collide with it.
        /// </summary>
        public bool IsStatic
        {
            get { return isStatic; }
            set
            {
                isStatic = value;
                // Aether turns a body static only inside a world; a body outside one gets its
                // type when it joins.
                if (AetherBody.World != null)
                {
                    ApplyBodyType();
                }
            }
        }

        /// <summary>
        /// True keeps the simulator's gravity off this body.
        /// </summary>
        public bool IgnoreGravity
        {
            get { return AetherBody.IgnoreGravity; }
            set { AetherBody.IgnoreGravity = value; }
        }

        public object Tag { get; set; }

        /// <summary>
        /// Pushes the body's centre during the next step only.
        /// </summary>
        public void ApplyForce(Vector2 force)
        {
            this.force += force;
        }

        /// <summary>
        /// Changes the velocity by impulse / mass at the next step.
        /// </summary>
        public void ApplyImpulse(Vector2 impulse)
        {
            this.impulse += impulse;
        }

        public void ClearForce()
        {
            force = Vector2.Zero;
        }

        public void ClearImpulse()
        {
            impulse = Vector2.Zero;
        }

        /// <summary>
        /// Nothing here applies a torque, so none is ever waiting to be cleared.
        /// </summary>
        public void ClearTorque()
        {
        }

        internal void ApplyBodyType()
        {
            AetherBody.BodyType = isStatic ? AetherBodyType.Static : AetherBodyType.Dynamic;
            ResetMass();
        }

        /// <summary>
        /// Aether resets the mass whenever a shape or the body type changes. The shapes carry no
        /// density, so the factory's mass and moment of inertia are put back each time.
        /// </summary>
        internal void ResetMass()
        {
            if (!IsStatic)
            {
                AetherBody.Mass = mass;
                AetherBody.Inertia = momentOfInertia / (PhysicsSimulator.PixelsPerMetre * PhysicsSimulator.PixelsPerMetre);
            }
        }

        /// <summary>
        /// Adds the waiting impulse to LinearVelocity and hands the velocity and the waiting force
        /// to Aether.
        /// </summary>
        internal void PushState()
        {
            if (IsStatic)
            {
                return;
            }

            LinearVelocity += impulse / mass;
            impulse = Vector2.Zero;
            AetherBody.LinearVelocity = PhysicsSimulator.ToMetres(LinearVelocity);
            AetherBody.ApplyForce(PhysicsSimulator.ToMetres(force));
            force = Vector2.Zero;
        }

        /// <summary>
        /// Reads Aether's velocity back into LinearVelocity.
        /// </summary>
        internal void PullState()
        {
            if (!IsStatic)
            {
                LinearVelocity = PhysicsSimulator.ToPixels(AetherBody.LinearVelocity);
            }
        }
    }
}
