using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using OBBEBEX.Sesam.SifApi.Core;
// ReSharper disable UnusedVariable

// ReSharper disable MemberCanBeInternal
// ReSharper disable RedundantCast
// ReSharper disable MemberCanBePrivate.Global not used in this source, but used by the including code.
// ReSharper disable UnusedAutoPropertyAccessor.Global writeable by the including code.
// ReSharper disable NotAccessedVariable
// ReSharper disable RedundantAssignment
// ReSharper disable RedundantThisQualifier

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Class for holding any type of index - need conversions inside this class
    /// because the numbers are written (or read), with BigEndian conventions.
    ///
    /// Note - a class implementing ISifIndex must also contain static Create method - i.e. used in factory
    /// </summary>
    public abstract class SifIndex : ISifIndex
    {
        /// <summary>
        /// Unused components are left at NotALegalIndex (-1), so a two-index key has ThirdIndex ==
        /// -1.
        /// </summary>
        public int FirstIndex { get; protected set; }
        public int SecndIndex { get; protected set; }
        public int ThirdIndex { get; protected set; }

        /// <summary>
        /// Every virtual here throws; each concrete index type overrides the members it supports.
        /// </summary>
        public virtual bool NoIndex()
        {
            throw new NotImplementedException("SifIndex.NoIndex");
        }

        public virtual ISifIndex SetNoIndex()
        {
            throw new NotImplementedException("SifIndex.SetNoIndex");
        }

        /// <summary>
        /// Defaults of -1 mark components a derived type does not use.
        /// </summary>
        protected SifIndex(int first = Constants.NotALegalIndex, int secnd = Constants.NotALegalIndex, int third = Constants.NotALegalIndex)
        {
            FirstIndex = first;
            SecndIndex = secnd;
            ThirdIndex = third;
        }

        /// <summary>
        /// Try to read and compare something - we are looking for a match.
        /// Note, file positions must be adjusted outside..
        /// </summary>
        /// <param name="binaryBucketReader">Binary reader for this file.</param>
        /// <returns>True here means match found.</returns>
        public virtual bool ReadIndexAndCompare(BinaryReader binaryBucketReader)
        {
            throw new NotImplementedException("SifIndex.ReadIndexAndCompare");
        }

        public virtual ISifIndex GetNextIndex(BinaryReader binaryBucketReader)
        {
            throw new NotImplementedException("SifIndex.GetNextIndex");
        }

        /// <summary>
        /// Write the index down to the binary bucket writer.
        /// </summary>
        /// <param name="binaryBucketWriter">Binary writer for this file.</param>
        public virtual void WriteIndex(BinaryWriter binaryBucketWriter)
        {
            // Derived writers emit only the used components, as 4-byte ints, and write no padding.
            throw new NotImplementedException("SifIndex.ReadIndexAndCompare");
        }

        /// <summary>
        /// Sum of all three index lengths
        /// </summary>
        /// <returns></returns>
        [DebuggerStepThrough]
        public virtual long SizeOfIndexPackage()
        {
            // The bucket entry size in bytes, which is larger than the bytes the index alone
            // writes.
            throw new NotImplementedException("SifIndex.SizeOfIndexPackage");
        }

        /// <summary>
        /// [this] - [other], results in > 0 if this index are bigger than the other index.
        /// Should always receive in the correct index type, from the correct data type.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public virtual int CompareTwoIndices(ISifIndex other)
        {
            throw new NotImplementedException("SifIndex.CompareTwoIndices");
        }

        /// <summary>
        /// Note - needs special treatment when used in TOPSIDE - because then the fourth index is not read.
        /// Receives the index from the bucket file - compares this with the instance - true if other (port) is bigger.
        /// Note, must always receive the index from the file, compare this index to the port - 
        /// true if other (port) is bigger or equal than this index.
        ///
        /// In TOPSIDE the dimension often is in the fourth place - so somehow need to take that into account.
        /// This is very simple - just swap first and second indices. Specify a bool to indicate this operation.
        /// </summary>
        /// <param name="other">The index object - M, J, I or S</param>
        /// <param name="swapFirstAndSecondIndex">True if special TOPSIDE call</param>
        /// <returns>True if other index bigger - false if vice versa</returns>
        public virtual bool CompareIndexAndReturnTrueIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false)
        {
            throw new NotImplementedException("SifIndex.CompareIndex");
        }

        /// <summary>
        /// Compare this and the other index when the this index are just read from the binary file.
        /// Do the update inside here if otherIndex is bigger.
        /// </summary>
        /// <param name="other"></param>
        /// <param name="swapFirstAndSecondIndex"></param>
        /// <returns></returns>
        public virtual void CompareIndicesAndUpdateThisIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false)
        {
            throw new NotImplementedException("SifIndex.CompareThreeIndices");
        }

        public override string ToString()
        {
            throw new NotImplementedException("SifIndex.ToString");
        }

        /// <summary>
        /// Compares firstIndex to otherFirstIndex.
        /// </summary>
        /// <param name="firstIndex">The first index to compare.</param>
        /// <param name="otherFirstIndex">The other index to compare.</param>
        /// <returns>Larger than zero if the first index is bigger, less than zero if the other index is bigger.</returns>
        protected static int CompareTo(int firstIndex, int otherFirstIndex)
        {
            // Returns -1, 0 or 1. The second test is reached only when firstIndex is at least
            // otherFirstIndex, so there <= means equality. Example: (3, 7) gives -1, (7, 7) gives
            // 0, (9, 7) gives 1.
            if (firstIndex < otherFirstIndex)
            {
                return -1;
            }

            if (firstIndex <= otherFirstIndex)
            {
                return 0;
            }

            return 1;
        }
    }
}
