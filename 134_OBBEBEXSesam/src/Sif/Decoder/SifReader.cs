/*
 * Parses a fixed-column SIF text stream into cards. Each line whose identifier field (the first
 * FixedFieldWidth columns) is not blank starts a card, and following lines with a blank field
 * continue it. Every line contributes exactly four numbers. A one-line lookahead in _currentLine
 * lets ReadCard stop at the next card's first line and leave that line for the following call.
 * Text-type cards hand the lines after their header to ParseTextCard, which keeps them as TextList
 * instead of numbers.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using OBBEBEX.Sesam.SifApi.Core;
using static OBBEBEX.Sesam.SifApi.Core.CoreDefinitions;

namespace OBBEBEX.Sesam.Sif.Decoder
{
    public sealed class SifReader : StreamReader, ISifReader
    {
        // define default Format using a property default value
        public string Format { get; set; } = "FORMAT16";

        /// <summary>
        /// Identifier of the most recent card header, compared so that text mode is only
        /// re-evaluated when the card type changes.
        /// </summary>
        private string _ident = "XPQ";
        private bool _parseAsText;
        /// <summary>
        /// A line already read but not yet consumed; null means the next line must come from the
        /// stream.
        /// </summary>
        private string _currentLine;

        public SifReader(Stream s) : base(s)
        {
            _ident = "XPQ";
            _parseAsText = false;
        }

        public ISifCard ReadCard()
        {
            ISifCard sifCard = null;

            const int nMaxValues = 100;
            // Initial capacity, grown by doubling and trimmed to the used count before the card
            // receives its data.
            var values = new double[nMaxValues];

            int nValues = 0;

            while (true)
            {
                if (_currentLine == null)
                {
                    if (EndOfStream) break;

                    _currentLine = ReadLine();
                }

                var identifier = _currentLine?.Substring(0, Math.Min(_currentLine.Length, CoreDefinitions.FixedFieldWidth)).Trim();

                if (!string.IsNullOrEmpty(identifier))
                {
                    // A new header while a card is open ends that card; the header stays in
                    // _currentLine and starts the next ReadCard call.
                    if (sifCard != null)
                    {
                        Array.Resize(ref values,nValues);
                        sifCard.SetData(values);
                        return sifCard;
                    }

                    sifCard = CreateCard(identifier);

                    if (identifier != _ident)
                    {
                        if (CoreDefinitions.IsSifTdTextDataType(identifier) ||
                            CoreDefinitions.IsSifBasicTextDataType(identifier))
                        {
                            _parseAsText = true;
                        }
                        else
                        {
                            _parseAsText = false;
                        }

                        _ident = identifier;
                    }
                }

                // Header and continuation lines are parsed alike, so the numbers after the
                // identifier on a header line are the card's first four values.
                var parsed = ParseCurrentLine(_currentLine);

                // Each line adds exactly four values, so a single doubling always leaves enough
                // room.
                if(parsed.Length + nValues > values.Length) 
                    Array.Resize(ref values,2*values.Length);

                parsed.CopyTo(values, nValues);
                nValues += parsed.Length;

                if (_parseAsText)
                {
                    // Consumes the text lines and leaves _currentLine holding the next header, or
                    // null at end of stream, so the loop carries on from there without reading
                    // again.
                    ParseTextCard(sifCard);
                }
                else
                {
                    _currentLine = null;
                }
            }
            
            // At end of stream the last card is completed here; null is returned if no card was
            // ever started.
            Array.Resize(ref values, nValues);
            sifCard?.SetData(values);
            return sifCard;
        }

        public List<ISifCard> ReadAllCards()
        {
            var sifCards = new List<ISifCard>();
            while (!EndOfFile)
            {
                sifCards.Add(ReadCard());
            }

            return sifCards;
        }

        /// <summary>
        /// True only once the stream is exhausted and no lookahead line is waiting, because a
        /// buffered header still holds an unread card.
        /// </summary>
        public bool EndOfFile => EndOfStream && _currentLine == null;

        /// <summary>
        /// Uses the same card boundaries as ReadCard, but collects values in a growing list, takes
        /// the field width from Format, and decides text mode from each card's own header
        /// identifier.
        /// </summary>
        public ISifCard ReadCardExtended()
        {
            ISifCard sifCard = null;

            var values = new List<double>();

            while (true)
            {
                if (_currentLine == null)
                {
                    if (EndOfStream) break;

                    _currentLine = ReadLine();
                }

                var identifier = _currentLine?.Substring(0, Math.Min(_currentLine.Length, CoreDefinitions.FixedFieldWidth)).Trim();

                if (!string.IsNullOrEmpty(identifier))
                {
                    if (sifCard != null)
                    {
                        sifCard.SetData(values);
                        return sifCard;
                    }

                    sifCard = CreateCard(identifier);
                }

                values.AddRange(ParseCurrentLineExtended(_currentLine, Format));

                if (CoreDefinitions.IsSifTdTextDataType(identifier) ||
                    CoreDefinitions.IsSifBasicTextDataType(identifier))
                    ParseTextCard(sifCard);
                else _currentLine = null;
            }

            sifCard?.SetData(values);
            return sifCard;
        }

        public static double[] ParseCurrentLineExtended(string currentLine, string format = "FORMAT16")
        {
            // Any Format other than exactly FORMAT16 selects ResultWidth24.
            var halfFieldWidth = format== "FORMAT16" ? CoreDefinitions.ResultWidth16 : CoreDefinitions.ResultWidth24;
            return ParseCurrentLine(currentLine, halfFieldWidth);
        }


        public static double[] ParseCurrentLine(string currentLine, int numberWidth = 16)
        {
            // Always four slots: fields missing from a short line, fields that fail to parse and
            // the exact zero text checked below all stay 0.
            var values = new double[4];

            //find for example: FEATNODE      0       3      17    2004

            var maxIndex = Math.Min(currentLine.Length, CoreDefinitions.FixedFieldWidth + 4 * numberWidth);

            // number width starts with numbers after ident field
            int nw = CoreDefinitions.FixedFieldWidth; 

            int count = 0;

            // Walks fields of numberWidth columns after the identifier field; maxIndex caps this
            // at four fields, and the last field may be shorter. Example: with an 8-column
            // identifier field and width 16, a 30-column line gives fields at columns 8–23 and
            // 24–29, and slots 2 and 3 stay 0. An empty line gives no fields and so four zeros.
            while (maxIndex - nw > 0)
            {
                // new handling of data block which are sometimes wrongly formatted (using float and not double)
                var number = currentLine.Substring(nw,
                    Math.Min(numberWidth, currentLine.Length - nw));

                if (number.Equals("  0.00000000E+00") == false)
                {
                    // The invariant culture makes a period the decimal separator whatever the
                    // machine locale is.
                    if (double.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out double result))
                    {
                        values[count] = result;
                    }
                }

                nw += numberWidth;
                count += 1;
            }

            return values;
        }

        private ISifCard CreateCard(string ident)
        {
            return SifCardFactory.Create(ident);
        }
        
        /// <summary>
        /// Reads lines until end of stream or until a line whose identifier field is not blank.
        /// Every blank-field line, even an empty one, is kept verbatim as text. The stopping line
        /// stays in _currentLine for the caller.
        /// </summary>
        private void ParseTextCard(ISifCard sifTextCard)
        {
            var textText = new List<string>();
            while (true)
            {
                _currentLine = ReadLine();

                if (_currentLine == null)
                {
                    break;
                }

                string identifier = _currentLine?.Substring(0, Math.Min(_currentLine.Length, CoreDefinitions.FixedFieldWidth)).Trim();

                if (!String.IsNullOrEmpty(identifier))
                {
                    break;
                }

                if (_currentLine != null)
                {
                    textText.Add(_currentLine);
                }
            }

            sifTextCard.TextList = textText;
        }

        /// <summary>
        /// Exposes the base StreamReader's EndOfStream through the interface; unlike EndOfFile, it
        /// ignores a buffered lookahead line.
        /// </summary>
        bool ISifReader.EndOfStream => EndOfStream;
    }
}
