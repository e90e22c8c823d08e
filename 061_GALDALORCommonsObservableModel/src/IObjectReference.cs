/*
 * Declares how an object is turned into a reference value and how that reference is resolved back
 * to an object.
 */
namespace GALDALOR.Commons.ObservableModel
{
    public interface IObjectReference<TReference>
    {
        TReference GetReference();
        object GetRealObject(TReference reference);
    }
}
