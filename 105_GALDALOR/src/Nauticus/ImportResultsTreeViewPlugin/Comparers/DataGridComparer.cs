/*
 * Supplies comparers for sorting grid data. One reverses the order of any wrapped comparer. The
 * other orders items by the number formed from the digits of a string property, which it reads
 * through a caller-supplied accessor. ScriptIdComparer's non-generic and generic Compare both
 * route through the same static string comparison, so the two interfaces give the same order.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Comparers
{
    public class DescendingComparer : IComparer
    {
        private readonly IComparer _comparer;

        public DescendingComparer(IComparer comparer)
        {
            _comparer = comparer;
        }

        #region Implementation of IComparer

        public int Compare(object x, object y)
        {
            // Negation flips the sign: 3 becomes -3 and 0 stays 0, while a wrapped result of
            // int.MinValue stays int.MinValue under unchecked negation.
            return -_comparer.Compare(x, y);
        }

        #endregion Implementation of IComparer
    }

    public class ScriptIdComparer<T> : IComparer, IComparer<T>
    {
        private readonly System.Func<T, string> _propertyAccessor;

        public ScriptIdComparer(System.Func<T, string> propertyAccessor)
        {
            _propertyAccessor = propertyAccessor;
        }

        #region Implementation of IComparer

        public int Compare(object x, object y)
        {
            // Casts to T, so an item of any other type throws InvalidCastException.
            return Compare(_propertyAccessor((T)x), _propertyAccessor((T)y));
        }

        #endregion Implementation of IComparer

        #region Implementation of IComparer<in T>

        public int Compare(T x, T y)
        {
            return Compare(_propertyAccessor(x), _propertyAccessor(y));
        }

        #endregion Implementation of IComparer<in T>

        public static int Compare(string x, string y)
        {
            // All digits anywhere in the string are joined, so "A1B2" compares as 12. A string
            // with no digits, or a null one, sorts before any number; a digit run too long for an
            // int overflows and throws.
            var nrExtractedX = ExtractNumber(x);
            var nrExtractedY = ExtractNumber(y);

            // Nullable.Compare treats two nulls as equal, so two digit-less strings tie, as do
            // "A01" and "1B", which both give 1.
            return System.Nullable.Compare(nrExtractedX, nrExtractedY);
        }

        private static int? ExtractNumber(string s)
        {
            if (s == null)
                return null;
            // char.IsDigit also accepts non-ASCII decimal digits, which int.Parse rejects with
            // FormatException.
            var digits = new string((from c in s where char.IsDigit(c) select c).ToArray());
            return digits.Length == 0 ? null : int.Parse(digits);
        }
    }
}
