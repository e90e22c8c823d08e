/*
 * Writes analysis results for one sup pair to a SIF or SIU file. The constructor builds the file
 * name from the pair and opens one writer of the chosen type. Every other method switches on that
 * same type and forwards to that writer. FlushAndClose must be called last, to push buffered
 * output and, for SIU, to write the closing control record.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class SifResultWriter : ISifResultWriter
    {
        private readonly ISifWriter _sifWriter;
        private readonly SiuWriter _siuWriter;
        private readonly SifFileType _resultFileType;

        public SifResultWriter(KeyValuePair<int, KeyValuePair<int, int>> sup, string resultFilePrefix, SifFileType resultFileType = SifFileType.SifType)
        {
            // Only SIF and SIU are supported, but this is checked in debug builds only, and the
            // switch below opens no writer for any other type.
            Debug.Assert(resultFileType == SifFileType.SifType || resultFileType == SifFileType.SiuType);

            _resultFileType = resultFileType;

            // Only sup.Value feeds the name: its Key gives suid and its Value gives iter.
            var suid = sup.Value.Key.ToString(CultureInfo.InvariantCulture);
            var iter = sup.Value.Value.ToString(CultureInfo.InvariantCulture);

            switch (_resultFileType)
            {
                case SifFileType.SifType:
                    // suid 1 gets no suffix; any other suid adds H and its number. Example: prefix
                    // R and iteration 2 give R2.SIF for suid 1 and R2H5.SIF for suid 5.
                    FileInfo resultFileInfo = sup.Value.Key == 1
                        ? new FileInfo(resultFilePrefix + iter + ".SIF")
                        : new FileInfo(resultFilePrefix + iter + "H" + suid + ".SIF");

                    _sifWriter = new SifWriter(new StreamWriter(resultFileInfo.FullName).BaseStream);
                    break;
                case SifFileType.SiuType:
                    FileInfo resultFileInfoSiu = sup.Value.Key == 1
                        ? new FileInfo(resultFilePrefix + iter + ".SIU")
                        : new FileInfo(resultFilePrefix + iter + "H" + suid + ".SIU");

                    _siuWriter = new SiuWriter(new StreamWriter(resultFileInfoSiu.FullName).BaseStream);
                    break;
            }
        }

        public void FlushAndClose()
        {
            switch (_resultFileType)
            {
                case SifFileType.SifType:
                    _sifWriter.Flush();
                    _sifWriter.Close();
                    break;
                case SifFileType.SiuType:
                    // The SIU file needs its final control record before the stream is flushed and
                    // closed.
                    _siuWriter.WriteLastControl();
                    _siuWriter.Flush();
                    _siuWriter.Close();
                    break;
            }
        }


        public void WriteCard(ISifCard sifCard)
        {
            switch (_resultFileType)
            {
                case SifFileType.SifType:
                    // Cards are written whole; the first value is never skipped here.
                    _sifWriter.WriteCard(sifCard, false);
                    break;
                case SifFileType.SiuType:
                    _siuWriter.WriteCard(sifCard);
                    break;
            }
        }

        public void WriteCard(string id, IEnumerable<double> values)
        {
            switch (_resultFileType)
            {
                case SifFileType.SifType:
                    _sifWriter.WriteCard(id, values, false);
                    break;
                case SifFileType.SiuType:
                    _siuWriter.WriteCard(id, values);
                    break;
            }
        }

        public void WriteCard(string id, IEnumerable<float> values)
        {
            switch (_resultFileType)
            {
                case SifFileType.SifType:
                    _sifWriter.WriteCard(id, values, false);
                    break;
                case SifFileType.SiuType:
                    _siuWriter.WriteCard(id, values);
                    break;
            }
        }

        public void WriteIend(int continuation = 0)
        {
            switch (_resultFileType)
            {
                case SifFileType.SifType:
                    _sifWriter.WriteIend(continuation);
                    break;
                case SifFileType.SiuType:
                    // The SIU writer has no dedicated IEND call here, so an IEND card with the
                    // continuation as its only value is built and written like any other card.
                    var sifCard = SifCardFactory.Create("IEND");
                    var value = (double) continuation;
                    sifCard.SetData(new double[] {value});
                    _siuWriter.WriteCard(sifCard);
                    break;
            }
        }
    }
}
