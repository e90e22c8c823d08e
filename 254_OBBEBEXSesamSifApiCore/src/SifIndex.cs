using System;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Base of the one-, two- and three-part indices. Unused parts stay at -1, so all types compare
    /// and hash over three fields.
    /// </summary>
    [Serializable]
    public abstract class SifIndex : ISifIndex
    {
        #region IComparable method

        /// <summary>
        /// Lexicographic over all three fields. Unused parts are -1 in every subtype, so they
        /// compare equal.
        /// </summary>
        public int CompareTo(ISifIndex other)
        {
            int cmpFirst = FirstIndex.CompareTo(other.FirstIndex);
            if (cmpFirst == 0)
            {
                int cmpSecnd = SecndIndex.CompareTo(other.SecndIndex);
                return cmpSecnd == 0 ? ThirdIndex.CompareTo(other.ThirdIndex) : cmpSecnd;
            }
            return cmpFirst;
        }

        #endregion

        #region IEquatable method

        /// <summary>
        /// Compares the values only, not the runtime type. SifIndexOne(5) equals any index whose
        /// three fields are (5,-1,-1).
        /// </summary>
        public bool Equals(ISifIndex other)
        {
            return FirstIndex == other.FirstIndex && SecndIndex == other.SecndIndex && ThirdIndex == other.ThirdIndex;
        }

        /// <summary>
        /// Takes the absolute value of each part, so a part and its negation hash alike. For
        /// example (1,-1,-1) and (1,1,1) give the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (((397 * 397 * Math.Abs(FirstIndex)) ^ Math.Abs((SecndIndex))) * 397) ^ Math.Abs(ThirdIndex);
        }

        #endregion

        #region INoIndex methods

        /// <summary>
        /// Used to signal that there is no index.
        /// </summary>
        /// <returns></returns>
        public virtual bool NoIndex()
        {
            throw new NotImplementedException("SifIndex.NoIndex");
        }

        /// <summary>
        /// Used to set that the index is no index. Used to get an index that is never used.
        /// </summary>
        /// <returns></returns>
        public virtual ISifIndex SetNoIndex()
        {
            throw new NotImplementedException("SifIndex.SetNoIndex");
        }

        #endregion

        #region Constructor
        /// <summary>
        /// A constructor argument that is left out defaults to -1, the no-index marker.
        /// </summary>
        protected SifIndex(int first = -1, int secnd = -1, int third = -1)
        {
            FirstIndex = first;
            SecndIndex = secnd;
            ThirdIndex = third;
        }
        #endregion

        #region Reading and writing indices
        /// <summary>
        /// Reads an index and checks if it is the curernt index and returns true or false according to whether the read index is 
        /// the curernt index.
        /// </summary>
        /// <param name="binaryBucketReader"></param>
        /// <param name="index"></param>
        public virtual bool ReadIndexAndCompare(BinaryReader binaryBucketReader)
        {
            throw new NotImplementedException("SifIndex.ReadIndexAndCompare");
        }

        /// <summary>
        /// Reads an index from the position at binaryBucketReader.BaseStream.Position
        /// </summary>
        /// <param name="binaryBucketReader"></param>
        /// <returns></returns>
        public virtual ISifIndex GetNextIndex(BinaryReader binaryBucketReader)
        {
            throw new NotImplementedException("SifIndex.GetNextIndex");
        }

        /// <summary>
        /// Writes the index to the current position at binaryBucketWriter.BaseStream.Position
        /// </summary>
        /// <param name="binaryBucketWriter"></param>
        /// <param name="sifIndex"></param>
        public virtual void WriteIndex(BinaryWriter binaryBucketWriter)
        {
            throw new NotImplementedException("SifIndex.ReadIndexAndCompare");
        }

        /// <summary>
        /// Size of the index package containing the index and position. Gives the next position to the position.
        /// </summary>
        /// <returns></returns>
        public virtual long SizeOfIndexPackage()
        {
            throw new NotImplementedException("SifIndex.SizeOfIndexPackage");
        }
        #endregion

        #region CompareIndex
        /// <summary>
        /// Compares two indices of the same type using ICompare interface.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public virtual int CompareTwoIndices(ISifIndex other)
        {
            throw new NotImplementedException("SifIndex.CompareTwoIndices");
        }
        /// <summary>
        /// True if iSifIndex has a greater index and replaces otherwise do nothing. 
        /// </summary>
        /// <param name="iSifIndex"></param>
        public virtual bool CompareIndexAndReturnTrueIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false)
        {
            throw new NotImplementedException("SifIndex.CompareIndex");
        }

        /// <summary>
        /// Compares and updates this index with the other index if the other index is bigger.
        /// </summary>
        /// <param name="otherThreeIndex"></param>
        /// <param name="swapFirstAndSecondIndex"> = false</param>
        public virtual void CompareIndicesAndUpdateThisIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false)
        {
            throw new NotImplementedException("SifIndex.CompareThreeIndices");
        }

        #endregion

        public override string ToString()
        {
            throw new NotImplementedException("SifIndex.ToString");
        }

        #region Properties
        /// <summary>
        /// Only subclasses can set these, which makes an index mutable through UpdateIndices.
        /// </summary>
        public int FirstIndex { get; protected set; }
        public int SecndIndex { get; protected set; }
        public int ThirdIndex { get; protected set; }
        #endregion

        #region Protected methods

        /// <summary>
        /// Returns exactly -1, 0 or 1, unlike subtraction, which could overflow for values far
        /// apart.
        /// </summary>
        protected static int CompareTo(int firstIndex, int otherFirstIndex)
        {
            if (firstIndex < otherFirstIndex)
            {
                return -1;
            }

            return firstIndex > otherFirstIndex ? 1 : 0;
        }
        #endregion
    }
}
