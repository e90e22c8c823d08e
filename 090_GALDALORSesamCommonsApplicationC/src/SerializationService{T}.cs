using System;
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
        private Type[] xmlSerializerKnownTypes;
        private string xmlSerializerNamespace;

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

            // KnownTypes lets derived concept types be serialized. A new serializer is built only
            // when the known types or the namespace have changed, as each one emits an assembly
            // that is never unloaded.
            var knownTypes = KnownTypes.ToArray();
            if (xmlSerializer == null || xmlSerializerNamespace != XmlNamespace || !knownTypes.SequenceEqual(xmlSerializerKnownTypes))
            {
                xmlSerializer = new XmlSerializer(typeof (T), new XmlAttributeOverrides(), knownTypes, root, XmlNamespace);
                xmlSerializerKnownTypes = knownTypes;
                xmlSerializerNamespace = XmlNamespace;
            }

            return xmlSerializer;
        }
    }
}
