/*
 * Turns the text lines of one fixed-column card into a card name and a list of typed fields. Each
 * line is padded to 80 characters. The first 8 columns of the first line give the card name, and a
 * '*' in the first 8 columns of any line marks that line as having wide fields. The rest of each
 * line is cut into 8- or 16-column blocks. Each block has its spaces dropped and is tried as
 * empty, as a double in exponent or sign-exponent form, as a plain double, or as an integer, and
 * otherwise stays text. ParseAllAsValues runs the same path and unwraps each field's value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Sesam.Converters.Extensions;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel
{
    public class CardParser
    {
        /// <summary>
        /// Returns an empty array when the lines give no fields. Null or empty input throws from
        /// ParseAllAsFields instead.
        /// </summary>
        public object[] ParseAllAsValues(IEnumerable<string> lines, out string cardName)
        {
            var fields = ParseAllAsFields(lines, out cardName);

			if (!fields.Any())
				return new object[0];

        	return fields.Select(field => field.GetValue()).ToArray();
        }

		public ICardField[] ParseAllAsFields(IEnumerable<string> lines, out string cardName)
		{
			if (lines == null)
				throw new ArgumentNullException("Lines cannot be null when parsing.");

			if (!lines.Any())
				throw new ArgumentException("There are no lines to parse.");

			// Blocks from all lines are joined in line order, so continuation lines extend one
			// flat field list.
			List<char[]> rawFields = GetCardNameAndRawData(lines, out cardName);

			var parsedFields = rawFields.Select(Transform);

			return parsedFields.ToArray();
			
		}

        private ICardField Transform(char[] rawField)
        {
            // Removes every space, not only those at the ends, so ' 1 2 ' becomes '12'.
            var trimedField = TrimArray(rawField, new char[] { ' ' });


            ICardField field;
            if (TryParseIfEmpty(trimedField, out field))
                return field;

            // The order matters: text holding e or E is read as a double outright. Next, a sign
            // after the first character is read as an exponent sign. Only then is standard parsing
            // tried.
            if (trimedField.Contains("."))
            {
                if (TryParseDoubleFormatE(trimedField, out field))
                    return field;
                if (TryParseDoubleFormatPlusMinus(trimedField, out field))
                    return field;
                if (TryParseDoubleFormatStandard(trimedField, out field))
                    return field;
            }
            else if (TryParseIntFormatStandard(trimedField, out field))
                return field;

            // Whatever none of the parsers accepted is kept as text, such as a name.
            return new StringField(trimedField);
        }

        #region Parse field as

        private static bool TryParseIfEmpty(string trimedField, out ICardField cardField)
        {
            cardField = null;
            if (trimedField == string.Empty)
            {
                cardField = new EmptyField();
                return true;
            }
            return false;
        }

        private static bool TryParseIntFormatStandard(string trimedField, out ICardField cardField)
        {
            cardField = null;
            int i;
            if (int.TryParse(trimedField, out i))
            {
                cardField = new IntField(i);
                return true;
            }
            return false;
        }

        private static bool TryParseDoubleFormatStandard(string trimedField, out ICardField cardField)
        {
            cardField = null;
            double d;
            if (double.TryParse(trimedField, NumberStyles.Any, CultureInfo.InvariantCulture, out d))
            {
                cardField = new DoubleField(d);
                return true;
            }
            return false;
        }

        private static bool TryParseDoubleFormatPlusMinus(string trimedField, out ICardField cardField)
        {
            cardField = null;
            // Starts at index 1 so that a leading sign stays the sign of the number. Example:
            // '1.5-3' finds '-' at 3, becomes '1.5e-3' and reads as 0.0015. '-1.5' finds no sign
            // and falls through to standard parsing.
            int? index = GetFirstIndexOf(trimedField, 1, new[] { '+', '-' });
            if (index.HasValue)
            {
                IFormatProvider ifp = CultureInfo.InvariantCulture.NumberFormat;

                string textWithE = string.Format(ifp, "{0}e{1}", trimedField.Substring(0, index.Value), trimedField.Substring(index.Value));

                cardField = ToDoubleField(textWithE);
                return true;
            }

            return false;
        }

        private static bool TryParseDoubleFormatE(string trimedField, out ICardField cardField)
        {
            cardField = null;
            if (trimedField.Contains("e") || trimedField.Contains("E"))
            {
                cardField = ToDoubleField(trimedField);
                return true;
            }

            return false;
        }

        #endregion

        private static ICardField ToDoubleField(string text)
        {
            double d;
            double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out d);

            return new DoubleField(d);
        }
        
        /// <summary>
        /// Returns null for empty text, empty chars, or a start outside the text instead of
        /// throwing.
        /// </summary>
        private static int? GetFirstIndexOf(string text, int indexToStart, params char[] chars)
        {
            if (text == null || !text.Any() || chars == null || !chars.Any())
                return null;
            if (indexToStart >= text.Length || indexToStart < 0)
                return null;

            for (int i = indexToStart; i < text.Length; i++)
            {
                if (chars.Contains(text[i]))
                    return i;
            }

            return null;
        }

		private static List<char[]> GetCardNameAndRawData(IEnumerable<string> lines, out string cardName)
		{
			List<char[]> data = new List<char[]>();

			cardName = String.Empty;

			bool isFirstLoop = true;
			// Recomputed for every line, so one card can mix narrow and wide lines.
			bool extendedPrecision = false;

			foreach (string line in lines)
			{
				char[] charLine = CopyTo80(line);

				// Detect and record 16 character header
				extendedPrecision = (IsExtendedPrecision(charLine));

				char[][] split;

				if (isFirstLoop)
				{
					isFirstLoop = false;

					// The name comes only from the first line's first 8 columns, with spaces, '*'
					// and '+' removed. On later lines the first block is dropped by Skip(1) below.
					var header = charLine.Take(8);
					cardName = TrimArray(header, ' ', '*', '+');
				}
				
				// Split by 8 (or 16) character blocks
				// 8 or 16 start after the first 8 character block (the card name)
				int blockSize = extendedPrecision ? 16 : 8;

				// For an 80-column narrow line, this gives the head plus nine 8-column blocks, and
				// Take(8) keeps columns 9-72. A wide line gives four 16-column blocks plus an
				// 8-column remainder, and Take(4) also keeps columns 9-72. Columns 73-80 are never
				// kept.
				split = charLine.Split(8, blockSize);

				//Skips the first entry, as it always contains the card name
				data.AddRange(
					split.Skip(1)
						//Takes four segments when parsing 16 character blocks
						.Take(extendedPrecision ? 4 : 8));
			}

			return data;
		}
        
        private static char[] CopyTo80(string textToCopy)
        {
            char[] line = new char[80];
            // Longer text is cut at 80 characters. The loop below starts at the text length, so
            // only shorter lines get padded with spaces.
            textToCopy.CopyTo(0, line, 0, Math.Min(textToCopy.Length, 80));
            for (int i = textToCopy.Length; i < line.Length; i++)
            {
                line[i] = ' ';
            }
            return line;
        }

        private static string TrimArray(IEnumerable<char> text, params char[] trims)
        {
            // Drops every listed character wherever it occurs in the text, not only at the ends.
            return new string(text.Where(c => !trims.Contains(c)).ToArray());
        }

        private static bool IsExtendedPrecision(char[] text)
        {
            return text.Take(8).Contains('*');
        }
    }
}
