/*
 * Wraps a single value of type T so it can be ordered and compared through ICompareIndex alongside
 * two- and three-value keys. Every comparison uses Comparer<T>.Default on X, so the order is T's
 * own. When compared as object, a one-value index sorts before a pair, a triplet or any other
 * object, and only weighs X against another one-value index. The equality operators use the
 * comparer while GetHashCode uses EqualityComparer<T>.Default, so the two agree only where T's
 * comparer and equality agree.
 */
using System;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
#pragma warning disable CA1035 // ICollection<T> implementations should implement System.IDisposable

    /// <summary>
    /// A mechanism for ordering an enumerEnumeration of values according to certain criteria
    /// </summary>
    public struct ComparableIndex<T>
        : IComparable<ComparableIndex<T>>, ICompareIndex, IComparable
    {
        public int CompareTo(object obj)
        {
            switch (obj)
            {
                // A null argument falls to the default branch and also yields -1.
                case ComparableIndex<T> _: return CompareTo((ComparableIndex<T>)obj);
                case ComparablePair<T> _: return -1;
                case ComparableTriplet<T> _: return -1;
                default: return -1;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Requires the exact runtime type, so a boxed ComparableIndex with a different T never
            // matches.
            return obj.GetType() == GetType() && this == (ComparableIndex<T>)obj;
        }

        public override int GetHashCode()
        {
            return EqualityComparer<T>.Default.GetHashCode(X);
        }

        public ComparableIndex(T x)
        {
            X = x;
        }

        public T X { get; }

        public static bool operator ==(ComparableIndex<T> p1, ComparableIndex<T> p2)
        {
            return Comparer<T>.Default.Compare(p1.X, p2.X) == 0;
        }

        public static bool operator !=(ComparableIndex<T> p1, ComparableIndex<T> p2)
        {
            return !(p1 == p2);
        }

        public static bool operator >(ComparableIndex<T> p1, ComparableIndex<T> p2)
        {
            return Comparer<T>.Default.Compare(p1.X, p2.X) > 0;
        }

        public static bool operator <(ComparableIndex<T> p1, ComparableIndex<T> p2)
        {
            return Comparer<T>.Default.Compare(p1.X, p2.X) < 0;
        }

        public int CompareTo(ComparableIndex<T> other)
        {
            return Comparer<T>.Default.Compare(X, other.X);
        }

        public static bool operator <=(ComparableIndex<T> p1, ComparableIndex<T> p2)
        {
            return !(p1 > p2);
        }

        public static bool operator >=(ComparableIndex<T> p1, ComparableIndex<T> p2)
        {
            return !(p1 < p2);
        }

        int IComparable<ComparableIndex<T>>.CompareTo(ComparableIndex<T> other)
        {
            return CompareTo(other);
        }

        public bool Equal(ICompareIndex idx)
        {
            // An argument that is not a ComparableIndex<T>, or is null, becomes the default index
            // holding default(T). For int, an index holding 0 is then Equal to any pair or
            // triplet.
            var p = idx as ComparableIndex<T>? ?? default;

            return Comparer<T>.Default.Compare(X, p.X) == 0;
        }

        public bool NotEqual(ICompareIndex idx)
        {
            var p = idx as ComparableIndex<T>? ?? default;

            return Comparer<T>.Default.Compare(X, p.X) != 0;
        }

        public bool LessThan(ICompareIndex idx)
        {
            var p = idx as ComparableIndex<T>? ?? default;

            return Comparer<T>.Default.Compare(X, p.X) < 0;
        }

        /// <summary>
        /// Built as the negation of GreaterThan, so it is true whenever GreaterThan is false,
        /// including for converted arguments of another type.
        /// </summary>
        public bool LessThanOrEqual(ICompareIndex idx)
        {
            return !GreaterThan(idx);
        }

        public bool GreaterThan(ICompareIndex idx)
        {
            var p = idx as ComparableIndex<T>? ?? default;

            return Comparer<T>.Default.Compare(X, p.X) > 0;
        }

        public bool GreaterThanOrEqual(ICompareIndex idx)
        {
            return !LessThan(idx);
        }
    }
}
