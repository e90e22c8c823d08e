/*
 * Immutable description of one data type: its name, flags for how its records are laid out and
 * where its index definitions are found. Each of its three constructors fills a different subset
 * of the properties and leaves the rest at their defaults.
 */
using System.Diagnostics.CodeAnalysis;

namespace OBBEBEX.Sesam.SifApi.Core
{
    public class DataTypeInfo
    {
        /// <summary>
        /// Leaves IsSifDataType false. The array is stored as passed, not copied, and its length is
        /// not checked against numberOfIndices.
        /// </summary>
        public DataTypeInfo(string name, bool isLengthFirst, int[] indexToIndexInfo, int numberOfIndices, bool isReversedIndexSetOrder, bool isSifTdTextDataType)
        {
            Name = name;
            IsLengthFirst = isLengthFirst;
            IndexToIndexInfo = indexToIndexInfo;
            NumberOfIndices = numberOfIndices;
            IsReversedIndexSetOrder = isReversedIndexSetOrder;
            IsSifTdTextDataType = isSifTdTextDataType;
        }

        /// <summary>
        /// Sets no index data: IndexToIndexInfo stays null, NumberOfIndices 0 and
        /// IsReversedIndexSetOrder false.
        /// </summary>
        public DataTypeInfo(string name, bool isLengthFirst, bool isSifDataType, bool isSifTdTextDataType)
        {
            Name = name;
            IsLengthFirst = isLengthFirst;
            IsSifTdTextDataType = isSifTdTextDataType;
            IsSifDataType = isSifDataType;
        }

        /// <summary>
        /// Only Name is set; every flag is false and IndexToIndexInfo is null.
        /// </summary>
        public DataTypeInfo()  // Is used when non-existing data type is searched for
        {
            Name = "DOESNOTEXIST";
        }

        [SuppressMessage("ReSharper", "ConvertToAutoProperty")]
        public string Name { get; }

        [SuppressMessage("ReSharper", "ConvertToAutoProperty")]
        public bool IsLengthFirst { get; }

        [SuppressMessage("ReSharper", "ConvertToAutoProperty")]
        public int[] IndexToIndexInfo { get; }  // Array of length NumberOfIndices.
                                                    // Array contains the offsets in IndexInfo[] for the three index definitions for this data type.
        [SuppressMessage("ReSharper", "ConvertToAutoProperty")]
        public int NumberOfIndices { get; }  // 1, 2 or 3 data indices

        [SuppressMessage("ReSharper", "ConvertToAutoProperty")]
        public bool IsReversedIndexSetOrder { get; }

        [SuppressMessage("ReSharper", "ConvertToAutoProperty")]
        public bool IsSifTdTextDataType { get; }

        [SuppressMessage("ReSharper", "ConvertToAutoProperty")]
        public bool IsSifDataType { get; }
    }
}
