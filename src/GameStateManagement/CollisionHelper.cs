using FarseerGames.FarseerPhysics.Collisions;

namespace GameStateManagement
{
    /// <summary>
    /// Sets up a geom for the game's collision handlers, which tell what they touch by the other
    /// geom's Tag (otherGeom.Tag is Player, Tile, ...).
    /// </summary>
    public static class CollisionHelper
    {
        /// <summary>
        /// Tags the geom with the object that owns it. Every category collides with every other
        /// one in this game, so the category changes nothing the physics does; it names what the
        /// geom is at the call site.
        /// </summary>
        public static void SetCollisions(Geom geom, OurCollisionCategories category, object tag)
        {
            geom.Tag = tag;
        }
    }
}
