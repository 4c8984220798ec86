/*
 * Small XNA-side helpers of the game.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

public static class EvilXNALib
{
    /// <summary>
    /// The colour with its alpha multiplied by a factor 0..1 and its red, green and blue kept, so
    /// fading screens and half-strength shadows blend by alpha. White at 0.5 gives (255, 255,
    /// 255, 128).
    /// </summary>
    public static Color ColorByFloat(Color color, float alpha)
    {
        return new Color(new Vector3(color.R / 255f, color.G / 255f, color.B / 255f), color.A / 255f * alpha);
    }
}
