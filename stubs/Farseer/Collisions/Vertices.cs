/*
 * Small replacement of the physics library's Vertices (2.x API): a polygon outline in pixels that
 * GeomFactory hands to Aether.Physics2D.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace FarseerGames.FarseerPhysics.Collisions
{
    /// <summary>
    /// Points of a closed outline in order; the last one joins the first.
    /// </summary>
    public class Vertices : List<Vector2>
    {
        public Vertices()
        {
        }

        /// <summary>
        /// Splits every edge, the closing one too, into equal parts no longer than
        /// maxEdgeLength; e.g. a 64-pixel edge with 32 gets a point at its middle.
        /// </summary>
        public void SubDivideEdges(float maxEdgeLength)
        {
            List<Vector2> outline = new List<Vector2>();
            for (int i = 0; i < Count; i++)
            {
                Vector2 start = this[i];
                Vector2 end = this[(i + 1) % Count];
                int parts = (int)Math.Ceiling(Vector2.Distance(start, end) / maxEdgeLength);

                outline.Add(start);
                for (int j = 1; j < parts; j++)
                {
                    outline.Add(start + (end - start) * ((float)j / parts));
                }
            }

            Clear();
            AddRange(outline);
        }
    }
}
