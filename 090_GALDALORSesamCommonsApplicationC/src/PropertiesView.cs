using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Represents a <see cref="PropertiesView"/>.<br/>
    /// Serves to describe a tabbed view of a list item.
    /// </summary> 
    [XmlInclude(typeof(Tab))]
    public class PropertiesView
    {
        public PropertiesView()
        {
            // Tabs starts empty, not null.
            Tabs = new Collection<Tab>();
        }

        /// <summary>
        /// Describes tabs in the view of a list item.
        /// </summary>
        [XmlElement("Tab")]
        public Collection<Tab> Tabs { get; set; }
    }
}
