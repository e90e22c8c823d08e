/*
 * Formats one row of a fixed-width text table comparing element counts defined in the XML,
 * imported and validated. Static helpers supply the header block. The callers concatenate the
 * header and rows.
 */
using System.Linq;

namespace OcxImport.Tools
{
    public class ValidationResultEntry
    {
        private const string StringFormat = " {0,-22} | {1,-11} | {2,-8} | {3,-9} |";
        /// <summary>
        /// Matches the row width: 1 + 22 + 3 + 11 + 3 + 8 + 3 + 9 + 2 = 62 characters.
        /// </summary>
        private const int BorderLength = 62;

        public ValidationResultEntry(string elementType, int xmlDefinedElementCount, int importedElementCount, int validatedElementCount)
        {
            ElementType = elementType;
            XmlDefinedElementCount = xmlDefinedElementCount;
            ImportedElementCount = importedElementCount;
            ValidatedElementCount = validatedElementCount;
        }

        private string ElementType { get; }

        private int XmlDefinedElementCount { get; }

        private int ImportedElementCount { get; }

        private int ValidatedElementCount { get; }

        public string ToFormattedString()
        {
            // Columns are left-aligned and padded to 22, 11, 8 and 9 characters. A longer value
            // widens its cell and shifts the rest of the row.
            return $" {ElementType,-22} | {XmlDefinedElementCount,-11} | {ImportedElementCount,-8} | {ValidatedElementCount,-9} |\n";
        }

        public static string GetHeader()
        {
            return
                GetBorder()
                + "\n"
                + $" {"El. Type",-22} | {"Xml Defined",-11} | {"Imported",-8} | {"Validated",-9} |\n"
                + GetBorder()
                + "\n";
        }

        private static string GetBorder()
        {
            // Joins 62 single dashes into one line.
            return Enumerable.Repeat("-", BorderLength).Aggregate((x, y) => x + y);
        }
    }
}
