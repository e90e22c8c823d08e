using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Index of one part. SecndIndex and ThirdIndex keep the base default of -1.
    /// </summary>
    [Serializable]
    public class SifIndexOne : SifIndex, IComparable 
    {

        public SifIndexOne(int first) : base(first)
        {
        }

        #region INoIndex method

        /// <summary>
        /// Used to signal that there is no index.
        /// </summary>
        /// <returns></returns>
        public override bool NoIndex()
        {
            // -1 in the first index marks an index that is never used.
            return FirstIndex == -1;
        }

        /// <summary>
        /// Used to set that the index is no index. Used to get an index that is never used.
        /// </summary>
        /// <returns></returns>
        public override ISifIndex SetNoIndex()
        {
            // Returns a new instance and leaves this one unchanged.
            return new SifIndexOne(-1);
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
            // Consumes four bytes from the stream whether or not the values match, so the reader
            // always moves past the index.
            int firstIndex = binaryBucketReader.ReadInt32();
            return FirstIndex == firstIndex;
        }

        /// <summary>
        /// Reads an index from the position at binaryBucketReader.BaseStream.Position
        /// </summary>
        public override ISifIndex GetNextIndex(BinaryReader binaryBucketReader)
        {
            // Reads the four bytes written by WriteIndex.
            int firstIndex = binaryBucketReader.ReadInt32();
            return new SifIndexOne(firstIndex);
        }

        /// <summary>
        /// Writes the index to the current position at binaryBucketWriter.BaseStream.Position
        /// </summary>
        /// <param name="binaryBucketWriter"></param>
        /// <param name="sifIndex"></param>
        public override void WriteIndex(BinaryWriter binaryBucketWriter)
        {
            // Writes the first index only, as four bytes. Its layout must match GetNextIndex and
            // ReadIndexAndCompare.
            binaryBucketWriter.Write(FirstIndex);
        }

        /// <summary>
        /// Size of the index package containing the index and position. Gives the next position to the position.
        /// </summary>
        /// <returns></returns>
        public override long SizeOfIndexPackage()
        {
            // Twelve bytes: the four-byte index plus an eight-byte position.
            return BucketFileOneSizes.SizeBucketInt;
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
            // Compares the first index only. The other index's second and third parts are ignored.
            return CompareTo(FirstIndex, other.FirstIndex);
        }

        /// <summary>
        /// Throws NullReferenceException when other is null.
        /// </summary>
        public int CompareTo(SifIndexOne other)
        {
            return CompareTo(FirstIndex, other.FirstIndex);
        }

        /// <summary>
        /// Compares two indices of the same type using IComparable interface.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public int CompareTo(object obj)
        {
            // In release builds the assert is removed, so a null or a different index type throws
            // NullReferenceException on the next line.
            SifIndexOne other = obj as SifIndexOne;
            Debug.Assert(other != null, "other != null");
            return CompareTo(FirstIndex, other.FirstIndex);
        }

        #endregion

        /// <summary>
        /// Uses invariant culture so the text does not depend on the machine's locale.
        /// </summary>
        public override string ToString()
        {
            return "First index = " + FirstIndex.ToString(CultureInfo.InvariantCulture);
        }
    }
}
