/*
 * Order in which a SpriteBatch's sprites are drawn: Immediate keeps the order of the Draw calls,
 * FrontToBack sorts the batch by ascending layer depth at End.
 */
namespace Microsoft.Xna.Framework.Graphics
{
    public enum SpriteSortMode
    {
        Immediate,
        FrontToBack,
    }
}
