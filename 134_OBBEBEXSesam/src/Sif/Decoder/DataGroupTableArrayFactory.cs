/*
 * Returns a new, empty DataGroupTableArray through its IDataGroupTableArray interface.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using SifApi.Core;

    public static class DataGroupTableArrayFactory
    {
        public static IDataGroupTableArray Create()
        {
            return new DataGroupTableArray();
        }
    }
}
