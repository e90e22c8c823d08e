/*
 * Packs three single-digit parts into one code and unpacks them again, as hundreds (Ipre), tens
 * (Irec) and units (Nref). The code 123 splits into Ipre 1, Irec 2 and Nref 3.
 */
namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class DataGroupTableTypeDecoder
    {
        public DataGroupTableTypeDecoder(long nref, long irec, long ipre)
        {
            Nref  = nref;
            Irec  = irec;
            Ipre  = ipre;
            // The code is decoded correctly only when nref and irec are between 0 and 9. Larger
            // values spill into the next digit.
            Irtab = (Ipre * 100L) + (Irec * 10L) + Nref;
        }

        public DataGroupTableTypeDecoder(long dataGroupTableTypeDefinitionCode)
        {
            Irtab = dataGroupTableTypeDefinitionCode;
            Nref  = GetNref(Irtab);
            Irec  = GetIrec(Irtab);
            Ipre  = GetIpre(Irtab);
        }

        public static long GetNref(long irtab)
        {
            return irtab % 10L;
        }

        public static long GetIrec(long irtab)
        {
            return (irtab % 100L) / 10L;
        }

        private static long GetIpre(long irtab)
        {
            return irtab / 100L;
        }

        public long Irtab { get; }

        public long Ipre { get; }

        public long Irec { get; }

        public long Nref { get; }
    }
}
