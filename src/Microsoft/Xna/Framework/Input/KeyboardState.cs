/*
 * Snapshot of the keyboard that Keyboard.GetState takes: one flag per key value, true when held.
 */
namespace Microsoft.Xna.Framework.Input
{
    public struct KeyboardState
    {
        private bool[] keys;

        public KeyboardState(bool[] keys)
        {
            this.keys = keys;
        }
    }
}
