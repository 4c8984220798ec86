/*
 * How the display is held. The values round-trip through the int saved with the options.
 */
namespace Microsoft.Xna.Framework
{
    public enum DisplayOrientation
    {
        LandscapeLeft = 1,
        Portrait = 4,
    }
}
