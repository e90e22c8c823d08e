/*
 * Writes an ObservableObject graph to a stream and reads one back.
 */
using System.IO;

namespace GALDALOR.Commons.ObservableModel.Serialization
{
    public interface IObjectSerializer
    {
        void Serialize(ObservableObject graph, Stream stream);
        ObservableObject Deserialize(Stream stream);
    }
}
