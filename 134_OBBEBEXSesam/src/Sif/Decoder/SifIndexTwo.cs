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
    /// Class for holding two indices.
    /// 
    /// Note - a class implementing ISifIndex must also contain static Create method - i.e. used in factory
    /// </summary>
    public class SifIndexTwo : SifIndex, IComparable
    {
        /// <summary>
        /// Create an instance of SifIndex with two indexes.
        /// </summary>
        /// <param name="first">First index, theoretic range (2,147,483,647 and up) </param>
        /// <param name="secnd">Second index, theoretic range (2,147,483,647) </param>
        public SifIndexTwo(int first, int secnd)
            : base(first, secnd, Constants.NotALegalIndex)
        {
        }

        /// <summary>
        /// Two indices, it is when both indexes are unknown.
        /// </summary>
        /// <returns></returns>
        public override bool NoIndex()
        {
            // Both components must be -1 for the key to count as unset.
            return this.FirstIndex == Constants.NotALegalIndex && this.SecndIndex == Constants.NotALegalIndex;
        }

        /// <summary>
        /// In some special cases - the index needs to be set to none
        /// </summary>
        public override ISifIndex SetNoIndex()
        {
            return new SifIndexTwo(Constants.NotALegalIndex, Constants.NotALegalIndex);
        }

        /// <summary>
        /// Try to read and compare something - we are looking for a match.
        /// Note, it is the responsibility of the caller to set the position in the stream ready.
        /// </summary>
        /// <param name="binaryBucketReader">Binary reader for this file.</param>
        /// <returns>True here means match found.</returns>
        public override bool ReadIndexAndCompare(BinaryReader binaryBucketReader)
        {
            int first = binaryBucketReader.ReadInt32();
            // Reads 8 bytes in the order WriteIndex writes them, first then second.
            int secnd = binaryBucketReader.ReadInt32();

            return this.FirstIndex == first && this.SecndIndex == secnd;
        }

        public override ISifIndex GetNextIndex(BinaryReader binaryBucketReader)
        {
            int i = binaryBucketReader.ReadInt32();
            int j = binaryBucketReader.ReadInt32();

            return new SifIndexTwo(i, j);
        }

        public override void WriteIndex(BinaryWriter binaryBucketWriter)
        {
            binaryBucketWriter.Write(this.FirstIndex);
            binaryBucketWriter.Write(this.SecndIndex);
        }

        /// <summary>
        /// Sum of all three index lengths (only two are in use in this case, but need the third anyway
        /// 
        /// Size is 16 bytes
        /// </summary>
        /// <returns></returns>
        public override long SizeOfIndexPackage()
        {
            // 16 bytes = 4 * 4: two 4-byte indices plus 8 more bytes; the third index is not
            // stored.
            return BucketFileOneSizes.SizeBucketPair;
        }

        /// <summary>
        /// [this] - [other], results in > 0 if this index are bigger than the other index.
        /// Should always receive in the correct index type, from the correct data type.
        /// </summary>
        public override int CompareTwoIndices(ISifIndex other)
        {
            // First major

            int compare = SifIndex.CompareTo(this.FirstIndex, other.FirstIndex);

            // Lexicographic: the second index decides only when the first indices are equal.
            if (compare != 0)
            {
                return compare;
            }

            // Second minor

            return SifIndex.CompareTo(this.SecndIndex, other.SecndIndex);
        }

        public int CompareTo(object obj)
        {
            // A mismatched type becomes null and throws when dereferenced.
            SifIndexTwo otherTwoIndex = obj as SifIndexTwo;

            // First major

            int compare = SifIndex.CompareTo(this.FirstIndex, otherTwoIndex.FirstIndex);

            if (compare != 0)
            {
                return compare;
            }

            // Second minor

            return SifIndex.CompareTo(this.SecndIndex, otherTwoIndex.SecndIndex);
        }

        /// <summary>
        /// String representation of index.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "First index = " + this.FirstIndex.ToString(CultureInfo.InvariantCulture)
                + ", Second index = " + this.SecndIndex.ToString(CultureInfo.InvariantCulture);
        }
    }
}
