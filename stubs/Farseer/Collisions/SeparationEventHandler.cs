/*
 * Small replacement of the physics library's separation callback (2.x API); the simulator calls it
 * after an Aether.Physics2D step in which a pair stopped touching.
 */
namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>
    /// geometry1 is the geom the handler belongs to.
    /// </summary>
    public delegate void SeparationEventHandler(Geom geometry1, Geom geometry2);
}
