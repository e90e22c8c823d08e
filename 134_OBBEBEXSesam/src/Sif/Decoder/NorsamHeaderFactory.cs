using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// Creates NORSAM headers in the reading or the writing form.
    /// </summary>
    public static class NorsamHeaderFactory
    {
        public static INorsamHeader CreateReader()
        {
            return new NorsamHeader();
        }

        public static IHeaderData CreateWriter(long nextPositionAtSinFile, int nswdiv, int nspi, long mrc)
        {
            return new NorsamHeader(nextPositionAtSinFile, nswdiv, nspi, mrc);
        }
    }
}
