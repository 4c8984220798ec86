using Microsoft.Xna.Framework;

namespace GameStateManagement
{
    /// <summary>
    /// Shared scratch values for draw and update code, so per-frame maths needs no new locals.
    /// They are fields, not properties, so callers can set Temp.Vector2.X in place. Nothing
    /// written here lasts: the next user overwrites it.
    /// </summary>
    public static class Temp
    {
        public static Vector2 Vector1;
        public static Vector2 Vector2;
        public static Vector2 Vector3;

        public static float float1;
        public static float float2;
    }
}
