/*
 * Returns a new DataGroupReader through its IDataGroupReader interface on each call.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    using SifApi.Core;

    public static class DataGroupReaderFactory
    {
        public static IDataGroupReader Create()
        {
            return new DataGroupReader();
        }
    }
}
