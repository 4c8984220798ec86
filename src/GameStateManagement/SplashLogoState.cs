namespace GameStateManagement
{
    /// <summary>
    /// Phase of a SplashLogo: it fades in, stays fully visible, then fades out. TransitionOn comes
    /// first so that a new logo, whose state is never set, starts by fading in.
    /// </summary>
    public enum SplashLogoState
    {
        TransitionOn,
        Active,
        TransitionOff
    }
}
