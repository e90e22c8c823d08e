/*
 * Creates a bucket range from a first and last index, without checking their order.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using OBBEBEX.Sesam.SifApi.Core; 
    public static class SifBucketDefinitionIndexFactory
    {

        public static ISifBucketDefinitionIndex Create(ISifIndex firstIndexInBucket, ISifIndex lastIndexInBucket)
        {
            return new SifBucketDefinitionIndex(firstIndexInBucket, lastIndexInBucket);
        }
    }
}
