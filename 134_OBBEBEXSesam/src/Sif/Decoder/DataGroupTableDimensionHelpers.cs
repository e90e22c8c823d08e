/*
 * Turns table indices into a byte offset inside a data group and works out how many words a table
 * dimension covers. GetAddressIncrement8BytesAddress maps 1-based indices to a word offset, using
 * the maximal index values as strides. GetWordsToRead multiplies up to three extents and counts
 * the non-positive ones as 1. ComputeDimension uses GetWordsToRead to compare a table's assigned
 * and allocated dimensions and returns the one that covers fewer words.
 */
using System;
using System.Globalization;

using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public static class DataGroupTableDimensionHelpers
    {
        /// <summary>
        /// Indices are 1-based, so each one is reduced by one before it is scaled by wordSize. For
        /// example, a single index of 5 with wordSize 8 gives 32.
        /// </summary>
        public static long GetAddressIncrement8BytesAddress(int numberOfIndices, bool reversed,
                                                            string name, int[] maxIndexInfo,
                                                            int[] indexInfo, long wordSize)
        {
            long addressIncrement = 0L;

            switch (numberOfIndices)
            {
                // A single index is used as passed and does not go through GetSifIndexSetOrder.
                case 1:
                    addressIncrement += (indexInfo[0] - 1) * wordSize;
                    break;
                case 2:
                case 3:
                {
                    // The maximal index set and the actual index set go through the same
                    // GetSifIndexSetOrder arguments, so extents and indices are ordered alike. In
                    // the formulas below, element 0 varies fastest.
                    int[] maxSifIndexSetOrder = CoreDefinitions.GetSifIndexSetOrder(reversed, name, maxIndexInfo, numberOfIndices);
                    int[] indexSifIndexSetOrder = CoreDefinitions.GetSifIndexSetOrder(reversed, name, indexInfo, numberOfIndices);

                    switch (numberOfIndices)
                    {
                        case 2:
                            // With max order [4, 3], index order [2, 3] and wordSize 8, the result
                            // is ((3-1)*4 + 2-1)*8 = 72.
                            addressIncrement += ((indexSifIndexSetOrder[1] - 1) * maxSifIndexSetOrder[0] + indexSifIndexSetOrder[0] - 1) * wordSize;
                            break;
                        case 3:
                            // The third index steps over whole max[1]*max[0] planes. With max [4,
                            // 3, n], index [2, 3, 2] and wordSize 8, the result is (1*3*4 + 4*2 +
                            // 1)*8 = 168.
                            addressIncrement += ((indexSifIndexSetOrder[2] - 1) * maxSifIndexSetOrder[1] * maxSifIndexSetOrder[0] + maxSifIndexSetOrder[0] * (indexSifIndexSetOrder[1] - 1) + indexSifIndexSetOrder[0] - 1) * wordSize;
                            break;
                    }

                    break;
                }
                // Zero indices, or more than three, throw instead of returning an offset.
                default:              throw new ApplicationException("DataGroupTableDimensionHelpers.GetAddressIncrement8BytesAddress -- " +
                                                                     $"For data type = {name}: Not legal number of indices " +
                                                                     $"-- number of indices = {numberOfIndices.ToString(CultureInfo.InvariantCulture)}");
            }

            return addressIncrement;
        }

        public static long GetWordsToRead(long first, long second, long third)
        {
            // (5, 0, -1) gives 5 and (3, 4, 0) gives 12. The result is 0 only when all three
            // values are non-positive.
            return first <= 0L && second <= 0L && third <= 0L 
                   ? 0
                   : (first > 0L ? first : 1L) * (second > 0L ? second : 1L) * (third > 0L ? third : 1L);
        }

        /// <summary>
        /// Makes the same choice as the one-argument overload and also returns the word count of
        /// the chosen dimension.
        /// </summary>
        public static IDataGroupTableDimension ComputeDimension(IDataGroupTable dataGroupTable, out long dimension)
        {
            IDataGroupTableDimension result = ComputeDimension(dataGroupTable);
            dimension = GetWordsToRead(result.First, result.Second, result.Third);
            return result;
        }

        public static IDataGroupTableDimension ComputeDimension(IDataGroupTable dataGroupTable)
        {
            long allocatedWordsToRead = GetWordsToRead(dataGroupTable.AllocatedDimension.First, dataGroupTable.AllocatedDimension.Second, dataGroupTable.AllocatedDimension.Third);
            long assignedWordsToRead  = GetWordsToRead(dataGroupTable.AssignedDimension.First, dataGroupTable.AssignedDimension.Second, dataGroupTable.AssignedDimension.Third);

            // The dimension with fewer words is chosen, and a tie goes to the assigned one. For
            // example, 10 assigned words against 20 allocated words returns AssignedDimension.
            return assignedWordsToRead <= allocatedWordsToRead ? dataGroupTable.AssignedDimension : dataGroupTable.AllocatedDimension;
        }
    }
}
