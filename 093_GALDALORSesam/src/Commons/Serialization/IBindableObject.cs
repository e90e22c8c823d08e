/*
 * Hook that the serializers call on each object right after deserialization.
 */
namespace GALDALOR.Sesam.Commons.Serialization
{
    public interface IBindableObject
    {
        void Bind();
    }
}
