/*
 * Fixes the DataContract serializer to one type T and offers both a byte-array form and a stream
 * form of each direction. Every call builds its own serializer from the known types. Both
 * Deserialize overloads call Bind on a result that implements IBindableObject, and the byte-array
 * forms only wrap a MemoryStream around the same serializer steps.
 */
namespace GALDALOR.Sesam.Commons.Serialization
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;

    /// <summary>
    /// Helper utility for serializing and deserializing messages in the <see cref="DataContractSerializer"/> format.
    /// </summary>
    /// <typeparam name="T">Object of type <typeparamref name="T"/> to serialize or deserialize.</typeparam>
    public class SerializationHelper<T> : ISerializer<T> where T : new()
    {
        private IEnumerable<Type> knownTypes;

        public SerializationHelper()
        {
            this.knownTypes = new Type[0];
        }
        
        public SerializationHelper(IEnumerable<Type> knownSerializableTypes)
        {
            // The sequence is stored as given rather than copied, so it is enumerated again each
            // time a serializer is built.
            this.knownTypes = knownSerializableTypes;
        }

        public byte[] Serialize(T o)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T), this.knownTypes);
            using (MemoryStream stream = new MemoryStream())
            {
                serializer.WriteObject(stream, o);
                stream.Seek(0, SeekOrigin.Begin);
                // ToArray returns the whole buffer regardless of position, so the array holds the
                // complete document.
                return stream.ToArray();
            }
        }

        public void Serialize(T o, Stream stream)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T), this.knownTypes);
            serializer.WriteObject(stream, o);
        }

        public T Deserialize(byte[] serializedObject)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T), this.knownTypes);
            T newObject;
            using (MemoryStream stream = new MemoryStream())
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // BinaryWriter writes the raw bytes with no length prefix, so the stream holds
                    // exactly the input; it is rewound because writing leaves the position at the
                    // end.
                    writer.Write(serializedObject);

                    stream.Seek(0, SeekOrigin.Begin);
                    newObject = (T) serializer.ReadObject(stream);
                }
            }

            var bindable = newObject as IBindableObject;
            if (bindable != null)
            {
                bindable.Bind();
            }
            return newObject;
        }

        public T Deserialize(Stream stream)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T), this.knownTypes);
            var newObject = (T)serializer.ReadObject(stream);

            var bindable = newObject as IBindableObject;
            if (bindable != null)
            {
                bindable.Bind();
            }
            return newObject;
        }
    }
}
