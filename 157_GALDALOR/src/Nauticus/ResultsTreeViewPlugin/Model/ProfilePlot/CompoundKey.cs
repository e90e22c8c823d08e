/*
 * Holds an ordered list of strings that acts as a value-based key. Two keys are equal when they
 * have the same length and the same strings at each position. The hash comes from the array
 * contents and is cached after it is first computed. Keys can be joined with Concat, printed
 * space-separated, or turned into an identifier-like name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
	/// <summary>
	/// A struct for storing an immutable collection of strings. Is typically used as a compound
	/// dictionary key, but can also be seen as a simple "string[]"	with a customized constructor,
	/// better equality implementation and ToString implementation 
	/// </summary>
	public struct CompoundKey
	{
		private readonly string[] _keys;
		/// <summary>
		/// Created lazily, so the structural hash is computed on the first GetHashCode and reused
		/// afterwards. It uses the default string comparer, which agrees with the string comparison
		/// in operator ==.
		/// </summary>
		private readonly Lazy<int> _hashCode;

		public CompoundKey(params string[] keys)
		{
			_keys = keys;
			_hashCode = new Lazy<int>(() => ((IStructuralEquatable)keys).GetHashCode(EqualityComparer<string>.Default));
		}

		public CompoundKey(IEnumerable<string> keys) : this(keys.ToArray())
		{
		}

		public IList<string> Keys => _keys;

		public int Count => _keys.Length;

		public static bool operator ==(CompoundKey first, CompoundKey second)
		{
			if (first._keys.Length != second._keys.Length) { return false; }

			for (var i = 0; i < first._keys.Length; i++)
			{
				if (first._keys[i] != second._keys[i])
				{
					return false;
				}
			}

			return true;
		}

		public static bool operator !=(CompoundKey first, CompoundKey second)
		{
			return !(first == second);
		}

		public override bool Equals(object obj)
		{
			return (obj is CompoundKey compound) && this == compound;
		}

		public override int GetHashCode()
		{
			return _hashCode.Value;
		}

		public override string ToString()
		{
			return string.Join(" ", Keys);
		}

		public string GetPropertyName()
		{
			// Keys are joined with underscores. Then every character that is not a letter, digit
			// or underscore becomes its numeric char code wrapped in underscores. For keys "a b"
			// and "c", the joined text "a b_c" becomes "a_32_b_c".
			return string.Join("_", Keys).Aggregate(new StringBuilder(), (builder, character) =>
				builder.Append(char.IsLetter(character) || char.IsNumber(character) || character == '_' ? character.ToString() : $"_{(short) character}_")).ToString();
		}

		/// <summary>
		/// Returns a new key with this key's strings first, followed by those of compoundKey;
		/// neither source array is changed.
		/// </summary>
		public CompoundKey Concat(CompoundKey compoundKey)
		{
			var combinedArray = new string[_keys.Length + compoundKey._keys.Length];

			for (var i = 0; i < _keys.Length; i++)
			{
				combinedArray[i] = _keys[i];
			}

			for (var i = 0; i < compoundKey._keys.Length; i++)
			{
				combinedArray[i + _keys.Length] = compoundKey._keys[i];
			}

			return new CompoundKey(combinedArray);
		}
	}
}
