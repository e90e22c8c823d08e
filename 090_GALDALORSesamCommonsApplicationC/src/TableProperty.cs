/*
 * A Property that describes an editable table. Columns are repeated TableColumn elements, and the
 * other members are attributes for header sources, formats and editing permissions.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    public class TableProperty : Property
    {
        /// <summary>
        /// These values stay when an attribute is absent in the XML: insert and delete are allowed,
        /// while multiple edit and group edit are off.
        /// </summary>
        public TableProperty()
        {
            this.TableColumns = new Collection<TableColumn>();
            this.CanDelete = true;
            this.CanInsert = true;
            this.CanMultipleEdit = false;
            this.CanEditByGroup = false;
        }

        [XmlElement("TableColumn")]
        public Collection<TableColumn> TableColumns { get; set; }

        [XmlAttribute]
        public string RowHeaderSource { get; set; }

        [XmlAttribute]
        public string ColumnHeaderSource { get; set; }

        [XmlAttribute]
        public string ColumnHeaderFormatString { get; set; }

        [XmlAttribute]
        public string RowHeaderFormatString { get; set; }

        [XmlAttribute]
        public bool CanInsert { get; set; }

        [XmlAttribute]
        public bool CanDelete { get; set; }

        [XmlAttribute]
        public bool CanMultipleEdit { get; set; }

        [XmlAttribute]
        public bool AutoResizeColumns { get; set; }

        [XmlAttribute]
        public bool CanEditByGroup { get; set; }

    }
}
