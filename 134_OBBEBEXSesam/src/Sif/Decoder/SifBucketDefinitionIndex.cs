/*
 * Holds a bucket's range as an unchanging pair of first and last index, in the form the bucket
 * comparer reads.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using OBBEBEX.Sesam.SifApi.Core;


    public class SifBucketDefinitionIndex : ISifBucketDefinitionIndex
    {
        public SifBucketDefinitionIndex(ISifIndex firstIndexInBucket, ISifIndex lastIndexInBucket)
        {
            this.FirstIndexInBucket = firstIndexInBucket;
            this.LastIndexInBucket = lastIndexInBucket;
        }

        public ISifIndex FirstIndexInBucket { get; }

        public ISifIndex LastIndexInBucket { get; }

    }
}
