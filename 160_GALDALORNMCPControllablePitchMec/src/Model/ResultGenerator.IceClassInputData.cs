/*
 * Fills the ice class input report document with the ice load data held in model, as a title, a
 * "Standard" table and an "Optional" table. Each table is first passed to CreateIceClassInputTable
 * and then filled one row at a time through FlowDocumentReport.AddTableRow, with four cells per
 * row: description, symbol, value and unit. Values are converted to the unit shown in the fourth
 * cell and formatted with fixed decimals. Three model flags each add a titled group of estimation
 * input rows to the first table. The rows appear in the report in the order in which they are
 * added.
 */
using System.Windows;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.Brix.Units;


namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class ResultGenerator
    {
        #region IceClassInputData
        /// <summary>
        /// Writes every part of the ice class section into output.IceClassInputDataDoc. It reads
        /// only from model and writes only through FlowDocumentReport, so the section's layout is
        /// set entirely by the order of the calls below.
        /// </summary>
        private void GenerateIceClassInputData()
        {
            // All headings and both tables below go into this one document, so moving a call
            // changes where its content appears in the report.
            FlowDocument doc = output.IceClassInputDataDoc;

            // The section title differs from the heading and spacer calls below only in its last
            // flag.
            FlowDocumentReport.WriteText(doc, "Ice Class Input", true, true);
            // Empty text lines act as vertical spacing around the "Standard" heading.
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);
            FlowDocumentReport.WriteText(doc, "Standard", true, false);
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            // The first table is handed to CreateIceClassInputTable before any row is added, so it
            // is set up ahead of the AddTableRow calls that fill it.
            Table t = new Table();
            CreateIceClassInputTable(doc, t);
            // A text value, so it is written with ToString and no numeric format, and its unit
            // cell holds "-".
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller location")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(model.PropellerLocation.ToString())), new Paragraph(new Run("-")));

            // The stress block number is formatted with "F3", so a value of 2 shows as "2.000".
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Stress block number")), new Paragraph(new Run("I")), new Paragraph(new Run(model.I.ToString("F3"))), new Paragraph(new Run("-")));

            // The chord length is converted to meters before formatting, so the value cell matches
            // the "m" unit cell. A chord of 1.23456 m prints as "1.235". The symbol is built from
            // a base "C" with "0.7" as subscript.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Expanded chord length at 0.7R")), FlowDocumentReport.AddTypographySymbol("C", "0.7", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.C70.ConvertTo(Length.Meter).ToString("F3"))), new Paragraph(new Run("m")));

            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Expanded chord length at 0.8R")), FlowDocumentReport.AddTypographySymbol("C", "0.8", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.C80.ConvertTo(Length.Meter).ToString("F3"))), new Paragraph(new Run("m")));

            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Skew at 0.8R")), FlowDocumentReport.AddTypographySymbol("e", "0.8", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.E80.ConvertTo(Length.Meter).ToString("F3"))), new Paragraph(new Run("m")));


            // When this flag is set, a titled group with the hub diameter is added before the Ff
            // and Fb rows. When it is clear, Ff follows the skew row directly. Ff and Fb are
            // written in both cases.
            if (model.HasAppliedEstFfFb)
            {
                // An all-empty row, a title row and another empty row set each optional group
                // apart inside the table. The same three-row pattern is used for the other two
                // flags.
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Maximum bending ice load estimation input")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                // The hub diameter uses "F2" in meters, unlike the "F3" used for the other lengths
                // in meters.
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller hub diameter")), FlowDocumentReport.AddTypographySymbol("D", "Hub", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.DPropHub.ConvertTo(Length.Meter).ToString("F2"))), new Paragraph(new Run("m")));
            }

            // Forces are converted to kilonewtons and formatted with "F2", so 1234.567 kN prints
            // as "1234.57".
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Maximum forward bending ice load")), new Paragraph(new Run("Ff")), new Paragraph(new Run(model.Ff.ConvertTo(Force.Kilonewton).ToString("F2"))), new Paragraph(new Run("kN")));

            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Maximum backward bending ice load")), new Paragraph(new Run("Fb")), new Paragraph(new Run(model.Fb.ConvertTo(Force.Kilonewton).ToString("F2"))), new Paragraph(new Run("kN")));

            // Adds the inputs for the blade failure load estimate before the Fexf and Fexb rows.
            // Without the flag, those two rows follow Fb directly.
            if (model.HasAppliedEstFex)
            {
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Blade failure load estimation input")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                // These section dimensions are shown in millimeters with three decimals, whereas
                // the other lengths in this table are in meters.
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Chord length@critical blade section")), FlowDocumentReport.AddTypographySymbol("C", "crit", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.Ccrit.ConvertTo(Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));

                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Max. blade thickness@critical blade section")), FlowDocumentReport.AddTypographySymbol("T", "crit", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.Tcrit.ConvertTo(Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                // Stresses are converted to N/mm²; the unit cell puts "2" in superscript after
                // "N/mm" so the exponent renders raised.
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Max. blade yield strength")), FlowDocumentReport.AddTypographySymbol("σ", "y", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.SigmaMaxBladeYield.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript, string.Empty));

                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Max. blade tensile strength")), FlowDocumentReport.AddTypographySymbol("σ", "B", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.SigmaMaxBladeTensile.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript, string.Empty));

            }

            // The blade failure loads are written whether or not the estimation inputs above were
            // shown.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Blade failure load in forward direction")), new Paragraph(new Run("Fexf")), new Paragraph(new Run(model.Fexf.ConvertTo(Force.Kilonewton).ToString("F2"))), new Paragraph(new Run("kN")));

            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Blade failure load in backward direction")), new Paragraph(new Run("Fexb")), new Paragraph(new Run(model.Fexb.ConvertTo(Force.Kilonewton).ToString("F2"))), new Paragraph(new Run("kN")));

            // The three spindle arm rows, for Ff, Fb and Fex, are all in meters with "F3".
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Spindle arm for forward bending ice load")), FlowDocumentReport.AddTypographySymbol("R", "SFf", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.RSFf.ConvertTo(Length.Meter).ToString("F3"))), new Paragraph(new Run("m")));

            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Spindle arm for backward bending ice load")), FlowDocumentReport.AddTypographySymbol("R", "SFb", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.RSFb.ConvertTo(Length.Meter).ToString("F3"))), new Paragraph(new Run("m")));

            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Spindle arm for blade failure load")), FlowDocumentReport.AddTypographySymbol("R", "SFex", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.RSFex.ConvertTo(Length.Meter).ToString("F3"))), new Paragraph(new Run("m")));


            // Angles are converted to degrees with "F3". The subscript text is passed to
            // AddTypographySymbol exactly as written.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Angle for acting max load at fwd. ice load")), FlowDocumentReport.AddTypographySymbol("\u03B1", "_Ice_Ff", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.AlphaIceFf.ConvertTo(Angle.Degree).ToString("F3"))), new Paragraph(new Run("deg")));
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Angle for acting max load at backw. ice load")), FlowDocumentReport.AddTypographySymbol("\u03B1", "_Ice_Fb", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.AlphaIceFb.ConvertTo(Angle.Degree).ToString("F3"))), new Paragraph(new Run("deg")));
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Angle for acting blade failure load")), FlowDocumentReport.AddTypographySymbol("\u03B1", "_Ice_Fex", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.AlphaIceFex.ConvertTo(Angle.Degree).ToString("F3"))), new Paragraph(new Run("deg")));


            // The three tilting line angles follow the same Ff, Fb, Fex order as the spindle arm
            // rows and angle rows above.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Blade bolt tilting line angle for acting max load at forward ice load")), FlowDocumentReport.AddTypographySymbol("\u03B2", "_tilt_Ff", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.BetaTiltFf.ConvertTo(Angle.Degree).ToString("F3"))), new Paragraph(new Run("deg")));
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Blade bolt tilting line angle for acting max load at backward ice load")), FlowDocumentReport.AddTypographySymbol("\u03B2", "_tilt_Fb", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.BetaTiltFb.ConvertTo(Angle.Degree).ToString("F3"))), new Paragraph(new Run("deg")));
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Blade bolt tilting line angle for blade failure load")), FlowDocumentReport.AddTypographySymbol("\u03B2", "_tilt_Fex", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.BetaTiltFex.ConvertTo(Angle.Degree).ToString("F3"))), new Paragraph(new Run("deg")));

            // The cycle count is formatted with "F0", so 12345.6 prints as "12346" with no
            // decimals.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("No. of ice load cycles on blade")), FlowDocumentReport.AddTypographySymbol("N", "ice", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.Nice.ToString("F0"))), new Paragraph(new Run("-")));

            // Unlike the two load groups above, the estimation inputs for the cycle count come
            // after the value they feed, because this block follows the Nice row.
            if (model.HasAppliedEstNice)
            {
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("No. of ice load cycles estimation input")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                // The propulsion type is written as its ToString text, with "-" as unit.
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propulsion type")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(model.PropulsionType.ToString())), new Paragraph(new Run("-")));

                // The shaft centre submersion is converted to meters and formatted with "F3", like
                // the chord and skew rows.
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Shaft centre submersion")), FlowDocumentReport.AddTypographySymbol("h", "0", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.h0.ConvertTo(Length.Meter).ToString("F3"))), new Paragraph(new Run("m")));
            }

            // The "Optional" heading is written to the document after all rows of the first table
            // have been added, with empty lines around it.
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);
            FlowDocumentReport.WriteText(doc, "Optional", true, false);
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

            // The second table goes through the same CreateIceClassInputTable call as the first,
            // so both start from the same setup before their own rows are added.
            Table t2 = new Table();
            CreateIceClassInputTable(doc, t2);
            // The safety factors are plain numbers with no unit conversion, shown with "F3" and
            // "-" as unit; 1.5 prints as "1.500".
            FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Safety factor vs. fatigue for dynamic ice loads")), new Paragraph(new Run("Sf_ice_dyn")), new Paragraph(new Run(model.SfIceDyn.ToString("F3"))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Safety factor vs. yield for maximum ice loads")), new Paragraph(new Run("Sf_ice_max")), new Paragraph(new Run(model.SfIceMax.ToString("F3"))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Safety factor vs. yield for blade bending loads")), new Paragraph(new Run("Sf_ice_fex")), new Paragraph(new Run(model.SfIceFex.ToString("F3"))), new Paragraph(new Run("-")));
            // The relative moment arms are also unitless and use "F3", unlike the spindle arms in
            // the first table, which are converted to meters.
            FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Relative moment arm for forward ice load")), FlowDocumentReport.AddTypographySymbol("r", "Ff", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.RFf.ToString("F3"))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Relative moment arm for backward ice load")), FlowDocumentReport.AddTypographySymbol("r", "Fb", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.RFb.ToString("F3"))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Relative moment arm for blade failure load")), FlowDocumentReport.AddTypographySymbol("r", "Fex", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.RFex.ToString("F3"))), new Paragraph(new Run("-")));
            // The ice operation thrust uses the same kilonewton "F2" format as the loads in the
            // first table.
            FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Propeller thrust in ice operation")), FlowDocumentReport.AddTypographySymbol("Th", "ice", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.ThIce.ConvertTo(Force.Kilonewton).ToString("F2"))), new Paragraph(new Run("kN")));
            // The servo pressure is converted to bar and formatted with "F2", so 45.678 bar prints
            // as "45.68".
            FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Servo pressure in normal ice operation")), FlowDocumentReport.AddTypographySymbol("P", "ice", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.Pice.ConvertTo(Pressure.Bar).ToString("F2"))), new Paragraph(new Run("bar")));
            // The crank pin angles are converted to degrees with "F3", matching the angle rows of
            // the first table.
            FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Crank pin angle at maximum ice load")), FlowDocumentReport.AddTypographySymbol("\u03C6", "icemax", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.PhiIceMax.ConvertTo(Angle.Degree).ToString("F3"))), new Paragraph(new Run("deg")));
            FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Crank pin angle used for dynamic ice load")), FlowDocumentReport.AddTypographySymbol("\u03C6", "icedyn", FontVariants.Subscript, string.Empty), new Paragraph(new Run(model.PhiIceDyn.ConvertTo(Angle.Degree).ToString("F3"))), new Paragraph(new Run("deg")));

            // A final empty line after the "Optional" table leaves spacing before any content that
            // follows in the document.
            FlowDocumentReport.WriteText(doc, string.Empty, true, false);

        }

        #endregion
    }
}
