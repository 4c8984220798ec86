/*
 * Small Unity-side helpers of the game.
 */
using System;
using UnityEngine;

public static class EvilLib
{
    /// <summary>
    /// The size to draw a width x height picture at so that it covers the whole screen while
    /// keeping its aspect: the larger of the two screen/picture ratios scales both sides, so one
    /// side fits the screen and the other reaches past it. A 100 x 50 picture on an 800 x 480
    /// screen gives 960 x 480. Mode 1 is that covering fit, the only one the game asks for.
    /// </summary>
    public static Vector2 fitScreenOut(int width, int height, int mode)
    {
        float scale = Math.Max((float)Screen.width / width, (float)Screen.height / height);
        return new Vector2(width * scale, height * scale);
    }
}
