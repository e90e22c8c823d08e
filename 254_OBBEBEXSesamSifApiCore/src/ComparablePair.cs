/*
 * Orders two values of type T lexicographically: X decides, and Y only breaks a tie in X.
 * Comparer<T>.Default does every comparison, in CompareTo and in three private helpers for equal,
 * greater and smaller. These helpers back the operators and the ICompareIndex methods, and the
 * remaining operators are negations of them. When compared as object, a pair sorts after a
 * one-value index and before a triplet or any other object. ComparableTriplet uses a pair of its Y
 * and Z as the tie-break after its own X, so this order also ranks a triplet's second and third
 * members.
 */
using System;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// A mechanism for ordering an enumerEnumeration of values according to certain criteria
    /// </summary>
    public struct ComparablePair<T> :
        IComparable<ComparablePair<T>>, ICompareIndex, IComparable
    {
        public int CompareTo(object obj)
        {
            switch (obj)
            {
                case ComparableIndex<T> _: return 1;
                case ComparablePair<T> _: return CompareTo((ComparablePair<T>)obj);
                case ComparableTriplet<T> _: return -1;
                default: return -1;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Goes through the comparer-based == operator, so equality follows Comparer<T>.Default
            // rather than T.Equals.
            return obj is ComparablePair<T> p && this == p;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Scaling X's hash before xoring in Y's keeps swapped pairs apart: for int, (1,2)
                // gives 397 xor 2 = 399, while (2,1) gives 794 xor 1 = 795. unchecked lets the
                // product wrap on overflow.
                return (EqualityComparer<T>.Default.GetHashCode(X) * 397) ^ EqualityComparer<T>.Default.GetHashCode(Y);
            }
        }

        public ComparablePair(T x, T y)
        {
            X = x;
            Y = y;
        }

        public T X { get; }
        public T Y { get; }

        public static bool operator ==(ComparablePair<T> p1, ComparablePair<T> p2)
        {
            return IsEqualToTheOther(p1, p2);
        }

        public static bool operator >(ComparablePair<T> p1, ComparablePair<T> p2)
        {
            return IsGreaterThanTheOther(p1, p2);
        }

        public static bool operator >=(ComparablePair<T> p1, ComparablePair<T> p2)
        {
            return !(p1 < p2);
        }

        /// <summary>
        /// Written out in full, yet it gives the same result as negating ==: false only when both X
        /// and Y compare as 0.
        /// </summary>
        public static bool operator !=(ComparablePair<T> p1, ComparablePair<T> p2)
        {
            var isInequal = true;

            var xComparisonResult = Comparer<T>.Default.Compare(p1.X, p2.X);
            var yComparisonResult = Comparer<T>.Default.Compare(p1.Y, p2.Y);

            if (xComparisonResult == 0 && yComparisonResult == 0)
            {
                isInequal = false;
            }

            return isInequal;
        }

        public static bool operator <(ComparablePair<T> p1, ComparablePair<T> p2)
        {
            return IsSmallerThanTheOther(p1, p2);
        }

        public static bool operator <=(ComparablePair<T> p1, ComparablePair<T> p2)
        {
            return !(p1 > p2);
        }

        /// <summary>
        /// The result is always -1, 0 or 1, whatever magnitude the comparer returns. For (1,5)
        /// against (1,9), X ties and Y is smaller, giving -1. For (2,0) against (1,9), X alone
        /// gives 1.
        /// </summary>
        public int CompareTo(ComparablePair<T> other)
        {
            var first = Comparer<T>.Default.Compare(X, other.X);
            var second = 0;

            if (first == 0)
            {
                var y = Comparer<T>.Default.Compare(Y, other.Y);
                if (y < 0)
                {
                    second = -1;
                }
                else if (y > 0)
                {
                    second = 1;
                }
            }
            else if (first < 0)
            {
                second = -1;
            }
            else if (first > 0)
            {
                second = 1;
            }

            return second;
        }

        int IComparable<ComparablePair<T>>.CompareTo(ComparablePair<T> other)
        {
            return CompareTo(other);
        }

        public bool Equal(ICompareIndex idx)
        {
            // An argument that is not a pair, or is null, becomes default(ComparablePair<T>),
            // whose X and Y are default(T). For int, (0,0).Equal of any non-pair index is
            // therefore true.
            var p = idx as ComparablePair<T>? ?? default;
            return IsEqualToTheOther(this, p);
        }

        public bool NotEqual(ICompareIndex idx)
        {
            return !Equal(idx);
        }

        public bool LessThan(ICompareIndex idx)
        {
            var p = idx as ComparablePair<T>? ?? default;
            return IsSmallerThanTheOther(this, p);
        }

        /// <summary>
        /// Negation of the greater test, so for an argument that is not a pair the answer comes
        /// from comparing with the default pair.
        /// </summary>
        public bool LessThanOrEqual(ICompareIndex idx)
        {
            var p = idx as ComparablePair<T>? ?? default;
            return !IsGreaterThanTheOther(this, p);
        }

        public bool GreaterThan(ICompareIndex idx)
        {
            var p = idx as ComparablePair<T>? ?? default;
            return IsGreaterThanTheOther(this, p);
        }

        public bool GreaterThanOrEqual(ICompareIndex idx)
        {
            var p = idx as ComparablePair<T>? ?? default;
            return !IsSmallerThanTheOther(this, p);
        }

        private static bool IsEqualToTheOther(ComparablePair<T> p1, ComparablePair<T> p2)
        {
            var isEqualToTheOther = false;

            var xComparisonResult = Comparer<T>.Default.Compare(p1.X, p2.X);
            var yComparisonResult = Comparer<T>.Default.Compare(p1.Y, p2.Y);

            if (xComparisonResult == 0 && yComparisonResult == 0 )
            {
                isEqualToTheOther = true;
            }

            return isEqualToTheOther;
        }

        /// <summary>
        /// Y is read only when X ties, so Y never overrides an X difference: (2,0) &gt; (1,9) is
        /// true.
        /// </summary>
        private static bool IsGreaterThanTheOther(ComparablePair<T> p1, ComparablePair<T> p2)
        {
            var isGreater = false;

            var xComparisonResult = Comparer<T>.Default.Compare(p1.X, p2.X);

            if (xComparisonResult == 0)
            {
                var yComparisonResult = Comparer<T>.Default.Compare(p1.Y, p2.Y);
                if (yComparisonResult > 0)
                {
                    isGreater = true;
                }
            }
            else if (xComparisonResult > 0)
            {
                isGreater = true;
            }

            return isGreater;
        }

        /// <summary>
        /// Mirror of the greater test: (1,3) is smaller than (1,4) by Y, and (0,9) is smaller than
        /// (1,0) by X alone.
        /// </summary>
        private static bool IsSmallerThanTheOther(ComparablePair<T> p1, ComparablePair<T> p2)
        {
            var isSmaller = false;

            var comparisonResult = Comparer<T>.Default.Compare(p1.X, p2.X);

            if (comparisonResult == 0)
            {
                var comparison = Comparer<T>.Default.Compare(p1.Y, p2.Y);
                if (comparison < 0)
                {
                    isSmaller = true;
                }
            }
            else if (comparisonResult < 0)
            {
                isSmaller = true;
            }
            return isSmaller;
        }
    }
}
