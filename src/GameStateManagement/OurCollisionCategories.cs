namespace GameStateManagement
{
    /// <summary>
    /// What a geom is, as given to CollisionHelper.SetCollisions: the level ground (tiles), the
    /// player, or a level object that meets everything.
    /// </summary>
    public enum OurCollisionCategories
    {
        All,
        Ground,
        Player
    }
}
