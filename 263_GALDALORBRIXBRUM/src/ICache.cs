/*
 * Abstracts a keyed object cache. It has sentinel values for no absolute and no sliding
 * expiration, and Insert overloads that can also take dependency keys, expiry settings, a priority
 * and a removal callback. A helper turns Guid lists into string lists.
 */
using System;
using System.Collections.Generic;

namespace GALDALOR.BRIX.BRUM {
    public interface ICache {
        DateTime NoAbsoluteExpiration {get;}
        TimeSpan NoSlidingExpiration {get;}
        object this[string key] { get; }
        void Insert(string key, object value);
        void Insert(string key, object value, string[] dependencies);
        void Insert(string key, object value, string[] dependencies,
          DateTime absoluteExpiration, TimeSpan slidingExpiration);
        void Insert(string key, object value, string[] dependencies,
          DateTime absoluteExpiration, TimeSpan slidingExpiration,
          CacheItemPriority priority, CacheItemRemovedCallback onRemoveCallback);
        object Remove(string key);
        List<string> ConvertToStringList(List<Guid> guidList);
    }

    /// <summary>
    /// Normal and Default share the value 3, so the two names compare equal and convert to the same
    /// integer.
    /// </summary>
    public enum CacheItemPriority : int {
        AboveNormal = 4,
        BelowNormal = 2,
        Default = 3,
        High = 5,
        Low = 1,
        Normal = 3,
        NotRemovable = 6,
    }
    
    /// <summary>
    /// Removal callback that receives the key, the cached value and a CacheItemRemovedReason; it is
    /// passed to Insert as onRemoveCallback.
    /// </summary>
    public delegate void CacheItemRemovedCallback(string key, object value, CacheItemRemovedReason reason);
    
    public enum CacheItemRemovedReason : int {
        DependencyChanged = 4,
        Expired = 2,
        Removed = 1,
        Underused = 3,
    }
    
}
