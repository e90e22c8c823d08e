/*
 * Writes the subsurface stress part of a calculation report into a WPF FlowDocument as three
 * sections: bending, torsional and equivalent alternating stresses. Each method takes the same
 * document and a flag that chooses between MELVENIX and IACS output. Each one appends a spacing
 * line and a heading, then attaches a four-column table and adds one row for each location whose
 * relevance flag is set. Rows read stress values and relevance flags held as state on the partial
 * CalculationResult class, plus the oil bore switch on Model.Geometry, and none of that state is
 * changed here. Sections follow one another in the document in the order the methods are called.
 */
using GALDALOR.NMCP.Common.Win;
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    public partial class CalculationResult
    {      
        /// <summary>
        /// Builds the bending stress section. With isMELVENIX true it can list up to eight rows:
        /// alternating and mean stresses for the crankpin and journal fillets, then, when the oil
        /// bore switch is on, alternating and mean stresses for the crankpin and journal oil bores.
        /// With false it lists at most three IACS rows, which read the _CIMAC fields. A row is
        /// written only if its location flag is set, so a result with every flag false still
        /// produces the heading and an empty table.
        /// </summary>
        private void AddBendingStressSubsurface(FlowDocument builder, bool isMELVENIX)
        {
            // Widths are in device-independent pixels, because GridLength(double) uses the Pixel
            // unit. These four sum to 434 + 62 + 72 + 52 = 620, the same total as the equivalent
            // stress table, while the torsional table totals 600.
            double NAME_WIDTH = 434;
            double VALUE_WIDTH = 62;
            double SYMBOL_WIDTH = 72;
            double UNIT_WIDTH = 52;

            // The blank line comes before the heading, so sections written one after another on
            // the same document stay separated.
            FlowDocumentReport.AppendLine(builder);
            if (isMELVENIX)
            {
                FlowDocumentReport.WriteText(builder, "Calculated bending stresses - Subsurface (MELVENIX method)", true);
            }
            else
            {
                FlowDocumentReport.WriteText(builder, "Calculated bending stresses - Subsurface (IACS method)", true);
            }

            // The table goes into the document's block list before any row is filled. Rows added
            // later still show in it, since the document holds this same Table object.
            Table table = new Table();
            builder.Blocks.Add(table);
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            // Columns are indexed in the order they were added above, so all four Add calls must
            // run before these width assignments or the indexer throws.
            table.Columns[0].Width = new GridLength(NAME_WIDTH);
            table.Columns[1].Width = new GridLength(VALUE_WIDTH);
            table.Columns[2].Width = new GridLength(SYMBOL_WIDTH);
            table.Columns[3].Width = new GridLength(UNIT_WIDTH);

            table.RowGroups.Add(new TableRowGroup());

            // Both branches test the same relevance flags, but MELVENIX rows read the _MELVENIX
            // fields and IACS rows read the _CIMAC fields, so the flag changes the numbers shown
            // and not only the labels.
            if (isMELVENIX)
            {
                // MELVENIX lists the alternating rows for crankpin then journal, followed by the mean
                // rows in the same order. Keep this order when adding locations so the report
                // stays grouped by stress type.
                if (isCrankpinFilletSubsurfaceRelevant)
                {
                    // Values are formatted with F2 in the current culture, so 123.456 shows as
                    // "123.46". AddTypographySymbol builds the symbol from the base letter and a
                    // subscript text, and the unit from "N/mm" with a superscript 2.
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("MELVENIX Alternating bending stress (crankpin)")),
                        FlowDocumentReport.AddTypographySymbol("σ", "BH_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dSigmaBH_Subsurface_MELVENIX:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                if (isJournalFilletSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("MELVENIX Alternating bending stress (journal)")),
                        FlowDocumentReport.AddTypographySymbol("σ", "BG_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dSigmaBG_Subsurface_MELVENIX:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                // Both alternating rows come before the two mean rows. Merging the checks into one
                // block per location would change the order to crankpin alternating, crankpin
                // mean, journal alternating, journal mean.
                if (isCrankpinFilletSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("MELVENIX Mean bending stress (crankpin)")),
                        FlowDocumentReport.AddTypographySymbol("σ", "BHM_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dSigmaBHM_Subsurface_MELVENIX:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                if (isJournalFilletSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("MELVENIX Mean bending stress (journal)")),
                        FlowDocumentReport.AddTypographySymbol("σ", "BGM_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dSigmaBGM_Subsurface_MELVENIX:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                // Oil bore rows need both this switch on Model.Geometry and their own bearing
                // surface flag. They come after all four fillet rows, so the fillet part of the
                // table looks the same whether the switch is on or off.
                if (Model.Geometry.ShowOilBoreResults)
                {
                    #region DNV용(추가)

                    if (isCrankPinBearingSurfaceSubsurfaceRelevant)
                    {
                        // Replace strips the phrase from the fixed label, so the row reads
                        // "MELVENIX Alt. bending stress (crankpin oil bore)". The same stripping
                        // is applied to every oil bore label in this class except the equivalent
                        // stress one, which has no such phrase.
                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph(new Run("MELVENIX Alt. bending stress (outlet of crankpin oil bore)".Replace("outlet of ", string.Empty))),
                            FlowDocumentReport.AddTypographySymbol("σ", "BO_local", FontVariants.Subscript),
                            new Paragraph(new Run($"{dSigmaBO_Subsurface_MELVENIX:F2}")),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    }

                    if (isJournalBearingSurfaceSubsurfaceRelevant)
                    {
                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph(new Run("MELVENIX Alt. bending stress (outlet of journal oil bore)".Replace("outlet of ", string.Empty))),
                            FlowDocumentReport.AddTypographySymbol("σ", "BOG_local", FontVariants.Subscript),
                            new Paragraph(new Run($"{dSigmaBOG_Subsurface_MELVENIX:F2}")),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    }

                    if (isCrankPinBearingSurfaceSubsurfaceRelevant)
                    {
                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph(new Run("MELVENIX Mean bending stress (outlet of crankpin oil bore)".Replace("outlet of ", string.Empty))),
                            FlowDocumentReport.AddTypographySymbol("σ", "BOM_local", FontVariants.Subscript),
                            new Paragraph(new Run($"{dSigmaBOM_Subsurface_MELVENIX:F2}")),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    }

                    if (isJournalBearingSurfaceSubsurfaceRelevant)
                    {
                        // The test is the whole && expression, because && binds tighter than ?:.
                        // With CurrentMethodName "Load" and a value of exactly 0 the cell shows
                        // "-"; with "Load" and 12.3 it shows "12.30"; with any other method name,
                        // 0 shows as "0.00". Both checks are exact, a case-sensitive string match
                        // and a floating-point equality, so a value like 0.0001 under "Load" still
                        // prints "0.00".
                        string stress = Model.CurrentMethodName == "Load" && dSigmaBOGM_Subsurface_MELVENIX == 0 ? "-" : $"{dSigmaBOGM_Subsurface_MELVENIX:F2}";
                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph(new Run("MELVENIX Mean bending stress (outlet of journal oil bore)".Replace("outlet of ", string.Empty))),
                            FlowDocumentReport.AddTypographySymbol("σ", "BOGM_local", FontVariants.Subscript),
                            new Paragraph(new Run(stress)),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    }
                    #endregion
                }
            }
            else
            {
                #region IACS용 
                // The IACS branch has no mean stress rows and at most one oil bore row, so its
                // bending table holds between zero and three rows.
                if (isCrankpinFilletSubsurfaceRelevant)
                {

                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("IACS Alternating bending stress (crankpin)")),
                        FlowDocumentReport.AddTypographySymbol("σ", "BH_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dSigmaBH_Subsurface_CIMAC:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                if (isJournalFilletSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("IACS Alternating bending stress (journal)")),
                        FlowDocumentReport.AddTypographySymbol("σ", "BG_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dSigmaBG_Subsurface_CIMAC:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                // Unlike MELVENIX, the oil bore switch and the crankpin relevance flag are tested
                // together in one condition, because this branch has a single oil bore row.
                if (Model.Geometry.ShowOilBoreResults && isCrankPinBearingSurfaceSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("IACS Alt. bending stress (outlet of crankpin oil bore)".Replace("outlet of ", string.Empty))),
                        FlowDocumentReport.AddTypographySymbol("σ", "BO_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dSigmaBO_Subsurface_CIMAC:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }
                #endregion
            }
        }

        /// <summary>
        /// Builds the torsional stress section in the same shape as the bending one. Fillet rows
        /// use the τ symbol. The MELVENIX oil bore group adds three rows (alternating crankpin,
        /// alternating journal and mean crankpin) with no mean journal oil bore row, while IACS
        /// adds at most the crankpin oil bore row.
        /// </summary>
        private void AddTorsionalStressSubsurface(FlowDocument builder, bool isMELVENIX)
        {
            // The symbol and unit columns are narrower here than in the bending table, giving 434
            // + 62 + 62 + 42 = 600 pixels in total, so this table is 20 pixels narrower than the
            // other two.
            double NAME_WIDTH = 434;
            double VALUE_WIDTH = 62;
            double SYMBOL_WIDTH = 62;
            double UNIT_WIDTH = 42;

            // Uses the same spacing and heading sequence as the bending section; only the heading
            // text depends on the method.
            FlowDocumentReport.AppendLine(builder);
            if (isMELVENIX)
            {
                FlowDocumentReport.WriteText(builder, "Calculated torsional stresses - Subsurface (MELVENIX method)", true);
            }
            else
            {
                FlowDocumentReport.WriteText(builder, "Calculated torsional stresses - Subsurface (IACS method)", true);
            }

            Table table = new Table();
            builder.Blocks.Add(table);
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns[0].Width = new GridLength(NAME_WIDTH);
            table.Columns[1].Width = new GridLength(VALUE_WIDTH);
            table.Columns[2].Width = new GridLength(SYMBOL_WIDTH);
            table.Columns[3].Width = new GridLength(UNIT_WIDTH);

            table.RowGroups.Add(new TableRowGroup());

            // For MELVENIX the maximum is seven rows: four fillet rows, plus three oil bore rows
            // when the switch is on and both bearing surface flags are set.
            if (isMELVENIX)
            {
                // MELVENIX order is alternating crankpin, alternating journal, mean crankpin, mean
                // journal, then the oil bore rows.
                if (isCrankpinFilletSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("MELVENIX Alternating torsional stress (crankpin)")),
                        FlowDocumentReport.AddTypographySymbol("τ", "H_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dTauH_Subsurface_MELVENIX:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                if (isJournalFilletSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("MELVENIX Alternating torsional stress (journal)")),
                        FlowDocumentReport.AddTypographySymbol("τ", "G_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dTauG_Subsurface_MELVENIX:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                if (isCrankpinFilletSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("MELVENIX Mean torsional stress (crankpin)")),
                        FlowDocumentReport.AddTypographySymbol("τ", "HM_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dTauHM_Subsurface_MELVENIX:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                if (isJournalFilletSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("MELVENIX Mean torsional stress (journal)")),
                        FlowDocumentReport.AddTypographySymbol("τ", "GM_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dTauGM_Subsurface_MELVENIX:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                if (Model.Geometry.ShowOilBoreResults)
                {
                    #region DNV용(추가)

                    // Each oil bore row is guarded by the bearing surface flag of its own
                    // location, independently of the fillet flags. An oil bore row can therefore
                    // appear even when the fillet rows for that location are hidden.
                    if (isCrankPinBearingSurfaceSubsurfaceRelevant)
                    {
                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph(new Run("MELVENIX Alternating torsional stress (outlet of crankpin oil bore)".Replace("outlet of ", string.Empty))),
                            FlowDocumentReport.AddTypographySymbol("σ", "TO_local", FontVariants.Subscript),
                            new Paragraph(new Run($"{dSigmaTO_Subsurface_MELVENIX:F2}")),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    }

                    if (isJournalBearingSurfaceSubsurfaceRelevant)
                    {
                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph(new Run("MELVENIX Alternating torsional stress (outlet of journal oil bore)".Replace("outlet of ", string.Empty))),
                            FlowDocumentReport.AddTypographySymbol("σ", "TOG_local", FontVariants.Subscript),
                            new Paragraph(new Run($"{dSigmaTOG_Subsurface_MELVENIX:F2}")),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    }

                    if (isCrankPinBearingSurfaceSubsurfaceRelevant)
                    {
                        FlowDocumentReport.AddTableRow(table,
                            new Paragraph(new Run("MELVENIX Mean torsional stress (outlet of crankpin oil bore)".Replace("outlet of ", string.Empty))),
                            FlowDocumentReport.AddTypographySymbol("σ", "TOM_local", FontVariants.Subscript),
                            new Paragraph(new Run($"{dSigmaTOM_Subsurface_MELVENIX:F2}")),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    }
                    #endregion
                }
            }
            else
            {
                #region IACS용
                // The IACS torsional rows read the _CIMAC fields, in the same way as the IACS
                // bending rows.
                if (isCrankpinFilletSubsurfaceRelevant)
                {

                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("IACS Alternating torsional stress (crankpin)")),
                        FlowDocumentReport.AddTypographySymbol("τ", "H_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dTauH_Subsurface_CIMAC:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                if (isJournalFilletSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("IACS Alternating torsional stress (journal)")),
                        FlowDocumentReport.AddTypographySymbol("τ", "G_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dTauG_Subsurface_CIMAC:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                // Turning the oil bore switch off removes this row even when the crankpin bearing
                // surface flag is set.
                if (Model.Geometry.ShowOilBoreResults && isCrankPinBearingSurfaceSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("IACS Alternating torsional stress (outlet of crankpin oil bore)".Replace("outlet of ", string.Empty))),
                        FlowDocumentReport.AddTypographySymbol("σ", "TO_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dSigmaTO_Subsurface_CIMAC:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }
                #endregion
            }
        }
        
        /// <summary>
        /// Adds the equivalent alternating stress section, which exists only for the IACS method.
        /// For MELVENIX nothing is written, not even the blank line or the heading.
        /// </summary>
        private void AddEquivalentAlternatingStressSubsurface(FlowDocument builder, bool isMELVENIX)
        {
            // These widths total 434 + 62 + 62 + 62 = 620 pixels. They are declared before the
            // method check but used only when the IACS branch runs.
            double NAME_WIDTH = 434;
            double VALUE_WIDTH = 62;
            double SYMBOL_WIDTH = 62;
            double UNIT_WIDTH = 62;

            // All output, including the spacing line, sits inside this check. A MELVENIX report
            // therefore has no empty gap where this section would be.
            if (!isMELVENIX)
            {
                // Unlike the other two sections, this heading does not name the method, since only
                // one method ever reaches it.
                FlowDocumentReport.AppendLine(builder);
                FlowDocumentReport.WriteText(builder, "Calculated equivalent alternating stresses - Subsurface", true);

                // From here the table setup matches the other two sections: the table is attached
                // first, then four columns are sized in the declared order, then one row group is
                // added.
                Table table = new Table();
                builder.Blocks.Add(table);
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                table.Columns[0].Width = new GridLength(NAME_WIDTH);
                table.Columns[1].Width = new GridLength(VALUE_WIDTH);
                table.Columns[2].Width = new GridLength(SYMBOL_WIDTH);
                table.Columns[3].Width = new GridLength(UNIT_WIDTH);

                table.RowGroups.Add(new TableRowGroup());

                // The rows are the crankpin fillet, the journal fillet, then the crankpin oil
                // bore. This table has no journal oil bore row, so at most three rows appear.
                if (isCrankpinFilletSubsurfaceRelevant)
                {

                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("IACS Equivalent alternating stress for crankpin")),
                        FlowDocumentReport.AddTypographySymbol("σ", "VH_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dSigmaVH_Subsurface_CIMAC:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                if (isJournalFilletSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("IACS Equivalent alternating stress for journal")),
                        FlowDocumentReport.AddTypographySymbol("σ", "VG_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dSigmaVG_Subsurface_CIMAC:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }

                // This label has no "outlet of" phrase and no Replace call, so it prints exactly
                // as written.
                if (Model.Geometry.ShowOilBoreResults && isCrankPinBearingSurfaceSubsurfaceRelevant)
                {
                    FlowDocumentReport.AddTableRow(table,
                        new Paragraph(new Run("IACS Equivalent alternating stress for crankpin oil bore")),
                        FlowDocumentReport.AddTypographySymbol("σ", "VOH_local", FontVariants.Subscript),
                        new Paragraph(new Run($"{dSigmaVOH_Subsurface_CIMAC:F2}")),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }
            }
        }
    }
}
