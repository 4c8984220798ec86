// Plain stand-in of the Unity engine (not the engine): a font (text is measured with fixed glyphs).
namespace UnityEngine
{
    /// <summary>
    /// A font; it has no glyphs here, GUIStyle.CalcSize measures with a fixed size.
    /// </summary>
    public sealed class Font : Object
    {
    }
}
