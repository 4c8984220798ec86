/*
 * Small replacement of the physics library's GeomFactory (2.x API): makes geoms backed by
 * Aether.Physics2D fixtures (exact circles, convex polygons) and registers them with the
 * simulator. Sizes and offsets are in pixels, in the body's frame. The number of edges of a
 * circle and the collision grid size tuned the old library's own collision test; Aether has no
 * use for them.
 */
using FarseerGames.FarseerPhysics.Collisions;
using FarseerGames.FarseerPhysics.Dynamics;
using Microsoft.Xna.Framework;
using AetherCircleShape = nkast.Aether.Physics2D.Collision.Shapes.CircleShape;
using AetherPolygonShape = nkast.Aether.Physics2D.Collision.Shapes.PolygonShape;
using AetherPolygonTools = nkast.Aether.Physics2D.Common.PolygonTools;
using AetherVector2 = nkast.Aether.Physics2D.Common.Vector2;
using AetherVertices = nkast.Aether.Physics2D.Common.Vertices;

namespace FarseerGames.FarseerPhysics.Factories
{
    public class GeomFactory
    {
        private static readonly GeomFactory instance = new GeomFactory();

        private GeomFactory()
        {
        }

        public static GeomFactory Instance
        {
            get { return instance; }
        }

        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height)
        {
            return CreateRectangleGeom(physicsSimulator, body, width, height, Vector2.Zero, 0);
        }

        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height, float collisionGridSize)
        {
            return CreateRectangleGeom(physicsSimulator, body, width, height, Vector2.Zero, 0);
        }

        /// <summary>
        /// The rectangle is centred on offset and turned by rotationOffset about its centre.
        /// </summary>
        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height, Vector2 offset, float rotationOffset)
        {
            float halfWidth = width * 0.5f / PhysicsSimulator.PixelsPerMetre;
            float halfHeight = height * 0.5f / PhysicsSimulator.PixelsPerMetre;
            AetherVertices outline = AetherPolygonTools.CreateRectangle(halfWidth, halfHeight, PhysicsSimulator.ToMetres(offset), rotationOffset);
            return Register(physicsSimulator, new Geom(body, new AetherPolygonShape(outline, 0f), offset));
        }

        public Geom CreateRectangleGeom(PhysicsSimulator physicsSimulator, Body body, float width, float height, Vector2 offset, float rotationOffset, float collisionGridSize)
        {
            return CreateRectangleGeom(physicsSimulator, body, width, height, offset, rotationOffset);
        }

        /// <summary>
        /// The circle is centred on the body.
        /// </summary>
        public Geom CreateCircleGeom(PhysicsSimulator physicsSimulator, Body body, float radius, int numberOfEdges)
        {
            AetherCircleShape circle = new AetherCircleShape(radius / PhysicsSimulator.PixelsPerMetre, 0f);
            return Register(physicsSimulator, new Geom(body, circle, Vector2.Zero));
        }

        public Geom CreateCircleGeom(PhysicsSimulator physicsSimulator, Body body, float radius, int numberOfEdges, float collisionGridSize)
        {
            return CreateCircleGeom(physicsSimulator, body, radius, numberOfEdges);
        }

        /// <summary>
        /// The outline is first centred on its own centroid, so the same outline lands in the same
        /// place wherever its points start; then it is turned by rotationOffset and moved by
        /// offset. Aether keeps the convex hull of the outline, which drops the points that
        /// SubDivideEdges added along straight edges.
        /// </summary>
        public Geom CreatePolygonGeom(PhysicsSimulator physicsSimulator, Body body, Vertices vertices, Vector2 offset, float rotationOffset, float collisionGridSize)
        {
            AetherVertices outline = new AetherVertices(vertices.Count);
            foreach (Vector2 vertex in vertices)
            {
                outline.Add(PhysicsSimulator.ToMetres(vertex));
            }

            AetherVector2 centroid = outline.GetCentroid();
            outline.Translate(new AetherVector2(-centroid.X, -centroid.Y));
            outline.Rotate(rotationOffset);
            outline.Translate(PhysicsSimulator.ToMetres(offset));
            return Register(physicsSimulator, new Geom(body, new AetherPolygonShape(outline, 0f), offset));
        }

        private Geom Register(PhysicsSimulator physicsSimulator, Geom geom)
        {
            physicsSimulator.Add(geom);
            return geom;
        }
    }
}
