/*
 * Builds the tunnel thruster sections of the blade report as WPF flow-document content. It reads
 * computed values from _output and appends to documents that _output also holds. Intermediate
 * values go into a three-column table of label, value and unit. Requirement checks go into a
 * four-column table of label, root value, 60% R value and unit, with a criteria row after each
 * check. Headers and the input summary are written to their own documents. Every method appends
 * with Blocks.Add or WriteText and never clears anything, so calling one twice repeats its
 * content.
 */
using System.Windows;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    public partial class ResultGenerator
    {
        #region Tunnel thruster report

        /// <summary>
        /// Fills IntermediateCalcDoc with one table of eight root and 0.6R values.
        /// </summary>
        private void GenerateTunnelThrusterIntermediateCalcResult()
        {
            // An exception stops the remaining rows at that point and is not passed on to the
            // caller.
            try
            {
                var doc = _output.IntermediateCalcDoc;
                var table = new Table();
                // The table joins the document first and is filled afterwards, so anything added
                // before a failure stays visible.
                doc.Blocks.Add(table);

                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                // The single row group is created before any row is added, and the widths give 375
                // + 100 + 60 = 535 units in all.
                table.RowGroups.Add(new TableRowGroup());
                table.Columns[0].Width = new GridLength(375);
                table.Columns[1].Width = new GridLength(100);
                table.Columns[2].Width = new GridLength(60);

                // The format string fixes the decimals: F1 turns 12.345 into 12.3 under the
                // current culture, F3 keeps three places for the dimensionless factors, and F2
                // keeps two for the kNm moments.
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Pitch angle at root")),
                    new Paragraph(new Run(_output.PitchAngleAtRoot.ToString("F1"))),
                    new Paragraph(new Run("deg")));

                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Radial location of resulting load")),
                    new Paragraph(new Run(_output.RadialLocationOfResultingLoad.ToString("F3"))),
                    new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Bending moment due to thrust at root")),
                    new Paragraph(new Run(_output.BendingMomentDueToThrustAtRoot.ToString("F2"))),
                    new Paragraph(new Run("kNm")));

                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Bending moment due to torque at root")),
                    new Paragraph(new Run(_output.BendingMomentDueToTorqueAtRoot.ToString("F2"))),
                    new Paragraph(new Run("kNm")));

                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Maximum stress in root section")),
                    new Paragraph(new Run(_output.MaxStressInRootSection.ToString("F1"))),
                    new Paragraph(new Run("Mpa")));

                FlowDocumentReport.AddTableRow(table,
                    new Paragraph(new Run("Maximum allowable stress in root section")),
                    new Paragraph(new Run(_output.MaxAllowableStressInRootSection.ToString("F1"))),
                    new Paragraph(new Run("Mpa")));

                FlowDocumentReport.AddTableRow(table,
                    new Paragraph(new Run("Thickness correction factor at root")),
                    new Paragraph(new Run(_output.ThicknessCorrectionFactorAtRoot.ToString("F3"))),
                    new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Thickness correction factor at 0.6R")),
                    new Paragraph(new Run(_output.ThicknessCorrectionFactorAt60R.ToString("F3"))),
                    new Paragraph(new Run("-")));
            }
            catch
            {
            }
        }

        /// <summary>
        /// Fills RequirementOutputDoc with safety factor, profile thickness and fillet radius
        /// checks.
        /// </summary>
        private void GenerateTunnelThrusterRequirementResult()
        {
            try
            {
                var doc = _output.RequirementOutputDoc;
                var table = new Table();
                doc.Blocks.Add(table);

                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                table.RowGroups.Add(new TableRowGroup());
                // The two 100-wide middle columns hold the root and 60% R values, and the 60-wide
                // last column holds the unit.
                table.Columns[0].Width = new GridLength(375);
                table.Columns[1].Width = new GridLength(100);
                table.Columns[2].Width = new GridLength(100);
                table.Columns[3].Width = new GridLength(60);

                // The header row labels the two value columns, and the first and last cells stay
                // blank.
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("Root")),
                    new Paragraph(new Run("60% R")),
                    new Paragraph(new Run("")));

                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Minimum safety factor")),
                    new Paragraph(new Run(_output.MinimumSafetyFactor.ToString("F2"))));

                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Calculated safety factor")),
                    new Paragraph(new Run(_output.CalculatedSafetyFactor.ToString("F2"))),
                    new Paragraph(new Run(string.Empty)));

                // The two lists run in parallel: entry n of iCellSpan is the column span for
                // symbol n in iUIList.
                var iUIList = new System.Collections.Generic.List<InlineUIContainer>();
                var iCellSpan = new System.Collections.Generic.List<int>();

                // There are three outcomes. If ContainNanInfinity reports false for the minimum
                // and the calculated factor is non-zero, a criterion symbol gets minimum <=
                // calculated; with 1.5 and 2.0 it gets true. Otherwise a zero factor, or one
                // ContainNanInfinity flags, gets an exclamation mark. If only the minimum is
                // flagged, no symbol is added and the row holds only its text.
                if (!ContainNanInfinity(_output.MinimumSafetyFactor) && _output.CalculatedSafetyFactor != 0)
                {
                    iUIList.Add(FlowDocumentReport.AddCriterionSymbol(
                        _output.MinimumSafetyFactor <= _output.CalculatedSafetyFactor,
                        _output.MinimumSafetyFactor, _output.CalculatedSafetyFactor));
                    iCellSpan.Add(1);
                }
                else if (_output.CalculatedSafetyFactor == 0 || ContainNanInfinity(_output.CalculatedSafetyFactor))
                {
                    iUIList.Add(FlowDocumentReport.AddExclamationMark());
                    iCellSpan.Add(1);
                }

                // The text array has two cells, so the symbols follow the label.
                FlowDocumentReport.AddTableRow(table,
                    new[] {"Minimum safety factors criteria", string.Empty},
                    iUIList, iCellSpan);


                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Required profile thickness")),
                    new Paragraph(new Run(_output.RequiredProfileThicknessRoot.ToString("F1"))),
                    new Paragraph(new Run(_output.RequiredProfileThickness60.ToString("F1"))),
                    new Paragraph(new Run("mm")));

                // The lists are reused, so they are cleared to keep the safety factor symbol out
                // of the thickness criteria row.
                iUIList.Clear();
                iCellSpan.Clear();

                // A root symbol is added when ContainNanInfinity reports false for at least one of
                // the required or actual root thickness.
                if (!ContainNanInfinity(_output.RequiredProfileThicknessRoot) ||
                    !ContainNanInfinity(_output.ActualProfileThicknessRoot))
                {
                    iUIList.Add(
                        FlowDocumentReport.AddCriterionSymbol(
                            _output.RequiredProfileThicknessRoot <= _output.ActualProfileThicknessRoot,
                            _output.RequiredProfileThicknessRoot, _output.ActualProfileThicknessRoot));
                    iCellSpan.Add(1);
                }

                // The 60% R test matches the root test. Its symbol spans 2 columns, compared with
                // 1 for the root symbol.
                if (!ContainNanInfinity(_output.RequiredProfileThickness60) ||
                    !ContainNanInfinity(_output.ActualProfileThickness60))
                {
                    iUIList.Add(FlowDocumentReport.AddCriterionSymbol(
                        _output.RequiredProfileThickness60 <= _output.ActualProfileThickness60,
                        _output.RequiredProfileThickness60, _output.ActualProfileThickness60));
                    iCellSpan.Add(2);
                }

                // The actual thickness row sits right above the criteria row, so the symbols
                // appear under the root and 60% R values.
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Actual profile thickness")),
                    new Paragraph(new Run(_output.ActualProfileThicknessRoot.ToString("F1"))),
                    new Paragraph(new Run(_output.ActualProfileThickness60.ToString("F1"))),
                    new Paragraph(new Run("mm")));

                // The text array gives four cells to line up with the four columns.
                FlowDocumentReport.AddTableRow(table,
                    new[] {"Profile thickness criteria", string.Empty, string.Empty, string.Empty},
                    iUIList, iCellSpan);


                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run(string.Empty)));
                // The fillet radius is checked only at root, so the 60% R cell stays empty.
                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Required fillet radius (single radius) at root:")),
                    new Paragraph(new Run(_output.RequiredFilletRadiusSingleRadiusAtRoot.ToString("F1"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("mm")));

                FlowDocumentReport.AddTableRow(table, new Paragraph(new Run("Actual fillet radius (single radius) at root:")),
                    new Paragraph(new Run(_output.ActualFilletRadiusSingleRadiusAtRoot.ToString("F1"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("mm")));

                // Clearing again stops the thickness symbols from carrying into the fillet radius
                // row.
                iUIList.Clear();
                iCellSpan.Clear();
                // This symbol is added without any ContainNanInfinity test, so the comparison runs
                // on whatever the two radii hold.
                iUIList.Add(FlowDocumentReport.AddCriterionSymbol(
                    _output.RequiredFilletRadiusSingleRadiusAtRoot <=
                    _output.ActualFilletRadiusSingleRadiusAtRoot,
                    _output.RequiredFilletRadiusSingleRadiusAtRoot,
                    _output.ActualFilletRadiusSingleRadiusAtRoot));
                iCellSpan.Add(1);

                FlowDocumentReport.AddTableRow(table,
                    new[] {"Fillet radius (single radius) at root criteria", string.Empty, string.Empty, string.Empty},
                    iUIList, iCellSpan);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the same pattern to both header documents: two blank lines, a heading, then one
        /// blank line.
        /// </summary>
        private void GenerateHeader()
        {
            try
            {
                var doc = _output.IntermediateCalcHeader;
                // Each blank WriteText call adds spacing above the heading.
                FlowDocumentReport.WriteText(doc, string.Empty);
                FlowDocumentReport.WriteText(doc, string.Empty);
                FlowDocumentReport.WriteText(doc, "Intermediate calculations", true, true);
                FlowDocumentReport.WriteText(doc, string.Empty);

                // The output header goes into its own document, separate from the intermediate
                // calculations header.
                var doc2 = _output.RequirementOutputHeader;
                FlowDocumentReport.WriteText(doc2, string.Empty);
                FlowDocumentReport.WriteText(doc2, string.Empty);
                FlowDocumentReport.WriteText(doc2, "Output", true, true);
                FlowDocumentReport.WriteText(doc2, string.Empty);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Picks the input summary that matches the model's input mode. Every mode other than
        /// MainPropulsion is written with the tunnel thruster layout.
        /// </summary>
        private void GenerateInputDataResult()
        {
            // An exception thrown by either input summary builder ends here and does not reach the
            // caller.
            try
            {
                if (_model.InputType == InputTypeEnum.MainPropulsion)
                    GenerateInputDataResultMainProp();
                else
                    GenerateInputDataResultTunnelThrust();
            }
            catch
            {
            }
        }

        #endregion
    }
}
