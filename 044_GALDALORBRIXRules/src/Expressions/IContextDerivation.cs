/*
 * Declares how contexts nest. Derived contexts are registered and fetched by an object key, new
 * ones are made from a self object and an optional index, and the outer and root contexts are
 * exposed.
 */
namespace GALDALOR.BRIX.Rules.Expressions{
    public interface IContextDerivation
    {
        void RegisterDerivedContext(object key, IContext derivedContext);
        IContext GetDerivedContext(object key);
        IContext New(object self);
        IContext New(object index, object self);
        IContext OuterContext { get; }
        IContext RootContext { get; }
        IContext FindContext(object contextKey);
    }
}
