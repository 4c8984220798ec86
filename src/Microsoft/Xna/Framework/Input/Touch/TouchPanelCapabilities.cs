/*
 * What the touch panel can do, as TouchPanel.GetCapabilities reports it.
 */
namespace Microsoft.Xna.Framework.Input.Touch
{
    public struct TouchPanelCapabilities
    {
        public bool IsConnected { get; set; }

        public int MaximumTouchCount { get; set; }
    }
}
