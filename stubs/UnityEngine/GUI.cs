// Plain stand-in of the Unity engine (not the engine): immediate-mode GUI, recorded.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Immediate-mode GUI, recorded instead of drawn: each label goes into Engine.Labels with its
    /// text and rectangle (GUI pixels, origin at the top left).
    /// </summary>
    public static class GUI
    {
        static GUISkin defaultSkin;

        public static GUISkin skin
        {
            get
            {
                if (defaultSkin == null)
                {
                    defaultSkin = new GUISkin();
                }
                return defaultSkin;
            }
        }

        public static Color color { get; set; } = Color.white;

        internal static void Reset()
        {
            defaultSkin = null;
            color = Color.white;
        }

        public static void Label(Rect position, string text)
        {
            Engine.Labels.Add(new DrawnLabel { Text = text, Rect = position });
        }
    }

    /// <summary>
    /// Automatic GUI layout: labels are stacked from the top left, one under another, in the
    /// order of the calls within an OnGUI pass.
    /// </summary>
    public static class GUILayout
    {
        internal static float nextY;

        public static void Label(string text)
        {
            Vector2 size = GUI.skin.label.CalcSize(new GUIContent(text));
            GUI.Label(new Rect(0, nextY, size.x, size.y), text);
            nextY += size.y;
        }
    }

    public class GUIContent
    {
        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    /// <summary>
    /// The look of a GUI element; it measures text with fixed glyphs of GlyphWidth x LineHeight
    /// pixels.
    /// </summary>
    public sealed class GUIStyle
    {
        internal const float GlyphWidth = 10f;
        internal const float LineHeight = 20f;

        /// <summary>
        /// Width: the longest line's characters times GlyphWidth; height: the lines times
        /// LineHeight.
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string[] lines = (content.text ?? "").Split('\n');
            int longest = 0;
            foreach (string line in lines)
            {
                longest = System.Math.Max(longest, line.TrimEnd('\r').Length);
            }
            return new Vector2(longest * GlyphWidth, lines.Length * LineHeight);
        }
    }

    /// <summary>
    /// A set of GUI looks: the font (kept only) and the label style.
    /// </summary>
    public sealed class GUISkin : ScriptableObject
    {
        public Font font { get; set; }

        public GUIStyle label { get; } = new GUIStyle();
    }
}
