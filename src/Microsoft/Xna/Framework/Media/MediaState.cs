/*
 * Whether the media player's music is stopped, playing or paused; Stopped is the initial state.
 */
namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState
    {
        Stopped,
        Playing,
        Paused,
    }
}
