/*
 * Builds three report tables of stress results inside a WPF FlowDocument: nominal torsional
 * stresses, and bending and torsional stresses for either the MELVENIX or the IACS method. Each
 * private method appends a line and a heading to the caller's FlowDocument, adds a four-column
 * Table (label, symbol, value, unit) to its blocks, then fills it one row at a time through
 * FlowDocumentReport.AddTableRow using values already stored in this partial CalculationResult.
 * Nothing is calculated here beyond formatting. Which rows appear depends on
 * Model.CurrentMethodName, Model.IsLoadDataOptionalInput and the Geometry flags ShowSemiBuilt and
 * ShowOilBoreResults, so those flags and the stress fields must be set before any of these methods
 * runs. The sections appear in the document in the order the caller invokes the methods.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Documents;

using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{    
    #region CalculationResult

    /// <summary>
    /// 振り計算結果クラス
    /// </summary>
    public partial class CalculationResult
    {
        #region 軸捩り応力 メソッド

        /// <summary>
        /// 軸捩り応力 表生成メソッド
        /// </summary>
        /// <param name="builder"></param>
        private void AddNominalTorsionalStress(FlowDocument builder)
        {
            // Column widths are GridLength pixel values for label, symbol, value and unit. They
            // add up to 434 + 42 + 92 + 52 = 620, the same total as the two other tables, although
            // each table splits that total differently.
            double dCell1 = 434;
            double dCell2 = 42;
            double dCell3 = 92;
            double dCell4 = 52;

            // The line is appended before the heading, and the heading before the table, so all
            // three sit in order after anything the caller already wrote to the builder.
            FlowDocumentReport.AppendLine(builder);
            FlowDocumentReport.WriteText(builder, "Calculated nominal torsional stresses", true, false);

            // The table joins the document's blocks while still empty. Rows added later show up in
            // it because the block holds this same Table instance.
            Table tableD = new Table();
            builder.Blocks.Add(tableD);

            tableD.Columns.Add(new TableColumn());
            tableD.Columns.Add(new TableColumn());
            tableD.Columns.Add(new TableColumn());
            tableD.Columns.Add(new TableColumn());
            tableD.Columns[0].Width = new GridLength(dCell1);
            tableD.Columns[1].Width = new GridLength(dCell2);
            tableD.Columns[2].Width = new GridLength(dCell3);
            tableD.Columns[3].Width = new GridLength(dCell4);
            // One row group is created before any AddTableRow call. Each row in the table is added
            // after this point.
            tableD.RowGroups.Add(new TableRowGroup());

            // The torque rows depend only on an exact, case-sensitive match with "Load". Any other
            // method name skips this whole block.
            if (this.Model.CurrentMethodName == "Load")
            {                                
                // With optional load input, only a single user-specified maximum torque row can
                // appear, and only when ShowSemiBuilt is set. Without optional input, both the
                // maximum and the minimum torque rows are added.
                if (this.Model.IsLoadDataOptionalInput)
                {
                    if (this.Model.Geometry.ShowSemiBuilt)
                    {
                        // Each value cell uses ToString("F2"), which prints fixed-point with two
                        // decimals in the current culture. For example, 1234.567 appears as
                        // 1234.57.
                        FlowDocumentReport.AddTableRow(tableD,
                                                    new Paragraph(new Run("User specified max torque")),
                                                    FlowDocumentReport.AddTypographySymbol("M", "Tmax", FontVariants.Subscript),
                                                    new Paragraph(new Run(this.DMTmax.ToString("F2"))),
                                                    new Paragraph(new Run("Nm")));
                    }
                }
                else
                {
                    // The label text states that this maximum torque is the value used for the
                    // minimum interference fit (plasticity) calculation. It reads DMTmax, the same
                    // field as the user-specified row above.
                    FlowDocumentReport.AddTableRow(tableD,
                                                   new Paragraph(new Run("Max torque (used calculation of Minimum interference fit - plasticity)")),
                                                   FlowDocumentReport.AddTypographySymbol("M", "Tmax", FontVariants.Subscript),
                                                   new Paragraph(new Run(this.DMTmax.ToString("F2"))),
                                                   new Paragraph(new Run("Nm")));
                    FlowDocumentReport.AddTableRow(tableD,
                                                   new Paragraph(new Run("Min torque")),
                                                   FlowDocumentReport.AddTypographySymbol("M", "Tmin", FontVariants.Subscript),
                                                   new Paragraph(new Run(this.dMTmin.ToString("F2"))),
                                                   new Paragraph(new Run("Nm")));
                }
            }

            // These two section-modulus rows are always present. They multiply their field by
            // Volume.MeterCubed / Volume.MillimeterCubed so the printed number matches the
            // cubic-millimetre unit in the fourth cell, while every other row prints its field
            // unscaled.
            FlowDocumentReport.AddTableRow(tableD,
                                           new Paragraph(new Run("Polar first moment of area (crankpin)")),
                                           FlowDocumentReport.AddTypographySymbol("W", "p", FontVariants.Subscript, "H"),
                                           new Paragraph(new Run((this.DWpH * (Volume.MeterCubed / Volume.MillimeterCubed)).ToString("F2"))),
                                           FlowDocumentReport.AddTypographySymbol("mm", "3", FontVariants.Superscript)
                                           );
            // The extra "G" argument, like "H" on the crankpin row, is the only thing that
            // separates the journal symbol from the crankpin symbol.
            FlowDocumentReport.AddTableRow(tableD,
                                           new Paragraph(new Run("Polar first moment of area (journal)")),
                                           FlowDocumentReport.AddTypographySymbol("W", "p", FontVariants.Subscript, "G"),
                                           new Paragraph(new Run((this.DWpG * (Volume.MeterCubed / Volume.MillimeterCubed)).ToString("F2"))),
                                           FlowDocumentReport.AddTypographySymbol("mm", "3", FontVariants.Superscript)
                                           );

            // This row depends only on the optional-input flag, not on the method name. It
            // therefore also appears for methods other than "Load".
            if (!this.Model.IsLoadDataOptionalInput)
            {
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("Max alternating torque")),
                                               FlowDocumentReport.AddTypographySymbol("M", "TN", FontVariants.Subscript),
                                               new Paragraph(new Run(this.DMTN.ToString("F2"))),
                                               new Paragraph(new Run("Nm")));
            }

            // Row counts for this table: seven rows are always added. Non-optional input adds one
            // row, "Load" adds one, "Load" with non-optional input adds two more, and "Load" with
            // optional input and ShowSemiBuilt adds one more. So "Load" with non-optional input
            // gives 11 rows, and a non-"Load" method with optional input gives 7.
            if (this.Model.CurrentMethodName == "Load")
            {
                // Only the label changes with the optional-input flag. The symbol and the value
                // stay the same in both cases.
                var stageName = this.Model.IsLoadDataOptionalInput == true ? "User specified maximum stress amplitude" : "Max stress";
                // This row prints DTauN, the same field the crankpin alternating stress row prints
                // just below.
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run(stageName)),                                              
                                               FlowDocumentReport.AddTypographySymbol("τ", "max", FontVariants.Subscript),
                                               new Paragraph(new Run(this.DTauN.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
            }

            // Both alternating stress rows, the mean torque row and both mean stress rows are
            // added whatever the method or input mode.
            FlowDocumentReport.AddTableRow(tableD,
                                           new Paragraph(new Run("Alternating torsional stress (crankpin)")),
                                           FlowDocumentReport.AddTypographySymbol("τ", "NH", FontVariants.Subscript),
                                           new Paragraph(new Run(this.DTauN.ToString("F2"))),
                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
            FlowDocumentReport.AddTableRow(tableD,
                                           new Paragraph(new Run("Alternating torsional stress (journal)")),
                                           FlowDocumentReport.AddTypographySymbol("τ", "NG", FontVariants.Subscript),
                                           new Paragraph(new Run(this.DTauNG.ToString("F2"))),
                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

            // The mean torque uses Nm as a plain paragraph. Only the stress and volume units go
            // through AddTypographySymbol for a superscript.
            FlowDocumentReport.AddTableRow(tableD,
                                           new Paragraph(new Run("Max nominal mean torque")),
                                           FlowDocumentReport.AddTypographySymbol("M", "TNM", FontVariants.Subscript),
                                           new Paragraph(new Run(this.DMTNM.ToString("F2"))),
                                           new Paragraph(new Run("Nm")));

            // The crankpin (H) and journal (G) mean stresses are separate fields, DTauNHM and
            // DTauNGM. The value of one row does not affect the other.
            FlowDocumentReport.AddTableRow(tableD,
                                           new Paragraph(new Run("Mean torsional stress (crankpin)")),
                                           FlowDocumentReport.AddTypographySymbol("τ", "NHM", FontVariants.Subscript),
                                           new Paragraph(new Run(this.DTauNHM.ToString("F2"))),
                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

            FlowDocumentReport.AddTableRow(tableD,
                                           new Paragraph(new Run("Mean torsional stress (journal)")),
                                           FlowDocumentReport.AddTypographySymbol("τ", "NGM", FontVariants.Subscript),
                                           new Paragraph(new Run(this.DTauNGM.ToString("F2"))),
                                           FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
        }

        /// <summary>
        /// 曲げ応力 表生成メソッド
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="isMELVENIX"></param>
        private void AddBendingStress(FlowDocument builder, bool isMELVENIX)
        {
            // These widths also add up to 620. The symbol column is wider and the value column
            // narrower than in the nominal torsional table.
            double dCell1 = 434;
            double dCell2 = 62;
            double dCell3 = 72;
            double dCell4 = 52;

            FlowDocumentReport.AppendLine(builder);
            // The flag picks only the heading text here. The branch below picks which set of
            // fields is printed.
            if (isMELVENIX)
            {
                FlowDocumentReport.WriteText(builder, "Calculated bending stresses (MELVENIX method)", true, false);
            }
            else
            {
                FlowDocumentReport.WriteText(builder, "Calculated bending stresses (IACS method)", true, false);
            }

            // As in the other tables, the empty table is added to the builder first, and its four
            // column widths and single row group are set before any rows are added.
            Table tableD = new Table();
            builder.Blocks.Add(tableD);

            tableD.Columns.Add(new TableColumn());
            tableD.Columns.Add(new TableColumn());
            tableD.Columns.Add(new TableColumn());
            tableD.Columns.Add(new TableColumn());
            tableD.Columns[0].Width = new GridLength(dCell1);
            tableD.Columns[1].Width = new GridLength(dCell2);
            tableD.Columns[2].Width = new GridLength(dCell3);
            tableD.Columns[3].Width = new GridLength(dCell4);
            tableD.RowGroups.Add(new TableRowGroup());

            // The MELVENIX branch lists alternating and mean stresses for crankpin and journal. The
            // IACS branch has no mean stress rows and reads the CIMAC fields.
            if (isMELVENIX)
            {
                // With MELVENIX, the four crankpin and journal rows are always added. Four more
                // oil-bore rows follow when ShowOilBoreResults is set, giving 4 or 8 rows.
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("MELVENIX Alternating bending stress (crankpin)")),
                                               FlowDocumentReport.AddTypographySymbol("σ", "BH", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dSigmaBH_MELVENIX.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("MELVENIX Alternating bending stress (journal)")),
                                               FlowDocumentReport.AddTypographySymbol("σ", "BG", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dSigmaBG_MELVENIX.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("MELVENIX Mean bending stress (crankpin)")),
                                               FlowDocumentReport.AddTypographySymbol("σ", "BHM", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dSigmaBHM_MELVENIX.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("MELVENIX Mean bending stress (journal)")),
                                               FlowDocumentReport.AddTypographySymbol("σ", "BGM", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dSigmaBGM_MELVENIX.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

                // The oil-bore rows cover the alternating and mean stresses at both the crankpin
                // outlet (BO, BOM) and the journal outlet (BOG, BOGM).
                if (this.Model.Geometry.ShowOilBoreResults)
                {
                    FlowDocumentReport.AddTableRow(tableD,
                                                   new Paragraph(new Run("MELVENIX Alt. bending stress (outlet of crankpin oil bore)")),
                                                   FlowDocumentReport.AddTypographySymbol("σ", "BO", FontVariants.Subscript),
                                                   new Paragraph(new Run(this.dSigmaBO_MELVENIX.ToString("F2"))),
                                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    FlowDocumentReport.AddTableRow(tableD,
                                                   new Paragraph(new Run("MELVENIX Alt. bending stress (outlet of journal oil bore)")),
                                                   FlowDocumentReport.AddTypographySymbol("σ", "BOG", FontVariants.Subscript),
                                                   new Paragraph(new Run(this.dSigmaBOG_MELVENIX.ToString("F2"))),
                                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    FlowDocumentReport.AddTableRow(tableD,
                                                   new Paragraph(new Run("MELVENIX Mean bending stress (outlet of crankpin oil bore)")),
                                                   FlowDocumentReport.AddTypographySymbol("σ", "BOM", FontVariants.Subscript),
                                                   new Paragraph(new Run(this.dSigmaBOM_MELVENIX.ToString("F2"))),
                                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    // A dash replaces the number only when the method is "Load" and the field is
                    // exactly 0. For example, "Load" with 0.0 prints "-", another method with 0.0
                    // prints "0.00", and "Load" with 0.004 also prints "0.00" because the value is
                    // not exactly zero.
                    var result = this.Model.CurrentMethodName == "Load" && this.dSigmaBOGM_MELVENIX == 0 ? "-" : this.dSigmaBOGM_MELVENIX.ToString("F2");
                    // This is the only row in these tables whose value cell can hold text other
                    // than a formatted number.
                    FlowDocumentReport.AddTableRow(tableD,
                                                   new Paragraph(new Run("MELVENIX Mean bending stress (outlet of journal oil bore)")),
                                                   FlowDocumentReport.AddTypographySymbol("σ", "BOGM", FontVariants.Subscript),
                                                   new Paragraph(new Run(result)),
                                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }
            }
            else
            {
                // With IACS, the two crankpin and journal rows are always added, plus one crankpin
                // oil-bore row when ShowOilBoreResults is set, giving 2 or 3 rows.
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("IACS Alternating bending stress (crankpin)")),
                                               FlowDocumentReport.AddTypographySymbol("σ", "BH", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dSigmaBH_CIMAC.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("IACS Alternating bending stress (journal)")),
                                               FlowDocumentReport.AddTypographySymbol("σ", "BG", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dSigmaBG_CIMAC.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                // Only the crankpin outlet appears here. The IACS branch has no journal oil-bore
                // row and no mean stress rows.
                if (this.Model.Geometry.ShowOilBoreResults)
                {
                    FlowDocumentReport.AddTableRow(tableD,
                                                   new Paragraph(new Run("IACS Alt. bending stress (outlet of crankpin oil bore)")),
                                                   FlowDocumentReport.AddTypographySymbol("σ", "BO", FontVariants.Subscript),
                                                   new Paragraph(new Run(this.dSigmaBO_CIMAC.ToString("F2"))),
                                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }
            }
        }   

        /// <summary>
        /// 捩り応力 表生成メソッド
        /// </summary>
        /// <param name="builder"></param>
        /// <param name="isMELVENIX"></param>
        private void AddTorsionalStress(FlowDocument builder, bool isMELVENIX)
        {
            // These widths also add up to 620. The label column is widest here, at 484, to fit the
            // long oil-bore labels.
            double dCell1 = 484;
            double dCell2 = 32;
            double dCell3 = 62;
            double dCell4 = 42;

            // The steps match AddBendingStress: a line, a heading chosen by the method flag, then
            // a four-column table added to the builder before it is filled.
            FlowDocumentReport.AppendLine(builder);
            if (isMELVENIX)
            {
                FlowDocumentReport.WriteText(builder, "Calculated torsional stresses (MELVENIX method)", true, false);
            }
            else
            {
                FlowDocumentReport.WriteText(builder, "Calculated torsional stresses (IACS method)", true, false);
            }
           
            Table tableD = new Table();
            builder.Blocks.Add(tableD);

            tableD.Columns.Add(new TableColumn());
            tableD.Columns.Add(new TableColumn());
            tableD.Columns.Add(new TableColumn());
            tableD.Columns.Add(new TableColumn());
            tableD.Columns[0].Width = new GridLength(dCell1);
            tableD.Columns[1].Width = new GridLength(dCell2);
            tableD.Columns[2].Width = new GridLength(dCell3);
            tableD.Columns[3].Width = new GridLength(dCell4);
            tableD.RowGroups.Add(new TableRowGroup());

            // For MELVENIX, the crankpin and journal rows are both alternating and mean torsional
            // stresses. The oil-bore rows are labelled with σ symbols even though they sit in the
            // torsional table.
            if (isMELVENIX)
            {
                // The crankpin and journal symbols are τ with index H or G. Mean stress rows add M
                // to the index, as in HM and GM.
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("MELVENIX Alternating torsional stress (crankpin)")),
                                               FlowDocumentReport.AddTypographySymbol("τ", "H", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dTauH_MELVENIX.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("MELVENIX Alternating torsional stress (journal)")),
                                               FlowDocumentReport.AddTypographySymbol("τ", "G", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dTauG_MELVENIX.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                // The mean torsional stresses are printed as stored, with no zero-to-dash
                // substitution like the one used in the bending table.
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("MELVENIX Mean torsional stress (crankpin)")),
                                               FlowDocumentReport.AddTypographySymbol("τ", "HM", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dTauHM_MELVENIX.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("MELVENIX Mean torsional stress (journal)")),
                                               FlowDocumentReport.AddTypographySymbol("τ", "GM", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dTauGM_MELVENIX.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));

                // MELVENIX oil-bore rows cover the crankpin and journal alternating stresses but only
                // the crankpin mean stress. There is no journal mean row here, unlike the bending
                // table.
                if (this.Model.Geometry.ShowOilBoreResults)
                {
                    // With ShowOilBoreResults set, MELVENIX gives 4 + 3 = 7 rows in this table.
                    // Otherwise it gives 4.
                    FlowDocumentReport.AddTableRow(tableD,
                                                   new Paragraph(new Run("MELVENIX Alternating torsional stress (outlet of crankpin oil bore)")),
                                                   FlowDocumentReport.AddTypographySymbol("σ", "TO", FontVariants.Subscript),
                                                   new Paragraph(new Run(this.dSigmaTO_MELVENIX.ToString("F2"))),
                                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    FlowDocumentReport.AddTableRow(tableD,
                                                   new Paragraph(new Run("MELVENIX Alternating torsional stress (outlet of journal oil bore)")),
                                                   FlowDocumentReport.AddTypographySymbol("σ", "TOG", FontVariants.Subscript),
                                                   new Paragraph(new Run(this.dSigmaTOG_MELVENIX.ToString("F2"))),
                                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                    // TOM is the index of the crankpin oil-bore mean stress. It reads
                    // dSigmaTOM_MELVENIX.
                    FlowDocumentReport.AddTableRow(tableD,
                                                   new Paragraph(new Run("MELVENIX Mean torsional stress (outlet of crankpin oil bore)")),
                                                   FlowDocumentReport.AddTypographySymbol("σ", "TOM", FontVariants.Subscript),
                                                   new Paragraph(new Run(this.dSigmaTOM_MELVENIX.ToString("F2"))),
                                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }
            }
            else
            {
                // The IACS branch reads the _CIMAC fields and gives two alternating stress rows,
                // plus one crankpin oil-bore row when ShowOilBoreResults is set.
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("IACS Alternating torsional stress (crankpin)")),
                                               FlowDocumentReport.AddTypographySymbol("τ", "H", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dTauH_CIMAC.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                FlowDocumentReport.AddTableRow(tableD,
                                               new Paragraph(new Run("IACS Alternating torsional stress (journal)")),
                                               FlowDocumentReport.AddTypographySymbol("τ", "G", FontVariants.Subscript),
                                               new Paragraph(new Run(this.dTauG_CIMAC.ToString("F2"))),
                                               FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                // The IACS torsional table, like the IACS bending table, shows only the crankpin
                // oil-bore outlet and has no mean stress rows.
                if (this.Model.Geometry.ShowOilBoreResults)
                {
                    FlowDocumentReport.AddTableRow(tableD,
                                                   new Paragraph(new Run("IACS Alternating torsional stress (outlet of crankpin oil bore)")),
                                                   FlowDocumentReport.AddTypographySymbol("σ", "TO", FontVariants.Subscript),
                                                   new Paragraph(new Run(this.dSigmaTO_CIMAC.ToString("F2"))),
                                                   FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript));
                }
            }
        }
        #endregion

    }
    #endregion
}
