using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Index of two parts, ordered by first, then second. ThirdIndex stays -1.
    /// </summary>
    [Serializable]
    public class SifIndexTwo : SifIndex, IComparable {

        public SifIndexTwo( int first, int secnd) : base(first, secnd)
        {
        }

        #region INoIndex method

        /// <summary>
        /// Used to signal that there is no index.
        /// </summary>
        /// <returns></returns>
        public override bool NoIndex()
        {
            // Both parts must be -1 to mean no index.
            return FirstIndex == -1 && SecndIndex == -1;
        }

        /// <summary>
        /// Used to set that the index is no index. Used to get an index that is never used.
        /// </summary>
        /// <returns></returns>
        public override ISifIndex SetNoIndex()
        {
            // Returns a new instance and leaves this one unchanged.
            return new SifIndexTwo(-1, -1);
        }

        #endregion

        #region Reading and writing indices
        /// <summary>
        /// Reads an index and checks if it is the current index and returns true or false according to whether the read index is 
        /// the curernt index.
        /// </summary>
        /// <param name="binaryBucketReader"></param>
        /// <param name="index"></param>
        public override bool ReadIndexAndCompare(BinaryReader binaryBucketReader)
        {
            // Always reads eight bytes before comparing, so the reader advances even on a
            // mismatch.
            int firstIndex = binaryBucketReader.ReadInt32();
            int secndIndex = binaryBucketReader.ReadInt32();

            return FirstIndex == firstIndex && SecndIndex == secndIndex;
        }

        /// <summary>
        /// Reads an index from the position at binaryBucketReader.BaseStream.Position
        /// </summary>
        public override ISifIndex GetNextIndex(BinaryReader binaryBucketReader)
        {
            int firstIndex = binaryBucketReader.ReadInt32();
            int secndIndex = binaryBucketReader.ReadInt32();

            return new SifIndexTwo(firstIndex, secndIndex);
        }

        /// <summary>
        /// Writes the index to the current position at binaryBucketWriter.BaseStream.Position
        /// </summary>
        /// <param name="binaryBucketWriter"></param>
        /// <param name="sifIndex"></param>
        public override void WriteIndex(BinaryWriter binaryBucketWriter)
        {
            // Eight bytes, first then second. The layout must match GetNextIndex.
            binaryBucketWriter.Write(FirstIndex);
            binaryBucketWriter.Write(SecndIndex);
        }


        /// <summary>
        /// Size of the index package containing the index and position. Gives the next position to the position.
        /// </summary>
        /// <returns></returns>
        public override long SizeOfIndexPackage()
        {
            // Sixteen bytes: two four-byte parts plus an eight-byte position.
            return BucketFileOneSizes.SizeBucketPair;
        }
        #endregion

        #region Compare

        /// <summary>
        /// Compares two indices of the same type using IComparable interface.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override int CompareTwoIndices(ISifIndex other)
        {
            // For example (1,9) sorts before (2,0), because the first part decides.
            int cmp = CompareTo(FirstIndex, other.FirstIndex);
            return cmp == 0 ? CompareTo(SecndIndex, other.SecndIndex) : cmp;
        }

        /// <summary>
        /// Compares two indices of the same type using IComparable interface.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // In release builds the assert is removed, so a null or a different type throws
            // NullReferenceException on the next line.
            SifIndexTwo other = obj as SifIndexTwo;
            Debug.Assert(other != null, "other != null");
            int cmp = CompareTo(FirstIndex, other.FirstIndex);
            return cmp == 0 ? CompareTo(SecndIndex, other.SecndIndex) : cmp;
        }

        #endregion

        /// <summary>
        /// Uses invariant culture so the text does not depend on the machine's locale.
        /// </summary>
        public override string ToString()
        {
            return "First index = " + FirstIndex.ToString(CultureInfo.InvariantCulture) +
                   ", Second index = " + SecndIndex.ToString(CultureInfo.InvariantCulture);
        }
    }
}
