/*
 * Callback signature that receives the typed owner of a changed property together with the change
 * arguments.
 */
namespace GALDALOR.Commons.ObservableModel
{
    public delegate void PropertyChangedCallback<TOwner>(TOwner sender, ObservablePropertyChangedEventArgs e);
}
