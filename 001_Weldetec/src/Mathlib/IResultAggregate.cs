/*
 * Declares a collection of key-value pairs that are added one at a time and read back as separate
 * key and value lists.
 */
using System;
using System.Collections.Generic;

namespace Weldetec.Mathlib
{
	public interface IResultAggregate<KeyType,ValueType>
	{
		void Add(KeyType key, ValueType value);

		IList<KeyType> Keys { get; }

		IList<ValueType> Values { get; }
	}
}
