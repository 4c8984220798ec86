// Plain stand-in of the Unity engine (not the engine): mouse, keys and touches for this frame.
namespace UnityEngine
{
    /// <summary>
    /// Mouse, keys and touches as the host set them for this frame (Engine.SetMouse, SetKey,
    /// SetTouches); the Down/Up edges compare with the state of the frame before. Only the left
    /// mouse button (0) exists.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition
        {
            get { return Engine.mousePosition; }
        }

        public static Touch[] touches
        {
            get { return Engine.touches; }
        }

        public static int touchCount
        {
            get { return Engine.touches.Length; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && Engine.mouseDown;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && Engine.mouseDown && !Engine.mouseDownBefore;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !Engine.mouseDown && Engine.mouseDownBefore;
        }

        public static bool GetKey(KeyCode key)
        {
            return Engine.keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keys.Contains(key) && !Engine.keysBefore.Contains(key);
        }
    }
}
