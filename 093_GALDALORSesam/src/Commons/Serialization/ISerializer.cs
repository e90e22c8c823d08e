/*
 * Serializer contract whose methods pick the object type per call.
 */
namespace GALDALOR.Sesam.Commons.Serialization
{
    using System.IO;

    public interface ISerializer
    {
        void Serialize<T>(T o, Stream stream);

        T Deserialize<T>(Stream stream);
    }
}
