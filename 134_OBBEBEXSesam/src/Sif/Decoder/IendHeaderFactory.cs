using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Creates the IEND header that ends the header area.
    /// </summary>
    public static class IendHeaderFactory
    {
        public static IHeaderData CreateWriter()
        {
            return new IendHeader();
        }
    }
}
