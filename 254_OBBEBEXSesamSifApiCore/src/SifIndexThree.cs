using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Index of three parts, ordered by first, then second, then third.
    /// </summary>
    [Serializable]
    public class SifIndexThree : SifIndex, IComparable 
    {
        public SifIndexThree(int first, int secnd, int third) : base(first, secnd, third)
        {
        }

        #region INoIndex method
        /// <summary>
        /// Used to signal that there is no index.
        /// </summary>
        /// <returns></returns>
        public override bool NoIndex()
        {
            // Only all three parts at -1 mean no index. A partial -1 is still a real index.
            return FirstIndex == -1 && SecndIndex == -1 && ThirdIndex == -1;
        }

        /// <summary>
        /// Used to set that the index is no index. Used to get an index that is never used.
        /// </summary>
        /// <returns></returns>
        public override ISifIndex SetNoIndex()
        {
            // Returns a new instance and leaves this one unchanged.
            return new SifIndexThree(-1, -1, -1);
        }

        #endregion

        #region Reading and writing indices
        /// <summary>
        /// Reads an index and checks if it is the current index and returns true or false according to whether the read index is 
        /// the current index.
        /// </summary>
        /// <param name="binaryBucketReader"></param>
        /// <param name="index"></param>
        public override bool ReadIndexAndCompare(BinaryReader binaryBucketReader)
        {
            // Always reads all twelve bytes before comparing, so the stream ends past the index
            // even when there is a mismatch.
            int firstIndex = binaryBucketReader.ReadInt32();
            int secndIndex = binaryBucketReader.ReadInt32();
            int thirdIndex = binaryBucketReader.ReadInt32();

            return FirstIndex == firstIndex && SecndIndex == secndIndex && ThirdIndex == thirdIndex;
        }

        /// <summary>
        /// Reads an index from the position at binaryBucketReader.BaseStream.Position
        /// </summary>
        public override ISifIndex GetNextIndex(BinaryReader binaryBucketReader)
        {
            // Reads in the same first, second, third order that WriteIndex writes.
            int firstIndex = binaryBucketReader.ReadInt32();
            int secndIndex = binaryBucketReader.ReadInt32();
            int thirdIndex = binaryBucketReader.ReadInt32();

            return new SifIndexThree(firstIndex, secndIndex, thirdIndex);
        }

        /// <summary>
        /// Writes the index to the current position at binaryBucketWriter.BaseStream.Position
        /// </summary>
        /// <param name="binaryBucketWriter"></param>
        /// <param name="sifIndex"></param>
        public override void WriteIndex(BinaryWriter binaryBucketWriter)
        {
            // Writes twelve bytes in the order first, second, third, matching the readers.
            binaryBucketWriter.Write(FirstIndex);
            binaryBucketWriter.Write(SecndIndex);
            binaryBucketWriter.Write(ThirdIndex);
        }

        /// <summary>
        /// Size of the index package containing the index and position. Gives the next position to the position.
        /// </summary>
        /// <returns></returns>
        public override long SizeOfIndexPackage()
        {
            // Twenty bytes: three four-byte parts plus an eight-byte position.
            return BucketFileOneSizes.SizeBucketTriple;
        }

        #endregion

        #region CompareIndex

        /// <summary>
        /// Compares two indices of the same type using ICompare interface.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public override int CompareTwoIndices(ISifIndex other)
        {
            // Lexicographic order. For example (1,5,0) sorts before (2,0,0), because the first
            // parts decide.
            int cmp = CompareTo(FirstIndex, other.FirstIndex);
            if (cmp != 0) return cmp;
            int cmpSecnd = CompareTo(SecndIndex, other.SecndIndex);
            return cmpSecnd == 0 ? CompareTo(ThirdIndex, other.ThirdIndex) : cmpSecnd;
        }

        /// <summary>
        /// True if iSifIndex has a greater index and replaces otherwise do nothing. 
        /// If swapFirstAndSecondIndex - true, then we want to compare first index with 
        /// other second index, and thus build a first dimensional table!
        /// </summary>
        /// <param name="iSifIndex"></param>
        public override bool CompareIndexAndReturnTrueIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false)
        {
            SifIndexThree otherThreeIndex = other as SifIndexThree;
            if (otherThreeIndex != null)
            {
                if (swapFirstAndSecondIndex)
                {
                    if (otherThreeIndex.SecndIndex > SecndIndex)
                    {
                        return true;
                    }
                    else if (otherThreeIndex.FirstIndex > FirstIndex)
                    {
                        return true;
                    }
                    else if (otherThreeIndex.ThirdIndex > ThirdIndex)
                    {
                        return true;
                    }
                }
                else
                {
                    if (otherThreeIndex.FirstIndex > FirstIndex)
                    {
                        return true;
                    }
                    else if (otherThreeIndex.FirstIndex == FirstIndex && otherThreeIndex.SecndIndex > SecndIndex)
                    {
                        return true;
                    }
                    else if (otherThreeIndex.FirstIndex == FirstIndex && otherThreeIndex.SecndIndex == SecndIndex && otherThreeIndex.ThirdIndex > ThirdIndex)
                    {
                        return true;
                    }
                }
                return false;

            }
            else
            {
                throw new ArgumentOutOfRangeException("SifIndex.CompareIndexAndReturnTrueIfOtherIsBigger -- Other = other has too few indices - cannot happen error.");
            }

        }

        /// <summary>
        /// Compares and updates this index with the other index if the other index is bigger.
        /// If swapFirstAndSecondIndex - true, then we want to compare first index with 
        /// other second index, and thus build a first dimensional table!
        /// </summary>
        /// <param name="otherThreeIndex"></param>
        /// <param name="swapFirstAndSecondIndex"> = false</param>
        public override void CompareIndicesAndUpdateThisIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false)
        {
            // Any other index type throws instead of being compared.
            SifIndexThree otherThreeIndex = other as SifIndexThree;
            if (otherThreeIndex != null)
            {
                if (swapFirstAndSecondIndex)
                {
                    if (otherThreeIndex.SecndIndex > SecndIndex)
                    {
                        // All three parts are copied, so this index becomes an exact copy of
                        // other.
                        UpdateIndices(otherThreeIndex);
                    }
                    else if (otherThreeIndex.FirstIndex > FirstIndex)
                    {
                        UpdateIndices(otherThreeIndex);
                    }
                    else if (otherThreeIndex.ThirdIndex > ThirdIndex)
                    {
                        UpdateIndices(otherThreeIndex);
                    }
                }
                else
                {
                    if (otherThreeIndex.FirstIndex > FirstIndex)
                    {
                        UpdateIndices(otherThreeIndex);
                    }
                    else if (otherThreeIndex.FirstIndex == FirstIndex && otherThreeIndex.SecndIndex > SecndIndex)
                    {
                        UpdateIndices(otherThreeIndex);
                    }
                    else if (otherThreeIndex.FirstIndex == FirstIndex && otherThreeIndex.SecndIndex == SecndIndex && otherThreeIndex.ThirdIndex > ThirdIndex)
                    {
                        UpdateIndices(otherThreeIndex);
                    }
                }

            }
            else
            {
                throw new ArgumentOutOfRangeException("SifIndex.CompareIndicesAndUpdateThisIfOtherIsBigger -- Other = other has too few indices - cannot happen error.");
            }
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
            SifIndexThree other = obj as SifIndexThree;
            Debug.Assert(other != null, "other != null");
            int cmp = CompareTo(FirstIndex, other.FirstIndex);
            if (cmp != 0) return cmp;
            int cmpSecnd = CompareTo(SecndIndex, other.SecndIndex);
            return cmpSecnd == 0 ? CompareTo(ThirdIndex, other.ThirdIndex) : cmpSecnd;
        }

        #endregion

        public override string ToString()
        {
            return "First index = " + FirstIndex.ToString(CultureInfo.InvariantCulture) +
                   ", Second index = " + SecndIndex.ToString(CultureInfo.InvariantCulture) +
                   ", Third index = " + ThirdIndex.ToString(CultureInfo.InvariantCulture);
        }

        #region Private methods

        /// <summary>
        /// Mutates this instance, so it changes the hash code and equality of any copy held as a
        /// key in a hashed collection.
        /// </summary>
        private void UpdateIndices(SifIndexThree otherThreeIndex)
        {
            FirstIndex = otherThreeIndex.FirstIndex;
            SecndIndex = otherThreeIndex.SecndIndex;
            ThirdIndex = otherThreeIndex.ThirdIndex;
        }

        #endregion
    }
}
