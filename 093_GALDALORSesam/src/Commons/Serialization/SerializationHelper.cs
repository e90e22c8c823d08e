/*
 * Reads and writes objects of the type given per call with DataContractSerializer, passing the
 * known types from construction so that derived types may appear in the data. A fresh serializer
 * is built for every call and the caller's stream is left open. Deserialized objects that
 * implement IBindableObject get Bind called before they are returned.
 */
namespace GALDALOR.Sesam.Commons.Serialization
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Runtime.Serialization;

    public class SerializationHelper : ISerializer
    {
        private Type[] knownTypes;
        public SerializationHelper(IEnumerable<Type> knownSerializableTypes = null)
        {
            this.knownTypes = knownSerializableTypes != null ? knownSerializableTypes.ToArray() : new Type[0];
        }

        public void Serialize<T>(T o, Stream stream)
        {
            DataContractSerializer serializer = new DataContractSerializer(typeof(T), this.knownTypes);
            serializer.WriteObject(stream, o);
        }

        public T Deserialize<T>(Stream stream)
        {
            var serializer = new DataContractSerializer(typeof(T), this.knownTypes);
            var o = (T)serializer.ReadObject(stream);
            var bindable = o as IBindableObject;
            if (bindable != null)
            {
                bindable.Bind();
            }
            return o;
        }
    }
}
