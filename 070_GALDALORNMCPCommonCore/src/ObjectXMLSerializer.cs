/*
 * Copies objects and reads or writes them as XML with XmlSerializer, either as text or in the
 * binary XML encoding. The non-generic Clone round-trips an object through a MemoryStream,
 * building the serializer from the object's runtime type. The generic class builds it from the
 * declared type T and delegates its Clone to the non-generic one. Every serialize and deserialize
 * call runs inside an IsSerializingScope.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace GALDALOR.NMCP.Common.Core
{
    public static class ObjectXMLSerializer
    {
        /// <summary>
        /// Deep copy by serializing into memory and reading back, so only members XmlSerializer
        /// writes survive; the result has the source's runtime type, not a base type.
        /// </summary>
        public static object Clone(object serializableObject)
        {
            object o;
            using (var ms = new MemoryStream())
            {
                using (new IsSerializingScope())
                {
                    CreateXmlSerializer(serializableObject, null).Serialize(ms, serializableObject);
                    ms.Flush();
                    // Rewinding is required: after writing, the position is at the end, and
                    // Deserialize would find no document there.
                    ms.Seek(0, SeekOrigin.Begin);
                    o = LoadFromStreamFormat(serializableObject, null, ms);
                }
            }
            return o;
        }

        private static XmlSerializer CreateXmlSerializer(object serializable, Type[] extraTypes)
        {
            Type dependencyType = serializable.GetType();
            // Within this file every caller passes null, so the serializer is always built from
            // the runtime type alone.
            return extraTypes == null ? new XmlSerializer(dependencyType) : new XmlSerializer(dependencyType, extraTypes);
        }

        private static object LoadFromStreamFormat(object serializable, Type[] extraTypes, Stream stream)
        {
            return CreateXmlSerializer(serializable, extraTypes).Deserialize(stream);
        }
    }
}

namespace GALDALOR.NMCP.Common.Core
{
    /// <summary>
    /// XML reading and writing of T by XmlSerializer on the declared type T. Loading and saving run
    /// inside an IsSerializingScope, so property setters can tell values read from a file apart
    /// from user edits.
    /// </summary>
    public static class ObjectXMLSerializer<T> where T : class
    {
        /// <summary>
        /// The file stream is disposed once deserialization returns or throws.
        /// </summary>
        public static T Load(string path)
        {
            using (var stream = File.OpenRead(path))
            {
                return Load(stream);
            }
        }

        public static T Load(Stream stream)
        {
            using (new IsSerializingScope())
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Document reads XML text; Binary reads the same XML written in the binary XML encoding.
        /// </summary>
        public static T Load(string path, SerializedFormat format)
        {
            if (format == SerializedFormat.Document)
            {
                return Load(path);
            }
            // XmlDictionaryReaderQuotas.Max lifts the reader's default size limits, so large
            // binary documents are not rejected.
            using (var stream = File.OpenRead(path))
            using (var reader = XmlDictionaryReader.CreateBinaryReader(stream, XmlDictionaryReaderQuotas.Max))
            using (new IsSerializingScope())
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }

        public static void Save(T serializableObject, string path, SerializedFormat format)
        {
            if (format == SerializedFormat.Document)
            {
                // The early return keeps the binary branch below from overwriting the file just
                // written as text.
                Save(serializableObject, path);
                return;
            }
            using (var stream = File.Create(path))
            using (var writer = XmlDictionaryWriter.CreateBinaryWriter(stream))
            using (new IsSerializingScope())
            {
                new XmlSerializer(typeof(T)).Serialize(writer, serializableObject);
            }
        }

        /// <summary>
        /// File.Create truncates an existing file, so a failure during serialization can leave it
        /// empty or partial.
        /// </summary>
        public static void Save(T serializableObject, string path)
        {
            using (var stream = File.Create(path))
            {
                Serialize(serializableObject, stream);
            }
        }

        /// <summary>
        /// Returns a MemoryStream holding the XML, rewound to its start; the caller disposes it.
        /// </summary>
        public static Stream Save(T serializableObject)
        {
            var stream = new MemoryStream();
            Serialize(serializableObject, stream);
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }

        /// <summary>
        /// The serializer is built from the runtime type, so a subclass instance comes back as that
        /// subclass and the cast to T still holds.
        /// </summary>
        public static T Clone(T serializableObject)
        {
            return (T)ObjectXMLSerializer.Clone(serializableObject);
        }

        private static void Serialize(T serializableObject, Stream stream)
        {
            using (new IsSerializingScope())
            {
                new XmlSerializer(typeof(T)).Serialize(stream, serializableObject);
            }
        }
    }
}
