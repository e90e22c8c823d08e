/*
 * XML-serializable descriptions of properties shown in views. Property maps the element text to
 * Description and the attributes to Header, Name and IsReadOnly. ConceptTableProperty adds table
 * columns as repeated TableColumn elements, plus attributes for header sources and formats.
 */
namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Xml.Serialization;

    public class Property
    {
        [XmlText]
        public string Description { get; set; }

        [XmlAttribute]
        public string Header { get; set; }

        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public bool IsReadOnly { get; set; }

        public object Dummy { get; set; }

        public override string ToString()
        {
            // Returns Name, so lists and debuggers show the property's name.
            return this.Name;
        }
    }
}

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using System.Collections.ObjectModel;
    using System.Xml.Serialization;

    public class ConceptTableProperty : Property
    {
        /// <summary>
        /// The column collection is created here so serialized columns and code can add to it
        /// without null checks.
        /// </summary>
        public ConceptTableProperty()
        {
            this.TableColumns = new Collection<TableColumn>();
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
        public bool AutoResizeColumns { get; set; }
    }

}
