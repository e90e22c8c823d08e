using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;
using OBBEBEX.Sesam.SifApi.Core;

// ReSharper disable MemberCanBeInternal
// ReSharper disable RedundantCast
// ReSharper disable RedundantThisQualifier

// ReSharper disable UnusedVariable

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Class for holding the index 'I' type.  
    /// 
    /// Note - a class implementing ISifIndex must also contain static Create method - i.e. used in factory
    /// </summary>
    public class SifIndexOne : SifIndex, IComparable
    {
        /// <summary>
        /// Create an instance of SifIndex with one index.
        /// </summary>
        /// <param name="first">First index, theoretic range (2,147,483,647 and up) </param>
        public SifIndexOne(int first)
            : base(first, Constants.NotALegalIndex, Constants.NotALegalIndex)
        {
        }

        /// <summary>
        /// Only one index, it is the first index - no point in having a negative index.
        /// </summary>
        /// <returns></returns>
        public override bool NoIndex()
        {
            // Only -1 counts as no index; other negative values are treated as real indices.
            return this.FirstIndex == Constants.NotALegalIndex;
        }

        /// <summary>
        /// Only one index, it is the first index.
        /// </summary>
        /// <returns></returns>
        public override ISifIndex SetNoIndex()
        {
            // Returns a new instance and leaves this one unchanged.
            return new SifIndexOne(Constants.NotALegalIndex);
        }

        /// <summary>
        /// Try to read and compare something - we are looking for a match.
        /// Note, it is the responsibility of the caller to set the position in the stream ready.
        /// </summary>
        /// <param name="binaryBucketReader">Binary reader for this file.</param>
        /// <returns>True here means match found.</returns>
        public override bool ReadIndexAndCompare(BinaryReader binaryBucketReader)
        {
            // Consumes 4 bytes even on a mismatch, so the stream advances either way.
            int first = binaryBucketReader.ReadInt32();

            return this.FirstIndex == first;
        }

        public override ISifIndex GetNextIndex(BinaryReader binaryBucketReader)
        {
            return new SifIndexOne(binaryBucketReader.ReadInt32());
        }

        public override void WriteIndex(BinaryWriter binaryBucketWriter)
        {
            binaryBucketWriter.Write(this.FirstIndex);
        }

        /// <summary>
        /// Only one index. 
        /// 
        /// Size is 12 bytes
        /// </summary>
        /// <returns></returns>
        public override long SizeOfIndexPackage()
        {
            // 12 bytes = 3 * 4: the 4-byte index plus 8 more bytes in the bucket entry.
            return BucketFileOneSizes.SizeBucketInt;
        }

        /// <summary>
        /// [this] - [other], results in > 0 if this index are bigger than the other index.
        /// Should always receive in the correct index type, from the correct data type.
        /// </summary>
        public override int CompareTwoIndices(ISifIndex other)
        {
            // Uses only FirstIndex, so another type with the same first index compares equal.
            return SifIndex.CompareTo(this.FirstIndex, other.FirstIndex);
        }

        public int CompareTo(SifIndexOne other)
        {
            return SifIndex.CompareTo(this.FirstIndex, other.FirstIndex);
        }

        public int CompareTo(object obj)
        {
            // Anything that is not a SifIndexOne, null included, becomes null and makes the next
            // line throw NullReferenceException instead of ArgumentException.
            SifIndexOne castObj = obj as SifIndexOne;

            return SifIndex.CompareTo(this.FirstIndex, castObj.FirstIndex);
        }

        /// <summary>
        /// String representation of index.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "First index = " + this.FirstIndex.ToString(CultureInfo.InvariantCulture);
        }
    }
}
