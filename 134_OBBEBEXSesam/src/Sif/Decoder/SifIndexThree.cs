using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Globalization;
using OBBEBEX.Sesam.SifApi.Core;

// ReSharper disable ExpressionIsAlwaysNull

// ReSharper disable UseNullPropagation

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Class for holding three indices.
    /// 
    /// Note - a class implementing ISifIndex must also contain static Create method - i.e. used in factory
    /// </summary>
    public class SifIndexThree : SifIndex, IComparable
    {
        /// <summary>
        /// Create an instance of SifIndex with three indexes.
        /// </summary>
        /// <param name="first">First index, theoretic range (2,147,483,647 and up) </param>
        /// <param name="secnd">Second index, theoretic range (2,147,483,647) </param>
        /// <param name="third">Third index, theoretic range (2,147,483,647) </param>
        public SifIndexThree(int first, int secnd, int third)
            : base(first, secnd, third)
        {
        }

        /// <summary>
        /// Three indices, it is when all three indexes are unknown.
        /// </summary>
        /// <returns></returns>
        public override bool NoIndex()
        {
            // Every component must be -1; a partly unset key still counts as an index.
            return this.FirstIndex == Constants.NotALegalIndex && this.SecndIndex == Constants.NotALegalIndex && this.ThirdIndex == Constants.NotALegalIndex;
        }

        /// <summary>
        /// In some special cases - the index needs to be set to none
        /// </summary>
        public override ISifIndex SetNoIndex()
        {
            return new SifIndexThree(Constants.NotALegalIndex, Constants.NotALegalIndex, Constants.NotALegalIndex);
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
            int secnd = binaryBucketReader.ReadInt32();
            int third = binaryBucketReader.ReadInt32();

            // All 12 bytes are read before comparing, so the reader always ends just past the
            // triple.
            return this.FirstIndex == first && this.SecndIndex == secnd && this.ThirdIndex == third;
        }

        public override ISifIndex GetNextIndex(BinaryReader binaryBucketReader)
        {
            int i = binaryBucketReader.ReadInt32();
            int j = binaryBucketReader.ReadInt32();
            int k = binaryBucketReader.ReadInt32();

            return new SifIndexThree(i, j, k);
        }

        public override void WriteIndex(BinaryWriter binaryBucketWriter)
        {
            binaryBucketWriter.Write(this.FirstIndex);
            binaryBucketWriter.Write(this.SecndIndex);
            binaryBucketWriter.Write(this.ThirdIndex);
        }

        /// <summary>
        /// Sum of all three index lengths  
        /// 
        /// Size is 20 bytes
        /// </summary>
        /// <returns></returns>
        public override long SizeOfIndexPackage()
        {
            // 20 bytes = 5 * 4: three 4-byte indices plus 8 more bytes.
            return BucketFileOneSizes.SizeBucketTriple;
        }

        /// <summary>
        /// [this] - [other], results in > 0 (i.e. 1 etc) if this index are bigger than the other index.
        /// Should always receive in the correct index type, from the correct data type.  
        /// </summary>
        public override int CompareTwoIndices(ISifIndex other)
        {
            // First major

            int compare = SifIndex.CompareTo(this.FirstIndex, other.FirstIndex);

            // Lexicographic order: first, then second, then third component.
            if (compare != 0)
            {
                return compare;
            }

            // Second intermediate

            compare = SifIndex.CompareTo(this.SecndIndex, other.SecndIndex);

            if (compare != 0)
            {
                return compare;
            }

            // third minor 

            return SifIndex.CompareTo(this.ThirdIndex, other.ThirdIndex);
        }

        /// <summary>
        /// Compare this and the other index - true if the other is bigger in the order first, second,
        /// third index; with the swap, true if any index of the other is bigger.
        /// </summary>
        /// <param name="other"></param>
        /// <param name="swapFirstAndSecondIndex"></param>
        /// <returns></returns>
        public override bool CompareIndexAndReturnTrueIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false)
        {
            SifIndexThree otherThreeIndex = other as SifIndexThree;

            if (otherThreeIndex != null)
            {
                // With the swap, second is the major key and first the intermediate.
                if (swapFirstAndSecondIndex) // Special treatment - for TOPSIDE
                {
                    // First major

                    if (otherThreeIndex.SecndIndex > this.SecndIndex)
                    {
                        return true;
                    }

                    // Second intermediate

                    if (otherThreeIndex.FirstIndex > this.FirstIndex)
                    {
                        return true;
                    }

                    // Third minor

                    if (otherThreeIndex.ThirdIndex > this.ThirdIndex)
                    {
                        return true;
                    }
                }
                else // NOT TOPSIDE - nothing special
                {
                    // First major

                    if (otherThreeIndex.FirstIndex > this.FirstIndex)
                    {
                        return true;
                    }

                    // Second intermediate

                    if (otherThreeIndex.FirstIndex == this.FirstIndex && otherThreeIndex.SecndIndex > this.SecndIndex)
                    {
                        return true;
                    }

                    // Third minor

                    if (otherThreeIndex.FirstIndex == this.FirstIndex && otherThreeIndex.SecndIndex == this.SecndIndex && otherThreeIndex.ThirdIndex > this.ThirdIndex)
                    {
                        return true;
                    }
                }

                // Reached only when other is not bigger, which includes equal indices.
                return false;
            }
            else
            {
                // Any type other than SifIndexThree, null included, ends here.
                throw new ArgumentOutOfRangeException("SifIndex.CompareIndexAndReturnTrueIfOtherIsBigger -- Other = other has too few indices - cannot happen error."); 
            }
        }

        /// <summary>
        /// Compare this and the other index when the this index are just read from the binary file.
        /// Do the update inside here if otherIndex is bigger.
        /// </summary>
        /// <param name="other"></param>
        /// <param name="swapFirstAndSecondIndex"></param>
        /// <returns></returns>
        public override void CompareIndicesAndUpdateThisIfOtherIsBigger(ISifIndex other, bool swapFirstAndSecondIndex = false)
        {
            SifIndexThree otherThreeIndex = other as SifIndexThree;

            if (otherThreeIndex != null)
            {
                // Same test as the method above, and this index is overwritten in place, holding
                // all three of other's components.
                if (swapFirstAndSecondIndex) // Special treatment - for TOPSIDE
                {
                    // First major

                    if (otherThreeIndex.SecndIndex > this.SecndIndex)
                    {
                        // Returns right after updating so this is not compared again against its
                        // own new values.
                        UpdateIndices(otherThreeIndex);
                        return;
                    }

                    // Second intermediate

                    if (otherThreeIndex.FirstIndex > this.FirstIndex)
                    {
                        UpdateIndices(otherThreeIndex);
                        return;
                    }

                    // Third minor

                    if (otherThreeIndex.ThirdIndex > this.ThirdIndex)
                    {
                        UpdateIndices(otherThreeIndex);
                        return;
                    }
                }
                else // NOT TOPSIDE - nothing special
                {
                    // First major

                    if (otherThreeIndex.FirstIndex > this.FirstIndex)
                    {
                        UpdateIndices(otherThreeIndex);
                        return;
                    }

                    // Second intermediate

                    if (otherThreeIndex.FirstIndex == this.FirstIndex && otherThreeIndex.SecndIndex > this.SecndIndex)
                    {
                        UpdateIndices(otherThreeIndex);
                        return;
                    }

                    // Third minor

                    if (otherThreeIndex.FirstIndex == this.FirstIndex && otherThreeIndex.SecndIndex == this.SecndIndex && otherThreeIndex.ThirdIndex > this.ThirdIndex)
                    {
                        UpdateIndices(otherThreeIndex);
                        return;
                    }
                }
            }
            else
            {
                throw new ArgumentOutOfRangeException("SifIndex.CompareIndicesAndUpdateThisIfOtherIsBigger -- Other = other has too few indices - cannot happen error."); 
            }
        }

        public int CompareTo(object obj)
        {
            // A non-SifIndexThree object becomes null and the next line throws.
            SifIndexThree otherThreeIndex = obj as SifIndexThree;

            // First major

            int compare = SifIndex.CompareTo(this.FirstIndex, otherThreeIndex.FirstIndex);

            if (compare != 0)
            {
                return compare;
            }

            // Second intermediate

            compare = SifIndex.CompareTo(this.SecndIndex, otherThreeIndex.SecndIndex);

            if (compare != 0)
            {
                return compare;
            }

            // third minor 

            return SifIndex.CompareTo(this.ThirdIndex, otherThreeIndex.ThirdIndex);
        }

        /// <summary>
        /// String representation of index.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return "First index = " + this.FirstIndex.ToString(CultureInfo.InvariantCulture) +
                 ", Second index = " + this.SecndIndex.ToString(CultureInfo.InvariantCulture) +
                 ", Third index = " + this.ThirdIndex.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Changes this instance, so any holder of the reference sees the new value.
        /// </summary>
        private void UpdateIndices(SifIndexThree otherThreeIndex)
        {
            this.FirstIndex = otherThreeIndex.FirstIndex;
            this.SecndIndex = otherThreeIndex.SecndIndex;
            this.ThirdIndex = otherThreeIndex.ThirdIndex;
        }
    }
}
