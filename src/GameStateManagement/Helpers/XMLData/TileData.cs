using System.Xml.Serialization;

namespace GameStateManagement.Helpers.XMLData
{
    /// <summary>
    /// One tile of a level: its grid cell, the collision map cell that gives its shape and the
    /// sheet cell it is drawn from. A missing cell stays -1, meaning none.
    /// </summary>
    public class TileData
    {
        [XmlAttribute(AttributeName = "X")]
        public int X;

        [XmlAttribute(AttributeName = "Y")]
        public int Y;

        [XmlAttribute(AttributeName = "CX")]
        public int CollisionX = -1;

        [XmlAttribute(AttributeName = "CY")]
        public int CollisionY = -1;

        [XmlAttribute(AttributeName = "GX")]
        public int GraphicX = -1;

        [XmlAttribute(AttributeName = "GY")]
        public int GraphicY = -1;
    }
}
