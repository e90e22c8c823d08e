/*
 * Chooses between the two DataGroupTable constructors: decoding a 168-byte record, or building
 * from a name plus type-code lookup.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using SifApi.Core;

    public static class DataGroupTableFactory
    {
        public static IDataGroupTable Create(ref byte[] buffer, int nspi)
        {
            return new DataGroupTable(ref buffer, nspi);
        }

        public static IHeaderData Create(string dataGroupName, IDataTypeTableLookUp<int> tableLookUp)
        {
            return new DataGroupTable(dataGroupName, tableLookUp);
        }
    }
}
