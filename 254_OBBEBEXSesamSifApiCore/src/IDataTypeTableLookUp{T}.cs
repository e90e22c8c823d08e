/*
 * Declares a per-data-type lookup entry, generic over T, with a settable name, total and assigned
 * counts, three index values, the index type, the repeat code and a list of merge file numbers. It
 * also declares operations that add, compare or merge another entry of the same T, where Compare,
 * Merge and MergeFirst take the number of significant indices to use.
 */
using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core {
    public interface IDataTypeTableLookUp<T> {
        string Name { get; set; }
        int Count { get; }
        int AssignedCount { get; }
        int FirstIndex { get; }
        int SecndIndex { get; }
        int ThirdIndex { get; }
        SifIndexType IndexType { get; }
        SifIndexRepeatCode IndexRepeatCode { get; }
        CoreDefinitions.SinDataIndexType DataTypeDefinitionCode { get; }
        void UpdateAssignedCount();
        void SetMergeFileNumber(int mergeFileNumber);
        bool HasThisMergeFileNumber(int mergeFileNumber);
        List<int> MergeFileNumbers { get; }
        void Add(IDataTypeTableLookUp<T> toAdd);
        void Compare(IDataTypeTableLookUp<T> toCompare, int numberOfSignificantIndices);
        void Merge(IDataTypeTableLookUp<T> toMerge, int numberOfSignificantIndices);
        void MergeFirst(int numberOfSignificantIndices);
        /// <summary>
        /// Get reads an index increment for a merge file number, while Set takes a target index and
        /// an increment, so the two sides are keyed differently.
        /// </summary>
        int GetFirstIndexIncrement(int mergeFileNumber);
        int GetSecndIndexIncrement(int mergeFileNumber);
        int GetThirdIndexIncrement(int mergeFileNumber);
        void SetFirstIndexIncrement(int toIndex, int indexIncrement);
        void SetSecndIndexIncrement(int toIndex, int indexIncrement);
        void SetThirdIndexIncrement(int toIndex, int indexIncrement);
        string ToStringCompare();
        bool CompareTo(IDataTypeTableLookUp<T> other);
    }
}
