/*
 * Serializes ObservableObject graphs to an XmlWriter or to a stream, and reads them back from a
 * stream, in a chosen SerializationFormat.
 */
using System.IO;
using System.Xml;

namespace GALDALOR.Commons.ObservableModel.Serialization
{
    public interface ISerializationService
    {
        void Serialize(ObservableObject observableObject, XmlWriter xmlWriter);

        void Serialize(ObservableObject observableObject, Stream stream, SerializationFormat format);
        
        /// <summary>
        /// The generic form constrains the returned type to an ObservableObject subtype.
        /// </summary>
        TObservableObject Deserialize<TObservableObject>(Stream stream, SerializationFormat format) where TObservableObject:ObservableObject;

        ObservableObject Deserialize(Stream stream, SerializationFormat format);
    }
}
