// Plain stand-in of the Android Facebook plugin (sign-in and sharing): who sees what the game
// posts.
public enum FacebookSessionDefaultAudience
{
    FRIENDS
}
