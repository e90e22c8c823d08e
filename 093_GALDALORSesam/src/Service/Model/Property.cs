/*
 * Holds one named value that travels as an XML string inside a DataContract document, together
 * with the full name of the value's type. Before serialization the live value is written to XML
 * with XmlSerializer. After deserialization only the text and the type name exist, and the value
 * is rebuilt on first read by resolving the type name through the ITypeLookup in
 * TypeRegistry.Current.
 */
namespace GALDALOR.Sesam.Service.Model
{
    using System;
    using System.IO;
    using System.Runtime.Serialization;
    using System.Xml.Serialization;

    using TypeRegistry = GALDALOR.Sesam.Commons.TypeRegistry;

    [DataContract]
    public class Property : IEquatable<Property>
    {
        [DataMember]
        public string Name { get; set; }
        
        public object Value
        {
            get
            {
                // When the type cannot be resolved, data stays null, so each read returns null and
                // tries again.
                if (this.data == null && this.serializedData != null)
                {
                    this.DeserializeData();
                }
                return this.data;
            }

            set
            {
                this.data = value;
                this.serializedData = null;
                // Setting null also clears the type name.
                this.typeId = this.data != null ? this.data.GetType().FullName : null;
            }
        }

        [DataMember]
        private string typeId;

        [DataMember]
        private string serializedData;
        private object data;

        [OnSerializing]
        private void OnSerializing(StreamingContext streamingContext)
        {
            // A property that was deserialized but never read still has null data, so its original
            // XML is written back unchanged.
            if (this.data != null)
            {
                // Use Xml Serialization for best support for cross platform.
                using (Stream stream = new MemoryStream())
                {
                    XmlSerializer serializer = new XmlSerializer(this.data.GetType());
                    serializer.Serialize(stream, this.data);
                    stream.Seek(0, SeekOrigin.Begin);
                    using (var reader = new StreamReader(stream))
                    {
                        this.serializedData = reader.ReadToEnd();
                    }
                }
            }
        }

        [OnDeserialized]
        private void OnDeserialized(StreamingContext streamingContext)
        {
        }

        // Just in time deserializer (will be executed on demand).
        private void DeserializeData()
        {
            if (this.serializedData != null && this.serializedData != null)
            {
                // An ITypeLookup must be registered in TypeRegistry.Current before any
                // deserialized value is read.
                Type type = Commons.TypeRegistry.Current.Get<Commons.ITypeLookup>().GetType(this.typeId);

                if (type != null)
                {
                    using (Stream stream = new MemoryStream())
                    {
                        // The last argument leaves the stream open, so it can still be rewound and
                        // read after the writer is disposed and flushed.
                        using (StreamWriter writer = new StreamWriter(stream, new System.Text.UTF8Encoding(false), 1024, true))
                        {
                            writer.Write(this.serializedData);
                        }
                        stream.Seek(0, SeekOrigin.Begin);

                        var serializer = new XmlSerializer(type);
                        this.data = serializer.Deserialize(stream);
                    }    
                }
            }
        }

        public bool Equals(Property other)
        {
            // Compares the XML text when both sides have it and otherwise the values, which may
            // trigger deserialization on either side.
            return Name == other.Name && this.typeId == other.typeId
                && (this.serializedData != null && other.serializedData != null
                    ? this.serializedData == other.serializedData
                    : object.Equals(this.Value, other.Value));
        }

        public override bool Equals(object obj)
        {
            var other = obj as Property;
            return (other != null) && Equals(other);
        }

        public override int GetHashCode()
        {
            // Only Name and the type name feed the hash, so equal properties hash alike; two
            // "Size" properties of System.Int32 share a hash whatever their values.
            return Name.GetHashCode() ^ (this.typeId != null ? this.typeId.GetHashCode() : 0);
        }
    }
}
