/*
 * Appends the tooth root stress section for one load case to a FlowDocument report as one table:
 * influence factors, Y_DT notes, stresses, safety factors, damage ratio and warnings. Values come
 * from the calculation input (_data) and results (_output). The load case number iLc is 1-based,
 * so every per-case lookup uses iLc - 1. When i is greater than 1, the life factor, stresses,
 * safety factors and damage ratio come from the ice-class simple arrays instead of load case iLc,
 * while the other factor rows still come from that load case. The gear type, the ISO 6336 rule
 * version, the ISO 10300 flag and the calculation standard decide which factor rows appear, and
 * rows show in the order they are added.
 */
using System.Windows.Forms;
using GALDALOR.NMCP.Common;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.GearRating.Model;
using Paragraph = System.Windows.Documents.Paragraph;
using Table = System.Windows.Documents.Table;
using Run = System.Windows.Documents.Run;
using System.Windows;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.Core;
using System.Drawing;

using FontStretch = System.Windows.FontStretch;
using FontStyle = System.Windows.FontStyle;
using FontStyles = System.Windows.FontStyles;
using FontWeight = System.Windows.FontWeight;
using FontWeights = System.Windows.FontWeights;
using Cursors = System.Windows.Input.Cursors;
using TextDecoration = System.Windows.TextDecoration;
using System.Drawing.Printing;
using GALDALOR.NMCP.WorkflowManager;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucFull : TabPageBaseClass
    {

        /// <summary>
        /// Most value rows have five cells: label, pinion value, an empty spacer, wheel value, and
        /// unit. Rows that carry one value for the pair put it in the middle cell instead. The i
        /// argument is both passed to GetKAandNLToDoc and used as the ice-class switch further
        /// down.
        /// </summary>
        private void OutputWorstRootCase(FlowDocument doc, int iLc, int i)
        {
            // The load data is used only by GetKAandNLToDoc below. GetLoadData is given the
            // 1-based case number, unlike the result arrays, which are indexed with iLc - 1.
            LoadData ld = _data.GetLoadData(iLc);
            // Every row in this method goes into this one table, so the whole section prints as a
            // single block in the document.
            var table = AddTable(doc);
            // The heading row uses font size 14 and the flag set to true, which sets it apart from
            // the value rows below.
            FlowDocumentReport.AddTableRow(table, new[] { "Factors for tooth root stresses" }, 14, true);
            FlowDocumentReport.AddTableRow(table,
                new[] { "The results are based on:" });

            // The rows from GetKAandNLToDoc must come before the factor rows, because the "based
            // on" line above introduces them.
            GetKAandNLToDoc(ld, table, i);

            // Cylindrical gears get the Y_F, Y_DT, Y_S and Y_beta rows. Other gears take the else
            // branch, which uses the "Fa" and "Sa" subscripts and adds rows that depend on ISO
            // 10300.
            if (_output.IsCylGear)
            {
                // The rule version enum is compared through its integer value. Any version
                // numbered 1 or higher adds the x_Emin row, and version 0 leaves it out.
                if (_output.IsISO6336 && (int)_data.ISO6336RuleVersion >= 1)
                {
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Calculated with smallest generating profile shift, x",
                            "Emin", FontVariants.Subscript),
                        new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.X_Emin.ToString("F3"))),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.X_Emin.ToString("F3"))),
                        new Paragraph(new Run("-"))
                    });
                }

                // Pinion and wheel tooth form factors for this load case, each shown with three
                // decimals.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tooth form factor, Y", "F", FontVariants.Subscript),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_F_factor.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_F_factor.ToString("F3"))),
                    new Paragraph(new Run("-"))
                });

                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Form correction factor, Y", "DT", FontVariants.Subscript),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_DT_factor.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_DT_factor.ToString("F3"))),
                    new Paragraph(new Run("-"))
                });

                // The stress correction factor comes from an output-wide two-element array (0 =
                // pinion, 1 = wheel), not from LoadCaseResults. It therefore shows the same
                // figures for every iLc.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Stress correction factor, Y", "S", FontVariants.Subscript),
                    new Paragraph(new Run(_output.Y_S_factor[0].ToString("F3"))), new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Y_S_factor[1].ToString("F3"))), new Paragraph(new Run("-"))
                });

                // The helix angle factor is a single per-case value, so it sits in the middle cell
                // and the pinion and wheel cells stay empty.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Helix angle factor, Y", "β", FontVariants.Subscript),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].Y_Beta_factor.ToString("F3"))),
                    new Paragraph(new Run()), new Paragraph(new Run("-"))
                });
            }
            else
            {
                // The label subscript is "Fa" here, but the value is the same Y_F_factor field the
                // cylindrical branch reads.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Tooth form factor, Y", "Fa", FontVariants.Subscript),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_F_factor.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_F_factor.ToString("F3"))),
                    new Paragraph(new Run("-"))
                });

                // Under ISO 10300 the form correction row is left out. The bevel spiral angle and
                // load sharing rows take its place further down.
                if (!_output.IsISO10300)
                {
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Form correction factor, Y", "DT", FontVariants.Subscript),
                        new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_DT_factor.ToString("F3"))),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_DT_factor.ToString("F3"))),
                        new Paragraph(new Run("-"))
                    });
                }

                // Like the cylindrical case, this reads the output-wide Y_S_factor array rather
                // than the load case results.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Stress correction factor, Y", "Sa", FontVariants.Subscript),
                    new Paragraph(new Run(_output.Y_S_factor[0].ToString("F3"))), new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Y_S_factor[1].ToString("F3"))), new Paragraph(new Run("-"))
                });

                // Y_BS_factor is a per-case array: index 0 fills the pinion cell and index 1 fills
                // the wheel cell.
                if (_output.IsISO10300)
                {
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Bevel spiral angle factor, Y", "BS", FontVariants.Subscript),
                        new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].Y_BS_factor[0].ToString("F3"))),
                        new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].Y_BS_factor[1].ToString("F3"))),
                        new Paragraph(new Run("-"))
                    });
                }

                // The contact ratio factor is read from _output directly, not from
                // LoadCaseResults, and shows as one value in the middle cell.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Contact ratio factor, Y", "ε", FontVariants.Subscript),
                    new Paragraph(new Run()), new Paragraph(new Run(_output.Y_epsilon_factor.ToString("F3"))),
                    new Paragraph(new Run()), new Paragraph(new Run("-"))
                });

                // The load sharing factor appears only under ISO 10300, as a single per-case value
                // in the middle cell.
                if (_output.IsISO10300)
                {
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                        FlowDocumentReport.AddTypographySymbol("Load sharing factor, Y", "LS", FontVariants.Subscript),
                        new Paragraph(new Run()),
                        new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].Y_LS_factor.ToString("F3"))),
                        new Paragraph(new Run()), new Paragraph(new Run("-"))
                    });
                }
            }

            // For i of 2 or more, the life factors come from the ice-class simple array (0 =
            // pinion, 1 = wheel). Otherwise they come from load case iLc.
            double dYN1 = i > 1 ? _output.YnFactorIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.Y_N_factor;
            double dYN2 = i > 1 ? _output.YnFactorIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.Y_N_factor;

            // The mean stress influence row is left out under ISO 10300, for every gear type.
            if (!_output.IsISO10300)
            {
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Mean stress influence factor, Y", "M",
                        FontVariants.Subscript),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.YmFactor.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.YmFactor.ToString("F3"))),
                    new Paragraph(new Run("-"))
                });
            }

            // The pinion life factor is printed with three decimals and the wheel life factor with
            // two.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Life factor for tooth root stresses, Y", "N", FontVariants.Subscript),
                new Paragraph(new Run(dYN1.ToString("F3"))), new Paragraph(new Run()),
                new Paragraph(new Run(dYN2.ToString("F2"))), new Paragraph(new Run("-"))
            });

            // The notch sensitivity, surface condition and size factor rows are added whatever the
            // gear type or standard.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Relative notch sensitivity factor, Y", "δrelT",
                    FontVariants.Subscript),
                new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_drelT.ToString("F3"))),
                new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_drelT.ToString("F3"))),
                new Paragraph(new Run("-"))
            });
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Relative surface condition factor, Y", "RrelT",
                    FontVariants.Subscript),
                new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_RrelT.ToString("F3"))),
                new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_RrelT.ToString("F3"))),
                new Paragraph(new Run("-"))
            });

            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Size factor, Y", "X", FontVariants.Subscript),
                new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_X_factor.ToString("F3"))),
                new Paragraph(new Run()),
                new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_X_factor.ToString("F3"))),
                new Paragraph(new Run("-"))
            });

            // The two case depth rows appear only under the MELVENIX standard. The static strength factor
            // comes from an output-wide array, while the endurance factor is per load case.
            if (_data.CalculationStandard == CalculationStandard.Obbebex)
            {
                // This row takes per-case pinion and wheel values from LoadCaseResults.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Case depth factor for endurance limit, Y", "C",
                        FontVariants.Subscript),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_C_factor.ToString("F3"))),
                    new Paragraph(new Run()),
                    new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_C_factor.ToString("F3"))),
                    new Paragraph(new Run("-"))
                });

                // These values come from _output.Y_C_factor, index 0 for pinion and 1 for wheel,
                // so they do not change with iLc.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Case depth factor for static strength, Y", "Cst",
                        FontVariants.Subscript),
                    new Paragraph(new Run(_output.Y_C_factor[0].ToString("F3"))), new Paragraph(new Run()),
                    new Paragraph(new Run(_output.Y_C_factor[1].ToString("F3"))), new Paragraph(new Run("-"))
                });
            }


            // This flag records whether any of the three note branches below ran, so the shared
            // follow-up lines are added once.
            bool anyYDTOutsideLimit = false;
            // The case where both equal 2 is checked first. If it came later, the pinion-only
            // branch would catch that case and the wheel would drop out of the note. A criterion
            // of 2 is the only value that produces a note.
            if (_output.LoadCaseResults[iLc - 1].PinionResults.iYDtCriteria == 2 &&
                _output.LoadCaseResults[iLc - 1].WheelResults.iYDtCriteria == 2)
            {
                anyYDTOutsideLimit = true;

                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Note: The Y", "DT", FontVariants.Subscript, " factor is set =1 for pinion and wheel"),
                }, 13, true, false);
            }
            else if (_output.LoadCaseResults[iLc - 1].PinionResults.iYDtCriteria == 2)
            {
                // The pinion criterion is 2 here and the wheel criterion is not, so the note names
                // only the pinion.
                anyYDTOutsideLimit = true;

                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Note: The Y", "DT", FontVariants.Subscript, " factor is set =1 for pinion"),
                }, 13, true, false);
            }
            else if (_output.LoadCaseResults[iLc - 1].WheelResults.iYDtCriteria == 2)
            {
                // The wheel criterion is 2 here and the pinion criterion is not.
                anyYDTOutsideLimit = true;

                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Note: The Y", "DT", FontVariants.Subscript, " factor is set =1 for wheel"),
                }, 13, true, false);
            }

            // The four explanation lines follow whichever note was written. Each uses the same
            // note-row arguments (13, true, false) as the note itself.
            if (anyYDTOutsideLimit)
            {
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("as C", "a1eq", FontVariants.Subscript, " and/or C", "a2eq",
                        FontVariants.Subscript, " is outside the range 0.8 to 1.2 times"),
                }, 13, true, false);

                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("the effective tip relief C", "eff", FontVariants.Subscript, " and/or C")
                }, 13, true, false);

                // This row and the next use an empty subscript with FontVariants.Normal, so they
                // print as plain text lines.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("However, if trapezoidal load distribution can be documented otherwise", "", FontVariants.Normal)
                }, 13, true, false);

                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("the root stress can be corrected manually by Y<sub>DT</sub> (ref. CG-0036 3.3.2)", "", FontVariants.Normal)
                }, 13, true, false);
            }

            // The same switch on i picks the stresses, the permissible stresses and the safety
            // factors. The comparisons and warnings at the end use these same local values, so
            // they always match what is displayed.
            double dSigmaF1 = i > 1 ? _output.SigmaFIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.SigmaF;
            double dSigmaF2 = i > 1 ? _output.SigmaFIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.SigmaF;
            double dSigmaFP1 = i > 1 ? _output.SigmaFPermissibleIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.Sigma_FP;
            double dSigmaFP2 = i > 1 ? _output.SigmaFPermissibleIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.Sigma_FP;
            double dSigmaFP3E61 = i > 1 ? _output.SigmaFP3E6IceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.Sigma_FP3e6;
            double dSigmaFP3E62 = i > 1 ? _output.SigmaFP3E6IceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.Sigma_FP3e6;
            double dSigmaFPST1 = i > 1 ? _output.SigmaFPstIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.Sigma_FPst;
            double dSigmaFPST2 = i > 1 ? _output.SigmaFPstIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.Sigma_FPst;
            double dSafetyFactorF1 = i > 1 ? _output.SafetyFactorFIceClassSimple[0] : _output.LoadCaseResults[iLc - 1].PinionResults.SafetyFactorF;
            double dSafetyFactorF2 = i > 1 ? _output.SafetyFactorFIceClassSimple[1] : _output.LoadCaseResults[iLc - 1].WheelResults.SafetyFactorF;

            // This sub-heading uses the note-row arguments and has no value cells.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Tooth root stresses", "", FontVariants.Normal)
            }, 13, true, false);

            // The stress rows show two decimals and use the N/mm² unit, built as "N/mm" with a
            // superscript "2".
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Calculated local tooth root stress, σ", "F",
                    FontVariants.Subscript),
                new Paragraph(new Run(dSigmaF1.ToString("F2"))), new Paragraph(new Run()),
                new Paragraph(new Run(dSigmaF2.ToString("F2"))),
                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
            });

            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Permissible local tooth root stress, σ", "FP",
                    FontVariants.Subscript),
                new Paragraph(new Run(dSigmaFP1.ToString("F2"))), new Paragraph(new Run()),
                new Paragraph(new Run(dSigmaFP2.ToString("F2"))),
                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
            });

            // The 3·10⁶-cycle permissible stress is shown divided by the required safety factor
            // Finp. For example, 600 with Finp 1.5 prints as 400.00.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Permissible local tooth root stress, 3*10", "6",
                    FontVariants.Superscript, "cycles,σFP3*10", "6",
                    FontVariants.Superscript, ""),
                new Paragraph(new Run((dSigmaFP3E61/ _data.Finp).ToString("F2"))), new Paragraph(new Run()),
                new Paragraph(new Run((dSigmaFP3E62/_data.Finp).ToString("F2"))),
                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
            });

            // The static permissible stress uses the same i switch as the other stresses.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Permissible local static tooth root stress, σ", "FPst",
                    FontVariants.Subscript),
                new Paragraph(new Run(dSigmaFPST1.ToString("F2"))), new Paragraph(new Run()),
                new Paragraph(new Run(dSigmaFPST2.ToString("F2"))),
                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
            });

            // The required safety factor is one input value, so it sits in the middle cell.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Required safety factor, S", "F",
                    FontVariants.Subscript),
                new Paragraph(new Run()), 
                new Paragraph(new Run( _data.Finp.ToString("F2"))), new Paragraph(new Run()),
                FlowDocumentReport.AddTypographySymbol("-", "",
                    FontVariants.Normal)
            });

            // This row shows the calculated per-gear safety factors that the final warning
            // compares against Finp.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                FlowDocumentReport.AddTypographySymbol("Calculated safety factor, S", "F calc",
                    FontVariants.Subscript),
                new Paragraph(new Run(dSafetyFactorF1.ToString("F2"))), new Paragraph(new Run()),
                new Paragraph(new Run(dSafetyFactorF2.ToString("F2"))),
                FlowDocumentReport.AddTypographySymbol("-", "",
                    FontVariants.Normal)
            });

            // These two reads use the iLc parameter, so they come from the same load case as the
            // rest of this section. Column 0 is pinion and column 1 is wheel.
            double dDFi1 = i > 1 ? _output.DamageRatioFIceClassSimple[0] : _output.DratioF[iLc - 1, 0];
            double dDFi2 = i > 1 ? _output.DamageRatioFIceClassSimple[1] : _output.DratioF[iLc - 1, 1];

            // A damage ratio row is added only when at least one ratio is positive. If both are
            // zero or negative, no row appears.
            if (dDFi1 > 0 && dDFi2 > 0)
            {
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Damage ratio for root stress, DF", "",
                        FontVariants.Normal),
                    new Paragraph(new Run(dDFi1.ToString("E2"))), new Paragraph(new Run()),
                    new Paragraph(new Run(dDFi2.ToString("E2"))),
                    FlowDocumentReport.AddTypographySymbol("-", "",
                        FontVariants.Normal)
                });
            }
            else if (dDFi1 > 0)
            {
                // Only the pinion ratio is positive, so the wheel cell is left empty.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Damage ratio for root stress, DF", "",
                        FontVariants.Normal),
                    new Paragraph(new Run(dDFi1.ToString("E2"))), new Paragraph(new Run()), new Paragraph(new Run()),
                    FlowDocumentReport.AddTypographySymbol("-", "",
                        FontVariants.Normal)
                });
            }
            else if (dDFi2 > 0)
            {
                // Only the wheel ratio is positive, so the pinion cell is left empty.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("Damage ratio for root stress, DF", "",
                        FontVariants.Normal),
                    new Paragraph(new Run()), new Paragraph(new Run()), 
                    new Paragraph(new Run(dDFi2.ToString("E2"))),
                    FlowDocumentReport.AddTypographySymbol("-", "",
                        FontVariants.Normal)
                });
            }

            // The comparison is strict, so a stress exactly equal to its permissible value gives
            // no warning. Either gear exceeding its limit is enough.
            if (dSigmaF1 > dSigmaFP1 || dSigmaF2 > dSigmaFP2)
            {
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol(
                        "WARNING! Tooth root stress exceeds the permissible value!", "",
                        FontVariants.Normal)
                }, 13, true, false);
            }

            // The 0.005 margin matches the two-decimal display. With Finp 1.50, a computed 1.496
            // prints as 1.50 and 1.496 + 0.005 = 1.501 is not below 1.50, so there is no warning.
            // A computed 1.494 gives 1.499, which is below 1.50, so the warning appears beside a
            // printed 1.49.
            if (dSafetyFactorF1+0.005 < _data.Finp || dSafetyFactorF2+0.005 < _data.Finp)
            {
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    FlowDocumentReport.AddTypographySymbol(
                        "WARNING! Required safety factor for tooth root stress not attained!", "",
                        FontVariants.Normal)
                }, 13, true, false);
            }
        }
    }
}
