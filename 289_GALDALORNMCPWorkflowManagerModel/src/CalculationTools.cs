/*
 * Turns torsional-vibration excitation files into an Excitation object that holds pressures plus
 * harmonic tables, and renders that object as fixed-width preview text. Each ExcitationFile
 * subclass pairs IsFile, which scans the whole file for keywords with spaces removed, with
 * ParseFile, which clears the Excitation's tables and refills them. The text parsers store
 * pressures as file value × 100000 and harmonic values as file value × 1000000, and
 * PreviewConvertedData divides by the same factors again. IsExcitationDataCorrect checks row
 * widths and that at least one table group is filled, and CompleteExcitationData derives the
 * missing group from the other. The measured-pressure format hands digitized pressure curves to a
 * native routine that returns the sine and cosine components.
 */
using GALDALOR.NMCP.Common.Core;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// A BindingList of ICalculationTool items, which raises ListChanged events when items are
    /// added, removed or reset, so a bound view can follow the collection.
    /// </summary>
    public class CalculationTools : BindingList<ICalculationTool>
    {
        public CalculationTools()
        {
        }
    }

    /// <summary>
    /// Base for one excitation file format: IsFile decides whether a file is in this format, and
    /// ParseFile fills an Excitation from it.
    /// </summary>
    public abstract class ExcitationFile
    {
        /// <summary>
        /// Set by each subclass constructor to a readable label for the format.
        /// </summary>
        public string FormatName { get; set; }
        /// <summary>
        /// For Man file, this parameter is true if the digitized man file holds data in wartsila format.
        /// Only the first Man B&W 2-stroke file has this format, the later ones are in K98 format
        /// </summary>
        public bool IsManDataInWartislaFormat { get; set; }
        /// <summary>
        /// The shown overrides return false for a missing file; otherwise they read every line,
        /// strip spaces, upper-case it and look for format keywords.
        /// </summary>
        public abstract bool IsFile(System.IO.FileInfo fi);
        /// <summary>
        /// The shown overrides first replace all four tables on the Excitation with new empty
        /// lists, so a reused Excitation keeps no rows from an earlier file.
        /// </summary>
        public abstract bool ParseFile(System.IO.FileInfo fi, Excitation excitationData);
    }

    /// <summary>
    /// Holds one excitation set. Each row in the four tables is the harmonic order in element 0,
    /// followed by one value per pressure, so valid rows have NumberOfPressures + 1 elements.
    /// </summary>
    public class Excitation : SimpleNotifyPropertyChangeBase
    {
        /// <summary>
        /// Builds the preview text: a header, then four blocks (cosine, sine, resultant, phase
        /// angle). Each block has a row of pressures, then one row per order. Every number is
        /// right-aligned in a 12-character column, so an order in the first column lines up with
        /// the values to its right.
        /// </summary>
        public static string PreviewConvertedData(Excitation excitation)
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("NAUTICUS TORSIONAL VIBRATION");
            // Caps the printed order count at 24: with 30 orders only the first 24 rows appear,
            // and with 10 orders all 10 appear.
            int nBigger24Bs = excitation.NumberOfOrders > 24 ? 24 : excitation.NumberOfOrders;
            sb.AppendLine("ORDERS = " + nBigger24Bs);
            // NumberOfPressures is printed under the label chosen by IsUseMip; the same choice
            // labels each table block below.
            if (excitation.IsUseMip)
            {
                sb.AppendLine("MIP = " + excitation.NumberOfPressures);
            }
            else
            {
                sb.AppendLine("MEP = " + excitation.NumberOfPressures);
            }

            // Prints TRUE when the firing is not normal, since bool.ToString gives "True" or
            // "False", which is then upper-cased.
            sb.AppendLine("MISFIRING = " + (!excitation.IsNormalFiring).ToString().ToUpper());
            sb.AppendLine();
            sb.AppendLine("Cylinder pressure   - All units in [bar]");
            sb.AppendLine("Harmonic components - All units in [N/mm2]");
            // Starts with 12 blanks so the pressure values sit above the value columns, not above
            // the order column.
            string col = string.Empty.PadLeft(12);
            sb.AppendLine();
            sb.AppendLine("COSINE COMPONENTS");
            sb.AppendLine(excitation.IsUseMip ? "MIP" : "MEP");
            if (excitation.Pressures != null)
            {
                foreach (var pressure in excitation.Pressures)
                {
                    // The parsers store bar × 100000, so dividing gives bar again: a stored
                    // 1800000 prints as "18.0000".
                    double p = (pressure / 100000);
                    col += p.ToString("F4").PadLeft(12);
                }
            }
            // With no Pressures this header row is only the 12 leading blanks.
            sb.AppendLine(col);
            sb.AppendLine("ORDER");
            sb.AppendLine();
            {
                // Reads rows 0 to nBigger24Bs − 1, each up to index NumberOfPressures, so every
                // table needs at least that many rows of that width or indexing throws.
                for (int i = 0; i < nBigger24Bs; i++)
                {
                    // The order column is printed with one decimal, so a half order such as 2.5
                    // shows as "2.5".
                    col = excitation.OrdersandCosines[i][0].ToString("F1").PadLeft(12);
                    for (int j = 1; j <= excitation.NumberOfPressures; j++)
                    {
                        // Harmonic values are stored × 1000000, so a stored 2500000 prints as
                        // "2.5000" in N/mm2.
                        double tmpValue = (excitation.OrdersandCosines[i][j] / 1000000);
                        string tmpString = tmpValue.ToString("F4").PadLeft(12);
                        col += tmpString;
                    }
                    sb.AppendLine(col);
                }
                sb.AppendLine();
                sb.AppendLine("SINE COMPONENTS");
                sb.AppendLine(excitation.IsUseMip ? "MIP" : "MEP");
                // The same pressure header is rebuilt from 12 blanks for each block, because col
                // was reused for the cosine rows.
                col = string.Empty.PadLeft(12);
                if (excitation.Pressures != null)
                {
                    foreach (var pressure in excitation.Pressures)
                    {
                        double p = (pressure / 100000);
                        col += p.ToString("F4").PadLeft(12);
                    }
                }
                sb.AppendLine(col);
                sb.AppendLine("ORDER");
                sb.AppendLine();
                for (int i = 0; i < nBigger24Bs; i++)
                {
                    col = excitation.OrdersandSines[i][0].ToString("F1").PadLeft(12);
                    for (int j = 1; j <= excitation.NumberOfPressures; j++)
                    {
                        double tmpValue = (excitation.OrdersandSines[i][j] / 1000000);
                        string tmpString = tmpValue.ToString("F4").PadLeft(12);
                        col += tmpString;
                    }
                    sb.AppendLine(col);
                }

                sb.AppendLine();
                sb.AppendLine("RESULTANT");
                sb.AppendLine(excitation.IsUseMip ? "MIP" : "MEP");
                col = string.Empty.PadLeft(12);
                if (excitation.Pressures != null)
                {
                    foreach (var pressure in excitation.Pressures)
                    {
                        double p = (pressure / 100000);
                        col += p.ToString("F4").PadLeft(12);
                    }
                }
                sb.AppendLine(col);
                sb.AppendLine("ORDER");
                sb.AppendLine();
                for (int i = 0; i < nBigger24Bs; i++)
                {
                    col = excitation.OrdersandResultants[i][0].ToString("F1").PadLeft(12);
                    for (int j = 1; j <= excitation.NumberOfPressures; j++)
                    {
                        double tmpValue = (excitation.OrdersandResultants[i][j] / 1000000);
                        string tmpString = tmpValue.ToString("F4").PadLeft(12);
                        col += tmpString;
                    }
                    sb.AppendLine(col);
                }

                sb.AppendLine();
                sb.AppendLine("PHASE ANGLES");
                sb.AppendLine(excitation.IsUseMip ? "MIP" : "MEP");
                col = string.Empty.PadLeft(12);
                if (excitation.Pressures != null)
                {
                    foreach (var pressure in excitation.Pressures)
                    {
                        double p = (pressure / 100000);
                        col += p.ToString("F4").PadLeft(12);
                    }
                }
                sb.AppendLine(col);
                sb.AppendLine("ORDER");
                sb.AppendLine();
                for (int i = 0; i < nBigger24Bs; i++)
                {
                    // Phase angles are printed as stored, without the 1000000 scaling used for the
                    // other three blocks.
                    col = excitation.OrdersandPhaseAngles[i][0].ToString("F1").PadLeft(12);
                    for (int j = 1; j <= excitation.NumberOfPressures; j++)
                    {
                        string tmpString = excitation.OrdersandPhaseAngles[i][j].ToString("F4").PadLeft(12);
                        col += tmpString;
                    }
                    sb.AppendLine(col);
                }

                return sb.ToString();
            }
        }
        /// <summary>
        /// Fills whichever table group is missing. If resultants and phase angles exist but sines
        /// and cosines do not, it builds both from them and returns. Otherwise a missing sines or
        /// cosines table becomes zero rows, and empty resultant and angle tables are derived from
        /// sines and cosines. The lists must be non-null, and each non-empty table needs
        /// NumberOfOrders rows of width NumberOfPressures + 1.
        /// </summary>
        public void CompleteExcitationData()
        {
            // OrdersandResultants is read without a null check, so it must already be a list.
            if (this.OrdersandResultants.Count > 0)
            {
                if(this.OrdersandSines == null ||this.OrdersandSines.Count == 0)
                {
                    if (this.OrdersandCosines == null || this.OrdersandCosines.Count == 0)
                    {
                        // Fresh lists replace null or empty ones, so the Add calls below have a
                        // target.
                        this.OrdersandSines = new System.Collections.Generic.List<double[]>();
                        this.OrdersandCosines = new System.Collections.Generic.List<double[]>();
                        for (int i = 0; i < NumberOfOrders; i++)
                        {
                            double[] resultants = OrdersandResultants[i];
                            double[] angles = OrdersandPhaseAngles[i];
                            double[] Sines = new double[NumberOfPressures + 1];
                            double[] Cosines = new double[NumberOfPressures + 1];
                            // Element 0 holds the order in every table, so it is copied unchanged.
                            Sines[0] = resultants[0];
                            Cosines[0] = resultants[0];
                            for (int j = 1; j <= NumberOfPressures; j++)
                            {
                                // The sine entry is R·cos(φ) and the cosine entry is R·sin(φ),
                                // with φ in degrees: R = 2 and φ = 30 give sine ≈ 1.732 and cosine
                                // = 1.0.
                                Sines[j] = resultants[j] * Math.Cos((angles[j] / 180.0) * Math.PI);
                                Cosines[j] = resultants[j] * Math.Sin(angles[j] / 180.0 * Math.PI);
                            }
                            OrdersandSines.Add(Sines);
                            OrdersandCosines.Add(Cosines);
                        }
                        // Returns early, so the resultant and angle tables that the values came
                        // from are left as they are.
                        return;
                    }
                }
            }

            // Only one of sines or cosines was given: the other gets rows of zeros that carry the
            // same order in element 0, so the later formulas read the absent part as 0.
            if (this.OrdersandSines.Count == 0)
            {
                for (int i = 0; i < NumberOfOrders; i++)
                {
                    double[] Sines = new double[NumberOfPressures + 1];
                    Sines[0] = OrdersandCosines[i][0];
                    OrdersandSines.Add(Sines);
                }
            }
            else if (this.OrdersandCosines.Count == 0)
            {
                // Mirror case: zero cosine rows, with orders copied from the sine rows.
                for (int i = 0; i < NumberOfOrders; i++)
                {
                    double[] Cosines = new double[NumberOfPressures + 1];
                    Cosines[0] = OrdersandSines[i][0];
                    this.OrdersandCosines.Add(Cosines);
                }
            }
            
            // Only runs when both resultant and angle tables are empty. It reverses the conversion
            // above: the resultant is the vector length, and the angle is acos(sine/R), negated
            // when the cosine is negative.
            if(this.OrdersandResultants.Count == 0 && this.OrdersandPhaseAngles.Count == 0)
            {
                OrdersandResultants = new System.Collections.Generic.List<double[]>();
                OrdersandPhaseAngles = new System.Collections.Generic.List<double[]>();
                for (int i = 0; i < NumberOfOrders; i++)
                {
                    double[] Sines = OrdersandSines[i];
                    double[] Cosines = OrdersandCosines[i];
                    double[] resultants = new double[NumberOfPressures + 1];
                    double[] angles = new double[NumberOfPressures + 1];
                    // Both new tables take the order from the sine row's element 0.
                    resultants[0] = Sines[0];
                    angles[0] = Sines[0];
                    for (int j = 1; j <= NumberOfPressures; j++)
                    {
                        // For sine ≈ 1.732 and cosine = 1.0 this gives R = 2, and acos(0.866)
                        // gives 30° because the cosine is not negative.
                        resultants[j] = Math.Sqrt(Math.Pow(Sines[j], 2) + Math.Pow(Cosines[j], 2));
                        if (Cosines[j] >= 0)
                        {
                            angles[j] = Math.Acos(Sines[j] / resultants[j]) * 180 / Math.PI;
                        }
                        else
                        {
                            angles[j] = (-Math.Acos(Sines[j] / resultants[j]) * 180 / Math.PI);
                        }
                        // acos never exceeds 180, so this only fires at exactly 180° (negative
                        // sine, zero cosine). For sine −3 and cosine 0 it stores R = −3 and angle
                        // 0 instead of R = 3 and angle 180.
                        if (angles[j] >= 180)
                        {
                            resultants[j] = - resultants[j];
                            angles[j] = angles[j] - 180;
                        }
                        // When sine and cosine are both 0, R is 0 and 0/0 gives NaN, so the angle
                        // is set to 0.
                        if(Double.IsInfinity(angles[j])||Double.IsNaN(angles[j]))
                        {
                           angles[j] = 0;
                        }
                    }
                    OrdersandResultants.Add(resultants);
                    OrdersandPhaseAngles.Add(angles);
                }
                return;
            }
        }
        /// <summary>
        /// Returns true, with errorMessage set to "", when the data is usable. Otherwise it returns
        /// false at the first failing check, with a message naming the problem. It checks pressures
        /// exist, resultant and angle row counts match, every row has NumberOfPressures + 1
        /// elements, and at least one table group is filled. It does not compare NumberOfOrders
        /// with the row counts or the sine count with the cosine count.
        /// </summary>
        public bool IsExcitationDataCorrect(ref string errorMessage)
        {
            // Prefix that every failure message starts with.
            string defaultErrorMessage = "The added file's content is incorrect.\r\n";

            // Rejects both a null and an empty pressure array.
            if (this.Pressures == null||Pressures.Length == 0)
            {
                errorMessage = defaultErrorMessage + "MIP amount is zero.";
                return false;
            }

            // Resultants and phase angles must come as matching rows, even when both are empty.
            if(OrdersandResultants.Count != OrdersandPhaseAngles.Count)
            {
                errorMessage = defaultErrorMessage + "Resultant table's row number is different with the phase angle table's row number.";
                return false;
            }

            //All the lines in resultants and phase angle table have equal number with MIP number
            if (OrdersandResultants.Count != 0)
            {
                // Reported row numbers are 1-based, so the third row reads as "row 3".
                for (int i = 0; i < OrdersandResultants.Count; i++)
                {
                    int row = i + 1;
                    if (OrdersandResultants[i].Length != NumberOfPressures + 1)
                    {
                        errorMessage = defaultErrorMessage + "The data number of row "+ row + " in resultant table is not in line with MIP number";
                        return false;
                    }
                    if (OrdersandPhaseAngles[i].Length != NumberOfPressures + 1)
                    {
                        errorMessage = defaultErrorMessage + "The data number of row "+ row + " in phase angle table is not in line with MIP number";
                        return false;
                    }
                }
            }
            //All the lines in Sines and cosines table have equal number with MIP number
            if (OrdersandSines.Count != 0)
            {
                // Sines and cosines are checked one table at a time, and an empty table passes.
                int row = 0;
                foreach (double[] orderarray in OrdersandSines)
                {
                    row++;
                    if (orderarray.Length != NumberOfPressures + 1)
                    {
                        errorMessage = defaultErrorMessage + "The data number of row "+row+" in sines table is not in line with MIP number";
                        return false;
                    }
                }
            }
            if (OrdersandCosines.Count != 0)
            {
                int row = 0;
                foreach (double[] orderarray in OrdersandCosines)
                {
                    row++;
                    if (orderarray.Length != NumberOfPressures + 1)
                    {
                        errorMessage = defaultErrorMessage + "The data number of row "+row+" in cosines table is not in line with MIP number";
                        return false;
                    }
                }
            }

            //At least one group of sines/cosines or resultants/phase angle are completed
            if( OrdersandResultants.Count ==0 || OrdersandPhaseAngles.Count == 0)
            {
                // The row counts already match, so reaching here means resultants and angles are
                // both empty; the data then fails only if sines and cosines are empty too.
                if (OrdersandSines.Count == 0 && OrdersandCosines.Count == 0)
                {
                    // Each empty table adds its own line to the message, so the user sees every
                    // missing table at once.
                    var fixedResultantsEmptyErrorMes = OrdersandResultants.Count == 0 ? "\r\nResultants table" : "";
                    var fixedPhaseAnglesEmptyErrorMes = OrdersandPhaseAngles.Count == 0 ? "\r\nPhase angle table" : "";
                    var fixedSinesEmptyErrorMes = OrdersandSines.Count == 0 ? "\r\nSines table " : "";
                    var fixedCosinesEmptyErrorMes = OrdersandCosines.Count == 0 ? "\r\nCosines table " : "";
                    errorMessage = defaultErrorMessage + "The Following tables are empty or failed to be parsed:"
                        + fixedResultantsEmptyErrorMes + fixedPhaseAnglesEmptyErrorMes
                        + fixedSinesEmptyErrorMes + fixedCosinesEmptyErrorMes;
                    return false;
                }
            }

            // Cleared on success, so the caller does not see text left from an earlier failed
            // check.
            errorMessage = "";
            return true;
        }
        /// <summary>
        /// Selects the MIP or MEP label in the preview; each shown parser sets it to true.
        /// </summary>
        public bool IsUseMip { get; set; }
        /// <summary>
        /// Row count the completion and preview loops iterate over; the parsers set it from the
        /// number of rows they read.
        /// </summary>
        public int NumberOfOrders { get; set; }
        /// <summary>
        /// Number of pressure columns; rows are expected to hold this many values plus the order in
        /// element 0.
        /// </summary>
        public int NumberOfPressures { get; set; }
        public System.Collections.Generic.List<double[]> OrdersandCosines { get; set; }

        public System.Collections.Generic.List<double[]> OrdersandPhaseAngles { get; set; }

        public System.Collections.Generic.List<double[]> OrdersandResultants { get; set; }

        public System.Collections.Generic.List<double[]> OrdersandSines { get; set; }
        public bool IsNormalFiring { get; set; }
        /// <summary>
        /// One entry per pressure column; the text parsers store bar × 100000.
        /// </summary>
        public double[] Pressures { get; set; }
        /// <summary>
        /// Set by the Copenhagen parser to "T" or "Tm" followed by the pressure number read from
        /// the file.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// True for the excitation of an engine that runs on two fuels; not part of the stored
        /// excitation format.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool IsDualFuel { get; set; }
    }

    /// <summary>
    /// Parses the MAN B&amp;W 4-stroke layout. A flag given to the constructor picks which part of
    /// the file is read: the part before the "CASE COMPRESSION" marker, or the part from it onward.
    /// </summary>
    public class MANBw4StrokeExcitaitionFile : ExcitationFile
    {
        /// <summary>
        /// The flag is also copied to IsNormalFiring on every parse.
        /// </summary>
        public MANBw4StrokeExcitaitionFile(bool normalFiringPartInMan4StrokeFile)
        {
            this.FormatName = "MAN B&W 4-stroke";
            this.NormalFiringPartInMAN4StrokeFile = normalFiringPartInMan4StrokeFile;
        }

        public bool NormalFiringPartInMAN4StrokeFile { get; set; }
        /// <summary>
        /// This function checks multiple key words in the excitation file to decide
        /// if it is in the desired format
        /// </summary>
        public override bool IsFile(System.IO.FileInfo fi)
        {
            // Key 1 marks the format; key 2 marks a variant that this class must reject.
            bool containsKey1 = false;
            bool containsKey2 = false;

            if (!fi.Exists)
            {
                return false;
            }

            using (System.IO.StreamReader sr = fi.OpenText())
            {
                while (sr.Peek() >= 0)
                {
                    string s = sr.ReadLine();
                    if (s != null)
                    {
                        // Spaces are removed before matching, so "EXCITING FACTORS" and
                        // "EXCITINGFACTORS" both match.
                        s = s.Replace(" ", string.Empty);
                        s = s.ToUpper();
                        if (!containsKey1)
                        {
                            containsKey1 = s.IndexOf("EXCITINGFACTORS", StringComparison.Ordinal) >= 0;
                        }

                        if (!containsKey2)
                        {
                            // Matched case-insensitively on the upper-cased line, so any case of
                            // "real imag" with or without spaces counts.
                            containsKey2 = s.IndexOf("realimag", StringComparison.OrdinalIgnoreCase) >= 0;
                        }
                    }
                }
                sr.Close();
            }

            // The file is accepted only with the first key present and the second absent.
            return containsKey1 & (!containsKey2);
        }

        /// <summary>
        /// Reads one pressure row (the "PMI BAR" line) and rows of sine and cosine components, then
        /// sets NumberOfOrders from the sine row count. It returns false only when the pressure
        /// line has no leading numbers. A file without that line returns true with Pressures null.
        /// Conversion errors in component rows throw to the caller.
        /// </summary>
        public override bool ParseFile(System.IO.FileInfo fi, Excitation excitationData)
        {
            excitationData.Pressures = null;
            excitationData.OrdersandResultants = new System.Collections.Generic.List<double[]>();
            excitationData.OrdersandPhaseAngles = new System.Collections.Generic.List<double[]>();
            excitationData.OrdersandSines = new System.Collections.Generic.List<double[]>();
            excitationData.OrdersandCosines = new System.Collections.Generic.List<double[]>();
            excitationData.IsUseMip = true;
            // Which part of the file is read decides the firing mode stored on the result.
            excitationData.IsNormalFiring = NormalFiringPartInMAN4StrokeFile;

            bool result;
            try
            {
                char[] splitchars = " ".ToCharArray();
                using (System.IO.StreamReader sr = fi.OpenText())
                {
                    string s;
                    bool endReached = false;
                    double[] mip;
                    // Reads only the part of the file before the "CASE COMPRESSION" marker.
                    if (NormalFiringPartInMAN4StrokeFile)
                    {
                        int numberOfPressure = 0;
                        // The end flag is tested after the next line has been read, so after the
                        // marker one more line is read and the loop then stops without using it.
                        while ((s = sr.ReadLine()) != null && !endReached)
                        {
                            var s1 = s.Replace(" ", string.Empty);
                            s1 = s1.ToUpper();
                            // The marker is matched on the space-stripped, upper-cased copy s1;
                            // the original s keeps its spaces for splitting the values.
                            if (s1.IndexOf("CASECOMPRESSION", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                endReached = true;
                            }


                            // The pressure row is recognised by "PMIBAR" in the stripped copy and
                            // ignored once the marker has been seen.
                            if (s1.IndexOf("PMIBAR", StringComparison.OrdinalIgnoreCase) >= 0 && (!endReached))
                            {
                                s = CylinderPressure.FormatLine(s);
                                var srow = s.Split(splitchars);
                                // Counts leading tokens that parse as numbers and stops at the
                                // first one that does not, so trailing text after the values is
                                // left out.
                                foreach (var str in srow)
                                {
                                    double tempValue;
                                    if (!Double.TryParse(str, out tempValue))
                                    {
                                        break;
                                    }
                                    numberOfPressure++;
                                }
                                if (numberOfPressure > 0)
                                {
                                    mip = new double[numberOfPressure];
                                }
                                else
                                {
                                    // No numeric pressure means the file cannot be used, so
                                    // parsing stops with false.
                                    return false;
                                }

                                for (int i = 0; i <= numberOfPressure - 1; i++)
                                {
                                    mip[i] = Convert.ToDouble(srow[i]);
                                    // Stored as bar × 100000: 18.5 becomes 1850000.
                                    mip[i] = mip[i] * 100000;
                                }

                                excitationData.NumberOfPressures = mip.Length;
                                excitationData.Pressures = mip;
                            }

                            // Rows holding "COS-COMP" or "SIN-COMP" are component rows; which of
                            // the two decides the target table below.
                            if ((s1.IndexOf("COS-COMP", StringComparison.OrdinalIgnoreCase) >= 0)
                                || (s1.IndexOf("SIN-COMP", StringComparison.OrdinalIgnoreCase) >= 0))
                            {
                                if (!endReached)
                                {
                                    // Its width comes from the pressure count found so far, so a
                                    // component row before the pressure line holds only the order.
                                    double[] orderarray = new double[numberOfPressure + 1];
                                    s = s.Trim();
                                    s = CylinderPressure.FormatLine(s);
                                    var srow = s.Split(splitchars);
                                    for (int i = 0; i <= numberOfPressure; i++)
                                    {
                                        orderarray[i] = Convert.ToDouble(srow[i]);
                                        if (i == 0)
                                        {
                                            // Halves the first number, dropping any odd remainder:
                                            // "6" and "7" both give order 3.
                                            orderarray[0] = (orderarray[0] - (orderarray[0] % 2)) / 2;
                                        }

                                        if (i > 0)
                                        {
                                            // Component values are stored × 1000000: 0.25 becomes
                                            // 250000.
                                            orderarray[i] = orderarray[i] * 1000000;
                                        }
                                    }

                                    // A row whose first token is exactly "1" is dropped.
                                    // "COS-COMP" rows go to cosines and all other component rows
                                    // to sines.
                                    if (s1.IndexOf("COS-COMP", StringComparison.OrdinalIgnoreCase) >= 0 && (srow[0] != "1"))
                                    {
                                        excitationData.OrdersandCosines.Add(orderarray);
                                    }
                                    else if (srow[0] != "1")
                                    {
                                        excitationData.OrdersandSines.Add(orderarray);
                                    }
                                }
                            }
                        }

                    }
                    else
                    {
                        // Reads only from the "CASE COMPRESSION" marker to the end of the file,
                        // with the same row handling as above.
                        int numberOfPressure = 0;
                        bool exciformReached = false;
                        while ((s = sr.ReadLine()) != null)
                        {
                            var s1 = s.Replace(" ", string.Empty);
                            s1 = s1.ToUpper();
                            if (s1.IndexOf("CASECOMPRESSION", StringComparison.OrdinalIgnoreCase) >= 0)
                            {
                                // Once set, the flag stays true, so every later line is eligible.
                                exciformReached = true;
                            }


                            if ((s1.IndexOf("PMIBAR", StringComparison.OrdinalIgnoreCase) >= 0) & exciformReached)
                            {
                                s = CylinderPressure.FormatLine(s);
                                var srow = s.Split(splitchars);
                                foreach (var str in srow)
                                {
                                    double tempValue;
                                    if (!Double.TryParse(str, out tempValue))
                                    {
                                        break;
                                    }
                                    numberOfPressure++;
                                }
                                if (numberOfPressure > 0)
                                {
                                    mip = new double[numberOfPressure];
                                }
                                else
                                {
                                    return false;
                                }

                                for (int i = 0; i <= numberOfPressure - 1; i++)
                                {
                                    mip[i] = Convert.ToDouble(srow[i]);
                                    mip[i] = mip[i] * 100000;
                                }

                                excitationData.NumberOfPressures = mip.Length;
                                excitationData.Pressures = mip;
                            }

                            if (((s1.IndexOf("COS-COMP", StringComparison.OrdinalIgnoreCase) >= 0)
                                 || (s1.IndexOf("SIN-COMP", StringComparison.OrdinalIgnoreCase) >= 0)) & exciformReached)
                            {
                                double[] orderarray = new double[numberOfPressure + 1];
                                s = s.Trim();
                                s = CylinderPressure.FormatLine(s);
                                var srow = s.Split(splitchars);
                                for (int i = 0; i <= numberOfPressure; i++)
                                {
                                    orderarray[i] = Convert.ToDouble(srow[i]);
                                    if (i == 0)
                                    {
                                        orderarray[0] = (orderarray[0] - (orderarray[0] % 2)) / 2;
                                    }

                                    if (i > 0)
                                    {
                                        orderarray[i] = orderarray[i] * 1000000;
                                    }
                                }

                                if (s1.IndexOf("COS-COMP", StringComparison.OrdinalIgnoreCase) >= 0 && (srow[0] != "1"))
                                {
                                    excitationData.OrdersandCosines.Add(orderarray);
                                }
                                else if (srow[0] != "1")
                                {
                                    excitationData.OrdersandSines.Add(orderarray);
                                }
                            }
                        }
                    }

                    sr.Close();
                   
                }

                // The order count comes from the sine rows only.
                excitationData.NumberOfOrders = excitationData.OrdersandSines.Count;
                result = true;
            }
            catch (Exception)
            {
                // Rethrows unchanged, so conversion and I/O errors reach the caller.
                throw;
            }

            return result;
        }
    }

    /// <summary>
    /// Parses the MAN B&amp;W Copenhagen layout, which can hold resultant and phase-angle tables,
    /// sine tables and cosine tables, each under its own heading.
    /// </summary>
    public class MANBWExcitationFile : ExcitationFile
    {
        public MANBWExcitationFile()
        {
            this.FormatName = "MAN B&W Copenhagen";
        }

        /// <summary>
        /// Needs "B&amp;W" or "MAN", plus "COPENHAGEN" and "SINECOMPONENTS", each matched anywhere
        /// on a space-stripped line.
        /// </summary>
        public override bool IsFile(System.IO.FileInfo fi)
        {
            bool containsKey1 = false;
            bool containsKey2 = false;
            bool containsKey3 = false;
            bool containsKey4 = false;

            if (!fi.Exists)
            {
                return false;
            }

            using (System.IO.StreamReader sr = fi.OpenText())
            {
                while (sr.Peek() >= 0)
                {
                    string s = sr.ReadLine();
                    if (s != null)
                    {
                        s = s.Replace(" ", string.Empty);
                        s = s.ToUpper();
                        if (!containsKey1)
                        {
                            containsKey1 = s.IndexOf("B&W", StringComparison.OrdinalIgnoreCase) >= 0;
                        }

                        if (!containsKey2)
                        {
                            containsKey2 = s.IndexOf("COPENHAGEN", StringComparison.OrdinalIgnoreCase) >= 0;
                        }

                        if (!containsKey3)
                        {
                            // "COSINECOMPONENTS" contains "SINECOMPONENTS", so a cosine heading
                            // alone also sets this key.
                            containsKey3 = s.IndexOf("SINECOMPONENTS", StringComparison.OrdinalIgnoreCase) >= 0;
                        }

                        if (!containsKey4)
                        {
                            containsKey4 = s.IndexOf("MAN", StringComparison.OrdinalIgnoreCase) >= 0;
                        }
                    }
                }
                sr.Close();
            }

            return (containsKey1 | containsKey4) & containsKey2 & containsKey3;
        }

        /// <summary>
        /// Scans headings line by line. Each table section re-reads the pressure row two lines
        /// below its heading, then reads data rows up to the first blank line. Misfiring and
        /// pressure-number lines set the firing mode and serial number. Any exception is caught,
        /// and the method returns false.
        /// </summary>
        public override bool ParseFile(System.IO.FileInfo fi, Excitation excitationData)
        {
            bool result = false;

            excitationData.Pressures = null;
            excitationData.OrdersandResultants = new System.Collections.Generic.List<double[]>();
            excitationData.OrdersandPhaseAngles = new System.Collections.Generic.List<double[]>();
            excitationData.OrdersandSines = new System.Collections.Generic.List<double[]>();
            excitationData.OrdersandCosines = new System.Collections.Generic.List<double[]>();
            excitationData.IsUseMip = true;

            // these 2 values will be overwritten if the conditions are met
            excitationData.IsNormalFiring = true;
            excitationData.SerialNumber = string.Empty;

            try
            {
                int serialNumber = 0;
                char[] splitchars = " ".ToCharArray();
                using (System.IO.StreamReader sr = fi.OpenText())
                {
                    string s;
                    bool endReached = false;
                    double[] mip;
                    // Runs until ReadLine returns null; lines consumed inside the section blocks
                    // are never seen by the checks at the top of this loop.
                    while ((s = sr.ReadLine()) != null & !endReached)
                    {
                        // Only this copy is stripped of spaces, so headings and keywords must be
                        // matched without spaces.
                        s = s.Replace(" ", string.Empty);

                        //Determine if engines firing normally
                        if (s.IndexOf("MISFIRING", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            // Any line that mentions misfiring switches the whole file to
                            // misfiring.
                            excitationData.IsNormalFiring = false;
                        }
                        // "PRESSURENO." is 11 characters long, so adding 10 below moves the index
                        // to its dot.
                        int tempIndex = s.ToUpper().IndexOf("PRESSURENO.", StringComparison.OrdinalIgnoreCase);
                        if (tempIndex >= 0)
                        {
                            // For "PRESSURENO.12X" the dot is at 10; '1' and '2' are digits and
                            // 'X' stops the scan with len 3, so Substring(11, 2) gives "12".
                            tempIndex += 10;
                            int len = 1;
                            for (; len <= s.Length - tempIndex - 1; len++)
                            {
                                // 48 to 57 are the character codes of '0' to '9'.
                                if (s[tempIndex + len] < 48 || s[tempIndex + len] > 57)
                                {
                                    break;
                                }
                            }

                            // With no digits after the dot the substring is empty, and the parse
                            // exception is swallowed, leaving serialNumber unchanged.
                            try
                            {
                                serialNumber = int.Parse(s.Substring(tempIndex + 1, len - 1));
                            }
                            catch
                            {
                            }
                        }


                        // Resultants section: the pressure row is the second line after the
                        // heading, and the resultant rows start three lines after that.
                        if (s.ToUpper().IndexOf("RESULTANTS", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            //Mean indicated pressures
                            s = sr.ReadLine();
                            // Every token on this line becomes a pressure, × 100000.
                            s = sr.ReadLine();
                            s = CylinderPressure.FormatLine(s);
                            var splitarray = s.Split(splitchars);
                            mip = new double[splitarray.Length];
                            for (int i = 0; i <= mip.Length - 1; i++)
                            {
                                mip[i] = Convert.ToDouble(splitarray[i]);
                                mip[i] = mip[i] * 100000;
                            }

                            excitationData.NumberOfPressures = mip.Length;
                            excitationData.Pressures = mip;

                            //Easy way to skip over empty lines
                            s = sr.ReadLine();
                            s = sr.ReadLine();
                            // This third read is kept as the first resultant row, so two lines
                            // between the pressure row and the table are skipped.
                            s = sr.ReadLine();

                            //Read the resultants
                            while (!string.IsNullOrWhiteSpace(s))
                            {
                                s = CylinderPressure.FormatLine(s);
                                var splitrow = s.Split(splitchars);
                                double[] rows = new double[splitrow.Length];
                                for (int i = 0; i <= splitrow.Length - 1; i++)
                                {
                                    rows[i] = Convert.ToDouble(splitrow[i]);
                                    if (i > 0)
                                    {
                                        // Element 0 stays the order, and values are × 1000000: 0.4
                                        // becomes 400000.
                                        rows[i] = rows[i] * 1000000;
                                    }
                                }

                                excitationData.OrdersandResultants.Add(rows);
                                // At end of file an empty string stands in for the next line and
                                // ends the loop.
                                s = sr.Peek() >= 0 ? sr.ReadLine().Trim() : string.Empty;
                            }

                            //Easy way to skip over empty lines
                            s = sr.ReadLine();
                            s = sr.ReadLine();
                            s = sr.ReadLine();
                            s = sr.ReadLine();
                            s = sr.ReadLine();
                            // The blank line that ended the resultant loop plus five lines are
                            // skipped, and this sixth read is the first phase-angle row.
                            s = sr.ReadLine();


                            //Read the phase angles
                            while (!string.IsNullOrWhiteSpace(s))
                            {
                                s = CylinderPressure.FormatLine(s);
                                var splitrow = s.Split(splitchars);
                                double[] rows = new double[splitrow.Length];
                                for (int i = 0; i <= splitrow.Length - 1; i++)
                                {
                                    // Phase angles are stored as read, without scaling.
                                    rows[i] = Convert.ToDouble(splitrow[i]);
                                }

                                excitationData.OrdersandPhaseAngles.Add(rows);
                                s = sr.Peek() >= 0 ? sr.ReadLine().Trim() : string.Empty;
                            }

                            // The order count follows the resultant rows.
                            excitationData.NumberOfOrders = excitationData.OrdersandResultants.Count;
                        }

                        // Sine section, matched without the cosine heading because that heading
                        // contains the sine one. The blank-line guard skips the line left over
                        // from a previous section.
                        if (!string.IsNullOrWhiteSpace(s) && s.ToUpper().IndexOf("SINECOMPONENTS", StringComparison.OrdinalIgnoreCase) >= 0
                            && s.ToUpper().IndexOf("COSINECOMPONENTS", StringComparison.OrdinalIgnoreCase) < 0)
                        {
                            //Mean indicated pressures
                            s = sr.ReadLine();
                            s = sr.ReadLine();
                            s = CylinderPressure.FormatLine(s);
                            var splitarray = s.Split(splitchars);
                            mip = new double[splitarray.Length];
                            for (int i = 0; i <= mip.Length - 1; i++)
                            {
                                mip[i] = Convert.ToDouble(splitarray[i]);
                                mip[i] = mip[i] * 100000;
                            }

                            excitationData.NumberOfPressures = mip.Length;
                            excitationData.Pressures = mip;

                            //Easy way to skip over empty lines
                            s = sr.ReadLine();
                            s = sr.ReadLine();
                            s = sr.ReadLine();

                            //Read the sines
                            while (!string.IsNullOrWhiteSpace(s))
                            {
                                s = s.Trim();
                                s = CylinderPressure.FormatLine(s);
                                var splitrow = s.Split(splitchars);
                                double[] rows = new double[splitrow.Length];
                                for (int i = 0; i <= splitrow.Length - 1; i++)
                                {
                                    rows[i] = Convert.ToDouble(splitrow[i]);
                                    if (i > 0)
                                    {
                                        rows[i] = rows[i] * 1000000;
                                    }
                                }

                                excitationData.OrdersandSines.Add(rows);
                                s = sr.Peek() >= 0 ? sr.ReadLine().Trim() : string.Empty;
                            }

                            // Each section overwrites NumberOfOrders, so the last section read
                            // decides it.
                            excitationData.NumberOfOrders = excitationData.OrdersandSines.Count;
                        }

                        // Cosine section, read the same way as the sine section.
                        if (!string.IsNullOrWhiteSpace(s) && s.ToUpper().IndexOf("COSINECOMPONENTS", StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                            //Mean indicated pressures
                            s = sr.ReadLine();
                            s = sr.ReadLine();
                            s = CylinderPressure.FormatLine(s);
                            var splitarray = s.Split(splitchars);
                            mip = new double[splitarray.Length];
                            for (int i = 0; i <= mip.Length - 1; i++)
                            {
                                mip[i] = Convert.ToDouble(splitarray[i]);
                                mip[i] = mip[i] * 100000;
                            }

                            excitationData.NumberOfPressures = mip.Length;
                            excitationData.Pressures = mip;

                            //Easy way to skip over empty lines
                            s = sr.ReadLine();
                            s = sr.ReadLine();
                            s = sr.ReadLine();

                            //Read the cosines
                            while (!string.IsNullOrWhiteSpace(s))
                            {
                                s = s.Trim();
                                s = CylinderPressure.FormatLine(s);
                                var splitrow = s.Split(splitchars);
                                double[] rows = new double[splitrow.Length];
                                for (int i = 0; i <= splitrow.Length - 1; i++)
                                {
                                    rows[i] = Convert.ToDouble(splitrow[i]);
                                    if (i > 0)
                                    {
                                        rows[i] = rows[i] * 1000000;
                                    }
                                }

                                excitationData.OrdersandCosines.Add(rows);
                                s = sr.Peek() >= 0 ? sr.ReadLine().Trim() : string.Empty;
                            }

                            // As with sines, this count replaces any value set by an earlier
                            // section.
                            excitationData.NumberOfOrders = excitationData.OrdersandCosines.Count;
                        }
                    }

                    sr.Close();
                }

                // Misfiring files get "Tm" and others "T" before the number: misfiring with
                // "PRESSURE NO. 3" gives "Tm3", and no number found gives "T0" or "Tm0".
                string fileNameLower = excitationData.IsNormalFiring ? @"T" + serialNumber : @"Tm" + serialNumber;
                excitationData.SerialNumber = fileNameLower;

                result = true;
            }
            catch
            {
            }

            // False means an exception was caught; the Excitation may then hold the rows read
            // before the failure.
            return result;
        }
    }

    /// <summary>
    /// Reads digitized cylinder-pressure curves and computes sine and cosine components for each
    /// pressure with a native routine.
    /// </summary>
    public class MeasuredExcitationFile : ExcitationFile
    {
        /// <summary>
        /// Every argument is passed by reference. Passing element 0 of an array by reference gives
        /// the routine the array's start, so it can read and write the following elements.
        /// </summary>
        [DllImport("galdalor.nauticus.nmcp.torsvib.fortransolver.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void CYLINDERPRESSURETOHARMONIC(ref int n, ref int m, ref double p, ref double phi, ref double lambda, ref double SineComponent, ref double CosineComponent);

        public MeasuredExcitationFile()
        {
            this.FormatName = "Digitized cylinder pressure format";
        }

        /// <summary>
        /// All three keywords must appear somewhere in the file.
        /// </summary>
        public override bool IsFile(System.IO.FileInfo fi)
        {
            bool containsKey1 = false;
            bool containsKey2 = false;
            bool containsKey3 = false;

            if (!fi.Exists)
            {
                return false;
            }

            using (System.IO.StreamReader sr = fi.OpenText())
            {
                while (sr.Peek() >= 0)
                {
                    string s = sr.ReadLine();
                    if (s != null)
                    {
                        s = s.Replace(" ", string.Empty);
                        s = s.ToUpper();
                        if (!containsKey1)
                        {
                            containsKey1 = s.IndexOf("STROKES", StringComparison.OrdinalIgnoreCase) >= 0;
                        }

                        if (!containsKey2)
                        {
                            containsKey2 = s.IndexOf("CONNECTINGRODRATIO", StringComparison.OrdinalIgnoreCase) >= 0;
                        }

                        if (!containsKey3)
                        {
                            containsKey3 = s.IndexOf("CYLINDERPRESSURE", StringComparison.OrdinalIgnoreCase) >= 0;
                        }
                    }
                }
                sr.Close();
            }

            // Unlike the other formats, no keyword here excludes a file.
            return containsKey1 & containsKey2 & containsKey3;
        }

        /// <summary>
        /// Imports the pressure curves, sets 20 orders for 2-stroke and 24 otherwise, fills the
        /// order column, then fills one value column per pressure from the native routine. Import
        /// failure or missing arrays throw with the import's error text, and success returns true.
        /// </summary>
        public override bool ParseFile(System.IO.FileInfo fi, Excitation excitationData)
        {
            excitationData.Pressures = null;
            excitationData.OrdersandResultants = new System.Collections.Generic.List<double[]>();
            excitationData.OrdersandPhaseAngles = new System.Collections.Generic.List<double[]>();
            excitationData.OrdersandSines = new System.Collections.Generic.List<double[]>();
            excitationData.OrdersandCosines = new System.Collections.Generic.List<double[]>();
            excitationData.IsUseMip = true;
            excitationData.IsNormalFiring = true;

            try
            {
                string filepath;
                string fileName;
                int strokes;
                int numberOfPressure;
                double lambda;
                double[] theta;
                double[] pressure;
                List<double[]> cylinderPressures;
                string errorstring;
                bool isNormalFiring;

                // The import supplies the crank angles, the pressures, one curve per pressure, the
                // connecting-rod ratio, the stroke count and the firing mode.
                if (Common.Core.CylinderPressure.Import(fi, out filepath, out fileName, out strokes, 
                    out numberOfPressure, out lambda, out theta, out pressure, out cylinderPressures, out errorstring,
                    out isNormalFiring))
                {
                    excitationData.Pressures = pressure;
                    excitationData.NumberOfPressures = numberOfPressure;

                    excitationData.IsNormalFiring = isNormalFiring;

                    // Any stroke count other than 2 also gets 24 orders.
                    excitationData.NumberOfOrders = strokes == 2 ? 20 : 24;
                    if (theta == null || pressure == null || cylinderPressures == null)
                    {
                        throw new Exception("Cylinder pressure file format errors: \n" + errorstring);
                    }
                    else
                    {
                        int n = theta.Length;
                        // The output arrays hold one element more than the number of orders.
                        int m = excitationData.NumberOfOrders + 1;
                        for (int i = 0; i < theta.Length; i++)
                        {
                            // Converts the angles to radians in place before they go to the native
                            // routine.
                            theta[i] = Math.PI * theta[i] / 180; // turn into radians
                        }

                        // Pre-allocates every row at full width, so the native results can be
                        // written by index below.
                        for (int i = 0; i < excitationData.NumberOfOrders; i++)
                        {
                            excitationData.OrdersandSines.Add(new double[numberOfPressure + 1]);
                            excitationData.OrdersandCosines.Add(new double[numberOfPressure + 1]);
                            if (strokes == 2)
                            {
                                excitationData.OrdersandSines[i][0] = Convert.ToDouble(i) + 1;
                                excitationData.OrdersandCosines[i][0] = Convert.ToDouble(i) + 1;
                            }

                            if (strokes == 4)
                            {
                                // 4-stroke orders are half orders: rows 0 to 23 get 0.5, 1.0, …
                                // 12.0. Other stroke counts leave the order at 0.
                                excitationData.OrdersandSines[i][0] = (Convert.ToDouble(i) + 1) / 2;
                                excitationData.OrdersandCosines[i][0] = (Convert.ToDouble(i) + 1) / 2;
                            }
                        }

                        // One native call per pressure; the results fill column i + 1 across all
                        // order rows.
                        for (int i = 0; i < numberOfPressure; i++)
                        {
                            double[] Sine = new double[m];
                            double[] Cosine = new double[m];
                            // Each curve and the angle array must hold n values, and Sine and
                            // Cosine hold m, because the routine reads and writes through these
                            // first-element references.
                            CYLINDERPRESSURETOHARMONIC(ref n, ref m, ref cylinderPressures[i][0], ref theta[0], ref lambda, ref Sine[0], ref Cosine[0]);

                            // Copies the first m − 1 outputs, one per order row; the last output
                            // element is not stored.
                            for (int j = 0; j < Sine.Length - 1; j++)
                            {
                                excitationData.OrdersandSines[j][i + 1] = Sine[j];
                                excitationData.OrdersandCosines[j][i + 1] = Cosine[j];
                            }
                        }
                    }
                }
                else
                {
                    // A failed import is turned into an exception carrying the import's error
                    // text.
                    throw new Exception("Cylinder pressure file format errors: \n" + errorstring);
                }
            }
            catch (Exception)
            {
                throw;
            }
            // Only reached without an exception, so a returned value is always true.
            return true;
        }
    }
}
