/*
 * Defines an index of one to three ints that sorts and tests equality field by field and reads and
 * writes itself as raw ints in a bucket stream. SifIndexOne, SifIndexTwo and SifIndexThree mark no
 * index with -1 in each field they use.
 */
using System;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core
{

    #region ISifIndex
    /// <summary>
    /// A SIF index contains the indices identifying a record - values of the record's index fields
    /// </summary>
    public interface ISifIndex : IComparable<ISifIndex>, IEquatable<ISifIndex>
    {
        bool NoIndex();
        ISifIndex SetNoIndex();
        bool ReadIndexAndCompare(BinaryReader binaryBucketReader);
        ISifIndex GetNextIndex(BinaryReader binaryBucketReader);
        void WriteIndex(BinaryWriter binaryBucketWriter);
        /// <summary>
        /// Gives 12, 16 or 20 bytes for one, two or three indices: the 4-byte ints written by
        /// WriteIndex plus an 8-byte position.
        /// </summary>
        long SizeOfIndexPackage();
        int CompareTwoIndices(ISifIndex other);
        bool CompareIndexAndReturnTrueIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false);
        void CompareIndicesAndUpdateThisIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false);

        int FirstIndex { get; }
        int SecndIndex { get; }
        int ThirdIndex { get; }
    }
    #endregion
}
