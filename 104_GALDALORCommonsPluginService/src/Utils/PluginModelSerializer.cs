using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Commons.Plugin.Service.Utils
{
    /// <summary>
    /// Writes a plugin model to a stream as XML and reads it back (public read-write properties
    /// not marked [XmlIgnore]).
    /// </summary>
    public class PluginModelSerializer<T> where T : class
    {
        private static XmlSerializer serializer;

        private static XmlSerializer Serializer => serializer ?? (serializer = new XmlSerializer(typeof(T)));

        public T Deserialize(Stream stream)
        {
            return (T)Serializer.Deserialize(stream);
        }

        public void Save(T model, Stream stream)
        {
            Serializer.Serialize(stream, model);
        }
    }
}
