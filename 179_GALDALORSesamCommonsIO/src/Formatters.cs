using System.Globalization;
using System.Text;

namespace GALDALOR.Sesam.Commons.IO
{
    /// <summary>
    /// Formats cards as text the way <see cref="SifWriter"/> lays them out: the identifier padded to 8 characters,
    /// then 4 numbers per line, each 16 wide in exponent form; name cards carry their text on the following lines.
    /// </summary>
    public static class Formatters
    {
        public static string Card(string ident, params double[] values)
        {
            var sb = new StringBuilder();
            int lines = (values.Length - 1) / 4 + 1;
            for (int k = 0; k < lines; k++)
            {
                sb.Append((k == 0 ? ident : string.Empty).PadRight(8));
                for (int j = 0; j < 4; j++)
                {
                    int index = 4 * k + j;
                    sb.Append(string.Format(CultureInfo.InvariantCulture, "{0,16:0.00000000E+00}", index < values.Length ? values[index] : 0.0));
                }
                sb.Append('\n');
            }
            return sb.ToString();
        }

        /// <summary>
        /// A name card: its number, then one text line of 8 blanks and the name (the code field holds 100 per line plus
        /// the text length, as the SIF readers decode it).
        /// </summary>
        public static string NameCard(string ident, int number, string name)
        {
            return Card(ident, 4, number, 100 + name.Length, 0) + "        " + name + "\n";
        }
    }
}
