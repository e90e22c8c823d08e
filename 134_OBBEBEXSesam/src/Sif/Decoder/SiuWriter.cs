/*
 * Serializes SIF cards as records on top of BinaryWriter, each record preceded by a two-byte
 * control whose first byte holds the previous record's length, or a start marker for the first
 * record, and whose second byte holds the length of the record that follows. Numeric values go out
 * as single-precision floats, four per record, with blank-named continuation records, and text
 * cards add one record per text line. Cards are either streamed through the public WriteCard
 * overloads, which share one control across calls and end with WriteLastControl, or written in one
 * pass by WriteSiu.
 */
using OBBEBEX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.DataTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public class SiuWriter : BinaryWriter
    {
        public SiuWriter(Stream stream)
            : base(stream)
        {
            _isFirstDataTypeToBeWritten = true;
            _control = new byte[2];
            _blankName = Encoding.ASCII.GetBytes(string.Empty.PadRight(8));
        }

        /// <summary>
        /// True until the first card is streamed; that call puts the start marker into _control[0].
        /// </summary>
        private bool _isFirstDataTypeToBeWritten;

        /// <summary>
        /// Control pair shared by all streamed cards, so the length link carries over from one
        /// WriteCard call to the next.
        /// </summary>
        private readonly byte[] _control;

        /// <summary>
        /// Eight ASCII spaces that take the place of the name on every continuation record of a
        /// card.
        /// </summary>
        private readonly byte[] _blankName;
        /// <summary>
        /// Upper bound for the line length read from a basic text card's fourth value.
        /// </summary>
        private const int MaximalTextLengthDateText = 72;
        /// <summary>
        /// Upper bound for each line length unpacked from a TD text card.
        /// </summary>
        private const int MaximalTextLengthTdData = 64;

        public void WriteCard(string id, IEnumerable<float> values)
        {
            // Values are widened to double only to build the card; they are narrowed back to float
            // when written.
            WriteCard(SifCardFactory.Create(id, values.Select(i => (double)i).ToArray()));
        }
        public void WriteCard(string id, IEnumerable<double> values)
        {
            WriteCard(SifCardFactory.Create(id, values.ToArray()));
        }

        public void WriteCard(ISifCard dataType)
        {
            if (_isFirstDataTypeToBeWritten)
            {
                _isFirstDataTypeToBeWritten = false;
                _control[0] = CoreDefinitions.GetFirstByteAtSiuFile();
            }
            var cardType = CoreDefinitions.GetCardType(dataType.Ident);
            // Text cards go through WriteTextCard, which writes the numeric records first and then
            // the text lines.
            if (cardType == CoreDefinitions.CardType.BASICTEXTCARD || cardType == CoreDefinitions.CardType.TDTEXTCARD)
            {
                WriteTextCard(_control, dataType, cardType);
            }
            else
            {
                WriteCard(_control, dataType);
            }
        }
        public void WriteLastControl()
        {
            // Ends the stream with the last record's length in the first byte and the end marker
            // in the second; a streamed file has no terminator without this call.
            _control[1] = CoreDefinitions.GetLastByteAtSiuFile();
            Write(_control);
        }

        public void WriteSiu(List<ISifCard> dataTypes)
        {
            // Uses its own control pair, so it neither reads nor changes the streamed state used
            // by WriteCard.
            var control = new byte[2];
            control[0] = CoreDefinitions.GetFirstByteAtSiuFile();
            foreach (var dataType in dataTypes)
            {
                var cardType = CoreDefinitions.GetCardType(dataType.Ident);
                if (cardType == CoreDefinitions.CardType.BASICTEXTCARD ||
                    cardType == CoreDefinitions.CardType.TDTEXTCARD)
                {
                    WriteTextCard(control, dataType, cardType);
                }
                else
                {
                    WriteCard(control, dataType);
                }
            }
            control[1] = CoreDefinitions.GetLastByteAtSiuFile();
            Write(control);
        }
        /// <summary>
        /// Writes the card's numeric records, then its text lines when the ident is a recognised
        /// text type; a line length outside the allowed range writes no text for that group.
        /// </summary>
        private void WriteTextCard(byte[] control, ISifCard dataType, CoreDefinitions.CardType cardType)
        {
            WriteCard(control, dataType);
            if (CoreDefinitions.IsSifBasicTextDataType(dataType.Ident) ||
                CoreDefinitions.IsSifTdTextDataType(dataType.Ident))
            {
                if (cardType == CoreDefinitions.CardType.BASICTEXTCARD)
                {
                    // The fourth value holds the fixed line length, applied to every line in
                    // TextList when it lies between 1 and 72.
                    var lineLength = (int)dataType.Data[3];
                    if (lineLength >= 1 && lineLength <= MaximalTextLengthDateText)
                    {
                        foreach (var textLine in dataType.TextList)
                        {
                            WriteTextData(control, LineToWrite(textLine, cardType), cardType, lineLength);
                        }
                    }
                }
                else if (cardType == CoreDefinitions.CardType.TDTEXTCARD)
                {
                    // The third and fourth values each pack a line count and a length as count *
                    // 100 + length, e.g. 305 gives 3 lines of 5 characters.
                    var packedGroup1 = (int)dataType.Data[2];
                    var nline1 = packedGroup1 / 100;
                    if (nline1 > 0)
                    {
                        var lineLength1 = packedGroup1 % 100;
                        if (lineLength1 >= 0 && lineLength1 <= MaximalTextLengthTdData)
                        {
                            for (var index = 0; index < nline1; index++)
                            {
                                WriteTextData(control, LineToWrite(dataType.TextList[index], cardType), cardType, lineLength1);
                            }
                        }
                    }
                    var packedGroup2 = (int)dataType.Data[3];
                    var nline2 = packedGroup2 / 100;
                    if (nline2 > 0)
                    {
                        var lineLength2 = packedGroup2 % 100;
                        if (lineLength2 >= 0 && lineLength2 <= MaximalTextLengthTdData)
                        {
                            // The second group continues in TextList right after the first group's
                            // lines, e.g. groups of 2 and 3 lines use indexes 2 to 4.
                            for (var index = nline1; index < nline1 + nline2; index++)
                            {
                                WriteTextData(control, LineToWrite(dataType.TextList[index], cardType), cardType, lineLength2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Basic text lines are only trimmed; TD lines are also cut at a carriage return found
        /// after the first character.
        /// </summary>
        private static string LineToWrite(string textLine, CoreDefinitions.CardType cardType)
        {
            if (cardType == CoreDefinitions.CardType.BASICTEXTCARD)
            {
                return textLine.Trim();
            }

            // TD_Data should not contain CR
            var index = textLine.IndexOfAny(new[] { '\r' }, 0);
            string lineToWrite = index > 0 ? textLine.Substring(0, index).Trim() : textLine.Trim();
            return lineToWrite;
        }

        private void WriteTextData(byte[] control, string lineToWrite, CoreDefinitions.CardType cardType, int length)
        {
            // The line becomes one record with its own control pair, and its length becomes the
            // previous-length byte for the next record.
            var bytes = CoreDefinitions.GetTheBytes(lineToWrite, cardType, length);
            control[1] = CheckAndGetTheLineLength(bytes.Length);
            Write(control);
            Write(bytes);
            control[0] = control[1];
        }

        /// <summary>
        /// Keeps the first byte of the length's BitConverter bytes, which on a little-endian host
        /// is the length modulo 256, e.g. 40 stays 40.
        /// </summary>
        private static byte CheckAndGetTheLineLength(int length)
        {
            var lineLength = BitConverter.GetBytes(length);
            if (lineLength.Length > 0)
                return lineLength[0];
            throw new ApplicationException("SiuWriter.CheckAndGetTheLineLength -- line length not legal.");
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private void WriteCard(byte[] control, ISifCard dataType)
        {
            // The first record starts with the ident bytes and later records with eight blanks,
            // each followed by up to four floats.
            var bytes = new List<byte>();
            BuildName(bytes, Encoding.ASCII.GetBytes(dataType.Ident));
            var j = 0;
            var count = dataType.Data.Length;
            // The remainder sets how many zero floats pad the last record to a full four, e.g. 6
            // values give a second record of 2 values plus 2 zeros.
            var remainder = count % 4;
            // With no data values the loop never runs and nothing is written, not even the ident.
            while (count > 0)
            {
                for (var i = 0; i < 4; i++)
                {
                    bytes.AddRange(BitConverter.GetBytes(Convert.ToSingle(dataType.Data[j++])));
                    if (--count <= 0)
                    {
                        if (remainder != 0)
                        {
                            for (var padIndex = 0; padIndex < 4 - remainder; padIndex++)
                            {
                                bytes.AddRange(BitConverter.GetBytes(0.0f));
                            }
                        }

                        break;
                    }
                }
                var lineToWrite = bytes.ToArray();
                control[1] = CheckAndGetTheLineLength(bytes.Count);
                Write(control);
                Write(lineToWrite);
                // Carries this record's length forward as the previous-length byte of the next
                // control.
                control[0] = control[1];
                if (count > 0)
                {
                    bytes.Clear();
                    BuildName(bytes, _blankName);
                }
            }
        }

        private static void BuildName(ICollection<byte> b, IEnumerable<byte> s)
        {
            foreach (var aByte in s)
            {
                b.Add(aByte);
            }
        }
    }
}
