namespace GameStateManagement.Helpers
{
    /// <summary>
    /// What a BackgroundSpawner lays along its row.
    /// </summary>
    public enum BackgroundSpawns
    {
        Clouds,
        Mountains,
        Hills
    }
}
