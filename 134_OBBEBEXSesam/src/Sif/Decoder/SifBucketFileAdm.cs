namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    using OBBEBEX.Sesam.SifApi.Core;

    /// <summary>Holds the bucket file administrators by the names of local structures</summary>
    // ReSharper disable once RedundantNameQualifier
    public class SifBucketFileAdm<TX>
    {
        /// <summary>
        /// The dictionary is only built when first used, so a holder that is never filled allocates
        /// nothing.
        /// </summary>
        private readonly Lazy<CachedKeyValueSortedDictionary<string, TX>> _modelData = new Lazy<CachedKeyValueSortedDictionary<string, TX>>();

        /// <summary>Bucket administrator holder - be aware that all creations of instances of type X are deferred until the first call to <see cref="Lazy{T}.Value"/></summary>
        public SortedDictionary<string, TX> ModelData => this._modelData.Value;

        /// <summary>Check to see if the collection contains an instance of type X - Attempts to create an instance of type X <see cref="Lazy{T}"/> are  deferred until the first call to <see cref="Lazy{T}.Value"/></summary>
        public bool IsModelDataCreated => this._modelData.IsValueCreated;

        /// <summary>
        /// Calling this creates the dictionary even when it was not yet used.
        /// </summary>
        public bool ContainsKey(string localDataTypeName)
        {
            return this._modelData.Value.ContainsKey(localDataTypeName);
        }

        // ReSharper disable once EmptyConstructor
        // ReSharper disable once MergeCastWithTypeCheck
        protected virtual TX GetBucketFileAdministrator(string userPath, string name, int fileNumber,  int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory, int maxNumberOfSetsInBuffer)
        {
            throw new NotImplementedException("SifBucketFileAdm.GetBucketFileAdministrator");
        }

        // ReSharper disable once EmptyConstructor
        // ReSharper disable once MergeCastWithTypeCheck
        protected virtual TX GetBucketFileAdministrator(string userPath, string name, int fileNumber, Stream sinFileStream, int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory)
        {
            throw new NotImplementedException("SifBucketFileAdm.GetBucketFileAdministrator");
        }

        protected virtual long AddNonStructuredDataAndGetBucketFileAdmIntPosition(TX bucketFileAdm, double[] data, long numberOfSetsLeft, long positionToPreviousSet)
        {
            throw new NotImplementedException("SifBucketFileAdm.AddNonStructuredDataAndGetBucketFileAdmIntPosition");
        }

        public void NewBucketFileAdm(string name, string userFolder,  int fileNumber,  Stream sinFileStream, int maximalNumberOfEntriesInABucket, int maximalDataSizeInMemory)
        {
            var bucketFileAdm = GetBucketFileAdministrator(userFolder, name, fileNumber, sinFileStream, maximalNumberOfEntriesInABucket, maximalDataSizeInMemory);

           
            // Add throws when the name is already present, and the administrator is created before
            // that check.
            this._modelData.Value.Add(name, bucketFileAdm);
        }
        
        public long NewBucketFileAdmAndAddNonStructuredData(string name, string userFolder,
                                                            int hierarchyRef, int sizeOfBuckets, int numberOfDataInMemory,
                                                            double[] data, long numberOfSetsLeft, long positionToPreviousSet, int maxNumberOfSetsInBuffer)
        {
            var bucketFileAdm = GetBucketFileAdministrator(userFolder, name, hierarchyRef, sizeOfBuckets, numberOfDataInMemory, maxNumberOfSetsInBuffer);

            // Data is added before the administrator is stored, so if adding fails the name stays
            // unregistered.
            var positionToNextSet = AddNonStructuredDataAndGetBucketFileAdmIntPosition(bucketFileAdm, data, numberOfSetsLeft, positionToPreviousSet);

            this._modelData.Value.Add(name, bucketFileAdm);

            return positionToNextSet;
        }

        public long AddNonStructuredData(string localDataTypeName, double[] data, long numberOfSetsLeft, long positionToPreviousSet)
        {
            if (this._modelData.Value.TryGetValue(localDataTypeName, out var bucketFileAdm))
            {
                return AddNonStructuredDataAndGetBucketFileAdmIntPosition(bucketFileAdm, data,  numberOfSetsLeft, positionToPreviousSet);
            }

            // An unknown local data type name throws instead of creating a new administrator.
            throw new ArgumentNullException("SifBucketFileAdm.AddNonStructuredData_modelData");
        }
    }
}
