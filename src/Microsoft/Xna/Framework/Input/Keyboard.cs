/*
 * Builds an XNA-style keyboard snapshot from Unity key state. A static table uses each Keys value
 * as an index into a Unity KeyCode and is filled once by the static constructor. GetState then
 * polls all 256 slots and wraps the results in a KeyboardState indexed the same way.
 */
using UnityEngine;

namespace Microsoft.Xna.Framework.Input
{
    public static class Keyboard
    {
        /// <summary>
        /// Holds 256 entries indexed by the integer value of Keys; slots that are not assigned keep
        /// the default KeyCode value.
        /// </summary>
        private static KeyCode[] keyMapping;


        /// <summary>
        /// The runtime runs this before the class is first used, so the table is complete before
        /// any GetState call.
        /// </summary>
        static Keyboard()
        {
            // Only letters, top-row digits, Enter, Delete, Space and the four arrows are mapped.
            keyMapping = new KeyCode[256];
            // map it!
            keyMapping[(int)Keys.A] = KeyCode.A;
            keyMapping[(int)Keys.B] = KeyCode.B;
            keyMapping[(int)Keys.C] = KeyCode.C; 
            keyMapping[(int)Keys.D] = KeyCode.D;
            keyMapping[(int)Keys.E] = KeyCode.E;
            keyMapping[(int)Keys.F] = KeyCode.F; 
            keyMapping[(int)Keys.G] = KeyCode.G; 
            keyMapping[(int)Keys.H] = KeyCode.H;
            keyMapping[(int)Keys.I] = KeyCode.I;
            keyMapping[(int)Keys.J] = KeyCode.J;
            keyMapping[(int)Keys.K] = KeyCode.K;
            keyMapping[(int)Keys.L] = KeyCode.L; 
            keyMapping[(int)Keys.M] = KeyCode.M;
            keyMapping[(int)Keys.N] = KeyCode.N;
            keyMapping[(int)Keys.O] = KeyCode.O;
            keyMapping[(int)Keys.P] = KeyCode.P;
            keyMapping[(int)Keys.Q] = KeyCode.Q;
            keyMapping[(int)Keys.R] = KeyCode.R;
            keyMapping[(int)Keys.S] = KeyCode.S; 
            keyMapping[(int)Keys.T] = KeyCode.T; 
            keyMapping[(int)Keys.U] = KeyCode.U;
            keyMapping[(int)Keys.V] = KeyCode.V;
            keyMapping[(int)Keys.W] = KeyCode.W; 
            keyMapping[(int)Keys.X] = KeyCode.X;
            keyMapping[(int)Keys.Y] = KeyCode.Y;
            keyMapping[(int)Keys.Z] = KeyCode.Z;

            // Digit keys map to Unity's Alpha codes on the main row, not to keypad codes.
            keyMapping[(int)Keys.D0] = KeyCode.Alpha0;
            keyMapping[(int)Keys.D1] = KeyCode.Alpha1;
            keyMapping[(int)Keys.D2] = KeyCode.Alpha2;
            keyMapping[(int)Keys.D3] = KeyCode.Alpha3;
            keyMapping[(int)Keys.D4] = KeyCode.Alpha4;
            keyMapping[(int)Keys.D5] = KeyCode.Alpha5;
            keyMapping[(int)Keys.D6] = KeyCode.Alpha6;
            keyMapping[(int)Keys.D7] = KeyCode.Alpha7;
            keyMapping[(int)Keys.D8] = KeyCode.Alpha8;
            keyMapping[(int)Keys.D9] = KeyCode.Alpha9;
            
            keyMapping[(int)Keys.Enter] = KeyCode.Return;
            keyMapping[(int)Keys.Delete] = KeyCode.Delete;
            keyMapping[(int)Keys.Space] = KeyCode.Space;
            keyMapping[(int)Keys.Left] = KeyCode.LeftArrow;
            keyMapping[(int)Keys.Right] = KeyCode.RightArrow;
            keyMapping[(int)Keys.Up] = KeyCode.UpArrow;
            keyMapping[(int)Keys.Down] = KeyCode.DownArrow;
        }


        internal static KeyboardState GetState()
        {
            bool[] keys = new bool[256];
            // Every index is polled, including unmapped slots, so entry i of the result matches
            // the Keys value i.
            for (int i = 0; i < keys.Length; i++)
            {
                keys[i] = UnityEngine.Input.GetKey(keyMapping[i]);
            }
            return new KeyboardState(keys);     
        }
    }
}
