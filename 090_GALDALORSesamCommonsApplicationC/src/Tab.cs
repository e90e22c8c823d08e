using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Represents a <see cref="Tab"/> included in <see cref="PropertiesView"/> class.<br/>
    /// Serves to describe the tab.
    /// </summary> 
    [XmlInclude(typeof(Group))]
    public class Tab
    {
        public Tab()
        {
            // Groups starts empty, not null.
            Groups = new Collection<Group>();
        }

        /// <summary> Tab description. </summary>
        [XmlText]
        public string Description { get; set; }

        /// <summary> Describes groups in a tab. </summary>
        [XmlElement("Group")]
        public Collection<Group> Groups { get; set; }

        /// <summary> Tab header. </summary>
        [XmlAttribute]
        public string Header { get; set; }

        /// <summary> Tab id. </summary>
        [XmlAttribute]
        public string Id { get; set; }

        public override string ToString()
        {
            return Header;
        }
    }
}
