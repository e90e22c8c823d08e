/*
 * Compares items by the integer built from the digits of a string that the accessor returns, so
 * "P2" sorts before "P10". The non-generic overload casts both arguments to T.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Comparers
{
    public class ScriptIdComparer<T> : IComparer, IComparer<T>
    {
        private readonly System.Func<T, string> _propertyAccessor;
        public ScriptIdComparer(System.Func<T, string> propertyAccessor)
        {
            _propertyAccessor = propertyAccessor;
        }

        public int Compare(object x, object y)
        {
            return Compare(_propertyAccessor(((T)x)), _propertyAccessor(((T)y)));
        }

        public int Compare(T x, T y)
        {
            return Compare(_propertyAccessor(x), _propertyAccessor(y));
        }
        public static int Compare(string x, string y)
        {
            // All digits are joined, so "P12S3" gives 123. A string without digits throws
            // FormatException, and too many digits throw OverflowException.
            int xInt = int.Parse(new string(x.Where(char.IsDigit).ToArray()));
            int yInt = int.Parse(new string(y.Where(char.IsDigit).ToArray()));

            return xInt.CompareTo(yInt);
        }
    }
}
