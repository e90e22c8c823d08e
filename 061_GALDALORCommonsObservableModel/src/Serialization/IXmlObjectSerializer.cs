/*
 * Adds XmlWriter and XmlReader overloads to the stream-based Serialize and Deserialize of
 * IObjectSerializer.
 */
using System.Xml;

namespace GALDALOR.Commons.ObservableModel.Serialization
{
    public interface IXmlObjectSerializer : IObjectSerializer
    {
        void Serialize(ObservableObject graph, XmlWriter writer);
        ObservableObject Deserialize(XmlReader xmlReader);
    }
}
