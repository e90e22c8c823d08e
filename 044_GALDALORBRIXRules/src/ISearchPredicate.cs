/*
 * A generic yes-or-no match test applied to objects of type T.
 */
namespace GALDALOR.BRIX.Rules
{
    public interface ISearchPredicate<T>
    {
        bool Matches(T o);
    }
}
