/*
 * Sorts an ObservableCollection in place. It sorts a copy, then moves each item into its sorted
 * slot with Move, so the same instance raises move notifications.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils
{
    public static class ObservableCollectionExtensions
    {
        public static void Sort<T>(this ObservableCollection<T> collection, Comparison<T> comparison)
        {
            var sortableList = new List<T>(collection);
            sortableList.Sort(comparison);

            for (int i = 0; i < sortableList.Count; i++)
            {
                // Slots before i are already final, so searching from i finds an unplaced match.
                // For example, [c,a,b] sorts to [a,b,c]: Move(1,0) gives [a,c,b], then Move(2,1)
                // gives [a,b,c].
                collection.Move(IndexOfFrom(collection, sortableList[i], i), i);
            }
        }

        private static int IndexOfFrom<T>(ObservableCollection<T> collection, T item, int start)
        {
            var comparer = EqualityComparer<T>.Default;
            for (int j = start; j < collection.Count; j++)
            {
                if (comparer.Equals(collection[j], item))
                {
                    return j;
                }
            }
            return -1;
        }
    }
}
