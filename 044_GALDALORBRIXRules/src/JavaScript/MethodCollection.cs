/*
 * Keyed collection of methods looked up by Name. Adding a second method with the same name throws
 * ArgumentException, and + adds in place and returns the same collection.
 */
using System.Collections.ObjectModel;

namespace GALDALOR.BRIX.Rules.JavaScript
{
	public class MethodCollection : KeyedCollection<string, Method>
	{
		protected override string GetKeyForItem(Method item)
		{
			return item.Name;
		}
		
		public static MethodCollection operator+(MethodCollection c, Method p)
		{
			c.Add(p);
			return c;
		}

		public bool ContainsKey(string methodName)
		{
			if (Dictionary == null)
			{
				return false;
			}
			return Dictionary.ContainsKey(methodName);
		}

	}
}
