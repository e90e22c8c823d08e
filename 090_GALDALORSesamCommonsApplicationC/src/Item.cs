using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// A key and default value pair; Key is read as an attribute and Value from the element text.
    /// </summary>
    public class Item
    {
        /// <summary>
        /// The property name.
        /// Note: This must exactly match the name of an existing object property.
        /// </summary>
        [XmlAttribute]
        public string Key { get; set; }

        /// <summary>
        /// The default value of the property.
        /// </summary>
        [XmlText]
        public string Value { get; set; }

        public override string ToString()
        {
            return Key;
        }
    }
}
