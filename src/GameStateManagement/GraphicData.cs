using System.Xml.Serialization;

namespace GameStateManagement
{
    /// <summary>
    /// One background graphic as stored in a level file; the attribute names are the XML format, so
    /// renaming them breaks existing levels.
    /// </summary>
    public class GraphicData
    {
        [XmlAttribute(AttributeName = "GPath")]
        public string NameOfGraphic; //non du graphique

        [XmlAttribute(AttributeName = "GX")]
        public int XPos; //position en x en ints

        [XmlAttribute(AttributeName = "GY")]
        public int YPos; //position en y en ints

        [XmlAttribute(AttributeName = "GDepth")]
        public float LayerDepth; //Layer

        [XmlAttribute(AttributeName = "GScale")]
        public float Scale; //Scale du graphic

        /// <summary>
        /// Stored as a whole number, so fractions of a turn are lost.
        /// </summary>
        [XmlAttribute(AttributeName = "GRotation")]
        public int Rotation; //Rotation du graphic

        /// <summary>
        /// Parallax speeds feed the multiplier in SetParallaxOffset; 1 keeps a graphic fixed on
        /// screen on that axis and 0 lets it sit at its world position.
        /// </summary>
        [XmlAttribute(AttributeName = "GParallaxX")]
        public float ParallaxX; //Vitesse de parallax en x

        [XmlAttribute(AttributeName = "GParallaxY")]
        public float ParallaxY; //Vitesse de parallax en y

        [XmlAttribute(AttributeName = "GFPS")]
        public float FPS; //FPS de l'animation du graphic

        [XmlAttribute(AttributeName = "GColumns")]
        public int Columns; //Columns total dans le tableau de l'animation du graphic

        [XmlAttribute(AttributeName = "GRows")]
        public int Rows; //Rows total dans le tableau de l'animation du graphic

        [XmlAttribute(AttributeName = "GFrames")]
        public int Frames; //Frames total dans le tableau de l'animation du graphic
    }
}
