/*
 * Serializes objects to indented JSON and back, writing a type name for each object so that
 * polymorphic values come back as their concrete types. Both directions resolve those names
 * through a KnownTypesBinder built from the known types given at construction. Deserialize
 * finishes by calling Bind on a result that implements IBindableObject.
 */
namespace GALDALOR.Sesam.Commons.Serialization
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;

    using Newtonsoft.Json;

    public class JsonSerializationHelper : ISerializer
    {
        private Type[] knownTypes;
        public JsonSerializationHelper(IEnumerable<Type> knownSerializableTypes = null)
        {
            // A null list becomes an empty array, so the binder always gets a non-null sequence
            // and falls through to the registered type lookup.
            this.knownTypes = knownSerializableTypes != null ? knownSerializableTypes.ToArray() : new Type[0];
        }

        public void Serialize<T>(T o, Stream stream)
        {
            var settings = new JsonSerializerSettings()
                        {
                            TypeNameHandling = TypeNameHandling.Objects, 
                            Binder = new KnownTypesBinder(this.knownTypes)
                        };
            var serializedObject = JsonConvert.SerializeObject(o, Formatting.Indented, settings);
            // Disposing the writer also closes the caller's stream, so the stream cannot be used
            // after Serialize returns; the StreamReader in Deserialize closes it the same way.
            using (var writer = new StreamWriter(stream))
            {
                writer.Write(serializedObject);
            }
        }

        public T Deserialize<T>(Stream stream)
        {
            var settings = new JsonSerializerSettings()
                        {
                            TypeNameHandling = TypeNameHandling.Objects, 
                            Binder = new KnownTypesBinder(this.knownTypes)
                        };
            string serializedObject;
            using (var reader = new StreamReader(stream))
            {
                serializedObject = reader.ReadToEnd();
            }
            var obj = JsonConvert.DeserializeObject(serializedObject, typeof(T), settings);
            var bindable = obj as IBindableObject;
            if (bindable != null)
            {
                bindable.Bind();
            }
            return (T)obj;
        }
    }
}
