/*
 * Writes flange and vibration results as small XML files, built line by line from text, one file
 * per result set, each opening with the same declaration and comment header. The whirling/axial
 * method reads the results held in _whirlingAxialSolver. It writes the axial files only when the
 * axial flag is set and the whirling files only when the whirling flag is set. For the Campbell
 * chart it first has PrepareResultsForCampbellDiagram fill paired x and y lists, then writes them
 * as numbered curves. Solver frequencies become revolutions per minute by multiplying by 30/π, and
 * numbers are formatted with the invariant culture so the decimal separator is a dot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Brix.Units;

using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Xml.XPath;
using MathNet.Numerics.LinearAlgebra;
using MathNet.Numerics.LinearAlgebra.Complex;
using MathNet.Numerics.LinearAlgebra.Double;
using GALDALOR.NMCP.ShaftAlignment.Solver;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    public partial class MelvenixSolverWrapper
    {

        #region Private methods
        /// <summary>
        /// Writes the flange diagram file: a closed outline of the flange's
        /// bending-moment/shear-force points, followed by repeated copies of the optimized point.
        /// The file at fileName is overwritten because append is false. The two optimized values
        /// are written as given, while the flange values are converted to newton metres and newtons
        /// first.
        /// </summary>
        private void OutputAlignmentBasicFlangeDiagram(Flange thrustFlange, double optimizedShearForce, double optimizedBendingMoment, string fileName)
        {
            // Write output to file
            using (var writeFile = new StreamWriter(fileName, false))
            {
                // Every result file in this class opens with this same four-line header before its
                // root element.
                writeFile.WriteLine("<?xml version=\"1.0\" ?>");
                writeFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                writeFile.WriteLine("<!-- Thrust flange diagram -->");
                writeFile.WriteLine("<!-- All numbers are in SI-units -->");
                writeFile.WriteLine("<FlangeDiagram>");
                writeFile.WriteLine("<Values>");
                // NumberOfPoints is compared as a string, so only the exact texts "4" and "5"
                // produce points; any other value leaves the Values element empty.
                if (thrustFlange.NumberOfPoints == "4")
                {
                    // X is the bending moment converted to newton metres and Y is the shear force
                    // converted to newtons, so the file is in SI units whatever units the flange
                    // holds.
                    writeFile.WriteLine("<Point X=\"" + thrustFlange.BendingMoment1.ConvertTo(MomentOfForce.NewtonMeter).ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + thrustFlange.ShearForce1.ConvertTo(Force.Newton).ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + thrustFlange.BendingMoment2.ConvertTo(MomentOfForce.NewtonMeter).ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + thrustFlange.ShearForce2.ConvertTo(Force.Newton).ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + thrustFlange.BendingMoment3.ConvertTo(MomentOfForce.NewtonMeter).ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + thrustFlange.ShearForce3.ConvertTo(Force.Newton).ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + thrustFlange.BendingMoment4.ConvertTo(MomentOfForce.NewtonMeter).ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + thrustFlange.ShearForce4.ConvertTo(Force.Newton).ToString(CultureInfo.InvariantCulture) + "\" />");
                    // Point 1 is written again so the outline returns to its start, which gives
                    // five lines for four corners.
                    writeFile.WriteLine("<Point X=\"" + thrustFlange.BendingMoment1.ConvertTo(MomentOfForce.NewtonMeter).ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + thrustFlange.ShearForce1.ConvertTo(Force.Newton).ToString(CultureInfo.InvariantCulture) + "\" />");

                    // The optimized point is repeated five times, the same count as the outline
                    // lines above, so both series have equal length.
                    writeFile.WriteLine("<Point X=\"" + optimizedBendingMoment.ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + optimizedShearForce.ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + optimizedBendingMoment.ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + optimizedShearForce.ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + optimizedBendingMoment.ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + optimizedShearForce.ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + optimizedBendingMoment.ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + optimizedShearForce.ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + optimizedBendingMoment.ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + optimizedShearForce.ToString(CultureInfo.InvariantCulture) + "\" />");
                }
                else if (thrustFlange.NumberOfPoints == "5")
                {
                    // Same outline as the four-point case, extended with a fifth corner.
                    writeFile.WriteLine("<Point X=\"" + thrustFlange.BendingMoment1.ConvertTo(MomentOfForce.NewtonMeter).ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + thrustFlange.ShearForce1.ConvertTo(Force.Newton).ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + thrustFlange.BendingMoment2.ConvertTo(MomentOfForce.NewtonMeter).ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + thrustFlange.ShearForce2.ConvertTo(Force.Newton).ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + thrustFlange.BendingMoment3.ConvertTo(MomentOfForce.NewtonMeter).ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + thrustFlange.ShearForce3.ConvertTo(Force.Newton).ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + thrustFlange.BendingMoment4.ConvertTo(MomentOfForce.NewtonMeter).ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + thrustFlange.ShearForce4.ConvertTo(Force.Newton).ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + thrustFlange.BendingMoment5.ConvertTo(MomentOfForce.NewtonMeter).ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + thrustFlange.ShearForce5.ConvertTo(Force.Newton).ToString(CultureInfo.InvariantCulture) + "\" />");
                    // Repeating point 1 closes the five-corner outline, which gives six lines.
                    writeFile.WriteLine("<Point X=\"" + thrustFlange.BendingMoment1.ConvertTo(MomentOfForce.NewtonMeter).ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + thrustFlange.ShearForce1.ConvertTo(Force.Newton).ToString(CultureInfo.InvariantCulture) + "\" />");

                    // Six copies of the optimized point match the six outline lines of this
                    // branch.
                    writeFile.WriteLine("<Point X=\"" + optimizedBendingMoment.ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + optimizedShearForce.ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + optimizedBendingMoment.ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + optimizedShearForce.ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + optimizedBendingMoment.ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + optimizedShearForce.ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + optimizedBendingMoment.ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + optimizedShearForce.ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + optimizedBendingMoment.ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + optimizedShearForce.ToString(CultureInfo.InvariantCulture) + "\" />");
                    writeFile.WriteLine("<Point X=\"" + optimizedBendingMoment.ToString(CultureInfo.InvariantCulture) + "\" " + "Y=\"" + optimizedShearForce.ToString(CultureInfo.InvariantCulture) + "\" />");
                }

                // Both branches fall through to here, so the file always closes its elements, even
                // when no points were written.
                writeFile.WriteLine("</Values>");
                writeFile.WriteLine("</FlangeDiagram>");
            } // using
        }

        /// <summary>
        /// Writes the axial and whirling result files into resultsPath, plus a Campbell diagram
        /// when showCampbellDiagram is true. numberOfBlades and operationSpeed are used only for
        /// the Campbell curves. Files already in the folder are overwritten.
        /// </summary>
        private void OutputWhirlingAxialResults(string resultsPath, bool showCampbellDiagram, int numberOfBlades, double operationSpeed)
        {
            // A null or empty path means no output is wanted, so the method quietly writes
            // nothing.
            if (string.IsNullOrEmpty(resultsPath)) return;

            try
            {
                // A missing folder is created, so the caller only needs to supply a path that can
                // be made.
                if (!Directory.Exists(resultsPath))
                {
                    Directory.CreateDirectory(resultsPath);
                }
            }
            catch
            {
                // Any failure while checking or creating the folder is reported as this one
                // exception type, with the path as its actual value.
                throw new ArgumentOutOfRangeException("ResultFolder", resultsPath, "Path doesn't exist or cannot be created.");
            }

            // Text results and chart results get their file names from separate Results helpers.
            // All seven paths are built here, even if the solver flags later skip some files.
            string xmlResultPath = Path.Combine(resultsPath, Results.GetFileNameForTextResult("Axial vibration natural frequency"));
            string xmlVibrationModeShapeResultPath = Path.Combine(resultsPath, Results.GetFileNameForChartResult("\rAxial vibration mode shape"));
            string xmlWhirlingResultPath = Path.Combine(resultsPath, Results.GetFileNameForTextResult("Whirling natural frequency - forward"));
            string xmlWhirlingResultPath1 = Path.Combine(resultsPath, Results.GetFileNameForTextResult("Whirling natural frequency - reverse"));
            string xmlVibrationModeShapeResultPathForward = Path.Combine(resultsPath, Results.GetFileNameForChartResult("\rWhirling vibration mode forward"));
            string xmlVibrationModeShapeResultPathReverse = Path.Combine(resultsPath, Results.GetFileNameForChartResult("\rWhirling vibration mode reverse"));
            string xmlVibrationModeShapeResultPathCampbell = Path.Combine(resultsPath, Results.GetFileNameForChartResult("Campbell Diagram"));


            // The axial files are written only when the solver reports a successful axial run;
            // otherwise no axial file is created or overwritten.
            if (_whirlingAxialSolver.IsAxialSuccessful)
            {
                // Write output to file
                using (var writeFile = new StreamWriter(xmlResultPath, false))
                {
                    writeFile.WriteLine("<?xml version=\"1.0\" ?>");
                    writeFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    writeFile.WriteLine("<!-- Natural vibration frequencies -->");
                    writeFile.WriteLine("<!-- All numbers are in SI-units -->");
                    writeFile.WriteLine("<Root>");
                    writeFile.WriteLine("<AxialVibration>");
                    // One element is written per natural frequency, in the order the solver list
                    // holds them.
                    foreach (var words in _whirlingAxialSolver.AxialVibrationResult.ListNaturalFrequency)
                    {
                        // Multiplying by 30/π is the same as ×60/(2π), which turns an angular
                        // frequency in rad/s into revolutions per minute; for example 10π rad/s
                        // gives 300.
                        writeFile.WriteLine("<AxialVibration " +
                                            "NaturalFrequency=\"" +
                                            (words * 30 / Math.PI)
                                                .ToString(CultureInfo.InvariantCulture) + "\" />");
                    }
                    writeFile.WriteLine("</AxialVibration>");
                    writeFile.WriteLine("</Root>");
                } // using

                // Write output to file
                using (var writeFile = new StreamWriter(xmlVibrationModeShapeResultPath, false))
                {
                    writeFile.WriteLine("<?xml version=\"1.0\" ?>");
                    writeFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    writeFile.WriteLine("<!-- Axial mode shapes -->");
                    writeFile.WriteLine("<!-- All numbers are in SI-units -->");
                    writeFile.WriteLine("<Root>");
                    writeFile.WriteLine("<Axialmodeshape>");
                    // There is one row per mode and per element position, so 3 modes over 20
                    // positions give 60 AxialVib elements. Each mode list must have at least as
                    // many entries as there are positions.
                    for (int i = 0; i < _whirlingAxialSolver.AxialVibrationResult.ListAxialVibrationMode.Count; i++)
                    {
                        for (int j = 0; j < _whirlingAxialSolver.AxialVibrationResult.ListElementPosition.Count; j++)
                        {
                            // Mode is 1-based (i + 1). Each row repeats its mode's frequency in
                            // rpm, read from ListNaturalFrequency[i], so that list needs at least
                            // one entry per mode.
                            writeFile.WriteLine("<AxialVib " + "Mode=\" " +
                                                (i + 1)
                                                .ToString(CultureInfo.InvariantCulture) + "\"   " +
                                                "RevolutionsPerMinute=\"" +
                                                (_whirlingAxialSolver.AxialVibrationResult.ListNaturalFrequency[i] * 30 / Math.PI)
                                                .ToString(CultureInfo.InvariantCulture) + "\"   " +
                                                "X=\"" +
                                                (_whirlingAxialSolver.AxialVibrationResult.ListElementPosition[j])
                                                .ToString(CultureInfo.InvariantCulture) + "\"   " +
                                                "Y=\"" +
                                                (_whirlingAxialSolver.AxialVibrationResult.ListAxialVibrationMode[i][j])
                                                .ToString(CultureInfo.InvariantCulture) + "\"/>");
                        } // for j

                    } // for i
                    writeFile.WriteLine("</Axialmodeshape>");
                    writeFile.WriteLine("</Root>");
                } // using
            }

            // The whirling files, and the Campbell diagram nested among them, are written only
            // when the solver reports a successful whirling run.
            if (_whirlingAxialSolver.IsWhirlingSuccessful)
            {
                // The solver's order is used as a double key into the per-order result
                // dictionaries, so the lookups below need an entry stored under exactly this
                // value.
                double vibrationOrder = _whirlingAxialSolver.WhirlingOrder;
                // Write output to file
                using (var writeFile = new StreamWriter(xmlWhirlingResultPath, false))
                {
                    writeFile.WriteLine("<?xml version=\"1.0\" ?>");
                    writeFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    writeFile.WriteLine("<!-- Natural vibration frequencies -->");
                    writeFile.WriteLine("<!-- All numbers are in SI-units -->");
                    writeFile.WriteLine("<Root>");
                    writeFile.WriteLine("<ForwardWhirling>");
                    // Each frequency is written twice: in rpm, and divided by the order to give
                    // the matching RevolutionsPerMinute. For example, 600 rpm at order 4.0 gives
                    // 150. F1 writes the order with one decimal, so 4 appears as "4.0".
                    foreach (var words in _whirlingAxialSolver.WhirlingVibrationResult.ListNaturalFrequencyForward[vibrationOrder])
                    {
                        // The Order attribute uses the invariant culture, like the other numbers.
                        writeFile.WriteLine("<NaturalVibration " + "Order=\""
                                + _whirlingAxialSolver.WhirlingOrder.ToString("F1", CultureInfo.InvariantCulture) + "\"   "
                                + "ForwardWhirlingFrequency=\"" + (words * 30 / Math.PI).ToString(CultureInfo.InvariantCulture)
                                + "\"   " + "RevolutionsPerMinute=\""
                                + (words * 30 / Math.PI / _whirlingAxialSolver.WhirlingOrder).ToString(CultureInfo.InvariantCulture) + "\" />");
                    }
                    writeFile.WriteLine("</ForwardWhirling>");
                    writeFile.WriteLine("</Root>");
                } // using

                // Write output to file
                
                using (var writeFile = new StreamWriter(xmlWhirlingResultPath1, false))
                {
                    writeFile.WriteLine("<?xml version=\"1.0\" ?>");
                    writeFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    writeFile.WriteLine("<!-- Natural vibration frequencies -->");
                    writeFile.WriteLine("<!-- All numbers are in SI-units -->");
                    writeFile.WriteLine("<Root>");
                    writeFile.WriteLine("<ReverseWhirling>");
                    // This mirrors the forward file, using the reverse-whirling frequencies stored
                    // under the same order key.
                    foreach (var words in _whirlingAxialSolver.WhirlingVibrationResult.ListNaturalFrequencyReverse[vibrationOrder])
                    {
                        writeFile.WriteLine("<NaturalVibration " + "Order=\""
                                + _whirlingAxialSolver.WhirlingOrder.ToString("F1", CultureInfo.InvariantCulture) + "\"   "
                            + "ReverseWhirlingFrequency=\"" + (words * 30 / Math.PI).ToString(CultureInfo.InvariantCulture)
                            + "\"   " + "RevolutionsPerMinute=\""
                            + (words * 30 / Math.PI / _whirlingAxialSolver.WhirlingOrder).ToString(CultureInfo.InvariantCulture) + "\" />");
                    }
                    writeFile.WriteLine("</ReverseWhirling>");
                    writeFile.WriteLine("</Root>");
                } // using

                // Write the forward output to file
                using (var writeFile = new StreamWriter(xmlVibrationModeShapeResultPathForward, false))
                {
                    writeFile.WriteLine("<?xml version=\"1.0\" ?>");
                    writeFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    writeFile.WriteLine("<!-- Natural vibration frequencies -->");
                    writeFile.WriteLine("<!-- All numbers are in SI-units -->");
                    writeFile.WriteLine("<IsotropicBearings>");
                    writeFile.WriteLine("<WhirlingMode>");
                    // The mode loop is bounded by the number of forward frequencies, and each
                    // frequency index i also selects the mode shape
                    // ListVibratoryModeForward[vibrationOrder][i].
                    for (int i = 0; i < _whirlingAxialSolver.WhirlingVibrationResult.ListNaturalFrequencyForward[vibrationOrder].Count; i++)
                    {
                        for (int j = 0; j < _whirlingAxialSolver.WhirlingVibrationResult.ListElementPositionForward[vibrationOrder].Count; j++)
                        {
                            // Each row holds the 1-based mode number, the order with one decimal,
                            // the mode's frequency in rpm, the element position as X, and the
                            // mode-shape value at that position as Y.
                            writeFile.WriteLine("<ForwardWhirling " + "Mode=\" " +
                                                (i + 1)
                                                .ToString(CultureInfo.InvariantCulture) + "\"   " +
                                                "VibrationOrder=\"" +
                                                (_whirlingAxialSolver.WhirlingOrder)
                                                .ToString("F1", CultureInfo.InvariantCulture)
                                                + "\"   " +
                                                "RevolutionsPerMinute=\"" +
                                                (_whirlingAxialSolver.WhirlingVibrationResult.ListNaturalFrequencyForward[vibrationOrder][i] * 30 / Math.PI)
                                                .ToString(CultureInfo.InvariantCulture) + "\"   " +
                                                "X=\"" +
                                                (_whirlingAxialSolver.WhirlingVibrationResult.ListElementPositionForward[vibrationOrder][j])
                                                .ToString(CultureInfo.InvariantCulture) + "\"   " +
                                                "Y=\"" +
                                                (_whirlingAxialSolver.WhirlingVibrationResult.ListVibratoryModeForward[vibrationOrder][i][j])
                                                .ToString(CultureInfo.InvariantCulture) + "\"/>");
                        } // for j

                    } // for i
                    writeFile.WriteLine("</WhirlingMode>");
                    writeFile.WriteLine("</IsotropicBearings>");
                } // using


                // Write the reverse output to file
                using (var writeFile = new StreamWriter(xmlVibrationModeShapeResultPathReverse, false))
                {
                    writeFile.WriteLine("<?xml version=\"1.0\" ?>");
                    writeFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                    writeFile.WriteLine("<!-- Natural vibration frequencies -->");
                    writeFile.WriteLine("<!-- All numbers are in SI-units -->");
                    writeFile.WriteLine("<IsotropicBearings>");
                    writeFile.WriteLine("<WhirlingMode>");
                    // Same layout as the forward mode file, with every list taken from the reverse
                    // results for the same order key.
                    for (int i = 0; i < _whirlingAxialSolver.WhirlingVibrationResult.ListNaturalFrequencyReverse[vibrationOrder].Count; i++)
                    {
                        for (int j = 0; j < _whirlingAxialSolver.WhirlingVibrationResult.ListElementPositionReverse[vibrationOrder].Count; j++)
                        {
                            writeFile.WriteLine("<ReverseWhirling " + "Mode=\" " +
                                                (i + 1)
                                                .ToString(CultureInfo.InvariantCulture) + "\"   " +
                                                "VibrationOrder=\"" +
                                                (_whirlingAxialSolver.WhirlingOrder)
                                                .ToString("F1", CultureInfo.InvariantCulture)
                                                + "\"   " +
                                                "RevolutionsPerMinute=\"" +
                                                (_whirlingAxialSolver.WhirlingVibrationResult.ListNaturalFrequencyReverse[vibrationOrder][i] * 30 / Math.PI)
                                                .ToString(CultureInfo.InvariantCulture) + "\"   " +
                                                "X=\"" +
                                                (_whirlingAxialSolver.WhirlingVibrationResult.ListElementPositionReverse[vibrationOrder][j])
                                                .ToString(CultureInfo.InvariantCulture) + "\"   " +
                                                "Y=\"" +
                                                (_whirlingAxialSolver.WhirlingVibrationResult.ListVibratoryModeReverse[vibrationOrder][i][j])
                                                .ToString(CultureInfo.InvariantCulture) + "\"/>");
                        } // for j

                    } // for i
                    writeFile.WriteLine("</WhirlingMode>");
                    writeFile.WriteLine("</IsotropicBearings>");
                } // using

                // Write the Campbell diagram
                if (showCampbellDiagram)
                {
                    // The Campbell file is written only inside the whirling branch, so a failed
                    // whirling run never produces it, even when showCampbellDiagram is true.
                    using (var writeFile = new StreamWriter(xmlVibrationModeShapeResultPathCampbell, false))
                    {
                        List<List<double>> xDatas = new List<List<double>>();
                        List<List<double>> yDatas = new List<List<double>>();

                        // The method fills the two empty lists in place. Index k in xDatas pairs
                        // with index k in yDatas, and the two lists at each index have equal
                        // lengths, which the loop below relies on.
                        PrepareResultsForCampbellDiagram(_whirlingAxialSolver.WhirlingVibrationResult.ListWhirlingExcitationOrder,
                            _whirlingAxialSolver.WhirlingVibrationResult.ListNaturalFrequencyForward,
                            _whirlingAxialSolver.WhirlingVibrationResult.ListNaturalFrequencyReverse,
                            xDatas, yDatas, numberOfBlades, operationSpeed);

                        writeFile.WriteLine("<?xml version=\"1.0\" ?>");
                        writeFile.WriteLine("<!-- Result file from Nauticus Shaft Alignment -->");
                        writeFile.WriteLine("<!-- Campbell diagram -->");
                        writeFile.WriteLine("<!-- All numbers are in SI-units -->");
                        writeFile.WriteLine("<IsotropicBearings>");
                        writeFile.WriteLine("<CampbellDiagram>");

                        // Each k is one curve and each h is one point on it. Both are written
                        // 1-based, and Point is formatted with one decimal, so the third point
                        // reads "3.0".
                        for (int k = 0; k < xDatas.Count; k++)
                        {
                            for(int h = 0; h < xDatas[k].Count; h++)
                            {
                                writeFile.WriteLine("<Diagram " + "Curve=\" " +
                                 (k + 1)
                                 .ToString(CultureInfo.InvariantCulture) + "\"   " +
                                 "Point=\"" +
                                (h + 1)
                                .ToString("F1", CultureInfo.InvariantCulture)
                                + "\"   " +
                                "X=\"" +
                                 (xDatas[k][h])
                                .ToString(CultureInfo.InvariantCulture) + "\"   " +
                                "Y=\"" +
                                 (yDatas[k][h])
                                .ToString(CultureInfo.InvariantCulture) + "\"/>");
                            }
                        } // for
                        writeFile.WriteLine("</CampbellDiagram>");
                        writeFile.WriteLine("</IsotropicBearings>");
                    } // using
                }
            }
        }

        /// <summary>
        /// Builds the Campbell curves as parallel x/y lists. First come the excitation lines, each
        /// starting at the origin, plus a constant-x line at operationSpeed. Then come one forward
        /// curve and one reverse curve per mode. Each point's x is a frequency divided by its
        /// excitation order (in rpm), and its y is the frequency itself in rpm. Every order key of
        /// the forward dictionary must also exist in the reverse dictionary and in
        /// listWhirlingExcitaitonOrder.
        /// </summary>
        private void PrepareResultsForCampbellDiagram(Dictionary<double, double> listWhirlingExcitaitonOrder,
            Dictionary<double, List<double>> ListNaturalFrequencyForward,
            Dictionary<double, List<double>> ListNaturalFrequencyReverse,
            List<List<double>> xDatas,
            List<List<double>> yDatas,
            int numberOfBlades,
            double operationSpeed)
        {
            List<double> forwardOrders = ListNaturalFrequencyForward.Keys.ToList();
            List<double> reverseOrders = ListNaturalFrequencyReverse.Keys.ToList();
            // The comparison is negated, so the keys sort from largest to smallest. The first
            // entry, forwardOrders[0] or reverseOrders[0], is therefore the highest key.
            forwardOrders.Sort((x, y) => -x.CompareTo(y));
            reverseOrders.Sort((x, y) => -x.CompareTo(y));
            List<double> operationSpeedsX = new List<double>();
            List<double> twoXXData = new List<double>();
            List<double> oneXXData = new List<double>();
            List<double> oneXYData = new List<double>();
            List<double> harmonicXData = new List<double>();
            List<double> harmonicYData = new List<double>();
            List<double> bladeFrequenceXData = new List<double>();
            List<double> bladeFrequenceYData = new List<double>();

            // Every excitation-line series gets a first point before the loop adds one point per
            // order. The operation-speed series starts at operationSpeed and the others at 0, so
            // those lines begin at the origin.
            operationSpeedsX.Add(operationSpeed);
            twoXXData.Add(0);
            oneXXData.Add(0);
            oneXYData.Add(0);
            harmonicXData.Add(0);
            harmonicYData.Add(0);
            bladeFrequenceXData.Add(0);
            bladeFrequenceYData.Add(0);

            // Every excitation line uses mode 0 of the reverse frequencies at each order, so each
            // line gets one point per forward order key.
            foreach (double order in forwardOrders) {
                // The dictionary maps each result key to the order value used as the divisor. A
                // key missing from it throws here.
                double currentOrder = listWhirlingExcitaitonOrder[order];
                operationSpeedsX.Add(operationSpeed);
                // Speed = ω·30/(order·π). For example, ω = 40π rad/s at order 4 gives 300 rpm.
                // This series is later paired with the constant operationSpeed x values, making a
                // vertical line at the operating speed that reaches 2 × blades × speed; with 4
                // blades that is 2400.
                twoXXData.Add(ListNaturalFrequencyReverse[order][0] * 30 /(currentOrder * Math.PI) * numberOfBlades * 2);
                // X and Y hold the same speed, so this curve is the line y = x through the origin.
                oneXXData.Add(ListNaturalFrequencyReverse[order][0] * 30 / (currentOrder * Math.PI));
                oneXYData.Add(ListNaturalFrequencyReverse[order][0] * 30 / (currentOrder * Math.PI));
                harmonicXData.Add(ListNaturalFrequencyReverse[order][0] * 30 / (currentOrder * Math.PI));
                // Y is the speed times numberOfBlades, so with 4 blades the point at 300 rpm sits
                // at 1200.
                harmonicYData.Add(ListNaturalFrequencyReverse[order][0] * 30 / (currentOrder * Math.PI) * numberOfBlades);
                bladeFrequenceXData.Add(ListNaturalFrequencyReverse[order][0] * 30 / (currentOrder * Math.PI));
                // Y is twice the blade multiple; with 4 blades, 300 rpm maps to 2400.
                bladeFrequenceYData.Add(ListNaturalFrequencyReverse[order][0] * 30 / (currentOrder * Math.PI) * numberOfBlades * 2);

            }

            //Add x axis label
            xDatas.Add(operationSpeedsX);

            //Add y asix label
            yDatas.Add(twoXXData);
            //Add x asix label
            xDatas.Add(oneXXData);

            //Add y asix label
            yDatas.Add(oneXYData);
            // The two blade-based lines are added only for two or more blades, so the excitation
            // part holds two curves or four.
            if (numberOfBlades >= 2)
            {
                //Add x asix label
                xDatas.Add(harmonicXData);
                //Add y asix label
                yDatas.Add(harmonicYData);
                //Add x asix label
                xDatas.Add(bladeFrequenceXData);
                //Add y asix label
                yDatas.Add(bladeFrequenceYData);
            }

            // Loop over the forward and reverse orders to get diagram point
            int order_count = ListNaturalFrequencyForward.FirstOrDefault().Value.Count;

            // The mode count is read from the first forward entry, and every order's forward and
            // reverse lists are indexed by the same i, so each of them needs at least this many
            // frequencies. The forward dictionary must hold at least one order, because an empty
            // one gives no entry to count from.
            for (int i = 0; i < order_count; i++)
            {
                List<double> Forward_operationSpeed_X = new List<double>();
                List<double> Forword_Experience_X = new List<double>();
                List<double> Reverse_operationSpeed_X = new List<double>();
                List<double> Reverse_Experience_X = new List<double>();
                // Both mode curves start at x = 0, with y equal to the rpm average of the forward
                // and reverse frequency at the highest key. For example, 20π and 30π rad/s give
                // (50π·30)/(2π) = 750.
                double Experience_Forword_X_0 = ((ListNaturalFrequencyForward[forwardOrders[0]][i] + ListNaturalFrequencyReverse[reverseOrders[0]][i]) * 30 / (2 * Math.PI));
                Forward_operationSpeed_X.Add(0);
                Forword_Experience_X.Add(Experience_Forword_X_0);
                Reverse_operationSpeed_X.Add(0);
                Reverse_Experience_X.Add(Experience_Forword_X_0);

                // Forward and reverse curves both walk the forward keys in descending order. The
                // reverse dictionary is indexed with those same keys, so its keys must match.
                foreach (double order in forwardOrders)
                {
                    double currentOrder = listWhirlingExcitaitonOrder[order];
                    // X divides the frequency by the excitation order and Y keeps the plain rpm.
                    // For example, 40π rad/s at order 4 gives the point (300, 1200). Each mode
                    // therefore adds one forward curve and one reverse curve, so the total is 2 or
                    // 4 curves plus twice the mode count.
                    Forward_operationSpeed_X.Add(ListNaturalFrequencyForward[order][i] * 30 / (currentOrder * Math.PI));
                    Forword_Experience_X.Add(ListNaturalFrequencyForward[order][i] * 30 / (Math.PI));
                    Reverse_operationSpeed_X.Add(ListNaturalFrequencyReverse[order][i] * 30 / (currentOrder * Math.PI));
                    Reverse_Experience_X.Add(ListNaturalFrequencyReverse[order][i] * 30 / (Math.PI));

                }

                //Add x axis label
                xDatas.Add(Forward_operationSpeed_X);

                //Add y axis label
                yDatas.Add(Forword_Experience_X);
                //Add x axis label
                xDatas.Add(Reverse_operationSpeed_X);

                //Add y axis label
                yDatas.Add(Reverse_Experience_X);

            }


        }


        #endregion Private methods
    }
}
