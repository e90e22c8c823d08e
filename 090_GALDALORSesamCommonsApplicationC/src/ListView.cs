using System.Collections.ObjectModel;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Represents a <see cref="ListView"/>.<br/>
    /// Serves to describe a list item and how to display it.
    /// </summary> 
    [XmlInclude(typeof(TableColumn))]
    public class ListView
    {
        public ListView()
        {
            // TableColumns starts empty, not null.
            TableColumns = new Collection<TableColumn>();
        }

        /// <summary>
        /// Describes how to display a list item.
        /// </summary>
        [XmlElement("TableColumn")]
        public Collection<TableColumn> TableColumns { get; set; }
    }
}
