/*
 * Builds the engine and material sections of a WPF FlowDocument report from Model.Engine,
 * Model.Geometry and Model.Material. Each of the three methods appends a heading and one or more
 * tables to the same FlowDocument's Blocks, so the sections appear in the order the methods are
 * called. Most numeric values go through CalculationContext.GetDisplayUnitAmount2 and are
 * formatted with a fixed number of decimals. Their unit label comes from
 * CalculationContext.GetUnitName for the quantity's runtime type. The isMELVENIX and isCIMAC flags
 * decide which optional rows appear, together with engine type, crankshaft type, cylinder
 * configuration and surface hardening.
 */
using System;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media.TextFormatting;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.TorsionalVibration.Model;
using HorizontalAlignment = System.Windows.HorizontalAlignment;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    public partial class CalculationResult
    {
        /// <summary>
        /// Writes the "Principle engine data" heading and a three-column table (label, value, unit)
        /// with one row per engine quantity. Valve-timing rows after exhaust start are added only
        /// for four-stroke engines.
        /// </summary>
        private void AddEngineData(FlowDocument builder)
        {
            // The widths add up to 310 + 248 + 62 = 620 units. The other tables in this class also
            // come to about 620 (336 + 252 + 32, 180 + 440, and 360 + 42 + 155 + 62 = 619), so the
            // sections have roughly the same width.
            const double firstColumnWidth = 310; 
            const double secondColumnWidth = 248;
            const double thirdColumnWidth = 62;

            // The heading is appended before the table, so it sits directly above it in the
            // document.
            FlowDocumentReport.WriteText(builder, "Principle engine data", true);
            
            // The table goes into the document at once and is filled afterwards. The document
            // holds the same Table object, so rows added later still show up in the report.
            var tableContent = new Table();
            builder.Blocks.Add(tableContent);
            tableContent.Columns.Add(new TableColumn());
            tableContent.Columns.Add(new TableColumn());
            tableContent.Columns.Add(new TableColumn());
            tableContent.Columns[0].Width = new GridLength(firstColumnWidth);
            tableContent.Columns[1].Width = new GridLength(secondColumnWidth);
            tableContent.Columns[2].Width = new GridLength(thirdColumnWidth);
            // WPF tables keep their rows inside row groups, so one empty group is created before
            // any row is added.
            tableContent.RowGroups.Add(new TableRowGroup());
            // Only FourStroke maps to "Four stroke". Every other engine type value is labelled
            // "Two stroke".
            var type = Model.Engine.Type == Utility.EngineType.FourStroke ? "Four stroke" : "Two stroke";
            // Rows with no physical unit pass string.Empty as the third cell, so every row has
            // exactly three cells to match the three columns.
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Engine type",  type , string.Empty});

            // Each row here follows the same pattern. The stored quantity goes through
            // GetDisplayUnitAmount2, is formatted with F1 (for example 12.36 becomes "12.4" in the
            // current culture), and is paired with the unit name for the quantity's type.
            var firingAngleBetweenBanks = CalculationContext.GetDisplayUnitAmount2(Model.Engine.FiringAngleBetweenBanks).ToString("F1");
            var firingAngleBetweenBanksUnit = CalculationContext.GetUnitName(Model.Engine.FiringAngleBetweenBanks.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Firing angle between banks",  firingAngleBetweenBanks , firingAngleBetweenBanksUnit});

            var cylinderDiameter = CalculationContext.GetDisplayUnitAmount2(Model.Engine.CylinderDiameter).ToString("F1");
            var cylinderDiameterUnit = CalculationContext.GetUnitName(Model.Engine.CylinderDiameter.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Cylinder diameter",  cylinderDiameter , cylinderDiameterUnit});

            var strokeName = CalculationContext.GetDisplayUnitAmount2(Model.Engine.Stroke).ToString("F1");
            var strokeUnit = CalculationContext.GetUnitName(Model.Engine.Stroke.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Length of stroke",  strokeName , strokeUnit});

            // The connecting rod length is formatted with two decimals instead of one, for example
            // 2.456 becomes "2.46".
            var connectingrodLength = CalculationContext.GetDisplayUnitAmount2(Model.Engine.ConnectingRodLength).ToString("F2");
            var connectingrodLengthUnit = CalculationContext.GetUnitName(Model.Engine.ConnectingRodLength.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Connecting rod length",  connectingrodLength , connectingrodLengthUnit});

            // The compression ratio is printed as a raw number with no unit conversion, using
            // three decimals, so 14.5 becomes "14.500".
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Compression ratio",  Model.Engine.CompressionRatio.ToString("F3"), string.Empty});

            var crankshaftMassCylinder = CalculationContext.GetDisplayUnitAmount2(Model.Engine.CrankshaftMassCylinder).ToString("F1");
            var crankshaftMassCylinderUnit = CalculationContext.GetUnitName(Model.Engine.CrankshaftMassCylinder.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Reciprocating mass (per cyl.)",  crankshaftMassCylinder , crankshaftMassCylinderUnit});

            // The amount is kept numeric here and formatted with F2 inside the interpolated string
            // on the row. The resulting text is the same as with the direct ToString calls in the
            // other rows.
            var chargeAirPressure = CalculationContext.GetDisplayUnitAmount2(Model.Engine.ChargeAirPressure);
            var chargeAirPressureUnit = CalculationContext.GetUnitName(Model.Engine.ChargeAirPressure.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Charge air pressure (abs)",  $"{chargeAirPressure.ToString("F2")}" , chargeAirPressureUnit});

            var chargeAirTemp = CalculationContext.GetDisplayUnitAmount2(Model.Engine.ChargeAirTemp).ToString("F1");
            var chargeAirTempUnit = CalculationContext.GetUnitName(Model.Engine.ChargeAirTemp.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Charge air temp. (after cooler)",  chargeAirTemp , chargeAirTempUnit});

            var engineSpeed = CalculationContext.GetDisplayUnitAmount2(Model.Engine.Speed).ToString("F1");
            var engineSpeedUnit = CalculationContext.GetUnitName(Model.Engine.Speed.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Engine speed (at MCR)",  engineSpeed , engineSpeedUnit});

            var power = CalculationContext.GetDisplayUnitAmount2(Model.Engine.Power).ToString("F2");
            var powerUnit = CalculationContext.GetUnitName(Model.Engine.Power.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Shaft power (per cyl.)",  power , powerUnit});

            var maxCylinderPressure = CalculationContext.GetDisplayUnitAmount2(Model.Engine.MaxCylinderPressure).ToString("F2");
            var maxCylinderPressureUnit = CalculationContext.GetUnitName(Model.Engine.MaxCylinderPressure.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Max. cyl. pressure (at MCR)", maxCylinderPressure, maxCylinderPressureUnit});

            var maxCompPressure = CalculationContext.GetDisplayUnitAmount2(Model.Engine.MaxCompPressure).ToString("F2");
            var maxCompPressureUnit = CalculationContext.GetUnitName(Model.Engine.MaxCompPressure.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Max. compr. pressure (at MCR)", maxCompPressure, maxCompPressureUnit});
            
            var pressureBelowPiston = CalculationContext.GetDisplayUnitAmount2(Model.Engine.PressureBelowPiston).ToString("F2");
            var pressureBelowPistonUnit = CalculationContext.GetUnitName(Model.Engine.PressureBelowPiston.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Pressure below piston", pressureBelowPiston, pressureBelowPistonUnit});
            
            // The "~40%" in the label is fixed text. The value goes through the same display-unit
            // conversion as the other quantities, and its unit column comes from GetUnitName.
            var thermalEfficiency = CalculationContext.GetDisplayUnitAmount2(Model.Engine.ThermalEfficiency).ToString("F2");
            var thermalEfficiencyUnit = CalculationContext.GetUnitName(Model.Engine.ThermalEfficiency.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Thermal efficiency (~40%)", thermalEfficiency, thermalEfficiencyUnit});
            
            var mechanicalEfficiency = CalculationContext.GetDisplayUnitAmount2(Model.Engine.MechEfficiency).ToString("F2");
            var mechanicalEfficiencyUnit = CalculationContext.GetUnitName(Model.Engine.MechEfficiency.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Mechanical efficiency (~90%)", mechanicalEfficiency, mechanicalEfficiencyUnit});
            
            // The form factor is unitless and printed directly with two decimals, without going
            // through GetDisplayUnitAmount2.
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Form factor (for R.O.H.R)", Model.Engine.FormFactorHeatRelease.ToString("F2"), string.Empty});
            
            // The crank angle rows V1 to V5 are printed exactly as their display amounts come
            // back. The sign convention (negative before firing TDC, FTDC = 0) is stated only in
            // the label text.
            var ignitionAngle = CalculationContext.GetDisplayUnitAmount2(Model.Engine.IgnitionAngle).ToString("F1");
            var ignitionAngleUnit = CalculationContext.GetUnitName(Model.Engine.IgnitionAngle.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Ignition angle (neg. before FTDC) V1", ignitionAngle, ignitionAngleUnit});
            
            var engineEndOfCombustion = CalculationContext.GetDisplayUnitAmount2(Model.Engine.EngineEndOfCombustion).ToString("F1");
            var engineEndOfCombustionUnit = CalculationContext.GetUnitName(Model.Engine.EngineEndOfCombustion.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "End of combustion (FTDC=0) V2", engineEndOfCombustion, engineEndOfCombustionUnit});
            
            var exhaustStart = CalculationContext.GetDisplayUnitAmount2(Model.Engine.ExhaustStart).ToString("F1");
            var exhaustStartUnit = CalculationContext.GetUnitName(Model.Engine.ExhaustStart.GetType());            
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Exhaust starts (FTDC=0) V3", exhaustStart, exhaustStartUnit});

            // Any type other than FourStroke stops the table after the V3 row, so the V4 and V5
            // rows appear only for four-stroke engines.
            if (Model.Engine.Type != Utility.EngineType.FourStroke) return;
            var inletStart = CalculationContext.GetDisplayUnitAmount2(Model.Engine.InletStart).ToString("F1");
            var inletStartUnit = CalculationContext.GetUnitName(Model.Engine.ExhaustStart.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Inlet starts (FTDC=0) V4", inletStart, inletStartUnit});
            
            var exhaustClose = CalculationContext.GetDisplayUnitAmount2(Model.Engine.ExhaustClose).ToString("F1");
            var exhaustCloseUnit = CalculationContext.GetUnitName(Model.Engine.ExhaustClose.GetType());
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Last inlet/exhaust close (FTDC=0) V5", exhaustClose, exhaustCloseUnit});
        }
        /// <summary>
        /// Writes the "Additional engine data" section. The first table holds the rotating masses
        /// and counterweights (depending on the flags), the cylinder count and the firing-interval
        /// kind. A second two-column table follows with the firing order and angles for bank A, and
        /// for bank B when the engine is a vee.
        /// </summary>
        private void AddAdditionalEngineData(FlowDocument builder, bool isMELVENIX, bool isCIMAC)
        {
            const double firstColumnWidth = 336; 
            const double secondColumnWidth = 252;
            const double thirdColumnWidth = 32;

            // The empty line separates this section from the table that was written before it.
            FlowDocumentReport.AppendLine(builder);
            FlowDocumentReport.WriteText(builder, "Additional engine data", true);

            var tableContent = new Table();
            builder.Blocks.Add(tableContent);
            tableContent.Columns.Add(new TableColumn());
            tableContent.Columns.Add(new TableColumn());
            tableContent.Columns.Add(new TableColumn());
            tableContent.Columns[0].Width = new GridLength(firstColumnWidth);
            tableContent.Columns[1].Width = new GridLength(secondColumnWidth);
            tableContent.Columns[2].Width = new GridLength(thirdColumnWidth);
            tableContent.RowGroups.Add(new TableRowGroup());

            // The mass and counterweight rows appear when MELVENIX is chosen, or when CIMAC is not.
            // When both flags are true they still appear, and only CIMAC on its own hides them.
            if (isMELVENIX || !isCIMAC)
            {
                // The masses come from Model.Geometry and are shown with one decimal. When neither
                // flag is set, !isCIMAC is true, so these seven rows appear too.
                var massConrod = CalculationContext.GetDisplayUnitAmount2(Model.Geometry.MassConrod).ToString("F1");
                var massConrodUnit = CalculationContext.GetUnitName(Model.Geometry.MassConrod.GetType());
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Rot. mass of connecting rod (Mrot)", massConrod, massConrodUnit});

                var massCrank1 = CalculationContext.GetDisplayUnitAmount2(Model.Geometry.MassCrank1).ToString("F1");
                var massCrank1Unit = CalculationContext.GetUnitName(Model.Geometry.MassCrank1.GetType());
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Rot. mass of LEFT part of Crank", massCrank1, massCrank1Unit});

                var massCrank2 = CalculationContext.GetDisplayUnitAmount2(Model.Geometry.MassCrank2).ToString("F1");
                var massCrank2Unit = CalculationContext.GetUnitName(Model.Geometry.MassCrank2.GetType());
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Rot. mass of RIGHT part of Crank", massCrank2, massCrank2Unit});
                
                var massCounterWeight1 = CalculationContext.GetDisplayUnitAmount2(Model.Geometry.MassCounterWeight1).ToString("F1");
                var massCounterWeight1Unit = CalculationContext.GetUnitName(Model.Geometry.MassCounterWeight1.GetType());
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Mass of c.weight on forward web (Mcw1)", massCounterWeight1, massCounterWeight1Unit});
                
                var massCounterWeight2 = CalculationContext.GetDisplayUnitAmount2(Model.Geometry.MassCounterWeight2).ToString("F1");
                var massCounterWeight2Unit = CalculationContext.GetUnitName(Model.Geometry.MassCounterWeight2.GetType());
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Mass of c.weight on forward web (Mcw2)", massCounterWeight2, massCounterWeight2Unit});
                
                // The counterweight angles are measured from the crank plane, as the labels say,
                // and are shown in whatever angle unit GetUnitName reports.
                var angleCounterWeight1 = CalculationContext.GetDisplayUnitAmount2(Model.Geometry.AngleCounterWeight1).ToString("F1");
                var angleCounterWeight1Unit = CalculationContext.GetUnitName(Model.Geometry.AngleCounterWeight1.GetType());
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Angular position of Mcw1 (from Crank plane)", angleCounterWeight1, angleCounterWeight1Unit});
                
                var angleCounterWeight2 = CalculationContext.GetDisplayUnitAmount2(Model.Geometry.AngleCounterWeight2).ToString("F1");
                var angleCounterWeight2Unit = CalculationContext.GetUnitName(Model.Geometry.AngleCounterWeight2.GetType());
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Angular position of Mcw2 (from Crank plane)", angleCounterWeight2, angleCounterWeight2Unit});
            }
            // The cylinder count is written with the default integer formatting and has no unit.
            var cylindersPerBank = Model.Engine.CylindersPerBank.ToString();
            FlowDocumentReport.AddTableRow(tableContent, new[] {"Cylinders per bank", cylindersPerBank, string.Empty});

            // Only EngineEqual is shown as "Even". Every other firing-interval value is shown as
            // "Uneven".
            var firingIntervals = Model.Engine.FiringIntervals == GALDALOR.NMCP.CrankShaftFatigue.Model.Utility.EngineFiringIntervals.EngineEqual ? "Even" : "Uneven";
            FlowDocumentReport.AddTableRow(tableContent, new[] {"Firing intervals", firingIntervals, string.Empty});

            // The firing order uses its own two-column table, added to the document after the
            // first one so it follows it directly. The wide second column (180 + 440 = 620) gives
            // room for the sequence text.
            var firingOrderTable = new Table();
            builder.Blocks.Add(firingOrderTable);
            firingOrderTable.Columns.Add(new TableColumn());
            firingOrderTable.Columns.Add(new TableColumn());
            firingOrderTable.Columns[0].Width = new GridLength(180);
            firingOrderTable.Columns[1].Width = new GridLength(440);
            firingOrderTable.RowGroups.Add(new TableRowGroup());

            // The firing order and angle strings are ready-made text held by the class, so they
            // are printed as they are, without any unit conversion.
            FlowDocumentReport.AddTableRow(firingOrderTable, new[] {"Firing order bank A", engineFiringOrderBankA});
            // The empty first cell puts the angles directly under the firing order, in the same
            // column.
            FlowDocumentReport.AddTableRow(firingOrderTable, new[] {string.Empty, engineFiringAngleBankA});

            // Bank B rows are written only for a Vee configuration. Any other configuration ends
            // the section after bank A.
            if (Model.Engine.CylinderConfiguration != Utility.EngineCylinderConfiguration.Vee)
            {
                return;
            }
            FlowDocumentReport.AddTableRow(firingOrderTable, new[] {"Firing order bank B", engineFiringOrderBankB});
            FlowDocumentReport.AddTableRow(firingOrderTable, new[] {string.Empty, engineFiringAngleBankB});
        }
        /// <summary>
        /// Writes the "Material data" section: the material reference text, then a four-column
        /// table of strengths, the production method, stress factors chosen by the flags, and
        /// surface-treatment details chosen by the hardening type.
        /// </summary>
        private void AddMaterialData(FlowDocument builder, bool isMELVENIX, bool isCIMAC)
        {
            const double firstColumnWidth = 360; 
            const double secondColumnWidth = 42;
            const double thirdColumnWidth = 155;
            const double fourthColumnWidth = 62;

            FlowDocumentReport.AppendLine(builder);
            FlowDocumentReport.WriteText(builder, "Material data", true);

            // A SemiBuilt crankshaft lists separate journal and crankpin/web references. Every
            // other crankshaft type lists the single forged reference.
            if (Model.Geometry.Type == Utility.CrankShaftType.SemiBuilt)
            {
                // The runs of spaces pad each label so the reference values start at about the
                // same column in the plain text lines.
                FlowDocumentReport.WriteText(builder, "Journal reference:                      " + Model.Material.SemiJournalRef, false);
                FlowDocumentReport.WriteText(builder, "Crankpin/Web reference:                 " + Model.Material.SemiCrankpinWebRef, false);
            }
            else
            {
                FlowDocumentReport.WriteText(builder, "Reference:                              " + Model.Material.SolidForgedRef, false);                
            }
            
            // The four columns are the label, the symbol, the value and the unit.
            var tableContent = new Table();
            builder.Blocks.Add(tableContent);
            tableContent.Columns.Add(new TableColumn());
            tableContent.Columns.Add(new TableColumn());
            tableContent.Columns.Add(new TableColumn());
            tableContent.Columns.Add(new TableColumn());
            tableContent.Columns[0].Width = new GridLength(firstColumnWidth);
            tableContent.Columns[1].Width = new GridLength(secondColumnWidth);
            tableContent.Columns[2].Width = new GridLength(thirdColumnWidth);
            tableContent.Columns[3].Width = new GridLength(fourthColumnWidth);
            tableContent.RowGroups.Add(new TableRowGroup()); 

            // These rows are built from Paragraph blocks instead of strings so the symbol can
            // carry a subscript. The value goes through GetDisplayUnitAmount2, but the unit cell
            // is fixed "N/mm" with a superscript 2 and is not taken from GetUnitName.
            var getSigmaBCrankpin = CalculationContext.GetDisplayUnitAmount2(Model.Material.SigmaBCrankpin).ToString("F1");
            FlowDocumentReport.AddTableRow(tableContent, new [] { new Paragraph(new Run("Crankpin Minimum tensile strength")), 
                FlowDocumentReport.AddTypographySymbol("σ", "B", FontVariants.Subscript),
                new Paragraph(new Run($"{getSigmaBCrankpin}")),
                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)}); 
            
            var getSigmaYCrankpin = CalculationContext.GetDisplayUnitAmount2(Model.Material.SigmaYCrankpin).ToString("F1");
            FlowDocumentReport.AddTableRow(tableContent, new [] { new Paragraph(new Run("Crankpin Minimum yield strength")),
                FlowDocumentReport.AddTypographySymbol("σ", "Y", FontVariants.Subscript),
                new Paragraph(new Run($"{getSigmaYCrankpin}")),
                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)}); 
            
            var getSigmaBJournal = CalculationContext.GetDisplayUnitAmount2(Model.Material.SigmaBJournal).ToString("F1");
            FlowDocumentReport.AddTableRow(tableContent, new [] { new Paragraph(new Run("Journal Minimum tensile strength")), 
                FlowDocumentReport.AddTypographySymbol("σ", "B", FontVariants.Subscript),
                new Paragraph(new Run($"{getSigmaBJournal}")),
                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)}); 
            
            var getSigmaYJournal = CalculationContext.GetDisplayUnitAmount2(Model.Material.SigmaYJournal).ToString("F1");
            FlowDocumentReport.AddTableRow(tableContent, new [] { new Paragraph(new Run("Journal Minimum yield strength")), 
                FlowDocumentReport.AddTypographySymbol("σ", "Y", FontVariants.Subscript),
                new Paragraph(new Run($"{getSigmaYJournal}")),
                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)}); 

            // The crank web has only a yield strength row. Tensile strength is listed only for the
            // crankpin and the journal.
            var getsigmaYWeb = CalculationContext.GetDisplayUnitAmount2(Model.Material.SigmaYWeb).ToString("F1");
            FlowDocumentReport.AddTableRow(tableContent, new [] { new Paragraph(new Run("Crank Web Minimum yield strength")), 
                FlowDocumentReport.AddTypographySymbol("σ", "Y", FontVariants.Subscript),
                new Paragraph(new Run($"{getsigmaYWeb}")),
                FlowDocumentReport.AddTypographySymbol("N/mm", "2", FontVariants.Superscript)}); 
            // Both texts start out empty so that the rows below are still written if looking up a
            // description fails.
            var productionMethod = string.Empty;
            var surfaceHardening = string.Empty;
            // Both lookups share one try block. If the first one throws, the second is never tried
            // and both stay empty. If only the second throws, the production method keeps its
            // text.
            try
            {
                productionMethod = EnumHelper.Description(Model.Material.ProductionMethod);
                surfaceHardening = EnumHelper.Description(Model.Material.SurfaceHardening);
            }
            catch
            {
                //ignored
            }

            // String rows in this four-column table leave the symbol and unit cells empty.
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Crankshaft production method", string.Empty, productionMethod, string.Empty});
            // The production factor K is shown when CIMAC is chosen, or when MELVENIX is not. This is
            // the reverse of the MELVENIX block below, so with both flags true both sets of rows
            // appear.
            if (isCIMAC || !isMELVENIX)
            {
                // When neither flag is set, K is shown here and the Kb, Kt and roughness rows
                // below are shown too. Only MELVENIX on its own (isMELVENIX true, isCIMAC false)
                // hides K.
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Production factor (K)", string.Empty, Model.Material.K.ToString("F2"), string.Empty});
            }

            if (isMELVENIX || !isCIMAC)
            {
                // These factors are printed with two decimals and no unit. They use the same flag
                // condition as the mass rows in AddAdditionalEngineData.
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Influence on web fillet, bending (Kb)", string.Empty, Model.Material.Kb.ToString("F2"), string.Empty});
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Influence on web fillet, torsion (Kt)", string.Empty, Model.Material.Kt.ToString("F2"), string.Empty});
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Surface roughness factor (fillet)", string.Empty, Model.Material.FRaFillet.ToString("F2"), string.Empty});
                
                // The oil-hole factors need both a SolidForged crankshaft and ShowOilBoreResults.
                // Because they sit inside the MELVENIX-or-not-CIMAC block, the flags must also let
                // that block run.
                if (Model.Geometry.Type == Utility.CrankShaftType.SolidForged && Model.Geometry.ShowOilBoreResults)
                {
                    FlowDocumentReport.AddTableRow(tableContent, new[] {"Influence on oil hole, bending (Kh)", string.Empty, Model.Material.Kh.ToString("F2"), string.Empty});
                    FlowDocumentReport.AddTableRow(tableContent, new[] {"Surface roughness factor (oil hole)", string.Empty, Model.Material.FRa.ToString("F2"), string.Empty});
                }
            }

            // If the description lookup failed, this row is still written, with an empty value
            // cell.
            FlowDocumentReport.AddTableRow(tableContent, new [] { "Specify surface treated method", string.Empty, surfaceHardening, string.Empty});

            // The position and part rows are written for every hardening kind except NoHardening.
            if (Model.Material.SurfaceHardening != Utility.SurfaceHardening.NoHardening)
            {
                var surfaceTreatedPosition = string.Empty;
                // A value that matches none of the cases leaves the text empty, and the row is
                // still written with a blank value.
                switch (Model.Material.SurfaceTreatedPosition)
                {
                    case Utility.SurfaceTreatedPosition.Both: surfaceTreatedPosition = "Both bearing surface and fillet"; break;
                    case Utility.SurfaceTreatedPosition.BearingSurface: surfaceTreatedPosition = "Only bearing surface"; break;
                    case Utility.SurfaceTreatedPosition.Fillet: surfaceTreatedPosition = "Only fillet"; break;
                }
                var surfaceTreatedPart = string.Empty;
                switch (Model.Material.SurfaceTreatedPart)
                {
                    case Utility.SurfaceTreatedPart.Both: surfaceTreatedPart = "Both crankpin and journal"; break;
                    case Utility.SurfaceTreatedPart.Crankpin: surfaceTreatedPart = "Only crankpin"; break;
                    case Utility.SurfaceTreatedPart.Journal: surfaceTreatedPart = "Only journal"; break;
                }

                FlowDocumentReport.AddTableRow(tableContent, new[] {"Specify surface treated position(s)", string.Empty, surfaceTreatedPosition, string.Empty});
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Specify surface treated part(s)", string.Empty, surfaceTreatedPart, string.Empty});
            }
            
            // Hardness rows appear only for induction hardening or gas nitriding. The values use
            // two decimals and the fixed unit text "HV".
            if (Model.Material.SurfaceHardening == Utility.SurfaceHardening.InductionHardening || Model.Material.SurfaceHardening == Utility.SurfaceHardening.NitridingGas)
            {
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Surface hardness, crankpin", string.Empty, Model.Material.HVH.ToString("F2"), "HV"});
                FlowDocumentReport.AddTableRow(tableContent, new[] {"Surface hardness, journal", string.Empty, Model.Material.HVG.ToString("F2"), "HV"});

                // The transition-zone row needs induction hardening applied to the bearing surface
                // only. A position of Both or Fillet leaves it out.
                if (Model.Material.SurfaceHardening == Utility.SurfaceHardening.InductionHardening && Model.Material.SurfaceTreatedPosition == Utility.SurfaceTreatedPosition.BearingSurface)
                {
                    var oilHoleTransitionZone = string.Empty;
                    // Each case maps one band of the distance, given as a multiple of the maximum
                    // hardening depth, to its text. Any other value gives an empty cell.
                    switch (Model.Material.OilHoleTransitionZone)
                    {
                        case Utility.OilHoleTransitionZone.MoreThanThree: oilHoleTransitionZone = "More than 3.0 of max. hardening depth"; break;
                        case Utility.OilHoleTransitionZone.TwoToThree: oilHoleTransitionZone = "2.0 to 3.0 of max. hardening depth"; break;
                        case Utility.OilHoleTransitionZone.OneToTwo: oilHoleTransitionZone = "1.0 to 2.0 of max. hardening depth"; break;
                        case Utility.OilHoleTransitionZone.ZeroToOne: oilHoleTransitionZone = "0 to 1.0 of max. hardening depth"; break;
                    }                    
                    FlowDocumentReport.AddTableRow(tableContent, new[] {"Specify the distance from the end of the hardened zone to the fillet", string.Empty, oilHoleTransitionZone, string.Empty});
                }
            }
        }
    }
}
