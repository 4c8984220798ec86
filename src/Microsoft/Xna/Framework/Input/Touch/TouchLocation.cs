using UnityEngine;

namespace Microsoft.Xna.Framework.Input.Touch
{
    public struct TouchLocation
    {
        //
        // Fields
        //
        // Summary:
        //     Representation of where on the screen the touch is in non-transformed space.
        public Vector2 Position;
        private TouchLocationState state;

        /// <summary>
        /// A held mouse button wins over touches, so the index is used only when the mouse is up.
        /// An index at or past touchCount then throws.
        /// </summary>
        public TouchLocation(int index)
        {
            if (UnityEngine.Input.GetMouseButton(0))

                Position = new Vector2(UnityEngine.Input.mousePosition.x * ZoomScreenManager.Self.zoom, (ZoomScreenManager.Self.screenWH.y - UnityEngine.Input.mousePosition.y * ZoomScreenManager.Self.zoom));
            else
                Position = new Vector2(UnityEngine.Input.touches[index].position.x * ZoomScreenManager.Self.zoom, (ZoomScreenManager.Self.screenWH.y - UnityEngine.Input.touches[index].position.y * ZoomScreenManager.Self.zoom));

            // Always reported as Pressed. No Moved or Released state is ever produced.
            state = TouchLocationState.Pressed;
        }

        //
        // Properties
        //
        // Summary:
        //     The State of this touch and is always valid.
        public TouchLocationState State
        {
            get { return state; }
        }


            
    }
}
