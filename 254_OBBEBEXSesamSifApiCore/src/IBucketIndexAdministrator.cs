using System.Collections.Generic;

namespace OBBEBEX.Sesam.SifApi.Core
{
    /// <summary>
    /// Connects ISifCards to the bucket structure and keeps the bucket structure indices sorted.
    /// Used to create the buckets. Is a part of the SIF API.
    /// </summary>
    public interface IBucketIndexAdministrator
    {
        SortedDictionary<string, IDataTypeTableLookUp<int>> TableLookUp { get; }

        /// <summary>
        /// Dimensions are keyed by card name.
        /// </summary>
        void AddDimension(string name,  ISifDataTypeDimension dataTypeDimension);
        bool GetDimension(string name, out ISifDataTypeDimension dataTypeDimension);
        void AddToLookUp(string name, IDataGroupTable dataGroupTable);
        void AddToLookUp(string name, int count, int maxFirstIndex, int maxSecndIndex, int maxThirdIndex);
        /// <summary>
        /// Builds bucket files for each model data entry, keyed by name.
        /// </summary>
        void CreateBuckets(CoreDefinitions.SifFileType sifFileType, SortedDictionary<string, ISifBucketFileAdministrator> modelData);
        bool GetTableLookUp(string cardName, out IDataTypeTableLookUp<int> tableLookUp);
    }
}
