/*
 * Defines a three-part index that is equatable and comparable, can be marked as having no index,
 * and can be read from and written to binary bucket streams, reporting the size of its written
 * package.
 */
using System;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface ISifIndex: IEquatable<ISifIndex>, IComparable<ISifIndex> {
        int FirstIndex { get; }
        int SecndIndex { get; }
        int ThirdIndex { get; }
        bool NoIndex();
        ISifIndex SetNoIndex();
        bool ReadIndexAndCompare(BinaryReader binaryBucketReader);
        ISifIndex GetNextIndex(BinaryReader binaryBucketReader);
        void WriteIndex(BinaryWriter binaryBucketWriter);
        long SizeOfIndexPackage();
        int CompareTwoIndices(ISifIndex other);
        /// <summary>
        /// swapFirstAndSecondIndex defaults to false in both helpers, and the first helper returns
        /// a bool while the second returns nothing.
        /// </summary>
        bool CompareIndexAndReturnTrueIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false);
        void CompareIndicesAndUpdateThisIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false);
    }
}
