/*
 * Orders three values of type T by X first and, on a tie, by the pair (Y, Z), which the
 * constructor builds once and stores as PairYZ. The ordering of Y and Z is therefore delegated to
 * ComparablePair. The operators and ICompareIndex methods run through private equal, greater and
 * smaller helpers, and the rest are negations of them. When compared as object, a triplet sorts
 * after one-value indexes and pairs and before any other object. Equals uses T.Equals on each
 * member while == uses Comparer<T>.Default, so the two can differ for a T whose comparer and
 * Equals disagree.
 */
using System;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// A mechanism for ordering an enumerEnumeration of values according to certain criteria
    /// </summary>
    public struct ComparableTriplet<T>
        : IComparable<ComparableTriplet<T>>, ICompareIndex, IComparable
    {
        public int CompareTo(object obj)
        {
            switch (obj)
            {
                case ComparableIndex<T> _: return 1;
                case ComparablePair<T> _: return 1;
                case ComparableTriplet<T> _: return CompareTo((ComparableTriplet<T>)obj);
                default: return -1;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            // Calls X.Equals directly, so a null X of a reference type T throws a
            // NullReferenceException here.
            return obj is ComparableTriplet<T> t && (X.Equals(t.X) && Y.Equals(t.Y) && Z.Equals(t.Z));
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // PairYZ's hash already mixes Y and Z, and X, Y and Z are then folded in again one
                // after another.
                var hashCode = PairYZ.GetHashCode();
                hashCode = (hashCode * 397) ^ EqualityComparer<T>.Default.GetHashCode(X);
                hashCode = (hashCode * 397) ^ EqualityComparer<T>.Default.GetHashCode(Y);
                hashCode = (hashCode * 397) ^ EqualityComparer<T>.Default.GetHashCode(Z);
                return hashCode;
            }
        }

        public override string ToString()
        {
            // Members are joined with a comma and a space; a null member becomes an empty string
            // in the concatenation.
            return X + ", " + Y + ", " + Z;
        }

        public ComparableTriplet(T x, T y, T z)
        {
            X = x;
            Y = y;
            Z = z;
            // PairYZ is fixed here. A default triplet also has a default pair, whose Y and Z equal
            // default(T), so the pair stays consistent with Y and Z.
            PairYZ = new ComparablePair<T>(y, z);
        }

        public ComparablePair<T> PairYZ { get; }

        public T X { get; }
        public T Y { get; }
        public T Z { get; }

        public static bool operator ==(ComparableTriplet<T> p1, ComparableTriplet<T> p2)
        {
            return IsEqualToTheOther(p1, p2);
        }

        public static bool operator >(ComparableTriplet<T> p1, ComparableTriplet<T> p2)
        {
            return IsGreaterThanTheOther(p1, p2);
        }

        public static bool operator >=(ComparableTriplet<T> p1, ComparableTriplet<T> p2)
        {
            return !(p1 < p2);
        }
        public static bool operator !=(ComparableTriplet<T> p1, ComparableTriplet<T> p2)
        {
            return !IsEqualToTheOther(p1, p2);
        }

        public static bool operator <(ComparableTriplet<T> p1, ComparableTriplet<T> p2)
        {
            return IsSmallerThanTheOther(p1, p2);
        }

        public static bool operator <=(ComparableTriplet<T> p1, ComparableTriplet<T> p2)
        {
            return !(p1 > p2);
        }

        public int CompareTo(ComparableTriplet<T> other)
        {
            var comparison = Comparer<T>.Default.Compare(X, other.X);
            if (comparison > 0) { return 1; }
            if (comparison < 0) { return -1; }
            // A tie on X defers to the pair: for (1,2,3) against (1,2,7), X ties and (2,3) against
            // (2,7) gives -1.
            return PairYZ.CompareTo(other.PairYZ);
        }

        int IComparable<ComparableTriplet<T>>.CompareTo(ComparableTriplet<T> other)
        {
            return CompareTo(other);
        }

        public bool Equal(ICompareIndex idx)
        {
            // An argument that is not a triplet, or is null, becomes
            // default(ComparableTriplet<T>).
            var t = idx as ComparableTriplet<T>? ?? default;
            return IsEqualToTheOther(this, t);
        }

        public bool NotEqual(ICompareIndex idx)
        {
            return !Equal(idx);
        }

        public bool LessThan(ICompareIndex idx)
        {
            var t = idx as ComparableTriplet<T>? ?? default;
            return IsSmallerThanTheOther(this, t);
        }

        public bool LessThanOrEqual(ICompareIndex idx)
        {
            var t = idx as ComparableTriplet<T>? ?? default;
            return !IsGreaterThanTheOther(this, t);
        }

        /// <summary>
        /// Not less-or-equal reduces to the greater test against the same converted argument.
        /// </summary>
        public bool GreaterThan(ICompareIndex idx)
        {
            return !LessThanOrEqual(idx);
        }

        public bool GreaterThanOrEqual(ICompareIndex idx)
        {
            return !LessThan(idx);
        }

        private static bool IsEqualToTheOther(ComparableTriplet<T> p1, ComparableTriplet<T> p2)
        {
            var isEqualToTheOther = false;

            var xComparisonResult = Comparer<T>.Default.Compare(p1.X, p2.X);
            var yComparisonResult = Comparer<T>.Default.Compare(p1.Y, p2.Y);
            var zComparisonResult = Comparer<T>.Default.Compare(p1.Z, p2.Z);

            if (xComparisonResult == 0 && yComparisonResult == 0 && zComparisonResult == 0)
            {
                isEqualToTheOther = true;
            }

            return isEqualToTheOther;
        }

        private static bool IsGreaterThanTheOther(ComparableTriplet<T> p1, ComparableTriplet<T> p2)
        {
            var isGreater = false;
            var xComparisonResult = Comparer<T>.Default.Compare(p1.X, p2.X);

            if (xComparisonResult == 0)
            {
                // The other pair is boxed as ICompareIndex here and unboxed again inside
                // GreaterThan.
                return p1.PairYZ.GreaterThan(p2.PairYZ);
            }
            else
            {
                if (xComparisonResult > 0)
                {
                    isGreater = true;
                }
                return isGreater;
            }

        }

        private static bool IsSmallerThanTheOther(ComparableTriplet<T> p1, ComparableTriplet<T> p2)
        {
            var isSmaller = false;
            var xComparisonResult = Comparer<T>.Default.Compare(p1.X, p2.X);

            if (xComparisonResult == 0)
            {
                // Y and Z decide only when X ties: (1,9,9) < (2,0,0) is true from X alone.
                return p1.PairYZ.LessThan(p2.PairYZ);
            }
            else
            {
                if (xComparisonResult < 0)
                {
                    isSmaller = true;
                }
                return isSmaller;
            }
        }
    }
}
