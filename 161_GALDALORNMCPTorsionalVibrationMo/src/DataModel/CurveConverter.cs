using System.Collections.Generic;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Curve converter base class - templately changing the way to convert curve text lines.
    /// </summary>
    public abstract class CurveConverter
    {
        /// <summary>
        /// Convert a string array to a certain type of data file.
        /// </summary>
        /// <param name="str"></param>
        public abstract void Convert(string[] str);

        /// <summary>
        /// Get the content of the converted result.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, List<string>> GetResult()
        {
            return Text;
        }

        /// <summary>
        /// Results build up over every Convert call on this instance, and GetResult hands back this
        /// same dictionary, not a copy.
        /// </summary>
        protected readonly Dictionary<string, List<string>> Text = new Dictionary<string, List<string>>();
    }

    /// <summary>
    /// Curve name curve converter class.
    /// </summary>
    public  class CurveNameCurveConverter:CurveConverter
    {
        /// <summary>
        /// Convert line string to the cnc data file.
        /// </summary>
        /// <param name="line"></param>
        public override void Convert(string[] line)
        {
            // With no second part the name is empty, and any parts after the second are ignored.
            var name = line.Length >= 2 ? line[1] : string.Empty;
            Text.Add(line[0], new List<string>{ name });
        } 
    }

    /// <summary>
    /// Curve data converter class.
    /// </summary>
    public class CurveDataConverter : CurveConverter
    {
        /// <summary>
        /// Convert line string to the curve data file.
        /// </summary>
        /// <param name="line"></param>
        public override void Convert(string[] line)
        {
            // A repeated key throws on Add, so each curve key may appear only once per converter.
            Text.Add(line[0], new List<string>());
            for (var i = 1; i < line.Length; i++)
            {
                var lineString = line[i];
                var lineValue = 0.0;
                try
                {
                    // Any line part that does not parse, including an empty part from doubled
                    // spaces, is stored as "0".
                    lineValue = double.Parse(lineString);
                }
                catch
                {
                    // Eat this exception. If the string is not number, will be set to '0.0'.
                }
                // Values are stored in invariant format, so a decimal point is written whatever
                // the current culture is; parsing above uses the current culture.
                Text[line[0]].Add(lineValue.ToString(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
    }


    /// <summary>
    /// Document Director class - Defined for context.
    /// </summary>
    public  class Director
    {
        public static void Construct(CurveConverter converter, string line)
        {
            // Splitting is on single spaces only, so doubled spaces give empty parts and the first
            // part is always the key.
            converter.Convert(line.Split(' '));
        }
    }
}
