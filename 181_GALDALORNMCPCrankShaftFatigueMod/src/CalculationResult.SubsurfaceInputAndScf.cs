/*
 * Writes the subsurface part of a crankshaft fatigue report into a WPF FlowDocument, as part of
 * CalculationResult. AddSubsurfaceInputInformation lists transition-zone depths from
 * Model.Material and, for induction hardening, the strength-reduction inputs. AddScfSubsurface
 * lists the subsurface stress concentration factors stored in result fields, for either the
 * MELVENIX or the IACS method. Each method appends a heading and a fixed-width table to the same
 * builder. It then adds rows only for locations whose subsurface relevance flags are set, so the
 * report's content depends on flags and results held elsewhere in the class. Each call appends
 * after whatever the builder already holds, so call order decides section order.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Win;
using static GALDALOR.NMCP.Common.Win.FlowDocumentReport;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    public partial class CalculationResult
    {
        /// <summary>
        /// Appends a four-column table (label, symbol, value, unit) of the subsurface depth inputs.
        /// Which depth fields are read depends on the surface hardening type. If none of the four
        /// relevance flags is set and hardening is not induction hardening, only the heading and an
        /// empty table are produced.
        /// </summary>
        private void AddSubsurfaceInputInformation(FlowDocument builder)
        {
            // Column widths are WPF device-independent units, so the table spans 434 + 62 + 72 +
            // 52 = 620 units.
            const double w0 = 434;
            const double w1 = 62;
            const double w2 = 72;
            const double w3 = 52;
            builder.AppendLine();

            builder.WriteText("Specification for transition zone", true);
            // The table is attached to the document before it has rows; rows added later through
            // the table reference still show up in the report.
            Table table = new Table();
            builder.Blocks.Add(table);

            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns[0].Width = new GridLength(w0);
            table.Columns[1].Width = new GridLength(w1);
            table.Columns[2].Width = new GridLength(w2);
            table.Columns[3].Width = new GridLength(w3);
            // A single row group is created here; the AddTableRow calls below add every row after
            // it.
            table.RowGroups.Add(new TableRowGroup());

            if (Model.Material.SurfaceHardening == Utility.SurfaceHardening.NitridingGas)
            {
                if (isCrankpinFilletSubsurfaceRelevant)
                {
                    // Depths are converted to millimetres and printed with two decimals, so 0.5 mm
                    // shows as "0.50". The unit cell is looked up from the quantity's type through
                    // CalculationContext rather than written as a fixed string.
                    table.AddTableRow(new Paragraph(new Run("Nitriding depth, crankpin fillet")), AddTypographySymbol("t", "NH", FontVariants.Subscript), 
                        new Paragraph(new Run(Model.Material.TNH.ConvertTo(Length.Millimeter).ToString("F2"))), new Paragraph(new Run(CalculationContext.GetUnitName(Model.Material.TNH.GetType()))));
                }
                if (isCrankPinBearingSurfaceSubsurfaceRelevant)
                {
                    table.AddTableRow(new Paragraph(new Run("Nitriding depth, crankpin oil bore")), AddTypographySymbol("t", "NOH", FontVariants.Subscript),
                            new Paragraph(new Run(Model.Material.TNOH.ConvertTo(Length.Millimeter).ToString("F2"))), new Paragraph(new Run(CalculationContext.GetUnitName(Model.Material.TNOH.GetType()))));
                }
                if (isJournalFilletSubsurfaceRelevant)
                {
                    table.AddTableRow(new Paragraph(new Run("Nitriding depth, journal fillet")), AddTypographySymbol("t", "NG", FontVariants.Subscript),
                            new Paragraph(new Run(Model.Material.TNG.ConvertTo(Length.Millimeter).ToString("F2"))), new Paragraph(new Run(CalculationContext.GetUnitName(Model.Material.TNG.GetType()))));
                }
                if (isJournalBearingSurfaceSubsurfaceRelevant)
                {
                    table.AddTableRow(new Paragraph(new Run("Nitriding depth, journal oil bore")), AddTypographySymbol("t", "NOG", FontVariants.Subscript),
                        new Paragraph(new Run(Model.Material.TNOG.ConvertTo(Length.Millimeter).ToString("F2"))), new Paragraph(new Run(CalculationContext.GetUnitName(Model.Material.TNOG.GetType()))));
                }
            }
            else
            {
                // The four location checks here mirror the nitriding branch one for one, but use
                // different symbols and depth fields.
                if (isCrankpinFilletSubsurfaceRelevant)
                {
                    table.AddTableRow(new Paragraph(new Run("Depth below surface, crankpin fillet")), AddTypographySymbol("t", "H", FontVariants.Subscript), 
                        new Paragraph(new Run(Model.Material.TbH.ConvertTo(Length.Millimeter).ToString("F2"))), new Paragraph(new Run(CalculationContext.GetUnitName(Model.Material.TbH.GetType()))));
                }
                if (isCrankPinBearingSurfaceSubsurfaceRelevant)
                {
                    table.AddTableRow(new Paragraph(new Run("Depth below surface, crankpin oil bore")), AddTypographySymbol("t", "OT", FontVariants.Subscript), 
                        new Paragraph(new Run(Model.Material.TtH.ConvertTo(Length.Millimeter).ToString("F2"))), new Paragraph(new Run(CalculationContext.GetUnitName(Model.Material.TtH.GetType()))));
                }
                if (isJournalFilletSubsurfaceRelevant)
                {
                    table.AddTableRow(new Paragraph(new Run("Depth below surface, journal fillet")), AddTypographySymbol("t", "G", FontVariants.Subscript), 
                        new Paragraph(new Run(Model.Material.TbG.ConvertTo(Length.Millimeter).ToString("F2"))), new Paragraph(new Run(CalculationContext.GetUnitName(Model.Material.TbG.GetType()))));
                }
                if (isJournalBearingSurfaceSubsurfaceRelevant)
                {
                    table.AddTableRow(new Paragraph(new Run("Depth below surface, journal oil bore")), AddTypographySymbol("t", "OTG", FontVariants.Subscript), 
                        new Paragraph(new Run(Model.Material.TtG.ConvertTo(Length.Millimeter).ToString("F2"))), new Paragraph(new Run(CalculationContext.GetUnitName(Model.Material.TtG.GetType()))));
                }
                // These rows sit outside the location checks. Under induction hardening they are
                // added even when no location is relevant.
                if (Model.Material.SurfaceHardening == Utility.SurfaceHardening.InductionHardening)
                {
                    // The reduction is a percentage printed with one decimal, so 12.34 becomes
                    // "12.3". The symbol cell is built from empty strings, which leaves the symbol
                    // column blank.
                    table.AddTableRow(new Paragraph(new Run("Reduce subsurface fatigue strength due to tensile residual stress")), AddTypographySymbol("", "", FontVariants.Subscript), 
                                      new Paragraph(new Run(Model.Material.SubsurfaceStrengthReductionResidualStress.ToString("F1"))), new Paragraph(new Run("%")));

                    // This row passes only three cells, so its unit column stays empty.
                    var withHardnessDrop = Model.Material.WithHardnessDrop ? "Y" : "N";
                    table.AddTableRow(new Paragraph(new Run("With hardness drop")), AddTypographySymbol("", "", FontVariants.Subscript), new Paragraph(new Run(withHardnessDrop)));
                    
                    // The hardness-drop reduction is listed only when the Y/N flag above reads
                    // "Y"; otherwise the table ends with the flag row.
                    if (Model.Material.WithHardnessDrop)
                    {
                        table.AddTableRow(new Paragraph(new Run("Reduce subsurface fatigue strength due to hardness drop")), AddTypographySymbol("", "", FontVariants.Subscript), 
                            new Paragraph(new Run(Model.Material.SubsurfaceStrengthReductionHardnessDrop.ToString("F1"))), new Paragraph(new Run("%")));
                    }
                }
            }
        }

        /// <summary>
        /// Lists subsurface stress concentration factors for one method. The isMELVENIX flag picks both
        /// the heading and which result fields are read (the _MELVENIX or the _CIMAC set); the IACS
        /// branch reads the fields suffixed CIMAC.
        /// </summary>
        private void AddScfSubsurface(FlowDocument builder, bool isMELVENIX)
        {
            // Three columns (label, symbol, value) with no unit column, spanning 440 + 52 + 132 =
            // 624 units.
            const double w0 = 440;
            const double w1 = 52;
            const double w2 = 132;
            builder.AppendLine();

            // Shared start of all four heading variants. For example, isMELVENIX false with manual
            // input set gives "... (IACS method -- Manual Input)".
            var prefix = "Calculated stress concentration factors - subsurface";

            // The manual-input suffix is chosen from IsManualInputSubsurfaceSCF independently of
            // the method, so both methods share the same flag.
            if (isMELVENIX)
            {
                if (IsManualInputSubsurfaceSCF)
                {
                    builder.WriteText($@"{prefix} (MELVENIX method -- Manual Input)", true);
                }
                else
                {
                    builder.WriteText($@"{prefix} (MELVENIX method)", true);
                }
            }
            else
            {
                if (IsManualInputSubsurfaceSCF)
                {
                    builder.WriteText($@"{prefix} (IACS method -- Manual Input)", true);
                }
                else
                {
                    builder.WriteText($@"{prefix} (IACS method)", true);
                }
            }

            // As in the input table, the table is added to the builder first and filled
            // afterwards.
            Table table = new Table();
            builder.Blocks.Add(table);

            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns.Add(new TableColumn());
            table.Columns[0].Width = new GridLength(w0);
            table.Columns[1].Width = new GridLength(w1);
            table.Columns[2].Width = new GridLength(w2);
            table.RowGroups.Add(new TableRowGroup());

            if (isMELVENIX)
            {
                // Crankpin fillet rows are the only ones not restricted to a crankshaft type. Each
                // adds a bending and a torsion factor, printed with two decimals (1.2345 becomes
                // "1.23").
                if(isCrankpinFilletSubsurfaceRelevant)
                {
                    table.AddTableRow(new Paragraph(new Run("MELVENIX SCF in crankpin fillet, bending")), AddTypographySymbol("α", "B_local", FontVariants.Subscript), new Paragraph(new Run(dAlfaB_Subsurface_MELVENIX.ToString("F2"))));
                    table.AddTableRow(new Paragraph(new Run($"MELVENIX SCF in crankpin fillet, torsion")), AddTypographySymbol("α", "T_local", FontVariants.Subscript), new Paragraph(new Run(dAlfaT_Subsurface_MELVENIX.ToString("F2"))));
                }
                // Journal fillet and oil bore rows are written only for solid forged crankshafts.
                // For any other type, at most the two crankpin fillet rows appear.
                if (Model.Geometry.Type == Utility.CrankShaftType.SolidForged)
                {
                    if (isJournalFilletSubsurfaceRelevant)
                    {
                        // The journal fillet gets three factors (bending, compression and
                        // torsion), whereas the crankpin fillet gets only bending and torsion.
                        table.AddTableRow(new Paragraph(new Run("MELVENIX SCF in journal fillet, bending")), AddTypographySymbol("β", "B_local", FontVariants.Subscript), new Paragraph(new Run(dBetaB_Subsurface_MELVENIX.ToString("F2"))));
                        table.AddTableRow(new Paragraph(new Run("MELVENIX SCF in journal fillet, compression")), AddTypographySymbol("β", "Q_local", FontVariants.Subscript), new Paragraph(new Run(dBetaQ_Subsurface_MELVENIX.ToString("F2"))));
                        table.AddTableRow(new Paragraph(new Run("MELVENIX SCF in journal fillet, torsion")), AddTypographySymbol("β", "T_local", FontVariants.Subscript), new Paragraph(new Run(dBetaT_Subsurface_MELVENIX.ToString("F2"))));
                    }
                    // In the MELVENIX branch, oil bore rows need ShowOilBoreResults and then each
                    // location's relevance flag separately. So the crankpin and journal oil bores
                    // can appear independently.
                    if (Model.Geometry.ShowOilBoreResults)
                    {
                        if (isCrankPinBearingSurfaceSubsurfaceRelevant)
                        {
                            table.AddTableRow(new Paragraph(new Run("MELVENIX SCF in crankpin oil bore, bending")), AddTypographySymbol("γ", "B_local", FontVariants.Subscript), new Paragraph(new Run(dGammaB_Subsurface_MELVENIX.ToString("F2"))));
                            table.AddTableRow(new Paragraph(new Run("MELVENIX SCF in crankpin oil bore, torsion")), AddTypographySymbol("γ", "T_local", FontVariants.Subscript), new Paragraph(new Run(dGammaT_Subsurface_MELVENIX.ToString("F2"))));
                        }
                        if (isJournalBearingSurfaceSubsurfaceRelevant)
                        {
                            // The journal oil bore lists torsion before bending, the reverse of
                            // the crankpin oil bore order above.
                            table.AddTableRow(new Paragraph(new Run("MELVENIX SCF in journal oil bore, torsion")), AddTypographySymbol("γ", "TG_local", FontVariants.Subscript), new Paragraph(new Run(dGammaTG_Subsurface_MELVENIX.ToString("F2"))));
                            table.AddTableRow(new Paragraph(new Run("MELVENIX SCF in journal oil bore, bending")), AddTypographySymbol("γ", "BG_local", FontVariants.Subscript), new Paragraph(new Run(dGammaBG_Subsurface_MELVENIX.ToString("F2"))));
                        }
                    }
                }
            }
            else
            {
                // The IACS branch prints the *_CIMAC fields under IACS labels and symbols
                // identical to the MELVENIX branch.
                if (isCrankpinFilletSubsurfaceRelevant)
                {
                    table.AddTableRow(new Paragraph(new Run("IACS SCF in crankpin fillet, bending")), AddTypographySymbol("α", "B_local", FontVariants.Subscript), new Paragraph(new Run(dAlfaB_Subsurface_CIMAC.ToString("F2"))));
                    table.AddTableRow(new Paragraph(new Run("IACS SCF in crankpin fillet, torsion")), AddTypographySymbol("α", "T_local", FontVariants.Subscript), new Paragraph(new Run(dAlfaT_Subsurface_CIMAC.ToString("F2"))));
                }
                // The same solid forged restriction applies as in the MELVENIX branch.
                if (Model.Geometry.Type == Utility.CrankShaftType.SolidForged)
                {
                    if (isJournalFilletSubsurfaceRelevant)
                    {
                        table.AddTableRow(new Paragraph(new Run("IACS SCF in journal fillet, bending")), AddTypographySymbol("β", "B_local", FontVariants.Subscript), new Paragraph(new Run(dBetaB_Subsurface_CIMAC.ToString("F2"))));
                        table.AddTableRow(new Paragraph(new Run("IACS SCF in journal fillet, compression")), AddTypographySymbol("β", "Q_local", FontVariants.Subscript), new Paragraph(new Run(dBetaQ_Subsurface_CIMAC.ToString("F2"))));
                        table.AddTableRow(new Paragraph(new Run("IACS SCF in journal fillet, torsion")), AddTypographySymbol("β", "T_local", FontVariants.Subscript), new Paragraph(new Run(dBetaT_Subsurface_CIMAC.ToString("F2"))));
                    }
                    // Here the oil bore condition is a single combined test covering only the
                    // crankpin oil bore. The IACS table therefore never contains journal oil bore
                    // rows, whatever isJournalBearingSurfaceSubsurfaceRelevant holds.
                    if (Model.Geometry.ShowOilBoreResults && isCrankPinBearingSurfaceSubsurfaceRelevant)
                    {
                        table.AddTableRow(new Paragraph(new Run("IACS SCF in crankpin oil bore, bending")), AddTypographySymbol("γ", "B_local", FontVariants.Subscript), new Paragraph(new Run(dGammaB_Subsurface_CIMAC.ToString("F2"))));
                        table.AddTableRow(new Paragraph(new Run("IACS SCF in crankpin oil bore, torsion")), AddTypographySymbol("γ", "T_local", FontVariants.Subscript), new Paragraph(new Run(dGammaT_Subsurface_CIMAC.ToString("F2"))));
                    }
                }
            }
        }
    }
}
