/*
 * Mirroring of a sprite when drawn.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    using System;

    [Flags]
    public enum SpriteEffects
    {
        None = 0,
        FlipHorizontally = 1,
        FlipVertically = 2,
    }
}
