/*
 * Small replacement of the physics library's collision callback (2.x API); the simulator calls it
 * from Aether.Physics2D's pre-solve step.
 */
namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>
    /// geometry1 is the geom the handler belongs to. Returning false disables the pair's collision
    /// response for this step.
    /// </summary>
    public delegate bool CollisionEventHandler(Geom geometry1, Geom geometry2, ContactList contactList);
}
