/*
 * Holds the saved options: orientation lock and value plus music and sound-effect volumes, both
 * defaulting to 0.7, each mapped to a short XML attribute name for XML serialization.
 */
namespace GameStateManagement
{
    public class OptionsSettings
    {
        #region Assetbeschreibung
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="OrientLocked")]
        public bool OrientationLocked;
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="Orientation")]
        public int Orientation;
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="MusicVol")]
        public float MusicVolume = 0.7f;
        [System.Xml.Serialization.XmlAttributeAttribute(AttributeName="SFXVol")]
        public float SfxVolume = 0.7f;
        #endregion
    }
}
