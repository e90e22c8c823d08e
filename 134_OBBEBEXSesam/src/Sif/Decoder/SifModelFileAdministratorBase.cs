/*
 * Generic base that keeps decoded model data in memory and routes indexed values into bucket
 * files. TW is the card type held in DataNonIndexed, with one list per name, and in
 * TextDataIndexed, with one sorted dictionary per name keyed by index; TX is the bucket
 * administrator type found in ModelData. ReadCardBase and ReadExtBase turn one to three long
 * indices into an ISifIndex and pass it to virtual hooks that derived classes override, while the
 * text and ReadAll reads use the in-memory stores. AddDataTypeNonStructBase writes indexed values
 * and keeps the dimension of the last name it used, so runs of one type skip the lookup in
 * BucketIndexAdministration.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class SifModelFileAdministratorBase<TW, TX> : SifBucketFileAdm<TX>
    {
        /// <summary>
        /// Passed as the bucket entry count and the in-memory data size when
        /// AddDataTypeNonStructBase creates a bucket file for a new name.
        /// </summary>
        protected const int SizeOfBuckets = 10;
        protected const int NumberOfDataInMemory = 100;

        /// <summary>
        /// User folder
        /// </summary>
        protected readonly string UserFolder;

        /// <summary>
        /// Previous name and dimensions used
        /// (Opens cache of old dimensions data)
        /// </summary>
        private Tuple<string, ISifDataTypeDimension> _nameAndDimension;

        /// <summary>
        /// Bucket index administration
        /// </summary>
        protected readonly IBucketIndexAdministrator BucketIndexAdministration;

        /// <value>
        /// Maximal number of data sets in the buffer.
        /// </value>
        private int MaxNumberOfSetsInBuffer { get; }

        /// <summary>
        /// Contains all data decoded during the loop sessions.
        /// </summary>
        protected readonly Lazy<SortedDictionary<string, List<TW>>> DataNonIndexed = new Lazy<SortedDictionary<string, List<TW>>>();

        /// <summary>
        /// Contains all text data decoded during the loop sessions.
        /// </summary>
        protected readonly Lazy<SortedDictionary<string, SortedDictionary<long, List<TW>>>> TextDataIndexed = new Lazy<SortedDictionary<string, SortedDictionary<long, List<TW>>>>();

        /// <summary>
        /// Leaves BucketIndexAdministration null, so AddDataTypeNonStructBase, which registers and
        /// looks up dimensions there, needs the other constructor.
        /// </summary>
        public SifModelFileAdministratorBase(string userFolder)
        {
            // This seeds the last-used cache with a name whose dimension is null. A cached name
            // without a dimension is not taken as the last used one.
            _nameAndDimension = new Tuple<string, ISifDataTypeDimension>("FDA", null);
            UserFolder = userFolder;
            MaxNumberOfSetsInBuffer = 1;
        }

        public SifModelFileAdministratorBase(string userFolder, IBucketIndexAdministrator bucketIndexAdministration, int maxNumberOfSetsInBuffer)
        {
            _nameAndDimension = new Tuple<string, ISifDataTypeDimension>("FDA", null);
            UserFolder = userFolder;
            BucketIndexAdministration = bucketIndexAdministration;
            MaxNumberOfSetsInBuffer = maxNumberOfSetsInBuffer;
        }

        /// <summary>
        /// Derived classes override this to turn a card list into text; both text-returning
        /// ReadTextBase overloads rely on it.
        /// </summary>
        protected virtual string GetText(List<TW> list)
        {
            throw new NotImplementedException("NotImplementedException -- SifModelFileAdministratorBase.GetText");
        }
        
        protected virtual double[] GetNonStructuredDataBucketFileAdministrator(string name, TX bucketFileAdmInt, ISifIndex id)
        {
            throw new NotImplementedException("NotImplementedException -- SifModelFileAdministratorBase.GetNonStructuredDataBucketFileAdmInt");
        }
        
        protected virtual List<ISifCard> GetCardDataBucketFileAdministrator(string name, TX bucketFileAdmInt, ISifIndex id)
        {
            throw new NotImplementedException("NotImplementedException -- SifModelFileAdministratorBase.GetCardDataBucketFileAdministrator");
        }

        /// <summary>
        /// Builds an ISifIndex from the first one, two or three ids cast to int; e.g. TwoIndex with
        /// id {4, 7} looks up (4,7). The id array must hold as many entries as the index type
        /// needs, and an unknown name or NoIndex gives an empty list.
        /// </summary>
        protected List<ISifCard> ReadCardBase(string name, long[] id, SifIndexType indexType)
        {
            switch (indexType)
            {
                case SifIndexType.OneIndex:
                {
                    // ReSharper disable once InvertIf
                    if (ModelData.TryGetValue(name, out var bucketFileAdmInt))
                    {
                        return GetCardDataBucketFileAdministrator(name, bucketFileAdmInt, SifIndexFactory.Create((int)id[0]));
                    }

                    break;
                }
                case SifIndexType.TwoIndex:
                {
                    // ReSharper disable once InvertIf
                    if (ModelData.TryGetValue(name, out var bucketFileAdmInt))
                    {
                        return GetCardDataBucketFileAdministrator(name, bucketFileAdmInt, SifIndexFactory.Create((int)id[0], (int)id[1]));
                    }

                    break;
                }
                case SifIndexType.ThreeIndex:
                {
                    // ReSharper disable once InvertIf
                    if (ModelData.TryGetValue(name, out var bucketFileAdmInt))
                    {
                        return GetCardDataBucketFileAdministrator(name, bucketFileAdmInt, SifIndexFactory.Create((int)id[0], (int)id[1], (int)id[2]));
                    }

                    break;
                }
            }

            return new List<ISifCard>();
        }

        /// <summary>
        /// Same dispatch as ReadCardBase, but it returns values; an empty array means nothing was
        /// found.
        /// </summary>
        protected double[] ReadExtBase(string name, long[] id, SifIndexType indexType)
        {
            switch (indexType)
            {
                case SifIndexType.OneIndex:
                {
                    // ReSharper disable once InvertIf
                    if (ModelData.TryGetValue(name, out var bucketFileAdmInt))
                    {
                        return GetNonStructuredDataBucketFileAdministrator(name, bucketFileAdmInt, SifIndexFactory.Create((int)id[0]));
                    }

                    break;
                }
                case SifIndexType.TwoIndex:
                {
                    // ReSharper disable once InvertIf
                    if (ModelData.TryGetValue(name, out var bucketFileAdmInt))
                    {
                        return GetNonStructuredDataBucketFileAdministrator(name, bucketFileAdmInt, SifIndexFactory.Create((int)id[0], (int)id[1]));
                    }

                    break;
                }
                case SifIndexType.ThreeIndex:
                {
                    // ReSharper disable once InvertIf
                    if (ModelData.TryGetValue(name, out var bucketFileAdmInt))
                    {
                        return GetNonStructuredDataBucketFileAdministrator(name, bucketFileAdmInt, SifIndexFactory.Create((int)id[0], (int)id[1], (int)id[2]));
                    }

                    break;
                }
            }

            return new double[0];
        }

        protected double[] ReadAllRangeBase(string cardName, SifIndexType indexType)
        {
            throw new NotImplementedException("NotImplementedException -- SifModelFileAdministratorBase.ReadAllRangeBase");
        }

        protected virtual bool ReadTextBase(string cardName, long[] id, SifIndexType indexType, out string text)
        {
            throw new NotImplementedException("NotImplementedException -- SifModelFileAdministratorBase.ReadTextBase");
        }

        /// <summary>
        /// Looks up indexed text by id[0] first, and tries the unindexed cards, ignoring id, only
        /// when the name has no indexed text. An indexed name with a missing id gives false without
        /// that fallback. True means the text is not empty, and every false leaves text empty.
        /// </summary>
        protected virtual bool ReadTextBase(string cardName, long[] id, out string text)
        {
            string name = cardName.ToUpperInvariant().Trim();
            if (TextDataIndexed.Value.TryGetValue(name, out SortedDictionary<long, List<TW>> sortedDictionary))
            {
                // ReSharper disable once InvertIf
                if (sortedDictionary.TryGetValue(id[0], out List<TW> list))
                {
                    text = GetText(list);
                    return text != string.Empty;
                }
            }
            else
            {
                if (DataNonIndexed.Value.TryGetValue(name, out List<TW> list))
                {
                    text = GetText(list);
                    return text != string.Empty;
                }
            }
            text = string.Empty;
            return false;
        }

        /// <summary>
        /// Same search order without GetText; the stored list itself is returned, so changing it
        /// changes the store.
        /// </summary>
        protected virtual List<TW> ReadTextBase(string cardName, long[] id)
        {
            string name = cardName.ToUpperInvariant().Trim();
            if (TextDataIndexed.Value.TryGetValue(name, out SortedDictionary<long, List<TW>> sortedDictionary))
            {
                // ReSharper disable once InvertIf
                if (sortedDictionary.TryGetValue(id[0], out List<TW> list))
                {
                    return list;
                }
            }
            else
            {
                // ReSharper disable once InvertIf
                if (DataNonIndexed.Value.TryGetValue(name, out List<TW> list))
                {
                    return list;
                }
            }

            return new List<TW>();
        }

        /// <summary>
        /// Returns the stored list itself, or a new empty list for an unknown name.
        /// </summary>
        protected virtual List<TW> ReadAllBase(string cardName)
        {
            return DataNonIndexed.Value.TryGetValue(cardName.ToUpperInvariant().Trim(), out List<TW> outList) ? outList : new List<TW>();
        }

        /// <summary>
        /// Takes one of three paths: the cached last dimension, a new dimension and bucket file for
        /// a name not yet stored, or the registered dimension of a known name. A known name with no
        /// registered dimension throws ApplicationException.
        /// </summary>
        protected virtual void AddDataTypeNonStructBase(string dataTypeName, int hierarchyRef, SifIndexType sifIndexType, ISifIndex sifIndex, double[] data)
        {
            string name = dataTypeName.Trim().ToUpperInvariant();

            // First check if this is the last used Name - caching opens old DataTypeDimensionBase of file.

            // ReSharper disable once InvertIf
            if (name == _nameAndDimension.Item1 && _nameAndDimension.Item2 != null)
            {
                // AddIndex returns the dimension array, from which the sets left and the previous
                // set's position are read for storing; the file position returned and the updated
                // array are then written back.
                _nameAndDimension.Item2.AddIndex(sifIndex, out long[] dimensions);
                _nameAndDimension.Item2.Position = AddNonStructuredData(name, data, DataTypeDimension.GetNumberOfSetsLeft(dimensions), DataTypeDimension.GetPositionToPreviousSet(dimensions));
                _nameAndDimension.Item2.UpdateArr(dimensions);
            }
            else
            {
                if (!ContainsKey(name))
                {
                    // New indexed dimensions start at position 0, while the unindexed and text
                    // dimensions in the derived class start at -1.
                    ISifDataTypeDimension dimensionBase = DataTypeDimensionFactory.Create(name, hierarchyRef, sifIndexType, 0L);
                    dimensionBase.AddIndex(sifIndex, out long[] dimensions);
                    dimensionBase.Position = NewBucketFileAdmAndAddNonStructuredData(name, UserFolder, hierarchyRef, SizeOfBuckets, NumberOfDataInMemory, data, DataTypeDimension.GetNumberOfSetsLeft(dimensions), DataTypeDimension.GetPositionToPreviousSet(dimensions), MaxNumberOfSetsInBuffer);
                    dimensionBase.UpdateArr(dimensions);
                    BucketIndexAdministration.AddDimension(name, dimensionBase);
                    // Makes this name the cached one, so the next card of the same type takes the
                    // first path.
                    _nameAndDimension = new Tuple<string, ISifDataTypeDimension>(name, dimensionBase);
                }
                else
                {
                    if (BucketIndexAdministration.GetDimension(name, out ISifDataTypeDimension dimensionBase))
                    {
                        dimensionBase.AddIndex(sifIndex, out long[] dimensions);
                        dimensionBase.Position = AddNonStructuredData(name, data, DataTypeDimension.GetNumberOfSetsLeft(dimensions), DataTypeDimension.GetPositionToPreviousSet(dimensions));
                        dimensionBase.UpdateArr(dimensions);
                        // A known name found here also becomes the cached one.
                        _nameAndDimension = new Tuple<string, ISifDataTypeDimension>(name, dimensionBase);
                    }
                    else
                    {
                        throw new ApplicationException("SifModelFileAdministratorBase.AddDataTypeNonStruct -- DataTypeDimension not defined for repeated index Pair(" + sifIndex.FirstIndex.ToString(CultureInfo.InvariantCulture) + "," + sifIndex.SecndIndex.ToString(CultureInfo.InvariantCulture) + ")");
                    }
                }
            }
        }
    }
}
