// Plain stand-in of the Unity engine (not the engine): coroutine pause.
namespace UnityEngine
{
    /// <summary>
    /// Yielded from a coroutine: it resumes on the first frame at least this many seconds of game
    /// time later.
    /// </summary>
    public sealed class WaitForSeconds
    {
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }

        internal float seconds;
    }
}
