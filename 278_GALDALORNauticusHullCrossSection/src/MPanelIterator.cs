using System.Collections.Generic;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
	public class MPanelIterator<T> : MContainerIterator<T>
    	where T : MPanelObject
    {
		public MPanelIterator(List<T> list): base(list)
		{
		}

		/// <summary>
		/// Returns the object whose CurveDistance equals testCurveDistance; otherwise LEQ gives the
		/// last object before it, GEQ the first after it, and NEAREST the closer of the two,
		/// preferring the one after on a tie. Assumes the list is sorted by CurveDistance.
		/// </summary>
		public T getObjectAt(double testCurveDistance, MEnumComparison flag)
		{ 
			Restart();
		
			bool bBefore = false; // Only some is before. Some equals or are after.
			T findBefore = null;
			
			// Walks from the start while objects lie strictly before the test distance, so the
			// loop stops on the first object at or after it, or at the end.
			while (Current() != null && testCurveDistance > Current().CurveDistance)
			{
				bBefore = true;
				findBefore = Current(); 
				MoveNext();
			}
			
			T findAfter = Current(); 
			bool bAfter = Current() != null;
			
			// Exact equality of doubles; a distance off by rounding falls through to the
			// comparison flag instead of hitting here.
			if (bAfter && findAfter.CurveDistance == testCurveDistance) // Has found a hit!
			{									
				return findAfter;
			}
			switch (flag)
			{
				case MEnumComparison.LEQ:
					if (bBefore)
					{
						return findBefore; 
					}
					else
					{
						return null;
					}
				case MEnumComparison.GEQ:
					if (bAfter)
					{
						return findAfter;
					}
					else
					{
						return null;
					}
				// NEAREST compares distances: with objects at 1.0 and 5.0 and a test of
				// 1.1, it returns the one at 1.0.
				case MEnumComparison.NEAREST:
					if (bAfter && (!bBefore || findAfter.CurveDistance - testCurveDistance <= testCurveDistance - findBefore.CurveDistance))
					{
						return findAfter;
					}
					else if (bBefore)
					{
						return findBefore;
					}
					else
					{
						return null;
					}
			}
			// Reached only for a flag value not handled above.
			return null;
		}

		/// <summary>
		/// Advances the same iterator in place and returns it, so both pre- and post-increment
		/// leave it moved.
		/// </summary>
		public static MPanelIterator<T> operator ++(MPanelIterator<T> it)
		{
			it.MoveNext();
			return it;
		}
	}	
}
