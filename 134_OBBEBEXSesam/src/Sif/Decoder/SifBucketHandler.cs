using System;
using System.Collections.Generic;
using System.IO;
using System.Globalization;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Class to store positions  data in a n .sin file.
    /// </summary>
    public class SifBucketHandler : ISifBucketHandler
    {
        /// <summary>
        /// Sorted dictionary with data types and their position  data.
        /// </summary>
        private readonly SortedDictionary<string, ISifBucketHandlerData> _sortedSifBucketData;
        /// <summary>
        /// File location
        /// </summary>
        private readonly string _userFolder;
        /// <summary>
        /// Index code divisor
        /// </summary>
        private readonly int _indexCodeDivisor;
        /// <summary>
        /// True if use with backing storage
        /// </summary>
        private readonly bool _isUsingBs;

        /// <summary>
        /// Constructor of a class to handle buckets.
        /// </summary>
        /// <param name="userFolder"></param>
        /// <param name="indexCodeDivisor"></param>
        /// <param name="isUsingBs">True if using backing storage</param>
        public SifBucketHandler(string userFolder, int indexCodeDivisor, bool isUsingBs = true)
        {
            // The divisor sets bucket size: one-index types get divisor entries per bucket,
            // two-index types divisor squared, three-index types divisor cubed.
            _userFolder = userFolder;
            _indexCodeDivisor = indexCodeDivisor;
            _isUsingBs = isUsingBs;
            // Keys are data type names, so types are visited in ordinal string order when closing.
            _sortedSifBucketData = new SortedDictionary<string, ISifBucketHandlerData>();
        }
        /// <summary>
        /// Invoke to add a group and the position at the file.
        /// </summary>
        /// <param name="dataTypeName">The data type name</param>
        /// <param name="sifIndex">The index</param>
        public void Add(string dataTypeName, ISifIndex sifIndex)
        {
            //First make new ISifBucketHandlerData if dataTypeName do not exist
            if (!_sortedSifBucketData.TryGetValue(dataTypeName, out var sifBucketHandlerData))
            {
                //Make data type data
                sifBucketHandlerData = SifBucketHandlerDataFactory.Create(new SortedDictionary<ISifIndex, ISifBucketDefinition>());
                // Each data type keeps its own running file position, starting at zero, so buckets
                // of different types are laid out independently.
                _sortedSifBucketData.Add(dataTypeName, sifBucketHandlerData);
            }
            //Find corresponding bucket index
            var sifIndexBucket = SifIndexCode.GetIndexCodeForBuckets(sifIndex, _indexCodeDivisor);
            //Make new/insert to bucket definition
            if (!sifBucketHandlerData.SortedBucketData.TryGetValue(sifIndexBucket, out var sifBucketDefinition))
            {
                // A new bucket starts at the type's current position; with backing storage it also
                // needs the folder, trimmed type name and divisor.
                sifBucketDefinition = _isUsingBs 
                    ? SifBucketDefinitionFactory.Create(_userFolder, dataTypeName.Trim(), _indexCodeDivisor, sifBucketHandlerData.PositionAtFile, sifIndex): 
                    SifBucketDefinitionFactory.Create(sifBucketHandlerData.PositionAtFile, sifIndex);

                //Next calculate maximum number of entries in bucket newly created.
                sifBucketDefinition.MaximalNumberOfEntriesInBucket = (int)GetNumberOfEntriesInBucket(dataTypeName, CoreDefinitions.GetInfoAboutIndexInfo(dataTypeName));
                //Increment position at file for next bucket to be made 
                sifBucketHandlerData.PositionAtFile = sifBucketHandlerData.PositionAtFile + IncrementPositionAtFile(dataTypeName);
                //Finally add bucket definition to dictionary
                sifBucketHandlerData.SortedBucketData.Add(sifIndexBucket, sifBucketDefinition);
            }//Update bucket data by incrementing number of entries
            else
            {
                // The first index of a bucket is passed to the factory, so only later indices
                // reach the min/max update and the entry count.
                sifBucketDefinition.UpdateMinMaxIndexIfNeeded(sifIndex);
                sifBucketDefinition.IncrementCurrentNumberOfEntriesInBucket(sifIndex);
            }
        }
        /// <summary>
        /// Need to do this when backing storage is used
        /// </summary>
        public void Dispose()
        {
            // Dispose only closes the bucket definitions; calling it twice calls Close on every
            // bucket again.
            Close();
        }
        /// <summary>
        /// Invoked to close backing storage files.
        /// </summary>
        public void Close()
        {
            // Every bucket of every data type is closed, whether or not backing storage was used.
            foreach (KeyValuePair<string, ISifBucketHandlerData> dataTypeNameSifBucketDefinition in _sortedSifBucketData)
            {
                foreach (KeyValuePair<ISifIndex, ISifBucketDefinition> indexDataTypeDefinition in dataTypeNameSifBucketDefinition.Value.SortedBucketData)
                {
                    indexDataTypeDefinition.Value.Close();
                }
            }
        }

        /// <summary>
        /// Returns the incremented value.
        /// </summary>
        private long IncrementPositionAtFile(string dataTypeName)
        {
            // The slot size per entry grows by four bytes per index: 12, 16 or 20 bytes. With
            // divisor 10 and two indices a bucket takes 100 * 16 = 1600 bytes.
            switch (CoreDefinitions.GetInfoAboutIndexInfo(dataTypeName))
            {
                // Types with no defined index count are sized like single-index types.
                case (0):
                case (1):
                {
                    return GetNumberOfEntriesInBucket(dataTypeName, 1) * 12;
                }
                case (2):
                {
                    return GetNumberOfEntriesInBucket(dataTypeName,2) * 16;
                }
                case (3):
                {
                    return GetNumberOfEntriesInBucket(dataTypeName, 3) * 20;
                }

                // More than three indices is not supported and stops the add with an exception.
                default:
                    throw new NotImplementedException(
                        "SifBucketHandler.IncrementPositionAtFile - Undefined number of indices for data type = " +
                        dataTypeName.ToString(CultureInfo.InvariantCulture) + " - dataTypeNumberOfIndices = " +
                        CoreDefinitions.GetInfoAboutIndexInfo(dataTypeName).ToString(CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Gives number of entries in bucket for each dataType.
        /// </summary>
        private  long GetNumberOfEntriesInBucket(string dataTypeName, int dataTypeNumberOfIndices)
        {
            // Results are powers of the divisor, so a large divisor with three indices can
            // overflow int before widening to long; divisor 1000 cubed is 1e9, divisor 1300 cubed
            // already exceeds int range.
            switch (dataTypeNumberOfIndices)
            {
                case (0): //Not defined  do bucket adjustments for single index
                case (1):
                {
                    return _indexCodeDivisor;
                }

                case (2):
                {
                    return _indexCodeDivisor * _indexCodeDivisor ;
                }
                case (3):
                {
                    return _indexCodeDivisor * _indexCodeDivisor * _indexCodeDivisor ;
                }

                default:
                    throw new NotImplementedException(
                        "SifBucketHandler.GetNumberOfEntriesInBucket - Undefined number of indices for data type = " +
                        dataTypeName.ToString(CultureInfo.InvariantCulture) + " - dataTypeNumberOfIndices = " +
                        dataTypeNumberOfIndices.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
