/*
 * Exposes mappings as read-only SortedDictionary properties keyed by int, so enumerating them
 * yields keys in ascending order.
 */
using System.Collections.Generic;
using OBBEBEX.Sesam.Sif.Decoder;

namespace OBBEBEX.Sesam.SuperElementResultLib
{
	public interface IMapFileInterpreter
	{
		/// <summary>
		/// Two levels: an outer int key selects an inner dictionary from int to an int pair.
		/// NodeMap has the same shape, and LoadMap's inner values are lists of int and double
		/// pairs.
		/// </summary>
		SortedDictionary<int, SortedDictionary<int, KeyValuePair<int, int>>> ElementMap { get; }
		SortedDictionary<int, SortedDictionary<int, List<KeyValuePair<int, double>>>> LoadMap { get; }
		SortedDictionary<int, SortedDictionary<int, KeyValuePair<int, int>>> NodeMap { get; }
		SortedDictionary<int, KeyValuePair<int, int>> SuperElementMap { get; }
		SortedDictionary<int, int> TopLevelInverseMap { get; }
		SortedDictionary<int, IResultTransformation> TransformationMap { get; }
	}
}
