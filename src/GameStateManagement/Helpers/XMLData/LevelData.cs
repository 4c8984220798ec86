using System.Collections.Generic;
using System.Xml.Serialization;
using GameStateManagement.GameObjects;
using GameStateManagement.GameObjects.Helpers;
using GameStateManagement.GameObjects.LevelObjects;
using GameStateManagement.GameObjects.Objects;

namespace GameStateManagement.Helpers.XMLData
{
    /// <summary>
    /// One level as stored in a level file: tiles, background graphics, the level objects in the
    /// order their LIntInList indexes and links refer to, and the instruction pictures
    /// (graphics/tutorials/tut_N) the pause menu shows.
    /// </summary>
    public class LevelData
    {
        [XmlAttribute(AttributeName = "Name")]
        public string Name;

        [XmlArrayItem("Tile")]
        public List<TileData> Tiles = new List<TileData>();

        [XmlArrayItem("Graphic")]
        public List<GraphicData> Graphics = new List<GraphicData>();

        /// <summary>
        /// Each object is written under its class name, with the XML names the class carries.
        /// </summary>
        [XmlArrayItem(typeof(PlayerStartposition))]
        [XmlArrayItem(typeof(Goal))]
        [XmlArrayItem(typeof(Star))]
        [XmlArrayItem(typeof(Lever))]
        [XmlArrayItem(typeof(Door))]
        [XmlArrayItem(typeof(Fan))]
        [XmlArrayItem(typeof(BlackHole))]
        [XmlArrayItem(typeof(Laser))]
        [XmlArrayItem(typeof(SpikeMat))]
        [XmlArrayItem(typeof(SpikeBall))]
        [XmlArrayItem(typeof(SpikeBallPipe))]
        [XmlArrayItem(typeof(BreakBlock))]
        [XmlArrayItem(typeof(FormBubble))]
        [XmlArrayItem(typeof(GravitationField))]
        public List<LinkableObject> Objects = new List<LinkableObject>();

        [XmlArrayItem("Picture")]
        public List<int> Instructions = new List<int>();
    }
}
