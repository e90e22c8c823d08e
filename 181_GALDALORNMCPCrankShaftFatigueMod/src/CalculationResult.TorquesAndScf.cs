/*
 * Writes two sections of the fatigue report into a WPF FlowDocument: per-crank torque and
 * torsional stress tables, and one table of stress concentration factors (SCFs). Both methods read
 * values the CalculationResult already holds, such as dMaxTorque, dMaxStress and the SCF fields,
 * along with the input data reached through Model. Each method appends blocks to the end of the
 * builder it is given, so the order in which a caller invokes them sets their order in the report.
 * For the torque tables, the chosen input method picks which project's per-crank arrays supply the
 * rows.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using static GALDALOR.NMCP.CrankShaftFatigue.Model.Geometry;
using System;
using System.Windows;
using System.Windows.Documents;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    public partial class CalculationResult
    {
        #region private method

        /// <summary>
        /// 计算书中添加扭振应力内容
        /// </summary>
        /// <param name="builder"></param>
        private void AddTorquesAndTorsionalStresses(FlowDocument builder)
        {
            // Both torque tables use the same four widths, 62 + 3 × 186 = 620 units, so their
            // columns line up one above the other in the report.
            const double columnAWidth = 62d;
            const double columnBWidth = 186d;
            const double columnCWidth = 186d;
            const double columnDWidth = 186d;

            // A blank line and then a bold title come before the table, so the heading sits
            // directly above the torque table.
            FlowDocumentReport.AppendLine(builder);
            FlowDocumentReport.WriteText(builder, "Calculated torques for each crank", true);//计算书-扭矩数据表名
            // The table joins builder.Blocks before it has any rows; the rows added later in the
            // loop still appear at this spot, so the summary sentence written below shows up after
            // the finished table.
            Table tableTorques = new Table();
            builder.Blocks.Add(tableTorques);
            tableTorques.Columns.Add(new TableColumn());
            tableTorques.Columns.Add(new TableColumn());
            tableTorques.Columns.Add(new TableColumn());
            tableTorques.Columns.Add(new TableColumn());
            tableTorques.Columns[0].Width = new GridLength(columnAWidth);
            tableTorques.Columns[1].Width = new GridLength(columnBWidth);
            tableTorques.Columns[2].Width = new GridLength(columnCWidth);
            tableTorques.Columns[3].Width = new GridLength(columnDWidth);
            // Only one row group is created, and the header and crank rows added later in the loop
            // all go into this table.
            tableTorques.RowGroups.Add(new TableRowGroup());
            // "E2" writes scientific notation with two decimals, so a maximum torque of 123456 Nm
            // appears as 1.23E+005.
            FlowDocumentReport.WriteText(builder, "Maximum torque amplitude is " + this.dMaxTorque.ToString("E2") + " Nm.", false);

            FlowDocumentReport.AppendLine(builder);
            // This second table is built the same way as the torque table and is filled in the
            // same loop pass, so both tables get the same number of crank rows.
            FlowDocumentReport.WriteText(builder, "Calculated torsional stresses for each crank", true);//计算书-扭振应力数据表名
            Table tableTorquesTorStr = new Table();
            builder.Blocks.Add(tableTorquesTorStr);
            tableTorquesTorStr.Columns.Add(new TableColumn());
            tableTorquesTorStr.Columns.Add(new TableColumn());
            tableTorquesTorStr.Columns.Add(new TableColumn());
            tableTorquesTorStr.Columns.Add(new TableColumn());
            tableTorquesTorStr.Columns[0].Width = new GridLength(columnAWidth);
            tableTorquesTorStr.Columns[1].Width = new GridLength(columnBWidth);
            tableTorquesTorStr.Columns[2].Width = new GridLength(columnCWidth);
            tableTorquesTorStr.Columns[3].Width = new GridLength(columnDWidth);
            tableTorquesTorStr.RowGroups.Add(new TableRowGroup());
            // The "2" is passed with FontVariants.Superscript and the period is passed separately,
            // so the unit reads as N/mm² followed by a full stop.
            builder.Blocks.Add(FlowDocumentReport.AddTypographySymbol("Maximum stress amplitude is " + this.dMaxStress.ToString("F1") + " N/mm", "2", FontVariants.Superscript, "."));
            // When the load data was entered optionally, the user's own amplitude DTauN is printed
            // as an extra sentence under the calculated maximum. The calculated value is still
            // shown.
            if (this.Model.IsLoadDataOptionalInput)
            {
                builder.Blocks.Add(FlowDocumentReport.AddTypographySymbol("User specified maximum stress amplitude is " + this.DTauN.ToString("F1") + " N/mm", "2", FontVariants.Superscript, "."));
            }

            // The loop also checks that there are at most 20 cylinders per bank. With more than
            // 20, or with zero, the body never runs, and both tables keep only their titles with
            // no header row and no crank rows.
            for (var nCrankIndex = 0; nCrankIndex < this.Model.Engine.CylindersPerBank && this.Model.Engine.CylindersPerBank <= 20; nCrankIndex++)
            {
                //表头
                if (nCrankIndex == 0)
                {
                    // The header rows are added on the first pass only, so they exist only when at
                    // least one crank row follows.
                    var headerRow = FlowDocumentReport.AddTableRow(tableTorques, "crank", "Maximum", "Minimum", "Amplitude");
                    headerRow.FontWeight = FontWeights.Bold;

                    var headerRowTor = FlowDocumentReport.AddTableRow(tableTorquesTorStr, "crank", "Maximum", "Minimum", "Amplitude");
                    headerRowTor.FontWeight = FontWeights.Bold;
                }

                // The method name chooses which project's arrays are read. Each array must hold at
                // least CylindersPerBank entries, or indexing by nCrankIndex throws
                // IndexOutOfRangeException.
                switch (this.Model.CurrentMethodName)
                {
                    // Torques are written as plain text with one decimal and " Nm". Each stress is
                    // divided by the ratio of square metres to square millimetres (10^6) and
                    // multiplied by the N/mm² unit, so a stored 45000000 becomes 45 N/mm², which
                    // GetFullUnitName then formats with one decimal. The crank label is one-based.
                    case "Load":
                        //添加扭矩数据行
                        FlowDocumentReport.AddTableRow(tableTorques, (nCrankIndex + 1).ToString(), this.Model.LoadProject.MaxTorque[nCrankIndex].ToString("F1") + " Nm", this.Model.LoadProject.MinTorque[nCrankIndex].ToString("F1") + " Nm", this.Model.LoadProject.AmpTorque[nCrankIndex].ToString("F1") + " Nm");

                        //添加扭振应力数据行
                        FlowDocumentReport.AddTableRow(tableTorquesTorStr, (nCrankIndex + 1).ToString(), this.CalculationContext.GetFullUnitName(this.Model.LoadProject.MaxTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"), this.CalculationContext.GetFullUnitName(this.Model.LoadProject.MinTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"), this.CalculationContext.GetFullUnitName(this.Model.LoadProject.AmpTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"));
                        break;

                    // This case writes the same row layout and stress conversion as "Load", but
                    // reads from ImportProject.
                    case "Import":
                        FlowDocumentReport.AddTableRow(tableTorques, (nCrankIndex + 1).ToString(), this.Model.ImportProject.MaxTorque[nCrankIndex].ToString("F1") + " Nm", this.Model.ImportProject.MinTorque[nCrankIndex].ToString("F1") + " Nm", this.Model.ImportProject.AmpTorque[nCrankIndex].ToString("F1") + " Nm");
                        FlowDocumentReport.AddTableRow(tableTorquesTorStr, (nCrankIndex + 1).ToString(), this.CalculationContext.GetFullUnitName(this.Model.ImportProject.MaxTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"), this.CalculationContext.GetFullUnitName(this.Model.ImportProject.MinTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"), this.CalculationContext.GetFullUnitName(this.Model.ImportProject.AmpTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"));
                        break;

                    // The match is on the exact string "Manual input", including the space and the
                    // lower-case i.
                    case "Manual input":
                        FlowDocumentReport.AddTableRow(tableTorques, (nCrankIndex + 1).ToString(), this.Model.ManualInputProject.MaxTorque[nCrankIndex].ToString("F1") + " Nm", this.Model.ManualInputProject.MinTorque[nCrankIndex].ToString("F1") + " Nm", this.Model.ManualInputProject.AmpTorque[nCrankIndex].ToString("F1") + " Nm");
                        FlowDocumentReport.AddTableRow(tableTorquesTorStr, (nCrankIndex + 1).ToString(), this.CalculationContext.GetFullUnitName(this.Model.ManualInputProject.MaxTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"), this.CalculationContext.GetFullUnitName(this.Model.ManualInputProject.MinTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"), this.CalculationContext.GetFullUnitName(this.Model.ManualInputProject.AmpTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"));
                        break;

                    // This case uses the same conversion, reading HarmonicsProject's arrays.
                    case "Harmonics":
                        FlowDocumentReport.AddTableRow(tableTorques, (nCrankIndex + 1).ToString(), this.Model.HarmonicsProject.MaxTorque[nCrankIndex].ToString("F1") + " Nm", this.Model.HarmonicsProject.MinTorque[nCrankIndex].ToString("F1") + " Nm", this.Model.HarmonicsProject.AmpTorque[nCrankIndex].ToString("F1") + " Nm");
                        FlowDocumentReport.AddTableRow(tableTorquesTorStr, (nCrankIndex + 1).ToString(), this.CalculationContext.GetFullUnitName(this.Model.HarmonicsProject.MaxTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"), this.CalculationContext.GetFullUnitName(this.Model.HarmonicsProject.MinTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"), this.CalculationContext.GetFullUnitName(this.Model.HarmonicsProject.AmpTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"));
                        break;
                    // This case uses the same conversion, reading ImportFromTVCProject's arrays.
                    case "ImportFromTVC":
                        FlowDocumentReport.AddTableRow(tableTorques, (nCrankIndex + 1).ToString(), this.Model.ImportFromTVCProject.MaxTorque[nCrankIndex].ToString("F1") + " Nm", this.Model.ImportFromTVCProject.MinTorque[nCrankIndex].ToString("F1") + " Nm", this.Model.ImportFromTVCProject.AmpTorque[nCrankIndex].ToString("F1") + " Nm");
                        FlowDocumentReport.AddTableRow(tableTorquesTorStr, (nCrankIndex + 1).ToString(), this.CalculationContext.GetFullUnitName(this.Model.ImportFromTVCProject.MaxTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"), this.CalculationContext.GetFullUnitName(this.Model.ImportFromTVCProject.MinTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"), this.CalculationContext.GetFullUnitName(this.Model.ImportFromTVCProject.AmpTorsStress[nCrankIndex] / (Area.MeterSquared / Area.MillimeterSquared) * Force.Newton / Area.MillimeterSquared, "F1"));
                        break;

                    // For any other method name, the index is set to CylindersPerBank, and the
                    // loop's increment then ends the loop. Only the header rows, already written
                    // on the first pass, remain in each table.
                    default:
                        nCrankIndex = this.Model.Engine.CylindersPerBank;
                        break;
                }
            }
        }

        /// <summary>
        /// Writes one SCF table, for either the MELVENIX or the IACS method. The title names the method
        /// and adds "Manual Input" when the surface SCFs were entered by hand. The crankpin fillet
        /// rows are always written. The journal fillet rows are added only for the Journal geometry
        /// type, and the oil bore rows only when that type also has ShowOilBoreResults set.
        /// </summary>
        private void AddSCF(FlowDocument builder, bool isMELVENIX)
        {
            // The three widths add up to 440 + 38 + 142 = 620 units, the same total as the torque
            // tables, so all the report tables share one width. The columns hold the description,
            // the symbol and the value.
            const double buildWidgetLength = 440;
            const double buildWidgetWidth = 38.0;
            const double buildWidgetWith = 142.0;

            // The title is chosen from four fixed strings: the method name, plus "-- Manual Input"
            // when IsManualInputSurfaceSCF is set. The flag changes only the title, not which rows
            // or fields are written.
            FlowDocumentReport.AppendLine(builder);
            if (isMELVENIX)
            {
                if (this.IsManualInputSurfaceSCF)
                {
                    FlowDocumentReport.WriteText(builder, "Calculated stress concentration factors (MELVENIX method -- Manual Input)", true);
                }
                else
                {
                    FlowDocumentReport.WriteText(builder, "Calculated stress concentration factors (MELVENIX method)", true);
                }
            }
            else
            {
                if (this.IsManualInputSurfaceSCF)
                {
                    FlowDocumentReport.WriteText(builder, "Calculated stress concentration factors (IACS method -- Manual Input)", true);
                }
                else
                {
                    FlowDocumentReport.WriteText(builder, "Calculated stress concentration factors (IACS method)", true);
                }
            }

            //创建计算书中SCF的输出表格
            Table tableSCF = new Table();
            // The SCF table has no header row. Each row supplies its own paragraphs, so the symbol
            // cell can carry a Greek letter with a subscript, such as α with a subscript B.
            builder.Blocks.Add(tableSCF);
            tableSCF.Columns.Add(new TableColumn());
            tableSCF.Columns.Add(new TableColumn());
            tableSCF.Columns.Add(new TableColumn());
            tableSCF.Columns[0].Width = new GridLength(buildWidgetLength);
            tableSCF.Columns[1].Width = new GridLength(buildWidgetWidth);
            tableSCF.Columns[2].Width = new GridLength(buildWidgetWith);
            tableSCF.RowGroups.Add(new TableRowGroup());

            // The MELVENIX branch reads the *_MELVENIX fields, and the other branch reads the
            // *_CIMAC fields under the IACS labels. Each value is written with two decimals, so
            // 1.2345 prints as 1.23.
            if (isMELVENIX)
            {
                FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("MELVENIX SCF in crankpin fillet, bending")), FlowDocumentReport.AddTypographySymbol("α", "B", FontVariants.Subscript), new Paragraph(new Run(this.dAlfaB_MELVENIX.ToString("F2"))));
                FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("MELVENIX SCF in crankpin fillet, torsion")), FlowDocumentReport.AddTypographySymbol("α", "T", FontVariants.Subscript), new Paragraph(new Run(this.dAlfaT_MELVENIX.ToString("F2"))));

                // The journal fillet rows (β for bending, compression and torsion) are written
                // only when Geometry.Type is SolidForged. For other types, the table holds just
                // the two crankpin rows.
                if (this.Model.Geometry.Type == Utility.CrankShaftType.SolidForged)
                {
                    FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("MELVENIX SCF in journal fillet, bending")), FlowDocumentReport.AddTypographySymbol("β", "B", FontVariants.Subscript), new Paragraph(new Run(this.dBetaB_MELVENIX.ToString("F2"))));
                    FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("MELVENIX SCF in journal fillet, compression")), FlowDocumentReport.AddTypographySymbol("β", "Q", FontVariants.Subscript), new Paragraph(new Run(this.dBetaQ_MELVENIX.ToString("F2"))));
                    FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("MELVENIX SCF in journal fillet, torsion")), FlowDocumentReport.AddTypographySymbol("β", "T", FontVariants.Subscript), new Paragraph(new Run(this.dBetaT_MELVENIX.ToString("F2"))));

                    // The oil bore rows depend on both conditions, the SolidForged type and
                    // ShowOilBoreResults. The most MELVENIX rows possible is therefore 2 + 3 + 4 =
                    // 9.
                    if (this.Model.Geometry.ShowOilBoreResults)
                    {
                        // Under MELVENIX the oil bore section lists four factors: crankpin bending and
                        // torsion, then journal torsion (TG) and journal bending (BG).
                        FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("MELVENIX SCF in crankpin oil bore, bending")), FlowDocumentReport.AddTypographySymbol("γ", "B", FontVariants.Subscript), new Paragraph(new Run(this.dGammaB_MELVENIX.ToString("F2"))));
                        FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("MELVENIX SCF in crankpin oil bore, torsion")), FlowDocumentReport.AddTypographySymbol("γ", "T", FontVariants.Subscript), new Paragraph(new Run(this.dGammaT_MELVENIX.ToString("F2"))));
                        FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("MELVENIX SCF in journal oil bore, torsion")), FlowDocumentReport.AddTypographySymbol("γ", "TG", FontVariants.Subscript), new Paragraph(new Run(this.dGammaTG_MELVENIX.ToString("F2"))));
                        FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("MELVENIX SCF in journal oil bore, bending")), FlowDocumentReport.AddTypographySymbol("γ", "BG", FontVariants.Subscript), new Paragraph(new Run(this.dGammaBG_MELVENIX.ToString("F2"))));
                    }
                }
            }
            else
            {
                // The IACS crankpin fillet rows use the same α symbols as the MELVENIX ones but
                // take their values from the _CIMAC fields.
                FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("IACS SCF in crankpin fillet, bending")), FlowDocumentReport.AddTypographySymbol("α", "B", FontVariants.Subscript), new Paragraph(new Run(this.dAlfaB_CIMAC.ToString("F2"))));
                FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("IACS SCF in crankpin fillet, torsion")), FlowDocumentReport.AddTypographySymbol("α", "T", FontVariants.Subscript), new Paragraph(new Run(this.dAlfaT_CIMAC.ToString("F2"))));
                // The journal fillet rows follow the same SolidForged condition as in the MELVENIX
                // branch.
                if (this.Model.Geometry.Type == Utility.CrankShaftType.SolidForged)
                {
                    FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("IACS SCF in journal fillet, bending")), FlowDocumentReport.AddTypographySymbol("β", "B", FontVariants.Subscript), new Paragraph(new Run(this.dBetaB_CIMAC.ToString("F2"))));
                    FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("IACS SCF in journal fillet, compression")), FlowDocumentReport.AddTypographySymbol("β", "Q", FontVariants.Subscript), new Paragraph(new Run(this.dBetaQ_CIMAC.ToString("F2"))));
                    FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("IACS SCF in journal fillet, torsion")), FlowDocumentReport.AddTypographySymbol("β", "T", FontVariants.Subscript), new Paragraph(new Run(this.dBetaT_CIMAC.ToString("F2"))));
                    // Under IACS only the two crankpin oil bore factors are listed, with no
                    // journal oil bore rows, so this table has at most 2 + 3 + 2 = 7 rows.
                    if (this.Model.Geometry.ShowOilBoreResults)
                    {
                        FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("IACS SCF in crankpin oil bore, bending")), FlowDocumentReport.AddTypographySymbol("γ", "B", FontVariants.Subscript), new Paragraph(new Run(this.dGammaB_CIMAC.ToString("F2"))));
                        FlowDocumentReport.AddTableRow(tableSCF, new Paragraph(new Run("IACS SCF in crankpin oil bore, torsion")), FlowDocumentReport.AddTypographySymbol("γ", "T", FontVariants.Subscript), new Paragraph(new Run(this.dGammaT_CIMAC.ToString("F2"))));
                    }
                }
            }
        }

        #endregion private method
    }
}
