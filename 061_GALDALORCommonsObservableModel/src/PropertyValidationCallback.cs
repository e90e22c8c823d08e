/*
 * Callback signature for checking a candidate property value against its owner, with the outcome
 * reported through ValidationArgs.
 */
namespace GALDALOR.Commons.ObservableModel
{
    public delegate void ValidateValueCallback<TOwner, TProperty>(TOwner owner, TProperty value, ValidationArgs args);
}
