/*
 * Records each distinct index key of a data type together with a two-element counter, held either
 * in an in-memory dictionary or in a BackingStorageDictionary under a user folder. The constructor
 * chosen decides which store is used. AddIndex returns the key's counter array. A caller can then
 * set Position and call UpdateArr, which counts the set and records where it was. New keys widen
 * the min/max extents of each index component, and a key seen a second time marks the type as
 * Repeated.
 */
using System;
using System.Collections.Generic;

using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class DataTypeDimension : ISifDataTypeDimension
    {
        /// <summary>
        /// Only the constructor that takes a user folder assigns this, so it stays null in
        /// in-memory mode and is only used when _inMemoryListOnIndex is false.
        /// </summary>
        protected readonly IBackingStorageDictionary<long[]> ListOnIndexBs;

        /// <summary>
        /// The dictionary is created on first access, so file-backed instances never build it.
        /// </summary>
        protected readonly Lazy<Dictionary<ISifIndex, long[]>> ListOnIndex = new Lazy<Dictionary<ISifIndex, long[]>>();

        public DataTypeDimension(string name, int contextId, SifIndexType sifIndexType, long startPositionAtFile = -1)
        {
            _inMemoryListOnIndex = true;

            Name      = name;
            ContextId = contextId;
            IndexType = sifIndexType;

            InitializeDataTypeDimension(startPositionAtFile);
        }

        public DataTypeDimension(string userFolder, string name, int contextId, SifIndexType sifIndexType, long startPositionAtFile = -1)
        {
            _inMemoryListOnIndex = false;

            Name      = name;
            ContextId = contextId;
            IndexType = sifIndexType;

            InitializeDataTypeDimension(startPositionAtFile);
            // This store is assigned after InitializeDataTypeDimension, and it holds the per-key
            // arrays for this dimension's Name.
            ListOnIndexBs = new BackingStorageDictionary<long[]>(userFolder, Name, 100, 10);
        }

        private void InitializeDataTypeDimension(long startPositionAtFile)
        {
            // All extents start at -1 before any key is added.
            MaxFirstIndex    = -1;
            MinFirstIndex    = -1;
            MaxSecndIndex    = -1;
            MinSecndIndex    = -1;
            MaxThirdIndex    = -1;
            MinThirdIndex    = -1;
            NumberOfIndices  = 0;
            IndexRepeatCode  = SifIndexRepeatCode.Unknown;
            Position         = startPositionAtFile;
        }

        public void AddIndex()
        {
            // Counts an index without storing a key, so NumberOfIndices can be larger than the
            // number of keys stored.
            NumberOfIndices++;
        }

        public void AddIndex(ISifIndex id)
        {
            AddIndex(id, out long[] _);
        }

        public void AddIndex(ISifIndex id, out long[] arr)
        {
            if (_inMemoryListOnIndex)
            {
                AddIndexInMemory(id, out arr);
            }
            else
            {
                AddIndexMigrateToFile(id, out arr);
            }

            // Every call is counted, duplicates included, so NumberOfIndices counts additions, not
            // distinct keys.
            NumberOfIndices++;
        }

        private void AddIndexInMemory(ISifIndex id, out long[] arr)
        {
            if (!ListOnIndex.Value.TryGetValue(id, out arr))
            {
                // 0 = First, 1 = Last
                arr = new long[2] {0, -1};

                ListOnIndex.Value.Add(id, arr);
                // Extents are updated only for a new key, because a repeated key cannot change
                // them.
                UpdateMaxMinIndices(id);
            }
            else
            {
                // A key already present leaves its array untouched and only flags repetition.
                UpdateIndexRepeatCode();
            }
        }

        private void AddIndexMigrateToFile(ISifIndex id, out long[] arr)
        {
            if (!ListOnIndexBs.TryGetValue(id, out arr))
            {
                // 0 = First, 1 = Last
                arr = new long[2] {0, -1};

                ListOnIndexBs.Add(id, arr);
                UpdateMaxMinIndices(id);
            }
            else
            {
                UpdateIndexRepeatCode();
            }
        }

        protected void UpdateMaxMinIndices(ISifIndex id)
        {
            MaxFirstIndex = StaticHelper.SetMax(id.FirstIndex , MaxFirstIndex);
            MinFirstIndex = StaticHelper.SetMin(id.FirstIndex , MinFirstIndex);
            MaxSecndIndex = StaticHelper.SetMax(id.SecndIndex , MaxSecndIndex);
            MinSecndIndex = StaticHelper.SetMin(id.SecndIndex , MinSecndIndex);
            MaxThirdIndex = StaticHelper.SetMax(id.ThirdIndex , MaxThirdIndex);
            MinThirdIndex = StaticHelper.SetMin(id.ThirdIndex , MinThirdIndex);
        }

        private void UpdateIndexRepeatCode()
        {
            // The code only moves from Unknown to Repeated. Since it starts at Unknown, it ends as
            // Unknown if no key repeats and Repeated otherwise.
            if (IndexRepeatCode == SifIndexRepeatCode.Unknown)
            {
                IndexRepeatCode = SifIndexRepeatCode.Repeated;
            }
        }

        public virtual void AddIndex(string name, ISifIndex sifIndex, long position)
        {
            // The base class always throws. Only an override can support the name-and-position
            // form.
            throw new NotImplementedException("DataTypeDimension.AddIndex -- Use class DataTypeDimensionSin.");
        }

        public long Position { get; set; }

        public void UpdateArr(long[] arr)
        {
            // arr[0] counts the sets recorded for the key, and arr[1] takes the current Position.
            // A fresh {0, -1} becomes {1, Position}.
            arr[0]++;
            arr[1] = Position;
        }

        public SifIndexType IndexType { get; }

        public Dictionary<ISifIndex, long[]> GetListOnIndex
        {
            get
            {
                if (_inMemoryListOnIndex)
                {
                    return ListOnIndex.Value;
                }

                // The file-backed store cannot be handed out as a Dictionary, so this getter works
                // only in in-memory mode.
                throw new NotImplementedException("DataTypeDimension.GetListOnIndex -- Backing Storage Container does not support this functionality.");
            }
        }

        private readonly bool _inMemoryListOnIndex;

        public void ClearLists()
        {
            if (_inMemoryListOnIndex)
            {
                ListOnIndex.Value.Clear();
            }
            else
            {
                ListOnIndexBs.Clear();
            }
        }

        public void Close()
        {
            if (_inMemoryListOnIndex)
            {
                ListOnIndex.Value.Clear();
            }
            else
            {
                // In file-backed mode Close releases the store instead of clearing it, whereas
                // ClearLists clears it and keeps it open.
                ListOnIndexBs.Close();
            }
        }

        public int NumberOfIndices { get; private set; }

        public int MaxFirstIndex    { get; protected set; }
        public int MinFirstIndex    { get; protected set; }
        public int MaxSecndIndex    { get; protected set; }
        public int MinSecndIndex    { get; protected set; }
        public int MaxThirdIndex    { get; protected set; }
        public int MinThirdIndex    { get; protected set; }

        public SifIndexRepeatCode IndexRepeatCode { get; private set; }

        public static int GetIndexInt(KeyValuePair<ComparableTriplet<int>, long[]> index)
        {
            // For triplet keys, X is the first index and Y is the second.
            return index.Key.X;
        }

        public static ComparablePair<int> GetIndexPair(KeyValuePair<ComparableTriplet<int>, long[]> index)
        {
            return new ComparablePair<int>(index.Key.X, index.Key.Y);
        }

        public static ComparableTriplet<int> GetIndexTriple(KeyValuePair<ComparableTriplet<int>, long[]> index)
        {
            return index.Key;
        }

        public static long GetPosition(KeyValuePair<ComparableTriplet<int>, long[]> index)
        {
            // Element 1 holds the last recorded position, as written by UpdateArr.
            return index.Value[1];
        }

        public static long GetPosition(KeyValuePair<ISifIndex, long[]> index)
        {
            return index.Value[1];
        }

        public static long GetNumberOfSetsLeft(long[] arr)
        {
            return arr[0];
        }

        public static long GetPositionToPreviousSet(long[] arr)
        {
            return arr[1];
        }

        public string Name      { get; }
        public int    ContextId { get; }
    }
}
