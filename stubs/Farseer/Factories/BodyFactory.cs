/*
 * Small replacement of the physics library's BodyFactory (2.x API): makes bodies backed by
 * Aether.Physics2D bodies, with the mass given and the moment of inertia of the named solid shape.
 * A body made with a simulator is registered with it.
 */
using FarseerGames.FarseerPhysics.Dynamics;

namespace FarseerGames.FarseerPhysics.Factories
{
    public class BodyFactory
    {
        private static readonly BodyFactory instance = new BodyFactory();

        private BodyFactory()
        {
        }

        public static BodyFactory Instance
        {
            get { return instance; }
        }

        public Body CreateRectangleBody(PhysicsSimulator physicsSimulator, float width, float height, float mass)
        {
            Body body = CreateRectangleBody(width, height, mass);
            physicsSimulator.Add(body);
            return body;
        }

        /// <summary>
        /// The body joins a simulator when a geom is made for it with one.
        /// </summary>
        public Body CreateRectangleBody(float width, float height, float mass)
        {
            return new Body(mass, mass * (width * width + height * height) / 12f);
        }

        public Body CreateCircleBody(PhysicsSimulator physicsSimulator, float radius, float mass)
        {
            Body body = new Body(mass, mass * radius * radius * 0.5f);
            physicsSimulator.Add(body);
            return body;
        }
    }
}
