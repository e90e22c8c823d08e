/*
 * Keyed collection of properties looked up by Name. Adding a duplicate name throws
 * ArgumentException, and + adds in place and returns the same collection.
 */
using System.Collections.ObjectModel;

namespace GALDALOR.BRIX.Rules.JavaScript
{
	public class PropertyCollection : KeyedCollection<string, Property>
	{
		protected override string GetKeyForItem(Property item)
		{
			return item.Name;
		}

		public static PropertyCollection operator+(PropertyCollection c, Property p)
		{
			c.Add(p);
			return c;
		}
		
		public bool ContainsKey(string propertyName)
		{
			if (Dictionary == null)
			{
				return false;
			}
			return Dictionary.ContainsKey(propertyName);
		}

	}
}
