/*
 * Writes the fatigue and acceptability sections of a crankshaft fatigue report into a WPF
 * FlowDocument, branching on whether the MELVENIX or the IACS method is in use. Each of the three
 * private methods appends a heading and one or more tables straight to builder.Blocks, filling
 * them from result fields of this CalculationResult. Stresses are formatted to two decimals with
 * an N/mm² unit cell. Shared model state decides which rows appear:
 * Model.Geometry.ShowOilBoreResults adds oil bore rows, the crankshaft type adds journal fillet
 * rows, and isFourStroke adds allowable torsional stress lines for oil bores. The methods keep no
 * state between calls, so the section order in the report follows only the order in which they are
 * called.
 */
#region

using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model;
using System;
using System.Windows;
using System.Windows.Documents;

#endregion

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    /// <summary>
    ///     A class that encompasses the calculation result of a fatigue calculation.
    /// </summary>
    public partial class CalculationResult
    {
        /// <summary>
        ///     Adds the equivalent alternating stress by the selected method.
        /// </summary>
        /// <param name="builder">Specifies the table to be generated.</param>
        /// <param name="isMELVENIX">If <c>true</c> MELVENIX method is implemented.</param>
        private void AddEquivalentAlternatingStress(FlowDocument builder, bool isMELVENIX)
        {
            // The MELVENIX method writes nothing in this section, so a MELVENIX report has no equivalent
            // alternating stress heading or table at all.
            if (!isMELVENIX)
            {
                // The four widths add up to 620 (434 + 62 × 3), the same total used by every table
                // in this file, so the sections line up on the page.
                double col1 = 434;
                double col2 = 62;
                double col3 = 62;
                double col4 = 62;

                FlowDocumentReport.AppendLine(builder);
                // The heading is written before the table is created, so it sits directly above
                // the table in the document.
                FlowDocumentReport.WriteText(builder, "Calculated equivalent alternating stresses", true);
                Table table = new Table();
                // The table goes into the document while it is still empty. Rows added afterwards
                // still show up in place because the same Table object is already held in
                // builder.Blocks.
                builder.Blocks.Add(table);
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                table.Columns[0].Width = new GridLength(col1);
                table.Columns[1].Width = new GridLength(col2);
                table.Columns[2].Width = new GridLength(col3);
                table.Columns[3].Width = new GridLength(col4);
                // Each table here gets exactly one row group before any row is added through
                // FlowDocumentReport.AddTableRow.
                table.RowGroups.Add(new TableRowGroup());

                // Each row has four cells: a label, the symbol with its subscript, the value and
                // the unit with a superscript 2. F2 gives two decimals in the current culture, so
                // 123.456 shows as "123.46", or "123,46" under a comma-decimal culture.
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("IACS Equivalent alternating stress for crankpin")),
                                                           FlowDocumentReport.AddTypographySymbol("σ", "VH", FontVariants.Subscript),
                                                           new Paragraph(new Run(this.dSigmaVH_CIMAC.ToString("F2"))),
                                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("IACS Equivalent alternating stress for journal")),
                                                           FlowDocumentReport.AddTypographySymbol("σ", "VG", FontVariants.Subscript),
                                                           new Paragraph(new Run(this.dSigmaVG_CIMAC.ToString("F2"))),
                                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                // The oil bore row appears only when the geometry flag is set. This section has no
                // journal oil bore row, even when the flag is set.
                if (Model.Geometry.ShowOilBoreResults)
                {
                    FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("IACS Equivalent alternating stress for crankpin oil bore")),
                                                               FlowDocumentReport.AddTypographySymbol("σ", "VOH", FontVariants.Subscript),
                                                               new Paragraph(new Run(this.dSigmaVOH_CIMAC.ToString("F2"))),
                                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }
            }
        }

        /// <summary>
        ///     Adds general data for fatigue strength.
        /// </summary>
        /// <param name="builder">Specifies the table to be generated.</param>
        /// <param name="isMELVENIX">If <c>true</c> MELVENIX method is implemented.</param>
        private void AddFatigueStrength(FlowDocument builder, bool isMELVENIX)
        {
            // Same 620 total width as the equivalent alternating stress table, so the two tables
            // align.
            double col1 = 434;
            double col2 = 62;
            double col3 = 62;
            double col4 = 62;

            FlowDocumentReport.AppendLine(builder);
            // The heading is picked from four texts: the method and whether the fatigue strength
            // was entered by hand.
            if (isMELVENIX)
            {
                if (IsFatigueStrengthManualInput)
                {
                    FlowDocumentReport.WriteText(builder, "Fatigue strength from testing (MELVENIX method- Manual Input)", true);
                }
                else
                {
                    FlowDocumentReport.WriteText(builder, "Calculated fatigue strength (MELVENIX method)", true);
                }
            }
            else
            {
                if (IsFatigueStrengthManualInput)
                {
                    FlowDocumentReport.WriteText(builder, "Fatigue strength from testing (IACS method - Manual Input)", true);

                    // The von Mises warning appears only for IACS with manual input. The MELVENIX
                    // manual branch never shows it, whatever the flag says.
                    if (ShowOutVonMisesCriterionWarning)
                    {
                        // The two lines are written as plain text, not as headings. The second
                        // line starts with spaces so it reads as a continuation of the first.
                        FlowDocumentReport.WriteText(builder, "Warning: The ratio between bending and torsion fatigue differs significantly from SQRT(3),", false);
                        FlowDocumentReport.WriteText(builder, "        one should consider replacing the use of the von Mises criterion with the Gough Pollard criterion.", false);
                    }
                }
                else
                {
                    FlowDocumentReport.WriteText(builder, "Calculated fatigue strength (IACS method)", true);
                }
            }

            Table table = new Table();
            builder.Blocks.Add(table);
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns[0].Width = new GridLength(col1);
            table.Columns[1].Width = new GridLength(col2);
            table.Columns[2].Width = new GridLength(col3);
            table.Columns[3].Width = new GridLength(col4);
            table.RowGroups.Add(new TableRowGroup());

            // The suffix marks hand-entered values in every symbol below. For example "fH" becomes
            // "fHT" with manual input, and stays "fH" when the suffix is the empty string.
            var manual = IsFatigueStrengthManualInput ? "T" : string.Empty;

            // IACS only values are required for IACS.
            if (isMELVENIX)
            {
                // The MELVENIX table lists bending strength for crankpin and journal, then two
                // optional oil bore rows, then torsional strength for crankpin and journal. That
                // gives four rows, or six with oil bore results.
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("MELVENIX Fatigue bending strength (crankpin)")),
                                                           FlowDocumentReport.AddTypographySymbol("σ", "fH" + manual, FontVariants.Subscript),
                                                           new Paragraph(new Run(this.dSigmaFH_MELVENIX.ToString("F2"))),
                                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("MELVENIX Fatigue bending strength (journal)")),
                                                           FlowDocumentReport.AddTypographySymbol("σ", "fG" + manual, FontVariants.Subscript),
                                                           new Paragraph(new Run(this.dSigmaFG_MELVENIX.ToString("F2"))),
                                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                if (Model.Geometry.ShowOilBoreResults)
                {
                    // The MELVENIX branch lists both the crankpin and the journal oil bore strengths.
                    // The IACS branch below lists only the crankpin oil bore.
                    FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("MELVENIX Fatigue bending strength (crankpin oil bore)")),
                                                               FlowDocumentReport.AddTypographySymbol("σ", "fO" + manual, FontVariants.Subscript),
                                                               new Paragraph(new Run(this.dSigmaFOH_MELVENIX.ToString("F2"))),
                                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    // The journal oil bore subscript is "fOG", while the crankpin oil bore uses
                    // "fO" and not "fOH".
                    FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("MELVENIX Fatigue bending strength (journal oil bore)")),
                                                               FlowDocumentReport.AddTypographySymbol("σ", "fOG" + manual, FontVariants.Subscript),
                                                               new Paragraph(new Run(this.dSigmaFOG_MELVENIX.ToString("F2"))),
                                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }
                // The MELVENIX torsional rows appear for both manual and calculated input, unlike
                // the IACS torsional rows below.
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("MELVENIX Fatigue torsional strength (crankpin)")),
                                                           FlowDocumentReport.AddTypographySymbol("τ", "fH" + manual, FontVariants.Subscript),
                                                           new Paragraph(new Run(this.dTauFH_MELVENIX.ToString("F2"))),
                                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("MELVENIX Fatigue torsional strength (journal)")),
                                                           FlowDocumentReport.AddTypographySymbol("τ", "fG" + manual, FontVariants.Subscript),
                                                           new Paragraph(new Run(this.dTauFG_MELVENIX.ToString("F2"))),
                                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
            }
            else
            {
                // The IACS rows take their values from the _CIMAC fields. Their subscripts use DWC
                // for crankpin and DWJ for journal, plus the manual suffix.
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("IACS Fatigue bending strength (crankpin)")),
                                                           FlowDocumentReport.AddTypographySymbol("σ", "DWC" + manual, FontVariants.Subscript),
                                                           new Paragraph(new Run(this.dSigmaDWH_CIMAC.ToString("F2"))),
                                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("IACS Fatigue bending strength (journal)")),
                                                           FlowDocumentReport.AddTypographySymbol("σ", "DWJ" + manual, FontVariants.Subscript),
                                                           new Paragraph(new Run(this.dSigmaDWG_CIMAC.ToString("F2"))),
                                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                if (Model.Geometry.ShowOilBoreResults)
                {
                    FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("IACS Fatigue bending strength (crankpin oil bore)")),
                                                               FlowDocumentReport.AddTypographySymbol("σ", "DWO" + manual, FontVariants.Subscript),
                                                               new Paragraph(new Run(this.dSigmaDWOH_CIMAC.ToString("F2"))),
                                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }
                // The IACS torsional strengths are listed only for manual input. A calculated IACS
                // report therefore shows two bending rows, or three with the oil bore.
                if (IsFatigueStrengthManualInput)
                {
                    FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("IACS Fatigue torsional strength (crankpin)")),
                                                               FlowDocumentReport.AddTypographySymbol("τ", "DWC" + manual, FontVariants.Subscript),
                                                               new Paragraph(new Run(this.dTauDWH_CIMAC.ToString("F2"))),
                                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("IACS Fatigue torsional strength (journal)")),
                                                               FlowDocumentReport.AddTypographySymbol("τ", "DWJ" + manual, FontVariants.Subscript),
                                                               new Paragraph(new Run(this.dTauDWG_CIMAC.ToString("F2"))),
                                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }
            }
        }

        /// <summary>
        ///     Adds general data for allowable stresses.
        /// </summary>
        /// <param name="builder">Specifies the table to be generated.</param>
        /// <param name="isMELVENIX">If <c>true</c> MELVENIX method is implemented.</param>
        private void AddAcceptabilityCriteria(FlowDocument builder, bool isMELVENIX)
        {
            // The first table uses four columns totalling 620 (260 + 149 + 149 + 62). The
            // conclusion table below uses two columns, 558 + 62, with the same total.
            double col1 = 260;
            double col2 = 149;
            double col3 = 149;
            double col4 = 62;

            double cola = 558;
            double colb = 62;

            FlowDocumentReport.AppendLine(builder);
            if (isMELVENIX)
            {
                FlowDocumentReport.WriteText(builder, "Acceptability criteria (MELVENIX method)", true);
            }
            else
            {
                FlowDocumentReport.WriteText(builder, "Acceptability criteria (IACS method)", true);
            }
            // isMELVENIX is tested a second time here to add the explanation lines. The heading
            // check above only picks the title.
            if (isMELVENIX)
            {
                // 1.15.ToString() uses the current culture, so the text may show "1,15". The S
                // value shown in the conclusion rows is a separate field.
                FlowDocumentReport.WriteText(builder, "The fatigue criteria is calculated with a minimum safety factor of S = " + 1.15.ToString() + ".", false);
                FlowDocumentReport.WriteText(builder, "The criteria is fulfilled when 'Actual' <= 'Required'.", false);
            }
            else
            {
                // The printed threshold is the literal 1.15. The pass test below compares against
                // Utility.SafetyFactor_CIMAC instead.
                FlowDocumentReport.WriteText(builder, "The criteria is fulfilled when Q >= " + 1.15.ToString() + ".", false);
            }

            Table table = new Table();
            builder.Blocks.Add(table);
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns[0].Width = new GridLength(col1);
            table.Columns[1].Width = new GridLength(col2);
            table.Columns[2].Width = new GridLength(col3);
            table.Columns[3].Width = new GridLength(col4);
            table.RowGroups.Add(new TableRowGroup());
            // The second column header changes with the method. MELVENIX compares an actual value
            // against a required value, while IACS shows the factor Q against 1.15.
            string report = isMELVENIX ? "Actual" : "Q";

            // Only the header row is added here. AddTableRow returns the row, so the header can be
            // made bold. The data rows are added further down, inside the method branches.
            FlowDocumentReport.AddTableRow(table, "Parameter name", report, "Required", "Status").FontWeight = FontWeights.Bold;
            // The blank line and the conclusion heading go into the document after the first
            // table. Rows added to table later still appear inside that first table, above this
            // heading, because table is already in builder.Blocks.
            FlowDocumentReport.AppendLine(builder);

            // Acceptability criteria
            FlowDocumentReport.WriteText(builder, "Conclusion of acceptability criteria", true);
            // The conclusion table pairs a sentence with a status symbol. Allowable torsional
            // stress lines and empty rows also go into its first cell and act as separators.
            Table table1 = new Table();
            builder.Blocks.Add(table1);
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns[0].Width = new GridLength(cola);
            table1.Columns[1].Width = new GridLength(colb);
            table1.RowGroups.Add(new TableRowGroup());

            if (isMELVENIX)
            {
                // A location passes only if its left side is positive and, once both sides are
                // rounded to two decimals, does not exceed the right side. For example, 0.874
                // against 0.871 rounds to 0.87 and 0.87 and passes. A left side of 0 fails
                // whatever the right side is.
                bool IsPinSuccess = (this.dCritertiaLeftSideH_MELVENIX > 0) && Math.Round((this.dCritertiaLeftSideH_MELVENIX), 2) <= Math.Round((this.dCritertiaRightSideH_MELVENIX), 2);
                // The same boolean drives the symbol in both tables, so the detail row and the
                // conclusion row always agree.
                FlowDocumentReport.AddTableRow(table, new string[] { "MELVENIX Criteria in crankpin fillet", this.dCritertiaLeftSideH_MELVENIX.ToString("F2"), this.dCritertiaRightSideH_MELVENIX.ToString("F2") }, FlowDocumentReport.AddCriterionSymbol(IsPinSuccess));
                // Math.Round concatenated into a string uses the default ToString. So 1.2 prints
                // as "1.2", not "1.20" as F2 would give.
                FlowDocumentReport.AddTableRow(table1, new string[] { "MELVENIX Criteria in crankpin fillet (S = " + Math.Round(this.dSH_MELVENIX, 2) + ")." }, FlowDocumentReport.AddCriterionSymbol(IsPinSuccess));
                FlowDocumentReport.AddTableRow(table1, FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(this.dTauHAllowable_MELVENIX) + " N/mm", "2", FontVariants.Superscript));
                // The empty row separates one location's group of lines from the next in the
                // conclusion table.
                FlowDocumentReport.AddTableRow(table1, new string[] { string.Empty });

                // The journal fillet rows go into both tables only for the SolidForged crankshaft
                // type. For other types the journal fillet is simply left out of both tables.
                if (Model.Geometry.Type == Utility.CrankShaftType.SolidForged)
                {
                    bool IsJourSuccess = (this.dCritertiaLeftSideG_MELVENIX > 0) && Math.Round((this.dCritertiaLeftSideG_MELVENIX), 2) <= Math.Round((this.dCritertiaRightSideG_MELVENIX), 2);
                    FlowDocumentReport.AddTableRow(table, new string[] { "MELVENIX Criteria in journal fillet", this.dCritertiaLeftSideG_MELVENIX.ToString("F2"), this.dCritertiaRightSideG_MELVENIX.ToString("F2") }, FlowDocumentReport.AddCriterionSymbol(IsJourSuccess));
                    FlowDocumentReport.AddTableRow(table1, new string[] { "MELVENIX Criteria in journal fillet (S = " + Math.Round(this.dSG_MELVENIX, 2) + ")." }, FlowDocumentReport.AddCriterionSymbol(IsJourSuccess));
                    FlowDocumentReport.AddTableRow(table1, FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(this.dTauGAllowable_MELVENIX) + " N/mm", "2", FontVariants.Superscript));
                    FlowDocumentReport.AddTableRow(table1, new string[] { string.Empty });
                }

                if (Model.Geometry.ShowOilBoreResults)
                {
                    // The oil bore check has no positive left side condition. A left side of 0
                    // passes here whenever the right side rounds to 0 or more.
                    bool IsOilPinSuccess = Math.Round((this.dCritertiaLeftSideOH_MELVENIX), 2) <= Math.Round((this.dCritertiaRightSideOH_MELVENIX), 2);
                    FlowDocumentReport.AddTableRow(table, new string[] { "MELVENIX Criteria in crankpin oil bore", this.dCritertiaLeftSideOH_MELVENIX.ToString("F2"), this.dCritertiaRightSideOH_MELVENIX.ToString("F2") }, FlowDocumentReport.AddCriterionSymbol(IsOilPinSuccess));
                    FlowDocumentReport.AddTableRow(table1, new string[] { "MELVENIX Criteria in crankpin oil bore (S = " + Math.Round(this.dSOH_MELVENIX, 2) + ")." }, FlowDocumentReport.AddCriterionSymbol(IsOilPinSuccess));

                    // isFourStroke only decides whether the allowable stress line appears. The
                    // empty separator row below is always added.
                    if (isFourStroke)
                    {
                        FlowDocumentReport.AddTableRow(table1, FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(this.dTauOHAllowable_MELVENIX) + " N/mm", "2", FontVariants.Superscript));
                    }
                    FlowDocumentReport.AddTableRow(table1, new string[] { string.Empty });

                    // An exact zero on the left with a nonzero right side shows an exclamation
                    // mark in both tables instead of a pass or fail symbol. The test is an exact
                    // floating-point comparison, so a tiny nonzero left side takes the normal
                    // path.
                    if (this.dCritertiaLeftSideOG_MELVENIX == 0 && this.dCritertiaRightSideOG_MELVENIX != 0)
                    {
                        FlowDocumentReport.AddTableRow(table, new string[] { "MELVENIX Criteria in journal oil bore", this.dCritertiaLeftSideOG_MELVENIX.ToString("F2"), this.dCritertiaRightSideOG_MELVENIX.ToString("F2") }, FlowDocumentReport.AddExclamationMark());
                        FlowDocumentReport.AddTableRow(table1, new string[] { "MELVENIX Criteria in journal oil bore (S = " + Math.Round(this.dSOG_MELVENIX, 2) + ")." }, FlowDocumentReport.AddExclamationMark());
                    }
                    else
                    {
                        // This path also covers both sides being exactly zero. Then 0 <= 0 holds
                        // and the row passes.
                        bool IsOilJourSuccess = Math.Round((this.dCritertiaLeftSideOG_MELVENIX), 2) <= Math.Round((this.dCritertiaRightSideOG_MELVENIX), 2);
                        FlowDocumentReport.AddTableRow(table, new string[] { "MELVENIX Criteria in journal oil bore", this.dCritertiaLeftSideOG_MELVENIX.ToString("F2"), this.dCritertiaRightSideOG_MELVENIX.ToString("F2") }, FlowDocumentReport.AddCriterionSymbol(IsOilJourSuccess));
                        FlowDocumentReport.AddTableRow(table1, new string[] { "MELVENIX Criteria in journal oil bore (S = " + Math.Round(this.dSOG_MELVENIX, 2) + ")." }, FlowDocumentReport.AddCriterionSymbol(IsOilJourSuccess));
                    }

                    // This uses the same four-stroke condition as the crankpin oil bore. Note that
                    // the blank separator row for the journal oil bore is added only once, after
                    // the whole MELVENIX block.
                    if (isFourStroke)
                    {
                        FlowDocumentReport.AddTableRow(table1, FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(this.dTauOGAllowable_MELVENIX) + " N/mm", "2", FontVariants.Superscript));
                    }
                }

                // This closing blank row comes after all the MELVENIX locations. For oil bore results
                // it is the only separator after the journal oil bore entries.
                FlowDocumentReport.AddTableRow(table1, new string[] { string.Empty });
            }
            else
            {
                // The IACS check passes when Q, rounded to two decimals, is at least the rounded
                // safety factor. If that factor rounds to 1.15, a Q of 1.152 rounds to 1.15 and
                // passes, while 1.144 rounds to 1.14 and fails. There is no positive check on Q.
                bool IsPinSuccess = Math.Round((this.dQH_CIMAC), 2) >= Math.Round(Utility.SafetyFactor_CIMAC, 2);
                // The Required cell shows the literal 1.15 in the current culture, while the Q
                // cell uses F2 formatting.
                FlowDocumentReport.AddTableRow(table, new string[] { "IACS Acceptability factor in crankpin fillet", this.dQH_CIMAC.ToString("F2"), 1.15.ToString() }, FlowDocumentReport.AddCriterionSymbol(IsPinSuccess));
                FlowDocumentReport.AddTableRow(table1, new string[] { "IACS Acceptability factor in crankpin fillet (Q = " + Math.Round(this.dQH_CIMAC, 2) + ")." }, FlowDocumentReport.AddCriterionSymbol(IsPinSuccess));
                FlowDocumentReport.AddTableRow(table1, FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(this.dTauHAllowable_CIMAC) + " N/mm", "2", FontVariants.Superscript));
                // Each IACS location ends with its own empty row. Unlike the MELVENIX branch,
                // there is no extra closing row after the last location.
                FlowDocumentReport.AddTableRow(table1, new string[] { string.Empty });

                // As with MELVENIX, the journal fillet factor is reported only for solid crank types.
                if (Model.Geometry.Type == Utility.CrankShaftType.SolidForged)
                {
                    bool IsJourSuccess = Math.Round((this.dQG_CIMAC), 2) >= Math.Round(Utility.SafetyFactor_CIMAC, 2);
                    FlowDocumentReport.AddTableRow(table, new string[] { "IACS Acceptability factor in journal fillet", this.dQG_CIMAC.ToString("F2"), 1.15.ToString() }, FlowDocumentReport.AddCriterionSymbol(IsJourSuccess));
                    FlowDocumentReport.AddTableRow(table1, new string[] { "IACS Acceptability factor in journal fillet (Q = " + Math.Round(this.dQG_CIMAC, 2) + ")." }, FlowDocumentReport.AddCriterionSymbol(IsJourSuccess));
                    FlowDocumentReport.AddTableRow(table1, FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(this.dTauGAllowable_CIMAC) + " N/mm", "2", FontVariants.Superscript));
                    FlowDocumentReport.AddTableRow(table1, new string[] { string.Empty });
                }
                // IACS reports only the crankpin oil bore. There is no journal oil bore row in
                // either table.
                if (Model.Geometry.ShowOilBoreResults)
                {
                    bool IsOilPinSuccess = Math.Round((this.dQOH_CIMAC), 2) >= Math.Round(Utility.SafetyFactor_CIMAC, 2);
                    FlowDocumentReport.AddTableRow(table, new string[] { "IACS Acceptability factor in crankpin oil bore", this.dQOH_CIMAC.ToString("F2"), 1.15.ToString() }, FlowDocumentReport.AddCriterionSymbol(IsOilPinSuccess));
                    FlowDocumentReport.AddTableRow(table1, new string[] { "IACS Acceptability factor in crankpin oil bore (Q = " + Math.Round(this.dQOH_CIMAC, 2) + ")." }, FlowDocumentReport.AddCriterionSymbol(IsOilPinSuccess));

                    // As in the MELVENIX branch, the allowable torsional stress line for the oil
                    // bore depends only on isFourStroke.
                    if (isFourStroke)
                    {
                        FlowDocumentReport.AddTableRow(table1, FlowDocumentReport.AddTypographySymbol("Allowable nominal torsional stress is " + ShowAllowableStress(this.dTauOHAllowable_CIMAC) + " N/mm", "2", FontVariants.Superscript));
                    }

                    // This empty row is the last row the IACS branch adds when oil bore results
                    // are shown.
                    FlowDocumentReport.AddTableRow(table1, new string[] { string.Empty });
                }
            }
        }
    }
}
