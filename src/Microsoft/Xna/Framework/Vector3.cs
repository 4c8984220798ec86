/*
 * Three-component vector of the framework's math; used to build translations and to read a
 * matrix's translation back.
 */
namespace Microsoft.Xna.Framework
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        /// <summary>
        /// X and Y come from the 2D vector, e.g. ((3, 4), 0) is (3, 4, 0).
        /// </summary>
        public Vector3(Vector2 value, float z)
        {
            this.X = value.X;
            this.Y = value.Y;
            this.Z = z;
        }
    }
}
