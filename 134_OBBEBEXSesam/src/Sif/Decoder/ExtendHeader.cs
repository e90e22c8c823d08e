/*
 * Decodes the EXTEND header record from a byte buffer and writes its leading fields as text.
 * Create reads 4-byte integers in the machine's byte order, starting after the 8-byte name area.
 * It reads NFIELD first, and only when NFIELD is positive it reads KMAX, three unused words, a
 * 4-character word and NFIELD - 6 words of file name. It records how far it advanced in
 * NumberOfBytesDecoded. Write prints the name, NFIELD and, when present, the first four following
 * fields.
 */
using System;
using System.Globalization;
using System.IO;

using OBBEBEX.Sesam.SifApi.Core;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class ExtendHeader : BaseHeader,
                                IExtendHeader
    {
        public ExtendHeader()
        :
        base("EXTEND  ") { }

        public int KMAX    { get; private set; }
        public int NotUsed1 { get; private set; }
        public int NotUsed2 { get; private set; }
        public int NotUsed3 { get; private set; }

        public string CHARWORD { get; private set; }

        public int[] FILENAME { get; private set; }

        public string FileNameString { get; private set; }

        private string FileNameAsStringFromInt { get; set; }

        public int NumberOfBytesDecoded { get; private set; }

        public override void Create(ref byte[] headerAreaBytes, int start)
        {
            // The first 8 bytes hold the record name, which has the width of the 8-character name
            // passed to the base constructor.
            int ptr = start + 8;

            NFIELD = BitConverter.ToInt32(headerAreaBytes, ptr);
            ptr += 4;
            // When NFIELD is zero or negative, only NFIELD is read, and NumberOfBytesDecoded ends
            // at 12.
            if (NFIELD > 0)
            {
                KMAX = BitConverter.ToInt32(headerAreaBytes, ptr);
                ptr += 4;
                NotUsed1 = BitConverter.ToInt32(headerAreaBytes, ptr);
                ptr += 4;
                NotUsed2 = BitConverter.ToInt32(headerAreaBytes, ptr);
                ptr += 4;
                NotUsed3 = BitConverter.ToInt32(headerAreaBytes, ptr);
                ptr += 4;

                CHARWORD = string.Empty;
                // Each byte becomes one character, so the 4 bytes give a 4-character string.
                for (int index = ptr; index < ptr + 4; index++)
                {
                    CHARWORD += Convert.ToChar(headerAreaBytes[index]) .ToString();
                }
                ptr += 4;

                FileNameString = string.Empty;
                // ptr is not advanced here, so the same bytes are read again as integers below.
                // Six of the NFIELD words come before the file name: NFIELD, KMAX, the three
                // unused words and CHARWORD.
                for (int index = ptr; index < ptr + (NFIELD - 6) * 4; index++)
                {
                    FileNameString += Convert.ToChar(headerAreaBytes[index]) .ToString();
                }

                FILENAME = new int[NFIELD - 6];
                for (int index = 0; index < NFIELD - 6; index++)
                {
                    FILENAME[index] = BitConverter.ToInt32(headerAreaBytes, ptr);
                    ptr += 4;
                }

                FileNameAsStringFromInt = string.Empty;
                foreach (int num in FILENAME)
                {
                    // On the same machine, GetBytes reverses ToInt32, so this string repeats the
                    // characters of FileNameString.
                    byte[] byteArray = BitConverter.GetBytes(num);
                    foreach (byte b in byteArray)
                    {
                        FileNameAsStringFromInt += Convert.ToChar(b) .ToString();
                    }
                }
            }

            // With NFIELD = 8 the pointer moves 4 + 16 + 4 + 8 bytes after the name, so 40 bytes
            // are decoded.
            NumberOfBytesDecoded = ptr - start;
        }

        public void Write(StreamWriter sw)
        {
            sw.WriteLine($"    Name={Name}");
            sw.WriteLine("    1   NFIELD=" + NFIELD.ToString(CultureInfo.InvariantCulture));
            // CHARWORD and the file name are not written, even when they have been decoded.
            if (NFIELD > 0)
            {
                sw.WriteLine("    2   KMAX=" + KMAX.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    3   NotUsed1=" + NotUsed1.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    4   NotUsed2=" + NotUsed2.ToString(CultureInfo.InvariantCulture));
                sw.WriteLine("    5   NotUsed3=" + NotUsed3.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
