/*
 * Declares hooks that an object receives before and after it is serialized and before and after it
 * is deserialized.
 */
namespace GALDALOR.Commons.ObservableModel
{
    public interface ISupportsCustomSerialization
    {
        void OnSerializing();
        void OnSerialized();
    }
    public interface ISupportsCustomDeserialization
    {
        void OnDeserializing();
        void OnDeserialized();
    }
}
