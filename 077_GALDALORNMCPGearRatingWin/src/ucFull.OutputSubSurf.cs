/*
 * Writes the subsurface fatigue section of a gear rating report for one load case into a WPF
 * FlowDocument. OutputSubSurf skips the section for the ISO standard or when both gears are
 * through-hardened. Otherwise it makes one table and runs up to two passes: the regular load-case
 * results, then the simplified ice-class results. Each pass uses flags in _output to show both
 * gears, only the pinion or only the wheel. It writes the basis rows with GetKAandNLToDoc and the
 * safety factor with a warning against _data.Hinp, then passes the hardness margins to
 * OutputHardnessMarginBoth or OutputHardnessMarginPinWheel.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Forms;
using System.Windows.Media;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using FontFamily = System.Windows.Media.FontFamily;
using FontStyle = System.Drawing.FontStyle;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucFull : TabPageBaseClass
    {
        /// <summary>
        /// iLc is one-based, since every per-case result is read at index iLc - 1. The two streams
        /// are optional hardness-curve images, placed only when both are non-null.
        /// </summary>
        private void OutputSubSurf(FlowDocument doc, int iLc, Stream pHardnessImage, Stream wHardnessImage)
        {
            // The load data supplies the application factor and load cycle counts that
            // GetKAandNLToDoc prints.
            var load = _data.GetLoadData(iLc);

            // Returning here, before AddTable, leaves the document unchanged when the ISO standard
            // is selected.
            if (_data.CalculationStandard == CalculationStandard.Iso) return;

            // Enum order matters here: every type at or after QuenchedAndTempered counts as through-hardened.
            // The method returns only when both gears are such types. If just one of them is,
            // output still continues.
            if (_data.PMaterialType >= MaterialType.QuenchedAndTempered && _data.WMaterialType >= MaterialType.QuenchedAndTempered)
            {
                //INFO: SubSurface Results  are not valid for through-hardened materials.
                return;
            }

            // This table holds the heading and the safety rows of both passes; each
            // hardness-margin helper adds its own table to doc.
            var table = AddTable(doc);
            FlowDocumentReport.AddTableRow(table, new[] { "" });
            // The arguments 13 and true are also passed for the warning row in the both-gear
            // branch.
            FlowDocumentReport.AddTableRow(table, new[] { "Subsurface fatigue" }, 13, true);

            // Pass k = 1 writes the regular results and k = 2 the simplified ice-class results; k
            // - 1 indexes the display flag arrays.
            for (var k = 1; k <= 2; k++)
            {
                var simplifiedIceClass = k > 1;
                // When the ice-class mode is off, this branch is always taken on the first pass.
                // The return at the end of the branch then ends the method, so the ice pass runs
                // only in ice-class mode.
                if (_output.ShowOneSetOfResultsSubsurf[k - 1] || !_output.BeSimplifiedWithIceClass)
                {
                    FlowDocumentReport.AddTableRow(table, new[] { "The results are based on:" });
                    GetKAandNLToDoc(load, table, k);

                    // In the ice-class result arrays, index 0 is the pinion and index 1 is the
                    // wheel.
                    var pinionSafetyFactorSubsurf = k > 1 ? _output.SafetyFactorSubsurfIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.SafetyFactorSubsurf;
                    var wheelSafetyFactorSubsurf = k > 1 ? _output.SafetyFactorSubsurfIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.SafetyFactorSubsurf;

                    // Each row has five cells: label, pinion, middle, wheel and unit; the middle
                    // cell stays empty for per-gear values.
                    FlowDocumentReport.AddTableRow(table, new[] {
                        FlowDocumentReport.AddTypographySymbol("Safety against subsurface fatigue, S", "Hss", FontVariants.Subscript), new Paragraph(new Run(pinionSafetyFactorSubsurf.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(wheelSafetyFactorSubsurf.ToString("F2"))), new Paragraph(new Run("-"))
                    });

                    // The 0.005 tolerance matches the two-decimal display. With Hinp = 1.00, a
                    // factor of 0.996 gives 1.001, which is not below 1.00, so it shows "1.00"
                    // with no warning. A factor of 0.994 gives 0.999, so it warns and shows
                    // "0.99".
                    if (pinionSafetyFactorSubsurf + 0.005 < _data.Hinp || wheelSafetyFactorSubsurf + 0.005 < _data.Hinp)
                    {
                        FlowDocumentReport.AddTableRow(table, new[] { "WARNING! Safety against subsurface fatigue is less than required!" }, 13, true);
                    }

                    FlowDocumentReport.AddTableRow(table, new[] {
                        FlowDocumentReport.AddTypographySymbol("Hardness curve evaluation for S", "Hss", FontVariants.Subscript, ":")
                    });

                    // Gears of one material type share a combined margin table; otherwise each
                    // gear gets its own call, with p = 0 for the pinion and p = 1 for the wheel.
                    if (_data.PMaterialType == _data.WMaterialType)
                    {
                        OutputHardnessMarginBoth(doc, iLc, simplifiedIceClass, pHardnessImage, wHardnessImage);
                    }
                    else
                    {
                        for (var p = 0; p < 2; p++)
                        {
                            OutputHardnessMarginPinWheel(doc, iLc, p, simplifiedIceClass, pHardnessImage, wHardnessImage);
                        }
                    }
                    // Without ice-class mode the first pass is the only one written, so the method
                    // stops here instead of running k = 2.
                    if (!_output.BeSimplifiedWithIceClass && k == 1) return;
                }
                else if (_output.ShowWorstCaseResultsSubsurf[k - 1, 0])
                {
                    FlowDocumentReport.AddTableRow(table, new[] { "The results are based on:" });
                    GetKAandNLToDoc(load, table, k);

                    var pinionSafetyFactorSubsurf = k > 1 ? _output.SafetyFactorSubsurfIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.SafetyFactorSubsurf;

                    FlowDocumentReport.AddTableRow(table, new[] {
                        FlowDocumentReport.AddTypographySymbol("Safety against subsurface fatigue, S", "Hss", FontVariants.Subscript), new Paragraph(new Run(Utilities.Double2String(pinionSafetyFactorSubsurf, 2, false))), new Paragraph(new Run()), new Paragraph(new Run()), new Paragraph(new Run("-"))
                    });

                    // The tolerance is the same as in the both-gear branch, but this warning row
                    // is added without the 13 and true arguments.
                    if (pinionSafetyFactorSubsurf + 0.005 < _data.Hinp)
                    {
                        FlowDocumentReport.AddTableRow(table, new[] { "WARNING! Safety against subsurface fatigue is less than required!" });
                    }

                    OutputHardnessMarginPinWheel(doc, iLc, 0, simplifiedIceClass, pHardnessImage, wHardnessImage);
                }
                else if (_output.ShowWorstCaseResultsSubsurf[k - 1, 1])
                {
                    FlowDocumentReport.AddTableRow(table, new[] { "The results are based on:" });
                    GetKAandNLToDoc(load, table, k);

                    var wheelSafetyFactorSubsurf = k > 1 ? _output.SafetyFactorSubsurfIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.SafetyFactorSubsurf;

                    FlowDocumentReport.AddTableRow(table, new[] {
                        FlowDocumentReport.AddTypographySymbol("Safety against subsurface fatigue, S", "Hss", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run()), new Paragraph(new Run(Utilities.Double2String(wheelSafetyFactorSubsurf, 2, false))), new Paragraph(new Run("-"))
                    });

                    if (wheelSafetyFactorSubsurf + 0.005 < _data.Hinp)
                    {
                        FlowDocumentReport.AddTableRow(table, new[] { "WARNING! Safety against subsurface fatigue is less than required!" });
                    }

                    OutputHardnessMarginPinWheel(doc, iLc, 1, simplifiedIceClass, pHardnessImage, wHardnessImage);
                }
            }
        }

        /// <summary>
        /// Writes the two rows that state the basis of the results: the application factor in the
        /// middle cell, because it applies to both gears, and the load cycles per gear. The integer
        /// i is the pass number from OutputSubSurf.
        /// </summary>
        private static void GetKAandNLToDoc(LoadData load, Table table, int i)
        {
            if (i == 1)
            {
                FlowDocumentReport.AddTableRow(table, new[] {
                        FlowDocumentReport.AddTypographySymbol("Application factor, K", "A", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(load.ApplicationFactor.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("-"))
                    });

                // Format "E2" prints in scientific notation with two decimals; for example,
                // 1.0E+06 appears as "1.00E+006".
                FlowDocumentReport.AddTableRow(table, new[] {
                        FlowDocumentReport.AddTypographySymbol("Number of load cycles, N", "L", FontVariants.Subscript), new Paragraph(new Run(load.PLoadCycles.ToString("E2"))), new Paragraph(new Run()), new Paragraph(new Run(load.WLoadCycles.ToString("E2"))), new Paragraph(new Run("-"))
                    });
            }
            else
            {
                // The ice pass takes neither load cycle count from the load data; both gears get a
                // fixed 1.0E+06 cycles.
                const double pinionICELoadCycle = 1.0E+06;
                const double wheelICELoadCycle = 1.0E+06;

                // The ice pass prints ICEApplicationFactor instead of the regular application
                // factor, in the same middle cell.
                FlowDocumentReport.AddTableRow(table, new[] {
                    FlowDocumentReport.AddTypographySymbol("Application factor for ice, K", "AIce", FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(load.ICEApplicationFactor.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run("-"))
                });

                FlowDocumentReport.AddTableRow(table, new[] {
                    FlowDocumentReport.AddTypographySymbol("Number of load cycles, N", "L", FontVariants.Subscript), new Paragraph(new Run(pinionICELoadCycle.ToString("E2"))), new Paragraph(new Run()), new Paragraph(new Run(wheelICELoadCycle.ToString("E2"))), new Paragraph(new Run("-"))
                });
            }
        }

        /// <summary>
        /// Writes one table with pinion and wheel margins side by side and then appends both
        /// hardness images. It is reached only when both gears have the same material type.
        /// </summary>
        private void OutputHardnessMarginBoth(FlowDocument doc, int iLc, bool simplifiedIceClass, Stream pHardnessImage, Stream wHardnessImage)
        {
            // This is a new table added to doc, separate from the one OutputSubSurf writes the
            // safety rows into.
            var table = AddTable(doc);

            // simplifiedIceClass selects the ice-class result arrays over the per-case arrays.
            // Index 0 is the pinion and index 1 is the wheel. All ten values are read up front,
            // even those the chosen material branch never prints.
            var pDel550 = simplifiedIceClass ? _output.Del550IceClassSimple[0] : _output.LoadCaseResults[iLc - 1].Del550[0];
            var wDel550 = simplifiedIceClass ? _output.Del550IceClassSimple[1] : _output.LoadCaseResults[iLc - 1].Del550[1];
            var pDel400 = simplifiedIceClass ? _output.Del400IceClassSimple[0] : _output.LoadCaseResults[iLc - 1].Del400[0];
            var wDel400 = simplifiedIceClass ? _output.Del400IceClassSimple[1] : _output.LoadCaseResults[iLc - 1].Del400[1];
            var pDel300 = simplifiedIceClass ? _output.Del300IceClassSimple[0] : _output.LoadCaseResults[iLc - 1].Del300[0];
            var wDel300 = simplifiedIceClass ? _output.Del300IceClassSimple[1] : _output.LoadCaseResults[iLc - 1].Del300[1];
            var pDelHVmin = simplifiedIceClass ? _output.DelHVminIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].DelHVmin[0];
            var wDelHVmin = simplifiedIceClass ? _output.DelHVminIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].DelHVmin[1];
            var pDelHVsurf = simplifiedIceClass ? _output.DelHVsurfIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].DelHVsurf[0];
            var wDelHVsurf = simplifiedIceClass ? _output.DelHVsurfIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].DelHVsurf[1];

            // The rows are chosen from the pinion material alone. That is enough here, because
            // this method is reached only when both gears share one material type. Types before
            // GasNitridedApprovedGrade (the case-hardened ones) list margins at t550, t400, optionally t300, and at 0.5 aH.
            if (_data.PMaterialType < MaterialType.GasNitridedApprovedGrade)
            {
                FlowDocumentReport.AddTableRow(table, new[] {
                    FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "550", FontVariants.Subscript), new Paragraph(new Run(pDel550.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(wDel550.ToString("F2"))), new Paragraph(new Run("HV"))
                });
                FlowDocumentReport.AddTableRow(table, new[] {
                    FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "400", FontVariants.Subscript), new Paragraph(new Run(pDel400.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(wDel400.ToString("F2"))), new Paragraph(new Run("HV"))
                });

                // The pinion core hardness alone decides whether the t300 row appears for both
                // columns.
                if (_data.PCoreHardness < 300)
                {
                    FlowDocumentReport.AddTableRow(table, new[] {
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "300", FontVariants.Subscript), new Paragraph(new Run(pDel300.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(wDel300.ToString("F2"))), new Paragraph(new Run("HV"))
                    });
                }

                // The row at half of aH prints the DelHVsurf values.
                FlowDocumentReport.AddTableRow(table, new[] {
                    FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "z", FontVariants.Subscript, "= 0.5 a", "H", FontVariants.Subscript, ""), new Paragraph(new Run(pDelHVsurf.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(wDelHVsurf.ToString("F2"))), new Paragraph(new Run("HV"))
                });
            }
            else if (_data.PMaterialType < MaterialType.InductionHardenedRoot)
            {
                FlowDocumentReport.AddTableRow(table, new[] {
                    FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "400", FontVariants.Subscript), new Paragraph(new Run(pDel400.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(wDel400.ToString("F2"))), new Paragraph(new Run("HV"))
                });
            }
            else
            {
                FlowDocumentReport.AddTableRow(table, new[] {
                        FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "HVmin", FontVariants.Subscript), new Paragraph(new Run(pDelHVmin.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(wDelHVmin.ToString("F2"))), new Paragraph(new Run("HV"))
                });

                FlowDocumentReport.AddTableRow(table, new[] {
                    FlowDocumentReport.AddTypographySymbol("Hardness margin at t", "z", FontVariants.Subscript, "= 0.5 a", "H", FontVariants.Subscript, ""), new Paragraph(new Run(pDelHVsurf.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(wDelHVsurf.ToString("F2"))), new Paragraph(new Run("HV"))
                });
            }

            // Both images are needed; if either stream is null, neither is added. Each pass that
            // reaches this method adds them again.
            if (pHardnessImage != null && wHardnessImage != null)
            {
                FlowDocumentReport.AddPicture(doc, pHardnessImage);
                FlowDocumentReport.AddPicture(doc, wHardnessImage);
            }
        }
    }
}
