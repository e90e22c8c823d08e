/*
 * Builds bucket definitions through four overloads. Two make a SifBucketData that counts indices
 * either in memory or in backing storage under a user folder, and two make a fixed
 * SifBucketDefinition from the values given.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using OBBEBEX.Sesam.SifApi.Core;

    public static class SifBucketDefinitionFactory
    {

        public static ISifBucketDefinition Create(long startPositionAtFile, 
                                                  ISifIndex firstLastIndex
                                                  )
        {
            // In-memory variant, starting with firstLastIndex as its only entry.
            return new SifBucketData(startPositionAtFile, firstLastIndex);
        }

        public static ISifBucketDefinition Create(string userFolder, 
                                                  string name,
                                                  int indexCodeDivisor,
                                                  long startPositionAtFile, 
                                                  ISifIndex firstLastIndex
                                                   )
        {
            return new SifBucketData(userFolder, name, indexCodeDivisor, startPositionAtFile, firstLastIndex);
        }

        /// <summary>use that to simplt create an 'index bucket' as a collection holder</summary> 
        public static ISifBucketDefinition Create(ISifIndex firstIndexInBucket)
        {
            // A placeholder spanning just one index, with position 0, maximum -1 and zero counts,
            // suited as a lookup key or collection holder rather than as a bucket in a file.
            return new SifBucketDefinition(0, -1, 0, 0, firstIndexInBucket, firstIndexInBucket, false);
        }

        public static ISifBucketDefinition Create(long startPositionAtFile, int maximalNumberOfEntriesInBucket, int currentNumberOfEntriesInBucket, int currentNumberOfBytesInBucket
                                                , ISifIndex firstIndexInBucket, ISifIndex lastIndexInBucket, bool hasRepeatedIndex = false)
        {
            return new SifBucketDefinition(startPositionAtFile, maximalNumberOfEntriesInBucket, currentNumberOfEntriesInBucket
                                            , currentNumberOfBytesInBucket, firstIndexInBucket, lastIndexInBucket, hasRepeatedIndex );
        }

    }
}
