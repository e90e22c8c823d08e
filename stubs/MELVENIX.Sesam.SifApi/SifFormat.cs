// Stand-in for the Sesam SIF API (MELVENIX.Sesam.SifApi): reads and writes formatted SIF files.
// A record is the card name in columns 1-8 and up to four 16-wide numbers a line, continued on
// lines with a blank name; NFIELD stands first only in the types that store it (254's length-first
// types: TD*, GSETMEMB, the RD*/RV* results, ...). TD* (and TSCATTER/TSLAYER/TSOILPRF) records,
// NFIELD, reference, CODNAM, CODTXT, are followed by their name and text lines after 8 blank columns
// (CODNAM/CODTXT: 100 * lines + width); DATE and TEXT by NRECS text lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using MELVENIX.Sesam.SifApi.Core;
using OBBEBEX.Sesam.SifApi.Core;

namespace MELVENIX.Sesam.SifApi.IO
{
    internal static class SifFormat
    {
        private static readonly string[] LoadCards = { "BEUSLO", "BELOAD1", "BELLO2", "BEISTE", "BNLOAD" };

        internal static bool IsTdText(string name) =>
            name.StartsWith("TD", StringComparison.Ordinal) || name == "TSCATTER" || name == "TSLAYER" || name == "TSOILPRF";

        internal static bool IsBasicText(string name) => name == "DATE" || name == "TEXT";

        internal static bool IsLengthFirst(string name) => IsTdText(name) || CoreDefinitions.IsLengthFirstDataType(name);

        private const string TextIndent = "        ";

        /// <summary>
        /// Fields (positions in Data) that key a record: load cards by load case and
        /// element/node (fields 1 and 5), the others by fields 1 and 2.
        /// </summary>
        internal static int[] KeyFields(string name) => LoadCards.Contains(name) ? new[] { 1, 5 } : new[] { 1, 2 };

        /// <summary>
        /// Number of ids a table of contents gives for the card type.
        /// </summary>
        internal static int TocIndexCount(string name) => LoadCards.Contains(name) ? 2 : 1;

        /// <summary>
        /// Reads every record, grouped by card name in file order.
        /// </summary>
        internal static Dictionary<string, List<ISifData>> Read(string path)
        {
            var cards = new Dictionary<string, List<ISifData>>();
            var lines = File.ReadAllLines(path);
            var i = 0;
            while (i < lines.Length)
            {
                var line = lines[i++];
                var name = line.Length > 8 ? line.Substring(0, 8).Trim() : line.Trim();
                if (name.Length == 0)
                    continue;
                var values = new List<double>(Numbers(line));
                while (i < lines.Length && IsContinuation(lines[i]) && !IsTdText(name) && !IsBasicText(name))
                    values.AddRange(Numbers(lines[i++]));
                var textLines = 0;
                if (IsTdText(name) && values.Count >= 4)
                    textLines = (int)values[2] / 100 + (int)values[3] / 100;
                else if (IsBasicText(name) && values.Count >= 3)
                    textLines = (int)values[2];
                var text = new List<string>();
                for (var t = 0; t < textLines && i < lines.Length; t++, i++)
                    text.Add(!IsTdText(name) ? lines[i] : lines[i].Length > TextIndent.Length ? lines[i].Substring(TextIndent.Length) : string.Empty);
                if (!IsLengthFirst(name))
                    values.Insert(0, values.Count + 1);
                if (!cards.TryGetValue(name, out var list))
                    cards[name] = list = new List<ISifData>();
                list.Add(new SifData(values.ToArray(), text));
            }
            return cards;
        }

        private static bool IsContinuation(string line) =>
            line.Length > 8 && line.Substring(0, 8).Trim().Length == 0 && line.Substring(8).Trim().Length > 0;

        private static IEnumerable<double> Numbers(string line)
        {
            for (var start = 8; start < line.Length; start += 16)
            {
                var field = line.Substring(start, Math.Min(16, line.Length - start)).Trim();
                if (field.Length > 0)
                    yield return double.Parse(field, NumberStyles.Float, CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Writes one record: its fields (NFIELD only for the types that store it), four a line, then its text lines.
        /// </summary>
        internal static void Write(TextWriter writer, string name, ISifData record)
        {
            var fields = IsLengthFirst(name) ? record.Data : record.Data.Skip(1).ToArray();
            var line = name.PadRight(8);
            if (fields.Length == 0)
                writer.WriteLine(line);
            for (var k = 0; k < fields.Length; k++)
            {
                line += fields[k].ToString("0.00000000E+00", CultureInfo.InvariantCulture).PadLeft(16);
                if (k % 4 == 3 || k == fields.Length - 1)
                {
                    writer.WriteLine(line);
                    line = new string(' ', 8);
                }
            }
            foreach (var text in record.TextList ?? new List<string>())
                writer.WriteLine(IsTdText(name) ? TextIndent + text : text);
        }
    }
}
