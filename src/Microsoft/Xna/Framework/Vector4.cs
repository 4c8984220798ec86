/*
 * Four-component vector of the framework's math; the text queue carries a colour in it as
 * 0..1 red, green, blue and alpha in X, Y, Z and W.
 */
namespace Microsoft.Xna.Framework
{
    public struct Vector4
    {
        public float X;
        public float Y;
        public float Z;
        public float W;

        public Vector4(float x, float y, float z, float w)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
            this.W = w;
        }
    }
}
