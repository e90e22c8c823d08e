/*
 * Orders bucket index ranges for the BucketDefinitions dictionary so that a point key (id, id)
 * lying within a stored range compares equal to it, which lets a lookup by a single id find its
 * bucket. Only int and ComparablePair<int> are supported, and a comparison with any other T
 * throws.
 */
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
  public class BucketDefinitionComparer<T> : System.Collections.Generic.IComparer<BucketDefinitionIndex<T>>
  {
    /// <summary>
    /// Compare(x, y) gives -1 when x ends before y starts, 0 when x lies inside y, and 1 otherwise;
    /// e.g. x = (4, 4) and y = (3, 6) give 0.
    /// </summary>
    public int Compare(BucketDefinitionIndex<T> theOther, BucketDefinitionIndex<T> thisOne)
    {
      if (typeof(T) == typeof(ComparablePair<int>))
      {
        return CompareComparablePair(thisOne as BucketDefinitionIndex<ComparablePair<int>>, theOther as BucketDefinitionIndex<ComparablePair<int>>);
      }

      if (typeof(T) == typeof(int))
      {
        return CompareInt(thisOne as BucketDefinitionIndex<int>, theOther as BucketDefinitionIndex<int>);
      }

      throw new System.NotImplementedException("BucketDefinitionIndex<T>.Compare");
    }

    static int CompareComparablePair(BucketDefinitionIndex<ComparablePair<int>> thisOne, BucketDefinitionIndex<ComparablePair<int>> theOther)
    {
      if (theOther.LastIndexInBucket < thisOne.FirstIndexInBucket)
      {
        return -1;
      }
      if (thisOne.FirstIndexInBucket <= theOther.FirstIndexInBucket && theOther.LastIndexInBucket <= thisOne.LastIndexInBucket)
      {
        return 0;
      }
      return 1;
    }

    static int CompareInt(BucketDefinitionIndex<int> thisOne, BucketDefinitionIndex<int> theOther)
    {
      if (theOther.LastIndexInBucket < thisOne.FirstIndexInBucket)
      {
        return -1;
      }
      if (thisOne.FirstIndexInBucket <= theOther.FirstIndexInBucket && theOther.LastIndexInBucket <= thisOne.LastIndexInBucket)
      {
        return 0;
      }
      return 1;
    }
  }
}
