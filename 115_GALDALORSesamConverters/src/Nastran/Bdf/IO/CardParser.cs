/*
 * Turns the raw text lines of one Nastran bulk-data card into a card name plus a sequence of typed
 * fields. The first injected ILinesParser whose Matches accepts the lines splits them into
 * strings. A regular expression reduces the first string to the card name, and ToField converts
 * every later string into an empty, integer, double or string field. The constructor collects the
 * valid names once from the card provider, each both plain and with a trailing asterisk, and
 * IsValidCardName only looks them up.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using GALDALOR.Sesam.Converters.Services.Reflection;

// ReSharper disable RedundantArgumentDefaultValue
// I would like to have arguments explicitly in this class.

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.IO
{
    public class CardParser : ICardParser
    {
        private readonly IEnumerable<ILinesParser> _parsers;
        /// <summary>
        /// Captures one to eight letters or digits at the start of a field and ignores any trailing
        /// asterisk, plus or comma, so "GRID*" and "GRID," both give "GRID".
        /// </summary>
        private readonly Regex _cardNameRegex = new Regex(@"^([a-zA-Z0-9]{1,8})[\*\+\,]*", RegexOptions.Compiled);
        /// <summary>
        /// Used only as a set of names; every value stored is null.
        /// </summary>
        private Dictionary<string, object> _cardNames;

        public CardParser(ICardProvider cardProvider, IEnumerable<ILinesParser> parsers)
        {
            _parsers = parsers;

            // Card names must be loaded here, because IsValidCardName reads _cardNames and would
            // fail on a null dictionary.
            InitalizeCardNames(cardProvider);
        }

        /// <inheritdoc />
        public object[] ParseAllAsValues(IEnumerable<string> lines, out string cardName)
        {
            // ToArray forces the otherwise deferred field conversion, so every ToField call for
            // this card happens here.
            return ParseAllAsFields(lines, out cardName).Select(field => field.GetValue()).ToArray();
        }

        /// <inheritdoc />
        public IEnumerable<ICardField> ParseAllAsFields(IEnumerable<string> lines, out string cardName)
        {
            if (lines == null)
            {
                throw new ArgumentNullException("Lines cannot be null when parsing.");
            }

            if (!lines.Any())
            {
                throw new ArgumentException("There are no lines to parse.");
            }

            // Parsers are tried in the order they were injected, and the first one that matches
            // decides the line format.
            var parser = _parsers.First(item => item.Matches(lines));

            if (parser != null)
            {
                var detectedParsedFields = parser.ParseLines(lines);

                // The first parsed string carries the card name, possibly followed by an asterisk
                // or other characters that GetCardName strips.
                cardName = GetCardName(detectedParsedFields.First());

                // The remaining strings become typed fields lazily, so the conversion runs again
                // each time the result is enumerated.
                return detectedParsedFields.Skip(1).Select(ToField);
            }

            throw new FormatException("Failed to parse input lines. Is Nastran bdf file correct?");
        }

        /// <inheritdoc />
        public string GetCardName(string inputString)
        {
            var cardname = string.Empty;

            // A field that does not start with a letter or digit yields an empty name rather than
            // an exception.
            var match = _cardNameRegex.Match(inputString);

            if (match.Success)
            {
                cardname = match.Groups[1].Value;
            }

            return cardname;
        }

        /// <inheritdoc />
        public bool IsValidCardName(string cardName)
        {
            // Both "NAME" and "NAME*" are registered, so the lookup also accepts the large-field
            // form; the default comparer makes it case-sensitive.
            return _cardNames.ContainsKey(cardName);
        }

        /// <summary>
        /// Initials the card names by reading the Nastran card definitions by type CardProvider.
        /// This also checks for all cards with the * card continiuation specifyer.
        /// </summary>
        /// <param name="cardProvider"> Card provider to get all names of classes implementing INastranCard</param>
        private void InitalizeCardNames(ICardProvider cardProvider)
        {
            _cardNames = new Dictionary<string, object>();

            foreach (var cardList in cardProvider.GetAllLists().Cast<System.Collections.IList>())
            {
                var nastranCard = TypeFormatterService.GetInstantiatedObjectOfTypesStoredByList<INastranCard>(cardList);

                // Add throws ArgumentException if two lists yield cards with the same Name, so
                // each name may come from one list only.
                _cardNames.Add(nastranCard.Name, null);
                _cardNames.Add($"{nastranCard.Name}*", null);
            }
        }

        private ICardField ToField(string rawField)
        {
            // All spaces are removed first, so a blank field becomes empty and " 1.5 " becomes
            // "1.5".
            var trimmedField = RemoveSpaces(rawField);

            ICardField cardField;

            if (TryParseIfEmpty(trimmedField, out cardField)) return cardField;

            // A decimal point selects the floating-point path; without one the text can only
            // become an integer or a string.
            var isDoubleFormat = trimmedField.Contains(".");

            if (isDoubleFormat)
            {
                // The E check must come before the plus/minus check, because "1.5E-3" also has a
                // sign after its first character and would otherwise be split into mantissa "1.5E"
                // and exponent "-3".
                if (TryParseDoubleFormatE(trimmedField, out cardField)) return cardField;

                if (TryParseDoubleFormatPlusMinus(trimmedField, out cardField)) return cardField;

                // Reached only for plain decimals such as "-2.5" or "0."; if this parse fails, the
                // text falls through to a StringField.
                if (TryParseDoubleFormatStandard(trimmedField, out cardField)) return cardField;
            }
            else
            {
                // Text such as "12" becomes an IntField, while "GRID" or a value beyond the int
                // range is kept as a StringField.
                if (TryParseIntFormatStandard(trimmedField, out cardField)) return cardField;
            }

            return new StringField(trimmedField);
        }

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

            int asInt;

            if (int.TryParse(trimedField, out asInt))
            {
                cardField = new IntField(asInt);

                return true;
            }

            return false;
        }

        private static bool TryParseDoubleFormatStandard(string trimedField, out ICardField cardField)
        {
            cardField = null;

            double asDouble;

            if (double.TryParse(trimedField, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out asDouble))
            {
                cardField = new DoubleField(asDouble);

                return true;
            }

            return false;
        }

        private static bool TryParseDoubleFormatPlusMinus(string trimedField, out ICardField cardField)
        {
            cardField = null;

            // The search starts at index 1 so that a leading sign stays with the mantissa: in
            // "-1.5-3" the match is at index 4, not 0.
            var indexOfSignAfterLeadingDigit = GetFirstIndexOf(trimedField, 1, '+', '-');

            var isFormattedWithPlusMinus = indexOfSignAfterLeadingDigit != null;

            if (isFormattedWithPlusMinus)
            {
                // Do a normal parse with a guranteed culture EN, conver the field to exponential representation.
                var mantissa = trimedField.Substring(0, indexOfSignAfterLeadingDigit.Value);
                var exponent = trimedField.Substring(indexOfSignAfterLeadingDigit.Value);

                // Nastran's exponent shorthand is rewritten for double parsing, so "1.5-3" becomes
                // "1.5e-3", which is 0.0015, and "2.5+2" becomes "2.5e+2", which is 250.
                var expFormattedField = string.Format(System.Globalization.CultureInfo.InvariantCulture.NumberFormat, "{0}e{1}", mantissa, exponent);

                cardField = ToDoubleField(expFormattedField);

                return true;
            }

            return false;
        }

        private static bool TryParseDoubleFormatE(string trimedField, out ICardField cardField)
        {
            cardField = null;

            // Any e or E counts, so a field with a decimal point and either letter always becomes
            // a DoubleField and never a StringField.
            var isFormattedWithSciFormatE = trimedField.Contains("e") || trimedField.Contains("E");

            if (isFormattedWithSciFormatE)
            {
                cardField = ToDoubleField(trimedField);

                return true;
            }

            return false;
        }

        private static ICardField ToDoubleField(string text)
        {
            double asDouble;

            // The invariant culture makes the period the decimal separator whatever the machine's
            // locale.
            double.TryParse(text, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out asDouble);

            return new DoubleField(asDouble);
        }

        private static int? GetFirstIndexOf(string text, int indexToStart, params char[] chars)
        {
            // Returns null rather than throwing for null or empty text, an empty character list,
            // or a start index outside the string; for "5" with start 1 the result is null.
            if (text == null || !text.Any() || chars == null || !chars.Any() || indexToStart >= text.Length || indexToStart < 0)
            {
                return null;
            }

            for (var i = indexToStart; i < text.Length; i++)
            {
                if (chars.Contains(text[i]))
                {
                    return i;
                }
            }

            return null;
        }

        private static string RemoveSpaces(string text)
        {
            // Only the space character is removed; tabs and other whitespace remain.
            return text.Replace(" ", "");
        }
    }
}
