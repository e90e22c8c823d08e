/*
 * Keeps panel objects in ascending CurveDistance order: Add, AddRange and updateCurveDistance
 * re-sort after changing the list, so getObjectAt can hand its search to a fresh iterator that
 * depends on that order.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class MPanelCollection<T>: MList<T>
    	where T : MPanelObject
    {
		public T getObjectAt(double testCurveDistance, MEnumComparison flag)
		{
			return InitIterator().getObjectAt(testCurveDistance, flag);
		}
		
		public void updateCurveDistance()
		{
			foreach (T item in this)
			{
				if (item != null)
				{
					item.updateCurveDistance();			
				}
			}
			// Recomputed distances can reorder the items, so the sort has to follow the update
			// loop.
			Sort();
		}

		public void Sort()
		{
			base.Sort(Compare);
		}

		private int Compare(T item1, T item2)
		{
			if (item1.CurveDistance < item2.CurveDistance)
				return -1;
			else if (item1.CurveDistance > item2.CurveDistance )
				return 1;
			else
				return 0;
		}
		
		public new void Add(T item)
		{
			base.Add(item);
			Sort();
		}
		
		public new void AddRange(IEnumerable<T> items)
		{
			base.AddRange(items);
			Sort();
		}

		public MPanelIterator<T> InitIterator()
		{
			return new MPanelIterator<T>(this);
		}
	}
}
