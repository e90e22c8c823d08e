using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    /// <summary>
    /// Generic version of the serialization service that deserializes concepts.
    /// </summary>
    public class SerializationService<T> : SerializationService where T : IConcept
    {
        private XmlSerializer xmlSerializer;

        /// <summary>
        /// Initializes a new instance of the <see cref="SerializationService{T}"/> class.
        /// </summary>
        public SerializationService(ILocalizationService localizationService, IJsonSerializer jsonSerializer)
            : base(localizationService, jsonSerializer)
        {
        }

        /// <summary>
        /// Gets the XML serializer.
        /// </summary>
        /// <returns>The XML serializer.</returns>
        protected override XmlSerializer GetXmlSerializer()
        {
            // The root element takes the type's simple name with no namespace, so two concept
            // types with the same name in different namespaces get the same root element.
            string rootName = typeof (T).Name;
            XmlRootAttribute root = new XmlRootAttribute(rootName);

            // KnownTypes lets derived concept types be serialized. A new serializer is built on
            // every call and replaces the stored one.
            xmlSerializer = new XmlSerializer(typeof (T), new XmlAttributeOverrides(), KnownTypes.ToArray(), root, XmlNamespace);
            return xmlSerializer;
        }
    }
}
