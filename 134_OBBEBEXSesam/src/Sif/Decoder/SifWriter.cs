/*
 * Formats cards as fixed-column SIF text on top of StreamWriter. Numeric cards are written four
 * values per line after an eight-column identifier field, which is blank on continuation lines,
 * and each value is rendered by SifDoubleFormatter. Text and TD-text cards first write such a
 * numeric header and then their text lines. The float, IEnumerable and SIN overloads convert their
 * input and end in the double[] writer, and an IEND card is left without a trailing line break.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class SifWriter : StreamWriter, ISifWriter
    {
        public SifWriter(Stream stream) : base(stream)
        {
        }

        public void WriteCard(ISifCard card, bool skipFirstEntry = false)
        {
            // Text card types are checked before the numeric fallback; only basic text cards pass
            // skipFirstEntry on.
            if (CoreDefinitions.IsSifBasicTextDataType(card.Ident))
            {
                WriteTextCard(card.Ident, card.TextList, card.Data, skipFirstEntry);
            }
            else if (CoreDefinitions.IsSifTdTextDataType(card.Ident))
            {
                WriteTdCard(card.Ident, card.TextList, card.Data);
            }
            else
            {
                WriteCard(card.Ident, card.Data, skipFirstEntry);
            }
        }

        public void WriteCard(string id, IEnumerable<double> values, bool skipFirstEntry = false)
        {
            WriteCard(id, values.ToArray(), skipFirstEntry);
        }

        public void WriteCard(string id, IEnumerable<float> values, bool skipFirstEntry = false)
        {
            WriteCard(id, values.ToArray(), skipFirstEntry);
        }

        public void WriteCard(string id, double[] values, bool skipFirstEntry = false)
        {
            var iend = id == "IEND";
            var iOffset = skipFirstEntry ? 1 : 0;
            // Number of lines, rounded up. Example: 6 values with no skip give (5/4)+1 = 2 lines,
            // the second padded with two zeros. An empty array still gives one line of four zeros,
            // because -1/4 truncates to 0.
            var m = ((values.Length - iOffset - 1) / 4) + 1;

            for (int k = 0; k < m; k++)
            {
                Write(id.PadRight(8));

                // clear for consecutive lines
                if (k == 0) id = string.Empty;
                
                int v = k*4 + iOffset;
                
                for (int j = 0; j < 4; ++j)
                {
                    var index = v + j;
                    var val = 0.0;
                    if (index < values.Length) val = values[index];
                    Write(SifDoubleFormatter.Format(val));
                }

                // An IEND card ends without a line terminator after its last line.
                if (iend && k == m - 1) return;
                    
                WriteLine();
            }
        }

        public void WriteCard(string id, float[] values, bool skipFirstEntry = false)
        {
            var iend = id == "IEND";
            var iOffset = skipFirstEntry ? 1 : 0;
            var m = ((values.Length - iOffset - 1) / 4) + 1;

            for (int k = 0; k < m; k++)
            {
                Write(id.PadRight(8));

                // clear for consecutive lines
                if (k == 0) id = string.Empty;
                
                var v = k*4 + iOffset;
                
                for (int j = 0; j < 4; ++j)
                {
                    var index = v + j;
                    var val = 0.0;
                    // Each float is widened to double and formatted exactly as in the double
                    // overload.
                    if (index < values.Length) val = values[index];
                    Write(SifDoubleFormatter.Format(val));
                }

                if (iend && k == m - 1) return;
                    
                WriteLine();
            }
        }

        /// <summary>
        /// Writes values stored column by column (see Index) as rows of nCols numbers, with no
        /// identifier field and no line break after the last row. Example: nRows 2, nCols 3 and six
        /// values give a row from indexes 0, 2, 4 and a row from 1, 3, 5.
        /// </summary>
        public void WriteMatrix(int nRows, int nCols, params double[] values)
        {
            var m = ((values.Length - 1) / nCols) + 1;

            for (int i = 0; i < m; i++)
            {
                for (var j = 0; j < nCols; j++)
                {
                    var index = i * nCols + j;
                    var val = 0.0;
                    if (index < values.Length) val = values[Index(nRows, i, j)];
                    Write(SifDoubleFormatter.Format(val));
                }

                if (i == m - 1)
                    return;

                WriteLine();
            }
        }
                
        public void WriteTextCard(string id, List<string> text, double[] values, bool skipFirstEntry)
        {
            WriteCard(id, values, skipFirstEntry);

            foreach (var line in text.Where(line => line.Length > 0))
            {
                // A line whose identifier columns are blank is kept as it is. Any other line has
                // its leading spaces trimmed and is shifted right past those columns. Both are
                // padded or cut to NumberOfCharactersPerLine, so no text line is read back as a
                // new card header.
                if (string.IsNullOrWhiteSpace(line.PadRight(CoreDefinitions.FixedFieldWidth).Substring(0, CoreDefinitions.FixedFieldWidth)))
                {
                    WriteLine(line.PadRight(CoreDefinitions.NumberOfCharactersPerLine)
                        .Substring(0, CoreDefinitions.NumberOfCharactersPerLine));
                }
                else
                {
                    WriteLine((string.Empty.PadRight(CoreDefinitions.FixedFieldWidth) + line.TrimStart()).PadRight(CoreDefinitions.NumberOfCharactersPerLine).Substring(0, CoreDefinitions.NumberOfCharactersPerLine));
                }
            }
        }
        
        public void WriteTdCard(string id, List<string> text, double[] values)
        {
            // The first header value is replaced by 4 and values 1 to 3 are kept, so values needs
            // at least four entries.
            var newRowData = new[] {4d, values[1],  values[2],  values[3]};

            WriteCard(id, newRowData);

            foreach (var line in text.Where(line => line.Length > 0))
            {
                // TD text lines are written unchanged, without the column shift applied to basic
                // text; empty lines are dropped.
                WriteLine(line);
            }
        }

        public void WriteSinCard(string id, List<string> textData, List<float> data, bool writeFirst = true)
        {
            WriteSinCard(id, data, writeFirst);
            foreach (var s in textData)
                WriteLine(s);
        }

        public void WriteSinCard(string id, List<float> data, bool writeFirst = true)
        {
            // When writeFirst is false, data[0] is dropped; the remaining values become doubles
            // for the numeric writer.
            var n = 1;
            if(writeFirst) n = 0;
            
            var temp = new List<double>();
            for (var i = n; i < data.Count; i++)
                temp.Add(data[i]);
            
            WriteCard(id, temp);
        }

        public  void WriteIend(int continuation = 0)
        {
            // A one-value IEND card: its single line carries the continuation followed by three
            // zero fields.
            var iend = SifCardFactory.Create("IEND");
            var d = (double) continuation; 
            iend.SetData(new[] {d});
            WriteCard(iend, false);
        }

        #region Private methods

        
        /// <summary>
        /// Column-major offset of row i, column j in a matrix with numberOfRows rows.
        /// </summary>
        private static int Index(int numberOfRows, int i, int j)
        {
            return i + numberOfRows * j;
        }

        #endregion Private methods
    }
}
