namespace GameStateManagement
{
    /// <summary>
    /// The forms the player can take. The values are the player's animation ids and the numbers a
    /// FormBubble stores, so they must not change. Default is the plain ball.
    /// </summary>
    public enum PlayerForm
    {
        Ball = 0,
        Balloon = 1,
        Rock = 2,
        EightBall = 3,
        Default = Ball
    }
}
