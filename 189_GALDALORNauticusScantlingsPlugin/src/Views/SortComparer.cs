/*
 * Shared comparer that reports every pair of items as equal. Instance creates it on first access
 * and returns that same object afterwards.
 */
using System.Collections;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    public class SortComparer : IComparer
    {
        private static SortComparer instance;

        public int Compare(object x, object y)
        {
            return 0;
        }

        public static SortComparer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new SortComparer();
                }

                return instance;
            }
        }
    }
}
