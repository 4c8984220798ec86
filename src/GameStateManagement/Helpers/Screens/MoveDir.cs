namespace GameStateManagement.Helpers.Screens
{
    /// <summary>
    /// Direction a CutscenePart drifts in while it is shown.
    /// </summary>
    public enum MoveDir
    {
        Up,
        Down,
        Left,
        Right
    }
}
