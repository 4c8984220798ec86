namespace GameStateManagement
{
    /// <summary>
    /// Where a screen is in its life on the screen stack: fading on, shown, fading off, or
    /// covered so that it is not drawn.
    /// </summary>
    public enum ScreenState
    {
        TransitionOn,
        Active,
        TransitionOff,
        Hidden,
    }
}
