using System.Globalization;
using System.IO;

namespace GALDALOR.Sesam.Commons.IO
{
    /// <summary>
    /// Writes cards as text lines: the identifier padded to 8 characters, then 4 numbers per line,
    /// each 16 wide in exponent form. Continuation lines have a blank identifier field and the last
    /// line is padded with zeros.
    /// </summary>
    public class SifWriter : StreamWriter
    {
        public SifWriter(Stream stream) : base(stream)
        {
        }

        public void WriteCard(SifCard card)
        {
            double[] values = card.Data;
            // An empty card still gives one line of zeros.
            int lines = (values.Length - 1) / 4 + 1;
            for (int k = 0; k < lines; k++)
            {
                Write((k == 0 ? card.Ident : string.Empty).PadRight(8));
                for (int j = 0; j < 4; j++)
                {
                    int index = 4 * k + j;
                    double value = index < values.Length ? values[index] : 0.0;
                    Write(string.Format(CultureInfo.InvariantCulture, "{0,16:0.00000000E+00}", value));
                }
                WriteLine();
            }
        }
    }
}
