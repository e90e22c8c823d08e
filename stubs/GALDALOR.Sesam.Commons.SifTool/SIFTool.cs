// Stand-in for the SIF toolkit (GALDALOR.Sesam.Commons.SifTool, the wrapper of the native *73 routines), which
// can't be had here. It is plain: no SIF database is kept, so every write reports success (status 0) and
// stores nothing, every record read reports end of data (7303) and no text record is ever found.
using System.Collections.Generic;

namespace GALDALOR.Sesam.Commons.SifTool
{
    public static class SIFTool
    {
        private const int EndOfData = 7303;

        public static void SRES73(ref int ifile, string prog, ref int ifile2, string prog2, ref int imess, ref int istat) { istat = 0; }

        public static void CSEL73(ref int iref, ref int istat) { istat = 0; }

        public static void CLOS73(ref int ifile, ref int istat) { istat = 0; }

        public static void PSEL73(ref int iref, ref int istat) { istat = 0; }

        public static void PRES73(string name, ref int lenlen, double[] data, ref int ndata, ref int istat) { istat = 0; }

        public static void PTAB73(string name, int[] dimensions, ref int ndim, ref int istat) { istat = 0; }

        public static void PTXT73(string name, int[] refs, ref int nref, string text, List<string> lines, ref int istat) { istat = 0; }

        public static void SFIR73(string name, ref int ifn, ref int ibi) { ifn = 0; ibi = 0; }

        public static void GREC73(ref string name, ref int isize, double[] rec, ref int ired, ref int ibuf)
        {
            isize = 0;
            ired = 0;
            ibuf = EndOfData;
        }

        public static void GTXT73(bool first, int ifile, string name, int[] refs, ref int nref, ref List<string> text,
            ref int ntext, ref int nlin, ref List<string> lines, ref int nlines, ref int istat)
        {
            ntext = 0;
            nlines = 0;
            istat = EndOfData;
        }
    }
}
