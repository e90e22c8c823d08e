/*
 * Builds the criterion summary report by reading calculated results from output and inputs from
 * model, and appending them to output.ResultsSummaryDoc. Each mechanical component gets one or
 * more tables, and each row holds a calculated value, an allowable value and a pass/fail symbol.
 * Sections run in a fixed order: blade bolts, shear pin, hub/blade carrier, servo, crank pin,
 * guide block, retaining wall, push-pull rod. The local table and criterion variables are
 * reassigned from section to section. Flags on model decide which rows appear: ice class, cycle
 * counts, FEM use and relevance. Fatigue diagrams are rendered through a hidden window and
 * exported into the document as images.
 */
#region Using Directives

using System;
using System.IO;
using System.Windows;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Win;
using ChartFX.WinForms;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Unit;

#endregion

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class ResultGenerator
    {
        /// <summary>
        /// Writes the results summary into output.ResultsSummaryDoc, one titled table per
        /// component: blade bolts, shear pin, hub/blade carrier, servo, crank pin, guide block,
        /// retaining wall and push-pull rod. Each row shows a calculated value, its allowable value
        /// and a pass/fail symbol. Rows only append to the document, so the section order here is
        /// the order in the report.
        /// </summary>
        private void GenerateSummaryOfResult()
        {
            // Every helper call below receives this same document and adds to it, so the report
            // grows strictly in call order. Moving a block of calls moves its rows or tables in
            // the printed summary.
            var document = output.ResultsSummaryDoc;
            // The report heading comes first, followed by an empty line before the first component
            // table.
            FlowDocumentReport.WriteText(document, "Criterion Result", true, true);
            FlowDocumentReport.WriteText(document, string.Empty, false, false);
            // Blade Bolts
            var table = new Table();
            // Every component table starts with a 7-cell header row: a title, three empty cells,
            // "Calculated", "Allowable" and an empty column. Data rows pass 6 cells plus a
            // separate criterion symbol.
            CreateSummaryTable(document, table);
            // The header row carries only captions. Its last two arguments (14, true) are the same
            // for every component header, so a new component should copy this call. The seventh,
            // empty cell lines up with the criterion column that data rows fill through
            // AddCriterionSymbol.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Blade bolts")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("Calculated")),
                    new Paragraph(new Run("Allowable")),
                    new Paragraph(new Run(string.Empty)),
                }, 14, true);
            // Each data row uses the same column layout: description, empty cell, symbol with
            // subscript, unit, calculated value, allowable value. The alignment array lines up
            // with these six cells.
            FlowDocumentReport.AddTableRow(table, new[]
            {   new Paragraph(new Run("Additional stress in blade bolts due to max. hydrodynamic blade load")),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("σ", "bb_all", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(output.Sigmabbmax.ToString("F2"))),
                    new Paragraph(new Run(output.Sigmabball.ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                FlowDocumentReport.AddCriterionSymbol(output.Sigmabbmax < output.Sigmabball));

            // The friction row appears when there are no shear pins, or when pins exist and
            // high-cycle dynamic loading is present (NhcDyn > 0). With pins and no dynamic load,
            // the row is left out.
            if ((model.NshPin == 0) || ((model.NshPin > 0) && (model.NhcDyn > 0.0)))
            {
                // The allowable cell and the pass test both switch on NshPin. With pins, Qbbfric
                // is compared with QspHCdyn_SfHcDyn; without pins, with Qbbreq. Example: NshPin =
                // 2, NhcDyn = 1e7, Qbbfric = 150 and QspHCdyn_SfHcDyn = 120 show "150.00" and
                // ">120.00" and pass. The ">" is display text only; the test is a strict
                // greater-than.
                FlowDocumentReport.AddTableRow(table, new[]
                {   new Paragraph(new Run("Bolt connection friction capacity")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("Q", "bb_fric", FontVariants.Subscript),
                        new Paragraph(new Run("kNm")),
                        new Paragraph(new Run(output.Qbbfric.ToString("F2"))),
                        new Paragraph(new Run(">" + (model.NshPin != 0 ? output.QspHCdyn_SfHcDyn.ToString("F2") : output.Qbbreq.ToString("F2")))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.Qbbfric > (model.NshPin != 0 ? output.QspHCdyn_SfHcDyn : output.Qbbreq)));
            }

            // Model inputs are Quantity values and are converted to N/mm² first, so they compare
            // directly with the plain doubles in output, which are already in N/mm².
            FlowDocumentReport.AddTableRow(table, new[]
            {   new Paragraph(new Run("Necessary pretension in bolt to ensure tightness")),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("σ", "bb_0", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(((Quantity<VibratoryStress>) model.Sigma0Bb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    new Paragraph(new Run(">" + output.Sigmabb0Req.ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                FlowDocumentReport.AddCriterionSymbol(((Quantity<VibratoryStress>) model.Sigma0Bb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > (output.Sigmabb0Req)));

            // High-cycle rows appear only when a positive dynamic cycle count is set. NhcDyn = 0
            // removes every high-cycle row in this summary.
            if (model.NhcDyn > 0.0)
            {
                // The allowable is model.Ubb converted to N/mm², not a value from output. Because
                // the test is a strict less-than, a stress exactly equal to Ubb is marked as
                // failed.
                FlowDocumentReport.AddTableRow(table, new[]
                {   new Paragraph(new Run("Dynamic bolt stress (high cycle) due to variable hydrodynamic blade load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "bb_a_HC", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.SigmabbaHC.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.Ubb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.SigmabbaHC < ((Quantity<VibratoryStress>) model.Ubb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
            }
            // Ice rows are added for every ice class except None and IceC. The same test guards
            // each component's ice section below.
            if ((model.IceClass != IceClassEnum.NoIceClass) && (model.IceClass != IceClassEnum.IceC))
            {
                // Ice sections use an empty row, a bold "Additional output for ice load" row and
                // another empty row to separate themselves from the regular rows in the same
                // table.
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run(string.Empty)) });
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run("Additional output for ice load")) }, 14, false, true);
                // A spacer row has a single cell and no alignment array or criterion. The caption
                // row just above adds the arguments 14, false, true, which no data row uses.
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run(string.Empty)) });

                #region Blade Bolts Ice
                // The pretension stress is scaled by the squared diameter ratio, then the larger
                // of the two blade-failure stresses is added. Example: Sigma0Bb = 400 N/mm²,
                // Dbbmin/Dsbb = 0.9 and stresses 50 and 60 give 400·0.81 + 60 = 384 N/mm².
                var sigmaBbTotIceMax = ((Quantity<VibratoryStress>) model.Sigma0Bb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)
                                           * Math.Pow(output.Dbbmin / output.Dsbb, 2) + Math.Max(output.SigmabbFexb, output.SigmabbFexf);

                // This row leaves the symbol cell empty. It passes when the total stays below the
                // bolt yield strength SigmaYBb.
                FlowDocumentReport.AddTableRow(table, new[]
                {   new Paragraph(new Run("Total stress in blade bolts due to blade failure load")),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(sigmaBbTotIceMax.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYBb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(sigmaBbTotIceMax < ((Quantity<VibratoryStress>) model.SigmaYBb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));

                // The required pretension is the larger of the Ff and Fb requirements. The actual
                // pretension must exceed it.
                FlowDocumentReport.AddTableRow(table, new[]
                {   new Paragraph(new Run("Necessary pretension in bolt to ensure tightness at max. ice load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "bb_0", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.Sigma0Bb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        new Paragraph(new Run(">"+(Math.Max(output.Sigmabb0reqFf, output.Sigmabb0reqFb)).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(((Quantity<VibratoryStress>) model.Sigma0Bb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > (Math.Max(output.Sigmabb0reqFf, output.Sigmabb0reqFb))));
                #endregion
            }

            // Each component table is preceded by an empty line in the document.
            FlowDocumentReport.WriteText(document, string.Empty, false, false);
            // Shear Pin
            table = new Table();
            // The shear pin table is built whatever the value of NshPin. A design without shear
            // pins still shows the Qbbtot row compared with Qbbreq.
            CreateSummaryTable(document, table);
            // This header matches the blade bolt header except for its title. It goes into the new
            // table, not the blade bolt table, because table was reassigned just above.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Shear Pin")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("Calculated")),
                    new Paragraph(new Run("Allowable")),
                    new Paragraph(new Run(string.Empty)),
                }, 14, true);

            // The two extra spaces inside the description string appear in the report as written.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Total torque capacity (bolt         connection + shear pin)")),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("Q", "bb_tot", FontVariants.Subscript),
                    new Paragraph(new Run("kNm")),
                    new Paragraph(new Run(output.Qbbtot.ToString("F2"))),
                    new Paragraph(new Run(">" + output.Qbbreq.ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                FlowDocumentReport.AddCriterionSymbol(output.Qbbtot > output.Qbbreq));
            // The ice test is written out again for each component, not stored once. A change to
            // which ice classes count must be copied into every component's guard: hub, servo,
            // crank pin, guide block, retaining wall and push-pull rod.
            if ((model.IceClass != IceClassEnum.NoIceClass) && (model.IceClass != IceClassEnum.IceC))
            {
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run(string.Empty)) });
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run("Additional output for ice load")) }, 14, false, true);
                // This spacer row is written in expanded form but adds the same single empty cell
                // as the one-line spacers elsewhere.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run(string.Empty))
                });
                #region Shear Pin Ice
                // The pin diameter must exceed the largest of four requirements: Ff, Fb, Fexb and
                // Fexf. The values are shown to 3 decimals in mm.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Required shear pin diameter")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("D", "ShPin", FontVariants.Subscript),
                        new Paragraph(new Run("mm")),
                        new Paragraph(new Run(((Quantity<Length>) model.DshPin).ConvertTo(Length.Millimeter).ToString("F3"))),
                        new Paragraph(new Run(">" + Math.Max(Math.Max(output.DShPinFf, output.DShPinFb), Math.Max(output.DShPinFexb, output.DShPinFexf)).ToString("F3"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(((Quantity<Length>) model.DshPin).ConvertTo(Length.Millimeter) > Math.Max(Math.Max(output.DShPinFf, output.DShPinFb), Math.Max(output.DShPinFexb, output.DShPinFexf))));
                #endregion
            }
            // This spacer is written before the hub header, so the hub section starts on its own
            // line after the shear pin table.
            FlowDocumentReport.WriteText(document, string.Empty, false, false);
            // Propeller hub / blade carrier
            table = new Table();
            // This table holds only the header row. The hub result rows go into resulttableCrank,
            // created next.
            CreateCustomizedTable(document, table);
            // The header is the only row in this table. CreateCustomizedTable is called without
            // column widths here, unlike the width-specific calls later in this method.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Propeller hub / blade carrier")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("Calculated")),
                    new Paragraph(new Run("Allowable")),
                    new Paragraph(new Run(string.Empty)),
                }, 14, true);

            // Despite its name, resulttableCrank holds all hub / blade carrier result rows,
            // including the hub ice rows and spacers. The crank pin section later builds its own
            // table.
            var resulttableCrank = new Table();
            // A separate summary table sits under the customized header, so the header can use its
            // own column layout while the result rows keep the standard one.
            CreateSummaryTable(document, resulttableCrank);

            #region Thrust (Radial) bearing
            // The thrust bearing pressure has no FEM counterpart. Its pass symbol comes straight
            // from AddCriterionSymbol, not from CreateCriterion.
            FlowDocumentReport.AddTableRow(resulttableCrank, new[]
            {
                    new Paragraph(new Run("Maximum pressure in thrust (radial) bearing at maximum hydrodynamic load")),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("P", "rbblcmax", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(output.Prbblcmax.ToString("F2"))),
                    new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                FlowDocumentReport.AddCriterionSymbol(output.Prbblcmax < ((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
            // criterion holds the blade carrier yield strength in N/mm². The hub ice section
            // reuses it, so it must stay unchanged until the crank pin section reassigns it.
            var criterion = ((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            // CreateCriterion returns the symbol for the analytical row and, through addStress,
            // the symbol for the matching FEM row. Each pair of rows must use the symbols from the
            // same call.
            var criteria = CreateCriterion(output.Pbblcmaxmax, output.Pbblcmaxmax_FEM, criterion, out var addStress);
            // The allowable cell always prints SigmaY_blc, even when the criteria symbol was
            // chosen together with a FEM value. Only the symbol depends on the CreateCriterion
            // result.
            FlowDocumentReport.AddTableRow(resulttableCrank, new[]
            {
                    new Paragraph(new Run("Maximum pressure in blade carrier (centrifugal) bearing at maximum hydrodynamic load")),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("P", "bblcmax_max", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(output.Pbblcmaxmax.ToString("F2"))),
                    new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                criteria);
            // A FEM row is added only when FEM stresses are enabled for static strength and the
            // FEM value is positive. A FEM result of 0 counts as not calculated.
            if (model.UseStressFromFemForStaticStrengthBblc && output.Pbblcmaxmax_FEM > 0.0)
            {
                // addStress belongs to the CreateCriterion call that produced criteria. If this
                // row is moved or reordered, it must keep using the out value from that same call.
                FlowDocumentReport.AddTableRow(resulttableCrank, new[]
                {
                        new Paragraph(new Run("Maximum pressure in blade carrier (centrifugal) bearing at maximum hydrodynamic load (based on FEM calculation)")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("P", "bblcmax_max_FEM", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.Pbblcmaxmax_FEM.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    addStress);
            }
            // The next call uses the same yield criterion as the pressure rows. Pressures and
            // equivalent stress are judged against one limit here.
            var criteria1 = CreateCriterion(output.Sigmaeblcmax, output.SigmaeblcmaxFem, criterion, out var addStress1);
            // As in the pressure row above, the displayed allowable is the blade carrier yield
            // strength, while the symbol is criteria1 from the paired call.
            FlowDocumentReport.AddTableRow(resulttableCrank, new[]
            {
                    new Paragraph(new Run("Maximum blade carrier equivalent stress at maximum hydrodynamic load")),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("σ", "eblc_max", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(output.Sigmaeblcmax.ToString("F2"))),
                    new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                criteria1);
            // The FEM equivalent-stress row follows the same rule as the FEM pressure row: the
            // static-strength flag must be set and SigmaeblcmaxFem must be strictly positive.
            if (model.UseStressFromFemForStaticStrengthBblc && output.SigmaeblcmaxFem > 0.0)
            {
                // addStress1 pairs this FEM row with the analytical row above. The two rows share
                // one limit, so their symbols must come from the same call.
                FlowDocumentReport.AddTableRow(resulttableCrank, new[]
                {
                        new Paragraph(new Run("Maximum blade carrier equivalent stress at maximum hydrodynamic load (based on FEM calculation)")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "eblc_max_FEM", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.SigmaeblcmaxFem.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    addStress1);
            }

            // The hub's high-cycle row follows the same NhcDyn rule as the blade bolt high-cycle
            // row. If NhcDyn is 0 or negative, no hub high-cycle row is written.
            if (model.NhcDyn > 0.0)
            {
                // sigmaText is declared inside this block. The crank pin and retaining wall
                // sections declare their own variables with the same name in separate scopes.
                string sigmaText;
                // Only the label changes with the FEM flag. The displayed value is always
                // SigmapblcaHC.
                if (!model.UseStressFromFemForDynamicBladeLoadsBblc)
                {
                   sigmaText = "Nominal stress amplitude due to high cycle variable hydrodynamic load";
                }
                else
                {
                    sigmaText = "Nominal stress amplitude due to high cycle variable hydrodynamic load (Based on stress from FEM)";
                }

                // The allowable is SigmaBblcHcDynAll from output, not the yield strength.
                // High-cycle amplitudes are judged against a separate dynamic limit.
                FlowDocumentReport.AddTableRow(resulttableCrank, new[]
                {
                        new Paragraph(new Run(sigmaText)),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "bblc_aHC", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.SigmapblcaHC.ToString("F2"))),
                        new Paragraph(new Run(output.SigmaBblcHcDynAll.ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.SigmapblcaHC < output.SigmaBblcHcDynAll));
            }
            #endregion
            // The hub ice rows continue in resulttableCrank first and then move into several new
            // tables, so captions and value tables alternate in the document.
            if ((model.IceClass != IceClassEnum.NoIceClass) && (model.IceClass != IceClassEnum.IceC))
            {
                FlowDocumentReport.AddTableRow(resulttableCrank, new[] { new Paragraph(new Run(string.Empty)) });
                FlowDocumentReport.AddTableRow(resulttableCrank, new[] { new Paragraph(new Run("Additional output for ice load")) }, 14, false, true);
                FlowDocumentReport.AddTableRow(resulttableCrank, new[]
                {
                        new Paragraph(new Run(string.Empty)),
                });
                #region Thrust (Radial) bearing Ice
                // This sub-table, with custom column widths, carries only the caption "Maximum
                // pressure in thrust (radial) bearing". Its values follow in newTable.
                var table1 = new Table();
                // The widths 350, 10 and 23 are used again for the equivalent-stress caption
                // table, so the two captions line up.
                CreateCustomizedTable(document, table1, 350, 10, 23);
                // The caption row has a single cell and no criterion. It only labels the value
                // table that follows.
                FlowDocumentReport.AddTableRow(table1, new[]
                {
                    new Paragraph(new Run("Maximum pressure in thrust (radial) bearing"))});
                // These three locals are reused by the thrust bearing, blade carrier and
                // equivalent stress blocks below. Each block overwrites all three before using
                // them.
                string text, symbol;
                // ind is not initialised here. Each if/else below assigns it in both branches,
                // which satisfies the compiler's definite-assignment rule before it is read.
                double ind;

                // The case with the larger magnitude is reported. Equal magnitudes select Ff here.
                // The sign of the chosen value is kept.
                if (Math.Abs(output.PrbblcFf) < Math.Abs(output.PrbblcFb))
                {
                    text = "P";
                    symbol = "rbblcFb";
                    ind = output.PrbblcFb;
                }
                else
                {
                    // Example: PrbblcFf = -80 and PrbblcFb = 70 give |-80| < |70| false, so Ff is
                    // chosen and "-80.00" is displayed. With a yield of 300 the row passes,
                    // because -80 < 300.
                    ind = output.PrbblcFf;
                    text = "P";
                    symbol = "rbblcFf";
                }
                // newTable is created after the caption table, so its rows appear directly under
                // "Maximum pressure in thrust (radial) bearing".
                var newTable = new Table();
                CreateSummaryTable(document, newTable);
                // The ice-load row shows whichever of Ff or Fb was chosen above, with the matching
                // subscript.
                FlowDocumentReport.AddTableRow(newTable, new[]
                {
                        new Paragraph(new Run("Ice load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol(text, symbol, FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(ind.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(ind < ((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                // The thrust bearing blade failure row has no FEM twin. It is checked directly
                // against the blade carrier yield strength with a strict less-than.
                FlowDocumentReport.AddTableRow(newTable, new[]
                {
                        new Paragraph(new Run("Blade failure load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("P", "rbblcFex", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.PrbblcFex.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.PrbblcFex < ((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                var table2 = new Table();
                // The four zero arguments pass zero for the remaining column settings of this
                // caption-only table.
                CreateCustomizedTable(document, table2, 518, 0.0, 0.0, 0.0, 0.0);
                // The trailing space in this caption string appears in the report as written.
                FlowDocumentReport.AddTableRow(table2, new[]
                {
                    new Paragraph(new Run("Maximum pressure in blade carrier (centrifugal) bearing "))});
                // The larger magnitude is kept here too, but equal magnitudes select Fb in this
                // block.
                if (Math.Abs(output.PbblcmaxFf) > Math.Abs(output.PbblcmaxFb))
                {
                    // Example: PbblcmaxFf = 90 and PbblcmaxFb = -90 give 90 > 90 false, so Fb is
                    // chosen and "-90.00" is shown with subscript bblcmax_Fb.
                    text = "P";
                    symbol = "bblcmax_Ff";
                    ind = output.PbblcmaxFf;
                }
                else
                {
                    text = "P";
                    symbol = "bblcmax_Fb";
                    ind = output.PbblcmaxFb;
                }
                // s1, s2 and ind1 hold the FEM ice label and value. They are declared here and
                // overwritten by the equivalent-stress block below, so the two blocks must keep
                // this order.
                var s1 = "P";
                var s2 = "bblcmax_IceLoad_FEM";
                var ind1 = output.PbblcmaxIceLoad_FEM;
                // The chosen analytical ice value and the FEM ice value share one CreateCriterion
                // call, so the two rows stay paired.
                var criteria2 = CreateCriterion(ind, ind1, criterion, out var addStress2);
                // newTable1 holds the ice and blade failure rows for the blade carrier bearing,
                // each optionally followed by its FEM row.
                var newTable1 = new Table();
                CreateSummaryTable(document, newTable1);
                FlowDocumentReport.AddTableRow(newTable1, new[]
                {
                        new Paragraph(new Run("Ice load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol(text, symbol, FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(ind.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    criteria2);
                // The FEM ice row needs both the static-strength FEM flag and a positive FEM
                // result.
                if (model.UseStressFromFemForStaticStrengthBblc && ind1 > 0.0)
                {
                    // This FEM row reads s1 and s2, not literals. Those locals must still hold the
                    // bearing values at this point, so they cannot be reassigned earlier.
                    FlowDocumentReport.AddTableRow(newTable1, new[]
                    {
                            new Paragraph(new Run("Ice load (Based on FEM calculation)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol(s1, s2, FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(ind1.ToString("F2"))),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        addStress2);
                }

                // criterion still holds the blade carrier yield strength here. It is reassigned
                // only later, in the crank pin section.
                var criteria3 = CreateCriterion(output.PbblcmaxFex, output.PbblcmaxFex_FEM, criterion, out var addStress3);
                // The Fex row has no ice/failure choice. It always shows PbblcmaxFex, paired with
                // PbblcmaxFex_FEM through criteria3.
                FlowDocumentReport.AddTableRow(newTable1, new[]
                {
                        new Paragraph(new Run("Blade failure load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("P", "bblcmax_Fex", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.PbblcmaxFex.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    criteria3);
                // If PbblcmaxFex_FEM is 0 or less, only the analytical Fex row appears, even when
                // the FEM flag is set.
                if (model.UseStressFromFemForStaticStrengthBblc && output.PbblcmaxFex_FEM > 0.0)
                {
                    // addStress3 gives this row the FEM-side symbol from the same call that
                    // produced criteria3.
                    FlowDocumentReport.AddTableRow(newTable1, new[]
                    {
                            new Paragraph(new Run("Blade failure load (based on FEM calculations)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("P", "bblcmax_Fex_FEM", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.PbblcmaxFex_FEM.ToString("F2"))),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        addStress3);
                }

                // This caption table uses the same widths as table1, so the bearing caption and
                // the equivalent-stress caption have the same layout.
                var table3 = new Table();
                CreateCustomizedTable(document, table3, 350, 10, 23);
                // As with the other captions, this row only labels the value table that follows.
                FlowDocumentReport.AddTableRow(table3, new[]
                {
                        new Paragraph(new Run("Maximum blade carrier equivalent stress"))
                });
                // Equal magnitudes select Fb here as well. The displayed value keeps its sign.
                if (Math.Abs(output.SigmaeblcFf) > Math.Abs(output.SigmaeblcFb))
                {
                    // Example: SigmaeblcFf = 210 and SigmaeblcFb = 180 give 210 > 180, so Ff is
                    // used and "210.00" is displayed with subscript eblc_Ff.
                    text = "σ";
                    symbol = "eblc_Ff";
                    ind = output.SigmaeblcFf;
                }
                else
                {
                    text = "σ";
                    symbol = "eblc_Fb";
                    ind = output.SigmaeblcFb;
                }
                // These assignments replace the bearing FEM label and value set earlier. From here
                // on, s1, s2 and ind1 describe the equivalent-stress FEM ice result.
                s1 = "σ";
                s2 = "eblc_IceLoad_FEM";
                ind1 = output.SigmaeblcIceloadFem;
                // The same blade carrier yield criterion is used for the equivalent-stress ice
                // rows as for the bearing pressures above.
                var criteria4 = CreateCriterion(ind, ind1, criterion, out var addStress4);
                // newTable2 gets the equivalent-stress ice and blade failure rows and their FEM
                // rows.
                var newTable2 = new Table();
                CreateSummaryTable(document, newTable2);
                FlowDocumentReport.AddTableRow(newTable2, new[]
                {
                        new Paragraph(new Run("Ice load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol(text, symbol, FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(ind.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    criteria4);
                // The FEM ice row for equivalent stress appears only with the static-strength FEM
                // flag set and a positive SigmaeblcIceloadFem.
                if (model.UseStressFromFemForStaticStrengthBblc && ind1 > 0.0)
                {
                    FlowDocumentReport.AddTableRow(newTable2, new[]
                    {
                            new Paragraph(new Run("Ice load (Based on FEM calculation)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol(s1, s2, FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(ind1.ToString("F2")) ),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        addStress4);
                }
                // The blade failure equivalent stress is paired with its own FEM value in a
                // separate call, so its symbols do not depend on the ice-load pair.
                var criteria5 = CreateCriterion(output.SigmaeblcFex, output.SigmaeblcFexFem, criterion, out var addStress5);
                FlowDocumentReport.AddTableRow(newTable2, new[]
                {
                        new Paragraph(new Run("Blade failure load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "eblc_Fex", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.SigmaeblcFex.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    criteria5);
                // The last FEM row in the hub section follows the same flag-and-positive rule as
                // the others.
                if (model.UseStressFromFemForStaticStrengthBblc && output.SigmaeblcFexFem > 0.0)
                {
                    FlowDocumentReport.AddTableRow(newTable2, new[]
                    {
                            new Paragraph(new Run("Blade failure load (Based on FEM calculation)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "eblc_Fex_FEM", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.SigmaeblcFexFem.ToString("F2"))),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_blc).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        addStress5);
                }

                // newTable3 holds only the cumulative damage row. It is created before the chart,
                // so the damage value appears above the fatigue diagram.
                var newTable3 = new Table();
                CreateSummaryTable(document, newTable3);
                // When the fatigue model reports it is out of the fatigue limit, the damage ratio
                // is shown as "-" and the row is marked as failed without any comparison.
                if (!model.FatigueModelBlc.IsOutOfFatigueLimit)
                {
                    // This sigmaText is scoped to the in-limit branch. The out-of-limit branch
                    // declares its own.
                    string sigmaText;
                    // In this branch the label follows the dynamic-blade-load FEM flag. In the
                    // out-of-limit branch it follows the ice-class FEM flag.
                    if (!model.UseStressFromFemForDynamicBladeLoadsBblc)
                    {
                        sigmaText = "Cumulative fatigue damage due to ice loads";
                    }
                    else
                    {
                        sigmaText = "Cumulative fatigue damage due to ice loads (Based on stress from FEM)";
                    }
                    // text is reused here for the row label. Its earlier content, a symbol letter,
                    // is no longer needed after the equivalent-stress rows.
                    text = sigmaText;
                    // The damage ratio is printed in scientific format, e.g. 0.0123 becomes
                    // "1.23E-002". The row passes when MDRtotHub is strictly below 1, and the
                    // allowable text "< 1.0" is fixed.
                    FlowDocumentReport.AddTableRow(newTable3, new[]
                    {
                            new Paragraph(new Run(text)),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("MDR", "tot_Hub", FontVariants.Subscript),
                            new Paragraph(new Run("-")),
                            new Paragraph(new Run(output.MDRtotHub.ToString("E2"))),
                            new Paragraph(new Run("< 1.0")),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.MDRtotHub < 1));
                }
                else
                {
                    string sigmaText;
                    if (!model.UseStressFromFemForIceClassLoadBblc)
                    {
                        sigmaText = "Cumulative fatigue damage due to ice loads";
                    }
                    else
                    {
                        sigmaText = "Cumulative fatigue damage due to ice loads (Based on stress from FEM)";
                    }
                    // s2 is reused as the label holder. Its FEM subscript is no longer read after
                    // the equivalent-stress rows.
                    s2 = sigmaText;
                    // Both value cells show "-", and AddCriterionSymbol(false) marks the row as
                    // failed without reading MDRtotHub.
                    FlowDocumentReport.AddTableRow(newTable3, new[]
                    {
                            new Paragraph(new Run(s2)),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("MDR", "tot_Hub", FontVariants.Subscript),
                            new Paragraph(new Run("-")),
                            new Paragraph(new Run("-")),
                            new Paragraph(new Run("< 1.0")),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(false));
                }
                // The fatigue diagram is drawn even when the component is out of the fatigue
                // limit. Only the damage table below is skipped.
                var chartField = new ChartField();
                // The chart takes its data from the blade carrier fatigue model. It must be loaded
                // before the window is shown so the rendered content contains the diagram.
                chartField.LoadDataInternal(model.FatigueModelBlc.FatigueDiagram);
                // width and height serve both for the window size and for the chart size set just
                // before export.
                var width = 880;
                var height = 457;
                // The window is placed at Left = 40000 so it is off-screen. It is shown and closed
                // at once so the hosted chart is realized and laid out before export. The extra 20
                // and 43 pixels leave room around the 880×457 chart.
                var window = new Window
                {
                    Content = chartField,
                    Left = 40000,
                    Width = width + 20,
                    Height = height + 33 + 10,
                };
                // Show followed at once by Close realizes the chart without leaving a window open.
                // Nothing between the two calls waits for user input.
                window.Show();
                window.Close();
                // Any failure in sizing or exporting the chart is swallowed. The report then
                // continues without this diagram, and no message is given.
                try
                {
                    // The MemoryStream exists only for the export and AddPicture calls. It is
                    // disposed when the using block ends.
                    using (var picture = new MemoryStream())
                    {
                        // The chart size is set explicitly after the window has closed, so the
                        // exported image is always 880×457 regardless of the window.
                        chartField.Chart.Width = width;
                        chartField.Chart.Height = height;
                        // If Export throws, neither AppendLine nor AddPicture runs, so no stray
                        // empty lines are left. A failure inside AddPicture leaves the first empty
                        // line in place.
                        chartField.Export(picture);
                        FlowDocumentReport.AppendLine(document);
                        // The exported image is placed between two empty lines. The 600 and 0.6
                        // arguments set its size in the document.
                        FlowDocumentReport.AddPicture(document, picture, 600, 0.6);
                        FlowDocumentReport.AppendLine(document);
                    }
                }
                catch (Exception)
                {
                }

                // The same flag checked above decides whether the block table appears. An
                // out-of-limit model shows the diagram but no per-block breakdown.
                if (!model.FatigueModelBlc.IsOutOfFatigueLimit)
                {
                    // The block table uses its own four-column layout from
                    // CreateCumulativeFatigueTable, not the summary layout.
                    var table4 = new Table();
                    CreateCumulativeFatigueTable(document, table4);

                    // The header passes four cells with no size, alignment or criterion arguments.
                    // Each loop row below passes the same four-cell shape.
                    FlowDocumentReport.AddTableRow(table4, new[]
                    {
                            new Paragraph(new Run("Block No")),
                            new Paragraph(new Run("Cycles")),
                            new Paragraph(new Run("All. Cycles")),
                            new Paragraph(new Run("Part Damage"))
                        });
                    // The loop bound is inclusive, so it reads entries 0 through I.
                    // BlockDamageRatioList must hold at least I + 1 entries.
                    for (var i = 0; i <= model.FatigueModelBlc.I; i++)
                    {
                        // The block values are passed to Run as they are, so they must already be
                        // strings formatted by the fatigue model.
                        FlowDocumentReport.AddTableRow(table4, new[]
                        {
                                new Paragraph(new Run(model.FatigueModelBlc.BlockDamageRatioList[i].BlockNumber)),
                                new Paragraph(new Run(model.FatigueModelBlc.BlockDamageRatioList[i].ActualCycleNumber)),
                                new Paragraph(new Run(model.FatigueModelBlc.BlockDamageRatioList[i].AllowableCycleNumber)),
                                new Paragraph(new Run(model.FatigueModelBlc.BlockDamageRatioList[i].DamageRatio))
                            });
                    }
                }
                #endregion
            }

            ///
            /// Servo
            ///
            if (model.IsServoLocatedInHub)
            {
                // All servo output, including its ice rows, depends on IsServoLocatedInHub. When
                // it is false, the report goes straight from the hub section to the crank pin
                // section.
                FlowDocumentReport.WriteText(document, string.Empty, false, false);
                table = new Table();
                // The custom widths give this header table its own column layout. The result rows
                // go into resultTableServo.
                CreateCustomizedTable(document, table, 333, 10, 40, 45, 90, 30);
                // This header sits in the custom-width table, and its seven cells follow the
                // standard header pattern.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Servo(incl. cap/fitting of cap, if relevant)")),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run("Calculated")),
                        new Paragraph(new Run("Allowable")),
                        new Paragraph(new Run(string.Empty)),
                    }, 14, true);
                // resultTableServo gets every servo row, including the ice caption and spacers, so
                // they share one column layout.
                var resultTableServo = new Table();
                CreateSummaryTable(document, resultTableServo);
                // Thickness is printed to three decimals and passes when the model value strictly
                // exceeds the requirement. Example: TsCyl = 25 mm and a requirement of 24.5 show
                // "25.000" and ">24.500" and pass.
                FlowDocumentReport.AddTableRow(resultTableServo, new[]
                {
                        new Paragraph(new Run("Minimum thickness of servo cylinder (cylindrical part)")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("T", "s_cyl", FontVariants.Subscript),
                        new Paragraph(new Run("mm")),
                        new Paragraph(new Run(((Quantity<Length>) model.TsCyl).ConvertTo(Length.Millimeter).ToString("F3"))),
                        new Paragraph(new Run(">" + output.ReqMinThickofServoCylinder.ToString("F3"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(((Quantity<Length>) model.TsCyl).ConvertTo(Length.Millimeter) > output.ReqMinThickofServoCylinder));
                // The cylinder end check works the same way as the cylindrical part, with TsEnd
                // compared against ReqMinThickofServoCylinderEnd.
                FlowDocumentReport.AddTableRow(resultTableServo, new[]
                {
                        new Paragraph(new Run("Minimum thickness of servo cylinder end (curved part)")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("T", "s_end", FontVariants.Subscript),
                        new Paragraph(new Run("mm")),
                        new Paragraph(new Run(((Quantity<Length>) model.TsEnd).ConvertTo(Length.Millimeter).ToString("F3"))),
                        new Paragraph(new Run(">" + output.ReqMinThickofServoCylinderEnd.ToString("F3"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(((Quantity<Length>) model.TsEnd).ConvertTo(Length.Millimeter) > output.ReqMinThickofServoCylinderEnd));
                // Both clamping bolt rows are shown only when clamping bolts apply. The same flag
                // guards their ice rows.
                if (model.IsClampingBoltsRelevant)
                {
                    // At test pressure, the clamping bolt stress is compared with SigmaAllCblt
                    // from output with a strict less-than.
                    FlowDocumentReport.AddTableRow(resultTableServo, new[]
                    {
                            new Paragraph(new Run("Additional stress cylinder clamping bolts at test pressure")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "max_cblt", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.SigmaMaxCblt.ToString("F2"))),
                            new Paragraph(new Run(output.SigmaAllCblt.ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.SigmaMaxCblt < output.SigmaAllCblt));
                    // The pre-stress check compares the model value Sigma0Cblt, converted to
                    // N/mm², with the tightness requirement SigmaTightCblt.
                    FlowDocumentReport.AddTableRow(resultTableServo, new[]
                    {
                            new Paragraph(new Run("Minimum pre-stress in clamping bolts (ensure tightness) at test pressure")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "0_cblt", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.Sigma0Cblt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                            new Paragraph(new Run(">" + output.SigmaTightCblt.ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(((Quantity<VibratoryStress>) model.Sigma0Cblt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > output.SigmaTightCblt));
                }
                // The servo ice rows repeat the thickness checks against the ice-specific required
                // thicknesses.
                if ((model.IceClass != IceClassEnum.NoIceClass) && (model.IceClass != IceClassEnum.IceC))
                {
                    // The servo ice caption and spacers go into resultTableServo, in line with the
                    // non-ice servo rows above.
                    FlowDocumentReport.AddTableRow(resultTableServo, new[] { new Paragraph(new Run(string.Empty)) });
                    FlowDocumentReport.AddTableRow(resultTableServo, new[] { new Paragraph(new Run("Additional output for ice load")) }, 14, false, true);
                    FlowDocumentReport.AddTableRow(resultTableServo, new[] { new Paragraph(new Run(string.Empty)) });

                    // The model thicknesses are the same as in the non-ice rows. Only the required
                    // values change to the Ice variants.
                    FlowDocumentReport.AddTableRow(resultTableServo, new[]
                    {
                            new Paragraph(new Run("Minimum thickness of servo cylinder(cylindrical part)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("T", "s_cyl", FontVariants.Subscript),
                            new Paragraph(new Run("mm")),
                            new Paragraph(new Run(((Quantity<Length>) model.TsCyl).ConvertTo(Length.Millimeter).ToString("F3"))),
                            new Paragraph(new Run(">" + output.ReqMinThickofServoCylinderIce.ToString("F3"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(((Quantity<Length>) model.TsCyl).ConvertTo(Length.Millimeter) > output.ReqMinThickofServoCylinderIce));
                    // The cylinder end ice check passes when TsEnd in mm strictly exceeds
                    // ReqMinThickofServoCylinderEndIce.
                    FlowDocumentReport.AddTableRow(resultTableServo, new[]
                    {
                            new Paragraph(new Run("Minimum thickness of servo cylinder end (curved part)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("T", "s_end", FontVariants.Subscript),
                            new Paragraph(new Run("mm")),
                            new Paragraph(new Run(((Quantity<Length>) model.TsEnd).ConvertTo(Length.Millimeter).ToString("F3"))),
                            new Paragraph(new Run(">" + output.ReqMinThickofServoCylinderEndIce.ToString("F3"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(((Quantity<Length>) model.TsEnd).ConvertTo(Length.Millimeter) > output.ReqMinThickofServoCylinderEndIce));
                    // The clamping bolt ice rows need both the ice condition and
                    // IsClampingBoltsRelevant. A relevant bolt with no ice class gets only the
                    // test-pressure rows.
                    if (model.IsClampingBoltsRelevant)
                    {
                        // At the maximum ice class load, the clamping bolt stress is compared with
                        // the bolt yield strength SigmaYCblt, not with SigmaAllCblt.
                        FlowDocumentReport.AddTableRow(resultTableServo, new[]
                        {
                                new Paragraph(new Run("Cylinder clamping bolts stress at max ice class load")),
                                new Paragraph(new Run(string.Empty)),
                                FlowDocumentReport.AddTypographySymbol("σ", "cblt_ice", FontVariants.Subscript),
                                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                                new Paragraph(new Run(output.Sigmacbltice.ToString("F2"))),
                                new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYCblt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                            }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                            FlowDocumentReport.AddCriterionSymbol(output.Sigmacbltice < ((Quantity<VibratoryStress>) model.SigmaYCblt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                        // The ice pretension requirement Sigma0cbltice is compared with the same
                        // model pre-stress Sigma0Cblt as the test-pressure row.
                        FlowDocumentReport.AddTableRow(resultTableServo, new[]
                        {
                                new Paragraph(new Run("Minimum pre-stress in clamping bolts (ensure tightness) at max ice class load")),
                                new Paragraph(new Run(string.Empty)),
                                FlowDocumentReport.AddTypographySymbol("σ", "0_cblt", FontVariants.Subscript),
                                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                                new Paragraph(new Run(((Quantity<VibratoryStress>) model.Sigma0Cblt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                                new Paragraph(new Run(">" + output.Sigma0cbltice.ToString("F2"))),
                            }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                            FlowDocumentReport.AddCriterionSymbol(((Quantity<VibratoryStress>) model.Sigma0Cblt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared) > output.Sigma0cbltice));
                    }
                }
            }
            ///
            ///Crank Pin (and related parts )
            ///
            FlowDocumentReport.WriteText(document, string.Empty, false, false);
            // The crank pin table is always created. Its header and result rows share this one
            // table, unlike the hub, which splits header and rows.
            table = new Table();
            CreateSummaryTable(document, table);
            // From here on, table refers to the crank pin table. Every crank pin row below,
            // including ice rows, goes into it.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Crank pin")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("Calculated")),
                    new Paragraph(new Run("Allowable")),
                    new Paragraph(new Run(string.Empty)),
                }, 14, true);
            #region Crank Pin
            // From here on, criterion holds the crank pin yield strength. All CreateCriterion
            // calls in the crank pin section depend on this reassignment.
            criterion = ((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            // criteria6 is the first CreateCriterion result that uses the crank pin yield strength
            // assigned on the line above.
            var criteria6 = CreateCriterion(output.PcrpMax, output.PcrpMax_FEM, criterion, out var addStress6);
            // The allowable text prints SigmaYCrp converted to N/mm², which matches the criterion
            // passed to CreateCriterion.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Maximum surface pressure")),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("P", "crp_max", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(output.PcrpMax.ToString("F2"))),
                    new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                criteria6);
            // The crank pin FEM row uses the crank-pin static-strength flag, not the blade carrier
            // one.
            if (model.UseStressFromFemForStaticStrengthCrp && output.PcrpMax_FEM > 0.0)
            {
                // addStress6 pairs this FEM row with the analytical surface pressure row above.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Maximum surface pressure (based on FEM calculations)")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("P", "crp_max_FEM", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.PcrpMax_FEM.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    addStress6);
            }
            // Equivalent stress has no FEM twin here. Its symbol is a direct strict comparison
            // with the crank pin yield strength.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Maximum equivalent stress")),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("σ", "e_crp_max", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(output.SigmaEcrpMax.ToString("F2"))),
                    new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                FlowDocumentReport.AddCriterionSymbol(output.SigmaEcrpMax < ((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));

            // The crank pin high-cycle row follows the same NhcDyn rule as the earlier sections.
            if (model.NhcDyn > 0.0)
            {
                string sigmaText;
                // The crank pin has its own dynamic-load FEM flag, which selects only the label
                // text.
                if (!model.UseStressFromFemForDynamicBladeLoadsCrp)
                {
                    sigmaText = "Nominal stress amplitude due to high cycle variable hydrodynamic load";
                }
                else
                {
                    sigmaText = "Nominal stress amplitude due to high cycle variable hydrodynamic load (Based on stress from FEM)";
                }

                // The high-cycle amplitude is checked against SigmaBcrpHcDynAll from output, not
                // the yield strength.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run(sigmaText)),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_crp_HCdyn", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.SigmaAcrpHcDyn.ToString("F2"))),
                        new Paragraph(new Run(output.SigmaBcrpHcDynAll.ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.SigmaAcrpHcDyn <output.SigmaBcrpHcDynAll));
            }

            // Pitch-change rows are added only when a positive number of pitch changes is set.
            if (model.Npitch > 0.0)
            {
                string sigmaText;
                if (!model.UseStressFromFemForPitchAdjustmentsCrp)
                {
                    sigmaText = "Nominal stress amplitude due to a pitch change";
                }
                else
                {
                    sigmaText = "Nominal stress amplitude due to a pitch change (Based on stress from FEM)";
                }
                // Example: Npitch = 1000, SigmaAcrpPitch = 40 and SigmaBcrpPitchAll = 55 add this
                // row with a pass. With Npitch = 0 the row is not written at all.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run(sigmaText)),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_crp_pitch", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.SigmaAcrpPitch.ToString("F2"))),
                        new Paragraph(new Run(output.SigmaBcrpPitchAll.ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.SigmaAcrpPitch < output.SigmaBcrpPitchAll));
            }

            // The start/stop row is always shown. Only its label depends on the FEM flag.
            string sigmaTxt;
            // sigmaTxt is declared at method scope, so its name must differ from the block-scoped
            // sigmaText variables here and in later sections.
            if (!model.UseStressFromFemForStartStopCrp)
            {
                sigmaTxt = "Nominal stress amplitude during a 'Start/Stop' condition";
            }
            else
            {
                sigmaTxt = "Nominal stress amplitude during a 'Start/Stop' condition (Based on stress from FEM)";
            }
            // Start/stop amplitudes are compared with SigmaBcrpSsAll from output using a strict
            // less-than.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run(sigmaTxt)),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("σ", "a_crp_SS", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(output.SigmaAcrpSs.ToString("F2"))),
                    new Paragraph(new Run(output.SigmaBcrpSsAll.ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                FlowDocumentReport.AddCriterionSymbol(output.SigmaAcrpSs < output.SigmaBcrpSsAll));

            // The crank pin ice rows continue in the same table after a spacer, a bold caption and
            // another spacer.
            if ((model.IceClass != IceClassEnum.NoIceClass) && (model.IceClass != IceClassEnum.IceC))
            {
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run(string.Empty)) });
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run("Additional output for ice load")) }, 14, false, true);
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run(string.Empty)) });
                // The larger signed value of Ff and Fb is used here. The hub section compared
                // magnitudes instead.
                var ind = Math.Max(output.PcrPinMaxFf, output.PcrPinMaxFb);
                // A FEM ice value of 0 or less hides the FEM row below. It still feeds
                // CreateCriterion.
                var crankPinIceLoadFem = output.PcrPinMaxIceLoad_FEM;
                // The criterion here is the crank pin yield strength assigned at the start of this
                // section.
                var criteria8 = CreateCriterion(ind, crankPinIceLoadFem, criterion, out var addStress8);

                // Example: PcrPinMaxFf = -120 and PcrPinMaxFb = 95 give Math.Max = 95, so "95.00"
                // is shown. Unlike the hub, no magnitude comparison is made.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Max. surface pressure at ice load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("P", "crp_max_Iceload", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(ind.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    criteria8);
                // The FEM ice row follows the crank-pin static-strength flag and the sign of the
                // FEM ice value.
                if (model.UseStressFromFemForStaticStrengthCrp && crankPinIceLoadFem > 0.0)
                {
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Max. surface pressure at ice load (based on FEM calculation)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("P", "crp_max_Iceload_FEM", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(crankPinIceLoadFem.ToString("F2"))),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        addStress8);
                }
                // Blade failure pressure and its FEM value share criteria9 and addStress9.
                var criteria9 = CreateCriterion(output.PcrPinMaxFex, output.PcrPinMaxFex_FEM, criterion, out var addStress9);
                // The extra spaces inside this label appear in the report as written, as in the
                // FEM row below.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Max. surface pressure at blade       failure load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("P", "crp_max_Fex", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.PcrPinMaxFex.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    criteria9);
                if (model.UseStressFromFemForStaticStrengthCrp && output.PcrPinMaxFex_FEM > 0.0)
                {
                    // addStress9 gives this FEM row the symbol from the call that produced
                    // criteria9.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Max. surface pressure at blade       failure load (based on FEM calculation)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("P", "crp_max_Fex_FEM", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.PcrPinMaxFex_FEM.ToString("F2"))),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        addStress9);
                }
                // The equivalent stress at ice load is the larger of the Fb and Ff results,
                // checked against the crank pin yield strength.
                var crankPinEquivStress = Math.Max(output.SigmaECrPinMaxFb, output.SigmaECrPinMaxFf);
                // Example: SigmaECrPinMaxFb = 310 and SigmaECrPinMaxFf = 280 give 310. Against a
                // yield of 350 the row passes.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Max. equiv. stress at ice load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "e_crp_max_Iceload", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(crankPinEquivStress.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(crankPinEquivStress < ((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                // The blade failure equivalent stress is shown as it is and checked strictly
                // against the crank pin yield strength.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Max. equiv. stress at blade failure load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "e_crp_max_Fex", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.SigmaECrPinMaxFex.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.SigmaECrPinMaxFex < ((Quantity<VibratoryStress>) model.SigmaYCrp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                // The damage-ratio label follows the ice-class FEM flag in both branches.
                string sigmaText;
                // The label is chosen once and used by both damage-row branches below.
                if (!model.UseStressFromFemForIceClassLoadCrp)
                {
                    sigmaText = "Cumulative fatigue damage ratio due to ice loads";
                }
                else
                {
                    sigmaText = "Cumulative fatigue damage ratio due to ice loads (Based on stress from FEM)";
                }

                // The fatigue limit flag comes from FatigueModelCrPin, so the hub and crank pin
                // results can differ on this point.
                if (!model.FatigueModelCrPin.IsOutOfFatigueLimit)
                {
                    // MDRtotCrp is formatted as E2 and passes when strictly below 1.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run(sigmaText)),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("MDR", "tot_crp", FontVariants.Subscript),
                            new Paragraph(new Run("-")),
                            new Paragraph(new Run(output.MDRtotCrp.ToString("E2"))),
                            new Paragraph(new Run("< 1.0")),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.MDRtotCrp < 1));
                }
                else
                {
                    // Out of the fatigue limit, the row shows "-" for the value and is marked
                    // failed with no comparison.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run(sigmaText)),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("MDR", "tot_crp", FontVariants.Subscript),
                            new Paragraph(new Run("-")),
                            new Paragraph(new Run("-")),
                            new Paragraph(new Run("< 1.0")),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(false));
                }
                // The same off-screen render, export and swallowed-error sequence used for the
                // blade carrier produces this diagram.
                var chartField = new ChartField();
                // The crank pin diagram comes from FatigueModelCrPin, so each component exports
                // its own chart.
                chartField.LoadDataInternal(model.FatigueModelCrPin.FatigueDiagram);
                var width = 880;
                var height = 457;
                // The window is 900 wide (880 + 20) and 500 high (457 + 33 + 10), the same size
                // the push-pull windows set directly.
                var window = new Window
                {
                    Content = chartField,
                    Left = 40000,
                    Width = width + 20,
                    Height = height + 33 + 10
                };
                // As in the hub section, the window is shown and closed at once, before the chart
                // is resized and exported.
                window.Show();
                window.Close();
                try
                {
                    // The stream is local to this export and disposed after AddPicture.
                    using (var picture = new MemoryStream())
                    {
                        chartField.Chart.Width = width;
                        chartField.Chart.Height = height;
                        // A failed export skips both empty lines and the picture, so the report
                        // continues straight to the block table or the next section.
                        chartField.Export(picture);
                        FlowDocumentReport.AppendLine(document);
                        FlowDocumentReport.AddPicture(document, picture, 600, 0.6);
                        FlowDocumentReport.AppendLine(document);
                    }
                }
                catch (Exception)
                {
                }

                // The block table follows the same fatigue-limit test as the damage row, so an
                // out-of-limit crank pin gets the chart but no block table.
                if (!model.FatigueModelCrPin.IsOutOfFatigueLimit)
                {
                    var table2 = new Table();
                    CreateCumulativeFatigueTable(document, table2);
                    // The header row has the same four captions as the hub block table.
                    FlowDocumentReport.AddTableRow(table2, new[]
                    {
                            new Paragraph(new Run("Block No")),
                            new Paragraph(new Run("Cycles")),
                            new Paragraph(new Run("All. Cycles")),
                            new Paragraph(new Run("Part Damage"))
                        });
                    // The loop covers every entry in FatigueModelCrPin.BlockDamageRatioList.
                    for (var i = 0; i < model.FatigueModelCrPin.BlockDamageRatioList.Count; i++)
                    {
                        // Every list entry gets a row. An empty BlockDamageRatioList leaves only
                        // the header.
                        FlowDocumentReport.AddTableRow(table2, new[]
                        {
                                new Paragraph(new Run(model.FatigueModelCrPin.BlockDamageRatioList[i].BlockNumber)),
                                new Paragraph(new Run(model.FatigueModelCrPin.BlockDamageRatioList[i].ActualCycleNumber)),
                                new Paragraph(new Run(model.FatigueModelCrPin.BlockDamageRatioList[i].AllowableCycleNumber)),
                                new Paragraph(new Run(model.FatigueModelCrPin.BlockDamageRatioList[i].DamageRatio))
                            });
                    }
                }
            }
            #endregion
            #region Guide Block
            // This spacer passes true as its first flag, where the earlier component spacers pass
            // false.
            FlowDocumentReport.WriteText(document, string.Empty, true, false);
            table = new Table();
            CreateSummaryTable(document, table);
            // The guide block header and rows share one summary table, as in the crank pin
            // section.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Guide block")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("Calculated")),
                    new Paragraph(new Run("Allowable")),
                    new Paragraph(new Run(string.Empty)),
                }, 14, true);
            // The guide block pressure is compared with PgbAll from output, not with a yield
            // strength from the model.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Maximum surface pressure on guide block when to blades are prevented from pitching")),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("P", "gb", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(output.Pgb.ToString("F2"))),
                    new Paragraph(new Run(output.PgbAll.ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                FlowDocumentReport.AddCriterionSymbol(output.Pgb < output.PgbAll));
            // The guide block has no FEM or fatigue rows. Its ice output is two pressure checks
            // against SigmaYGb.
            if ((model.IceClass != IceClassEnum.NoIceClass) && (model.IceClass != IceClassEnum.IceC))
            {
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run(string.Empty)) });
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run("Additional output for ice load")) }, 14, false, true);
                FlowDocumentReport.AddTableRow(table, new[]
                {
                    new Paragraph(new Run(string.Empty)),
                });
                // The larger of the Ff and Fb pressures is reported. The subscript names the case
                // it came from.
                var ind = Math.Max(output.PgbFf, output.PgbFb);
                // caseSymbol records which of Ff or Fb produced ind, so the displayed subscript
                // matches the value.
                string caseSymbol;
                // When Ff equals the maximum, including a tie, the label is gb_Ff. Otherwise it is
                // gb_Fb.
                if (ind != output.PgbFf)
                {
                    // Example: PgbFf = 40 and PgbFb = 55 give ind = 55, which is not equal to
                    // PgbFf, so the label is gb_Fb.
                    caseSymbol = "gb_Fb";
                }
                else
                {
                    caseSymbol = "gb_Ff";
                }
                // s is passed as the subscript of the "P" symbol in the row below.
                var s = caseSymbol;
                // The ice pressure uses the guide block yield strength SigmaYGb, while the non-ice
                // row used PgbAll.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Maximum surface pressure at ice load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("P", s, FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(ind.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYGb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(ind < ((Quantity<VibratoryStress>) model.SigmaYGb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                // The blade failure pressure PgbFex is checked against the same SigmaYGb with a
                // strict less-than.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Maximum surface pressure at blade failure load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("P", "gb_Fex", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.PgbFex.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYGb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.PgbFex < ((Quantity<VibratoryStress>) model.SigmaYGb).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
            }
            #endregion

            #region Retaining Wall
            // The retaining wall section always appears. Its spacer uses the same flags as the
            // guide block spacer.
            FlowDocumentReport.WriteText(document, string.Empty, true, false);
            table = new Table();
            CreateSummaryTable(document, table);
            // One table holds the retaining wall header, regular rows, ice rows and damage row.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Retaining Wall")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("Calculated")),
                    new Paragraph(new Run("Allowable")),
                    new Paragraph(new Run(string.Empty)),
                }, 14, true);
            // From here on, criterion holds the retaining wall yield strength, which the retaining
            // wall CreateCriterion calls use.
            criterion = ((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared);
            // criteria10 is the first result computed against the retaining wall yield strength
            // set on the line above.
            var criteria10 = CreateCriterion(output.PrwMax, output.PrwMax_FEM, criterion, out var addStress10);
            // The allowable text shows SigmaY_rw, which matches the criterion used for the symbol.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Maximum surface pressure")),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("P", "rw_Max", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(output.PrwMax.ToString("F2"))),
                    new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                criteria10);
            // The retaining wall FEM rows follow the retaining wall static-strength flag, not the
            // crank pin or blade carrier flags.
            if (model.UseStressFromFemForStaticStrengthRw && output.PrwMax_FEM > 0.0)
            {
                // addStress10 keeps this FEM row paired with the analytical pressure row.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Maximum surface pressure (based on FEM calculations)")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("P", "rw_Max_FEM", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.PrwMax_FEM.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    addStress10);
            }
            // The equivalent stress has no FEM twin and is compared directly with SigmaY_rw.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run("Maximum equivalent stress")),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("σ", "e_rw_max", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(output.SigmaErwMax.ToString("F2"))),
                    new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                FlowDocumentReport.AddCriterionSymbol(output.SigmaErwMax < ((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
            // As in the other sections, NhcDyn above 0 adds the high-cycle amplitude row.
            if (model.NhcDyn > 0.0)
            {
                string sigmaText;
                if (!model.UseStressFromFemForDynamicBladeLoadsRw)
                {
                    sigmaText = "Nominal stress amplitude due to high cycle variable hydrodynamic load";
                }
                else
                {
                    sigmaText = "Nominal stress amplitude due to high cycle variable hydrodynamic load (Based on stress from FEM)";
                }
                // The retaining wall high-cycle amplitude uses SigmaBrwHcDynAll as its allowable.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run(sigmaText)),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_rw_HcDyn", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.SigmaArwHcDyn.ToString("F2"))),
                        new Paragraph(new Run(output.SigmaBrwHcDynAll.ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.SigmaArwHcDyn < output.SigmaBrwHcDynAll));
            }

            // As in the crank pin section, Npitch above 0 adds the pitch-change row.
            if (model.Npitch > 0.0)
            {
                string sigmaText;
                if (!model.UseStressFromFemForPitchAdjustmentsRw)
                {
                    sigmaText = "Nominal stress amplitude due to a pitch change";
                }
                else
                {
                    sigmaText = "Nominal stress amplitude due to a pitch change (Based on stress from FEM)";
                }
                // The pitch-change amplitude is compared with SigmaBrwPitchAll, which prints as
                // the allowable.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run(sigmaText)),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_rw_pitch", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.SigmaArwPitch.ToString("F2"))),
                        new Paragraph(new Run(output.SigmaBrwPitchAll.ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.SigmaArwPitch < output.SigmaBrwPitchAll));
            }

            // stgText is declared at method scope. Its name differs from sigmaTxt and from the
            // block-scoped sigmaText variables.
            string stgText;
            if (!model.UseStressFromFemForStartStopRw)
            {
                stgText = "Nominal stress amplitude during a 'Start/Stop' condition";
            }
            else
            {
                stgText = "Nominal stress amplitude during a 'Start/Stop' condition (Based on stress from FEM)";
            }
            // The start/stop row always appears in the retaining wall table and passes when
            // SigmaArwSs is strictly below SigmaBrwSsAll.
            FlowDocumentReport.AddTableRow(table, new[]
            {
                    new Paragraph(new Run(stgText)),
                    new Paragraph(new Run(string.Empty)),
                    FlowDocumentReport.AddTypographySymbol("σ", "a_rw_ss", FontVariants.Subscript),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                    new Paragraph(new Run(output.SigmaArwSs.ToString("F2"))),
                    new Paragraph(new Run(output.SigmaBrwSsAll.ToString("F2"))),
                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                FlowDocumentReport.AddCriterionSymbol(output.SigmaArwSs < output.SigmaBrwSsAll));
            // The retaining wall ice block follows the crank pin ice block in its layout:
            // pressures, equivalent stresses, damage row, diagram, block table.
            if ((model.IceClass != IceClassEnum.NoIceClass) && (model.IceClass != IceClassEnum.IceC))
            {
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run(string.Empty)) });
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run("Additional output for ice load")) }, 14, false, true);
                FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run(string.Empty)) });
                // The retaining wall ice pressure is the larger signed value of Ff and Fb, paired
                // with its FEM counterpart through one criterion call.
                var ind = Math.Max(output.PRwMaxFf, output.PRwMaxFb);
                // A FEM ice value of 0 or less hides the FEM row but still goes into
                // CreateCriterion on the next line.
                var retainingWallIceLoadFem = output.PRwMaxIceLoad_FEM;
                // criterion here is SigmaY_rw, assigned at the start of the retaining wall
                // section.
                var criteria12 = CreateCriterion(ind, retainingWallIceLoadFem, criterion, out var addStress12);
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Max. surface pressure at ice load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("P", "rw_Max_Iceload", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(ind.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    criteria12);
                // The FEM ice row needs the retaining wall static-strength flag and a positive FEM
                // value.
                if (model.UseStressFromFemForStaticStrengthRw && retainingWallIceLoadFem > 0.0)
                {
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Max. surface pressure at ice load (based on FEM calculations)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("P", "rw_Max_Iceload_FEM", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(retainingWallIceLoadFem.ToString("F2"))),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        addStress12);
                }
                // Blade failure pressure and its FEM value are paired through criteria13 and
                // addStress13.
                var criteria13 = CreateCriterion(output.PRwMaxFex, output.PRwMaxFex_FEM, criterion, out var addStress13);
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Max. surface pressure at blade       failure load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("P", "rw_Max_Fex", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.PRwMaxFex.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    criteria13);
                // The FEM blade failure row follows the same positive-value rule as the other FEM
                // rows.
                if (model.UseStressFromFemForStaticStrengthRw && output.PRwMaxFex_FEM > 0.0)
                {
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Max. surface pressure at blade       failure load (based on FEM calculations)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("P", "rw_Max_Fex_FEM", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.PRwMaxFex_FEM.ToString("F2"))),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        addStress13);
                }
                // Example: SigmaERwMaxFf = 150 and SigmaERwMaxFb = 170 give 170, compared with
                // SigmaY_rw.
                var retainingWallEquivStress = Math.Max(output.SigmaERwMaxFf, output.SigmaERwMaxFb);
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Max. equiv. stress at ice load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "e_rw_max_Iceload", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(retainingWallEquivStress.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(retainingWallEquivStress < ((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                // The blade failure equivalent stress is printed as it is and compared strictly
                // with SigmaY_rw.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Max. equiv. stress at blade failure load")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "e_rw_max_Fex", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.SigmaERwMaxFex.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.SigmaERwMaxFex < ((Quantity<VibratoryStress>) model.SigmaY_rw).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                // The retaining wall damage label follows UseStressFromFemForIceClassLoadRw and is
                // shared by both branches below.
                string sigmaText;
                if (!model.UseStressFromFemForIceClassLoadRw)
                {
                    sigmaText = "Cumulative fatigue damage ratio due to ice loads";
                }
                else
                {
                    sigmaText = "Cumulative fatigue damage ratio due to ice loads (Based on stress from FEM)";
                }
                // The fatigue limit flag comes from FatigueModelRw. It also decides below whether
                // the block table appears.
                if (!model.FatigueModelRw.IsOutOfFatigueLimit)
                {
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run(sigmaText)),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("MDR", "tot_rw", FontVariants.Subscript),
                            new Paragraph(new Run("-")),
                            new Paragraph(new Run(output.MDRtotRw.ToString("E2"))),
                            new Paragraph(new Run("< 1.0")),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.MDRtotRw < 1));
                }
                else
                {
                    // Out of the fatigue limit, the value shows "-" and the symbol is a fixed
                    // fail.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run(sigmaText)),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("MDR", "tot_rw", FontVariants.Subscript),
                            new Paragraph(new Run("-")),
                            new Paragraph(new Run("-")),
                            new Paragraph(new Run("< 1.0")),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(false));
                }
                // The retaining wall diagram uses the same 880×457 off-screen export. A failure
                // leaves the report without it.
                var chartField = new ChartField();
                // The diagram data comes from FatigueModelRw and must be loaded before the window
                // renders.
                chartField.LoadDataInternal(model.FatigueModelRw.FatigueDiagram);
                var width = 880;
                var height = 457;
                var window = new Window
                {
                    Content = chartField,
                    Left = 40000,
                    Width = width + 20,
                    Height = height + 33 + 10,
                };
                window.Show();
                window.Close();
                try
                {
                    using (var picture = new MemoryStream())
                    {
                        chartField.Chart.Width = width;
                        chartField.Chart.Height = height;
                        chartField.Export(picture);
                        FlowDocumentReport.AppendLine(document);
                        FlowDocumentReport.AddPicture(document, picture, 600, 0.6);
                        FlowDocumentReport.AppendLine(document);
                    }
                }
                catch (Exception)
                {
                }

                // As for the crank pin, the block table appears only when the retaining wall model
                // is within its fatigue limit.
                if (!model.FatigueModelRw.IsOutOfFatigueLimit)
                {
                    var table2 = new Table();
                    CreateCumulativeFatigueTable(document, table2);
                    // The block header has the same four captions as the hub and crank pin tables.
                    FlowDocumentReport.AddTableRow(table2, new[]
                    {
                            new Paragraph(new Run("Block No")),
                            new Paragraph(new Run("Cycles")),
                            new Paragraph(new Run("All. Cycles")),
                            new Paragraph(new Run("Part Damage"))
                        });
                    // The loop covers every entry in FatigueModelRw.BlockDamageRatioList.
                    for (var i = 0; i < model.FatigueModelRw.BlockDamageRatioList.Count; i++)
                    {
                        FlowDocumentReport.AddTableRow(table2, new[]
                        {
                                new Paragraph(new Run(model.FatigueModelRw.BlockDamageRatioList[i].BlockNumber)),
                                new Paragraph(new Run(model.FatigueModelRw.BlockDamageRatioList[i].ActualCycleNumber)),
                                new Paragraph(new Run(model.FatigueModelRw.BlockDamageRatioList[i].AllowableCycleNumber)),
                                new Paragraph(new Run(model.FatigueModelRw.BlockDamageRatioList[i].DamageRatio))
                            });
                    }
                }
            }
            #endregion
            #region Push - Pull Rod
            // The whole push-pull rod section, including its ice rows, is shown only when the rod
            // applies.
            if (model.IsPushPullRodRelevant)
            {
                // The spacer is written only when the push-pull rod is relevant, so no empty line
                // is left when the section is skipped.
                FlowDocumentReport.WriteText(document, string.Empty, false, false);
                table = new Table();
                CreateSummaryTable(document, table);
                // The rod's own rows share this table. Connection sub-sections later start new
                // tables.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Push-pull rod")),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run("Calculated")),
                        new Paragraph(new Run("Allowable")),
                        new Paragraph(new Run(string.Empty)),
                    }, 14, true);
                // The buckling length passes when the model length, in mm, is strictly below the
                // support length limit from output.
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Length betw. lateral push-pull rod supports")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("L", "pp_buckl", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("mm", "", FontVariants.Superscript),
                        new Paragraph(new Run(((Quantity<Length>) model.LppBuckl).ConvertTo(Length.Millimeter).ToString("F3"))),
                        new Paragraph(new Run(output.LppSupport.ToString("F3"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(((Quantity<Length>) model.LppBuckl).ConvertTo(Length.Millimeter) < output.LppSupport));
                // The maximum axial stress is compared with the rod yield strength SigmaYPp
                // converted to N/mm².
                FlowDocumentReport.AddTableRow(table, new[]
                {
                        new Paragraph(new Run("Maximum axial stress")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("σ", "n_pp_max", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                        new Paragraph(new Run(output.SigmaNppMax.ToString("F2"))),
                        new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYPp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(output.SigmaNppMax < ((Quantity<VibratoryStress>) model.SigmaYPp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                // Notched-section amplitude rows appear only when the notch applies. The pitch row
                // here is not additionally gated by Npitch.
                if (model.IsRelevantPpNotch)
                {
                    // The notch pitch label follows the push-pull pitch FEM flag and affects only
                    // the text.
                    string sigmaText;
                    if (!model.UseStressFromFemForPitchAdjustmentsPp)
                    {
                        sigmaText = "Stress amplitude (Notched section) caused by pitch change";
                    }
                    else
                    {
                        sigmaText = "Stress amplitude (Notched section) caused by pitch change (Based on stress from FEM)";
                    }
                    // The pitch amplitude is checked against SigmaNppPitchAll, which prints as the
                    // allowable.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run(sigmaText)),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "a_pp_pitch", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.SigmaAppPitch.ToString("F2"))),
                            new Paragraph(new Run(output.SigmaNppPitchAll.ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.SigmaAppPitch < output.SigmaNppPitchAll));
                    // sigmaTexts holds the start/stop label. It is a separate local from sigmaText
                    // in the same block.
                    string sigmaTexts;
                    if (!model.UseStressFromFemForStartStopPp)
                    {
                        sigmaTexts = "Stress amplitude (Notched section) caused by 'start/stop'";
                    }
                    else
                    {
                        sigmaTexts = "Stress amplitude (Notched section) caused by 'start/stop (Based on stress from FEM)";
                    }


                    // The notch start/stop amplitude is compared with SigmaBppSsAll with a strict
                    // less-than.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run(sigmaTexts)),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "a_pp_SS", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.SigmaAppSs.ToString("F2"))),
                            new Paragraph(new Run(output.SigmaBppSsAll.ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.SigmaAppSs < output.SigmaBppSsAll));
                }
                // Weld rows get their own caption and a new table. The pitch row needs Npitch > 0,
                // but the start/stop row is always shown.
                if (model.IsRelevantPpWeld)
                {
                    // The weld caption sits between two empty lines written outside any table.
                    // This frames the new weld table.
                    FlowDocumentReport.WriteText(document, string.Empty, true, false);
                    FlowDocumentReport.WriteText(document, "Welded connection (very sensitive to number of cycles)", false, false);
                    FlowDocumentReport.WriteText(document, string.Empty, true, false);
                    // Reassigning table starts a new table. Later rows go there, not into the rod
                    // table above.
                    table = new Table();
                    CreateSummaryTable(document, table);
                    // The weld pitch row follows Npitch, unlike the notch pitch row above.
                    if (model.Npitch > 0.0)
                    {
                        FlowDocumentReport.AddTableRow(table, new[]
                        {
                                new Paragraph(new Run("Stress amplitude in weld, caused by pitch change")),
                                new Paragraph(new Run(string.Empty)),
                                FlowDocumentReport.AddTypographySymbol("σ", "a_ppweld_pitch", FontVariants.Subscript),
                                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                                new Paragraph(new Run(output.SigmaAppWeldPitch.ToString("F2"))),
                                new Paragraph(new Run(output.SigmaNppWeldPitchAll.ToString("F2"))),
                            }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                            FlowDocumentReport.AddCriterionSymbol(output.SigmaAppWeldPitch < output.SigmaNppWeldPitchAll));
                    }
                    // The weld start/stop row is always added when the weld applies. Its allowable
                    // is SigmaBppWeldSsAll.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Stress amplitude in weld, caused by 'start/stop'")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "a_ppweld_SS", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.SigmaAppWeldSs.ToString("F2"))),
                            new Paragraph(new Run(output.SigmaBppWeldSsAll.ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.SigmaAppWeldSs < output.SigmaBppWeldSsAll));
                }

                // The flange sub-section adds its own caption and a new table, after any weld
                // table.
                if (model.IsRelevantPpBoltedFlange)
                {
                    FlowDocumentReport.WriteText(document, string.Empty, true, false);
                    FlowDocumentReport.WriteText(document, "Flanged connection (design servo force)", false, false);
                    FlowDocumentReport.WriteText(document, string.Empty, true, false);
                    table = new Table();
                    CreateSummaryTable(document, table);
                    // The flange bolt stress is compared with the flange bolt yield strength
                    // SigmaY_pp_flbolt.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Max. flange bolt stress")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "max_pp_flbolt", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.SigmaMaxPpFlBolt.ToString("F2"))),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_pp_flbolt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.SigmaMaxPpFlBolt < ((Quantity<VibratoryStress>) model.SigmaY_pp_flbolt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));

                    // With the operands reversed, this is the same strict test as the other
                    // pretension rows: the model pretension must exceed SigmaMinPpFlBolt.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Min. flange bolt pretension stress (ensure tightness)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "min_pp_flbolt", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.Sigma0PpFlbolt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                            new Paragraph(new Run(">" + output.SigmaMinPpFlBolt.ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.SigmaMinPpFlBolt < ((Quantity<VibratoryStress>) model.Sigma0PpFlbolt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                }

                // The threaded connection sub-section follows the flange one and also starts its
                // own table.
                if (model.IsRelevantPpThreadedConnection)
                {
                    FlowDocumentReport.WriteText(document, string.Empty, true, false);
                    FlowDocumentReport.WriteText(document, "Threaded connection (design servo force)", false, false);
                    FlowDocumentReport.WriteText(document, string.Empty, true, false);
                    table = new Table();
                    CreateSummaryTable(document, table);
                    // The outer-member limit is the lower of the sleeve and rod yield strengths.
                    // When they are equal, the sleeve value is used.
                    var vibratoryStress = ((Quantity<VibratoryStress>) model.SigmaYSleeve > (Quantity<VibratoryStress>) model.SigmaYPp) ? model.SigmaYPp : model.SigmaYSleeve;
                    // The outer member row displays and tests against the lower yield strength
                    // chosen on the line above.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Nominal stress in outer member")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "pp_thr_o", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.SigmaPpThrO.ToString("F2"))),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) vibratoryStress).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.SigmaPpThrO < ((Quantity<VibratoryStress>) vibratoryStress).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                    // The inner member is compared with the rod yield strength SigmaYPp only.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Nominal stress in inner member")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "pp_thr_i", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.SigmaPpThrI.ToString("F2"))),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYPp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.SigmaPpThrI < ((Quantity<VibratoryStress>) model.SigmaYPp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                    // The thread stress uses SigmaPpThrAll from output as its allowable.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Nominal thread stress")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "pp_thr", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.SigmaPpThr.ToString("F2"))),
                            new Paragraph(new Run(output.SigmaPpThrAll.ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.SigmaPpThr < output.SigmaPpThrAll));
                }
                // The shrink-fit sub-section is the last design-force table in the push-pull rod
                // section.
                if (model.IsRelevantPpShrinkFitToCrosshead)
                {
                    FlowDocumentReport.WriteText(document, string.Empty, true, false);
                    FlowDocumentReport.WriteText(document, "Shrink fit connection (design servo force)", false, false);
                    FlowDocumentReport.WriteText(document, string.Empty, true, false);
                    table = new Table();
                    // The row below passes when the model interference in mm strictly exceeds
                    // DeltaD. Example: Delta = 0.120 mm and DeltaD = 0.1150 show "0.120" and
                    // ">0.1150" and pass.
                    CreateSummaryTable(document, table);
                    // The required interference is printed with 4 decimals, while the model
                    // interference uses 3.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Necessary interference (shrinkage)")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("ΔD", "", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("mm", "", FontVariants.Superscript),
                            new Paragraph(new Run(((Quantity<Length>) model.Delta).ConvertTo(Length.Millimeter).ToString("F3"))),
                            new Paragraph(new Run(">" + output.DeltaD.ToString("F4"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.DeltaD < ((Quantity<Length>) model.Delta).ConvertTo(Length.Millimeter)));
                }
                // The push-pull ice output is written only when the rod is relevant and the ice
                // class counts.
                if ((model.IceClass != IceClassEnum.NoIceClass) && (model.IceClass != IceClassEnum.IceC))
                {
                    // The push-pull ice rows go into a fresh table, so they appear after any
                    // connection tables added above.
                    table = new Table();
                    CreateSummaryTable(document, table);
                    // Here the spacer and caption are table rows inside the new ice table, not
                    // WriteText lines.
                    FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run(string.Empty)) });
                    FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run("Additional output for ice load")) }, 14, false, true);
                    FlowDocumentReport.AddTableRow(table, new[] { new Paragraph(new Run(string.Empty)) });
                    // The buckling length ice row compares the same model length LppBuckl with the
                    // ice support limit LppSupportIce.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                        new Paragraph(new Run("Length betw. lateral push-pull rod supports")),
                        new Paragraph(new Run(string.Empty)),
                        FlowDocumentReport.AddTypographySymbol("L", "pp_buckl", FontVariants.Subscript),
                        FlowDocumentReport.AddTypographySymbol("mm", "", FontVariants.Superscript),
                        new Paragraph(new Run(((Quantity<Length>) model.LppBuckl).ConvertTo(Length.Millimeter).ToString("F3"))),
                        new Paragraph(new Run(output.LppSupportIce.ToString("F3"))),
                    }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                    FlowDocumentReport.AddCriterionSymbol(((Quantity<Length>) model.LppBuckl).ConvertTo(Length.Millimeter) < output.LppSupportIce));

                    // The ice axial stress SigmaNPpMaxIce is checked against the rod yield
                    // strength.
                    FlowDocumentReport.AddTableRow(table, new[]
                    {
                            new Paragraph(new Run("Maximum axial stress")),
                            new Paragraph(new Run(string.Empty)),
                            FlowDocumentReport.AddTypographySymbol("σ", "n_pp_max_ice", FontVariants.Subscript),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                            new Paragraph(new Run(output.SigmaNPpMaxIce.ToString("F2"))),
                            new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYPp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                        FlowDocumentReport.AddCriterionSymbol(output.SigmaNPpMaxIce < ((Quantity<VibratoryStress>) model.SigmaYPp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                    // The notch damage row, its diagram and its block table appear only when the
                    // notch applies.
                    if (model.IsRelevantPpNotch)
                    {
                        string sigmaText;
                        // The label follows the push-pull ice-class FEM flag in both damage
                        // branches.
                        if (!model.UseStressFromFemForIceClassLoadPp)
                        {
                            sigmaText = "Cumulative fatigue damage ratio (notched section)";
                        }
                        else
                        {
                            sigmaText = "Cumulative fatigue damage ratio (notched section) (Based on stress from FEM)";
                        }
                        // Past the notch fatigue limit, the notch damage ratio shows "-" and the
                        // row fails.
                        if (!model.FatigueModelPushPullRod.IsOutOfFatigueLimitPpNotch)
                        {
                            // The notch damage ratio is formatted as E2 and passes when strictly
                            // below 1.
                            FlowDocumentReport.AddTableRow(table, new[]
                            {
                                    new Paragraph(new Run(sigmaText)),
                                    new Paragraph(new Run(string.Empty)),
                                    FlowDocumentReport.AddTypographySymbol("MDR", "tot_Notch", FontVariants.Subscript),
                                    new Paragraph(new Run("-")),
                                    new Paragraph(new Run(output.MDRtotPpNotch.ToString("E2"))),
                                    new Paragraph(new Run("< 1.0")),
                                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                                FlowDocumentReport.AddCriterionSymbol(output.MDRtotPpNotch < 1));
                        }
                        else
                        {
                            // Past the notch fatigue limit, the value cell shows "-" and the
                            // symbol is a fixed fail.
                            FlowDocumentReport.AddTableRow(table, new[]
                            {
                                    new Paragraph(new Run(sigmaText)),
                                    new Paragraph(new Run(string.Empty)),
                                    FlowDocumentReport.AddTypographySymbol("MDR", "tot_Notch", FontVariants.Subscript),
                                    new Paragraph(new Run("-")),
                                    new Paragraph(new Run("-")),
                                    new Paragraph(new Run("< 1.0")),
                                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                                FlowDocumentReport.AddCriterionSymbol(false));
                        }
                        // Unlike the other diagrams, these push-pull charts are not resized before
                        // export. The image takes the chart's size inside the 900×500 window and
                        // is placed at 550.
                        var chartField = new ChartField();
                        // The notch diagram comes from FatigueDiagramPpNotch, separate from the
                        // weld diagram below.
                        chartField.LoadDataInternal(model.FatigueModelPushPullRod.FatigueDiagramPpNotch);
                        // The window is set straight to 900×500, the same size the other sections
                        // reach as 880 + 20 by 457 + 43.
                        var window = new Window
                        {
                            Content = chartField,
                            Left = 40000,
                            Width = 900,
                            Height = 500
                        };
                        // The window is shown and closed at once, as in the other sections, before
                        // export.
                        window.Show();
                        window.Close();
                        try
                        {
                            using (var picture = new MemoryStream())
                            {
                                // Export runs with no size set on the chart, so the image keeps
                                // whatever size the chart took in the window.
                                chartField.Export(picture);
                                FlowDocumentReport.AppendLine(document);
                                FlowDocumentReport.AddPicture(document, picture, 550, 0.6);
                                FlowDocumentReport.AppendLine(document);
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // The notch block table follows IsOutOfFatigueLimitPpNotch, like the
                        // damage row above.
                        if (!model.FatigueModelPushPullRod.IsOutOfFatigueLimitPpNotch)
                        {
                            var table3 = new Table();
                            CreateCumulativeFatigueTable(document, table3);
                            // The block table header matches the other fatigue block tables.
                            FlowDocumentReport.AddTableRow(table3, new[]
                            {
                                    new Paragraph(new Run("Block No")),
                                    new Paragraph(new Run("Cycles")),
                                    new Paragraph(new Run("All. Cycles")),
                                    new Paragraph(new Run("Part Damage"))
                                });
                            // The loop covers every entry in PpNotchBlockDamageRatioList.
                            for (var i = 0; i < model.FatigueModelPushPullRod.PpNotchBlockDamageRatioList.Count; i++)
                            {
                                // Every entry of PpNotchBlockDamageRatioList becomes one row. Its
                                // four values are passed to Run as they are.
                                FlowDocumentReport.AddTableRow(table3, new[]
                                {
                                        new Paragraph(new Run(model.FatigueModelPushPullRod.PpNotchBlockDamageRatioList[i].BlockNumber)),
                                        new Paragraph(new Run(model.FatigueModelPushPullRod.PpNotchBlockDamageRatioList[i].ActualCycleNumber)),
                                        new Paragraph(new Run(model.FatigueModelPushPullRod.PpNotchBlockDamageRatioList[i].AllowableCycleNumber)),
                                        new Paragraph(new Run(model.FatigueModelPushPullRod.PpNotchBlockDamageRatioList[i].DamageRatio))
                                    });
                            }
                        }
                    }
                    // The weld damage ratio row is added to the ice table. Its diagram and block
                    // table follow it in the document.
                    if (model.IsRelevantPpWeld)
                    {
                        // The weld damage row uses IsOutOfFatigueLimitPpWeld, independent of the
                        // notch flag.
                        if (!model.FatigueModelPushPullRod.IsOutOfFatigueLimitPpWeld)
                        {
                            // MDRtotPpWeld is printed in E2 format and passes when strictly below
                            // 1.
                            FlowDocumentReport.AddTableRow(table, new[]
                            {
                                    new Paragraph(new Run("Cumulative fatigue damage ratio (welded connection)")),
                                    new Paragraph(new Run(string.Empty)),
                                    FlowDocumentReport.AddTypographySymbol("MDR", "tot_Welded", FontVariants.Subscript),
                                    new Paragraph(new Run("-")),
                                    new Paragraph(new Run(output.MDRtotPpWeld.ToString("E2"))),
                                    new Paragraph(new Run("< 1.0")),
                                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                                FlowDocumentReport.AddCriterionSymbol(output.MDRtotPpWeld < 1));
                        }
                        else
                        {
                            // Out of the weld fatigue limit, the row shows "-" and is marked
                            // failed.
                            FlowDocumentReport.AddTableRow(table, new[]
                            {
                                    new Paragraph(new Run("Cumulative fatigue damage ratio (welded connection)")),
                                    new Paragraph(new Run(string.Empty)),
                                    FlowDocumentReport.AddTypographySymbol("MDR", "tot_Welded", FontVariants.Subscript),
                                    new Paragraph(new Run("-")),
                                    new Paragraph(new Run("-")),
                                    new Paragraph(new Run("< 1.0")),
                                }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                                FlowDocumentReport.AddCriterionSymbol(false));
                        }
                        // The weld diagram comes from FatigueDiagramPpWeld and is exported the
                        // same way as the notch diagram.
                        var chartField = new ChartField();
                        chartField.LoadDataInternal(model.FatigueModelPushPullRod.FatigueDiagramPpWeld);
                        var window = new Window
                        {
                            Content = chartField,
                            Left = 40000,
                            Width = 900,
                            Height = 500
                        };
                        window.Show();
                        window.Close();
                        try
                        {
                            using (var picture = new MemoryStream())
                            {
                                chartField.Export(picture);
                                FlowDocumentReport.AppendLine(document);
                                FlowDocumentReport.AddPicture(document, picture, 550, 0.6);
                                FlowDocumentReport.AppendLine(document);
                            }
                        }
                        catch (Exception)
                        {
                        }

                        // The weld block table is skipped when the weld is past its fatigue limit,
                        // as for the damage row.
                        if (!model.FatigueModelPushPullRod.IsOutOfFatigueLimitPpWeld)
                        {
                            var table3 = new Table();
                            CreateCumulativeFatigueTable(document, table3);
                            // The header matches the other block tables, so every block table has
                            // the same column captions.
                            FlowDocumentReport.AddTableRow(table3, new[]
                            {
                                    new Paragraph(new Run("Block No")),
                                    new Paragraph(new Run("Cycles")),
                                    new Paragraph(new Run("All. Cycles")),
                                    new Paragraph(new Run("Part Damage"))
                                });
                            // The loop covers every entry in PpWeldBlockDamageRatioList.
                            for (var i = 0; i < model.FatigueModelPushPullRod.PpWeldBlockDamageRatioList.Count; i++)
                            {
                                // Every entry of PpWeldBlockDamageRatioList becomes one row, with
                                // its values passed to Run as they are.
                                FlowDocumentReport.AddTableRow(table3, new[]
                                {
                                        new Paragraph(new Run(model.FatigueModelPushPullRod.PpWeldBlockDamageRatioList[i].BlockNumber)),
                                        new Paragraph(new Run(model.FatigueModelPushPullRod.PpWeldBlockDamageRatioList[i].ActualCycleNumber)),
                                        new Paragraph(new Run(model.FatigueModelPushPullRod.PpWeldBlockDamageRatioList[i].AllowableCycleNumber)),
                                        new Paragraph(new Run(model.FatigueModelPushPullRod.PpWeldBlockDamageRatioList[i].DamageRatio))
                                    });
                            }
                        }
                    }
                    // The flange ice output gets its own caption between empty lines and a
                    // separate table.
                    if (model.IsRelevantPpBoltedFlange)
                    {
                        FlowDocumentReport.WriteText(document, string.Empty, true, false);
                        FlowDocumentReport.WriteText(document, "Flanged connection (design servo force)", false, false);
                        FlowDocumentReport.WriteText(document, string.Empty, true, false);
                        var table3 = new Table();
                        // The flange ice row goes into a custom-width table instead of the
                        // standard summary layout.
                        CreateCustomizedTable(document, table3, 270, 10, 103);
                        // The ice flange bolt stress is compared with the same flange bolt yield
                        // strength as the design-force row.
                        FlowDocumentReport.AddTableRow(table3, new[]
                        {
                                new Paragraph(new Run("Max. flange bolt stress")),
                                new Paragraph(new Run(string.Empty)),
                                FlowDocumentReport.AddTypographySymbol("σ", "max_pp_flbolt_ice", FontVariants.Subscript),
                                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                                new Paragraph(new Run(output.SigmaMaxPpFlBoltIce.ToString("F2"))),
                                new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaY_pp_flbolt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                            }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                            FlowDocumentReport.AddCriterionSymbol(output.SigmaMaxPpFlBoltIce < ((Quantity<VibratoryStress>) model.SigmaY_pp_flbolt).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                    }
                    // The threaded ice rows start a new summary table, reassigned to table.
                    if (model.IsRelevantPpThreadedConnection)
                    {
                        FlowDocumentReport.WriteText(document, string.Empty, true, false);
                        FlowDocumentReport.WriteText(document, "Threaded connection (design servo force)", false, false);
                        FlowDocumentReport.WriteText(document, string.Empty, true, false);
                        table = new Table();
                        CreateSummaryTable(document, table);
                        // As in the design-force rows, the outer-member ice stress is compared
                        // with the lower of the sleeve and rod yield strengths.
                        var vibratoryStress = ((Quantity<VibratoryStress>) model.SigmaYSleeve > (Quantity<VibratoryStress>) model.SigmaYPp) ? model.SigmaYPp : model.SigmaYSleeve;
                        // The outer member ice row displays and tests against the lower of the two
                        // yield strengths chosen above.
                        FlowDocumentReport.AddTableRow(table, new[]
                        {
                                new Paragraph(new Run("Nominal stress in outer member")),
                                new Paragraph(new Run(string.Empty)),
                                FlowDocumentReport.AddTypographySymbol("σ", "pp_thr_o_ice", FontVariants.Subscript),
                                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                                new Paragraph(new Run(output.SigmaPpThrOutIce.ToString("F2"))),
                                new Paragraph(new Run(((Quantity<VibratoryStress>) vibratoryStress).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                            }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                            FlowDocumentReport.AddCriterionSymbol(output.SigmaPpThrOutIce < ((Quantity<VibratoryStress>) vibratoryStress).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                        // The inner member ice stress is compared with SigmaYPp, as in the
                        // design-force row.
                        FlowDocumentReport.AddTableRow(table, new[]
                        {
                                new Paragraph(new Run("Nominal stress in inner member")),
                                new Paragraph(new Run(string.Empty)),
                                FlowDocumentReport.AddTypographySymbol("σ", "pp_thr_i_ice", FontVariants.Subscript),
                                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                                new Paragraph(new Run(output.SigmaPpThrInnerIce.ToString("F2"))),
                                new Paragraph(new Run(((Quantity<VibratoryStress>) model.SigmaYPp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                            }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                            FlowDocumentReport.AddCriterionSymbol(output.SigmaPpThrInnerIce < ((Quantity<VibratoryStress>) model.SigmaYPp).ConvertTo(VibratoryStress.NewtonPerMilimeterSquared)));
                        // The ice thread stress uses the same allowable SigmaPpThrAll as the
                        // design-force thread row.
                        FlowDocumentReport.AddTableRow(table, new[]
                        {
                                new Paragraph(new Run("Nominal thread stress")),
                                new Paragraph(new Run(string.Empty)),
                                FlowDocumentReport.AddTypographySymbol("σ", "pp_thr_ice", FontVariants.Subscript),
                                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript),
                                new Paragraph(new Run(output.SigmaPpThrIce.ToString("F2"))),
                                new Paragraph(new Run(output.SigmaPpThrAll.ToString("F2"))),
                            }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                            FlowDocumentReport.AddCriterionSymbol(output.SigmaPpThrIce < output.SigmaPpThrAll));
                    }
                    // The shrink-fit ice check is the last block of the push-pull ice output.
                    if (model.IsRelevantPpShrinkFitToCrosshead)
                    {
                        FlowDocumentReport.WriteText(document, string.Empty, true, false);
                        FlowDocumentReport.WriteText(document, "Shrink fit connection (design servo force)", false, false);
                        FlowDocumentReport.WriteText(document, string.Empty, true, false);
                        table = new Table();
                        // The row below passes when Delta in mm strictly exceeds DeltaDIce,
                        // printed to four decimals after ">".
                        CreateSummaryTable(document, table);
                        // The ice shrink-fit check compares the same model interference Delta with
                        // the ice-specific requirement DeltaDIce.
                        FlowDocumentReport.AddTableRow(table, new[]
                        {
                                new Paragraph(new Run("Necessary interference (shrinkage)")),
                                new Paragraph(new Run(string.Empty)),
                                FlowDocumentReport.AddTypographySymbol("ΔD", "ice", FontVariants.Subscript),
                                FlowDocumentReport.AddTypographySymbol("mm", "", FontVariants.Superscript),
                                new Paragraph(new Run(((Quantity<Length>) model.Delta).ConvertTo(Length.Millimeter).ToString("F3"))),
                                new Paragraph(new Run(">" + output.DeltaDIce.ToString("F4"))),
                            }, new[] { "Left", "Left", "Left", "Right", "Right", "Right" },
                            FlowDocumentReport.AddCriterionSymbol(output.DeltaDIce < ((Quantity<Length>) model.Delta).ConvertTo(Length.Millimeter)));
                    }
                }
            }
            #endregion
            // A closing line ends the summary after the last section.
            FlowDocumentReport.WriteText(document, string.Empty, true, false);
        }
    }
}
