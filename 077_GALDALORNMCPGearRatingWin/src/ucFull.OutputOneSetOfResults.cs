/*
 * Builds the printed results for one load case of the gear rating as a single table appended to a
 * WPF FlowDocument, inside the ucFull tab page. The one method reads computed results from _output
 * and user inputs from _data. It walks through four sections in a fixed order: factors for contact
 * stresses, factors for tooth root stresses, contact stresses, and tooth root stresses. Flags such
 * as IsCylGear, IsISO10300, IsISO6336 and the calculation standard decide which rows appear and
 * which subscripts the symbols get. Comparisons of stresses and safety factors against permissible
 * and required values add warning rows after each stress section.
 */
using System.Drawing;
using System.Windows.Forms;

using log4net;
using GALDALOR.NMCP.GearRating;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.GearRating.Model;
using GALDALOR.NMCP.Common.Win;
using System.Windows.Documents;
using System.Security;
using System.Windows;

namespace GALDALOR.NMCP.GearRating.Win
{
    public partial class ucFull : TabPageBaseClass
    {
        /// <summary>
        /// Appends the results for load case iLc to doc. iLc is 1-based: every per-case lookup
        /// subtracts one, so iLc = 1 reads LoadCaseResults[0] and row 0 of DratioH and DratioF. It
        /// must lie between 1 and the number of load cases, or the first indexer that uses it
        /// fails, and _output and _data must already hold a finished calculation. Most data rows
        /// have five cells: label with symbol, pinion value, middle value, wheel value and unit. A
        /// factor shared by both gears goes in the middle cell and leaves the outer two empty.
        /// </summary>
        private void OutputOneSetOfResults(FlowDocument doc, int iLc)
            {
                // Every row in this method is added to this one table, so the order of the code is
                // the order of the printed report; moving a block moves its rows in the output.
                Table table1 = this.AddTable(doc);
                // An empty one-cell row gives spacing before the section heading; the same pattern
                // separates the later sections.
                FlowDocumentReport.AddTableRow(table1, new string[] { "" });
                // Headings, warnings and notes are the rows that pass the extra trailing
                // arguments; plain data rows call AddTableRow without them.
                FlowDocumentReport.AddTableRow(table1, new string[] { "Factors for contact stresses" }, 13, true); //Pinion, Wheel        

                // Cylindrical gears get five contact factor rows here; the other branch gets
                // three, or four under ISO 10300. Z_BD is the only factor in this block with
                // separate pinion and wheel values.
                if (_output.IsCylGear)
                {
                    // Z_BD_factor is a two-entry array read from _output without a load case
                    // index, so it repeats unchanged for every load case; index 0 fills the pinion
                    // column and index 1 the wheel column. Factors are formatted "F3", e.g.
                    // 1.23456 shows as "1.235".
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Zone factor for inner point of single pair contact, Z", "B,D", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.Z_BD_factor[0].ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.Z_BD_factor[1].ToString("F3"))), new Paragraph(new Run("-")) });
                    // A factor common to the gear pair sits in the middle cell with empty runs on
                    // both sides, placing it between the pinion and wheel columns; the last cell
                    // "-" marks it as dimensionless.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Zone factor for pitch point, Z", "H", System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.Z_H_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Elasticity factor, Z", "E", System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.Z_E_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Contact ratio factor, Z", "ε", System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.Z_epsilon_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Helix angle factor, Z", "β", System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.Z_beta_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                }
                else
                {
                    // Only the subscript changes with the standard: under ISO 10300 the symbol
                    // reads Z with M-B, otherwise Z with M; the value is Z_M_factor in both cases.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Mid-zone factor, Z", (_output.IsISO10300 ? "M-B" : "M"), System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.Z_M_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Elasticity factor, Z", "E", System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.Z_E_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    // Z_K_factor is printed for both standards in this branch, while the load
                    // sharing row that follows depends on IsISO10300.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Bevel gear factor, Z", "K", System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.Z_K_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    if (_output.IsISO10300)
                    {
                        // Unlike the other factors in this branch, Z_LS is taken from the load
                        // case result, so it can differ from one load case to the next.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Load sharing factor factor, Z", "LS", System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].Z_LS_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    }
                }

                // From here on the rows are common to both gear types. The life factor is read per
                // gear from the load case results, so each load case can show different Z_N
                // values.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Life factor, Z", "N", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.SetZ_N_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.SetZ_N_factor.ToString("F3"))), new Paragraph(new Run("-")) });
                // Z_L_factor and Z_R_factor are two-entry arrays on _output with no load case
                // index, so these two rows repeat unchanged for every load case, while Z_V between
                // them is read per load case.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Lubrication factor, Z", "L", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.Z_L_factor[0].ToString("F3"))), new Paragraph(new Run()),  new Paragraph(new Run(_output.Z_L_factor[1].ToString("F3"))), new Paragraph(new Run("-")) });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Speed factor, Z", "v", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Z_V_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Z_V_factor.ToString("F3"))), new Paragraph(new Run("-"))  });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Roughness factor, Z", "R", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.Z_R_factor[0].ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.Z_R_factor[1].ToString("F3"))), new Paragraph(new Run("-")) });
                // Both work hardening factors are read into locals because each is used twice:
                // once in the printed row and once in the warning test that follows.
                double dZw = _output.LoadCaseResults[iLc - 1].PinionResults.Z_W_factor, eZw = _output.LoadCaseResults[iLc - 1].WheelResults.Z_W_factor;                
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Work hardening factor, Z", "W", System.Windows.FontVariants.Subscript), new Paragraph(new Run(dZw.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(eZw.ToString("F3"))), new Paragraph(new Run("-")) });
                // The warning appears when either gear is below 1.0, e.g. 0.98 for the pinion with
                // 1.02 for the wheel; a value of exactly 1.0 does not trigger it. The row above
                // still shows the raw values.
                if (dZw < 1.0 || eZw < 1.0)
                {
                    // This call interleaves plain text and a subscripted W twice and then trailing
                    // text, so the whole warning is one sentence on one row; it takes the same
                    // trailing arguments as the other warnings.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("WARNING! Z", "W", System.Windows.FontVariants.Subscript, "< 1 indicates a potential wear problem! Z", "W", System.Windows.FontVariants.Subscript, "> = 1.0 used in calculation)") }, 13, true, false);
                }
                // Z_X is per gear and per load case, like Z_N and Z_V above.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Size factor, Z", "X", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Z_X_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Z_X_factor.ToString("F3"))), new Paragraph(new Run("-")) });

                //calculated with PDepthTo550HV
                if (_data.CalculationStandard == Model.CalculationStandard.Obbebex && _output.LoadCaseResults[iLc-1].IsOutTheLimitDepthTo550Hv)
                {
                    // This block runs only for the Obbebex standard when the load case flags the
                    // depth to 550 HV as out of limit. Each gear is then tested against one third
                    // of its top land thickness: with S_an[0] = 2.4 mm the limit is 0.8 mm, so a
                    // PDepthTo550HVmax of 0.9 mm prints the pinion note.
                    if (_data.PDepthTo550HVmax > _output.S_an[0] / 3.0)
                    {
                        // The note shows the limit S_an[0] / 3.0 formatted by
                        // Utilities.Double2String, and the embedded "\n" splits the message over
                        // two lines within the cell.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] { new Paragraph(new Run($"NB! For the pinion, the max. depth to 550 HV should not exceed 1/3 of the top land thickness, San, (San/3 = {Utilities.Double2String(_output.S_an[0] / 3.0)} mm)\n unless adequate tip relief is applied!")) }, 13, true, false);
                    }
                    // The wheel test uses S_an[1] and WDepthTo550HVmax and is not an else branch,
                    // so both notes can appear for the same load case.
                    if (_data.WDepthTo550HVmax > _output.S_an[1] / 3.0)
                    {
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] { new Paragraph(new Run($"NB! For the wheel, the max. depth to 550 HV should not exceed 1/3 of the top land thickness, San, (San/3 = {Utilities.Double2String(_output.S_an[1] / 3.0)} mm)\n unless adequate tip relief is applied!")) }, 13, true, false);
                    }
                }

                // Blank spacer row, then the second section heading, built from a plain Paragraph
                // because it needs no subscript.
                FlowDocumentReport.AddTableRow(table1, new string[] { "" });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { new Paragraph(new Run("Factors for tooth root stresses")) }, 13, true, false); //Pinion, Wheel

                // The tooth root factors also split on IsCylGear: the cylindrical branch prints
                // Y_F, Y_DT, Y_S and Y with β, while the other branch uses the Fa and Sa
                // subscripts and adds or drops rows by IsISO10300.
                if (_output.IsCylGear)
                {
                    // The smallest generating profile shift row is printed only for ISO 6336 at
                    // rule version Edition2019 or later. Older rule versions and other standards skip
                    // it.
                    if (_output.IsISO6336 && _data.ISO6336RuleVersion >= ISO6336RuleVersion.Edition2019)
                    {
                        // X_Emin is read per gear and per load case.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Calculated with smallest generating profile shift, x", "Emin", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.X_Emin.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.X_Emin.ToString("F3"))), new Paragraph(new Run("-")) });
                    }
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Tooth form factor, Y", "F", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_F_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_F_factor.ToString("F3"))), new Paragraph(new Run("-")) });
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Form correction factor, Y", "DT", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_DT_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_DT_factor.ToString("F3"))), new Paragraph(new Run("-")) });
                    // Y_S_factor is read from _output without a load case index, unlike Y_F and
                    // Y_DT just above, so it is the same for every load case.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Stress correction factor, Y", "S", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.Y_S_factor[0].ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.Y_S_factor[1].ToString("F3"))), new Paragraph(new Run("-")) });
                    // The helix angle factor is one value per load case for the pair, so it sits
                    // in the middle column.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Helix angle factor, Y", "β", System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].Y_Beta_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                }
                else
                {
                    // These are the same Y_F_factor fields as in the cylindrical branch, only
                    // labelled with subscript Fa.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Tooth form factor, Y", "Fa", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_F_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_F_factor.ToString("F3"))), new Paragraph(new Run("-")) });
                    // For this gear type the form correction row appears only outside ISO 10300;
                    // under ISO 10300 the spiral angle and load sharing rows appear instead.
                    if (!_output.IsISO10300)
                    {
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Form correction factor, Y", "DT", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_DT_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_DT_factor.ToString("F3"))), new Paragraph(new Run("-")) });
                    }
                    // The values come from the same Y_S_factor array as the cylindrical row; only
                    // the subscript Sa differs.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Stress correction factor, Y", "Sa", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.Y_S_factor[0].ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.Y_S_factor[1].ToString("F3"))), new Paragraph(new Run("-")) });
                    if (_output.IsISO10300)
                    {
                        // Y_BS_factor is a per load case array with the pinion at index 0 and the
                        // wheel at index 1.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Bevel spiral angle factor, Y", "BS", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].Y_BS_factor[0].ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].Y_BS_factor[1].ToString("F3"))), new Paragraph(new Run("-")) });
                    }
                    // Y_epsilon_factor is one value for the pair from _output and appears in every
                    // non-cylindrical report, between the two ISO 10300 only rows.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Contact ratio factor, Y", "ε", System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.Y_epsilon_factor.ToString("F3"))), new Paragraph(new Run()),  new Paragraph(new Run("-")) });
                    if (_output.IsISO10300)
                    {
                        // Y_LS comes from the load case result and fills the middle column, as
                        // Z_LS does in the contact block.
                        FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Load sharing factor, Y", "LS", System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].Y_LS_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run("-")) });
                    }
                }
                // This test covers both gear types: the mean stress influence row is printed
                // whenever the standard is not ISO 10300.
                if (!_output.IsISO10300)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Mean stress influence factor, Y", "M", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.YmFactor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.YmFactor.ToString("F3"))), new Paragraph(new Run("-")) });
                }

                // This row and the next three are printed for every gear type and standard, each
                // read per gear and per load case.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Life factor for tooth root stresses, Y", "N", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_N_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_N_factor.ToString("F3"))), new Paragraph(new Run("-")) });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Relative notch sensitivity factor, Y", "δ,relT", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_drelT.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_drelT.ToString("F3"))), new Paragraph(new Run("-")) });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Relative surface condition factor, Y", "R,relT", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_RrelT.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_RrelT.ToString("F3"))), new Paragraph(new Run("-")) });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Size factor, Y", "X", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_X_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_X_factor.ToString("F3"))), new Paragraph(new Run("-")) });
                // Obbebex only. The endurance case depth factor comes from the load case, while
                // the static one reads the Y_C_factor array on _output, which has no load case
                // index.
                if (_data.CalculationStandard == CalculationStandard.Obbebex)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Case depth factor for endurance limit, Y", "C", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Y_C_factor.ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Y_C_factor.ToString("F3"))), new Paragraph(new Run("-")) });
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Case depth factor for static strength, Y", "Cst", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.Y_C_factor[0].ToString("F3"))), new Paragraph(new Run()), new Paragraph(new Run(_output.Y_C_factor[1].ToString("F3"))), new Paragraph(new Run("-")) });
                }

                // show_note records that one of the three Y_DT messages was written, so the shared
                // explanation lines are added once, after whichever message applies.
                bool show_note = false;
                // A gear whose iYDtCriteria equals 2.0 gets the message that its Y_DT is set to 1.
                // The test for both gears must come first: if the pinion test ran first with both
                // at 2.0, only the pinion message would print and the wheel would be left out. Any
                // other value, such as 1.0, prints nothing.
                if (_output.LoadCaseResults[iLc - 1].PinionResults.iYDtCriteria == 2.0 && _output.LoadCaseResults[iLc - 1].WheelResults.iYDtCriteria == 2.0)
                {
                    show_note = true;
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Note: The Y", "DT", System.Windows.FontVariants.Subscript, " is set =1 for pinion and wheel") }, 13, true, false);
                } 
                else if (_output.LoadCaseResults[iLc - 1].PinionResults.iYDtCriteria == 2.0)
                {
                    show_note = true;
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Note: The Y", "DT", System.Windows.FontVariants.Subscript, " is set =1 for the pinion") }, 13, true, false);
                }
                else if (_output.LoadCaseResults[iLc - 1].WheelResults.iYDtCriteria == 2.0)
                {
                    show_note = true;
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Note: The Y", "DT", System.Windows.FontVariants.Subscript, " is set =1 for the wheel") }, 13, true, false);
                }
                if (show_note)
                {
                    // The explanation runs over four rows that together form one sentence, so
                    // their order matters. They are added without the trailing arguments, so they
                    // print as ordinary rows under the note.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("as C", "aeq", System.Windows.FontVariants.Subscript, " is outside") });
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("the range 0.8 to 1.2 times the effective tip relief C", "eff", System.Windows.FontVariants.Subscript ) });
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("However, if trapezoidal load distribution can be documented otherwise", "", System.Windows.FontVariants.Normal) });
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("the root stress can be corrected manually by Y", "DT", System.Windows.FontVariants.Subscript, "(ref. CG-0036 3.3.2)") });
                }

                // Rim thickness rows depend on input flags in _data rather than on the results.
                // Each row shows only its own gear's value, puts "-" in the other gear's column
                // and leaves the middle cell with an empty run.
                if (_data.withPinionRimThicknessFacotr)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Rim thickness factor for pinion, Y", "B", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.Y_B_factor[0].ToString("F3"))), new Paragraph(new Run("")), new Paragraph(new Run("-")), new Paragraph(new Run("-")) });
                }
                if (_data.withWheelRimThicknessFacotr)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Rim thickness factor for wheel, Y", "B", System.Windows.FontVariants.Subscript), new Paragraph(new Run("-")), new Paragraph(new Run("")), new Paragraph(new Run(_output.Y_B_factor[1].ToString("F3"))), new Paragraph(new Run("-")) });
                }

                // Third section: contact stresses. Stresses are formatted "F1" and safety factors
                // "F2", and the unit cell is built as "N/mm" with a superscript 2.
                FlowDocumentReport.AddTableRow(table1, new string[] { "" });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Contact stresses", "", System.Windows.FontVariants.Normal) }, 13, true, false);//Pinion, Wheel
                // Under ISO 10300 the subscripts gain a -B1 suffix; the values come from the same
                // fields in both cases.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Calculated contact stress, σ" , (_output.IsISO10300 ? "H-B1" : "H"), System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.SigmaH.ToString("F1"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.SigmaH.ToString("F1"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript) });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Permissible contact stress, σ", (_output.IsISO10300 ? "HP-B1" : "HP"), System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Sigma_HP.ToString("F1"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Sigma_HP.ToString("F1"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript) });
                // This call adds a second subscript after an empty text piece, so the symbol is σ
                // with HP followed by str; the reference row below uses ref in the same way.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Permissible contact stress (static), σ", "HP", System.Windows.FontVariants.Subscript, "", "str", System.Windows.FontVariants.Subscript, ""), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.StaticPermissibleContactStress.ToString("F1"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.StaticPermissibleContactStress.ToString("F1"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript) });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Permissible contact stress (reference), σ", "HP", System.Windows.FontVariants.Subscript, "", "ref", System.Windows.FontVariants.Subscript, ""), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.RefPermissibleContactStress.ToString("F1"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.RefPermissibleContactStress.ToString("F1"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript) });
                // The required safety factor is the user input _data.Hinp, printed once in the
                // middle column because it applies to both gears; the same value is the threshold
                // for the warning below.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Required safety factor, S", (_output.IsISO10300 ? "H,min" : "H"), System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_data.Hinp.ToString("F2"))), new Paragraph(new Run()), FlowDocumentReport.AddTypographySymbol("-", "", System.Windows.FontVariants.Normal) });
                // SafetyFactorH is per gear and per load case; these are the values tested against
                // Hinp further down.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Calculated safety factor, S", (_output.IsISO10300 ? "H-B1" : "H calc"), System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.SafetyFactorH.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.SafetyFactorH.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("-", "", System.Windows.FontVariants.Normal) });
                // Damage ratios are indexed by the iLc parameter, so these rows follow the same
                // load case as the rest of this section. A gear whose ratio is not
                // positive shows Utilities.CriteriaNA. When neither ratio is positive, the row is
                // left out entirely.
                if (_output.DratioH[iLc - 1, 0] > 0 && _output.DratioH[iLc - 1, 1] > 0)
                {
                    // "E2" prints exponential notation with two decimals, e.g. 0.000123 becomes
                    // "1.23E-004", because .NET pads the exponent to at least three digits.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Damage ratio for contact stress, DH", "H calc", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.DratioH[iLc - 1, 0].ToString("E2"))), new Paragraph(new Run()), new Paragraph(new Run(_output.DratioH[iLc - 1, 1].ToString("E2"))), FlowDocumentReport.AddTypographySymbol("-", "", System.Windows.FontVariants.Normal) }); 
                }
                else if (_output.DratioH[iLc - 1, 0] > 0)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Damage ratio for contact stress, DH", "H calc", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.DratioH[iLc - 1, 0].ToString("E2"))), new Paragraph(new Run()), new Paragraph(new Run(Utilities.CriteriaNA)), FlowDocumentReport.AddTypographySymbol("-", "", System.Windows.FontVariants.Normal) });
                }
                else if (_output.DratioH[iLc - 1, 1] > 0)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Damage ratio for contact stress, DH", "H calc", System.Windows.FontVariants.Subscript), new Paragraph(new Run(Utilities.CriteriaNA)), new Paragraph(new Run()), new Paragraph(new Run(_output.DratioH[iLc - 1, 1].ToString("E2"))), FlowDocumentReport.AddTypographySymbol("-", "", System.Windows.FontVariants.Normal) });
                }
                // The comparison is strict: a stress exactly equal to its permissible value gives
                // no warning, and one gear over its limit is enough to trigger it.
                if (_output.LoadCaseResults[iLc - 1].PinionResults.SigmaH > _output.LoadCaseResults[iLc - 1].PinionResults.Sigma_HP || _output.LoadCaseResults[iLc - 1].WheelResults.SigmaH > _output.LoadCaseResults[iLc - 1].WheelResults.Sigma_HP)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("WARNING! Contact stress exceeds the permissible value!", "", System.Windows.FontVariants.Normal) }, 13, true, false);
                }
                // Adding 0.005 keeps the warning in step with the two-decimal display. With Hinp
                // 1.20, a factor of 1.196 shows as "1.20", and 1.201 is not below 1.20, so there
                // is no warning. A factor of 1.194 shows as "1.19", and 1.199 < 1.20, so the
                // warning prints.
                if (_output.LoadCaseResults[iLc - 1].PinionResults.SafetyFactorH + 0.005 < _data.Hinp || _output.LoadCaseResults[iLc - 1].WheelResults.SafetyFactorH + 0.005 < _data.Hinp)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("WARNING! Required safety factor for contact stress not attained!", "", System.Windows.FontVariants.Normal) }, 13, true, false);
                }

                // Last section: tooth root stresses, with the same layout and the same kinds of
                // warnings as the contact section, using Finp where that section used Hinp.
                FlowDocumentReport.AddTableRow(table1, new string[] { "" });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Tooth root stresses", "", System.Windows.FontVariants.Normal) }, 13, true, false);//Pinion, Wheel
                // Calculated and permissible root stresses are per gear and per load case,
                // formatted "F1".
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Calculated local tooth root stress, σ", (_output.IsISO10300 ? "F-B1" : "F"), System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.SigmaF.ToString("F1"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.SigmaF.ToString("F1"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript) });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Permissible local tooth root stress, σ", (_output.IsISO10300 ? "FP-B1" : "FP"), System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Sigma_FP.ToString("F1"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Sigma_FP.ToString("F1"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript) });
                // Sigma_FP3e6 is divided by the required root safety factor before printing, e.g.
                // 600.0 with Finp 1.50 prints 400.0. The other stress rows print their stored
                // values unchanged. The label puts 6 in superscript after "3*10" and then repeats
                // 3*10^6 as a subscript of σ.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Permissible local tooth root stress, 3*10", "6", System.Windows.FontVariants.Superscript, "cycles, σ", "3*10^6", System.Windows.FontVariants.Subscript, ""), new Paragraph(new Run((_output.LoadCaseResults[iLc - 1].PinionResults.Sigma_FP3e6 / _data.Finp).ToString("F1"))), new Paragraph(new Run()), new Paragraph(new Run((_output.LoadCaseResults[iLc - 1].WheelResults.Sigma_FP3e6 / _data.Finp).ToString("F1"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript) });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Permissible local static tooth root stress, σ", "FPst", System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.Sigma_FPst.ToString("F1"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.Sigma_FPst.ToString("F1"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript) });
                // Finp appears in the middle column. It is also the divisor two rows up and the
                // threshold for the final warning.
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Required safety factor, S", (_output.IsISO10300 ? "F,min" : "F"), System.Windows.FontVariants.Subscript), new Paragraph(new Run()), new Paragraph(new Run(_data.Finp.ToString("F2"))), new Paragraph(new Run()), FlowDocumentReport.AddTypographySymbol("-", "", System.Windows.FontVariants.Normal) });
                FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Calculated safety factor, S", (_output.IsISO10300 ? "F-B1" : "F"), System.Windows.FontVariants.Subscript), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].PinionResults.SafetyFactorF.ToString("F2"))), new Paragraph(new Run()), new Paragraph(new Run(_output.LoadCaseResults[iLc - 1].WheelResults.SafetyFactorF.ToString("F2"))), FlowDocumentReport.AddTypographySymbol("-", "", System.Windows.FontVariants.Normal) });
                // This follows the same rule as the contact damage ratio: it is indexed by iLc,
                // a non-positive ratio shows CriteriaNA, and the row is omitted when neither ratio
                // is positive. Unlike the contact row, it has no subscript.
                if (_output.DratioF[iLc - 1, 0] > 0 && _output.DratioF[iLc - 1, 1] > 0)
                {
                    // Printed with "E2", like the contact damage ratio.
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Damage ratio for root stress, DF", "", System.Windows.FontVariants.Normal), new Paragraph(new Run(_output.DratioF[iLc - 1, 0].ToString("E2"))), new Paragraph(new Run()), new Paragraph(new Run(_output.DratioF[iLc - 1, 1].ToString("E2"))), FlowDocumentReport.AddTypographySymbol("-", "", System.Windows.FontVariants.Normal) });
                }
                else if (_output.DratioF[iLc - 1, 0] > 0)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Damage ratio for root stress, DF", "", System.Windows.FontVariants.Normal), new Paragraph(new Run(_output.DratioF[iLc - 1, 0].ToString("E2"))), new Paragraph(new Run()), new Paragraph(new Run(Utilities.CriteriaNA)), FlowDocumentReport.AddTypographySymbol("-", "", System.Windows.FontVariants.Normal) });
                }
                else if (_output.DratioF[iLc - 1, 1] > 0)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("Damage ratio for root stress, DF", "", System.Windows.FontVariants.Normal), new Paragraph(new Run(Utilities.CriteriaNA)), new Paragraph(new Run()), new Paragraph(new Run(_output.DratioF[iLc - 1, 1].ToString("E2"))), FlowDocumentReport.AddTypographySymbol("-", "", System.Windows.FontVariants.Normal) });
                }
                // Same strict rule as for contact stress: equality gives no warning, and either
                // gear over its limit triggers it.
                if (_output.LoadCaseResults[iLc - 1].PinionResults.SigmaF > _output.LoadCaseResults[iLc - 1].PinionResults.Sigma_FP || _output.LoadCaseResults[iLc - 1].WheelResults.SigmaF > _output.LoadCaseResults[iLc - 1].WheelResults.Sigma_FP)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("WARNING! Tooth root stress exceeds the permissible value!", "", System.Windows.FontVariants.Normal) }, 13, true, false);
                }
                // Same 0.005 allowance as the contact check, here against Finp, so the warning
                // agrees with the two-decimal safety factors shown above it.
                if (_output.LoadCaseResults[iLc - 1].PinionResults.SafetyFactorF + 0.005 < _data.Finp || _output.LoadCaseResults[iLc - 1].WheelResults.SafetyFactorF + 0.005 < _data.Finp)
                {
                    FlowDocumentReport.AddTableRow(table1, new Paragraph[] { FlowDocumentReport.AddTypographySymbol("WARNING! Required safety factor for tooth root stress not attained!", "", System.Windows.FontVariants.Normal) }, 13, true, false);
                }
            }
    }
}
