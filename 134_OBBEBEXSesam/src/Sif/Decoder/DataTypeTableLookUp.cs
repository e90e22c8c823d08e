/*
 * Holds a fixed record of a data type: its item count, the maximal value of each of its three
 * indices, its index type and its repeat code. It can be built from a data type name, where
 * CoreDefinitions.GetInfoAboutIndexInfo gives the number of indices and a switch maps it to a
 * SifIndexType. It can also be built from explicit values supplied by the caller. Every value is
 * set once in a constructor and is read-only after that. ToString formats the numbers with the
 * invariant culture, so the text does not change with the machine's locale.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using OBBEBEX.Sesam.SifApi.Core;
    using System.Globalization;
    /// <summary>
    /// Class holds the information: Count, FirstIndex, SecndIndex, ThirdIndex.
    /// </summary>
    public class DataTypeTableLookUp : IDataTypeTableLookUp
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataTypeTableLookUp"/> class.
        /// Constructor.
        /// </summary>
        /// <param name="name">Name of the data type ( I, P, Q, R, W, X, Y ).</param>
        /// <param name="count">Count - number of items.</param>
        /// <param name="firstIndex">First index - maximal value.</param>
        /// <param name="secndIndex">Second index - maximal value.</param>
        /// <param name="thirdIndex">Third index - maximal value.</param>
        public DataTypeTableLookUp(string name, int count, int firstIndex, int secndIndex, int thirdIndex)
        {
            // The count and the index maxima are stored without range checks. They are also not
            // checked against the index type, so a type with no index can still carry non-zero
            // maxima.
            Count = count;
            FirstIndex = firstIndex;
            SecndIndex = secndIndex;
            ThirdIndex = thirdIndex;

            // The data type name picks the index layout; a name the mapping does not know gives
            // InvalidIndexType and does not throw.
            switch (CoreDefinitions.GetInfoAboutIndexInfo(name))
            {
                // The mapping's number of indices becomes the enum value. For example, a name
                // reported as having 2 indices gets TwoIndex.
                case 0:
                    IndexType = SifIndexType.NoIndex;
                    break;
                case 1:
                    IndexType = SifIndexType.OneIndex;
                    break;
                case 2:
                    IndexType = SifIndexType.TwoIndex;
                    break;
                case 3:
                    IndexType = SifIndexType.ThreeIndex;
                    break;
                // Any value outside 0 to 3, negative values included, falls through to
                // UnknownIndex.
                default:
                    IndexType = SifIndexType.UnknownIndex;
                    break;
            }

            // This constructor always uses repeat code 2; the other constructor takes it from the
            // caller.
            IndexRepeatCode = SifIndexRepeatCode.Repeated;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DataTypeTableLookUp"/> class.
        /// Constructor.
        /// </summary>
        /// <param name="count">Count - number of items.</param>
        /// <param name="firstIndex">First index - maximal value.</param>
        /// <param name="secndIndex">Second index - maximal value.</param>
        /// <param name="thirdIndex">Third index - maximal value.</param>
        /// <param name="indexType">Index type.</param>
        /// <param name="indexRepeatCode">Index repeat code.</param>
        public DataTypeTableLookUp(int count, int firstIndex, int secndIndex, int thirdIndex, SifIndexType indexType, SifIndexRepeatCode indexRepeatCode)
        {
            // This constructor takes every value as given, so the index type need not match what
            // GetInfoAboutIndexInfo reports for the type's name.
            Count = count;
            FirstIndex = firstIndex;
            SecndIndex = secndIndex;
            ThirdIndex = thirdIndex;
            IndexType = indexType;
            // The repeat code can be any value here, Unknown included, whereas the name-based
            // constructor always fixes it.
            IndexRepeatCode = indexRepeatCode;
        }

        /// <summary>
        /// Gets the Count; the number of items/entries.
        /// </summary>
        public int Count { get; }

        /// <summary>
        /// Gets the First Index; the maximal value of the first index.
        /// </summary>
        public int FirstIndex { get; }   

        /// <summary>
        /// Gets the Second Index; the maximal value of the second index.
        /// </summary>
        public int SecndIndex { get; }

        /// <summary>
        /// Gets the Third Index; the maximal value of the third index.
        /// </summary>
        public int ThirdIndex { get; }

        /// <summary>
        /// Gets the index type.
        /// </summary>
        public SifIndexType IndexType { get; }

        /// <summary>
        /// Gets the index repeat code.
        /// </summary>
        public SifIndexRepeatCode IndexRepeatCode { get; }

        /// <summary>
        /// Returns the text 'Count - count, MaxFirstIndex - maximal first index, MaxSecndIndex - maximal second index, MaxThirdIndex - maximal third index'.
        /// </summary>
        /// <returns>'Count - count, MaxFirstIndex - maximal first index, MaxSecndIndex - maximal second index, MaxThirdIndex - maximal third index'.</returns>
        public override string ToString()
        {
            // The text labels the values as maxima of each index, in the order count, first,
            // second, third.
            return string.Empty + "Count - " + Count.ToString(CultureInfo.InvariantCulture) +
                   ", MaxFirstIndex - " + FirstIndex.ToString(CultureInfo.InvariantCulture) +
                   ", MaxSecndIndex - " + SecndIndex.ToString(CultureInfo.InvariantCulture) +
                   ", MaxThirdIndex - " + ThirdIndex.ToString(CultureInfo.InvariantCulture);
        }
    }
}
