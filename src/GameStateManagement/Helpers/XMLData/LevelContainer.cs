using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace GameStateManagement.Helpers.XMLData
{
    /// <summary>
    /// One level file: every level in it, found by name, and the collision map of the tile sheet
    /// that the levels' tiles point into.
    /// </summary>
    [XmlRoot("LevelContainer")]
    public class LevelContainer
    {
        /// <summary>
        /// One string per map row, the numbers separated by spaces. Row y, column x is the shape
        /// number of sheet cell (x, y); 0 means the cell has no collision.
        /// </summary>
        [XmlArrayItem("Row")]
        public List<string> CollisionMap = new List<string>();

        [XmlArrayItem("Level")]
        public List<LevelData> Levels = new List<LevelData>();

        /// <summary>
        /// Returns null when no level has the name.
        /// </summary>
        public LevelData GetLevel(string name)
        {
            foreach (LevelData level in Levels)
            {
                if (level.Name == name)
                    return level;
            }
            return null;
        }

        /// <summary>
        /// The rows as a map indexed [y, x]; shorter rows are padded with 0.
        /// </summary>
        public int[,] GetCollisionMap()
        {
            List<string[]> rows = new List<string[]>();
            int width = 0;
            foreach (string row in CollisionMap)
            {
                string[] values = row.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                width = Math.Max(width, values.Length);
                rows.Add(values);
            }

            int[,] map = new int[rows.Count, width];
            for (int y = 0; y < rows.Count; y++)
            {
                for (int x = 0; x < rows[y].Length; x++)
                    map[y, x] = int.Parse(rows[y][x]);
            }
            return map;
        }
    }
}
