using System;
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Interface for an optional SQLite data storage in order to compare the LoadGenericData.cs used by Frankenstein (Sine up to
    /// Sesam 3.4) with the SIF API (now us SQLite data storage to compare 3.3 against 3.4 and now also SIF API).
    /// </summary>
    /// <typeparam name="TValue"></typeparam>
    public interface IBackingStorageDictionary<TValue> : IDisposable
    {
        /// <summary>
        /// Keys are indices, which compare by value through ISifIndex.Equals.
        /// </summary>
        void Add(ISifIndex key, TValue value);
        bool TryGetValue(ISifIndex key, out TValue value);
        bool TryGetValueAll(ISifIndex key, out List<TValue> value);
        /// <summary>
        /// The name suggests the values are taken out as they are returned.
        /// </summary>
        bool TryGetValueDequeue(ISifIndex key, out List<TValue> value);
        IEnumerator<List<TValue>> GetEnumerator();
        void Clear();
        long Count { get; }
        bool ContainsKey(ISifIndex key);
        bool Remove(ISifIndex key);
        void Close();
    }
}
