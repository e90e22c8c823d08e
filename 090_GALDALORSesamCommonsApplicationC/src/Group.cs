using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Represents a <see cref="Group"/> that collects the properties into group of pairs of names and values.<br/>
    /// Included in the <see cref="Tab"/> class.
    /// </summary> 
    public class Group
    {
        /// <summary>
        /// Properties starts empty, not null.
        /// </summary>
        public Group()
        {
            Properties = new Collection<Property>();
        }

        /// <summary> Group description. </summary>
        [XmlText]
        public string Description { get; set; }

        /// <summary> Item description header. </summary>
        [XmlAttribute]
        public string Header { get; set; }

        /// <summary> List of all properties defined in the group. </summary>
        [XmlElement(typeof(Property))]
        [XmlElement(typeof(TableProperty))]
        [XmlElement(typeof(ConceptTableProperty))]
        public Collection<Property> Properties { get; set; }

        /// <summary>
        /// Returns Header, which may be null.
        /// </summary>
        public override string ToString()
        {
            return Header;
        }
    }
}
