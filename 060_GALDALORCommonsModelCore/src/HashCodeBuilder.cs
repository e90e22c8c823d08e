/*
 * Folds a sequence's hash codes into one value, starting at 27 and multiplying by 13 before each
 * item is added, with null counting as 0.
 */
using System.Collections;
using System.Linq;

namespace GALDALOR.Commons.ModelCore
{
	public static class HashCodeBuilder
	{
		public static int GetHashCode(this IEnumerable objects)
		{
			return
				objects.Cast<object>()
					.Aggregate(27, (current, o) => current * 13 + (o == null ? 0 : o.GetHashCode()));
		}
	}

}
