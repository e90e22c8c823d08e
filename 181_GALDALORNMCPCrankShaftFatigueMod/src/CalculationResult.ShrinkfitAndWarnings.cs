/*
 * Builds parts of the crankshaft fatigue report as WPF FlowDocument tables. One method writes an
 * acceptability-criteria table for a shrink-fitted semi-built crankshaft. It compares required and
 * given values, both rounded to two decimals in millimetres, and marks each row with a criterion
 * symbol; it adds a torque line when the plastic limit is positive. The other method writes
 * input-validation and warnings tables, each only when at least one item passes a filter driven by
 * isMELVENIX and isCIMAC. Both append to the passed builder in call order, and a small helper
 * formats allowable stress with a dash for zero.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model;
using System;
using System.Windows;
using System.Windows.Documents;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    public partial class CalculationResult
    {
        /// <summary>
        /// Most lengths are converted from metres to millimetres before rounding, but dZmin1 and
        /// dZmin2 are rounded and labelled as millimetres directly. Each pass/fail symbol comes
        /// from comparing the rounded numbers, so the status always agrees with what the table
        /// prints.
        /// </summary>
        private void AddShrinkfitSemibuilt(FlowDocument builder)
        {
            // The four widths add up to 620 device-independent units, and the parameter-name
            // column takes the largest share.
            double ColumnWidth1 = 248;
            double ColumnWidth2 = 155;
            double ColumnWidth3 = 155;
            double ColumnWidth4 = 62;

            FlowDocumentReport.AppendLine(builder);
            FlowDocumentReport.WriteText(builder, "Acceptability criteria", true);

            Table tableSF92 = new Table();
            // The table is placed in the document before it has rows; rows added below still
            // appear because the block holds the same table object.
            builder.Blocks.Add(tableSF92);

            tableSF92.Columns.Add(new TableColumn());
            tableSF92.Columns.Add(new TableColumn());
            tableSF92.Columns.Add(new TableColumn());
            tableSF92.Columns.Add(new TableColumn());
            tableSF92.Columns[0].Width = new GridLength(ColumnWidth1);
            tableSF92.Columns[1].Width = new GridLength(ColumnWidth2);
            tableSF92.Columns[2].Width = new GridLength(ColumnWidth3);
            tableSF92.Columns[3].Width = new GridLength(ColumnWidth4);

            tableSF92.RowGroups.Add(new TableRowGroup());
            // The header row is returned so it alone can be set to bold; later rows keep the
            // default weight.
            var SC13_rows = FlowDocumentReport.AddTableRow(tableSF92, new[] { "Parameter name", "Required value", "Given value", "Status" });
            SC13_rows.FontWeight = FontWeights.Bold;

            // Example: a journal diameter of 0.3 m gives 0.015 * 0.3 = 0.0045 m, shown as 4.5 mm.
            // A given radius of 4.499 mm rounds to 4.50 and passes, since both sides are rounded
            // before the >= test.
            Quantity<Length> roundedFilletRadius = Math.Round((0.015 * dJournalDiameter * Length.Meter) / Length.Millimeter, 2) * Length.Millimeter;
            FlowDocumentReport.AddTableRow(tableSF92, new[] { "Minimum radius of journal fillet (criteria 1)", 
                CalculationContext.GetFullUnitName(roundedFilletRadius), 
                CalculationContext.GetFullUnitName(Math.Round((dJournalFilletRadius * Length.Meter) / Length.Millimeter, 2) * Length.Millimeter) }, 
                FlowDocumentReport.AddCriterionSymbol(Math.Round((dJournalFilletRadius * Length.Meter) / Length.Millimeter, 2)
                >= Math.Round((0.015 * dJournalDiameter * Length.Meter) / Length.Millimeter, 2), 0, 0));

            //Criterion2: RF07_1_16: dJrnlFlt ≥ (0.5*(dLKw-dLrnl))
            double min_value2 = 0.5 * (dDiameterShrinkfit - dJournalDiameter);
            // Example: shrinkfit diameter 0.5 m and journal diameter 0.46 m give 0.5 * 0.04 = 0.02
            // m, so the fillet must reach 20 mm. When the shrinkfit diameter is not larger than
            // the journal, the minimum is zero or negative and any non-negative radius passes.
            FlowDocumentReport.AddTableRow(tableSF92, new[] { "Minimum radius of journal fillet (criteria 2)",
                CalculationContext.GetFullUnitName(Math.Round((min_value2 * Length.Meter) / Length.Millimeter, 2) * Length.Millimeter),
                CalculationContext.GetFullUnitName(Math.Round((dJournalFilletRadius * Length.Meter) / Length.Millimeter, 2) * Length.Millimeter) }, 
                FlowDocumentReport.AddCriterionSymbol(Math.Round((dJournalFilletRadius * Length.Meter) / Length.Millimeter, 2) 
                >= Math.Round((min_value2 * Length.Meter) / Length.Millimeter, 2), 0, 0));

            // The bore passes when it does not exceed dDBGmax after rounding; equal values pass.
            // The display multiplies by the Meter/Millimeter ratio and the test divides by
            // Millimeter, which gives the same conversion.
            FlowDocumentReport.AddTableRow(tableSF92, new[] { "Maximum permissible journal boring", 
                CalculationContext.GetFullUnitName(Math.Round(dDBGmax * (Length.Meter / Length.Millimeter), 2) * Length.Millimeter),
                CalculationContext.GetFullUnitName(Math.Round((dJournalBoreDiameter * Length.Meter) / Length.Millimeter, 2) * Length.Millimeter) }, 
                FlowDocumentReport.AddCriterionSymbol(Math.Round((dDBGmax * Length.Meter) / Length.Millimeter, 2)
                >= Math.Round((dJournalBoreDiameter * Length.Meter) / Length.Millimeter, 2), 0, 0));

            // Both minimum-interference rows test the same given value, the lower oversize,
            // against two different limits, so it must meet the larger of the two to pass both
            // rows.
            FlowDocumentReport.AddTableRow(tableSF92, new[] { "Minimum interference fit (Yield limit)", CalculationContext.GetFullUnitName(Math.Round(dZmin1, 2) * Length.Millimeter),
                CalculationContext.GetFullUnitName(Math.Round((dOversizeLower * Length.Meter) / (Length.Millimeter), 2) * Length.Millimeter) }, 
                FlowDocumentReport.AddCriterionSymbol(Math.Round((dOversizeLower * Length.Meter) / (Length.Millimeter), 2)
                >= Math.Round(dZmin1, 2), 0, 0));

            FlowDocumentReport.AddTableRow(tableSF92, new[] { "Minimum interference fit (Plasticity)", CalculationContext.GetFullUnitName(Math.Round(dZmin2, 2) * Length.Millimeter),
                CalculationContext.GetFullUnitName(Math.Round((dOversizeLower * Length.Meter) / (Length.Millimeter), 2) * Length.Millimeter) }, 
                FlowDocumentReport.AddCriterionSymbol(Math.Round((dOversizeLower * Length.Meter) / (Length.Millimeter), 2)
                >= Math.Round(dZmin2, 2), 0, 0));

            // This is the only row where the given value is an upper bound: the upper oversize
            // passes when it is at most dZmax.
            FlowDocumentReport.AddTableRow(tableSF92, new[] { "Maximum interference fit",
                CalculationContext.GetFullUnitName(Math.Round(dZmax * (Length.Meter / Length.Millimeter), 2) * Length.Millimeter),
                CalculationContext.GetFullUnitName(Math.Round((dOversizeUpper * Length.Meter) / Length.Millimeter, 2) * Length.Millimeter) }, 
                FlowDocumentReport.AddCriterionSymbol(Math.Round((dOversizeUpper * Length.Meter) / Length.Millimeter, 2)
                <= Math.Round((dZmax * Length.Meter) / Length.Millimeter, 2), 0, 0));

            // A zero or negative plastic-limit torque skips the extra table entirely, so no torque
            // line is printed.
            if (dMtmaxPlasticLimit > 0)
            {
                Table tableSF92_1 = new Table();
                builder.Blocks.Add(tableSF92_1);

                tableSF92_1.Columns.Add(new TableColumn());
                tableSF92_1.Columns[0].Width = new GridLength(600);
                tableSF92_1.RowGroups.Add(new TableRowGroup());
                // The torque is rounded to one decimal in newton-metres, unlike the two-decimal
                // millimetre values in the table above.
                FlowDocumentReport.AddTableRow(tableSF92_1, new[] { "Allowable absolute maximum torque (from interference fit plasticity limit) is " + CalculationContext.GetFullUnitName(Math.Round(dMtmaxPlasticLimit, 1) * MomentOfForce.NewtonMeter) });
                // The blank line is added only in this branch, so spacing after the criteria table
                // depends on whether the torque line is printed.
                FlowDocumentReport.AppendLine(builder);
            }
        }
        /// <summary>
        /// Each section's heading and table appear only when at least one row would pass its
        /// filter. The check loop and the row loop must use identical conditions, so the flag
        /// matches the rows actually written.
        /// </summary>
        private void AddWarningAndInputValidation(FlowDocument builder, bool isMELVENIX, bool isCIMAC)
        {
            FlowDocumentReport.AppendLine(builder);
            bool flagInput = false;
            if (InputValidationList.Count > 0)
            {
                foreach (ParameterList parameterItem in InputValidationList)
                {
                    // The filter keeps an item unless its given value is tagged for the other
                    // method: with MELVENIX selected, entries starting with "IACS" are dropped,
                    // otherwise entries starting with "MELVENIX" are dropped. Untagged entries always
                    // pass. This condition must match the one in the row loop below, or the
                    // heading can appear over an empty table.
                    if ((isMELVENIX && !parameterItem.GivenValue.StartsWith("IACS")) || (!isMELVENIX && !parameterItem.GivenValue.StartsWith("MELVENIX")))
                    {
                        flagInput = true;
                        break;
                    }
                }
            }
            
            if(flagInput)
            {
                FlowDocumentReport.WriteText(builder, "Input Validation", true);
                double ColumnWidth1 = 124;
                double ColumnWidth2 = 124;
                double ColumnWidth3 = 310;
                double ColumnWidth4 = 62;

                Table tableINPUT = new Table();
                builder.Blocks.Add(tableINPUT);

                tableINPUT.Columns.Add(new TableColumn());
                tableINPUT.Columns.Add(new TableColumn());
                tableINPUT.Columns.Add(new TableColumn());
                tableINPUT.Columns.Add(new TableColumn());
                tableINPUT.Columns[0].Width = new GridLength(ColumnWidth1);
                tableINPUT.Columns[1].Width = new GridLength(ColumnWidth2);
                tableINPUT.Columns[2].Width = new GridLength(ColumnWidth3);
                tableINPUT.Columns[3].Width = new GridLength(ColumnWidth4);

                tableINPUT.RowGroups.Add(new TableRowGroup());
                var INPUT_rows = FlowDocumentReport.AddTableRow(tableINPUT, new[] { "Input screen", "Error type", "Parameter name", "Value" });
                INPUT_rows.FontWeight = FontWeights.Bold;

                foreach (ParameterList parameterItem in InputValidationList)
                {
                    // The columns are filled in list order: ParameterName, Status, GivenValue and
                    // CalculatedValue go under the four headers in that sequence.
                    if ((isMELVENIX && !parameterItem.GivenValue.StartsWith("IACS")) || (!isMELVENIX && !parameterItem.GivenValue.StartsWith("MELVENIX")))
                        FlowDocumentReport.AddTableRow(tableINPUT, new[] { parameterItem.ParameterName, parameterItem.Status, parameterItem.GivenValue, parameterItem.CalculatedValue });
                }
            }

            bool flagWarning = false;
            // The warnings section considers two sources: the material's warning list and this
            // result's own list. Either being non-empty is enough to run the checks.
            if (Model.Material.WarningsList.Count > 0 || WarningsList.Count > 0)
            {
                foreach (ParameterList parameterItem in Model.Material.WarningsList)
                {
                    // IACS-method SCF warnings are tied to isCIMAC, not to !isMELVENIX, so with both
                    // flags false both SCF warnings are hidden, and with both true both are shown.
                    // Keep this condition identical to the row loop further down.
                    if ((parameterItem.ParameterName == "SCF calculation (IACS method)" && !isCIMAC) || (parameterItem.ParameterName == "SCF calculation (MELVENIX method)" && !isMELVENIX))
                        continue;
                    else
                    {
                        flagWarning = true;
                        break;
                    }
                }
                foreach (ParameterList parameterItem in WarningsList)
                {
                    // Only the MELVENIX fatigue warning is method-specific here; every other entry in
                    // this list always counts.
                    if (parameterItem.ParameterName == "Fatigue strength calculation (MELVENIX method)" && !isMELVENIX)
                        continue;
                    else
                    {
                        flagWarning = true;
                        break;
                    }
                }
            }

            if (flagWarning)
            {
                FlowDocumentReport.WriteText(builder, "Warnings", true);

                double ColumnWidth1 = 234;
                double ColumnWidth2 = 290;
                double ColumnWidth3 = 96;

                Table tableWARNING = new Table();
                builder.Blocks.Add(tableWARNING);

                tableWARNING.Columns.Add(new TableColumn());
                tableWARNING.Columns.Add(new TableColumn());
                tableWARNING.Columns.Add(new TableColumn());
                tableWARNING.Columns[0].Width = new GridLength(ColumnWidth1);
                tableWARNING.Columns[1].Width = new GridLength(ColumnWidth2);
                tableWARNING.Columns[2].Width = new GridLength(ColumnWidth3);

                tableWARNING.RowGroups.Add(new TableRowGroup());

                // The second array gives one alignment per column. The header uses Left, Left,
                // Right, while data rows use Justify for the longer warning text in the middle
                // column.
                var WARNING_rows = FlowDocumentReport.AddTableRow(tableWARNING, new[] { "Result", "Warning", "Criticality"}, new[] { "Left" , "Left", "Right" });
                WARNING_rows.FontWeight = FontWeights.Bold;

                // Material warnings are written before this result's warnings, so rows from the
                // two lists never interleave.
                foreach (ParameterList parameterItem in Model.Material.WarningsList)
                {
                    if ((parameterItem.ParameterName == "SCF calculation (IACS method)" && !isCIMAC) || (parameterItem.ParameterName == "SCF calculation (MELVENIX method)" && !isMELVENIX))
                        continue;
                    FlowDocumentReport.AddTableRow(tableWARNING, new[] { parameterItem.ParameterName, parameterItem.Notation, parameterItem.Status }, new[] { "Left", "Justify", "Right" });
                }

                foreach (ParameterList parameterItem in WarningsList)
                {
                    if (parameterItem.ParameterName == "Fatigue strength calculation (MELVENIX method)" && !isMELVENIX)
                        continue;
                    FlowDocumentReport.AddTableRow(tableWARNING, new[] { parameterItem.ParameterName, parameterItem.Notation, parameterItem.Status }, new[] { "Left", "Justify", "Right" });
                }
            }
        }

        /// <summary>
        /// Zero is shown as "-" instead of 0.00. Any other value, negatives included, gets two
        /// decimals with the current culture's separator; for example, 123.456 becomes "123.46".
        /// </summary>
        private string ShowAllowableStress(double allowableStress)
        {
            if (allowableStress != 0)
            {
                return allowableStress.ToString("F2");
            }
            else
            {
                return "-";
            }
        }
    }
}
