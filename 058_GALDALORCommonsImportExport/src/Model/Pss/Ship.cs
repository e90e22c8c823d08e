using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Commons.ImportExport.Model.Pss
{
    /// <summary>
    /// The root element of an AVEVA hull XML export: the ship's blocks with their panels (lengths in millimetres).
    /// </summary>
    [XmlRoot("Ship")]
    public class Ship
    {
        [XmlElement("Block")]
        public ShipBlock[] Block { get; set; }

        public static Ship Open(Stream stream)
        {
            return (Ship)new XmlSerializer(typeof(Ship)).Deserialize(stream);
        }
    }
}
