/*
 * Orders bucket ranges so that a range can be matched to the bucket containing it. Compare returns
 * -1 when the first range ends before the second starts, 0 when it lies within the second, and 1
 * otherwise. For example, (5..5) against (3..8) gives 0, and (1..2) against (3..8) gives -1.
 */
using System.Diagnostics;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    using System.Collections.Generic;

    using OBBEBEX.Sesam.SifApi.Core;

    public class SifBucketDefinitionComparer : IComparer<ISifBucketDefinitionIndex>
    {
        public int Compare(ISifBucketDefinitionIndex thisOne, ISifBucketDefinitionIndex theOther)
        {
            Debug.Assert(thisOne != null, "thisOne != null");
            ISifIndex thisFirst = thisOne.FirstIndexInBucket;
            ISifIndex thisLast = thisOne.LastIndexInBucket;

            Debug.Assert(theOther != null, "theOther != null");
            ISifIndex otherFirst = theOther.FirstIndexInBucket;
            ISifIndex otherLast = theOther.LastIndexInBucket;

            // this.last < other.first
            int thisLastVsOtherFirst = thisLast.CompareTwoIndices(otherFirst);
            // Tests for exactly -1, so it relies on CompareTwoIndices returning -1 rather than any
            // negative value.
            if (thisLastVsOtherFirst == -1)
            {
                // this set is strictly less than the other:
                // |--this--|--other--|
                return -1;
            }

            int thisFirstVsOtherFirst = thisFirst.CompareTwoIndices(otherFirst);
            int thisLastVsOtherLast = thisLast.CompareTwoIndices(otherLast);
            if (0 <= thisFirstVsOtherFirst && thisLastVsOtherLast <= 0)
            {
                return 0; // this set is contained in the other
            }
            return 1;
        }
    }
}
