/*
 * Splits comma-separated free-field card lines into one flat list of field strings, padding each
 * line so it lines up with the card's fixed field slots. Matches accepts the lines when the first
 * line contains a comma. ParseLines keeps the card name from the first line as the first string.
 * It drops the leading continuation marker of every later line and any trailing continuation
 * marker. It then appends empty strings until each line's data fields reach 8, or 4 for extended
 * precision.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.IO
{
    public class FreeFieldLinesParser : ILinesParser
    {
        /// <summary>
        /// Matches a lone "+" or a "+" followed by anything but a digit or period, so a signed
        /// number such as "+1.5" is kept as data.
        /// </summary>
        private static readonly Regex isContinuationField = new Regex(@"^\+[^\d\.]|^\+$");

        /// <inheritdoc />
        public bool Matches(IEnumerable<string> lines)
        {
            return lines.Any() && lines.First().Contains(",");
        }

        /// <inheritdoc />
        public IEnumerable<string> ParseLines(IEnumerable<string> lines)
        {
            var results = new List<string>();

            var linesAsArray = lines.ToArray();
            var linesCount = linesAsArray.Length;

            for (var i = 0; i < linesCount; i++)
            {
                int numberOfFieldsWithoutCardName;

                var fieldsWithCardName = GetFieldsWithCardName(linesAsArray, i, out numberOfFieldsWithoutCardName);

                results.AddRange(fieldsWithCardName);

                var line = linesAsArray[i];

                var numberOfMissingEmptyfields = AddEmptyFieldsToMatchLinePrecision(numberOfFieldsWithoutCardName, line);

                // To align line with the fields which specifies the precision of the rest of the line, a number of empty fields must be added.
                FillWithEmptyFields(numberOfMissingEmptyfields, results);
            }

            return results;
        }

        private static int AddEmptyFieldsToMatchLinePrecision(int numberOfFieldsWithoutCardName, string line)
        {
            var isExntededFormat = IsExtendedPrecision(line);

            var numberOfFieldsPerLine = GetNumberOfFieldsPerLine(isExntededFormat);

            // The flag is 1 whenever at least one field is present, so the result is the count
            // still missing: 5 data fields with 8 per line give 3. Zero fields give 0, and more
            // than 8 give a negative count, for which the fill loop adds nothing.
            var isInNeedOfExtraLine = (numberOfFieldsWithoutCardName / numberOfFieldsPerLine + numberOfFieldsWithoutCardName % numberOfFieldsPerLine) != 0 ? 1 : 0;

            return isInNeedOfExtraLine * numberOfFieldsPerLine - numberOfFieldsWithoutCardName;
        }

        private static IEnumerable<string> GetFieldsWithCardName(string[] linesAsArray, int lineIndex, out int numberOfFieldsWithoutCardName)
        {
            var resultWithExtraEmptyField = linesAsArray[lineIndex].Split(',');

            // Field 0 is the card name on the first line and the continuation marker on later
            // lines.
            var carNameIndex = lineIndex == 0 ? 0 : 1;

            var isStarContinued = isContinuationField.IsMatch(resultWithExtraEmptyField.Last());

            var fieldWithoutCardName = resultWithExtraEmptyField.Skip(carNameIndex).Take(resultWithExtraEmptyField.Length - carNameIndex - (isStarContinued ? 1 : 0)); //skip card and continuation field

            // On the first line the card name stays in the returned strings but is not counted, so
            // "GRID,1,,0.,0.,0." returns six strings and counts five.
            numberOfFieldsWithoutCardName = fieldWithoutCardName.Count() - (1 - carNameIndex);
            
            return fieldWithoutCardName;
        }

        private static int GetNumberOfFieldsPerLine(bool isExtended)
        {
            const int standardNumberOfFieldsPerLine = 8;
            const int extendedNumberOfFieldsPerLine = 4;

            return isExtended ? extendedNumberOfFieldsPerLine : standardNumberOfFieldsPerLine;
        }

        private static bool IsExtendedPrecision(IEnumerable<char> text)
        {
            return StandardFieldLinesParser.IsExtendedPrecision(text);
        }

        private static void FillWithEmptyFields(int numberOfMissingEmptyfields, List<string> results)
        {
            for (var i = 0; i < numberOfMissingEmptyfields; i++)
            {
                results.Add(string.Empty);
            }
        }
    }
}
