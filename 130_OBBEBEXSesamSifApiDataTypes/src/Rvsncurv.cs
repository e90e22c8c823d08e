/*
 * Holds one RVSNCURV result record of eighteen numeric values and converts it to and from a flat
 * double array with a fixed slot order: slot 0 holds the field count, slots 1 and 2 hold integer
 * identifiers, and slots 3 to 17 hold the curve parameters. Initialize reads that array into the
 * properties, and GetLfData writes them back in the same order. InitializeSif and GetSifDataArray
 * only forward to those two, so both formats share one layout. ToDataString renders the same
 * values as labelled text lines.
 */
using System;
using System.Diagnostics;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// RVSNCURV - ULS Analysis result data definition
    /// </summary>
    [Serializable]
    [DebuggerDisplay("Nfield = {Nfield}   Irsncrv = {Irsncrv}   SnCurveType = {" + nameof(SnCurveType) + "}")]
    public class Rvsncurv : Card, IRvsncurv, IWriteDataTypes
    {
        /// <inheritdoc />
        public Rvsncurv()
            : base("RVSNCURV")
        {
        }

        /// <summary>
        /// Constructor for this class
        /// </summary>
        /// <param name="dataArray"> The array of values to construct this object</param>
        public Rvsncurv(double[] dataArray)
            : base("RVSNCURV")
        {
            // Initialize reads every field from the array, including Nfield, so an object built
            // here round-trips to an array of the same length.
            Initialize(dataArray);
        }

        /// <inheritdoc />
        public int Irsncrv { get; protected set; }

        /// <inheritdoc />
        public int SnCurveType { get; protected set; }

        /// <inheritdoc />
        public double m0 { get; protected set; }

        /// <inheritdoc />
        public double m1 { get; protected set; }

        /// <inheritdoc />
        public double m2 { get; protected set; }

        /// <inheritdoc />
        public double N0 { get; protected set; }

        /// <inheritdoc />
        public double N1 { get; protected set; }

        /// <inheritdoc />
        public double S0 { get; protected set; }

        /// <inheritdoc />
        public double S1 { get; protected set; }

        /// <inheritdoc />
        public double LogA0 { get; protected set; }

        /// <inheritdoc />
        public double LogA1 { get; protected set; }

        /// <inheritdoc />
        public double LogA2 { get; protected set; }

        /// <inheritdoc />
        public double LogK0 { get; protected set; }

        /// <inheritdoc />
        public double sigma { get; protected set; }

        /// <inheritdoc />
        public double t_exp { get; protected set; }

        /// <inheritdoc />
        public double t_ref { get; protected set; }

        /// <inheritdoc />
        public double t_cut { get; protected set; }

        /// <inheritdoc />
        public override double[] GetLfData()
        {
            // The array is sized from Nfield, not from the eighteen slots written below. Nfield
            // must be at least 18, or the later writes throw IndexOutOfRangeException; any extra
            // slots stay 0.
            double[] dataArray = new double[Nfield];

            // Slot 0 repeats the field count so a reader can size the record; the integer fields
            // widen to double exactly.
            dataArray[0] = Nfield;
            dataArray[1] = Irsncrv;
            dataArray[2] = SnCurveType;
            dataArray[3] = m0;
            dataArray[4] = m1;
            dataArray[5] = m2;
            dataArray[6] = N0;
            dataArray[7] = N1;
            dataArray[8] = S0;
            dataArray[9] = S1;
            dataArray[10] = LogA0;
            dataArray[11] = LogA1;
            dataArray[12] = LogA2;
            dataArray[13] = LogK0;
            dataArray[14] = sigma;
            dataArray[15] = t_exp;
            dataArray[16] = t_ref;
            dataArray[17] = t_cut;
            
            // The order written here must match the order read in Initialize, or a round trip
            // would shuffle the parameters.
            return dataArray;
        }

        /// <inheritdoc />
        public override double[] GetSifDataArray()
        {
            // SIF output uses the same layout as LF data, so this returns exactly what GetLfData
            // builds.
            return GetLfData();
        }

        /// <summary>
        /// Initialize this object with a data array
        /// </summary>
        /// <param name="dataArray"> The array of values to construct this object</param>
        public sealed override void Initialize(double[] dataArray)
        {
            // Casts to int truncate toward zero, so 3.9 becomes 3. The array needs at least 18
            // entries, or a later index throws.
            Nfield = (int) dataArray[0];
            Irsncrv = (int) dataArray[1];
            SnCurveType = (int) dataArray[2];
            m0 = dataArray[3];
            m1 = dataArray[4];
            m2 = dataArray[5];
            N0 = dataArray[6];
            N1 = dataArray[7];
            S0 = dataArray[8];
            S1 = dataArray[9];
            LogA0 = dataArray[10];
            LogA1 = dataArray[11];
            LogA2 = dataArray[12];
            LogK0 = dataArray[13];
            sigma = dataArray[14];
            t_exp = dataArray[15];
            t_ref = dataArray[16];
            // Slot 17 is the last one read; any further entries in a longer array are ignored.
            t_cut = dataArray[17];
            
        }

        /// <inheritdoc />
        public override void InitializeSif(double[] dataArray)
        {
            // Forwards to Initialize, which is sealed, so SIF input and LF input cannot diverge in
            // a subclass.
            Initialize(dataArray);
        }
        
        /// <inheritdoc />
        public override string ToDataString(System.Globalization.CultureInfo cultureInfo)
        {
            // Calling ToString(cultureInfo) on a string returns that string unchanged; the culture
            // only affects how the numbers are formatted, for example the decimal separator.
            string str = string.Empty;

            str += "Nfield = ".ToString(cultureInfo) + Nfield.ToString(cultureInfo) + ", ";
            str += "Irsncrv = ".ToString(cultureInfo) + Irsncrv.ToString(cultureInfo) + ", ";
            str += "SnCurveType = ".ToString(cultureInfo) + SnCurveType.ToString(cultureInfo) + "\n";
            str += "m0 = ".ToString(cultureInfo) + m0.ToString(cultureInfo) + ", ";
            str += "m1 = ".ToString(cultureInfo) + m1.ToString(cultureInfo) + ", ";
            str += "m2 = ".ToString(cultureInfo) + m2.ToString(cultureInfo) + "\n";
            str += "N0 = ".ToString(cultureInfo) + N0.ToString(cultureInfo) + ", ";
            str += "N1 = ".ToString(cultureInfo) + N1.ToString(cultureInfo) + "\n";
            str += "S0 = ".ToString(cultureInfo) + S0.ToString(cultureInfo) + ", ";
            str += "S1 = ".ToString(cultureInfo) + S1.ToString(cultureInfo) + "\n";
            str += "LogA0 = ".ToString(cultureInfo) + LogA0.ToString(cultureInfo) + ", ";
            str += "LogA1 = ".ToString(cultureInfo) + LogA1.ToString(cultureInfo) + ", ";
            str += "LogA2 = ".ToString(cultureInfo) + LogA2.ToString(cultureInfo) + "\n";
            str += "LogK0 = ".ToString(cultureInfo) + LogK0.ToString(cultureInfo) + ", ";
            str += "sigma = ".ToString(cultureInfo) + sigma.ToString(cultureInfo) + "\n";
            // t_ref and t_cut are printed before t_exp, which is not their array order, and each
            // group of two or three values ends with a newline.
            str += "t_ref = ".ToString(cultureInfo) + t_ref.ToString(cultureInfo) + ", ";
            str += "t_cut = ".ToString(cultureInfo) + t_cut.ToString(cultureInfo) + ", ";
            str += "t_exp = ".ToString(cultureInfo) + t_exp.ToString(cultureInfo) + "\n";

            return str;
        }
    }
}
