/*
 * Builds the input-data part of a blade report from the shared `_model`, appending headings and
 * WPF tables to the output's InputDataDoc; `_context` converts some ice values for display. Main
 * data, material properties and sectional data are written for every model. The method then
 * branches on FEM input and on the kind of ice class. Every table is built the same way: append
 * it, add columns, add a row group, set widths, then add rows through
 * FlowDocumentReport.AddTableRow, mostly from GetString pairs of a property expression and its
 * value. The only effect is the content appended to the document.
 */
using System.Windows;
using System.Windows.Documents;
using GALDALOR.Brix.Units;
using System.Linq.Expressions;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PropellerBlade.Model {
    public partial class ResultGenerator {

		/// <summary>
		/// Writes the whole input-data part of the report into _output.InputDataDoc. Headings and
		/// tables are appended in call order, so the order of the steps below is the order they
		/// appear in the document.
		/// </summary>
		private void GenerateInputDataResultMainProp()
        {
            // Nothing clears this document first, so calling the method twice on the same output
            // writes the whole section twice.
            var flowDoc = _output.InputDataDoc;

            // WriteText is called with two argument shapes: this title passes two bools, while the
            // class subtitles pass 15 and false.
            FlowDocumentReport.WriteText(flowDoc, "Input data", true, true);
            // The blank line then heading pair spaces the blocks and comes before every table that
            // follows.
            FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
            FlowDocumentReport.WriteText(flowDoc, "Input data - Main class", 15, false);

            FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
            FlowDocumentReport.WriteText(flowDoc, "Main data", true, false);

            // Each section gets its own Table, so columns and widths set on one never affect
            // another.
            var tableMain = new Table();
            // The table is added to the document before its rows are filled. It still lands right
            // after the "Main data" heading because Blocks.Add appends. Moving this line after
            // later WriteText calls would put the table below those headings.
            flowDoc.Blocks.Add(tableMain);

            // The columns must exist before the width lines below, because Columns[3] on a shorter
            // collection throws.
            tableMain.Columns.Add(new TableColumn());
            tableMain.Columns.Add(new TableColumn());
            tableMain.Columns.Add(new TableColumn());
            tableMain.Columns.Add(new TableColumn());

            // A WPF TableRow can only sit inside a TableRowGroup. The group has to exist before
            // any AddTableRow call on this table.
            tableMain.RowGroups.Add(new TableRowGroup());

            // The widths sum to 620 (341 + 62 + 155 + 62). Every four-column table in this method
            // uses the same split, so their columns line up on the page.
            tableMain.Columns[0].Width = new GridLength(341);
            tableMain.Columns[1].Width = new GridLength(62);
            tableMain.Columns[2].Width = new GridLength(155);
            tableMain.Columns[3].Width = new GridLength(62);

            // Each row gets the property as an expression and also its current value. An optional
            // format string sets how many decimals are shown, e.g. "F3" prints 1.23456 as 1.235.
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.InputType, _model.InputType));
            // Rows passed without a format string, such as power, speed and blade count, leave the
            // decimals to GetString's default.
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.PropellerType, _model.PropellerType));
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.IceClass, _model.IceClass));
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.MaximumContinousPower, _model.MaximumContinousPower));
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.PropellerSpeed, _model.PropellerSpeed));
            // "F3" gives three decimals, e.g. 4.5 shows as 4.500.
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.PropellerDiameter, _model.PropellerDiameter, "F3"));
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.NumberOfBlades, _model.NumberOfBlades));
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.ShipSpeedAtMcr, _model.ShipSpeedAtMcr));
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.RalativeRootRadius, _model.RalativeRootRadius, "F3"));
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.DesignedPitch, _model.DesignedPitch, "F3"));
            // Pitch at MCR is listed only for controllable propellers. For other types the row is
            // left out rather than shown empty.
            if (_model.IsControllablePropeller)
            {
                FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.PitchAtMcr, _model.PitchAtMcr, "F3"));
            }
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.EquivalentFilletRadius, _model.EquivalentFilletRadius, "F3"));
            // Wake variation is the only row of this table with two decimals; the other formatted
            // rows use three.
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.EffectiveWakeVariation, _model.EffectiveWakeVariation, "F2"));
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.MeanPropellerThrustAtMcr, _model.MeanPropellerThrustAtMcr, "F3"));
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.AsternTorqueCoeff, _model.AsternTorqueCoeff, "F3"));
            FlowDocumentReport.AddTableRow(tableMain, GetString(() => _model.ShaftSubmersion, _model.ShaftSubmersion, "F3"));

            // The material block is opened with the same blank-line-and-heading pair as the main
            // data block.
            FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
            FlowDocumentReport.WriteText(flowDoc, "Material properties", true, false);

            var tableMat = new Table();
            // Appended here, so the table lies under "Material properties" and above the SN-curve
            // rows and the sectional heading.
            flowDoc.Blocks.Add(tableMat);

            tableMat.Columns.Add(new TableColumn());
            tableMat.Columns.Add(new TableColumn());
            tableMat.Columns.Add(new TableColumn());
            tableMat.Columns.Add(new TableColumn());

            tableMat.RowGroups.Add(new TableRowGroup());

            tableMat.Columns[0].Width = new GridLength(341);
            tableMat.Columns[1].Width = new GridLength(62);
            tableMat.Columns[2].Width = new GridLength(155);
            tableMat.Columns[3].Width = new GridLength(62);

            // The material choice has no format string; every strength row after it uses "F2".
            FlowDocumentReport.AddTableRow(tableMat, GetString(() => _model.MaterialProperty, _model.MaterialProperty));
            FlowDocumentReport.AddTableRow(tableMat, GetString(() => _model.FatigueStrengthAmplitude, _model.FatigueStrengthAmplitude, "F2"));
            FlowDocumentReport.AddTableRow(tableMat, GetString(() => _model.FatigueStrengthReductionFactor, _model.FatigueStrengthReductionFactor, "F2"));
            FlowDocumentReport.AddTableRow(tableMat, GetString(() => _model.MinimumSpecifiedYieldStrength, _model.MinimumSpecifiedYieldStrength, "F2"));
            FlowDocumentReport.AddTableRow(tableMat, GetString(() => _model.MinimumSpecifiedTensileStrength, _model.MinimumSpecifiedTensileStrength, "F2"));
            FlowDocumentReport.AddTableRow(tableMat, GetString(() => _model.PropellerShaftYieldStrength, _model.PropellerShaftYieldStrength, "F2"));

            // The SN-curve choice applies only to a common ice class with position-based input. In
            // every other case none of these rows are written.
            if(_model.IsCommonIceClass && _model.InputType == InputTypeEnum.MainPropulsion)
            {
                // This is written as four separate cells instead of through GetString, so it fills
                // the same four columns as the other rows. The flag is printed as the fixed words
                // True/False.
                FlowDocumentReport.AddTableRow(tableMat,
                    new Paragraph(new Run("Specify SN curve manually?")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run($"{(_model.ManualSNcurve ? "True" : "False")}")),
                    new Paragraph(new Run(string.Empty))
                    );

                // The manual SN-curve parameters are shown only when the user chose to enter them.
                // Otherwise the choice row above is the last row of the material table.
                if (_model.ManualSNcurve)
                {
                    // The SN-curve values use one decimal, one fewer than the strength rows above.
                    FlowDocumentReport.AddTableRow(tableMat, GetString(() => _model.SigmaFatE8, _model.SigmaFatE8, "F1"));
                    FlowDocumentReport.AddTableRow(tableMat, GetString(() => _model.SlopeM1, _model.SlopeM1, "F1"));
                    FlowDocumentReport.AddTableRow(tableMat, GetString(() => _model.SlopeM2, _model.SlopeM2, "F1"));
                }
            }

            //Section Data
            FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
            // Sectional data lies outside every condition in this method, so it is written for all
            // models.
            FlowDocumentReport.WriteText(flowDoc, "Sectional data", true, false);

            var tableSection = new Table();
            // Same append-order rule as the main table. The section table follows the "Sectional
            // data" heading.
            flowDoc.Blocks.Add(tableSection);           

            // All nine columns must exist before the width lines index up to Columns[8].
            tableSection.Columns.Add(new TableColumn());
            tableSection.Columns.Add(new TableColumn());
            tableSection.Columns.Add(new TableColumn());
            tableSection.Columns.Add(new TableColumn());
            tableSection.Columns.Add(new TableColumn());
            tableSection.Columns.Add(new TableColumn());
            tableSection.Columns.Add(new TableColumn());
            tableSection.Columns.Add(new TableColumn());
            tableSection.Columns.Add(new TableColumn());

            tableSection.RowGroups.Add(new TableRowGroup());

            // Nine columns: label, symbol, six radius values and unit. Widths sum to 620 (150 + 7
            // × 60 + 50), the same total as the four-column tables.
            tableSection.Columns[0].Width = new GridLength(150);
            tableSection.Columns[1].Width = new GridLength(60);
            tableSection.Columns[2].Width = new GridLength(60);
            tableSection.Columns[3].Width = new GridLength(60);
            tableSection.Columns[4].Width = new GridLength(60);
            tableSection.Columns[5].Width = new GridLength(60);
            tableSection.Columns[6].Width = new GridLength(60);
            tableSection.Columns[7].Width = new GridLength(60);
            tableSection.Columns[8].Width = new GridLength(50);

            // The header row leaves the symbol column empty and has no unit cell, so it has one
            // cell fewer than the data rows below. The radius labels stay aligned over the value
            // columns.
            FlowDocumentReport.AddTableRow(tableSection, new Paragraph(new Run("Relative radius")), new Paragraph(new Run(string.Empty)),  FlowDocumentReport.AddTypographySymbol("r", "root", FontVariants.Subscript, string.Empty),
                                                                       new Paragraph(new Run("60% R")), new Paragraph(new Run("80% R")), new Paragraph(new Run("90% R")),
                                                                       new Paragraph(new Run("95% R")), new Paragraph(new Run("100% R")));
            // Each data row has nine cells: text, symbol, root, 60%, 80%, 90%, 95%, 100% R values
            // and the unit. The values use "F2" with the current culture, so 12.345 shows as 12.35
            // (or 12,35).
            FlowDocumentReport.AddTableRow(tableSection, new Paragraph(new Run("Expanded chordlength")), FlowDocumentReport.AddTypographySymbol("C", "r", FontVariants.Subscript, string.Empty),
                                                                       new Paragraph(new Run(_model.CRoot.ToString("F2"))), new Paragraph(new Run(_model.C60.ToString("F2"))), new Paragraph(new Run(_model.C80.ToString("F2"))), 
                                                                       new Paragraph(new Run(_model.C90.ToString("F2"))), new Paragraph(new Run(_model.C95.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.C100.ToString("F2"))), new Paragraph(new Run("mm")) );
            // Section values are plain numbers formatted here with "F2", with no unit conversion;
            // the unit cell is always the fixed text mm.
            FlowDocumentReport.AddTableRow(tableSection, new Paragraph(new Run("Pitch, designed")), FlowDocumentReport.AddTypographySymbol("H", "rdes", FontVariants.Subscript, string.Empty), 
                                                                       new Paragraph(new Run(_model.HdRoot.ToString("F2"))), new Paragraph(new Run(_model.Hd60.ToString("F2"))), new Paragraph(new Run(_model.Hd80.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.Hd90.ToString("F2"))), new Paragraph(new Run(_model.Hd95.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.Hd100.ToString("F2"))), new Paragraph(new Run("mm")));
            // Pitch at MCR is written here for every propeller type, unlike the main table, where
            // its row depends on IsControllablePropeller.
            FlowDocumentReport.AddTableRow(tableSection, new Paragraph(new Run("Pitch, MCR")), FlowDocumentReport.AddTypographySymbol("H", "r", FontVariants.Subscript, string.Empty),
                                                                       new Paragraph(new Run(_model.HRoot.ToString("F2"))), new Paragraph(new Run(_model.H60.ToString("F2"))), new Paragraph(new Run(_model.H80.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.H90.ToString("F2"))), new Paragraph(new Run(_model.H95.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.H100.ToString("F2"))), new Paragraph(new Run("mm")));
            // Each row reads six separate model properties, one per radius. Adding a radius needs
            // a new column, a width and a cell in every row, the header included.
            FlowDocumentReport.AddTableRow(tableSection, new Paragraph(new Run("Local skew")), FlowDocumentReport.AddTypographySymbol("e", "r", FontVariants.Subscript, string.Empty),
                                                                       new Paragraph(new Run(_model.ERoot.ToString("F2"))), new Paragraph(new Run(_model.E60.ToString("F2"))), new Paragraph(new Run(_model.E80.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.E90.ToString("F2"))), new Paragraph(new Run(_model.E95.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.E100.ToString("F2"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(tableSection, new Paragraph(new Run("Maximum profile thickness")), FlowDocumentReport.AddTypographySymbol("t", "r", FontVariants.Subscript, string.Empty),
                                                                       new Paragraph(new Run(_model.TRoot.ToString("F2"))), new Paragraph(new Run(_model.T60.ToString("F2"))), new Paragraph(new Run(_model.T80.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.T90.ToString("F2"))), new Paragraph(new Run(_model.T95.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.T100.ToString("F2"))), new Paragraph(new Run("mm")));
            // The thickness rows run: maximum thickness, then thickness at 5 %, 95 % and 80 % of
            // the chord.
            FlowDocumentReport.AddTableRow(tableSection, new Paragraph(new Run("Thickness at 5% C")), FlowDocumentReport.AddTypographySymbol("t", "0.05C", FontVariants.Subscript, string.Empty),
                                                                       new Paragraph(new Run(_model.T5Root.ToString("F2"))), new Paragraph(new Run(_model.T560.ToString("F2"))), new Paragraph(new Run(_model.T580.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.T590.ToString("F2"))), new Paragraph(new Run(_model.T595.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.T5100.ToString("F2"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(tableSection, new Paragraph(new Run("Thickness at 95% C")), FlowDocumentReport.AddTypographySymbol("t", "0.95C", FontVariants.Subscript, string.Empty),
                                                                       new Paragraph(new Run(_model.T95Root.ToString("F2"))), new Paragraph(new Run(_model.T9560.ToString("F2"))), new Paragraph(new Run(_model.T9580.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.T9590.ToString("F2"))), new Paragraph(new Run(_model.T9595.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.T95100.ToString("F2"))), new Paragraph(new Run("mm")));
            FlowDocumentReport.AddTableRow(tableSection, new Paragraph(new Run("Thickness at 80% C")), FlowDocumentReport.AddTypographySymbol("t", "0.80C", FontVariants.Subscript, string.Empty),
                                                                       new Paragraph(new Run(_model.T80Root.ToString("F2"))), new Paragraph(new Run(_model.T8060.ToString("F2"))), new Paragraph(new Run(_model.T8080.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.T8090.ToString("F2"))), new Paragraph(new Run(_model.T8095.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.T80100.ToString("F2"))), new Paragraph(new Run("mm")));
            // Camber uses a plain "f" instead of a subscripted symbol, so this row does not go
            // through AddTypographySymbol.
            FlowDocumentReport.AddTableRow(tableSection, new Paragraph(new Run("Maximum profile camber")), new Paragraph(new Run("f")),
                                                                       new Paragraph(new Run(_model.TfRoot.ToString("F2"))), new Paragraph(new Run(_model.Tf60.ToString("F2"))), new Paragraph(new Run(_model.Tf80.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.Tf90.ToString("F2"))), new Paragraph(new Run(_model.Tf95.ToString("F2"))),
                                                                       new Paragraph(new Run(_model.Tf100.ToString("F2"))), new Paragraph(new Run("mm")));

            //FEM        
            if (_model.IsFEMInput)
            {
                // When high-cycle FEM input is relevant, the high-cycle and low-cycle blocks are
                // checked separately. One, both or neither may be written.
                if (_model.IsFemHighCycleRelevant)
                {
                    // High-cycle input is written only when it is both relevant and specified.
                    if (_model.IsFemHighCycleInputSpecified)
                    {
                        // Each FEM helper receives the same document, so its blocks follow the
                        // sectional table.
                        GenerateFemHighCycleFatigueInput(flowDoc);
                    }

                    // This check sits inside the relevance branch, so low-cycle input is never
                    // written when high-cycle input is not relevant, even if it is specified.
                    if (_model.IsFemLowCycleInputSpecified)
                    {
                        GenerateFemLowCycleFatigueInput(flowDoc); 
                    }
                }
                else
                {
                    // When high-cycle FEM input is not relevant, a single block for the older rule
                    // version is written instead. The two specified flags above are not consulted
                    // here.
                    GenerateFemInputRuleVersionBefore2021(flowDoc);
                }
            }

            //Ice class
            if (_model.IsIceClass)
            {
                // The ice part opens with the same WriteText arguments as the main class subtitle
                // at the top.
                FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                FlowDocumentReport.WriteText(flowDoc, "Input data - Ice class", 15, false);

                // This branch writes a short main table and a two-radius section table, at 25% and
                // 35% R. The else branch writes location and hub data and the FEM stress tables.
                if (_model.NotCommonIceClass)
                {
                    FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                    FlowDocumentReport.WriteText(flowDoc, "Main data", true, false);

                    // The same four columns and 341/62/155/62 widths as the main data table.
                    var tableIceClassMain = new Table();
                    flowDoc.Blocks.Add(tableIceClassMain);

                    tableIceClassMain.Columns.Add(new TableColumn());
                    tableIceClassMain.Columns.Add(new TableColumn());
                    tableIceClassMain.Columns.Add(new TableColumn());
                    tableIceClassMain.Columns.Add(new TableColumn());

                    tableIceClassMain.RowGroups.Add(new TableRowGroup());

                    tableIceClassMain.Columns[0].Width = new GridLength(341);
                    tableIceClassMain.Columns[1].Width = new GridLength(62);
                    tableIceClassMain.Columns[2].Width = new GridLength(155);
                    tableIceClassMain.Columns[3].Width = new GridLength(62);

                    // All five rows of this table use three decimals.
                    FlowDocumentReport.AddTableRow(tableIceClassMain, GetString(() => _model.PolarTorqueFactor, _model.PolarTorqueFactor, "F3"));
                    FlowDocumentReport.AddTableRow(tableIceClassMain, GetString(() => _model.PolarThrustFactor, _model.PolarThrustFactor, "F3"));
                    FlowDocumentReport.AddTableRow(tableIceClassMain, GetString(() => _model.RakeAtBladeTip, _model.RakeAtBladeTip, "F3"));
                    FlowDocumentReport.AddTableRow(tableIceClassMain, GetString(() => _model.IceTorque, _model.IceTorque, "F3"));
                    FlowDocumentReport.AddTableRow(tableIceClassMain, GetString(() => _model.MaterialCorrection, _model.MaterialCorrection, "F3"));


                    //Section Data
                    FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                    FlowDocumentReport.WriteText(flowDoc, "Sectional data", true, false);

                    var tableSectionIce = new Table();
                    // Appended after the ice main table, so the two-radius table ends this branch.
                    flowDoc.Blocks.Add(tableSectionIce);

                    tableSectionIce.Columns.Add(new TableColumn());
                    tableSectionIce.Columns.Add(new TableColumn());
                    tableSectionIce.Columns.Add(new TableColumn());
                    tableSectionIce.Columns.Add(new TableColumn());
                    tableSectionIce.Columns.Add(new TableColumn());

                    tableSectionIce.RowGroups.Add(new TableRowGroup());

                    // Five columns: label, symbol, 25% R, 35% R and unit. Widths sum to 520 (200 +
                    // 60 + 100 + 100 + 60), narrower than the main tables.
                    tableSectionIce.Columns[0].Width = new GridLength(200);
                    tableSectionIce.Columns[1].Width = new GridLength(60);
                    tableSectionIce.Columns[2].Width = new GridLength(100);
                    tableSectionIce.Columns[3].Width = new GridLength(100);
                    tableSectionIce.Columns[4].Width = new GridLength(60);

                    // The header row leaves label, symbol and unit empty, so only the two radius
                    // columns carry a heading.
                    FlowDocumentReport.AddTableRow(tableSectionIce, new Paragraph(new Run(string.Empty)), new Paragraph(new Run(string.Empty)),
                                                                   new Paragraph(new Run("25% R")), new Paragraph(new Run("35% R")), new Paragraph(new Run(string.Empty)));
                    // These values go through _context.GetDisplayUnitAmount2 and are printed with
                    // plain ToString. They carry no fixed decimal count, unlike the "F2" values in
                    // the main section table.
                    FlowDocumentReport.AddTableRow(tableSectionIce, new Paragraph(new Run("Expanded chordlength")), FlowDocumentReport.AddTypographySymbol("C", "r", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_context.GetDisplayUnitAmount2(_model.ExpandedChordlength25).ToString())), new Paragraph(new Run(_context.GetDisplayUnitAmount2(_model.ExpandedChordlength).ToString())), new Paragraph(new Run("mm")));

                    // Like the chord row, designed pitch puts the property with suffix 25 under
                    // 25% R and the property without suffix under 35% R.
                    FlowDocumentReport.AddTableRow(tableSectionIce, new Paragraph(new Run("Designed pitch")), FlowDocumentReport.AddTypographySymbol("H", "rdes", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_context.GetDisplayUnitAmount2(_model.DesignedPitchIce25).ToString())), new Paragraph(new Run(_context.GetDisplayUnitAmount2(_model.DesignedPitchIce).ToString())), new Paragraph(new Run("mm")));
                    // Pitch at MCR is read from the ready-made UI properties instead of being
                    // converted through _context like the neighbouring rows.
                    FlowDocumentReport.AddTableRow(tableSectionIce, new Paragraph(new Run("Pitch MCR")), FlowDocumentReport.AddTypographySymbol("H", "r", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.PitchMcr25UI.ToString())), new Paragraph(new Run(_model.PitchMcrUI.ToString())), new Paragraph(new Run("mm")));
                    // Thickness uses the same _context conversion and plain ToString as the chord
                    // and designed pitch rows.
                    FlowDocumentReport.AddTableRow(tableSectionIce, new Paragraph(new Run("Maximum profile thickness")), FlowDocumentReport.AddTypographySymbol("t", "r", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_context.GetDisplayUnitAmount2(_model.MaxProfileThickness25).ToString())), new Paragraph(new Run(_context.GetDisplayUnitAmount2(_model.MaxProfileThickness).ToString())), new Paragraph(new Run("mm")));
                }
                else
                {
                    FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                    FlowDocumentReport.WriteText(flowDoc, "Main data", true, false);

                    // This branch's main table keeps the four-column widths of the other main
                    // tables.
                    var tableIceClassMain = new Table();
                    flowDoc.Blocks.Add(tableIceClassMain);

                    tableIceClassMain.Columns.Add(new TableColumn());
                    tableIceClassMain.Columns.Add(new TableColumn());
                    tableIceClassMain.Columns.Add(new TableColumn());
                    tableIceClassMain.Columns.Add(new TableColumn());

                    tableIceClassMain.RowGroups.Add(new TableRowGroup());

                    tableIceClassMain.Columns[0].Width = new GridLength(341);
                    tableIceClassMain.Columns[1].Width = new GridLength(62);
                    tableIceClassMain.Columns[2].Width = new GridLength(155);
                    tableIceClassMain.Columns[3].Width = new GridLength(62);

                    // Only one propeller-location row is written, taken from the polar or the
                    // Baltic property. If neither flag is set, the table starts with the
                    // azimuthing type.
                    if (_model.IsPolarIceClass)
                    {
                        FlowDocumentReport.AddTableRow(tableIceClassMain, GetString(() => _model.PropellerLocation, _model.PropellerLocation));
                    }
                    else if (_model.IsBalticIceClass)
                    {
                        FlowDocumentReport.AddTableRow(tableIceClassMain, GetString(() => _model.PropellerLocationBaltic, _model.PropellerLocationBaltic));
                    }

                    // Azimuthing type, hub diameter, depth and Ear are written whichever location
                    // row came before.
                    FlowDocumentReport.AddTableRow(tableIceClassMain, GetString(() => _model.Azimuthingtype, _model.Azimuthingtype));
                    // HubDiameter and DepthOfProCenterline are the same model values
                    // CalculationOutput uses in Ff and Immersionf.
                    FlowDocumentReport.AddTableRow(tableIceClassMain, GetString(() => _model.HubDiameter, _model.HubDiameter, "F3"));
                    FlowDocumentReport.AddTableRow(tableIceClassMain, GetString(() => _model.DepthOfProCenterline, _model.DepthOfProCenterline, "F3"));
                    FlowDocumentReport.AddTableRow(tableIceClassMain, GetString(() => _model.Ear, _model.Ear, "F3"));

                    // The per-load-case FEM stress table appears only when all ice load cases are
                    // enabled. The mean and worst-case tables below are written either way.
                    if (_model.EnableAllIceLoadCase)
                    {
                        FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                        FlowDocumentReport.WriteText(flowDoc, "Maximum blades stresses at each load case from FEM-calculations", true, false);

                        // When present, the load-case table sits between the ice main table and
                        // the mean-stress heading.
                        var tableMaxIce = new Table();
                        flowDoc.Blocks.Add(tableMaxIce);

                        tableMaxIce.Columns.Add(new TableColumn());
                        tableMaxIce.Columns.Add(new TableColumn());
                        tableMaxIce.Columns.Add(new TableColumn());
                        tableMaxIce.Columns.Add(new TableColumn());
                        tableMaxIce.Columns.Add(new TableColumn());
                        tableMaxIce.Columns.Add(new TableColumn());

                        tableMaxIce.RowGroups.Add(new TableRowGroup());

                        // Six columns: label, symbol, three section values and unit. Widths sum to
                        // 618 (250 + 63 + 3 × 85 + 50).
                        tableMaxIce.Columns[0].Width = new GridLength(250);
                        tableMaxIce.Columns[1].Width = new GridLength(63);
                        tableMaxIce.Columns[2].Width = new GridLength(85);
                        tableMaxIce.Columns[3].Width = new GridLength(85);
                        tableMaxIce.Columns[4].Width = new GridLength(85);
                        tableMaxIce.Columns[5].Width = new GridLength(50);

                        // _model.numOfColumns is passed with every row of the three-section
                        // tables, including the header, so all rows are laid out the same way.
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Section datas")), new Paragraph(new Run("")),
                                                                   new Paragraph(new Run("Sec. 1")), new Paragraph(new Run("Sec. 2")), new Paragraph(new Run("Sec. 3")), new Paragraph(new Run()), _model.numOfColumns);
                        // Relative radius uses the same "F2" format as the stresses, with "-" as
                        // its unit.
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Relative radius")), FlowDocumentReport.AddTypographySymbol("t/R", "", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.RrationSec1.ToString("F2"))), new Paragraph(new Run(_model.RrationSec2.ToString("F2"))), new Paragraph(new Run(_model.RrationSec3.ToString("F2"))), new Paragraph(new Run("-")), _model.numOfColumns);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Maximum thickness at point corr to given stresses")), FlowDocumentReport.AddTypographySymbol("t", "r", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.TIceSec1.ToString("F2"))), new Paragraph(new Run(_model.TIceSec2.ToString("F2"))), new Paragraph(new Run(_model.TIceSec3.ToString("F2"))), new Paragraph(new Run("mm")), _model.numOfColumns);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Chord length")), FlowDocumentReport.AddTypographySymbol("C", "r", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.TIceSec1.ToString("F2"))), new Paragraph(new Run(_model.TIceSec2.ToString("F2"))), new Paragraph(new Run(_model.TIceSec3.ToString("F2"))), new Paragraph(new Run("mm")), _model.numOfColumns);
                        // A load-case heading is a single text row passed as a string array, not
                        // as separate cells. It splits the stress rows into five groups, each
                        // followed by that case's stresses.
                        FlowDocumentReport.AddTableRow(tableMaxIce, new string[] { "Load case 1 (Fb)" }, null, null, 13, true, TextAlignment.Right);
                        // Load case 1 has three stress rows: equivalent, minimum principal at
                        // pressure side, maximum principal at suction side. Load case 3 swaps
                        // them, with maximum at pressure side and minimum at suction side.
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Maximum equivalent stress (vonMises stress)")), FlowDocumentReport.AddTypographySymbol("σ", "st_b", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.StressStbSec1.ToString("F2"))), new Paragraph(new Run(_model.StressStbSec2.ToString("F2"))), new Paragraph(new Run(_model.StressStbSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Minimum principal stress at pressure side")), FlowDocumentReport.AddTypographySymbol("σ", "min_b", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.StressMinbSec1.ToString("F2"))), new Paragraph(new Run(_model.StressMinbSec2.ToString("F2"))), new Paragraph(new Run(_model.StressMinbSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Maximum principal stress at suction side")), FlowDocumentReport.AddTypographySymbol("σ", "max_b", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.StressMaxbSec1.ToString("F2"))), new Paragraph(new Run(_model.StressMaxbSec2.ToString("F2"))), new Paragraph(new Run(_model.StressMaxbSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);

                        // Load cases 2, 4 and 5 each carry only the equivalent stress row.
                        FlowDocumentReport.AddTableRow(tableMaxIce, new string[] { "Load case 2 (50% of Fb)" }, null, null, 13, true, TextAlignment.Right);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Maximum equivalent stress (vonMises stress)")), FlowDocumentReport.AddTypographySymbol("σ", "st_bt", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.StressStbtSec1.ToString("F2"))), new Paragraph(new Run(_model.StressStbtSec2.ToString("F2"))), new Paragraph(new Run(_model.StressStbtSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new string[] { "Load case 3 (Ff)" }, null, null, 13, true, TextAlignment.Right);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Maximum equivalent stress (vonMises stress)")), FlowDocumentReport.AddTypographySymbol("σ", "st_f", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.StressStfSec1.ToString("F2"))), new Paragraph(new Run(_model.StressStfSec2.ToString("F2"))), new Paragraph(new Run(_model.StressStfSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Maximum principal stress at pressure side")), FlowDocumentReport.AddTypographySymbol("σ", "max_f", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.StressMaxfSec1.ToString("F2"))), new Paragraph(new Run(_model.StressMaxfSec2.ToString("F2"))), new Paragraph(new Run(_model.StressMaxfSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Minimum principal stress at suction side")), FlowDocumentReport.AddTypographySymbol("σ", "min_f", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.StressMinfSec1.ToString("F2"))), new Paragraph(new Run(_model.StressMinfSec2.ToString("F2"))), new Paragraph(new Run(_model.StressMinfSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);

                        FlowDocumentReport.AddTableRow(tableMaxIce, new string[] { "Load case 4 (50% of Ff)" }, null, null, 13, true, TextAlignment.Right);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Maximum equivalent stress (vonMises stress)")), FlowDocumentReport.AddTypographySymbol("σ", "st_ft", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.StressStftSec1.ToString("F2"))), new Paragraph(new Run(_model.StressStftSec2.ToString("F2"))), new Paragraph(new Run(_model.StressStftSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new string[] { "Load case 5(50% of max(Fb, Ff))" }, null, null, 13, true, TextAlignment.Right);
                        FlowDocumentReport.AddTableRow(tableMaxIce, new Paragraph(new Run("Maximum equivalent stress (vonMises stress)")), FlowDocumentReport.AddTypographySymbol("σ", "st_ft", FontVariants.Subscript, string.Empty),
                                                                   new Paragraph(new Run(_model.StressStteSec1.ToString("F2"))), new Paragraph(new Run(_model.StressStteSec2.ToString("F2"))), new Paragraph(new Run(_model.StressStteSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);
                    }

                    // The mean-stress table is written for every ice class that reaches this
                    // branch, whether or not the load-case table above was written.
                    FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                    FlowDocumentReport.WriteText(flowDoc, "Mean blade stresses", true, false);

                    // Same six-column layout and widths as the load-case table, so the three
                    // stress tables line up one under the other.
                    var tableMeanIce = new Table();
                    flowDoc.Blocks.Add(tableMeanIce);

                    tableMeanIce.Columns.Add(new TableColumn());
                    tableMeanIce.Columns.Add(new TableColumn());
                    tableMeanIce.Columns.Add(new TableColumn());
                    tableMeanIce.Columns.Add(new TableColumn());
                    tableMeanIce.Columns.Add(new TableColumn());
                    tableMeanIce.Columns.Add(new TableColumn());

                    // The row group is added before any row, as in every other table here.
                    tableMeanIce.RowGroups.Add(new TableRowGroup());

                    tableMeanIce.Columns[0].Width = new GridLength(250);
                    tableMeanIce.Columns[1].Width = new GridLength(63);
                    tableMeanIce.Columns[2].Width = new GridLength(85);
                    tableMeanIce.Columns[3].Width = new GridLength(85);
                    tableMeanIce.Columns[4].Width = new GridLength(85);
                    tableMeanIce.Columns[5].Width = new GridLength(50);

                    // Each three-section table opens with this header row: label, empty symbol,
                    // Sec. 1 to Sec. 3 and an empty unit cell. The mean row below prints the
                    // model's StressMean values directly, so the report shows the entered value
                    // even when CalculationOutput.StressMeanSec1 takes the calculated mean
                    // instead.
                    FlowDocumentReport.AddTableRow(tableMeanIce, new Paragraph(new Run("Section datas")), new Paragraph(new Run("")),
                                                               new Paragraph(new Run("Sec. 1")), new Paragraph(new Run("Sec. 2")), new Paragraph(new Run("Sec. 3")), new Paragraph(new Run()), _model.numOfColumns);
                    // One row holds the mean stress at the node for load cases 1 and 3, one value
                    // per section.
                    FlowDocumentReport.AddTableRow(tableMeanIce, new Paragraph(new Run("Mean stress at node for load cases 1 and 3")), FlowDocumentReport.AddTypographySymbol("σ", "mean", FontVariants.Subscript, string.Empty),
                                                               new Paragraph(new Run(_model.StressMeanSec1.ToString("F2"))), new Paragraph(new Run(_model.StressMeanSec2.ToString("F2"))), new Paragraph(new Run(_model.StressMeanSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);

                    FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                    // Nothing is written after this heading and its table, so they end the
                    // input-data section for common ice classes.
                    FlowDocumentReport.WriteText(flowDoc, "Maximum blade stresses at the worst case", true, false);
                    // The worst-case table repeats the six-column layout. It holds the governing
                    // equivalent stress and the forward amplitude for each of the three sections.
                    var tableMaxknownIce = new Table();
                    flowDoc.Blocks.Add(tableMaxknownIce);

                    tableMaxknownIce.Columns.Add(new TableColumn());
                    tableMaxknownIce.Columns.Add(new TableColumn());
                    tableMaxknownIce.Columns.Add(new TableColumn());
                    tableMaxknownIce.Columns.Add(new TableColumn());
                    tableMaxknownIce.Columns.Add(new TableColumn());
                    tableMaxknownIce.Columns.Add(new TableColumn());

                    tableMaxknownIce.RowGroups.Add(new TableRowGroup());

                    tableMaxknownIce.Columns[0].Width = new GridLength(250);
                    tableMaxknownIce.Columns[1].Width = new GridLength(63);
                    tableMaxknownIce.Columns[2].Width = new GridLength(85);
                    tableMaxknownIce.Columns[3].Width = new GridLength(85);
                    tableMaxknownIce.Columns[4].Width = new GridLength(85);
                    tableMaxknownIce.Columns[5].Width = new GridLength(50);

                    FlowDocumentReport.AddTableRow(tableMaxknownIce, new Paragraph(new Run("Section datas")), new Paragraph(new Run("")),
                                                               new Paragraph(new Run("Sec. 1")), new Paragraph(new Run("Sec. 2")), new Paragraph(new Run("Sec. 3")), new Paragraph(new Run()), _model.numOfColumns);
                    // StressSt values are the ones CalculationOutput divides SigmaRef by in SfMax
                    // and repeats as SigmaMaxCal.
                    FlowDocumentReport.AddTableRow(tableMaxknownIce, new Paragraph(new Run("Maximum equivalent stress (vonMises stress)")), FlowDocumentReport.AddTypographySymbol("σ", "st", FontVariants.Subscript, string.Empty),
                                                               new Paragraph(new Run(_model.StressStSec1.ToString("F2"))), new Paragraph(new Run(_model.StressStSec2.ToString("F2"))), new Paragraph(new Run(_model.StressStSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);
                    // StressAmax is exposed by CalculationOutput as SigmaAmax and enters Rho and
                    // SigmaFat, so this row shows the inputs of the fatigue results.
                    FlowDocumentReport.AddTableRow(tableMaxknownIce, new Paragraph(new Run("Maximum forward principal stress amplitude")), FlowDocumentReport.AddTypographySymbol("σ", "mean", FontVariants.Subscript, string.Empty),
                                                               new Paragraph(new Run(_model.StressAmaxSec1.ToString("F2"))), new Paragraph(new Run(_model.StressAmaxSec2.ToString("F2"))), new Paragraph(new Run(_model.StressAmaxSec3.ToString("F2"))), new Paragraph(new Run("Mpa")), _model.numOfColumns);

                }
            }
        }
    }
}
