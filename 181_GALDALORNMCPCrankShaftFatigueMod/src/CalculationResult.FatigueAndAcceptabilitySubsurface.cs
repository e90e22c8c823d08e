/*
 * Writes two subsurface sections of a crankshaft fatigue report into a WPF FlowDocument: a table
 * of fatigue strengths, then a criteria table followed by a conclusion table. Both methods take
 * the same builder and an isMELVENIX flag, which selects either the MELVENIX layout or the IACS
 * layout. Each method starts with a blank line and a heading before building its tables. A row
 * appears only when the location's relevance flag on the class is set, and oil bore rows also need
 * Model.Geometry.ShowOilBoreResults. Both methods only read result fields of the partial class and
 * format them with two decimals, symbols and pass or fail marks; neither method changes those
 * fields.
 */
using GALDALOR.NMCP.Common.Win;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Utility;
using System;
using System.Windows;
using System.Windows.Documents;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    public partial class CalculationResult
    {
        /// <summary>
        /// Generate Fatigue strength - subsurface
        /// </summary>
        private void AddFatigueStrengthSubsurface(FlowDocument builder, bool isMELVENIX)
        {
            #region table colum property

            // Fixed absolute widths for the four columns: label, symbol, value and unit. They add
            // up to 434 + 66 + 62 + 62 = 624, so changing one width changes the total width of the
            // table.
            double tableColum0Width = 434;

            double tableColum1Width = 66;

            double tableColum2Width = 62;
            double tableColum3Width = 62;

            #endregion table colum property

            #region Fatigue strength - subsurface

            // Only the MELVENIX branch uses this heading text; the IACS branch below writes its
            // own literal headings, so a wording change has to be made in both places.
            string strFatigueStrengthSubsurface = IsFatigueStrengthManualInput ? "Fatigue strength from testing - subsurface" : "Calculated fatigue strength - subsurface";
            // A blank line separates this section from whatever the builder already holds, and the
            // heading is written after it.
            FlowDocumentReport.AppendLine(builder);
            if (isMELVENIX == true)
            {
                // The heading gets a suffix that records both the method and whether the strengths
                // came from manual input, so the reader knows where the numbers came from.
                if (IsFatigueStrengthManualInput)
                {
                    FlowDocumentReport.WriteText(builder, strFatigueStrengthSubsurface + " (MELVENIX method- Manual Input)", true);
                }
                else
                {
                    FlowDocumentReport.WriteText(builder, strFatigueStrengthSubsurface + " (MELVENIX method)", true);
                }
            }
            else
            {
                // Under IACS, manual input switches the heading to the "from testing" wording and
                // can add the von Mises warning; calculated values get a single plain heading.
                if (IsFatigueStrengthManualInput)
                {
                    FlowDocumentReport.WriteText(builder, "Fatigue strength from testing - subsurface (IACS method - Manual Input)", true);

                    // The warning depends only on this flag, read from class state, and appears
                    // only for IACS manual input. The MELVENIX branch and calculated IACS values
                    // never print it.
                    if (ShowOutVonMisesCriterionWarning)
                    {
                        // The two WriteText calls make a two-line warning. The leading spaces on
                        // the second line indent it as a continuation of the first.
                        FlowDocumentReport.WriteText(builder, "Warning: The ratio between bending and torsion fatigue differs significantly from SQRT(3),");
                        FlowDocumentReport.WriteText(builder, "        one should consider replacing the use of the von Mises criterion with the Gough Pollard criterion.");
                    }
                }
                else
                {
                    FlowDocumentReport.WriteText(builder, "Calculated fatigue strength- subsurface (IACS method)", true);
                }
            }

            // The table is added to builder.Blocks before it has any rows. This fixes its position
            // in the document right after the heading, and rows added later still show because the
            // same Table object is filled in.
            var tableFatigue = new Table();
            builder.Blocks.Add(tableFatigue);
            tableFatigue.Columns.Add(new TableColumn());
            tableFatigue.Columns.Add(new TableColumn());
            tableFatigue.Columns.Add(new TableColumn());
            tableFatigue.Columns.Add(new TableColumn());
            tableFatigue.Columns[0].Width = new GridLength(tableColum0Width);
            tableFatigue.Columns[1].Width = new GridLength(tableColum1Width);
            tableFatigue.Columns[2].Width = new GridLength(tableColum2Width);
            tableFatigue.Columns[3].Width = new GridLength(tableColum3Width);
            tableFatigue.RowGroups.Add(new TableRowGroup());

            // A "T" suffix marks manually entered strengths in the symbol subscripts. For example,
            // "fTranH" becomes "fTranHT" with manual input and stays "fTranH" without it.
            string strTransistion = IsFatigueStrengthManualInput ? "T" : string.Empty;

            if (isMELVENIX == true)
            {
                //Crank Pin
                if (isCrankpinFilletSubsurfaceRelevant == true)
                {
                    // Each row has four cells in column order: the label, σ with a subscript, the
                    // value formatted with "F2", and N/mm with a superscript 2. For example,
                    // 123.456 prints as "123.46".
                    FlowDocumentReport.AddTableRow(tableFatigue,
                                   new Paragraph(new Run("MELVENIX Fatigue strength, bending, at transition zone (crankpin)")),
                                   FlowDocumentReport.AddTypographySymbol("σ", "fTranH" + strTransistion, FontVariants.Subscript),
                                   new Paragraph(new Run(dSigmaFH_Subsurface_MELVENIX.ToString("F2"))),
                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                               );
                    // The torsion row uses τ in place of σ but keeps the same subscript as the
                    // bending row, so the two rows differ only by the symbol and the value.
                    FlowDocumentReport.AddTableRow(tableFatigue,
                                   new Paragraph(new Run("MELVENIX Fatigue strength, torsion, at transition zone (crankpin)")),
                                   FlowDocumentReport.AddTypographySymbol("τ", "fTranH" + strTransistion, FontVariants.Subscript),
                                   new Paragraph(new Run(dTauFH_Subsurface_MELVENIX.ToString("F2"))),
                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                               );
                }

                //Journal Fillet
                if (isJournalFilletSubsurfaceRelevant == true)
                {
                    // Journal rows use the "G" subscripts where crankpin rows use "H". Otherwise
                    // they mirror the crankpin pair and depend only on the journal fillet
                    // relevance flag.
                    FlowDocumentReport.AddTableRow(tableFatigue,
                                   new Paragraph(new Run("MELVENIX Fatigue strength, bending, at transition zone (journal)")),
                                   FlowDocumentReport.AddTypographySymbol("σ", "fTranG" + strTransistion, FontVariants.Subscript),
                                   new Paragraph(new Run(dSigmaFG_Subsurface_MELVENIX.ToString("F2"))),
                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                               );
                    FlowDocumentReport.AddTableRow(tableFatigue,
                                   new Paragraph(new Run("MELVENIX Fatigue strength, torsion, at transition zone (journal)")),
                                   FlowDocumentReport.AddTypographySymbol("τ", "fTranG" + strTransistion, FontVariants.Subscript),
                                   new Paragraph(new Run(dTauFG_Subsurface_MELVENIX.ToString("F2"))),
                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                               );
                }

                // Oil bore rows need both the geometry switch and the location's relevance flag.
                // The MELVENIX branch lists the journal oil bore, while the IACS branch lists only the
                // crankpin oil bore.
                if (Model.Geometry.ShowOilBoreResults == true)
                {
                    //Crank Pin - Oil Bore
                    if (isCrankPinBearingSurfaceSubsurfaceRelevant == true)
                    {
                        // Oil bore rows give a single σ value with an "O" in the subscript and
                        // have no separate torsion row.
                        FlowDocumentReport.AddTableRow(tableFatigue,
                                       new Paragraph(new Run("MELVENIX Fatigue strength at transition zone (crankpin oil bore)")),
                                       FlowDocumentReport.AddTypographySymbol("σ", "fTranOH" + strTransistion, FontVariants.Subscript),
                                       new Paragraph(new Run(dSigmaFOH_Subsurface_MELVENIX.ToString("F2"))),
                                       FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                                   );
                    }

                    //Journal - Oil Bore
                    if (isJournalBearingSurfaceSubsurfaceRelevant == true)
                    {
                        FlowDocumentReport.AddTableRow(tableFatigue,
                                        new Paragraph(new Run("MELVENIX Fatigue strength at transition zone (journal oil bore - MELVENIX)")),
                                        FlowDocumentReport.AddTypographySymbol("σ", "fTranOG" + strTransistion, FontVariants.Subscript),
                                        new Paragraph(new Run(dSigmaFOG_Subsurface_MELVENIX.ToString("F2"))),
                                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                                    );
                        return;
                    }
                }
            }
            else
            {
                //Crank Pin
                if (isCrankpinFilletSubsurfaceRelevant == true)
                {
                    // Manual input under IACS gives separate bending and torsion rows, like the
                    // MELVENIX layout, with the label text reused and "MELVENIX" swapped for "IACS".
                    // Calculated values give a single row with a DW subscript.
                    if (IsFatigueStrengthManualInput)
                    {
                        // Here the bending value comes from the CIMAC-named field, while the label
                        // and symbol follow the MELVENIX pattern.
                        FlowDocumentReport.AddTableRow(tableFatigue,
                                       new Paragraph(new Run("MELVENIX Fatigue strength, bending, at transition zone (crankpin)".Replace("MELVENIX", "IACS"))),
                                       FlowDocumentReport.AddTypographySymbol("σ", "fTranH" + strTransistion, FontVariants.Subscript),
                                       new Paragraph(new Run(dSigmaDWH_Subsurface_CIMAC.ToString("F2"))),
                                       FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                                       );
                        FlowDocumentReport.AddTableRow(tableFatigue,
                                        new Paragraph(new Run("MELVENIX Fatigue strength, torsion, at transition zone (crankpin)".Replace("MELVENIX", "IACS"))),
                                        FlowDocumentReport.AddTypographySymbol("τ", "fTranH" + strTransistion, FontVariants.Subscript),
                                        new Paragraph(new Run(dTauFH_Subsurface_MELVENIX.ToString("F2"))),
                                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                                     );
                    }
                    else
                    {
                        // This is the calculated case, so strTransistion is empty and the
                        // subscript is exactly "fTranDWH".
                        FlowDocumentReport.AddTableRow(tableFatigue,
                                       new Paragraph(new Run("IACS Fatigue strength at transition zone (crankpin)")),
                                       FlowDocumentReport.AddTypographySymbol("σ", "fTranDWH" + strTransistion, FontVariants.Subscript),
                                       new Paragraph(new Run(dSigmaDWH_Subsurface_CIMAC.ToString("F2"))),
                                       FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                                       );
                    }
                }

                //Journal Fillet
                if (isJournalFilletSubsurfaceRelevant == true)
                {
                    // The journal fillet uses the same manual and calculated split as the crankpin
                    // fillet, with "G" subscripts and the DWG field for bending.
                    if (IsFatigueStrengthManualInput)
                    {
                        FlowDocumentReport.AddTableRow(tableFatigue,
                                    new Paragraph(new Run("MELVENIX Fatigue strength, bending, at transition zone (journal)".Replace("MELVENIX", "IACS"))),
                                    FlowDocumentReport.AddTypographySymbol("σ", "fTranG" + strTransistion, FontVariants.Subscript),
                                    new Paragraph(new Run(dSigmaDWG_Subsurface_CIMAC.ToString("F2"))),
                                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                                );
                        FlowDocumentReport.AddTableRow(tableFatigue,
                                    new Paragraph(new Run("MELVENIX Fatigue strength, torsion, at transition zone (journal)".Replace("MELVENIX", "IACS"))),
                                    FlowDocumentReport.AddTypographySymbol("τ", "fTranG" + strTransistion, FontVariants.Subscript),
                                    new Paragraph(new Run(dTauFG_Subsurface_MELVENIX.ToString("F2"))),
                                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                                );
                    }
                    else
                    {
                        // The single calculated row for the journal gets the subscript "fTranDWG",
                        // because strTransistion is empty here.
                        FlowDocumentReport.AddTableRow(tableFatigue,
                                    new Paragraph(new Run("IACS Fatigue strength at transition zone (journal)")),
                                        FlowDocumentReport.AddTypographySymbol("σ", "fTranDWG" + strTransistion, FontVariants.Subscript),
                                        new Paragraph(new Run(dSigmaDWG_Subsurface_CIMAC.ToString("F2"))),
                                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                                );
                    }
                }

                //Crank Pin - Oil Bore
                if (Model.Geometry.ShowOilBoreResults == true && isCrankPinBearingSurfaceSubsurfaceRelevant == true)
                {
                    // This row chooses its own subscript instead of appending strTransistion:
                    // "fTranOHT" for manual input and "fTranDWOH" otherwise. The value field is
                    // the same in both cases.
                    string strDWOH = IsFatigueStrengthManualInput ? "OHT" : "DWOH";
                    FlowDocumentReport.AddTableRow(tableFatigue,
                                   new Paragraph(new Run("IACS Fatigue strength at transition zone (crankpin oil bore)")),
                                   FlowDocumentReport.AddTypographySymbol("σ", "fTran" + strDWOH, FontVariants.Subscript),
                                   new Paragraph(new Run(dSigmaDWOH_Subsurface_CIMAC.ToString("F2"))),
                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)
                               );
                }
            }
            #endregion Fatigue strength - subsurface
        }

        /// <summary>
        /// Generate acceptability criteria - subsurface
        /// </summary>
        private void AddAcceptabilityCriteriaSubsurface(FlowDocument builder, bool isMELVENIX)
        {
            #region table colum property

            // The criteria table widths add up to 260 + 149 + 149 + 62 = 620, and the conclusion
            // table widths below add up to 558 + 62 = 620. Both tables therefore have the same
            // total width, and that holds only if the two sets of widths are changed together.
            double tableColum0Width = 260;

            double tableColum1Width = 149;
            double tableColum2Width = 149;
            double tableColum3Width = 62;

            double tableColum2_0Width = 558;
            double tableColum2_1Width = 62;

            #endregion table colum property

            #region Acceptability criteria - subsurface section

            // Shared heading stem; the method name is appended in the branch below.
            string strAcceptabilityCriteriaS = "Acceptability criteria - subsurface";

            // As in the fatigue section, a blank line comes before the heading so the two sections
            // are kept apart.
            FlowDocumentReport.AppendLine(builder);
            if (isMELVENIX == true)
            {
                FlowDocumentReport.WriteText(builder, strAcceptabilityCriteriaS + " (MELVENIX method)", true);
            }
            else
            {
                FlowDocumentReport.WriteText(builder, strAcceptabilityCriteriaS + " (IACS method)", true);
            }

            if (isMELVENIX == true)
            {
                // The MELVENIX factor text and the IACS Q threshold both print 1.15. The checks below
                // repeat the literal, so a new value has to be set in every place.
                FlowDocumentReport.WriteText(builder, "The fatigue criteria is calculated with a minimum safety factor of S = " + 1.15.ToString() + ".");
                // The MELVENIX rule is a less-than-or-equal comparison of Actual against Required.
                // The per-location checks below implement it on values rounded to two decimals.
                FlowDocumentReport.WriteText(builder, "The criteria is fulfilled when 'Actual' <= 'Required'.");
            }
            else
            {
                // double.ToString() uses the current culture, so the threshold can print as "1,15"
                // where the decimal separator is a comma.
                FlowDocumentReport.WriteText(builder, "The criteria is fulfilled when Q >= " + 1.15.ToString() + ".");
            }

            // Like the fatigue table, this table goes into the document before its rows. The
            // header row is added next, and the location rows are added further down, after the
            // conclusion table has been created.
            var tableCriteria = new Table();
            builder.Blocks.Add(tableCriteria);
            tableCriteria.Columns.Add(new TableColumn());
            tableCriteria.Columns.Add(new TableColumn());
            tableCriteria.Columns.Add(new TableColumn());
            tableCriteria.Columns.Add(new TableColumn());
            tableCriteria.Columns[0].Width = new GridLength(tableColum0Width);
            tableCriteria.Columns[1].Width = new GridLength(tableColum1Width);
            tableCriteria.Columns[2].Width = new GridLength(tableColum2Width);
            tableCriteria.Columns[3].Width = new GridLength(tableColum3Width);
            tableCriteria.RowGroups.Add(new TableRowGroup());

            // The MELVENIX layout compares an actual value with a required one. The IACS layout shows
            // the factor Q against the fixed 1.15, so the second header changes with the method.
            string strSide = isMELVENIX ? "Actual" : "Q";
            // AddTableRow returns the row element, so setting FontWeight on the result makes only
            // the header bold.
            FlowDocumentReport.AddTableRow(tableCriteria, new string[] { "Parameter name", strSide, "Required", "Status" })
                .FontWeight = FontWeights.Bold;

            #region second table

            // The conclusion heading and table are appended after the criteria table, which is
            // already in Blocks. Rows added to the criteria table afterwards still appear above
            // this heading.
            FlowDocumentReport.AppendLine(builder);
            FlowDocumentReport.WriteText(builder, "Conclusion of acceptability criteria- subsurface", true);

            // Each location block below writes one row into the criteria table and one or more
            // rows into this two-column conclusion table. Both use the same check, so the two
            // tables always show the same verdict.
            var tableCriteriaSecond = new Table();
            builder.Blocks.Add(tableCriteriaSecond);
            tableCriteriaSecond.Columns.Add(new TableColumn());
            tableCriteriaSecond.Columns.Add(new TableColumn());
            tableCriteriaSecond.Columns[0].Width = new GridLength(tableColum2_0Width);
            tableCriteriaSecond.Columns[1].Width = new GridLength(tableColum2_1Width);
            tableCriteriaSecond.RowGroups.Add(new TableRowGroup());

            // In the MELVENIX branch the crankpin fillet depends only on relevance, the journal
            // fillet also needs a solid forged crankshaft, and the oil bores also need the oil
            // bore switch.
            if (isMELVENIX == true)
            {
                if (isCrankpinFilletSubsurfaceRelevant == true)
                {
                    // The fillet check passes only when Actual is above zero and rounded Actual is
                    // at most rounded Required. For example, 1.234 against 1.23 passes, because
                    // both round to 1.23, and an Actual of 0 always fails.
                    var check = dCritertiaLeftSideH_Subsurface_MELVENIX > 0 && Math.Round(dCritertiaLeftSideH_Subsurface_MELVENIX, 2) <= Math.Round(dCritertiaRightSideH_Subsurface_MELVENIX, 2);
                    // The label, Actual and Required go in as strings, and the status cell is the
                    // symbol built from check.
                    FlowDocumentReport.AddTableRow(tableCriteria,
                                   new string[] {
                                   "MELVENIX Criteria in crankpin fillet",
                                   dCritertiaLeftSideH_Subsurface_MELVENIX.ToString("F2"),
                                   dCritertiaRightSideH_Subsurface_MELVENIX.ToString("F2")},
                                   FlowDocumentReport.AddCriterionSymbol(check),
                                   13, false, -1, TextAlignment.Center
                               );
                    // The safety factor is rounded with Math.Round and printed without a format
                    // string, so 1.5 shows as "1.5" and not "1.50".
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                   new string[] {
                                    "MELVENIX Criteria in crankpin fillet (S = " + Math.Round(dSH_Subsurface_MELVENIX, 2).ToString() + ").",
                                        },
                                   FlowDocumentReport.AddCriterionSymbol(check),
                                   13, false, -1, TextAlignment.Center
                               );
                    // This row holds a Paragraph with a superscript 2 on N/mm. The stress text
                    // itself comes from ShowAllowableStress.
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                new Paragraph[] {
                                    FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(dTauHAllowable_Subsurface_MELVENIX) + " N/mm", "2", FontVariants.Superscript),
                                        }
                               );
                    // The empty row is a spacer that separates this location's group from the next
                    // one in the conclusion table.
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                        new string[] { string.Empty });
                }

                // The journal fillet criterion needs a solid forged crankshaft as well as
                // relevance. The fatigue strength table above lists journal rows on relevance
                // alone.
                if (Model.Geometry.Type == CrankShaftType.SolidForged && isJournalFilletSubsurfaceRelevant == true)
                {
                    // Same rule as the crankpin fillet: a positive Actual that, rounded to two
                    // decimals, is at most the rounded Required.
                    var check = dCritertiaLeftSideG_Subsurface_MELVENIX > 0 && Math.Round(dCritertiaLeftSideG_Subsurface_MELVENIX, 2) <= Math.Round(dCritertiaRightSideG_Subsurface_MELVENIX, 2);
                    FlowDocumentReport.AddTableRow(tableCriteria,
                                   new string[] {
                                   "MELVENIX Criteria in journal fillet",
                                   dCritertiaLeftSideG_Subsurface_MELVENIX.ToString("F2"),
                                   dCritertiaRightSideG_Subsurface_MELVENIX.ToString("F2")
                                   },
                                   FlowDocumentReport.AddCriterionSymbol(check),
                                   13, false, -1, TextAlignment.Center);
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                   new string[] {
                                    "MELVENIX Criteria in journal fillet (S = " + Math.Round(dSG_Subsurface_MELVENIX, 2).ToString() + ").",
                                        },
                                   FlowDocumentReport.AddCriterionSymbol(check),
                                   13, false, -1, TextAlignment.Center
                               );
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                new Paragraph[] {
                                    FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(dTauGAllowable_Subsurface_MELVENIX) + " N/mm", "2", FontVariants.Superscript),
                                    }
                               );
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                        new string[] { string.Empty });
                }

                // Oil bore criteria need the geometry switch first; after that, each bore also
                // needs its own relevance flag.
                if (Model.Geometry.ShowOilBoreResults == true)
                {
                    if (isCrankPinBearingSurfaceSubsurfaceRelevant == true)
                    {
                        // The oil bore check has no test for a positive Actual. For example, an
                        // Actual of 0 against a Required of 2.00 passes.
                        var check = Math.Round(dCritertiaLeftSideOH_Subsurface_MELVENIX, 2) <= Math.Round(dCritertiaRightSideOH_Subsurface_MELVENIX, 2);
                        FlowDocumentReport.AddTableRow(tableCriteria,
                                       new string[] {
                                   "MELVENIX Criteria in crankpin oil bore",
                                   dCritertiaLeftSideOH_Subsurface_MELVENIX.ToString("F2"),
                                   dCritertiaRightSideOH_Subsurface_MELVENIX.ToString("F2")},
                                       FlowDocumentReport.AddCriterionSymbol(check),
                                       13, false, -1, TextAlignment.Center
                                   );
                        FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                   new string[] {
                                    "MELVENIX Criteria in crankpin oil bore (S = " + Math.Round(dSOH_Subsurface_MELVENIX, 2).ToString() + ").",
                                        },
                                   FlowDocumentReport.AddCriterionSymbol(check),
                                   13, false, -1, TextAlignment.Center
                               );
                        // The allowable torsional stress row for the crankpin oil bore is added
                        // only for four-stroke engines, but the spacer after it is added either
                        // way.
                        if (isFourStroke == true)
                        {
                            FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                    new Paragraph[] {
                                    FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(dTauOHAllowable_Subsurface_MELVENIX) +" N/mm", "2", FontVariants.Superscript),
                                        }
                                   );
                        }
                        FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                        new string[] { string.Empty });
                    }

                    if (isJournalBearingSurfaceSubsurfaceRelevant == true)
                    {
                        // An Actual of exactly 0 with a non-zero Required shows an exclamation
                        // mark in both tables instead of a pass or fail symbol. For example,
                        // Actual 0 with Required 2.5 takes this path.
                        if (dCritertiaLeftSideOG_Subsurface_MELVENIX == 0 && dCritertiaRightSideOG_Subsurface_MELVENIX != 0)
                        {
                            FlowDocumentReport.AddTableRow(tableCriteria,
                                           new string[] {
                                    "MELVENIX Criteria in journal oil bore",
                                   dCritertiaLeftSideOG_Subsurface_MELVENIX.ToString("F2"),
                                   dCritertiaRightSideOG_Subsurface_MELVENIX.ToString("F2")},
                                    FlowDocumentReport.AddExclamationMark(),
                                   13, false, -1, TextAlignment.Center
                                   );
                            FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                      new string[] {
                                    "MELVENIX Criteria in journal oil bore (S = " + Math.Round(dSOG_Subsurface_MELVENIX, 2).ToString() + ").",
                                        },
                                      FlowDocumentReport.AddExclamationMark(),
                                      13, false, -1, TextAlignment.Center
                                               );
                        }
                        else
                        {
                            // The else path covers any non-zero Actual and also the case where
                            // both sides are 0, which passes because 0 <= 0.
                            var check = Math.Round(dCritertiaLeftSideOG_Subsurface_MELVENIX, 2) <= Math.Round(dCritertiaRightSideOG_Subsurface_MELVENIX, 2);
                            FlowDocumentReport.AddTableRow(tableCriteria,
                                           new string[] {
                                    "MELVENIX Criteria in journal oil bore",
                                   dCritertiaLeftSideOG_Subsurface_MELVENIX.ToString("F2"),
                                   dCritertiaRightSideOG_Subsurface_MELVENIX.ToString("F2")},
                                    FlowDocumentReport.AddCriterionSymbol(check),
                                   13, false, -1, TextAlignment.Center
                                   );
                            FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                       new string[] {
                                        "MELVENIX Criteria in journal oil bore (S = " + Math.Round(dSOG_Subsurface_MELVENIX, 2).ToString() + ").",
                                        },
                                       FlowDocumentReport.AddCriterionSymbol(check),
                                       13, false, -1, TextAlignment.Center
                                   );
                        }

                        // The journal oil bore allowable stress row also depends on isFourStroke.
                        // This row is written after the verdict rows from either path above.
                        if (isFourStroke == true)
                        {
                            FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                            new Paragraph[] {
                                    FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(dTauOGAllowable_Subsurface_MELVENIX) +" N/mm", "2", FontVariants.Superscript),
                                });
                        }
                    }
                }
                // This final spacer closes the MELVENIX conclusion table. In the journal oil bore case
                // it is the only spacer after that group, because that block adds none of its own.
                FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                        new string[] { string.Empty });
            }
            else
            {
                if (isCrankpinFilletSubsurfaceRelevant == true)
                {
                    // Both Q and the threshold are rounded to two decimals before the comparison,
                    // so a Q of 1.149 passes if SafetyFactor_CIMAC rounds to 1.15. The Required
                    // column shows the literal 1.15, not this field.
                    var check = Math.Round(dQH_Subsurface_CIMAC, 2) >= Math.Round(Utility.SafetyFactor_CIMAC, 2);

                    // In IACS rows, the second column holds Q and the third holds the fixed
                    // required value. This matches the "Q" header chosen above.
                    FlowDocumentReport.AddTableRow(tableCriteria,
                                   new string[] {
                                   "IACS Acceptability factor in crankpin fillet",
                                   dQH_Subsurface_CIMAC.ToString("F2"),
                                   1.15.ToString()
                                   },
                                   FlowDocumentReport.AddCriterionSymbol(check),
                                   13, false, -1, TextAlignment.Center
                               );
                    // Q is rounded and printed without a format string, so 1.2 shows as "1.2",
                    // while the criteria table shows "1.20" through "F2".
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                   new string[] {
                                    "IACS Acceptability factor in crankpin fillet (Q = " + Math.Round(dQH_Subsurface_CIMAC, 2).ToString() + ").",
                                        },
                                   FlowDocumentReport.AddCriterionSymbol(check),
                                   13, false, -1, TextAlignment.Center
                               );
                    // The crankpin fillet always gets an allowable torsional stress row, with no
                    // four-stroke condition, followed by a spacer.
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                new Paragraph[] {
                                    FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(dTauHAllowable_Subsurface_CIMAC) + " N/mm", "2", FontVariants.Superscript),
                                        }
                               );
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                        new string[] { string.Empty });
                }

                // The same forged and machined condition as in the MELVENIX branch governs the IACS
                // journal fillet row.
                if (Model.Geometry.Type == CrankShaftType.SolidForged && isJournalFilletSubsurfaceRelevant == true)
                {
                    // The journal Q uses the same rounded comparison against SafetyFactor_CIMAC as
                    // the crankpin.
                    var check = Math.Round(dQG_Subsurface_CIMAC, 2) >= Math.Round(Utility.SafetyFactor_CIMAC, 2);
                    FlowDocumentReport.AddTableRow(tableCriteria,
                                   new string[] {
                                   "IACS Acceptability factor in journal fillet",
                                   dQG_Subsurface_CIMAC.ToString("F2"),
                                   1.15.ToString()
                                   },
                                   FlowDocumentReport.AddCriterionSymbol(check),
                                   13, false, -1, TextAlignment.Center);
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                   new string[] {
                                    "IACS Acceptability factor in journal fillet (Q = " + Math.Round(dQG_Subsurface_CIMAC, 2).ToString() + ").",
                                        },
                                   FlowDocumentReport.AddCriterionSymbol(check),
                                   13, false, -1, TextAlignment.Center
                               );
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                new Paragraph[] {
                                    FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(dTauGAllowable_Subsurface_CIMAC) + " N/mm", "2", FontVariants.Superscript),
                                    }
                               );
                    FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                        new string[] { string.Empty });
                }

                // This branch adds no closing spacer after the last group, unlike the MELVENIX branch.
                if (Model.Geometry.ShowOilBoreResults == true)
                {
                    // Unlike the MELVENIX branch, the IACS criteria cover only the crankpin oil
                    // bore and have no journal oil bore block.
                    if (isCrankPinBearingSurfaceSubsurfaceRelevant == true)
                    {
                        // Same rounded Q comparison as the fillets; a Q that rounds below 1.15
                        // fails.
                        var check = Math.Round(dQOH_Subsurface_CIMAC, 2) >= Math.Round(Utility.SafetyFactor_CIMAC, 2);
                        FlowDocumentReport.AddTableRow(tableCriteria,
                                       new string[] {
                                   "IACS Acceptability factor in crankpin oil bore",
                                   dQOH_Subsurface_CIMAC.ToString("F2"),
                                   1.15.ToString()},
                                       FlowDocumentReport.AddCriterionSymbol(check),
                                       13, false, -1, TextAlignment.Center
                                   );
                        FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                   new string[] {
                                    "IACS Acceptability factor in crankpin oil bore (Q = " + Math.Round(dQOH_Subsurface_CIMAC, 2).ToString() + ").",
                                        },
                                   FlowDocumentReport.AddCriterionSymbol(check),
                                   13, false, -1, TextAlignment.Center
                               );
                        // As in the MELVENIX branch, the allowable stress row for the oil bore
                        // appears only for four-stroke engines.
                        if (isFourStroke == true)
                        {
                            FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                    new Paragraph[] {
                                    FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(dTauOHAllowable_Subsurface_CIMAC) + " N/mm", "2", FontVariants.Superscript),
                                        }
                                   );
                        }
                        // This spacer ends the crankpin oil bore group, and it is the last row
                        // this branch adds to the conclusion table.
                        FlowDocumentReport.AddTableRow(tableCriteriaSecond,
                                        new string[] { string.Empty });
                    }
                }
            }

            #endregion second table

            #endregion Acceptability criteria section
        }
    }
}
