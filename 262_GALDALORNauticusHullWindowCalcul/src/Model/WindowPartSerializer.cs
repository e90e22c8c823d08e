/*
 * WindowPartSerializer converts a WindowPart to and from XML with XmlSerializer, building a new
 * serializer on every call. Deserialize casts the result to WindowPart, so the stream must hold a
 * WindowPart document.
 */
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

using System.IO;
using System.Xml.Serialization;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model
{
    class WindowPartSerializer : IConceptCategorySerializer
    {

        public IConceptCategory Deserialize(Stream stream)
        {
            // A document whose root is not a WindowPart makes XmlSerializer throw before the cast
            // is reached.
            XmlSerializer serializer = new XmlSerializer(typeof(WindowPart));
            return (WindowPart)serializer.Deserialize(stream);
        }

        public void Serialize(Stream stream, IConceptCategory conceptCategory)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(WindowPart));
            serializer.Serialize(stream, conceptCategory);
        }

        public WindowPartSerializer()
        {
        }

    }
}
