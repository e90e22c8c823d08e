using System;
using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.Common.Core
{
    public static class ObjectXMLSerializer
    {
        /// <summary>
        /// Deep copy by XML round trip: only what XmlSerializer writes (public read/write members)
        /// is copied, and the object's runtime type must be serializable.
        /// </summary>
        public static object Clone(object serializableObject)
        {
            object o;
            using (var ms = new MemoryStream())
            {
                // The scope stays open across both serialize and deserialize, so code checking it
                // sees both.
                using (new IsSerializingScope())
                {
                    CreateXmlSerializer(serializableObject, null).Serialize(ms, serializableObject);
                    ms.Flush();
                    // Rewind so deserialization reads from the start of what was just written.
                    ms.Seek(0, SeekOrigin.Begin);
                    o = LoadFromStreamFormat(serializableObject, null, ms);
                }
            }
            return o;
        }

        private static XmlSerializer CreateXmlSerializer(object serializable, Type[] extraTypes)
        {
            // Uses the runtime type rather than the declared one, so derived types round-trip as
            // themselves.
            Type dependencyType = serializable.GetType();
            return extraTypes == null ? new XmlSerializer(dependencyType) : new XmlSerializer(dependencyType, extraTypes);
        }

        private static object LoadFromStreamFormat(object serializable, Type[] extraTypes, Stream stream)
        {
            return CreateXmlSerializer(serializable, extraTypes).Deserialize(stream);
        }
    }
}
