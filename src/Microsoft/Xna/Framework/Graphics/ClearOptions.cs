/*
 * Which buffers GraphicsDevice.Clear clears; only the colour target exists here.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    public enum ClearOptions
    {
        Target = 1,
    }
}
