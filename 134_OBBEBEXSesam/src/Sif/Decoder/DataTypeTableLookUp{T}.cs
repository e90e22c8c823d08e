/*
 * Records the table-of-contents entry for one data type while decoding: name, record count,
 * assigned count, the largest first, second and third index, and the index type and repeat code.
 * When files are merged, Merge adds the counts. For each significant index, it appends to that
 * index's increment list the offset at which the added file's indices start, then grows the
 * largest index by the other file's. Merge file numbers are registered in the same order, so
 * GetFirstIndexIncrement and its siblings find a file's offset by its position in
 * MergeFileNumbers. Both constructors start each increment list with a single 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Picks the constructor. The five-argument form derives the index type and repeat code from
    /// the name; the seven-argument form takes them as given.
    /// </summary>
    public static class DataTypeTableLookUpFactory
    {
        public static IDataTypeTableLookUp<T> Create<T>(string name, int count, int firstIndex, int secndIndex, int thirdIndex)
        {
            return new DataTypeTableLookUp<T>(name, count, firstIndex, secndIndex, thirdIndex);
        }

        public static IDataTypeTableLookUp<T> Create<T>(string name, int count, int firstIndex, int secndIndex, int thirdIndex, SifIndexType indexType, SifIndexRepeatCode indexRepeatCode)
        {
            return new DataTypeTableLookUp<T>(name, count, firstIndex, secndIndex, thirdIndex, indexType, indexRepeatCode);
        }
    }

    public class DataTypeTableLookUp<T> : IDataTypeTableLookUp<T>, IDataTypeTableLookUpExchange
    {
        public DataTypeTableLookUp(string name, int count, int firstIndex, int secndIndex, int thirdIndex)
        {
            // The seed 0 is the entry for the first file and the offset that MergeFirst reads
            // back.
            _firstIndexIncrements.Add(0);
            _secndIndexIncrements.Add(0);
            _thirdIndexIncrements.Add(0);

            // A null name throws here.
            Name          = name.ToString(CultureInfo.InvariantCulture);
            Count         = count;
            AssignedCount = 0;
            FirstIndex    = firstIndex;
            SecndIndex    = secndIndex;
            ThirdIndex    = thirdIndex;

            // The number of indices known for the name sets IndexType, and any count outside 0 to
            // 3 gives UnknownIndex.
            int result = CoreDefinitions.GetInfoAboutIndexInfo(name);
            switch (result)
            {
                case 0: IndexType = SifIndexType.NoIndex; break;
                case 1: IndexType = SifIndexType.OneIndex; break;
                case 2: IndexType = SifIndexType.TwoIndex; break;
                case 3: IndexType = SifIndexType.ThreeIndex; break;
                default: IndexType = SifIndexType.UnknownIndex; break;
            }

            // The definition code follows from the index type, while the repeat code is looked up
            // from the name. Only the two codes below mark a type whose records repeat the same
            // reference.
            DataTypeDefinitionCode = CoreDefinitions.GetSinDataIndexType((long)IndexType);
            CoreDefinitions.SinDataIndexType definitionCode = CoreDefinitions.GetSinDataTypeDefinitionCode(name);
            switch (definitionCode)
            {
                case CoreDefinitions.SinDataIndexType.IIFOneReference1ManyWithTheSameReference:
                case CoreDefinitions.SinDataIndexType.IIFTwoReference15ManyWithTheSameReference:
                    IndexRepeatCode = SifIndexRepeatCode.Repeated;
                    break;
                default:
                    IndexRepeatCode = SifIndexRepeatCode.Unknown;
                    break;
            }
        }

        private List<int> _firstIndexIncrements = new List<int>();
        private List<int> _secndIndexIncrements = new List<int>();
        private List<int> _thirdIndexIncrements = new List<int>();

        /// <summary>
        /// Merge file numbers are kept in registration order. A number's position here is the
        /// position of its offset in each increment list.
        /// </summary>
        public List<int> MergeFileNumbers { get; } = new List<int>();

        public DataTypeTableLookUp(string name, int count, int firstIndex, int secndIndex, int thirdIndex,
                                       SifIndexType indexType, SifIndexRepeatCode indexRepeatCode)
        {
            _firstIndexIncrements.Add(0);
            _secndIndexIncrements.Add(0);
            _thirdIndexIncrements.Add(0);

            Name          = name.ToString(CultureInfo.InvariantCulture);
            Count         = count;
            AssignedCount = 0;
            FirstIndex    = firstIndex;
            SecndIndex    = secndIndex;
            ThirdIndex    = thirdIndex;
            IndexType     = indexType;
            IndexRepeatCode = indexRepeatCode;

            // The definition code is not looked up here; only the given index type and repeat code
            // are used.
            DataTypeDefinitionCode = CoreDefinitions.SinDataIndexType.NoIndexTypeDefined;
        }

        public List<int> FirstIndexIncrements
        {
            get => _firstIndexIncrements;
        }

        public List<int> SecndIndexIncrements
        {
            get => _secndIndexIncrements;
        }

        public List<int> ThirdIndexIncrements
        {
            get => _thirdIndexIncrements;
        }

        public string Name { get; set; }

        public int Count { get; private set; }

        /// <summary>
        /// Raised one at a time by UpdateAssignedCount and added up by Merge.
        /// </summary>
        public int AssignedCount { get; private set; }

        public int FirstIndex { get; private set; }

        public int SecndIndex { get; private set; }

        public int ThirdIndex { get; private set; }

        public SifIndexType IndexType { get; }

        public SifIndexRepeatCode IndexRepeatCode { get; }

        public CoreDefinitions.SinDataIndexType DataTypeDefinitionCode { get; }

        public void UpdateAssignedCount()
        {
            AssignedCount++;
        }

        public void SetMergeFileNumber(int mergeFileNumber)
        {
            MergeFileNumbers.Add(mergeFileNumber);
        }

        public bool HasThisMergeFileNumber(int mergeFileNumber)
        {
            return MergeFileNumbers.Any(number => number == mergeFileNumber);
        }

        /// <summary>
        /// Takes over toAdd's counts and indices instead of adding them. When toAdd also exposes
        /// its increment lists, this object then shares those same lists, so later changes through
        /// either object are seen by both.
        /// </summary>
        public void Add(IDataTypeTableLookUp<T> toAdd)
        {
            Count         = toAdd.Count;
            AssignedCount = toAdd.AssignedCount;

            if (toAdd is IDataTypeTableLookUpExchange expData)
            {
                _firstIndexIncrements = expData.FirstIndexIncrements;
                _secndIndexIncrements = expData.SecndIndexIncrements;
                _thirdIndexIncrements = expData.ThirdIndexIncrements;
            }

            FirstIndex = toAdd.FirstIndex;
            SecndIndex = toAdd.SecndIndex;
            ThirdIndex = toAdd.ThirdIndex;
        }

        /// <summary>
        /// Has the same effect as Merge, so it changes this object's counts and indices.
        /// </summary>
        public void Compare(IDataTypeTableLookUp<T> toCompare, int numberOfSignificantIndices)
        {
            Merge(toCompare, numberOfSignificantIndices);
        }

        /// <summary>
        /// Only the first numberOfSignificantIndices indices are extended, so a value of 0 adds the
        /// counts only. For example, with FirstIndex 100, the list [0] and toMerge.FirstIndex 50,
        /// the list becomes [0, 100] and FirstIndex becomes 150.
        /// </summary>
        public void Merge(IDataTypeTableLookUp<T> toMerge, int numberOfSignificantIndices)
        {
            Count         += toMerge.Count;
            AssignedCount += toMerge.AssignedCount;

            if (numberOfSignificantIndices >= 1)
            {
                // The offset must be recorded before FirstIndex grows, because it is computed from
                // the current largest index.
                ExtendIndexIncrement(FirstIndex, _firstIndexIncrements);
                FirstIndex = ExtendIndex(FirstIndex, toMerge.FirstIndex);
            }

            if (numberOfSignificantIndices >= 2)
            {
                ExtendIndexIncrement(SecndIndex, _secndIndexIncrements);
                SecndIndex = ExtendIndex(SecndIndex, toMerge.SecndIndex);
            }

            if (numberOfSignificantIndices >= 3)
            {
                ExtendIndexIncrement(ThirdIndex, _thirdIndexIncrements);
                ThirdIndex = ExtendIndex(ThirdIndex, toMerge.ThirdIndex);
            }
        }

        /// <summary>
        /// Records this object's own offset without another table. With FirstIndex 100 and the list
        /// [0], the list becomes [0, 100] and FirstIndex stays 100, since ExtendIndex with the seed
        /// 0 returns it unchanged.
        /// </summary>
        public void MergeFirst(int numberOfSignificantIndices)
        {
            if (numberOfSignificantIndices >= 1)
            {
                ExtendIndexIncrement(FirstIndex, _firstIndexIncrements);
                FirstIndex = ExtendIndex(FirstIndex, _firstIndexIncrements[0]);
            }

            if (numberOfSignificantIndices >= 2)
            {
                ExtendIndexIncrement(SecndIndex, _secndIndexIncrements);
                SecndIndex = ExtendIndex(SecndIndex, _secndIndexIncrements[0]);
            }

            if (numberOfSignificantIndices >= 3)
            {
                ExtendIndexIncrement(ThirdIndex, _thirdIndexIncrements);
                ThirdIndex = ExtendIndex(ThirdIndex, _thirdIndexIncrements[0]);
            }
        }

        public int GetFirstIndexIncrement(int mergeFileNumber)
        {
            return GetPreviousIndexIncrement(mergeFileNumber, _firstIndexIncrements);
        }

        public int GetSecndIndexIncrement(int mergeFileNumber)
        {
            return GetPreviousIndexIncrement(mergeFileNumber, _secndIndexIncrements);
        }

        public int GetThirdIndexIncrement(int mergeFileNumber)
        {
            return GetPreviousIndexIncrement(mergeFileNumber, _thirdIndexIncrements);
        }

        public void SetFirstIndexIncrement(int toIndex, int indexIncrement)
        {
            SetIndexIncrement(toIndex, indexIncrement, _firstIndexIncrements);
        }

        public void SetSecndIndexIncrement(int toIndex, int indexIncrement)
        {
            SetIndexIncrement(toIndex, indexIncrement, _secndIndexIncrements);
        }

        public void SetThirdIndexIncrement(int toIndex, int indexIncrement)
        {
            SetIndexIncrement(toIndex, indexIncrement, _thirdIndexIncrements);
        }

        /// <summary>
        /// The summary string that CompareTo compares.
        /// </summary>
        public string ToStringCompare()
        {
            string compareString = string.Empty;

            compareString += Name;
            compareString += ", Count - "         + Count.ToString();
            compareString += ", AssignedCount - " + AssignedCount.ToString(CultureInfo.InvariantCulture);
            compareString += ", MaxFirstIndex - " + FirstIndex.ToString(CultureInfo.InvariantCulture);
            compareString += ", MaxSecndIndex - " + SecndIndex.ToString(CultureInfo.InvariantCulture);
            compareString += ", MaxThirdIndex - " + ThirdIndex.ToString(CultureInfo.InvariantCulture);

            return compareString;
        }

        /// <summary>
        /// Two entries are equal when name, counts and largest indices match, ignoring case. Merge
        /// numbers and increment lists do not take part.
        /// </summary>
        public bool CompareTo(IDataTypeTableLookUp<T> other)
        {
            string firstString  = ToStringCompare().ToUpperInvariant();
            string secondString = other.ToStringCompare().ToUpperInvariant();

            return string.Compare(firstString, secondString, StringComparison.Ordinal) == 0;
        }

        /// <summary>
        /// Returns the stored offset for the file, 0 when that offset is not positive, and -1 when
        /// the file was never registered. For example, with MergeFileNumbers [1, 2] and the list
        /// [0, 100], file 2 gives 100, file 1 gives 0 and file 3 gives -1.
        /// </summary>
        private int GetPreviousIndexIncrement(int mergeFileNumber, IReadOnlyList<int> previousIndexIncrements)
        {
            if (HasThisMergeFileNumber(mergeFileNumber))
            {
                // Position 0 is the first registered file, which matches the seed entry of each
                // list.
                int previousIndex = GetPreviousIndex(mergeFileNumber);
                if (previousIndex > -1)
                {
                    int setIncrement = previousIndexIncrements[previousIndex];
                    return setIncrement > 0 ? setIncrement : 0;
                }
            }

            return -1;
        }

        private int GetPreviousIndex(int mergeFileNumber)
        {
            int index = 0;

            foreach (int number in MergeFileNumbers)
            {
                if (number == mergeFileNumber)
                {
                    return index;
                }

                index++;
            }

            return -1;
        }

        /// <summary>
        /// toIndex is one-based: 1 writes the seed entry, and 0 or a value past the list's length
        /// throws.
        /// </summary>
        private static void SetIndexIncrement(int toIndex, int indexIncrement, IList<int> previousIndexIncrements)
        {
            toIndex--;
            previousIndexIncrements[toIndex] = indexIncrement;
        }

        /// <summary>
        /// Appends the running offset for the next file: the sum of all entries after the seed,
        /// plus thisIndex. A non-positive index appends 0, so positions stay aligned with the file
        /// numbers.
        /// </summary>
        private static void ExtendIndexIncrement(int thisIndex, IList<int> previousIndexIncrements)
        {
            if (thisIndex > 0)
            {
                int sum = 0;

                if (previousIndexIncrements.Count > 1)
                {
                    for (int index = 1; index < previousIndexIncrements.Count; index++)
                    {
                        sum += previousIndexIncrements[index];
                    }
                }

                previousIndexIncrements.Add(sum + thisIndex);
            }
            else
            {
                previousIndexIncrements.Add(0);
            }
        }

        /// <summary>
        /// Adds the two indices when both are positive. A non-positive other leaves thisIndex, and
        /// a non-positive thisIndex gives other. For example, 100 and 50 give 150, and 0 and 50
        /// give 50.
        /// </summary>
        private static int ExtendIndex(int thisIndex, int otherIndex)
        {
            return otherIndex > 0 ? thisIndex > 0 ? thisIndex + otherIndex : otherIndex : thisIndex;
        }

        /// <summary>
        /// The same summary as ToStringCompare, followed by the merge details only when some file
        /// was registered.
        /// </summary>
        public override string ToString()
        {
            string descriptionString = string.Empty;

            descriptionString += Name;
            descriptionString += ", Count - "         + Count.ToString();
            descriptionString += ", AssignedCount - " + AssignedCount.ToString(CultureInfo.InvariantCulture);
            descriptionString += ", MaxFirstIndex - " + FirstIndex.ToString(CultureInfo.InvariantCulture);
            descriptionString += ", MaxSecndIndex - " + SecndIndex.ToString(CultureInfo.InvariantCulture);
            descriptionString += ", MaxThirdIndex - " + ThirdIndex.ToString(CultureInfo.InvariantCulture);

            if (MergeFileNumbers.Count > 0)
            {
                descriptionString += Environment.NewLine;

                if (MergeFileNumbers.Count > 1)
                {
                    descriptionString += CoreDefinitions.GetString("Toc merged from files:", MergeFileNumbers);
                }
                else
                {
                    descriptionString += CoreDefinitions.GetString("Toc merged from file:", MergeFileNumbers);
                }

                if (_firstIndexIncrements.Count > 0)
                {
                    descriptionString += CoreDefinitions.GetString("1. index increments: ", _firstIndexIncrements);
                }

                if (_secndIndexIncrements.Count > 0)
                {
                    descriptionString += CoreDefinitions.GetString("2. index increments: ", _secndIndexIncrements);
                }

                if (_thirdIndexIncrements.Count > 0)
                {
                    descriptionString += CoreDefinitions.GetString("3. index increments: ", _thirdIndexIncrements);
                }
            }

            return descriptionString;
        }

        private void ThrowErrorMessage()
        {
            if (DataTypeDefinitionCode == CoreDefinitions.SinDataIndexType.NoIndexTypeDefined || DataTypeDefinitionCode == CoreDefinitions.SinDataIndexType.IndexMustBeDefined)
            {
                string message = string.Empty;

                if (DataTypeDefinitionCode == CoreDefinitions.SinDataIndexType.IndexMustBeDefined)
                {
                    message += "SIN Index Must Be Defined";
                }
                else
                {
                    message += "No SIN Index Type Defined";
                }

                throw new ApplicationException($"DataTypeTableLookUp.DataTypeTableLookUp -- For Data Type {Name} -- Message: {message}");
            }
        }
    }
}
