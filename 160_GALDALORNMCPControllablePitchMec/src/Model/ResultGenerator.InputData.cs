/*
 * Builds the input data part of a calculation report by reading values from model and writing
 * headings and four-column tables into output.InputDataDoc. One method writes a fixed order of
 * sections: general data and propeller blade, servo, an optional servo cylinder block, blade bolts
 * and shear pin, hub and blade carrier, crank pin, guide block and retaining wall, and an optional
 * push pull rod block. Each table row holds a description, a symbol, a formatted value and a unit.
 * Flags and thresholds on model decide which optional rows and blocks appear.
 */
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.Win;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Documents;

namespace GALDALOR.NMCP.ControllablePitchMechanism.Model
{
    public partial class ResultGenerator
    {
        /// <summary>
        /// Relies on the model and output fields being set before it is called. Both are
        /// dereferenced with no null check, so a null in either throws a NullReferenceException at
        /// its first use. Each section is written the same way: a blank line, a heading, another
        /// blank line, then a new table filled row by row. The statements run strictly in source
        /// order, so moving a block moves its place in the report.
        /// </summary>
        private void GenerateInputData()
        {
            // Every heading and table write below goes to this one document reference. Sections
            // are not built separately and merged later, so their order in the report follows the
            // order of the calls.
            var doc = output.InputDataDoc;
            // This is the only WriteText call here that passes true as a fourth argument. Every
            // section heading below passes only the third one, so the title is written differently
            // from the headings that follow.
            FlowDocumentReport.WriteText(doc, "Input Data", true, true);

            //General / Propeller Blade
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            // The empty WriteText calls on each side of the heading separate it from the table
            // before and the table after. The same blank, name, blank triple opens every section,
            // including the optional ones, so any new section should keep it.
            FlowDocumentReport.WriteText(doc, "General / Propeller Blade", true);
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            // Each section gets a new Table instance. All rows up to the Servo heading are added
            // to t, including the optional estimation sub-groups, so those sub-groups are not
            // separate tables.
            var t = new System.Windows.Documents.Table();
            // Called once for each table, and always before the first AddTableRow on that table.
            // Tables t1 to t7 below follow the same order.
            CreateInputTable(doc, t);

            // Every row has four cells in this order: description, symbol, value, unit. A group
            // caption like this one fills only the first cell and leaves the other three empty.
            // The all-empty row after it works as a spacer. The caption-plus-spacer shape repeats
            // for every sub-group in this method.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("General")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            // Setting-type values such as SystemType are placed in an interpolated string, so the
            // cell shows whatever the value's ToString gives. For a bool that is True or False.
            // These rows have no symbol and no unit, and both of those cells are left empty.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("System type")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.SystemType}")), new Paragraph(new Run(string.Empty)));
            // A quantity is converted to the display unit before formatting, and the unit cell
            // names that same unit. F3 gives exactly three decimals in the current culture and
            // adds no group separators. An engine power of 12,500 kW prints as 12500.000, or as
            // 12500,000 under a culture that uses a decimal comma.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Engine power")), new Paragraph(new Run("P")), new Paragraph(new Run(model.EnginePower.ConvertTo(RateOfEnergy.kW).ToString("F3"))), new Paragraph(new Run("kW")));
            // AddTypographySymbol builds the symbol cell from a base text and a second text with a
            // font variant, here V with s set as subscript. Vs is formatted with no ConvertTo, so
            // the stored number is shown as it is beside the knots label. A stored 14.5 prints as
            // 14.500.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("MCR ship speed")), FlowDocumentReport.AddTypographySymbol("V", "s", FontVariants.Subscript,""), new Paragraph(new Run(model.Vs.ToString("F3"))), new Paragraph(new Run("knots")));
            // Rotational speed is converted to rpm before formatting. A shaft turning at 2
            // revolutions per second converts to 120 and prints as 120.000 next to the RPM label.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller speed")), new Paragraph(new Run("N")), new Paragraph(new Run(model.PropellerSpeed.ConvertTo(RotationalSpeed.rpm).ToString("F3"))), new Paragraph(new Run("RPM")));
            // The rows from propeller type down to ice class show interpolated settings with no
            // symbol or unit. This method does not branch on any of them; they only record the
            // case the calculation was set up for.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller type")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.PropellerType}")), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller application")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.PropellerApplication}")), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller operation")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.PropellerOperation}")), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Ice class")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.IceClass}")), new Paragraph(new Run(string.Empty)));
            // This flag is printed here and is read again near the end of the method, where it
            // decides whether the whole Push pull rod section is written. A False in this row
            // means that section is missing from the report.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Is Push Pull Rod Relevant?")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run( $"{model.IsPushPullRodRelevant}")), new Paragraph(new Run(string.Empty)));
            // OnlyCombinator is only displayed. Nothing else in this method depends on its value.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Only combinator-curve operation?")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.OnlyCombinator}")), new Paragraph(new Run(string.Empty)));

            // An all-empty spacer row separates the General group from the Propeller blade group.
            // Both groups stay in the same table t, with no new heading or table between them.
            FlowDocumentReport.AddTableRow(t,new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)),new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

            // The Propeller blade caption starts the second group in t. It uses the same
            // caption-then-spacer shape as the General group above.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller blade")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller blade material")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.PropellerBladeMaterial}")), new Paragraph(new Run(string.Empty)));
            // NumberOfBlades is formatted with F3 like the measured values, so four blades show as
            // 4.000. A dash in the unit cell marks a dimensionless entry, both here and in the
            // later rows.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Number of blades")), new Paragraph(new Run("Z")), new Paragraph(new Run(model.NumberOfBlades.ToString("F3"))), new Paragraph(new Run("-")));
            // The propeller diameter is converted to metres, while most hub-side dimensions below
            // are shown in millimetres. A 5.2 m diameter prints as 5.200.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller diameter")), FlowDocumentReport.AddTypographySymbol("D", "p", FontVariants.Subscript,""), new Paragraph(new Run(model.PropellerDiameter.ConvertTo(Brix.Units.Length.Meter).ToString("F3"))), new Paragraph(new Run("m")));
            // Mass is converted to kilograms and printed with F2, two decimals. A blade of
            // 1234.567 kg prints as 1234.57.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Weight of propeller blade")), FlowDocumentReport.AddTypographySymbol("W", "blade", FontVariants.Subscript, ""), new Paragraph(new Run(model.Wblade.ConvertTo(Mass.Kilogram).ToString("F2"))), new Paragraph(new Run("kg")));
            // HFlange is converted to millimetres, so a stored 0.42 m becomes 420 and prints as
            // 420.000. The symbol is H with flange as subscript.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Height from propeller center to the location of resulting bearing support force")), FlowDocumentReport.AddTypographySymbol("H", "flange", FontVariants.Subscript, ""), new Paragraph(new Run(model.HFlange.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // The flange diameter also uses millimetres with F3. A 650 mm flange prints as
            // 650.000.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Blade flange diameter")), FlowDocumentReport.AddTypographySymbol("D", "fl", FontVariants.Subscript, ""), new Paragraph(new Run(model.Dfl.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // The symbol C60 is passed as plain text in a Paragraph, not built through
            // AddTypographySymbol. The chord length is shown in metres with three decimals.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Chord length at 0.6R")), new Paragraph(new Run("C60")), new Paragraph(new Run(model.C60.ConvertTo(Brix.Units.Length.Meter).ToString("F3"))), new Paragraph(new Run("m")));
            // The wake fraction row appears only when NhcDyn is strictly greater than zero. With
            // NhcDyn at 0 or below, W is not printed anywhere in this output. The same test guards
            // the Mt-factor row and, together with HasAppliedEstMt, the wake variation sub-group.
            if (model.NhcDyn > 0)
            {
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Effective mean wake fraction")), new Paragraph(new Run("w")), new Paragraph(new Run(model.W.ToString("F3"))), new Paragraph(new Run("-")));
            }
            // EAR is dimensionless and printed as stored with F3, so 0.55 prints as 0.550. The
            // relative root radius in the next row is formatted the same way.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Blade area ratio")), new Paragraph(new Run("EAR")), new Paragraph(new Run(model.EAR.ToString("F3"))), new Paragraph(new Run("-")));
            // The symbol is r with Root as subscript. The value is a ratio, not a length, so it
            // has no ConvertTo and a dash as its unit.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Relative root radius")), FlowDocumentReport.AddTypographySymbol("r", "Root", FontVariants.Subscript, ""), new Paragraph(new Run(model.RelativeRootRadius.ToString("F3"))), new Paragraph(new Run("-")));
            // The design pitch and the MCR pitch in the next row are both converted to metres with
            // F3. The two 0.7R values can therefore be read side by side.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller design pitch at 0.7R")), FlowDocumentReport.AddTypographySymbol("H", "0.7des", FontVariants.Subscript, ""), new Paragraph(new Run(model.Hd70.ConvertTo(Brix.Units.Length.Meter).ToString("F3"))), new Paragraph(new Run("m")));
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Pitch at 0.7R in MCR condition")), FlowDocumentReport.AddTypographySymbol("H", "mcr", FontVariants.Subscript, ""), new Paragraph(new Run(model.Hmcr70.ConvertTo(Brix.Units.Length.Meter).ToString("F3"))), new Paragraph(new Run("m")));
            // Thrust is converted to kilonewtons and printed with two decimals. A thrust of
            // 850,000 N converts to 850 and prints as 850.00.
            FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller thrust, MCR free running")), new Paragraph(new Run("Tho")), new Paragraph(new Run(model.Tho.ConvertTo(Brix.Units.Force.Kilonewton).ToString("F2"))), new Paragraph(new Run("kN")));
            // This uses the same NhcDyn > 0 guard as the wake fraction row, so the two rows always
            // appear or disappear together.
            if (model.NhcDyn > 0)
            {
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Mt-factor")), new Paragraph(new Run("Mt")), new Paragraph(new Run(model.Mt.ToString("F3"))), new Paragraph(new Run("-")));
            }
            // The thrust estimation inputs print only when an estimate was applied and the method
            // is the CN (CG 0039) method. Any other estimation method leaves these pitch rows out, even if
            // HasAppliedEstTho is true.
            if (model.HasAppliedEstTho && model.ThrustEstimationMethod == ThrustEstMethodEnum.ThrustAccToCN415)
            {
                // This sub-group reuses table t and opens with a spacer, a caption and a spacer,
                // so it sits below the blade rows without its own heading. Its two rows add the
                // root and 100% R design pitch to the 0.7R value printed above.
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller thrust estimation input")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                // The value is converted to metres and formatted with F3, then placed in an
                // interpolated string that leaves the text unchanged. A root pitch of 1.8 m prints
                // as 1.800.
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller design pitch at root section")), FlowDocumentReport.AddTypographySymbol("H", "rootdes", FontVariants.Subscript,""), new Paragraph(new Run($"{model.HdRoot.ConvertTo(Brix.Units.Length.Meter).ToString("F3")}")), new Paragraph(new Run("m")));
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Propeller design pitch at 100% R")), FlowDocumentReport.AddTypographySymbol("H", "1.0des", FontVariants.Subscript,""), new Paragraph(new Run($"{model.Hd100.ConvertTo(Brix.Units.Length.Meter).ToString("F3")}")), new Paragraph(new Run("m")));
            }
            // Both conditions must hold. An applied Mt estimate with NhcDyn at 0 prints nothing
            // here, matching the suppressed Mt-factor row above. With NhcDyn = 1.5 and
            // HasAppliedEstMt true, the spacer, the caption and the Δw row are all appended to t.
            if (model.HasAppliedEstMt && model.NhcDyn > 0)
            {
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Mt factor estimation input")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                // The symbol Δw is plain text, not a subscripted symbol. DeltaW is dimensionless
                // and printed with F3, so 0.05 shows as 0.050.
                FlowDocumentReport.AddTableRow(t, new Paragraph(new Run("Effective wake variation")), new Paragraph(new Run("Δw")), new Paragraph(new Run(model.DeltaW.ToString("F3"))), new Paragraph(new Run("-")));
            }

            //Servo
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            // The Servo section starts table t1. From here on, no row goes into t, so any later
            // blade-related row must be added before this heading.
            FlowDocumentReport.WriteText(doc, "Servo", true);
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            // t1 starts directly with data rows, with no caption row in front, unlike the General
            // group in t.
            var t1 = new System.Windows.Documents.Table();
            CreateInputTable(doc, t1);

            // The relief valve flag prints as True or False. It is read again in the Crank pin
            // section, where a true value adds the mechanical stop angle row.
            FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Relief valve for external load?")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.IsReliefValveForExternalLoad}")), new Paragraph(new Run(string.Empty)));
            // The servo diameter and the two rod diameters are converted to millimetres. A rod of
            // 0.18 m prints as 180.000.
            FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Servo diameter")), FlowDocumentReport.AddTypographySymbol("D", "servo", FontVariants.Subscript,""), new Paragraph(new Run(model.ServoDiameter.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Rod dia., pressure side pitching fwd.")), FlowDocumentReport.AddTypographySymbol("D", "rod_fwd", FontVariants.Subscript,""), new Paragraph(new Run(model.DrodFwd.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Rod dia., pressure side pitching aft.")), FlowDocumentReport.AddTypographySymbol("D", "rod_aft", FontVariants.Subscript,""), new Paragraph(new Run(model.DrodAft.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // Pressures are converted to bar and printed with two decimals. A pressure of 25 MPa
            // converts to 250 bar and prints as 250.00. The design, maximum and normal pressure
            // rows share this format.
            FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Design servo pressure (relief valve setting)")), FlowDocumentReport.AddTypographySymbol("P", "des", FontVariants.Subscript,""), new Paragraph(new Run(model.Pdes.ConvertTo(Brix.Units.Pressure.Bar).ToString("F2"))), new Paragraph(new Run("bar")));
            FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Max. operating pressure")), FlowDocumentReport.AddTypographySymbol("P", "oper", FontVariants.Subscript, "" ), new Paragraph(new Run(model.Poper.ConvertTo(Brix.Units.Pressure.Bar).ToString("F2"))), new Paragraph(new Run("bar")));
            FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Normal operating pressure")), FlowDocumentReport.AddTypographySymbol("P", "norm", FontVariants.Subscript,""), new Paragraph(new Run(model.Pnorm.ConvertTo(Brix.Units.Pressure.Bar).ToString("F2"))), new Paragraph(new Run("bar")));
            // The value cell shows Hubpress as interpolated, and the symbol cell holds the plain
            // text Hubpress. The next block depends on this same value.
            FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Additional internal hub pressure?")), new Paragraph(new Run("Hubpress")), new Paragraph(new Run($"{model.Hubpress}")), new Paragraph(new Run(string.Empty)));
            // A comparison with true lets only a true value through. A false value, or null if the
            // property is a nullable bool, leaves out both hub pressure rows.
            if (model.Hubpress == true)
            {
                // The internal over-pressure uses the same bar conversion and F2 format as the
                // servo pressures above. A value of 1.5 bar prints as 1.50.
                FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Internal hub pressure (over-pressure)")), FlowDocumentReport.AddTypographySymbol("P", "intpress", FontVariants.Subscript,""), new Paragraph(new Run(model.Pintpress.ConvertTo(Brix.Units.Pressure.Bar).ToString("F2"))), new Paragraph(new Run("bar")));
                // The crank disk diameter is converted to millimetres with F3. It appears only
                // together with the internal pressure row above.
                FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Crank disk diameter (exposed to int. pressure)")), FlowDocumentReport.AddTypographySymbol("D", "crdisk", FontVariants.Subscript,""), new Paragraph(new Run(model.Dcrdisk.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            }

            // The servo pressure estimation input appears only when IsCaldeLioUser is true and a
            // servo pressure estimate was applied. If either is false, the spacer, the caption and
            // all three ratio rows are left out of t1.
            if (model.IsCaldeLioUser == true && model.HasAppliedEstServoPressure)
            {
                FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Servo pressure estimation input")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                // P_D and f_C are passed as base text to AddTypographySymbol, with 0.7 or MCR as
                // subscript. The ratios are dimensionless and printed with F3, so a pitch/diameter
                // ratio of 1.05 prints as 1.050.
                FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Designed pitch/diameter ratio at 0.7R")), FlowDocumentReport.AddTypographySymbol("P_D", "0.7", FontVariants.Subscript,""), new Paragraph(new Run(model.PD70.ToString("F3"))), new Paragraph(new Run("-")));
                FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Pitch/diameter ratio at MCR")), FlowDocumentReport.AddTypographySymbol("P_D", "MCR", FontVariants.Subscript,""), new Paragraph(new Run(model.PDMCR.ToString("F3"))), new Paragraph(new Run("-")));
                // The camber ratio row closes this sub-group. Any new estimation input for the
                // servo pressure belongs inside this same guard.
                FlowDocumentReport.AddTableRow(t1, new Paragraph(new Run("Camber/chord length ratio at 0.7R")), FlowDocumentReport.AddTypographySymbol("f_C", "0.7", FontVariants.Subscript, ""), new Paragraph(new Run(model.FC70.ToString("F3"))), new Paragraph(new Run("-")));
            }

            // The Servo Cylinder / Clamping Bolts section is written only when the servo sits in
            // the hub. Otherwise the report goes straight from the Servo table to Blade Bolts /
            // Shear Pin, and the clamping bolt check inside this branch is never reached.
            if (model.IsServoLocatedInHub)
            {
                FlowDocumentReport.WriteText(doc, string.Empty, true);
                FlowDocumentReport.WriteText(doc, "Servo Cylinder / Clamping Bolts", true);
                FlowDocumentReport.WriteText(doc, string.Empty, true);
                // t2 is declared inside the branch, so it exists only when the servo is in the
                // hub. No row outside this block can target it.
                var t2 = new System.Windows.Documents.Table();
                CreateInputTable(doc, t2);

                // Unlike t1, this table opens with a caption and a spacer, because it holds two
                // groups: servo cylinder and clamping bolts.
                FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Servo cylinder")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Servo cylinder material")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.ServoCylinderMaterial}")), new Paragraph(new Run(string.Empty)));
                // Both wall thicknesses and the curved part height are converted to millimetres
                // with F3. A 22.5 mm wall prints as 22.500.
                FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Minimum thickness of cylindrical part")), FlowDocumentReport.AddTypographySymbol("T", "s_cyl", FontVariants.Subscript,""), new Paragraph(new Run(model.TsCyl.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Minimum thickness of curved part")), FlowDocumentReport.AddTypographySymbol("T", "s_end", FontVariants.Subscript,""), new Paragraph(new Run(model.TsEnd.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Height of curved part")), FlowDocumentReport.AddTypographySymbol("H", "cyl", FontVariants.Subscript,""), new Paragraph(new Run(model.Hcyl.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                // Kshape is dimensionless, printed with F3 and marked with a dash, so 0.8 prints
                // as 0.800.
                FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Shape factor for curved part")), FlowDocumentReport.AddTypographySymbol("K", "shape", FontVariants.Subscript,""), new Paragraph(new Run(model.Kshape.ToString("F3"))), new Paragraph(new Run("-")));
                // Stresses are converted to N/mm² and printed with two decimals. The unit cell is
                // itself built by AddTypographySymbol, with N/mm as base and 2 as superscript. A
                // yield stress of 355 MPa equals 355 N/mm² and prints as 355.00.
                FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Servo cylinder yield stress")), FlowDocumentReport.AddTypographySymbol("σ", "y_cyl", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaYCyl.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));
                // The test pressure follows the bar and F2 format of the servo pressures, so 375
                // bar prints as 375.00.
                FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Test pressure")), FlowDocumentReport.AddTypographySymbol("P", "test", FontVariants.Subscript,""), new Paragraph(new Run(model.Ptest.ConvertTo(Brix.Units.Pressure.Bar).ToString("F2"))), new Paragraph(new Run("bar")));

                // This check is nested inside the hub-servo branch, so clamping bolt rows need
                // both IsServoLocatedInHub and IsClampingBoltsRelevant. The rows are appended to
                // t2 after a spacer, a caption and a spacer.
                if (model.IsClampingBoltsRelevant == true)
                {
                    FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Clamping bolts")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                    // The M-number is interpolated as stored, with no fixed decimals and no unit.
                    // The bolt count a few rows below uses F3, so 12 bolts show as 12.000.
                    FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Clamping bolts M-number")), FlowDocumentReport.AddTypographySymbol("M", "cblt", FontVariants.Subscript,""), new Paragraph(new Run($"{model.Mcblt}")), new Paragraph(new Run(string.Empty)));
                    // The minimum bolt diameter is converted to millimetres. A 20.1 mm diameter
                    // prints as 20.100.
                    FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Minimum bolt diameter")), FlowDocumentReport.AddTypographySymbol("D", "cblt", FontVariants.Subscript,""), new Paragraph(new Run(model.Dcblt.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Number of clamping bolts")), FlowDocumentReport.AddTypographySymbol("N", "cblt", FontVariants.Subscript,""), new Paragraph(new Run(model.Ncblt.ToString("F3"))), new Paragraph(new Run("-")));
                    // The load factor is dimensionless, printed with F3 and marked with a dash in
                    // the unit cell.
                    FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Bolt load factor")), FlowDocumentReport.AddTypographySymbol("K", "cblt", FontVariants.Subscript,""), new Paragraph(new Run(model.Kcblt.ToString("F3"))), new Paragraph(new Run("-")));
                    FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Bolt yield strength")), FlowDocumentReport.AddTypographySymbol("σ", "y_cblt", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaYCblt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript,""));
                    // Pretension uses the same N/mm² conversion, F2 format and superscript unit
                    // cell as the yield strength row above it.
                    FlowDocumentReport.AddTableRow(t2, new Paragraph(new Run("Bolt pretension strength")), FlowDocumentReport.AddTypographySymbol("σ", "0_cblt", FontVariants.Subscript,""), new Paragraph(new Run(model.Sigma0Cblt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript, ""));
                }
            }

            //Blade Bolts / Shear Pin
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            // Blade Bolts / Shear Pin is written for every input set, with no flag around it. Its
            // rows go into t3, which holds both the blade bolt group and the shear pin group.
            FlowDocumentReport.WriteText(doc, "Blade Bolts / Shear Pin", true);
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            var t3 = new System.Windows.Documents.Table();
            CreateInputTable(doc, t3);

            // This caption and the spacer after it open the blade bolt group, using the same shape
            // as the General group in t.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Blade bolts")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            // Mbb is interpolated as stored, with no symbol or unit, like the clamping bolt
            // M-number.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Bolt M-number")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.Mbb}")), new Paragraph(new Run(string.Empty)));
            // This flag prints as True or False. It decides whether the thread pitch row follows.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Specify bolt thread pitch?")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run( $"{model.SpecifyBoltThreadPitch}")), new Paragraph(new Run(string.Empty)));
            // A thread pitch row is added only when SpecifyBoltThreadPitch is true. Otherwise the
            // flag row above reads False, and the next row is the shank diameter.
            if (model.SpecifyBoltThreadPitch == true)
            {
                // The pitch is converted to millimetres but formatted with plain ToString(). The
                // general format drops trailing zeros, so 3 mm prints as 3 and 3.5 mm as 3.5.
                FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Bolt thread pitch")), FlowDocumentReport.AddTypographySymbol("Pitch", "bb", FontVariants.Subscript,""), new Paragraph(new Run(model.Pitchbb.ConvertTo(Brix.Units.Length.Millimeter).ToString())), new Paragraph(new Run("mm")));
            }
            // The shank diameter is converted to millimetres with F3. A 48 mm shank prints as
            // 48.000.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Minimum bolt shank diameter")), FlowDocumentReport.AddTypographySymbol("D", "bb_shank", FontVariants.Subscript,""), new Paragraph(new Run(model.DbbShank.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // Forward and aft bolt counts are listed in separate rows. Each count is formatted
            // with F3, so 6 prints as 6.000.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Number of bolts fwd side")), FlowDocumentReport.AddTypographySymbol("N", "bb_fwd", FontVariants.Subscript,""), new Paragraph(new Run(model.NbbFwd.ToString("F3"))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Number of bolts aft side")), FlowDocumentReport.AddTypographySymbol("N", "bb_aft", FontVariants.Subscript,""), new Paragraph(new Run(model.NbbAft.ToString("F3"))), new Paragraph(new Run("-")));
            // The bolt pitch circle diameter is converted to millimetres. Its symbol is PCD with
            // bb as subscript.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Bolt pitch circle diameter")), FlowDocumentReport.AddTypographySymbol("PCD", "bb", FontVariants.Subscript,""), new Paragraph(new Run(model.PCDbb.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // Rtilt is a distance and is converted to millimetres with F3 like the other hub
            // dimensions.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Distance from spindle axis to tilting line")), FlowDocumentReport.AddTypographySymbol("R", "tilt", FontVariants.Subscript,""), new Paragraph(new Run(model.Rtilt.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // ToString with an empty format string uses the general format, so this cell reads the
            // same as plain interpolation would.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Thread type of blade bolt")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.BladeBoltThreadType.ToString("")}")), new Paragraph(new Run(string.Empty)));
            // The fatigue strength is converted to N/mm² with two decimals, the same as the yield
            // and pretension rows after it.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Bolt fatigue strength")), FlowDocumentReport.AddTypographySymbol("U", "bb", FontVariants.Subscript,""), new Paragraph(new Run(model.Ubb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript, ""));
            // The friction coefficient is dimensionless and printed with F3, so 0.15 prints as
            // 0.150.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Friction coefficient, blade flange/crank disk")), FlowDocumentReport.AddTypographySymbol("μ", "bb", FontVariants.Subscript,""), new Paragraph(new Run(model.Mubb.ToString("F3"))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Bolt yield strength")), FlowDocumentReport.AddTypographySymbol("σ", "y_bb", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaYBb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Bolt pretension strength")), FlowDocumentReport.AddTypographySymbol("σ", "0_bb", FontVariants.Subscript,""), new Paragraph(new Run(model.Sigma0Bb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));

            // Shear pin data continues in t3 after a spacer, a caption and a spacer, not in a new
            // table. This matches the combined heading written for this section.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Shear pin")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            // Outer and inner shear pin diameters are both converted to millimetres with F3. A
            // solid pin shows its inner diameter as 0.000.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Diameter of shear pin")), FlowDocumentReport.AddTypographySymbol("D", "ShPin", FontVariants.Subscript,""), new Paragraph(new Run(model.DshPin.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Inner diameter of shear pin")), FlowDocumentReport.AddTypographySymbol("D", "ShPin_i", FontVariants.Subscript,""), new Paragraph(new Run(model.DshPin_i.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // The number of pins per blade is a count formatted with F3, so 2 prints as 2.000.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Number of shear pins per blade")), FlowDocumentReport.AddTypographySymbol("N", "ShPin", FontVariants.Subscript,""), new Paragraph(new Run(model.NshPin.ToString("F3"))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Pitch diameter")), FlowDocumentReport.AddTypographySymbol("PCD", "ShPin", FontVariants.Subscript,""), new Paragraph(new Run(model.PCDshPin.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // The shear pin yield strength ends t3. It uses the N/mm² conversion and F2 format
            // shared by all strength rows.
            FlowDocumentReport.AddTableRow(t3, new Paragraph(new Run("Shear pin yield strength")), FlowDocumentReport.AddTypographySymbol("σ", "y_ShPin", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaY_ShPin.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));

            //Propeller Hub / Blade Carrier
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            // The Propeller Hub / Blade Carrier section is always written, in table t4.
            FlowDocumentReport.WriteText(doc, "Propeller Hub / Blade Carrier", true);
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            var t4 = new System.Windows.Documents.Table();
            CreateInputTable(doc, t4);

            // t4 has no caption row and starts with the hub material, interpolated as stored with
            // no symbol or unit.
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Propeller hub material")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.HubMaterial}")), new Paragraph(new Run(string.Empty)));
            // All four bearing dimensions, outer and inner diameter, breadth and thickness, are
            // converted to millimetres with F3. A breadth of 0.12 m prints as 120.000.
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Outer diameter of bearing")), FlowDocumentReport.AddTypographySymbol("D", "blc", FontVariants.Subscript, ""), new Paragraph(new Run(model.Dblc.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Inner diameter of bearing")), FlowDocumentReport.AddTypographySymbol("D", "blc_i", FontVariants.Subscript, ""), new Paragraph(new Run(model.Dblc_i.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Breadth of bearing")), FlowDocumentReport.AddTypographySymbol("B", "blc", FontVariants.Subscript, ""), new Paragraph(new Run(model.Bblc.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Thickness of bearing")), FlowDocumentReport.AddTypographySymbol("T", "blc", FontVariants.Subscript, ""), new Paragraph(new Run(model.Tblc.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // Chcr is dimensionless and printed with F3, so 0.4 prints as 0.400.
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Part of crank disk height exposed to friction loss")), FlowDocumentReport.AddTypographySymbol("Ch", "cr", FontVariants.Subscript,""), new Paragraph(new Run(model.Chcr.ToString("F3"))), new Paragraph(new Run("-")));
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Friction coefficient in bearings")), FlowDocumentReport.AddTypographySymbol("μ", "blb", FontVariants.Subscript,""), new Paragraph(new Run(model.Mublc.ToString("F3"))), new Paragraph(new Run("-")));
            // Notch location and notch type are interpolated settings with no symbol or unit.
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Notch location")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.LocBlcNotch}")), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Notch type")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.NotchTypeBladeCarrier}")), new Paragraph(new Run(string.Empty)));
            // The notch radius is converted to millimetres. A radius of 5 mm prints as 5.000.
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Notch radius")), FlowDocumentReport.AddTypographySymbol("rf", "blc", FontVariants.Subscript, ""), new Paragraph(new Run(model.Rfblc.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // Roughness is formatted as stored with F3 beside a μm label, with no ConvertTo. A
            // value of 1.6 prints as 1.600.
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Surface roughness in notch")), FlowDocumentReport.AddTypographySymbol("Ra", "blc", FontVariants.Subscript,""), new Paragraph(new Run(model.Rablc.ToString("F3"))), new Paragraph(new Run("μm")));
            // Yield and tensile strength of the blade carrier both use N/mm² with two decimals.
            // They close t4.
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Yield strength")), FlowDocumentReport.AddTypographySymbol("σ", "y_blc", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaY_blc.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));
            FlowDocumentReport.AddTableRow(t4, new Paragraph(new Run("Tensile strength")), FlowDocumentReport.AddTypographySymbol("σ", "u_blc", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaU_blc.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));

            //Crank pin
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            // The Crank pin section is always written, in table t5.
            FlowDocumentReport.WriteText(doc, "Crank pin", true);
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            var t5 = new System.Windows.Documents.Table();
            CreateInputTable(doc, t5);

            // The first three rows, position, material and type, are interpolated settings with
            // empty symbol and unit cells.
            FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Crank pin position")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.CrankPinPosition}")), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Crank pin material")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.MaterialOfCrankPin}")), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Type of crank pin")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.TypeOfCrankPin}")), new Paragraph(new Run(string.Empty)));
            // Diameter and height are converted to millimetres with F3. A 140 mm pin diameter
            // prints as 140.000.
            FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Diameter")), FlowDocumentReport.AddTypographySymbol("D", "crp", FontVariants.Subscript,""), new Paragraph(new Run(model.Dcrp.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Height")), FlowDocumentReport.AddTypographySymbol("H", "crp", FontVariants.Subscript, ""), new Paragraph(new Run(model.Hcrp.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // The crank pin radius is a length converted to millimetres. Its symbol is R with crp
            // as subscript.
            FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Crank pin radius")), FlowDocumentReport.AddTypographySymbol("R", "crp", FontVariants.Subscript,""), new Paragraph(new Run(model.Rcrp.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // Fillet roughness is printed as stored with F3 in μm, like the notch roughness in the
            // hub table.
            FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Surface roughness in fillet")), FlowDocumentReport.AddTypographySymbol("Ra", "crp", FontVariants.Subscript, ""), new Paragraph(new Run(model.Racrp.ToString("F3"))), new Paragraph(new Run("μm")));
            FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Fillet radius")), FlowDocumentReport.AddTypographySymbol("rf", "crp", FontVariants.Subscript, ""), new Paragraph(new Run(model.Rfcrp.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // Angles are converted to degrees before formatting. An angle of 0.5 rad converts to
            // about 28.6479 and prints as 28.648.
            FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Crank pin angle at MCR")), FlowDocumentReport.AddTypographySymbol("φ", "MCR", FontVariants.Subscript, ""), new Paragraph(new Run(model.PhiMcr.ConvertTo(Brix.Units.Angle.Degree).ToString("F3"))), new Paragraph(new Run("deg")));
            // The mechanical stop angle is listed only when IsReliefValveForExternalLoad is true.
            // That is the same model flag printed in the Servo table, so the two rows always
            // agree.
            if (model.IsReliefValveForExternalLoad == true)
            {
                FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Crank pin angle at mechanical stop")), FlowDocumentReport.AddTypographySymbol("φ", "Mech", FontVariants.Subscript, ""), new Paragraph(new Run(model.PhiMech.ConvertTo(Brix.Units.Angle.Degree).ToString("F3"))), new Paragraph(new Run("deg")));
            }
            // Yield and tensile strength of the crank pin use N/mm² with F2 and close t5.
            FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Yield strength")), FlowDocumentReport.AddTypographySymbol("σ", "y_crp", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaYCrp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));
            FlowDocumentReport.AddTableRow(t5, new Paragraph(new Run("Tensile strength")), FlowDocumentReport.AddTypographySymbol("σ", "u_crp", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaUCrp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));

            //Guide Block / Retaining Wall
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            // The Guide Block / Retaining Wall section is always written, in table t6.
            FlowDocumentReport.WriteText(doc, "Guide Block / Retaining Wall", true);
            FlowDocumentReport.WriteText(doc, string.Empty, true);
            var t6 = new System.Windows.Documents.Table();
            CreateInputTable(doc, t6);

            // This table opens with a spacer row before the Guide block caption, unlike t3 and t7,
            // which start with their caption.
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Guide block")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            // The effective breadth and height of the guide block are converted to millimetres
            // with F3.
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Effective breadth of guide block")), FlowDocumentReport.AddTypographySymbol("B", "gb", FontVariants.Subscript,""), new Paragraph(new Run(model.Bgb.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Effective height of guide block")), FlowDocumentReport.AddTypographySymbol("H", "gb", FontVariants.Subscript,""), new Paragraph(new Run(model.Hgb.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // The guide block yield strength uses the N/mm² conversion and F2 format.
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Yield strength")), FlowDocumentReport.AddTypographySymbol("σ", "y_gb", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaYGb.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));

            // A spacer, a caption and a spacer separate the retaining wall group from the guide
            // block rows inside t6.
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Retaining wall")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
            // The retaining wall material is interpolated as stored, with no symbol or unit.
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Material of retaining wall")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.MaterialOfRetainingWall}")), new Paragraph(new Run(string.Empty)));
            // Thickness, height and fillet radius are all converted to millimetres with F3. A 35
            // mm root thickness prints as 35.000.
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Effective root thickness")), FlowDocumentReport.AddTypographySymbol("T", "rw", FontVariants.Subscript,""), new Paragraph(new Run(model.Trw.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Height")), FlowDocumentReport.AddTypographySymbol("H", "rw", FontVariants.Subscript, ""), new Paragraph(new Run(model.Hrw.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Fillet radius")), FlowDocumentReport.AddTypographySymbol("rf", "rw", FontVariants.Subscript, ""), new Paragraph(new Run(model.Rfrw.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
            // The symbol is built as R with arw as subscript. Roughness is printed as stored with
            // F3 in μm.
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Surface roughness of retaining wall in fillet")), FlowDocumentReport.AddTypographySymbol("R", "arw", FontVariants.Subscript,""), new Paragraph(new Run(model.Rarw.ToString("F3"))), new Paragraph(new Run("μm")));
            // Yield and tensile strength of the retaining wall use N/mm² with F2. When the push
            // pull rod section is skipped, these are the last rows of the input data.
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Yield strength")), FlowDocumentReport.AddTypographySymbol("σ", "y_rw", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaY_rw.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));
            FlowDocumentReport.AddTableRow(t6, new Paragraph(new Run("Tensile strength")), FlowDocumentReport.AddTypographySymbol("σ", "u_rw", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaU_rw.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));

            // Push pull rod
            if (model.IsPushPullRodRelevant == true)
            {
                // The whole Push pull rod section, heading and table t7 included, is written only
                // when IsPushPullRodRelevant compares equal to true. Each sub-block inside has its
                // own flag, and all of them are skipped along with the section.
                FlowDocumentReport.WriteText(doc, string.Empty, true);
                FlowDocumentReport.WriteText(doc, "Push pull rod", true);
                FlowDocumentReport.WriteText(doc, string.Empty, true);
                var t7 = new System.Windows.Documents.Table();
                CreateInputTable(doc, t7);

                // The Main caption and spacer open the general rod data that every written push
                // pull rod section contains.
                FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Main")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Material of push pull rod")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.MaterialOfPushPullRod}")), new Paragraph(new Run(string.Empty)));
                // The other settings are interpolated, but the load type passes its runtime type
                // and value to ReflectionHelper.GetEnumDescription and prints the DisplayName of
                // the result.
                FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Normal loading of push pull rod")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(ReflectionHelper.GetEnumDescription(model.PpLoadType.GetType(), model.PpLoadType).DisplayName)), new Paragraph(new Run(string.Empty)));
                // The buckling length is converted to millimetres. A 1.2 m span prints as
                // 1200.000.
                FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Maximum length between push pull rod support points")), FlowDocumentReport.AddTypographySymbol("L", "pp_buckl", FontVariants.Subscript,""), new Paragraph(new Run(model.LppBuckl.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                // The representative outer and inner buckling diameters are converted to
                // millimetres with F3.
                FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Representative diameter for buckling")), FlowDocumentReport.AddTypographySymbol("D", "pp", FontVariants.Subscript, ""), new Paragraph(new Run(model.Dpp.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Representative inner diameter for buckling")), FlowDocumentReport.AddTypographySymbol("Di", "pp", FontVariants.Subscript,""), new Paragraph(new Run(model.Dipp.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                // The minimum diameter and its inner diameter are both shown in millimetres with
                // F3.
                FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Minimum diameter")), FlowDocumentReport.AddTypographySymbol("D", "pp_min", FontVariants.Subscript,""), new Paragraph(new Run(model.DppMin.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Inner diameter (in way of minimum diameter)")), FlowDocumentReport.AddTypographySymbol("Di", "pp_min", FontVariants.Subscript,""), new Paragraph(new Run(model.DippMin.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                // Yield and tensile strength of the rod use N/mm² with F2.
                FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Yield strength")), FlowDocumentReport.AddTypographySymbol("σ", "y_pp", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaYPp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));
                FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Tensile strength")), FlowDocumentReport.AddTypographySymbol("σ", "u_pp", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaU_pp.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));

                // The notch block is added only when IsRelevantPpNotch is true. The first data row
                // of the block prints that same flag, so inside this branch it always reads True.
                // The weld, bolted flange, threaded connection and shrink-fit blocks follow the
                // same pattern, each with its own flag.
                if (model.IsRelevantPpNotch == true)
                {
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Notch data (rod or sleeve)")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Is notch data relevant")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.IsRelevantPpNotch}")), new Paragraph(new Run(string.Empty)));
                    // PprodFatLoc is interpolated as stored, with no symbol or unit.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Notch location")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.PprodFatLoc}")), new Paragraph(new Run(string.Empty)));
                    // The notch diameter, shoulder diameter and inner notch diameter are all
                    // converted to millimetres with F3.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Minimum diameter in way of notch")), FlowDocumentReport.AddTypographySymbol("D", "notch_pp", FontVariants.Subscript,""), new Paragraph(new Run(model.DnotchPp.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Shoulder diameter")), FlowDocumentReport.AddTypographySymbol("D", "pps", FontVariants.Subscript, ""), new Paragraph(new Run(model.Dpps.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Inner diameter in way of notch")), FlowDocumentReport.AddTypographySymbol("Di", "notch_pp", FontVariants.Subscript,""), new Paragraph(new Run(model.DinotchPp.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    // The sleeve tensile strength uses N/mm² with F2, like the rod strengths
                    // above.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Tensile strength of sleeve")), FlowDocumentReport.AddTypographySymbol("σ", "u_sleeve", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaUSleeveNotch.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Type of notch")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.NotchTypePushPullRod}")), new Paragraph(new Run(string.Empty)));
                    // The notch radius is converted to millimetres. Its symbol is Rf with pp as
                    // subscript.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Notch radius")), FlowDocumentReport.AddTypographySymbol("Rf", "pp", FontVariants.Subscript, ""), new Paragraph(new Run(model.Rfpp.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    // Roughness in the fillet is printed as stored with F3 beside μm.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Surface roughness of push pull rod in fillet")), FlowDocumentReport.AddTypographySymbol("Ra", "pp", FontVariants.Subscript,""), new Paragraph(new Run(model.Rapp.ToString("F3"))), new Paragraph(new Run("μm")));
                }

                // The weld block does not depend on the notch block. Any mix of the five
                // sub-blocks can appear, and each is appended to t7 in a fixed order: notch, weld,
                // bolted flange, threaded connection, shrink-fit.
                if (model.IsRelevantPpWeld == true)
                {
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Weld data")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Is weld data relevant")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.IsRelevantPpWeld}")), new Paragraph(new Run(string.Empty)));
                    // Weld type and weld class are interpolated settings with no symbol or unit.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Type of Weld")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.WeldType}")), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Weld class")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.WeldClass}")), new Paragraph(new Run(string.Empty)));
                    // The outer and inner rod diameters at the weld are converted to millimetres
                    // with F3.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Diameter of push pull rod in way of weld")), FlowDocumentReport.AddTypographySymbol("D", "weld_pp", FontVariants.Subscript,""), new Paragraph(new Run(model.DweldPp.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Inner diameter of push pull rod in way of weld")), FlowDocumentReport.AddTypographySymbol("Di", "weld_pp", FontVariants.Subscript,""), new Paragraph(new Run(model.DiweldPp.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                }

                // The bolted flange rows follow the same spacer, caption, spacer shape and are
                // appended to t7 only when their flag is true.
                if (model.IsRelevantPpBoltedFlange == true)
                {
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Bolted flange")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Is bolted flange relevant")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.IsRelevantPpBoltedFlange}")), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Number of flange bolts")), FlowDocumentReport.AddTypographySymbol("N", "ppFlBolt", FontVariants.Subscript,""), new Paragraph(new Run($"{model.Mflbolt}")), new Paragraph(new Run("-")));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Flange bolts M-number")), FlowDocumentReport.AddTypographySymbol("M", "flbolt", FontVariants.Subscript,""), new Paragraph(new Run($"{model.Mflbolt}")), new Paragraph(new Run(string.Empty)));
                    // The minimum-section bolt diameter is converted to millimetres. A 24 mm bolt
                    // prints as 24.000.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Flange bolt diameter (minimum section)")), FlowDocumentReport.AddTypographySymbol("D", "pp_flbolt", FontVariants.Subscript,""), new Paragraph(new Run(model.Dpp_flbolt.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    // The load sharing factor is dimensionless and printed with F3 with a dash.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Flange bolt load sharing factor")), FlowDocumentReport.AddTypographySymbol("K", "pp_flbolt", FontVariants.Subscript,""), new Paragraph(new Run(model.KppFlbolt.ToString("F3"))), new Paragraph(new Run("-")));
                    // Yield and pretension strength of the flange bolts use N/mm² with F2.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Yield strength")), FlowDocumentReport.AddTypographySymbol("σ", "y_pp_flbolt", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaY_pp_flbolt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Pretension strength")), FlowDocumentReport.AddTypographySymbol("σ", "0_pp_flbolt", FontVariants.Subscript,""), new Paragraph(new Run(model.Sigma0PpFlbolt.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript, ""));
                }

                // The threaded connection block is added only when its own flag is true, after the
                // bolted flange rows if those were written.
                if (model.IsRelevantPpThreadedConnection == true)
                {
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Threaded connection")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Is threaded connection relevant")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.IsRelevantPpThreadedConnection}")), new Paragraph(new Run(string.Empty)));
                    // The outer member diameter, thread diameter and inner diameter at the thread
                    // are all converted to millimetres with F3.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Diameter of outer member in way of thread")), FlowDocumentReport.AddTypographySymbol("Do", "pp_thr", FontVariants.Subscript,""), new Paragraph(new Run(model.DoppThr.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Thread diameter")), FlowDocumentReport.AddTypographySymbol("D", "pp_thr", FontVariants.Subscript,""), new Paragraph(new Run(model.DppThr.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Inner diameter in way of thread")), FlowDocumentReport.AddTypographySymbol("Di", "pp_thr", FontVariants.Subscript,""), new Paragraph(new Run(model.DippThr.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    // The thread length is converted to millimetres. A 60 mm engagement prints as
                    // 60.000.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Thread length")), FlowDocumentReport.AddTypographySymbol("L", "pp_thr", FontVariants.Subscript,""), new Paragraph(new Run(model.LppThr.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    // The sleeve yield strength uses N/mm² with F2 and closes the threaded
                    // connection block.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Yield strength of sleeve")), FlowDocumentReport.AddTypographySymbol("σ", "y_sleeve", FontVariants.Subscript,""), new Paragraph(new Run(model.SigmaYSleeve.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F2"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript, ""));
                }

                // The shrink-fit block is the last optional group in t7 and is written only when
                // its flag is true.
                if (model.IsRelevantPpShrinkFitToCrosshead == true)
                {
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Shrink-fit to crosshead")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)));

                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Is shrink-fit to crosshead relevant")), new Paragraph(new Run(string.Empty)), new Paragraph(new Run($"{model.IsRelevantPpShrinkFitToCrosshead}")), new Paragraph(new Run(string.Empty)));
                    // The cross head shrinkage diameter and thickness are converted to millimetres
                    // with F3.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Effective shrinkage diameter of cross head")), FlowDocumentReport.AddTypographySymbol("D", "cross", FontVariants.Subscript,""), new Paragraph(new Run(model.Dcross.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Effective shrinkage thickness of cross head")), FlowDocumentReport.AddTypographySymbol("T", "cross", FontVariants.Subscript,""), new Paragraph(new Run(model.Tcross.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    // The rod diameter and inner diameter at the cross head are both shown in
                    // millimetres with F3.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Diameter of push pull rod in way of cross head")), FlowDocumentReport.AddTypographySymbol("D", "ppconn", FontVariants.Subscript,""), new Paragraph(new Run(model.DppConn.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Inner diameter in way of cross head")), FlowDocumentReport.AddTypographySymbol("Di", "ppconn", FontVariants.Subscript,""), new Paragraph(new Run(model.DiPpconn.ConvertTo(Brix.Units.Length.Millimeter).ToString("F3"))), new Paragraph(new Run("mm")));
                    // The modulus is converted through the same N/mm² unit as the stresses but
                    // formatted with F3. A modulus of 206,000 N/mm² prints as 206000.000.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Modulus of elasticity for cross head")), FlowDocumentReport.AddTypographySymbol("E", "cross", FontVariants.Subscript,""), new Paragraph(new Run(model.Ecross.ConvertTo(VibratoryStress.NewtonPerMilimeterSquared).ToString("F3"))), FlowDocumentReport.AddTypographySymbol("N/mm", "2", System.Windows.FontVariants.Superscript,""));
                    // Delta is interpolated as stored beside an mm label, with no ConvertTo and no
                    // fixed decimal count.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Specified minimum interference (shrinkage)")), new Paragraph(new Run("δ")), new Paragraph(new Run($"{model.Delta}")), new Paragraph(new Run("mm")));
                    // Poisson's ratios for the cross head and the rod are dimensionless and
                    // printed with F3, so 0.3 prints as 0.300.
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Poisson's ratio for cross head")), FlowDocumentReport.AddTypographySymbol("ν", "cross", FontVariants.Subscript,""), new Paragraph(new Run(model.NuCross.ToString("F3"))), new Paragraph(new Run("-")));
                    FlowDocumentReport.AddTableRow(t7, new Paragraph(new Run("Poisson's ratio for push pull rod")), FlowDocumentReport.AddTypographySymbol("ν", "pp", FontVariants.Subscript,""), new Paragraph(new Run(model.NuPp.ToString("F3"))), new Paragraph(new Run("-")));
                }
            }
            // A final empty line follows whichever table was written last: t6 when the push pull
            // rod section is skipped, t7 otherwise.
            FlowDocumentReport.WriteText(doc, string.Empty, true);
        }
    }
}
