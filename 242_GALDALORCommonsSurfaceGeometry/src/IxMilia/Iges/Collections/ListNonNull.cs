/*
 * List types that reject null items through the ListWithPredicates item predicate; the second also
 * passes a minimum count and a false flag.
 */
namespace IxMilia.Iges.Collections
{
    internal class ListNonNull<T> : ListWithPredicates<T>
    {
        public ListNonNull()
            : base(item => item != null, 0)
        {
        }
    }

    internal class ListNonNullWithMinimum<T> : ListWithPredicates<T>
    {
        public ListNonNullWithMinimum(int minimum)
            : base(item => item != null, minimum, false)
        {
        }
    }
}
