/*
 * Builds the FEM result section of a report as WPF FlowDocument tables, reading inputs, flags and
 * required safety factors from _model and computed allowable stresses and safety factors from
 * _output. GenerateFemOutputResult chooses the layout: either the high-cycle and low-cycle fatigue
 * tables, or a single table for the older rule set. Each table method adds an empty Table to doc,
 * fixes its column count and widths, and then appends one row per quantity through
 * FlowDocumentReport. A last row of pass/fail or exclamation symbols is built from two parallel
 * lists, where each symbol is paired with the column it belongs to.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    /// <summary>
    /// This class is used to wrap all method for calculation result string
    /// </summary>
    public partial class ResultGenerator
    {
        /// <summary>
        /// Chooses which FEM tables go into doc. When IsFemHighCycleRelevant is true, the
        /// high-cycle and low-cycle tables are each written only if their own input flag is set, so
        /// the result can be neither table, either one, or both, with high cycle first. Otherwise
        /// only the older single table is written.
        /// </summary>
        private void GenerateFemOutputResult(FlowDocument doc)
        {
            if (_model.IsFemHighCycleRelevant)
            {
                // The two flags are checked independently. The low-cycle check is not an else
                // branch, so both tables can appear in the same document.
                if (_model.IsFemHighCycleInputSpecified)
                {
                    GenerateFemHighCycleFatigueOutput(doc);
                }

                if (_model.IsFemLowCycleInputSpecified)
                {
                    GenerateFemLowCycleFatigueOutput(doc);
                }
            }
            else
            {
                // This branch runs only when high-cycle relevance is false, and then neither
                // fatigue-specific table is written.
                GenerateFemOutputRuleVersionBefore2021(doc);
            }
        }

        /// <summary>
        /// Writes a heading and a seven-column table comparing peak stress with allowable peak
        /// stress for sections 1 to 3. Peak stresses and required factors come from _model;
        /// allowable stresses and actual factors come from _output. A final row adds a pass/fail
        /// symbol under each section being checked.
        /// </summary>
        private void GenerateFemLowCycleFatigueOutput(FlowDocument doc)
        {
            // Writes an empty line before the heading to separate this table from whatever doc
            // already holds, such as the high-cycle table, which GenerateFemOutputResult writes
            // first when both are enabled.
            FlowDocumentReport.WriteText(doc, string.Empty);
            FlowDocumentReport.WriteText(doc, "Output - Main class - Low cycle fatigue using stresses from FEM and CFD", 15);
            // The table is added to doc while still empty. Rows appended later still show up,
            // because they go into the same Table object that doc now holds.
            Table table1 = new Table();
            doc.Blocks.Add(table1);
            // Seven columns are declared, but each row in this table passes six cells: label,
            // symbol, three sections and unit. The section values therefore sit in columns 2, 3
            // and 4.
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            // AddTableRow is handed the table itself, so this row group has to exist before the
            // first row is added.
            table1.RowGroups.Add(new TableRowGroup());
            // A GridLength built from a plain number is a fixed width in device-independent units,
            // where 96 units equal one inch. The label column is the widest, and the symbol column
            // is narrow.
            table1.Columns[0].Width = new GridLength(220);
            table1.Columns[1].Width = new GridLength(40);
            table1.Columns[2].Width = new GridLength(78);
            table1.Columns[3].Width = new GridLength(78);
            table1.Columns[4].Width = new GridLength(78);
            table1.Columns[5].Width = new GridLength(78);
            table1.Columns[6].Width = new GridLength(78);

            // Header row. Every row of this table passes the same value, ColumnOfUnitFemLowCycle +
            // 1, as the last argument to AddTableRow.
            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Sections for check")),
                new Paragraph(new Run(string.Empty)),
                new Paragraph(new Run("Sec. 1")),
                new Paragraph(new Run("Sec. 2")),
                new Paragraph(new Run("Sec. 3")),
                new Paragraph(new Run(string.Empty))
            }, _model.ColumnOfUnitFemLowCycle + 1);

            // "F1" rounds to one decimal using the current culture, so 123.456 is shown as 123.5.
            // The decimal separator depends on the culture settings.
            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Peak stress")),
                FlowDocumentReport.AddTypographySymbol("σ","Max",FontVariants.Subscript),
                new Paragraph(new Run(_model.PeakStressSec1.ToString("F1"))),
                new Paragraph(new Run(_model.PeakStressSec2.ToString("F1"))),
                new Paragraph(new Run(_model.PeakStressSec3.ToString("F1"))),
                new Paragraph(new Run("Mpa"))
            }, _model.ColumnOfUnitFemLowCycle + 1);

            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Allowable peak stress")),
                FlowDocumentReport.AddTypographySymbol("σ","allow",FontVariants.Subscript),
                new Paragraph(new Run(_output.AllowablePeakStressLowCycleSec1.ToString("F1"))),
                new Paragraph(new Run(_output.AllowablePeakStressLowCycleSec2.ToString("F1"))),
                new Paragraph(new Run(_output.AllowablePeakStressLowCycleSec3.ToString("F1"))),
                new Paragraph(new Run("Mpa"))
            }, _model.ColumnOfUnitFemLowCycle + 1);

            // Safety factors use "F2", so 1.234 is shown as 1.23. The unit cell shows "-" because
            // the factor is a ratio.
            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Actual safety factor")),
                new Paragraph(new Run("S")),
                new Paragraph(new Run(_output.ActualSafteyFactorLowCycleSec1.ToString("F2"))),
                new Paragraph(new Run(_output.ActualSafteyFactorLowCycleSec2.ToString("F2"))),
                new Paragraph(new Run(_output.ActualSafteyFactorLowCycleSec3.ToString("F2"))),
                new Paragraph(new Run("-"))
            }, _model.ColumnOfUnitFemLowCycle + 1);

            // Required factors are read from _model, not _output, so they are the input values
            // that the actual factors are compared against.
            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Required safety factor")),
                FlowDocumentReport.AddTypographySymbol("S","req",FontVariants.Subscript),
                new Paragraph(new Run(_model.RequiredSafetyFactorFemLowCycleSec1.ToString("F2"))),
                new Paragraph(new Run(_model.RequiredSafetyFactorFemLowCycleSec2.ToString("F2"))),
                new Paragraph(new Run(_model.RequiredSafetyFactorFemLowCycleSec3.ToString("F2"))),
                new Paragraph(new Run("-"))
            }, _model.ColumnOfUnitFemLowCycle + 1);

            // inLines and inLinesColIndex are parallel lists. Each symbol at position i goes into
            // the column at inLinesColIndex[i], so each Add to one list must be matched by an Add
            // to the other, in the same order.
            var inLines = new List<InlineUIContainer>();
            var inLinesColIndex = new List<int>();
            inLines.Clear();
            inLinesColIndex.Clear();

            // The comparison is strictly greater-than. With an actual factor of 1.50 and a
            // required factor of 1.50, the first argument is false. Section 1 is always checked at
            // column 2, whatever the number of critical sections.
            inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactorLowCycleSec1 > _model.RequiredSafetyFactorFemLowCycleSec1, _output.ActualSafteyFactorLowCycleSec1, _model.RequiredSafetyFactorFemLowCycleSec1));
            inLinesColIndex.Add(2);

            // When the enum is Section2, one more symbol goes at column 3 for section 2. For any
            // value other than Section2 or Section3, only section 1 gets a symbol.
            if (_model.NumOfCritcialSectionFemLowCycleFatigue == NumOfCriticalSectionEnum.Section2)
            {
                inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactorLowCycleSec2 > _model.RequiredSafetyFactorFemLowCycleSec2, _output.ActualSafteyFactorLowCycleSec2, _model.RequiredSafetyFactorFemLowCycleSec2));
                inLinesColIndex.Add(3);
            }

            // Section3 adds symbols for sections 2 and 3, at columns 3 and 4. The two if blocks
            // cannot both run, so column 3 never receives two symbols.
            if (_model.NumOfCritcialSectionFemLowCycleFatigue == NumOfCriticalSectionEnum.Section3)
            {
                inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactorLowCycleSec2 > _model.RequiredSafetyFactorFemLowCycleSec2, _output.ActualSafteyFactorLowCycleSec2, _model.RequiredSafetyFactorFemLowCycleSec2));
                inLinesColIndex.Add(3);
                inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactorLowCycleSec3 > _model.RequiredSafetyFactorFemLowCycleSec3, _output.ActualSafteyFactorLowCycleSec3, _model.RequiredSafetyFactorFemLowCycleSec3));
                inLinesColIndex.Add(4);
            }

            // Add table content
            FlowDocumentReport.AddTableRow(table1, new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty }, _model.ColumnOfUnitFemLowCycle + 1, inLines, inLinesColIndex, 13, true, TextAlignment.Right);
        }

        /// <summary>
        /// Writes the high-cycle fatigue table. It compares stress amplitude with allowable stress
        /// amplitude for the root section and sections 1 to 3, then adds a final row of pass/fail
        /// symbols. Its layout matches the low-cycle table but has one extra value column for the
        /// root.
        /// </summary>
        private void GenerateFemHighCycleFatigueOutput(FlowDocument doc)
        {
            // No blank line is written before this heading, unlike the low-cycle table.
            FlowDocumentReport.WriteText(doc, "Output - Main class - High cycle fatigue using stresses from FEM and CFD", 15);
            Table table1 = new Table();
            doc.Blocks.Add(table1);
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.RowGroups.Add(new TableRowGroup());
            table1.Columns[0].Width = new GridLength(220);
            table1.Columns[1].Width = new GridLength(40);
            table1.Columns[2].Width = new GridLength(78);
            table1.Columns[3].Width = new GridLength(78);
            table1.Columns[4].Width = new GridLength(78);
            table1.Columns[5].Width = new GridLength(78);
            // Here all seven columns are filled: label, symbol, root, three sections and unit. The
            // last column holds only the unit and is narrower.
            table1.Columns[6].Width = new GridLength(55);

            // The root column sits at index 2, which moves sections 1 to 3 to columns 3, 4 and 5.
            // The symbol column indexes below follow from this.
            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Sections for check")),
                new Paragraph(new Run(string.Empty)),
                FlowDocumentReport.AddTypographySymbol("r","root",FontVariants.Subscript),
                new Paragraph(new Run("Sec. 1")),
                new Paragraph(new Run("Sec. 2")),
                new Paragraph(new Run("Sec. 3")),
                new Paragraph(new Run(string.Empty))
            }, _model.ColumnOfUnitFemHighCycle + 1);

            // Stress amplitudes are read from _model, while the allowable amplitudes in the next
            // row come from _output.
            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Stress amplitude")),
                FlowDocumentReport.AddTypographySymbol("σ","A",FontVariants.Subscript),
                new Paragraph(new Run(_model.StressAmplitudeRootSection.ToString("F1"))),
                new Paragraph(new Run(_model.StressAmplitudeSec1.ToString("F1"))),
                new Paragraph(new Run(_model.StressAmplitudeSec2.ToString("F1"))),
                new Paragraph(new Run(_model.StressAmplitudeSec3.ToString("F1"))),
                new Paragraph(new Run("Mpa"))
            }, _model.ColumnOfUnitFemHighCycle + 1);

            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Allowable stress amplitude")),
                FlowDocumentReport.AddTypographySymbol("σ","allow",FontVariants.Subscript),
                new Paragraph(new Run(_output.AllowableStressAmplitudeHighCycleRootSec.ToString("F1"))),
                new Paragraph(new Run(_output.AllowableStressAmplitudeHighCycleSec1.ToString("F1"))),
                new Paragraph(new Run(_output.AllowableStressAmplitudeHighCycleSec2.ToString("F1"))),
                new Paragraph(new Run(_output.AllowableStressAmplitudeHighCycleSec3.ToString("F1"))),
                new Paragraph(new Run("Mpa"))
            }, _model.ColumnOfUnitFemHighCycle + 1);

            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Actual safety factor")),
                new Paragraph(new Run("S")),
                new Paragraph(new Run(_output.ActualSafteyFactorRootHighCycleSec.ToString("F2"))),
                new Paragraph(new Run(_output.ActualSafteyFactorHighCycleSec1.ToString("F2"))),
                new Paragraph(new Run(_output.ActualSafteyFactorHighCycleSec2.ToString("F2"))),
                new Paragraph(new Run(_output.ActualSafteyFactorHighCycleSec3.ToString("F2"))),
                new Paragraph(new Run("-"))
            }, _model.ColumnOfUnitFemHighCycle + 1);

            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Required safety factor")),
                FlowDocumentReport.AddTypographySymbol("S","req",FontVariants.Subscript),
                new Paragraph(new Run(_model.RequiredSafetyFactorFemHighCycleRootSection.ToString("F2"))),
                new Paragraph(new Run(_model.RequiredSafetyFactorFemHighCycleSec1.ToString("F2"))),
                new Paragraph(new Run(_model.RequiredSafetyFactorFemHighCycleSec2.ToString("F2"))),
                new Paragraph(new Run(_model.RequiredSafetyFactorFemHighCycleSec3.ToString("F2"))),
                new Paragraph(new Run("-"))
            }, _model.ColumnOfUnitFemHighCycle + 1);

            var inLines = new List<InlineUIContainer>();
            var inLinesColIndex = new List<int>();
            inLines.Clear();
            inLinesColIndex.Clear();

            // The root section and section 1 are always checked, at columns 2 and 3. The
            // critical-section setting only decides whether sections 2 and 3 get symbols as well.
            inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactorRootHighCycleSec > _model.RequiredSafetyFactorFemHighCycleRootSection, _output.ActualSafteyFactorRootHighCycleSec, _model.RequiredSafetyFactorFemHighCycleRootSection));
            inLinesColIndex.Add(2);

            inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactorHighCycleSec1 > _model.RequiredSafetyFactorFemHighCycleSec1, _output.ActualSafteyFactorHighCycleSec1, _model.RequiredSafetyFactorFemHighCycleSec1));
            inLinesColIndex.Add(3);

            // Section2 adds a symbol for section 2 at column 4.
            if (_model.NumOfCritcialSectionFemHighCycleFatigue == NumOfCriticalSectionEnum.Section2)
            {
                inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactorHighCycleSec2 > _model.RequiredSafetyFactorFemHighCycleSec2, _output.ActualSafteyFactorHighCycleSec2, _model.RequiredSafetyFactorFemHighCycleSec2));
                inLinesColIndex.Add(4);
            }

            // Section3 adds symbols for sections 2 and 3, at columns 4 and 5.
            if (_model.NumOfCritcialSectionFemHighCycleFatigue == NumOfCriticalSectionEnum.Section3)
            {
                inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactorHighCycleSec2 > _model.RequiredSafetyFactorFemHighCycleSec2, _output.ActualSafteyFactorHighCycleSec2, _model.RequiredSafetyFactorFemHighCycleSec2));
                inLinesColIndex.Add(4);
                inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactorHighCycleSec3 > _model.RequiredSafetyFactorFemHighCycleSec3, _output.ActualSafteyFactorHighCycleSec3, _model.RequiredSafetyFactorFemHighCycleSec3));
                inLinesColIndex.Add(5);
            }

            // Add table content
            FlowDocumentReport.AddTableRow(table1, new string[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty }, _model.ColumnOfUnitFemHighCycle + 1, inLines, inLinesColIndex, 13, true, TextAlignment.Right);
        }

        /// <summary>
        /// Writes the single FEM table used when high-cycle relevance is off. It has columns for
        /// the root and for 60%, 80% and 90% of R. Each value is shown only if its IsFEM...Input
        /// flag is set, and "-" is shown otherwise.
        /// </summary>
        private void GenerateFemOutputRuleVersionBefore2021(FlowDocument doc)
        {
            FlowDocumentReport.WriteText(doc, "Output - Main class FEM results", 15);
            Table table1 = new Table();
            doc.Blocks.Add(table1);
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.Columns.Add(new TableColumn());
            table1.RowGroups.Add(new TableRowGroup());
            table1.Columns[0].Width = new GridLength(220);
            table1.Columns[1].Width = new GridLength(40);
            table1.Columns[2].Width = new GridLength(78);
            table1.Columns[3].Width = new GridLength(78);
            table1.Columns[4].Width = new GridLength(78);
            table1.Columns[5].Width = new GridLength(78);
            table1.Columns[6].Width = new GridLength(55);

            // This header row and all later rows call AddTableRow without the extra column
            // argument that the fatigue tables pass. Each header row has six cells, with no unit
            // cell.
            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run(string.Empty)),
                new Paragraph(new Run(string.Empty)),
                FlowDocumentReport.AddTypographySymbol("r","root",FontVariants.Subscript),
                new Paragraph(new Run("60% R")),
                new Paragraph(new Run("80% R")),
                new Paragraph(new Run("90% R"))
            });

            // Each cell shows "-" when its input flag is false. The 80% cell also needs
            // ContainNanInfinity to return false for AllowableStressAmplitude80, so an allowable
            // value that it flags hides all four 80% numbers in this and the next three rows.
            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Calculated stress amplitude")),
                FlowDocumentReport.AddTypographySymbol("σ","ampl",FontVariants.Subscript),
                new Paragraph(new Run(_model.IsFEMRootInput ? _output.CalculatedStressAmplitude25.ToString("F1") : "-")),
                new Paragraph(new Run(_model.IsFEM60Input ? _output.CalculatedStressAmplitude60.ToString("F1") : "-")),
                new Paragraph(new Run(_model.IsFEM80Input && !ContainNanInfinity(_output.AllowableStressAmplitude80) ? _output.CalculatedStressAmplitude80.ToString("F1") : "-")),
                new Paragraph(new Run(_model.IsFEM90Input ? _output.CalculatedStressAmplitude90.ToString("F1") : "-")),
                new Paragraph(new Run("Mpa"))
            });

            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Allowable stress amplitude")),
                FlowDocumentReport.AddTypographySymbol("σ","allow",FontVariants.Subscript),
                new Paragraph(new Run(_model.IsFEMRootInput ?_output.AllowableStressAmplitude25.ToString("F1") : "-")),
                new Paragraph(new Run(_model.IsFEM60Input ?_output.AllowableStressAmplitude60.ToString("F1") : "-")),
                new Paragraph(new Run(_model.IsFEM80Input && !ContainNanInfinity(_output.AllowableStressAmplitude80) ?_output.AllowableStressAmplitude80.ToString("F1") : "-")),
                new Paragraph(new Run(_model.IsFEM90Input ?_output.AllowableStressAmplitude90.ToString("F1") : "-")),
                new Paragraph(new Run("Mpa"))
            });

            // This row and the next have six cells and no unit cell, so they end at the 90%
            // column.
            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Actual safety factor")),
                new Paragraph(new Run("S")),
                new Paragraph(new Run(_model.IsFEMRootInput ? _output.ActualSafteyFactor25.ToString("F2") : "-")),
                new Paragraph(new Run(_model.IsFEM60Input ? _output.ActualSafteyFactor60.ToString("F2") : "-")),
                new Paragraph(new Run(_model.IsFEM80Input && !ContainNanInfinity(_output.AllowableStressAmplitude80) ? _output.ActualSafteyFactor80.ToString("F2") : "-")),
                new Paragraph(new Run(_model.IsFEM90Input ? _output.ActualSafteyFactor90.ToString("F2") : "-")),
            });

            // Required factors come from _model.FEMSreq*, and these same values are used in the
            // comparisons below.
            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run("Required safety factor")),
                FlowDocumentReport.AddTypographySymbol("S","req",FontVariants.Subscript),
                new Paragraph(new Run(_model.IsFEMRootInput ? _model.FEMSreqRoot.ToString("F2") : "-")),
                new Paragraph(new Run(_model.IsFEM60Input ? _model.FEMSreq60.ToString("F2") : "-")),
                new Paragraph(new Run(_model.IsFEM80Input && !ContainNanInfinity(_output.AllowableStressAmplitude80) ? _model.FEMSreq80.ToString("F2") : "-")),
                new Paragraph(new Run(_model.IsFEM90Input ? _model.FEMSreq90.ToString("F2") : "-")),
            });

            // Each of the four blocks below adds exactly one symbol for its column (2 = root, 3 =
            // 60%, 4 = 80%, 5 = 90%). The last row then holds six empty paragraphs, with these
            // symbols placed right-aligned.
            var inLines = new List<InlineUIContainer>();
            var inLinesColIndex = new List<int>();
            inLines.Clear();
            inLinesColIndex.Clear();

            // An exclamation mark replaces the pass/fail symbol in four cases: the input flag is
            // off, the actual factor is flagged by ContainNanInfinity, the calculated amplitude is
            // exactly zero, or the allowable amplitude is flagged. For example, with root input on
            // and a calculated amplitude of 0, column 2 gets the exclamation mark even if both
            // factors are finite numbers.
            if (!_model.IsFEMRootInput || ContainNanInfinity(_output.ActualSafteyFactor25) || _output.CalculatedStressAmplitude25 == 0 || ContainNanInfinity(_output.AllowableStressAmplitude25))
            {
                inLines.Add(FlowDocumentReport.AddExclamationMark());
                inLinesColIndex.Add(2);
            }
            else if (!ContainNanInfinity(_output.AllowableStressAmplitude25))
            {
                // This overload receives only the pass/fail result, unlike the fatigue tables,
                // which also pass the actual and required values. As there, a factor equal to
                // FEMSreqRoot counts as not passing.
                inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactor25 > _model.FEMSreqRoot));
                inLinesColIndex.Add(2);
            }

            // Same rule for the 60% column, compared against FEMSreq60.
            if (!_model.IsFEM60Input || ContainNanInfinity(_output.ActualSafteyFactor60) || _output.CalculatedStressAmplitude60 == 0 || ContainNanInfinity(_output.AllowableStressAmplitude60))
            {
                inLines.Add(FlowDocumentReport.AddExclamationMark());
                inLinesColIndex.Add(3);
            }
            else if (!ContainNanInfinity(_output.AllowableStressAmplitude60))
            {
                inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactor60 > _model.FEMSreq60));
                inLinesColIndex.Add(3);
            }

            // Same rule for the 80% column, compared against FEMSreq80. The value rows above also
            // hide the 80% numbers when the allowable amplitude is flagged.
            if (!_model.IsFEM80Input || ContainNanInfinity(_output.ActualSafteyFactor80) || _output.CalculatedStressAmplitude80 == 0 || ContainNanInfinity(_output.AllowableStressAmplitude80))
            {
                inLines.Add(FlowDocumentReport.AddExclamationMark());
                inLinesColIndex.Add(4);
            }
            else if (!ContainNanInfinity(_output.AllowableStressAmplitude80))
            {
                inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactor80 > _model.FEMSreq80));
                inLinesColIndex.Add(4);
            }

            // Same rule for the 90% column, compared against FEMSreq90. This is the last symbol
            // added before the symbol row is written.
            if (!_model.IsFEM90Input || ContainNanInfinity(_output.ActualSafteyFactor90) || _output.CalculatedStressAmplitude90 == 0 || ContainNanInfinity(_output.AllowableStressAmplitude90))
            {
                inLines.Add(FlowDocumentReport.AddExclamationMark());
                inLinesColIndex.Add(5);
            }
            else if (!ContainNanInfinity(_output.AllowableStressAmplitude90))
            {
                inLines.Add(FlowDocumentReport.AddCriterionSymbol(_output.ActualSafteyFactor90 > _model.FEMSreq90));
                inLinesColIndex.Add(5);
            }

            // Add table content
            FlowDocumentReport.AddTableRow(table1, new Paragraph[] {
                new Paragraph(new Run(string.Empty)),
                new Paragraph(new Run(string.Empty)),
                new Paragraph(new Run(string.Empty)),
                new Paragraph(new Run(string.Empty)),
                new Paragraph(new Run(string.Empty)),
                new Paragraph(new Run(string.Empty)),
            }, inLines, inLinesColIndex, TextAlignment.Right);
        }
    }
}
