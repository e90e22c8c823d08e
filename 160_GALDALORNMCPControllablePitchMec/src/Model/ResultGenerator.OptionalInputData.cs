/*
 * Builds the "Optional Input Data" part of a report as a WPF FlowDocument, reading every value
 * from model and writing it through the FlowDocumentReport helpers as headings, blank spacer lines
 * and four-column tables (label, symbol, value, unit). Control runs straight down one method,
 * block by block, and the order of the calls is the order of the printed report. The only state
 * shared between steps is the document taken from output and the model that is read. Flags, cycle
 * counts, bolt counts and the ice class setting on the model decide which rows, headings and whole
 * sub-blocks appear. Each table is handed to CreateOptionalInputTable with the document before any
 * row is added to it.
 */
using System.Windows;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Win;
using System.Windows.Documents;
using System.Windows.Media.TextFormatting;
using System.Windows.Controls;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    #region General

    public partial class ResultGenerator
    {
        /// <summary>
        /// Writes the whole "Optional Input Data" section into output.OptionalInputDataDoc. Blocks
        /// are appended in a fixed order: General, Propeller Blade, Blade Bolts, Hub/Blade Carrier,
        /// Crank Pin, Guide Block, then Push Pull Rod when relevant. The printed order follows the
        /// call order, so moving a block moves it in the report. Each row is label, symbol, value,
        /// unit, and the unit column shows "-" where no unit is printed.
        /// </summary>
        private void GenerateOptionalInputData()
        {
            // Every heading, spacer and table in this method goes into this one FlowDocument,
            // fetched once from output. Nothing else is written to, so the layout of the section
            // depends only on the order of the calls below.
            FlowDocument doc = output.OptionalInputDataDoc;
            // Only this section title passes true as the last WriteText argument. Every block
            // heading and spacer passes false, so that flag is what sets the title apart from the
            // sub-headings.
            FlowDocumentReport.WriteText(doc, "Optional Input Data", true, true);
            // WriteText with string.Empty is the spacer used throughout: one after each heading
            // and one after each finished block, giving the report its even vertical rhythm.
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            // The General block holds the cycle counts and the safety factors. Three of its rows
            // depend on NhcDyn and Npitch, and the rest are printed in every report.
            FlowDocumentReport.WriteText(doc, "General", true, false);
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            // Every block creates a fresh Table and never reuses one. Each AddTableRow call names
            // its table explicitly, so a copied block must have all of its table references
            // changed, or its rows land in the earlier block's table.
            Table optionalInputTable = new Table();

            // The table is passed to the document before any row exists, and rows are filled in
            // afterwards. Headings written before this call therefore come out above the table,
            // which is why every block writes its title first and creates its table second.
            CreateOptionalInputTable(doc, optionalInputTable);

            // Dynamic blade load cycles are listed only when NhcDyn is positive. The matching
            // safety factor row further down uses the same condition, so both rows appear together
            // or not at all.
            if (model.NhcDyn > 0)
            {
                // "E2" gives scientific notation with two decimals. For example, 10,000,000 cycles
                // prints as 1.00E+007, since .NET pads the exponent to at least three digits.
                FlowDocumentReport.AddTableRow(optionalInputTable,
                    new Paragraph(new Run("No. of load cycles from dyn. blade loads")),
                    FlowDocumentReport.AddTypographySymbol("N", "HCdyn", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.NhcDyn.ToString("E2"))),
                    new Paragraph(new Run("-")));
            }

            // The pitch adjustment cycle count uses the same rule as NhcDyn: it is shown only when
            // positive, and its fatigue safety factor row depends on the same check.
            if (model.Npitch > 0)
            {
                // Worked example: an Npitch of 250000 prints as 2.50E+005. A value of zero or
                // below hides this row, and the matching Sf_Pitch row further down is hidden along
                // with it.
                FlowDocumentReport.AddTableRow(optionalInputTable,
                    new Paragraph(new Run("No. of load cycles from pitch adjustments")),
                    FlowDocumentReport.AddTypographySymbol("N", "pitch", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.Npitch.ToString("E2"))),
                    new Paragraph(new Run("-")));
            }

            // Start/stop cycles have no condition, so this row is always printed, even when Nss is
            // zero (0.00E+000).
            FlowDocumentReport.AddTableRow(optionalInputTable,
                    new Paragraph(new Run("No. of load cycles from 'Start/Stop'")),
                    FlowDocumentReport.AddTypographySymbol("N", "SS", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.Nss.ToString("E2"))),
                    new Paragraph(new Run("-")));

            // The yield safety factors are always listed. "F3" fixes three decimals, so 1.5 prints
            // as 1.500.
            FlowDocumentReport.AddTableRow(optionalInputTable,
                    new Paragraph(new Run("Safety factor vs. yield when two blades are prevented from pitching")),
                    new Paragraph(new Run("Sf_Max")),
                    new Paragraph(new Run(model.SfMax.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // All numbers in this method are formatted with ToString and no explicit culture, so
            // the thread's current culture picks the decimal separator. Under a culture that uses
            // commas, an SfHyd of 1.5 prints as 1,500 rather than 1.500.
            FlowDocumentReport.AddTableRow(optionalInputTable,
                    new Paragraph(new Run("Safety factor vs. yield at max. hydrodynamic load on blade")),
                    new Paragraph(new Run("Sf_Hyd")),
                    new Paragraph(new Run(model.SfHyd.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // The safety factor symbols such as Sf_servo are placed as plain text in a Paragraph
            // rather than built through AddTypographySymbol. The underscore is therefore printed
            // as a literal character and not as a subscript.
            FlowDocumentReport.AddTableRow(optionalInputTable,
                    new Paragraph(new Run("Safety factor vs. yield at max. servo pressure")),
                    new Paragraph(new Run("Sf_servo")),
                    new Paragraph(new Run(model.SfServo.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // Sf_ss has no condition. It is printed even when Nss is zero, unlike the pitching and
            // dynamic fatigue factors below, which follow their cycle counts.
            FlowDocumentReport.AddTableRow(optionalInputTable,
                    new Paragraph(new Run("Safety factor vs. fatigue at 'start/stop' cycle")),
                    new Paragraph(new Run("Sf_ss")),
                    new Paragraph(new Run(model.SfSs.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // This condition must stay in step with the Npitch check above. The pitching fatigue
            // factor only appears when pitch cycles were listed.
            if (model.Npitch > 0)
            {
                // Example: with Npitch = 0 and SfPitch = 1.8, neither the cycle row nor a 1.800
                // factor row appears. The stored factor is simply left out of the report.
                FlowDocumentReport.AddTableRow(optionalInputTable,
                    new Paragraph(new Run("Safety factor vs. fatigue at 'pitching' cycle")),
                    new Paragraph(new Run("Sf_Pitch")),
                    new Paragraph(new Run(model.SfPitch.ToString("F3"))),
                    new Paragraph(new Run("-")));
            }
            // This condition must stay in step with the NhcDyn check above. The dynamic load
            // fatigue factor only appears next to its cycle count.
            if (model.NhcDyn > 0)
            {
                // Sf_HCdyn is paired with the N_HCdyn row written first in this table. The
                // always-printed rows in between keep the two apart in the printed order, although
                // they share one condition.
                FlowDocumentReport.AddTableRow(optionalInputTable,
                    new Paragraph(new Run("Safety factor vs. fatigue due to dynamic Bloade loads (during pitching)")),
                    new Paragraph(new Run("Sf_HCdyn")),
                    new Paragraph(new Run(model.SfHCdyn.ToString("F3"))),
                    new Paragraph(new Run("-")));
            }

            // A blank line separates the General table from the next heading. The same pattern
            // recurs before every block.
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            // The Propeller Blade block has no conditional rows. Its four ratios are always
            // printed, in the order centre of gravity, attack point movement, axial thrust ratio
            // and tangential thrust ratio.
            FlowDocumentReport.WriteText(doc, "Propeller Blade", true, false);
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            Table pbOptionalInputTable = new Table();

            CreateOptionalInputTable(doc, pbOptionalInputTable);

            // The blade values are relative, dimensionless ratios, so they are printed with "-" as
            // their unit.
            FlowDocumentReport.AddTableRow(pbOptionalInputTable,
                    new Paragraph(new Run("Relative radius for radial centre of gravity")),
                    FlowDocumentReport.AddTypographySymbol("R", "grv", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.Rgrav.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // The symbol's base text is a triangle character followed by R, and only att is passed
            // as the subscript part. The value uses F3 like the other ratios, so 0.05 prints as
            // 0.050.
            FlowDocumentReport.AddTableRow(pbOptionalInputTable,
                    new Paragraph(new Run("Relative movement, blade force point of attack (Relative C60)")),
                    FlowDocumentReport.AddTypographySymbol("△R", "att", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.DeltaRatt.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // CTHmax is printed as a bare ratio with three decimals and '-' in the unit column. A
            // value of 1.25 appears as 1.250.
            FlowDocumentReport.AddTableRow(pbOptionalInputTable,
                    new Paragraph(new Run("Maximum blade thrust/MCR mean value")),
                    FlowDocumentReport.AddTypographySymbol("C", "THmax", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.CTHmax.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // The tangential counterpart of CTHmax uses the same format and unit cell, so the two
            // thrust ratios appear as a matching pair at the end of the blade table.
            FlowDocumentReport.AddTableRow(pbOptionalInputTable,
                    new Paragraph(new Run("Maximum tangential blade thrust/MCR mean value")),
                    FlowDocumentReport.AddTypographySymbol("C", "Ftmax", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.CFtmax.ToString("F3"))),
                    new Paragraph(new Run("-")));
            // This spacer closes the blade table before the bolt heading. It is written
            // unconditionally, since the blade block itself has no optional rows.
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            // Blade Bolts is the most variable block. Its tilt factor rows depend on IceClass, and
            // the number of angle rows on each side depends on NbbFwd and NbbAft.
            FlowDocumentReport.WriteText(doc, "Blade Bolts", true, false);
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            Table bbOptionalInputTable = new Table();

            CreateOptionalInputTable(doc, bbOptionalInputTable);

            // BetaMean is cast to Quantity and converted to degrees before formatting. The printed
            // number is therefore in degrees whatever unit the model stores it in.
            FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Tilting line angle for dynamic hydr. load")),
                    FlowDocumentReport.AddTypographySymbol("β", "Mean", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.BetaMean.ConvertTo(Angle.Degree).ToString("F3"))),
                    new Paragraph(new Run("deg")));

            // BetaMax follows the same path as BetaMean: the number comes from
            // ConvertTo(Angle.Degree) and the unit cell is the literal text deg. Changing one
            // without the other makes the value and its printed unit disagree.
            FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Tilting line angle for maximum hydr. load")),
                    FlowDocumentReport.AddTypographySymbol("β", "Max", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.BetaMax.ConvertTo(Angle.Degree).ToString("F3"))),
                    new Paragraph(new Run("deg")));

            // The plain factors Kbb, KsupMean and KsupMax are printed without unit conversion.
            FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt load factor")),
                    FlowDocumentReport.AddTypographySymbol("K", "bb", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.Kbb.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // Several rows share the label "Bolt support factor". Only the subscript on the symbol
            // (sup_mean, sup_max, sup_tilt_…) tells them apart in the report.
            FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt support factor")),
                    FlowDocumentReport.AddTypographySymbol("K", "sup_mean", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.KsupMean.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // KsupMean and KsupMax are written before the ice class check, so every report carries
            // at least these two support factor rows, whatever the ice class is.
            FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt support factor")),
                    FlowDocumentReport.AddTypographySymbol("K", "sup_max", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.KsupMax.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // The three tilt support factors are listed for every ice class except Ordinary and
            // IceC. Any new enum value will show these rows unless it is added to this exclusion.
            if (model.IceClass != IceClassEnum.NoIceClass && model.IceClass != IceClassEnum.IceC)
            {
                // This check reads IceClass directly, while the knuckle point rows in the fatigue
                // tables test IceClassSelected. The two conditions are separate, so one set of
                // ice-related rows can appear without the other.
                FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt support factor")),
                    FlowDocumentReport.AddTypographySymbol("K", "sup_tilt_Ff", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.KsupTiltFf.ToString("F3"))),
                    new Paragraph(new Run("-")));

                // The three tilt factors are always written together, in the fixed order Ff, Fb,
                // Fex. None of them has a condition of its own inside this branch.
                FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt support factor")),
                    FlowDocumentReport.AddTypographySymbol("K", "sup_tilt_Fb", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.KsupTiltFb.ToString("F3"))),
                    new Paragraph(new Run("-")));

                // Example: with IceClass equal to IceC, none of the three tilt rows is written,
                // and the table goes straight from K_sup_max to the Bolt location sub-heading.
                FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt support factor")),
                    FlowDocumentReport.AddTypographySymbol("K", "sup_tilt_Fex", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.KsupTiltFex.ToString("F3"))),
                    new Paragraph(new Run("-")));
            }

            // This row is a sub-heading inside the bolt table. Its symbol, value and unit cells
            // are deliberately empty strings.
            FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt location")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(string.Empty)));

            // Bolt angles are printed straight from PsiF1… with "deg" appended, and no Quantity
            // conversion is applied. The stored value must already be in degrees.
            FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt No.1 Fwd")),
                    FlowDocumentReport.AddTypographySymbol("φ", "F1", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.PsiF1.ToString("F3"))),
                    new Paragraph(new Run("deg")));

            // Bolts 1 and 2 on the forward side are written with no check. Even when NbbFwd is 0
            // or 1, two forward angle rows appear, showing whatever PsiF1 and PsiF2 hold.
            FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt No.2 Fwd")),
                    FlowDocumentReport.AddTypographySymbol("φ", "F2", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.PsiF2.ToString("F3"))),
                    new Paragraph(new Run("deg")));

            // The thresholds are ordered strictly: >2, >3, >4. Each adds exactly one more bolt row
            // for that side.
            if (model.NbbFwd > 2)
            {
                // Example: NbbFwd = 4 passes the >2 and >3 checks but fails >4, so the forward
                // rows printed are bolts 1 to 4.
                FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt No.3 Fwd")),
                    FlowDocumentReport.AddTypographySymbol("φ", "F3", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.PsiF3.ToString("F3"))),
                    new Paragraph(new Run("deg")));
            }

            // The thresholds are separate if statements rather than nested ones. The rows come out
            // in bolt order only because the checks are written in ascending order here.
            if (model.NbbFwd > 3)
            {
                FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt No.4 Fwd")),
                    FlowDocumentReport.AddTypographySymbol("φ", "F4", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.PsiF4.ToString("F3"))),
                    new Paragraph(new Run("deg")));
            }

            // There is no check beyond >4, so an NbbFwd of 6 or more still prints exactly five
            // forward rows. PsiF5 is the last forward angle this method reads.
            if (model.NbbFwd > 4)
            {
                FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt No.5 Fwd")),
                    FlowDocumentReport.AddTypographySymbol("φ", "F5", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.PsiF5.ToString("F3"))),
                    new Paragraph(new Run("deg")));
            }

            // The aft side repeats the forward pattern, using NbbAft and the PsiA values.
            FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt No.1 Aft")),
                    FlowDocumentReport.AddTypographySymbol("φ", "A1", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.PsiA1.ToString("F3"))),
                    new Paragraph(new Run("deg")));

            // As on the forward side, aft bolts 1 and 2 are printed for any NbbAft, including 0
            // and 1.
            FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt No.2 Aft")),
                    FlowDocumentReport.AddTypographySymbol("φ", "A2", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.PsiA2.ToString("F3"))),
                    new Paragraph(new Run("deg")));

            // Forward and aft counts are independent. NbbFwd = 5 with NbbAft = 3 gives five
            // forward rows followed by three aft rows.
            if (model.NbbAft > 2)
            {
                FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt No.3 Aft")),
                    FlowDocumentReport.AddTypographySymbol("φ", "A3", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.PsiA3.ToString("F3"))),
                    new Paragraph(new Run("deg")));
            }

            // PsiA4 is printed only when NbbAft is 4 or more. The forward and aft thresholds use
            // the same numbers, so both sides follow identical rules.
            if (model.NbbAft > 3)
            {
                FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt No.4 Aft")),
                    FlowDocumentReport.AddTypographySymbol("φ", "A4", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.PsiA4.ToString("F3"))),
                    new Paragraph(new Run("deg")));
            }

            // NbbAft values above 5 also stop here, with PsiA5 as the last aft row printed.
            if (model.NbbAft > 4)
            {
                FlowDocumentReport.AddTableRow(bbOptionalInputTable,
                    new Paragraph(new Run("Bolt No.5 Aft")),
                    FlowDocumentReport.AddTypographySymbol("φ", "A5", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.PsiA5.ToString("F3"))),
                    new Paragraph(new Run("deg")));
            }
            // This spacer follows the last aft row, however many aft rows NbbAft produced.
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            // The hub / blade carrier block writes a table of fatigue parameters, then an optional
            // Stress from FEM heading, then a second table holding the FEM stresses and pressures.
            FlowDocumentReport.WriteText(doc, "Propeller Hub / Blade Carrier", true, false);
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            Table bcOptionalInputTable = new Table();
            CreateOptionalInputTable(doc, bcOptionalInputTable);

            // FatigueModelBlc supplies the hub/blade carrier fatigue parameters. The crank pin,
            // guide block and push-pull rod tables below repeat the same row sequence with their
            // own fatigue models, so a change to one usually belongs in all four.
            FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Pressure concentration factor")),
                    new Paragraph(new Run("β")),
                    new Paragraph(new Run(model.FatigueModelBlc.Beta.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // Alpha, like Beta above it, is a bare F3 number with '-' as its unit. Its Greek
            // letter goes in as plain text, with no subscript part.
            FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Stress concentration factor, bending")),
                    new Paragraph(new Run("α")),
                    new Paragraph(new Run(model.FatigueModelBlc.Alpha.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // The fatigue strength is converted to N/mm² and printed with two decimals. The unit
            // cell uses a superscript "2" to render as N/mm².
            FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Initial fatigue strength at 10^7 cycles")),
                    FlowDocumentReport.AddTypographySymbol("σ", "fat_E7", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelBlc.SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript, string.Empty));

            // Both SN curve slopes use F3, so a slope of 5 prints as 5.000. They come from the
            // same FatigueModelBlc instance as the strength above.
            FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Slope of SN curve in low cycle region")),
                    FlowDocumentReport.AddTypographySymbol("m", "LC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelBlc.mLC.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // The high cycle slope comes directly after the low cycle slope. The other three
            // component tables keep this same pairing.
            FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Slope of SN curve in high cycle region")),
                    FlowDocumentReport.AddTypographySymbol("m", "HC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelBlc.mHC.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // The main class knuckle point is always shown. The ice class knuckle point is added
            // as a second row under the same N_HC symbol, and only the label distinguishes the
            // two.
            FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Knuckle point for high cycle fatigue(Main class)")),
                    FlowDocumentReport.AddTypographySymbol("N", "HC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelBlc.NHC.ToString("E2"))),
                    new Paragraph(new Run("-")));

            // IceClassSelected alone decides whether a second N_HC row is added. When it is false,
            // the main class knuckle point is the only one in the table.
            if (model.IceClassSelected)
            {
                // Example: an NhcIce of 3000000 prints as 3.00E+006, in the same scientific format
                // as the main class knuckle point above it.
                FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Knuckle point for high cycle fatigue(Ice class)")),
                    FlowDocumentReport.AddTypographySymbol("N", "HC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelBlc.NhcIce.ToString("E2"))),
                    new Paragraph(new Run("-")));
            }

            // √a is shown in mm^0.5. The superscript helper builds the unit from "mm" and "0.5".
            FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Material notch parameter")),
                    new Paragraph(new Run("√a")),
                    new Paragraph(new Run(model.FatigueModelBlc.SquareRootA.ToString("F3"))),
                    FlowDocumentReport.AddTypographySymbol("mm", "0.5", FontVariants.Superscript, string.Empty));

            // Nq is a cycle limit but is formatted with F3 rather than E2. A value of 1000000
            // therefore prints in full as 1000000.000, because the F format adds no group
            // separators.
            FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Notch sensitivity cycle limit")),
                    FlowDocumentReport.AddTypographySymbol("N", "q", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelBlc.Nq.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // Asize is the only parameter in these tables printed with four decimals ("F4"). All
            // other factors use three.
            FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Material size dependency factor")),
                    FlowDocumentReport.AddTypographySymbol("a", "size", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelBlc.Asize.ToString("F4"))),
                    new Paragraph(new Run("-")));

            // Aload goes back to three decimals after the four-decimal Asize row. For example, 1
            // prints as 1.000.
            FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Load type dependency factor")),
                    FlowDocumentReport.AddTypographySymbol("a", "load", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelBlc.Aload.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // Kvar is the last hub fatigue row. The FEM heading and the FEM table follow directly
            // after it.
            FlowDocumentReport.AddTableRow(bcOptionalInputTable,
                    new Paragraph(new Run("Influence factor for variable loading")),
                    FlowDocumentReport.AddTypographySymbol("K", "var", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelBlc.Kvar.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // The "Stress from FEM" heading depends on the three hub FEM flags. The FEM table
            // below is created either way, so it may be left without rows.
            if (model.UseStressFromFemForDynamicBladeLoadsBblc || model.UseStressFromFemForIceClassLoadBblc || model.UseStressFromFemForStaticStrengthBblc)
            {
                // For the hub, all three FEM flags count toward this heading, static strength
                // included. The crank pin and guide block headings each test a different set of
                // their own flags.
                FlowDocumentReport.WriteText(doc, "Stress from FEM", true, false);
            }
            // The FEM data gets its own Table instance, so its rows stay separate from the fatigue
            // parameter rows written above.
            Table bcFEMInputTable = new Table();
            CreateOptionalInputTable(doc, bcFEMInputTable);

            // Each FEM load case adds a group of three rows: local amplitude, nominal amplitude
            // and nominal mean stress. Groups appear in the order dynamic, ice, static strength.
            if (model.UseStressFromFemForDynamicBladeLoadsBblc)
            {
                // FEM stresses are printed straight from the model members with F3 and a '-' unit.
                // Unlike SigmaFatE7, they get no ConvertTo call, so the printed number is exactly
                // the value the member holds.
                FlowDocumentReport.AddTableRow(bcFEMInputTable,
                        new Paragraph(new Run("Local stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "aL_bblc_HCdyn", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.LocalStressAmpDynBblcFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                // The nominal amplitude follows the local amplitude. The subscripts a_bblc_HCdyn
                // and aL_bblc_HCdyn are what tie each row to its load case.
                FlowDocumentReport.AddTableRow(bcFEMInputTable,
                        new Paragraph(new Run("Nominal stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_bblc_HCdyn", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalStressAmpDynBblcFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                // The mean stress closes the dynamic group of three. The ice and static groups
                // below are only added after it, in that order.
                FlowDocumentReport.AddTableRow(bcFEMInputTable,
                        new Paragraph(new Run("Nominal mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m_bblc_HCdyn", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalMeanStressDynBblcFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // The ice group repeats the three labels of the dynamic group. Only the _ice suffix in
            // the symbol tells the two groups apart when both are printed.
            if (model.UseStressFromFemForIceClassLoadBblc)
            {
                FlowDocumentReport.AddTableRow(bcFEMInputTable,
                        new Paragraph(new Run("Local stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "aL_bblc_ice", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.LocalStressAmpIceBblcFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(bcFEMInputTable,
                        new Paragraph(new Run("Nominal stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_bblc_ice", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalStressAmpIceBblcFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(bcFEMInputTable,
                        new Paragraph(new Run("Nominal mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m_bblc_ice", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalMeanStressIceBblcFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // The static strength group lists three pressures: maximum hydrodynamic, ice load and
            // blade failure load. Which of them appear depends only on
            // UseStressFromFemForStaticStrengthBblc.
            if (model.UseStressFromFemForStaticStrengthBblc)
            {
                // The static strength group holds pressures rather than stress amplitudes. It is
                // still printed with F3 and a '-' unit, with no unit conversion.
                FlowDocumentReport.AddTableRow(bcFEMInputTable,
                        new Paragraph(new Run("Maximum pressure at maximum hydrodynamic load")),
                        FlowDocumentReport.AddTypographySymbol("P", "bblcmax_max", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.MaxPressureMaxHydBblcFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                // The ice load pressure is always printed in the same group as the hydrodynamic
                // pressure, because all three pressures share the single static strength flag.
                FlowDocumentReport.AddTableRow(bcFEMInputTable,
                        new Paragraph(new Run("Maximum pressure due to ice load")),
                        FlowDocumentReport.AddTypographySymbol("P", "bblcmax_iceLoad", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.MaxPressureIceLoadBblcFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                // The blade failure pressure ends the hub FEM table whenever the static strength
                // flag is set.
                FlowDocumentReport.AddTableRow(bcFEMInputTable,
                        new Paragraph(new Run("Maximum pressure due to blade failure load")),
                        FlowDocumentReport.AddTypographySymbol("P", "bblcmax_Fex", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.MaxPressureBladeFailureLoadBblcFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }
            // This spacer ends the hub block after the FEM table, whether or not any rows were
            // added to that table.
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            // The crank pin block writes three tables in turn: fixed inputs, FEM stresses and
            // fatigue parameters, each preceded by its own heading where one applies.
            FlowDocumentReport.WriteText(doc, "Crank Pin", true, false);
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            Table cpOptionalInputTable = new Table();

            CreateOptionalInputTable(doc, cpOptionalInputTable);

            // The crank pin block starts with geometry and pressure inputs that are always
            // printed. PhiSs is converted to degrees just like the β angles of the bolts.
            FlowDocumentReport.AddTableRow(cpOptionalInputTable,
                    new Paragraph(new Run("Relative attack height for crank pin load")),
                    FlowDocumentReport.AddTypographySymbol("H", "crp_rel", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.HcrpRel.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // BetaCr is printed as a bare F3 number with no unit conversion, in contrast to the
            // angle row that follows it.
            FlowDocumentReport.AddTableRow(cpOptionalInputTable,
                    new Paragraph(new Run("Pressure concentration factor (static pressure)")),
                    FlowDocumentReport.AddTypographySymbol("β", "cr", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.BetaCr.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // Example: if PhiSs converts to 45 degrees, the row shows 45.000 with deg in the unit
            // cell. The number printed is the one returned by ConvertTo, not the raw stored value.
            FlowDocumentReport.AddTableRow(cpOptionalInputTable,
                    new Paragraph(new Run("Crank pin angle corresponding to maximum servo pressure")),
                    FlowDocumentReport.AddTypographySymbol("φ", "SS", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.PhiSs.ConvertTo(Angle.Degree).ToString("F3"))),
                    new Paragraph(new Run("deg")));

            // The crank pin heading depends on four FEM flags: dynamic, pitch, start/stop and ice.
            if (model.UseStressFromFemForDynamicBladeLoadsCrp
                || model.UseStressFromFemForPitchAdjustmentsCrp
                || model.UseStressFromFemForStartStopCrp
                || model.UseStressFromFemForIceClassLoadCrp)
            {
                // The crank pin static strength flag is not part of this condition. When it is the
                // only flag set, the pressure rows appear with no Stress from FEM heading above
                // them.
                FlowDocumentReport.WriteText(doc, "Stress from FEM", true, false);
            }
            // cpFEMInputTable is created and passed to CreateOptionalInputTable even when all five
            // crank pin FEM flags are false.
            Table cpFEMInputTable = new Table();
            CreateOptionalInputTable(doc, cpFEMInputTable);
            // FEM groups for the crank pin are appended in the order dynamic, pitch, start/stop,
            // ice, static strength. Each group is independent, so any combination of them can
            // appear.
            if (model.UseStressFromFemForDynamicBladeLoadsCrp)
            {
                // The dynamic group holds the same three stresses as for the hub, with crp in the
                // subscript in place of bblc.
                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Local stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "aL_crp_HCdyn", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.LocalStressAmpDynCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Nominal stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_crp_HCdyn", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalStressAmpDynCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Nominal mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m_crp_HCdyn", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalMeanStressDynCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // The pitch adjustment group exists for the crank pin, the guide block and the
            // push-pull rod, but not for the hub.
            if (model.UseStressFromFemForPitchAdjustmentsCrp)
            {
                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Local stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "aL_crp_pitch", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.LocalStressAmpPitchCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Nominal stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_crp_pitch", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalStressAmpPitchCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Nominal mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m_crp_pitch", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalMeanStressPitchCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // The start/stop FEM flag is independent of Nss. These rows can print even when the
            // start/stop cycle count in General is zero.
            if (model.UseStressFromFemForStartStopCrp)
            {
                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Local stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "aL_crp_ss", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.LocalStressAmpSsCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Nominal stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_crp_ss", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalStressAmpSsCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Nominal mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m_crp_ss", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalMeanStressSsCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // The ice group is controlled only by its FEM flag. It does not test IceClass or
            // IceClassSelected, so it can appear when no ice class is chosen.
            if (model.UseStressFromFemForIceClassLoadCrp)
            {
                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Local stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "aL_crp_ice", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.LocalStressAmpIceCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Nominal stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_crp_ice", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalStressAmpIceCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Nominal mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m_crp_ice", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalMeanStressIceCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // For the crank pin, the static strength group starts with a maximum surface pressure,
            // where the hub group starts with a hydrodynamic pressure.
            if (model.UseStressFromFemForStaticStrengthCrp)
            {
                // The surface pressure, like the other FEM values, gets F3 and a '-' unit without
                // conversion.
                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Maximum surface pressure")),
                        FlowDocumentReport.AddTypographySymbol("P", "crp_max", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.MaxSurfacePressureCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Maximum pressure due to ice load")),
                        FlowDocumentReport.AddTypographySymbol("P", "crp_max_iceLoad", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.MaxPressureIceLoadCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(cpFEMInputTable,
                        new Paragraph(new Run("Maximum pressure due to blade failure load")),
                        FlowDocumentReport.AddTypographySymbol("P", "crp_max_Fex", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.MaxPressureBladeFailureLoadCrpFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // The crank pin fatigue parameter table is always printed, whatever the FEM settings.
            // It mirrors the hub table but reads from FatigueModelCrPin.
            FlowDocumentReport.WriteText(doc, "Parameters used in fatigue calculation", true, false);

            // The fatigue table is created after the Parameters heading has been written, which is
            // what places that heading above it.
            Table cpFatGnlInputTable = new Table();
            CreateOptionalInputTable(doc, cpFatGnlInputTable);

            // From here the rows copy the hub sequence but read FatigueModelCrPin. Labels and
            // formats match, except that the main knuckle point label has no Main class suffix.
            FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Pressure concentration factor")),
                    new Paragraph(new Run("β")),
                    new Paragraph(new Run(model.FatigueModelCrPin.Beta.ToString("F3"))),
                    new Paragraph(new Run("-")));

            FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Stress concentration factor, bending")),
                    new Paragraph(new Run("α")),
                    new Paragraph(new Run(model.FatigueModelCrPin.Alpha.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // SigmaFatE7 is converted to N/mm² and printed with F2. For example, a strength equal
            // to 60 N/mm² prints as 60.00.
            FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Initial fatigue strength at 10^7 cycles")),
                    FlowDocumentReport.AddTypographySymbol("σ", "fat_E7", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelCrPin.SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript, string.Empty));

            FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Slope of SN curve in low cycle region")),
                    FlowDocumentReport.AddTypographySymbol("m", "LC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelCrPin.mLC.ToString("F3"))),
                    new Paragraph(new Run("-")));

            FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Slope of SN curve in high cycle region")),
                    FlowDocumentReport.AddTypographySymbol("m", "HC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelCrPin.mHC.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // Example: an NHC of 10000000 prints as 1.00E+007, in the same format as the cycle
            // counts in General.
            FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Knuckle point for high cycle fatigue")),
                    FlowDocumentReport.AddTypographySymbol("N", "HC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelCrPin.NHC.ToString("E2"))),
                    new Paragraph(new Run("-")));

            // The ice class knuckle point for the crank pin uses the same IceClassSelected check
            // as in the hub table.
            if (model.IceClassSelected)
            {
                // This is the same IceClassSelected check as in the hub table, so either every
                // component shows an ice knuckle point or none does.
                FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Knuckle point for high cycle fatigue(Ice class)")),
                    FlowDocumentReport.AddTypographySymbol("N", "HC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelCrPin.NhcIce.ToString("E2"))),
                    new Paragraph(new Run("-")));
            }

            FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Material notch parameter")),
                    new Paragraph(new Run("√a")),
                    new Paragraph(new Run(model.FatigueModelCrPin.SquareRootA.ToString("F3"))),
                    FlowDocumentReport.AddTypographySymbol("mm", "0.5", FontVariants.Superscript, string.Empty));

            FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Notch sensitivity cycle limit")),
                    FlowDocumentReport.AddTypographySymbol("N", "q", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelCrPin.Nq.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // Asize keeps four decimals here as well. A value of 0.9 prints as 0.9000.
            FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Material size dependency factor")),
                    FlowDocumentReport.AddTypographySymbol("a", "size", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelCrPin.Asize.ToString("F4"))),
                    new Paragraph(new Run("-")));

            FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Load type dependency factor")),
                    FlowDocumentReport.AddTypographySymbol("a", "load", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelCrPin.Aload.ToString("F3"))),
                    new Paragraph(new Run("-")));

            FlowDocumentReport.AddTableRow(cpFatGnlInputTable,
                    new Paragraph(new Run("Influence factor for variable loading")),
                    FlowDocumentReport.AddTypographySymbol("K", "var", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelCrPin.Kvar.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // This spacer ends the crank pin block after its fatigue table.
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            // The guide block / retaining wall block keeps the crank pin layout: fixed inputs,
            // then FEM groups, then fatigue parameters.
            FlowDocumentReport.WriteText(doc, "Guide Block / Retaining Wall", true, false);
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            Table gbOptionalInputTable = new Table();

            CreateOptionalInputTable(doc, gbOptionalInputTable);

            // The guide block/retaining wall block uses the Rw-suffixed model members throughout.
            // Its layout matches the crank pin block: fixed inputs, FEM groups, then fatigue
            // parameters.
            FlowDocumentReport.AddTableRow(gbOptionalInputTable,
                    new Paragraph(new Run("Considered pressure concentration factor")),
                    FlowDocumentReport.AddTypographySymbol("β", "gb", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.Betagb.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // Betagb and Betarw are both bare F3 numbers. They are told apart only by their labels
            // and the gb and rw subscripts.
            FlowDocumentReport.AddTableRow(gbOptionalInputTable,
                    new Paragraph(new Run("Pressure concentration factor (static pressure)")),
                    FlowDocumentReport.AddTypographySymbol("β", "rw", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.Betarw.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // Hrwrel is printed as a bare ratio. A value of 0.4 prints as 0.400.
            FlowDocumentReport.AddTableRow(gbOptionalInputTable,
                    new Paragraph(new Run("Relative attack height for load from guide block")),
                    FlowDocumentReport.AddTypographySymbol("H", "rw_rel", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.Hrwrel.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // The guide block heading condition uses the same four flags as the crank pin heading,
            // read from the Rw members.
            if (model.UseStressFromFemForDynamicBladeLoadsRw
                || model.UseStressFromFemForPitchAdjustmentsRw
                || model.UseStressFromFemForStartStopRw
                || model.UseStressFromFemForIceClassLoadRw)
            {
                // As for the crank pin, UseStressFromFemForStaticStrengthRw is left out of this
                // condition. A table holding only static strength rows is printed without this
                // heading.
                FlowDocumentReport.WriteText(doc, "Stress from FEM", true, false);
            }
            Table gbFEMInputTable = new Table();
            CreateOptionalInputTable(doc, gbFEMInputTable);
            // The groups follow the same order as for the crank pin: dynamic, pitch, start/stop,
            // ice, then static strength.
            if (model.UseStressFromFemForDynamicBladeLoadsRw)
            {
                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Local stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "aL_rw_HCdyn", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.LocalStressAmpDynRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Nominal stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_rw_HCdyn", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalStressAmpDynRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Nominal mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m_rw_HCdyn", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalMeanStressDynRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // The pitch group, like every group, adds exactly three rows when its flag is set and
            // none otherwise.
            if (model.UseStressFromFemForPitchAdjustmentsRw)
            {
                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Local stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "aL_rw_pitch", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.LocalStressAmpPitchRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Nominal stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_rw_pitch", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalStressAmpPitchRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Nominal mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m_rw_pitch", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalMeanStressPitchRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // The start/stop group uses the ss subscript suffix, matching the crank pin naming.
            if (model.UseStressFromFemForStartStopRw)
            {
                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Local stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "aL_rw_ss", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.LocalStressAmpSsRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Nominal stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_rw_ss", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalStressAmpSsRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Nominal mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m_rw_ss", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalMeanStressSsRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // The ice rows for the guide block depend only on UseStressFromFemForIceClassLoadRw.
            if (model.UseStressFromFemForIceClassLoadRw)
            {
                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Local stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "aL_rw_ice", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.LocalStressAmpIceRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Nominal stress amplitude")),
                        FlowDocumentReport.AddTypographySymbol("σ", "a_rw_ice", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalStressAmpIceRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Nominal mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m_rw_ice", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.NominalMeanStressIceRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // The static strength group for the guide block mirrors the crank pin group and reads
            // the Rw members.
            if (model.UseStressFromFemForStaticStrengthRw)
            {
                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Maximum surface pressure")),
                        FlowDocumentReport.AddTypographySymbol("P", "rw_max", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.MaxSurfacePressureRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Maximum pressure due to ice load")),
                        FlowDocumentReport.AddTypographySymbol("P", "rw_max_iceLoad", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.MaxPressureIceLoadRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));

                FlowDocumentReport.AddTableRow(gbFEMInputTable,
                        new Paragraph(new Run("Maximum pressure due to blade failure load")),
                        FlowDocumentReport.AddTypographySymbol("P", "rw_max_Fex", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.MaxPressureBladeFailureLoadRwFem.ToString("F3"))),
                        new Paragraph(new Run("-")));
            }

            // The guide block fatigue parameters come from FatigueModelRw and are always printed.
            FlowDocumentReport.WriteText(doc, "Parameters used in fatigue calculation", true, false);

            // The guide block fatigue table is created after its heading and always receives rows,
            // so it is never left empty.
            Table gbFatGnlInputTable = new Table();
            CreateOptionalInputTable(doc, gbFatGnlInputTable);

            // These rows read FatigueModelRw, with the same labels, symbols and formats as the
            // crank pin fatigue table.
            FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Pressure concentration factor")),
                    new Paragraph(new Run("β")),
                    new Paragraph(new Run(model.FatigueModelRw.Beta.ToString("F3"))),
                    new Paragraph(new Run("-")));

            FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Stress concentration factor, bending")),
                    new Paragraph(new Run("α")),
                    new Paragraph(new Run(model.FatigueModelRw.Alpha.ToString("F3"))),
                    new Paragraph(new Run("-")));

            FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Initial fatigue strength at 10^7 cycles")),
                    FlowDocumentReport.AddTypographySymbol("σ", "fat_E7", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelRw.SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                    FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript, string.Empty));

            FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Slope of SN curve in low cycle region")),
                    FlowDocumentReport.AddTypographySymbol("m", "LC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelRw.mLC.ToString("F3"))),
                    new Paragraph(new Run("-")));

            FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Slope of SN curve in high cycle region")),
                    FlowDocumentReport.AddTypographySymbol("m", "HC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelRw.mHC.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // The main knuckle point here is formatted with E2, like its crank pin counterpart.
            FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Knuckle point for high cycle fatigue")),
                    FlowDocumentReport.AddTypographySymbol("N", "HC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelRw.NHC.ToString("E2"))),
                    new Paragraph(new Run("-")));

            // The same IceClassSelected check as elsewhere adds the ice knuckle point as a second
            // N_HC row.
            if (model.IceClassSelected)
            {
                FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Knuckle point for high cycle fatigue(Ice class)")),
                    FlowDocumentReport.AddTypographySymbol("N", "HC", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelRw.NhcIce.ToString("E2"))),
                    new Paragraph(new Run("-")));
            }

            FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Material notch parameter")),
                    new Paragraph(new Run("√a")),
                    new Paragraph(new Run(model.FatigueModelRw.SquareRootA.ToString("F3"))),
                    FlowDocumentReport.AddTypographySymbol("mm", "0.5", FontVariants.Superscript, string.Empty));

            FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Notch sensitivity cycle limit")),
                    FlowDocumentReport.AddTypographySymbol("N", "q", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelRw.Nq.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // Asize is printed with F4 in this table as well, keeping all four component tables
            // consistent.
            FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Material size dependency factor")),
                    FlowDocumentReport.AddTypographySymbol("a", "size", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelRw.Asize.ToString("F4"))),
                    new Paragraph(new Run("-")));

            FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Load type dependency factor")),
                    FlowDocumentReport.AddTypographySymbol("a", "load", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelRw.Aload.ToString("F3"))),
                    new Paragraph(new Run("-")));

            FlowDocumentReport.AddTableRow(gbFatGnlInputTable,
                    new Paragraph(new Run("Influence factor for variable loading")),
                    FlowDocumentReport.AddTypographySymbol("K", "var", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(model.FatigueModelRw.Kvar.ToString("F3"))),
                    new Paragraph(new Run("-")));

            // The entire push-pull rod section, including its heading and leading blank line, is
            // written only when IsPushPullRodRelevant is exactly true.
            if (model.IsPushPullRodRelevant == true)
            {
                // This spacer sits inside the push-pull branch. When the branch is skipped, the
                // guide block fatigue table is followed only by the closing spacer at the end of
                // the method.
                FlowDocumentReport.WriteText(doc, string.Empty, true, false);

                // The Push Pull Rod heading is written only inside this branch, so reports without
                // a push-pull rod carry no trace of it.
                FlowDocumentReport.WriteText(doc, "Push Pull Rod", true, false);
                FlowDocumentReport.WriteText(doc, string.Empty, true, false);

                // The push-pull table is created only inside the branch, like every other
                // push-pull table.
                Table ppOptionalInputTable = new Table();

                CreateOptionalInputTable(doc, ppOptionalInputTable);

                // Epp is converted to N/mm² and shown with two decimals, with the same superscript
                // unit as the fatigue strengths.
                FlowDocumentReport.AddTableRow(ppOptionalInputTable,
                        new Paragraph(new Run("Elasticity modulus of material")),
                        FlowDocumentReport.AddTypographySymbol("E", "pp", FontVariants.Subscript, string.Empty),
                        new Paragraph(new Run(model.Epp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                        FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript, string.Empty));

                // The shrink fit safety factor and the friction coefficient are listed only when
                // the shrink fit to the crosshead is relevant. The elasticity modulus is always
                // shown.
                if (model.IsRelevantPpShrinkFitToCrosshead == true)
                {
                    // Comparing with == true means that, if this member is a nullable bool, null
                    // is treated as false. With a plain bool the comparison changes nothing. Ssf
                    // is passed as plain text, like the safety factors in General.
                    FlowDocumentReport.AddTableRow(ppOptionalInputTable,
                            new Paragraph(new Run("Additional safety factor for shrink fit")),
                            new Paragraph(new Run("Ssf")),
                            new Paragraph(new Run(model.Ssf.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    // Mupp is a bare F3 number. A friction coefficient of 0.15 prints as 0.150.
                    FlowDocumentReport.AddTableRow(ppOptionalInputTable,
                            new Paragraph(new Run("Friction coefficient for shrink fit connection")),
                            FlowDocumentReport.AddTypographySymbol("μ", "pp", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.Mupp.ToString("F3"))),
                            new Paragraph(new Run("-")));
                }

                // Push-pull rod FEM data has no dynamic blade load group. Only pitch, start/stop
                // and ice flags count toward the heading, and only these three groups follow.
                if (model.UseStressFromFemForPitchAdjustmentsPp 
                    || model.UseStressFromFemForStartStopPp
                    || model.UseStressFromFemForIceClassLoadPp)
                {
                    // This heading tests exactly the three flags that have row groups below it, so
                    // it appears if and only if the push-pull FEM table receives rows.
                    FlowDocumentReport.WriteText(doc, "Stress from FEM", true, false);
                }
                Table ppFEMInputTable = new Table();
                CreateOptionalInputTable(doc, ppFEMInputTable);
                // The pitch group is the first push-pull FEM group, since there is no dynamic
                // group before it.
                if (model.UseStressFromFemForPitchAdjustmentsPp)
                {
                    FlowDocumentReport.AddTableRow(ppFEMInputTable,
                            new Paragraph(new Run("Local stress amplitude")),
                            FlowDocumentReport.AddTypographySymbol("σ", "aL_pp_pitch", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.LocalStressAmpPitchPpFem.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    FlowDocumentReport.AddTableRow(ppFEMInputTable,
                            new Paragraph(new Run("Nominal stress amplitude")),
                            FlowDocumentReport.AddTypographySymbol("σ", "a_pp_pitch", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.NominalStressAmpPitchPpFem.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    FlowDocumentReport.AddTableRow(ppFEMInputTable,
                            new Paragraph(new Run("Nominal mean stress")),
                            FlowDocumentReport.AddTypographySymbol("σ", "m_pp_pitch", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.NominalMeanStressPitchPpFem.ToString("F3"))),
                            new Paragraph(new Run("-")));
                }

                // The start/stop group uses the pp_ss subscripts and follows the pitch group.
                if (model.UseStressFromFemForStartStopPp)
                {
                    FlowDocumentReport.AddTableRow(ppFEMInputTable,
                            new Paragraph(new Run("Local stress amplitude")),
                            FlowDocumentReport.AddTypographySymbol("σ", "aL_pp_ss", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.LocalStressAmpSsPpFem.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    FlowDocumentReport.AddTableRow(ppFEMInputTable,
                            new Paragraph(new Run("Nominal stress amplitude")),
                            FlowDocumentReport.AddTypographySymbol("σ", "a_pp_ss", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.NominalStressAmpSsPpFem.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    FlowDocumentReport.AddTableRow(ppFEMInputTable,
                            new Paragraph(new Run("Nominal mean stress")),
                            FlowDocumentReport.AddTypographySymbol("σ", "m_pp_ss", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.NominalMeanStressSsPpFem.ToString("F3"))),
                            new Paragraph(new Run("-")));
                }

                // The ice group closes the push-pull FEM table. There is no static strength group
                // for this component.
                if (model.UseStressFromFemForIceClassLoadPp)
                {
                    FlowDocumentReport.AddTableRow(ppFEMInputTable,
                            new Paragraph(new Run("Local stress amplitude")),
                            FlowDocumentReport.AddTypographySymbol("σ", "aL_pp_ice", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.LocalStressAmpIcePpFem.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    FlowDocumentReport.AddTableRow(ppFEMInputTable,
                            new Paragraph(new Run("Nominal stress amplitude")),
                            FlowDocumentReport.AddTypographySymbol("σ", "a_pp_ice", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.NominalStressAmpIcePpFem.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    FlowDocumentReport.AddTableRow(ppFEMInputTable,
                            new Paragraph(new Run("Nominal mean stress")),
                            FlowDocumentReport.AddTypographySymbol("σ", "m_pp_ice", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.NominalMeanStressIcePpFem.ToString("F3"))),
                            new Paragraph(new Run("-")));
                }

                // Unlike the other components, push-pull rod fatigue parameters are printed only
                // when IsRelevantPpNotch is exactly true.
                if (model.IsRelevantPpNotch == true)
                {
                    // When IsRelevantPpNotch is not true, neither this heading nor its table is
                    // written, and the push-pull block ends with its FEM table.
                    FlowDocumentReport.WriteText(doc, "Parameters used in fatigue calculation", true, false);

                    Table ppFatGnlInputTable = new Table();
                    CreateOptionalInputTable(doc, ppFatGnlInputTable);

                    // These rows read FatigueModelPushPullRod and repeat the layout of the crank
                    // pin and guide block fatigue tables.
                    FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Pressure concentration factor")),
                            new Paragraph(new Run("β")),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.Beta.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Stress concentration factor, bending")),
                            new Paragraph(new Run("α")),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.Alpha.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Initial fatigue strength at 10^7 cycles")),
                            FlowDocumentReport.AddTypographySymbol("σ", "fat_E7", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.SigmaFatE7.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))),
                            FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript, string.Empty));

                    FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Slope of SN curve in low cycle region")),
                            FlowDocumentReport.AddTypographySymbol("m", "LC", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.mLC.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Slope of SN curve in high cycle region")),
                            FlowDocumentReport.AddTypographySymbol("m", "HC", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.mHC.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Knuckle point for high cycle fatigue")),
                            FlowDocumentReport.AddTypographySymbol("N", "HC", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.NHC.ToString("E2"))),
                            new Paragraph(new Run("-")));

                    // The ice knuckle point here needs IsPushPullRodRelevant, IsRelevantPpNotch
                    // and IceClassSelected all to be set.
                    if (model.IceClassSelected)
                    {
                        FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Knuckle point for high cycle fatigue(Ice class)")),
                            FlowDocumentReport.AddTypographySymbol("N", "HC", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.NhcIce.ToString("E2"))),
                            new Paragraph(new Run("-")));
                    }

                    FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Material notch parameter")),
                            new Paragraph(new Run("√a")),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.SquareRootA.ToString("F3"))),
                            FlowDocumentReport.AddTypographySymbol("mm", "0.5", FontVariants.Superscript, string.Empty));

                    FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Notch sensitivity cycle limit")),
                            FlowDocumentReport.AddTypographySymbol("N", "q", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.Nq.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    // Asize again uses F4, for example 0.85 prints as 0.8500.
                    FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Material size dependency factor")),
                            FlowDocumentReport.AddTypographySymbol("a", "size", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.Asize.ToString("F4"))),
                            new Paragraph(new Run("-")));

                    FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Load type dependency factor")),
                            FlowDocumentReport.AddTypographySymbol("a", "load", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.Aload.ToString("F3"))),
                            new Paragraph(new Run("-")));

                    // Kvar is the last row of the section when both push-pull conditions hold.
                    // After it, only the closing spacer is written.
                    FlowDocumentReport.AddTableRow(ppFatGnlInputTable,
                            new Paragraph(new Run("Influence factor for variable loading")),
                            FlowDocumentReport.AddTypographySymbol("K", "var", FontVariants.Subscript, string.Empty),
                            new Paragraph(new Run(model.FatigueModelPushPullRod.Kvar.ToString("F3"))),
                            new Paragraph(new Run("-")));
                }
            }
            // The closing blank line is written after the last block, whether or not the push-pull
            // rod section was included.
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);
        }
    }

    #endregion
}
