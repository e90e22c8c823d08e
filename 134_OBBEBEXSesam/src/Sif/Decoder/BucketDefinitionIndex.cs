/*
 * An immutable inclusive range of first and last index, used as the key of a bucket definition; a
 * single id is looked up as (id, id).
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
  public class BucketDefinitionIndex<T>
  {
    public BucketDefinitionIndex(T firstIndexInBucket, T lastIndexInBucket)
    {
      FirstIndexInBucket = firstIndexInBucket;
      LastIndexInBucket = lastIndexInBucket;
    }

    public T FirstIndexInBucket { get; }
    public T LastIndexInBucket { get; }
  }
}
