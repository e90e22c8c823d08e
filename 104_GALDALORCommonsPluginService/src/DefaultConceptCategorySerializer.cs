using System.IO;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Utils;

namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// The serializer a plugin registers for a concept category that needs no format of its own: the category as
    /// XML (see PluginModelSerializer); a category read back finishes its deserialization (references resolved),
    /// as the serialization service does for concepts.
    /// </summary>
    public class DefaultConceptCategorySerializer<T> : IConceptCategorySerializer where T : class, IConceptCategory
    {
        public IConceptCategory Deserialize(Stream stream)
        {
            var category = new PluginModelSerializer<T>().Deserialize(stream);
            (category as IRelationalObject)?.OnDeserialized();
            return category;
        }

        public void Serialize(Stream stream, IConceptCategory conceptCategory)
        {
            new PluginModelSerializer<T>().Save((T)conceptCategory, stream);
        }
    }
}
