using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// One column of a list view, read from XML attributes with the description as element text.
    /// </summary>
    public class TableColumn
    {
        /// <summary> Sets the alignment in which a column is drawn. </summary>
        [XmlAttribute]
        public string Alignment { get; set; }

        /// <summary> Describes property description. </summary>
        [XmlText]
        public string Description { get; set; }

        /// <summary> Property format string. </summary>
        [XmlAttribute]
        public string FormatString { get; set; }

        /// <summary> Property header string. </summary>
        [XmlAttribute]
        public string Header { get; set; }

        /// <summary> The name of the binding path parameter or the member in a data object. </summary>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary> If property is read-only than <see langword="true"/>; otherwise <see langword="false"/>.</summary>
        [XmlAttribute]
        public bool IsReadOnly { get; set; }

        /// <summary> Property header width. </summary>
        [XmlAttribute]
        public string Width { get; set; }

        public override string ToString()
        {
            // Returns Name, which may be null.
            return Name;
        }
    }
}
