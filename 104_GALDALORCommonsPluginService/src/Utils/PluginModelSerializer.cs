using System.IO;
using System.Reflection;
using System.Xml.Serialization;

namespace GALDALOR.Commons.Plugin.Service.Utils
{
    /// <summary>
    /// Writes a plugin model to a stream as XML and reads it back (public read-write properties
    /// not marked [XmlIgnore]). A property a model type hides with one of the same name (as a
    /// category's typed Children hides CompositeConcept.Children) is written once, as the model
    /// type declares it.
    /// </summary>
    public class PluginModelSerializer<T> where T : class
    {
        private static XmlSerializer serializer;

        private static XmlSerializer Serializer => serializer ?? (serializer = new XmlSerializer(typeof(T), HiddenBaseMembersIgnored()));

        public T Deserialize(Stream stream)
        {
            return (T)Serializer.Deserialize(stream);
        }

        public void Save(T model, Stream stream)
        {
            Serializer.Serialize(stream, model);
        }

        private static XmlAttributeOverrides HiddenBaseMembersIgnored()
        {
            var overrides = new XmlAttributeOverrides();
            const BindingFlags declared = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            foreach (var property in typeof(T).GetProperties(declared))
            {
                for (var baseType = typeof(T).BaseType; baseType != null && baseType != typeof(object); baseType = baseType.BaseType)
                {
                    var hidden = baseType.GetProperty(property.Name, declared);
                    if (hidden != null && hidden.PropertyType != property.PropertyType)
                    {
                        overrides.Add(baseType, hidden.Name, new XmlAttributes { XmlIgnore = true });
                    }
                }
            }
            return overrides;
        }
    }
}
