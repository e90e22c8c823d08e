/*
 * Keeps a multi-valued dictionary whose keys are grouped into buckets by a bucket code computed
 * from each key and _indexCodeDivisor, and writes buckets out to binary files once
 * _maxNumberOfBucketsInBuffer of them are loaded. Each access goes through SetControl, or the same
 * step in GetIteratorData, which bumps a per-bucket counter and queues it in _lru. When a bucket
 * must be loaded and memory is full, SerializeBucketsToStream evicts the least recently used
 * buckets through Serialize. Deserialize then reads a spilled bucket back and deletes its file, or
 * creates an empty bucket for a new code. _inControl, _inMemory, _lru and _prevHash are shared
 * state that must stay in step, and Dispose(bool) deletes the remaining spill files and resets all
 * of them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class BackingStorageDictionary<TValue> : IBackingStorageDictionary<TValue>
    {
        /// <summary>
        /// Last bucket code touched. The counter is bumped only when access moves to a different
        /// bucket, so repeated calls on one bucket add no further queue entries.
        /// </summary>
        private ISifIndex _prevHash = null;
        private readonly string _userFolder;
        private readonly string _name;
        /// <summary>
        /// Once this many buckets are in memory, one or more must be written to disk before another
        /// can be loaded.
        /// </summary>
        private readonly long _maxNumberOfBucketsInBuffer;
        private readonly long _indexCodeDivisor;
        /// <summary>
        /// Only loaded buckets: bucket code mapped to a sorted map of key to its values in
        /// insertion order.
        /// </summary>
        private readonly SortedDictionary<ISifIndex, SortedDictionary<ISifIndex, Queue<TValue>>> _inMemory;
        /// <summary>
        /// One entry per bucket ever created, whether it is in memory or on disk. Remove does not
        /// delete entries; only Dispose(bool) and Clear do.
        /// </summary>
        private readonly SortedDictionary<ISifIndex, ControlData> _inControl;
        /// <summary>
        /// Pairs of bucket code and that bucket's counter at enqueue time. Older pairs for the same
        /// bucket become stale once the counter moves on.
        /// </summary>
        private readonly Queue<KeyValuePair<ISifIndex, long>> _lru;
        private bool _isNotClosed = true;

        public BackingStorageDictionary(string userFolder, string name, long maxNumberOfBucketsInBuffer, long indexCodeDivisor)
        {
            _userFolder = userFolder;
            _name = name;
            _maxNumberOfBucketsInBuffer = maxNumberOfBucketsInBuffer;
            _indexCodeDivisor = indexCodeDivisor;
            Count = 0;
            _inMemory = new SortedDictionary<ISifIndex, SortedDictionary<ISifIndex, Queue<TValue>>>();
            _inControl = new SortedDictionary<ISifIndex, ControlData>();
            _lru = new Queue<KeyValuePair<ISifIndex, long>>();         
        }

        public void Add(ISifIndex key, TValue value)
        {
            // Keys with the same bucket code share one bucket. SetControl must run first so the
            // bucket has a control entry before it is loaded; a new entry starts as {0, 1}, which
            // means in memory and empty.
            var hash = SifIndexCode.GetIndexCode(key, _indexCodeDivisor);
            SetControl(hash);

            if (!_inMemory.TryGetValue(hash, out var sortedList))
            {
                // Spills only at the limit. SerializeBucketsToStream drops the count below the
                // limit, so loading this bucket keeps it at or under the limit.
                if (_inMemory.Count >= _maxNumberOfBucketsInBuffer)
                    SerializeBucketsToStream(hash);

                // After SetControl the entry always exists. A state of 1 makes Deserialize create
                // an empty map, and a state of -1 reads the bucket back from its file.
                if (_inControl.TryGetValue(hash, out var controlData))
                    sortedList = Deserialize(hash, controlData);
                else
                {
                    throw new ApplicationException("BackingStorageDictionary.Add - Error in _inControl data structure - throw 2.");
                }
            }

            if (!sortedList.TryGetValue(key, out var queue))
            {
                queue = new Queue<TValue>();
                sortedList.Add(key, queue);
            }

            // Count totals values, not keys: two Adds with the same key give Count 2 and one queue
            // of two values.
            Count++;
            queue.Enqueue(value);
        }

        public bool TryGetValue(ISifIndex key, [MaybeNullWhen(false)] out TValue? value)
        {
            var hash = SifIndexCode.GetIndexCode(key, _indexCodeDivisor);
            if (TryGetData(hash, out var sortedList))
            {
                if (sortedList.TryGetValue(key, out var queue))
                {
                    // Peek returns the oldest value for the key without removing it.
                    value = queue.Peek();
                    return true;
                }
            }
            value = default!;
            return false;
        }

        public bool TryGetValueAll(ISifIndex key, [MaybeNullWhen(false)] out List<TValue> value)
        {
            var hash = SifIndexCode.GetIndexCode(key, _indexCodeDivisor);
            if (TryGetData(hash, out var sortedList))
            {
                if (sortedList.TryGetValue(key, out var queue))
                {
                    // ToList copies the values, so later Adds or removals do not change the
                    // caller's list.
                    value = queue.ToList();
                    return true;
                }
            }
            value = null;
            return false;
        }

        public bool TryGetValueDequeue(ISifIndex key, [MaybeNullWhen(false)] out List<TValue> value)
        {
            var hash = SifIndexCode.GetIndexCode(key, _indexCodeDivisor);
            if (TryGetData(hash, out var sortedList))
            {
                if (sortedList.TryGetValue(key, out var queue))
                {
                    value = new List<TValue>();
                    // Drains the queue oldest first and decrements Count once per value. The key
                    // is known to exist here, so Remove returns true.
                    while (queue.Count > 0)
                    {
                        value.Add(queue.Dequeue());
                        Count--;
                    }
                    return sortedList.Remove(key);
                }
            }
            value = null;
            return false;
        }

        public IEnumerator<List<TValue>> GetEnumerator()
        {
            // Walks every bucket in bucket-code order and loads each one, which can spill others.
            // It yields a copy of each key's values in key order, so a bucket left empty by
            // removals yields nothing.
            foreach (var kvp in _inControl)
                foreach (var queue in GetIteratorData(kvp.Key, kvp.Value))
                    yield return queue.Value.ToList();
        }

        public void Clear()
        {
            // Clear releases the data and spill files without closing, so it works on every call.
            Dispose(true);
        }

        public long Count { get; private set; }
        
        public bool ContainsKey(ISifIndex key)
        {
            var hash = SifIndexCode.GetIndexCode(key, _indexCodeDivisor);
            if (TryGetData(hash, out var sortedList))
                return sortedList.ContainsKey(key);
            return false;
        }

        public bool Remove(ISifIndex key)
        {
            var hash = SifIndexCode.GetIndexCode(key, _indexCodeDivisor);
            if (TryGetData(hash, out var sortedList))
            {
                if (sortedList.TryGetValue(key, out var queue))
                {
                    // Subtracts every value under the key so that Count stays the total of all
                    // queued values.
                    Count -= queue.Count;
                    return sortedList.Remove(key);
                }
                return false;
            }
            return false;

        }

        public void Close()
        {
            Dispose();
        }

        /// <summary>
        /// Repeats SetControl's counter and queue step for an existing entry, then returns the
        /// loaded bucket, or spills others and loads it. Enumeration only visits existing entries,
        /// so it never creates one.
        /// </summary>
        private SortedDictionary<ISifIndex, Queue<TValue>> GetIteratorData(ISifIndex hash, ControlData controlData)
        {
            if (!_prevHash!.Equals(hash))
            {
                controlData.Data[0]++;
                _lru.Enqueue(new KeyValuePair<ISifIndex, long>(hash, controlData.Data[0]));
                _prevHash = hash;
            }

            if (_inMemory.TryGetValue(hash, out var sortedList))
                return sortedList;

            SerializeBucketsToStream(hash);
            sortedList = Deserialize(hash, controlData);
            return sortedList;
        }

        /// <summary>
        /// A bucket code with no control entry returns false without creating anything, so looking
        /// up unknown keys never adds buckets. Otherwise the access is counted and the bucket is
        /// brought into memory.
        /// </summary>
        private bool TryGetData(ISifIndex hash, out SortedDictionary<ISifIndex, Queue<TValue>> sortedList)
        {
            lock (this)
            {
                if (_inControl.ContainsKey(hash))
                {
                    SetControl(hash);
                    if (!_inMemory.TryGetValue(hash, out sortedList))
                    {
                        // The loop inside checks the limit itself, so this unconditional call
                        // spills only when memory is full.
                        SerializeBucketsToStream(hash);

                        if (_inControl.TryGetValue(hash, out var controlData))
                        {
                            sortedList = Deserialize(hash, controlData);
                            return true;
                        }
                    }
                    return true;
                }
                sortedList = null!;
                return false;
            }
        }

        /// <summary>
        /// Data[1] is the bucket state: -1 means it lives in FileName, and 1 means it is in memory
        /// or not yet created. Any other value is an inconsistent entry.
        /// </summary>
        private SortedDictionary<ISifIndex, Queue<TValue>> Deserialize(ISifIndex hash, ControlData controlData)
        {
            lock (this)
            {
                SortedDictionary<ISifIndex, Queue<TValue>>? sortedList;
                if (controlData.Data[1] == -1)
                {
                    if (!File.Exists(controlData.FileName))
                        throw new ApplicationException("BackingStorageDictionary.Deserialize - Error in _inControl data structure - throw 0 -- backing file does not exist.");

                    // DeleteOnClose removes the file when this stream closes, so a reloaded bucket
                    // has no file and gets a new one if it is spilled again. FileName is reset to
                    // match.
                    Stream stream = new FileStream(controlData.FileName, FileMode.Open, SinDecoderLibOperation.FileStreamFileAccess, 
                                    SinDecoderLibOperation.FileStreamFileShare, SinDecoderLibOperation.FileStreamBufferSize, FileOptions.DeleteOnClose);
                    IFormatter formatter = new BinaryFormatter();
                    try
                    {
                        sortedList = formatter.Deserialize(stream) as SortedDictionary<ISifIndex, Queue<TValue>>;
                    }
                    catch (SerializationException e)
                    {
                        throw new ApplicationException("BackingStorageDictionary.Deserialize - Deserialization failed - throw 1 -- " + e);
                    }
                    // _inMemory.Add throws if the code is already loaded, so callers reach here
                    // only after finding it absent.
                    _inMemory.Add(hash, sortedList!);
                    controlData.Data[1] = 1;
                    controlData.FileName = "NoFileName";
                    stream.Close();
                }
                else if (controlData.Data[1] == 1)
                {
                    // Reached for a bucket whose control entry has just been created; the bucket
                    // starts as an empty map.
                    sortedList = new SortedDictionary<ISifIndex, Queue<TValue>>();
                    _inMemory.Add(hash, sortedList);
                }
                else
                {
                    throw new ApplicationException("BackingStorageDictionary.Deserialize - Error in _inControl data structure - throw 2.");
                }
                return sortedList;
            }
        }

        /// <summary>
        /// Data[0] is the bucket's access counter, and each bump enqueues the pair (code, counter).
        /// For example, accessing A, then B, then A leaves A's counter at 1 and the queue holding
        /// (A,0), (B,0), (A,1).
        /// </summary>
        private void SetControl(ISifIndex hash)
        {
            lock (this)
            {
                if (_inControl.TryGetValue(hash, out var controlData))
                {
                    if (!_prevHash.Equals(hash))
                    {
                        controlData.Data[0]++;
                        _lru.Enqueue(new KeyValuePair<ISifIndex, long>(hash, controlData.Data[0]));
                        _prevHash = hash;
                    }
                }
                else
                {
                    // A new bucket starts with counter 0 and state 1, meaning in memory, and
                    // becomes the last touched bucket.
                    controlData = new ControlData
                    {
                        Data = new[] { 0, 1 }
                    };
                    _lru.Enqueue(new KeyValuePair<ISifIndex, long>(hash, controlData.Data[0]));
                    _inControl.Add(hash, controlData);
                    _prevHash = hash;
                }
            }
        }

        /// <summary>
        /// Lazy LRU eviction that dequeues until fewer than the limit remain. A pair is written
        /// only when its counter still equals the bucket's current counter and the bucket is in
        /// memory; stale pairs and pairs for the code being loaded are dropped. With a limit of 2,
        /// a queue of (A,0), (B,0), (A,1) and C being loaded, (A,0) is stale and is skipped, then B
        /// is written and the loop stops at one bucket.
        /// </summary>
        private void SerializeBucketsToStream(ISifIndex hash)
        {
            lock (this)
            {
                while (_inMemory.Count >= _maxNumberOfBucketsInBuffer)
                {
                    var pair = _lru.Dequeue();
                    var thisKey = pair.Key;

                    if (thisKey != hash)
                    {
                        var thisDataCounter = pair.Value;
                        if (_inControl.TryGetValue(thisKey, out var thisControlData))
                        {
                            if (thisControlData.Data[1] == 1)
                            {
                                if (thisControlData.Data[0] == thisDataCounter)
                                {
                                    Serialize(thisKey, thisControlData);
                                }
                            }
                        }
                        else
                        {
                            throw new ApplicationException("BackingStorageDictionary.SerializeBucketsToStream - Error in _inControl data structure.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the whole bucket with BinaryFormatter to a new container file named from _name
        /// and the bucket's index number. It then marks the state -1 and frees the memory; the file
        /// remains until the bucket is read back or disposed.
        /// </summary>
        private void Serialize(ISifIndex thisHash, ControlData controlData)
        {
            if (_inMemory.TryGetValue(thisHash, out var sortedList))
            {
                controlData.FileName = BucketFileStaticMethods.GetUniqueFileNameForContainerFiles(_userFolder, _name, SifIndexCode.GetIndexNumber(thisHash, _indexCodeDivisor));
                Stream stream = new FileStream(controlData.FileName, FileMode.Create, SinDecoderLibOperation.FileStreamFileAccess, 
                                SinDecoderLibOperation.FileStreamFileShare, SinDecoderLibOperation.FileStreamBufferSize);
                IFormatter formatter = new BinaryFormatter();
                formatter.Serialize(stream, sortedList);
                stream.Close();
                controlData.Data[1] = -1;
                _inMemory.Remove(thisHash);
            }
            else
            {
                throw new ApplicationException("BackingStorageDictionary.Serialize - Error in _inMemory data structure.");
            }
        }

        /// <summary>
        /// Deletes the spill file of each bucket still on disk by opening it with DeleteOnClose and
        /// closing it at once, then resets all state to empty. After this, Add works again because
        /// SetControl recreates control entries.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (this)
                {
                    foreach (var controlData in _inControl)
                    {
                        if (controlData.Value.Data[1] == -1)
                        {
                            // A missing file means the control entry is out of step. Throwing here
                            // leaves the structures uncleared.
                            if (!File.Exists(controlData.Value.FileName))
                                throw new ApplicationException("BackingStorageDictionary.Dispose - Error in _inControl data structure -- backing file does not exist.");

                            Stream stream = new FileStream(controlData.Value.FileName, FileMode.Open, SinDecoderLibOperation.FileStreamFileAccess, 
                                            SinDecoderLibOperation.FileStreamFileShare, SinDecoderLibOperation.FileStreamBufferSize, FileOptions.DeleteOnClose);
                            stream.Close();
                        }
                    }

                    _inControl.Clear();
                    _inMemory.Clear();
                    _lru.Clear();
                    _prevHash = null!;
                    Count = 0;
                }
            }
        }
        
        /// <summary>
        /// The flag makes only the first call do the work, including calls made through Close.
        /// </summary>
        public void Dispose()
        {
            if (_isNotClosed)
            {
                _isNotClosed = false;
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Per-bucket record: Data[0] is the access counter, Data[1] is the state (1 in memory, -1
        /// on disk), and FileName holds the spill path, or "NoFileName" when there is none.
        /// </summary>
        internal class ControlData
        {
            internal int[] Data = null!;

            internal ControlData()
            {
                FileName = "NoFileName";
            }

            internal string FileName { get; set; }
        }
    }
}
