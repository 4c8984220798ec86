// Plain stand-in of the Unity engine (not the engine): one finger on the screen.
namespace UnityEngine
{
    /// <summary>
    /// One finger on the screen, in screen pixels (origin bottom left).
    /// </summary>
    public struct Touch
    {
        public Touch(Vector2 position, Vector2 deltaPosition, TouchPhase phase)
        {
            this.position = position;
            this.deltaPosition = deltaPosition;
            this.phase = phase;
        }

        public Vector2 position { get; }

        public Vector2 deltaPosition { get; }

        public TouchPhase phase { get; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }
}
