/*
 * Decodes the SCRATCH header record from a byte buffer at a given offset and records how many
 * bytes it consumed. The layout is chosen by NFIELD: 7 gives the long form with a 64-bit MRC and 3
 * the short form with a 32-bit MRC. In both forms MRC is converted to a file address. Write prints
 * the fields of whichever layout was decoded.
 */
using System;
using System.Globalization;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    /// <summary>
    /// SCRATCH
    /// </summary>
    public class ScratchHeader : BaseHeader, IScratchHeader
    {
        /// <summary>
        /// NotUsed1.
        /// </summary>
        public int NotUsed1 { get; private set; }

        /// <summary>
        /// NIPRL.
        /// </summary>
        public int NIPRL { get; private set; }

        /// <summary>
        /// NIPREA.
        /// </summary>
        public int NIPREA { get; private set; }

        /// <summary>
        /// MRC.
        /// </summary>
        public long MRC { get; private set; }

        public int NotUsed2 { get; private set; }

        public long HighestAddressInFileContainingValidData { get; private set; }

        /// <summary>
        /// NumberOfBytesDecoded.
        /// </summary>
        public int NumberOfBytesDecoded { get; private set; }

        /// <summary>
        /// Create base.
        /// </summary>
        public ScratchHeader() : base("SCRATCH ")
        {
        }

        /// <summary>
        /// Create.
        /// </summary>
        /// <param name="headerAreaBytes"></param>
        /// <param name="start"></param>
        public override void Create(ref byte[] headerAreaBytes, int start)
        {
            var startIndex = start;

            // Ident.
            start += 8;

            // NFIELD
            NFIELD = BitConverter.ToInt32(headerAreaBytes, start);
            start += 4;

            // NFIELD zero or negative stops after the 12 bytes of name and count, leaving the
            // other fields at their defaults.
            if (NFIELD > 0)
            {
                if (NFIELD == 7)
                {
                    // The NFIELD 7 offsets from the record start are: NotUsed1 12, NIPRL 16,
                    // NIPREA 20, MRC 24 (8 bytes) and NotUsed2 32, so 36 bytes are decoded.
                    NotUsed1 = BitConverter.ToInt32(headerAreaBytes, start);
                    start += 4;

                    NIPRL = BitConverter.ToInt32(headerAreaBytes, start);
                    start += 4;

                    NIPREA = BitConverter.ToInt32(headerAreaBytes, start);
                    start += 4;

                    MRC = BitConverter.ToInt64(headerAreaBytes, start);
                    HighestAddressInFileContainingValidData = StaticHelper.GetConvertedAddress(MRC);
                    start += 8;

                    NotUsed2 = BitConverter.ToInt32(headerAreaBytes, start);
                    start += 4;
                }
                else if (NFIELD == 3)
                {
                    // NFIELD 3 puts a 4-byte MRC at 12 and NIPREA at 16, so 20 bytes are decoded.
                    // NotUsed1, NIPRL and NotUsed2 are not set here.
                    MRC = BitConverter.ToInt32(headerAreaBytes, start);
                    HighestAddressInFileContainingValidData = StaticHelper.GetConvertedAddress(MRC);
                    start += 4;

                    NIPREA = BitConverter.ToInt32(headerAreaBytes, start);
                    start += 4;
                }
                else
                {
                    // Any other positive NFIELD is rejected, with NFIELD already stored on the
                    // header.
                    throw new ArgumentException("NorsamHeader.Create -- Unknown NFIELD = " +
                                                 NFIELD.ToString(CultureInfo.InvariantCulture));
                }
            }

            // This is relative to the starting offset, so it is 12, 20 or 36.
            NumberOfBytesDecoded = start - startIndex;
        }

        /// <summary>
        /// Write.
        /// </summary>
        /// <param name="sw"></param>
        public void Write(StreamWriter sw)
        {
            sw.WriteLine("    Name=" + Name);
            sw.WriteLine("    1   NFIELD=" + NFIELD.ToString(CultureInfo.InvariantCulture));

            // NFIELD 3 lists MRC as field 2 because the short layout has no NotUsed1, NIPRL or
            // NotUsed2.
            if (NFIELD == 7)
            {
                sw.WriteLine("    2   NotUsed1=" + NotUsed1.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    3   NIPRL=" + NIPRL.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    4   NIPREA=" + NIPREA.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    5-6 MRC=" + MRC.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    7   NotUsed2=" + NotUsed2.ToString(CultureInfo.InvariantCulture));
            }
            else if (NFIELD == 3)
            {
                sw.WriteLine("    2   MRC=" + MRC.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    3   NIPREA=" + NIPREA.ToString(CultureInfo.InvariantCulture));
            }

            // The derived lines print only for the two decoded layouts, so NFIELD zero or less
            // prints just the name and NFIELD.
            if (NFIELD == 3 || NFIELD == 7)
            {
                sw.WriteLine("        HighestAddressInFileContainingValidData=" + HighestAddressInFileContainingValidData.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("        NumberOfBytesDecoded=" + NumberOfBytesDecoded.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
