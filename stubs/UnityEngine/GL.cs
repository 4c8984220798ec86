// Plain stand-in of the Unity engine (not the engine): immediate-mode drawing, recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Immediate-mode drawing, recorded instead of drawn: every 4 vertices between Begin(QUADS)
    /// and End become one DrawnQuad in Engine.Quads, with the texture and colour of the last
    /// Material.SetPass. A vertex is moved by the model matrix (set by MultMatrix) and then mapped
    /// from the LoadPixelMatrix area onto the screen, in screen pixels with the origin at the bottom
    /// left; the quad's Rect is the box around its 4 vertices.
    /// </summary>
    public static class GL
    {
        public const int QUADS = 7;

        internal static Texture2D texture;
        internal static Color color = Color.white;

        static Matrix4x4 model = Matrix4x4.identity;
        static float left;
        static float right = 1;
        static float bottom;
        static float top = 1;
        static readonly List<Vector3> vertices = new List<Vector3>();
        static readonly Stack<Matrix4x4> stack = new Stack<Matrix4x4>();

        internal static void Reset()
        {
            texture = null;
            color = Color.white;
            model = Matrix4x4.identity;
            left = 0;
            right = Screen.width;
            bottom = 0;
            top = Screen.height;
            vertices.Clear();
            stack.Clear();
        }

        /// <summary>
        /// Vertices from left..right and bottom..top cover the screen; the model matrix goes back
        /// to identity.
        /// </summary>
        public static void LoadPixelMatrix(float left, float right, float bottom, float top)
        {
            GL.left = left;
            GL.right = right;
            GL.bottom = bottom;
            GL.top = top;
            model = Matrix4x4.identity;
        }

        /// <summary>
        /// Multiplies the model matrix by m, so calls pile up until LoadPixelMatrix or PopMatrix.
        /// </summary>
        public static void MultMatrix(Matrix4x4 m)
        {
            model = model * m;
        }

        public static void PushMatrix()
        {
            stack.Push(model);
        }

        public static void PopMatrix()
        {
            model = stack.Pop();
        }

        public static void Begin(int mode)
        {
            vertices.Clear();
        }

        /// <summary>
        /// Texture coordinates are taken and not kept: the record holds the texture's name only.
        /// </summary>
        public static void TexCoord2(float x, float y)
        {
        }

        public static void Vertex3(float x, float y, float z)
        {
            Vector3 p = model.MultiplyPoint3x4(new Vector3(x, y, z));
            vertices.Add(new Vector3(
                (p.x - left) / (right - left) * Screen.width,
                (p.y - bottom) / (top - bottom) * Screen.height,
                0));
            if (vertices.Count == 4)
            {
                float minX = Math.Min(Math.Min(vertices[0].x, vertices[1].x), Math.Min(vertices[2].x, vertices[3].x));
                float maxX = Math.Max(Math.Max(vertices[0].x, vertices[1].x), Math.Max(vertices[2].x, vertices[3].x));
                float minY = Math.Min(Math.Min(vertices[0].y, vertices[1].y), Math.Min(vertices[2].y, vertices[3].y));
                float maxY = Math.Max(Math.Max(vertices[0].y, vertices[1].y), Math.Max(vertices[2].y, vertices[3].y));
                Engine.Quads.Add(new DrawnQuad
                {
                    Texture = texture == null ? null : texture.name,
                    Rect = new Rect(minX, minY, maxX - minX, maxY - minY),
                    Color = color
                });
                vertices.Clear();
            }
        }

        public static void End()
        {
            vertices.Clear();
        }
    }
}
