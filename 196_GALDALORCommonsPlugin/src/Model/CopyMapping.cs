/*
 * Records which copies were made from which originals, in three tables: one copy per original,
 * several copies per original, and one copy per scripting variable name of the original. Callers
 * register pairs with the Add methods and later look up copies by original or by variable name, or
 * list all pairs of a given type. Lookups return null or false on a null original, an unknown key
 * or a copy of another type rather than throwing. Add merges another instance, and
 * GetCopyToOriginalMapping builds an instance keyed the other way round.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Model
{
	/// <summary>
	/// Remembering origins for the purpose of detecting the moment when model user wish to 
	/// can re-copy model's elements (to reflect certain operation execution), 
	/// which won't through the drag-drop operation unless perform the extra interaction, to help to enable such ability
	/// </summary>
	public class CopyMapping : ICopyMappings
	{
		private readonly Dictionary<object, object> oneToOneCopies = new Dictionary<object, object>();
		private readonly Dictionary<object, List<object>> oneToManyCopies = new Dictionary<object, List<object>>();

		// Cross model mapping where new copies is in a different model
		private readonly Dictionary<string, object> oneToOneCopiesUsingScriptableName = new Dictionary<string, object>();

		/// <summary>
		/// The first copy registered for an original wins in both tables; later calls with the same
		/// original or variable name leave them unchanged, so ReplaceNewMapping is the way to
		/// overwrite.
		/// </summary>
		public void AddNewMapping<T>(T original, T copy) where T : class
		{
			if (!oneToOneCopies.ContainsKey(original))
			{
				oneToOneCopies.Add(original, copy);
			}

			var scriptableOriginal = original as IScriptableObject;
			if (scriptableOriginal != null && scriptableOriginal.GetVariableName() != null && !oneToOneCopiesUsingScriptableName.ContainsKey(scriptableOriginal.GetVariableName()))
			{
				oneToOneCopiesUsingScriptableName.Add(scriptableOriginal.GetVariableName(), copy);
			}
		}

		public void ReplaceNewMapping<T>(T original, T copy) where T : class
		{
			// Only overwrites an existing entry and never adds one; the variable-name table is
			// left untouched.
			if (oneToOneCopies.ContainsKey(original))
			{
				oneToOneCopies[original] = copy;
			}
		}

		public void AddNewOneToManyMapping<T>(T original, T copy) where T : class
		{
			// Duplicates are kept, so adding the same copy twice lists it twice.
			if (!oneToManyCopies.ContainsKey(original))
			{
				oneToManyCopies.Add(original, new List<object> { copy });
			}
			else
			{
				oneToManyCopies[original].Add(copy);
			}
		}

		public void AddNewOneToManyMapping<T>(T original, List<T> copy) where T : class
		{
			if (!oneToManyCopies.ContainsKey(original))
			{
				// The stored list is a new list, so later changes to copy do not reach it; OfType
				// drops null elements.
				oneToManyCopies.Add(original, copy.OfType<object>().ToList());
				return;
			}

			foreach (var obj in copy)
			{
				// Later calls only append items that are not already listed, e.g. existing [a,b]
				// plus [b,c] gives [a,b,c].
				if (!oneToManyCopies[original].Contains(obj))
				{
					oneToManyCopies[original].Add(obj);
				}
			}
		}

		public T GetCopy<T>(T original) where T : class
		{
			if (original == null) return null;

			object objCopy = null;
			if (oneToOneCopies.TryGetValue(original, out objCopy))
			{
				return objCopy as T;
			}

			return null;
		}

		public bool TryGetCopy<T>(T original, out T copy) where T : class
		{
			copy = null;
			if (original == null)
				return false;

			object objCopy = null;
			if (oneToOneCopies.TryGetValue(original, out objCopy))
			{
				// A stored copy of another type makes the as-cast yield null, so this returns
				// false, just as for a missing key.
				copy = objCopy as T;
				if (copy != null)
					return true;
				else
					return false;
			}

			return false;
		}

		/// <summary>
		/// Using script to found the new copies
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="originalScriptableName"></param>
		/// <param name="service"></param>
		/// <returns>Copy that is in the script</returns>
		public T GetCopy<T>(string originalScriptableName, IScriptingService service) where T : class
		{
			// The returned value comes from the variable-name table whichever branch runs.
			if (string.IsNullOrEmpty(originalScriptableName))
				return null;

			// First try get direct mapping
			if (service.HasVariable(originalScriptableName))
			{
				var original = service.GetValue(originalScriptableName) as T;
				var copy = GetCopy(original);

				return GetCopyByScriptableName<T>(originalScriptableName);
			}
			else
			{
				return GetCopyByScriptableName<T>(originalScriptableName);
			}
		}

		private T GetCopyByScriptableName<T>(string originalScriptableName) where T : class
		{
			object objCopy = null;
			if (oneToOneCopiesUsingScriptableName.TryGetValue(originalScriptableName, out objCopy))
			{
				return objCopy as T;
			}
			return null;
		}

		public List<T> GetCopies<T>(T original) where T : class
		{
			if (original == null) return null;

			// Initialized before it can be used:
			List<object> objCopies = null;
			if (oneToManyCopies.TryGetValue(original, out objCopies))
			{
				// OfType filters out copies that are not T, so the list may be empty but is not
				// null.
				return objCopies.OfType<T>().ToList();
			}

			return null;
		}

		public List<KeyValuePair<T, T>> GetOneToOneMappings<T>() where T : class
		{
			var origins = oneToOneCopies.Keys.OfType<T>();
			var mapping = new List<KeyValuePair<T, T>>();
			foreach (var m in origins)
			{
				var copy = GetCopy(m);
				// Pairs whose copy is not a T are skipped.
				if (copy != null)
					mapping.Add(new KeyValuePair<T, T>(m, copy));
			}
			return mapping;
		}

		public List<KeyValuePair<T, List<T>>> GetOneToManyMappings<T>() where T : class
		{
			var origins = oneToManyCopies.Keys.OfType<T>();
			var mapping = new List<KeyValuePair<T, List<T>>>();
			foreach (var m in origins)
			{
				var copy = GetCopies(m);
				if (copy != null && copy.Any())
					mapping.Add(new KeyValuePair<T, List<T>>(m, copy));
			}
			return mapping;
		}

		/// <summary>
		/// Retrieve all the values
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public List<T> GetValues<T>() where T : class
		{
			var result = new List<T>();
			result.AddRange(oneToOneCopies.Values.OfType<T>());
			// One-to-one values come first, then the flattened one-to-many lists; duplicates are
			// not removed.
			result.AddRange(oneToManyCopies.Values.SelectMany(v => v).OfType<T>().ToList());

			return result;
		}

		public void Add(ICopyMappings otherMap)
		{
			CopyMapping mapping = otherMap as CopyMapping;
			if (mapping != null)
			{
				// Only another CopyMapping is merged. For keys present in both, this instance
				// keeps its own value, and any one-to-many lists taken over are the same list
				// objects as in the other map.
				AddDictionary_SkipDuplicatedKeys(oneToOneCopies, mapping.oneToOneCopies);
				AddDictionary_SkipDuplicatedKeys(oneToManyCopies, mapping.oneToManyCopies);
				AddDictionary_SkipDuplicatedKeys(oneToOneCopiesUsingScriptableName, mapping.oneToOneCopiesUsingScriptableName);
			}
		}

		private static void AddDictionary_SkipDuplicatedKeys<T1, T2>(Dictionary<T1, T2> dict1, Dictionary<T1, T2> dict2)
		{
			foreach (var pair in dict2)
			{
				if (!dict1.ContainsKey(pair.Key))
				{
					dict1.Add(pair.Key, pair.Value);
				}
			}
		}

		public ICopyMappings GetCopyToOriginalMapping()
		{
			var mapping = new CopyMapping();
			foreach (var pair in oneToOneCopies)
			{
				mapping.AddNewMapping(pair.Value, pair.Key);
			}
			foreach (var pair in oneToManyCopies)
			{
				mapping.AddNewOneToManyMapping(pair.Value, pair.Key);
			}

			return mapping;
		}
	}
}
