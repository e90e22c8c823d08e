/*
 * A boolean inspection callback and an interface that accepts one.
 */
namespace GALDALOR.BRIX.Rules
{
    public delegate bool Inspect<T>(T inspectionTarget);

    public interface IObjectInspect<T>
    {
        bool InspectObject(Inspect<T> inspectionAction);
    }
}
