// Plain stand-in of the Unity engine (not the engine): the GUI event being handled.
namespace UnityEngine
{
    /// <summary>
    /// The GUI event being handled; Engine.Frame runs OnGUI once, as the Repaint event.
    /// </summary>
    public sealed class Event
    {
        public static Event current { get; internal set; }

        public EventType type { get; internal set; }
    }

    public enum EventType
    {
        Repaint = 7
    }
}
