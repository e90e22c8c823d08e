/*
 * Wraps a dictionary lookup in an optional value: a Some holding the found value, or a None when
 * the key is absent. Both enumerate as a sequence of one or zero items, so foreach and LINQ can
 * consume them without a check. Reading Value on None throws. DefaultIfNone turns a None into a
 * Some holding the default, while a Some returns itself and ignores the default.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions
{
    using System;
    using System.Collections;
    using System.Collections.Generic;

    public static class DictionaryExtensions
    {
        public static IMaybe<TValue> GetSomeValueOrNone<TKey, TValue>(
            this IReadOnlyDictionary<TKey, TValue> dictionary, TKey key)
        {
            if (dictionary.TryGetValue(key, out TValue value))
            {
                return new Some<TValue>(value);
            }

            return new None<TValue>();
        }
    }

    public class Some<TValue> : IMaybe<TValue>
    {
        private readonly TValue _value;

        public Some(TValue value)
        {
            _value = value;
        }

        // ReSharper disable once UnusedMember.Local
        IEnumerator IEnumerable.GetEnumerator()
        {
            yield return _value;
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            yield return _value;
        }

        public TValue Value => _value;

        /// <summary>
        /// Lets callers unpack with var (v) = some; only Some offers this.
        /// </summary>
        public void Deconstruct(out TValue value) => value = _value;

        public IMaybe<TValue> DefaultIfNone(TValue defaultValue)
        {
            return this;
        }
    }

    public class None<TValue> : IMaybe<TValue>
    {
        public IEnumerator<TValue> GetEnumerator()
        {
            yield break;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            yield break;
        }

        public TValue Value
        {
            get
            {
                throw new InvalidOperationException("None has no value!");
            }
        }

        public IMaybe<TValue> DefaultIfNone(TValue defaultValue)
        {
            return new Some<TValue>(defaultValue);
        }
    }
}
