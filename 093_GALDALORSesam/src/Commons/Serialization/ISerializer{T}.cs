/*
 * Serializer contract fixed to one type, writing to and reading from streams.
 */
namespace GALDALOR.Sesam.Commons.Serialization
{
    using System.IO;

    public interface ISerializer<T>
    {
        void Serialize(T o, Stream stream);

        T Deserialize(Stream stream);
    }
}
