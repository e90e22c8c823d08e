/*
 * Appends an intermediate-results report to the WPF FlowDocument held in
 * _output.IntermediateCalcDoc, using FlowDocumentReport helpers for headings, rows and subscripted
 * symbols. Cell values come from fields of _output and, for the blade fatigue reduction factors,
 * of _model, so both must already hold computed results when this runs. The main-class section
 * comes first: a global table, then a sectional table whose columns depend on whether the
 * propeller type is ducted. An ice-class section follows in its own try block and holds either one
 * ice-related table or three common-ice tables and a closing note. Every block is appended in call
 * order, so the report follows the code's order.
 */
using System.Windows;
using System.Windows.Documents;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    public partial class ResultGenerator
    {
        #region Intermediate Result Part - Main
        /// <summary>
        /// Builds both report sections by appending to the document and returns nothing. Nothing is
        /// cleared first, so a second call adds a second full copy after the first. The two try
        /// blocks are independent: an exception in the main section ends that section where it was
        /// raised, keeps the blocks already added, and still lets the ice section run.
        /// </summary>
        private void GenerateMainPropIntermediateCalcResult()
        {
            // A local alias for the shared document; every heading and table below is added to
            // this same instance, in the order the calls are made.
            var flowDoc = _output.IntermediateCalcDoc;
            // Every exception raised in this block is caught and discarded by the empty catch
            // below. Any partly built table stays in the document with the rows added before the
            // failure.
            try
            {
                // The overload taking an int is used here and for the ice section title with 15,
                // and with 13 for the closing note, while subheadings use the overload taking two
                // bools.
                FlowDocumentReport.WriteText(flowDoc, "Intermediate results - Main class", 15, false);
                FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                FlowDocumentReport.WriteText(flowDoc, "Global parameters", true, false);
                // The global table has three columns: a label, a symbol and a single formatted
                // value. Their widths add up to 250 + 63 + 85 = 398.
                var intermediateTable = new Table();
                // The table takes its place in flowDoc.Blocks as soon as it is added, before it
                // has columns or rows, so it sits directly after the heading written above. Rows
                // added later still show up in that position.
                flowDoc.Blocks.Add(intermediateTable);
                intermediateTable.Columns.Add(new TableColumn());
                intermediateTable.Columns.Add(new TableColumn());
                intermediateTable.Columns.Add(new TableColumn());
                // A WPF Table holds rows only inside TableRowGroup objects, and this is the only
                // group created for the table, so every row added to it below must go into this
                // group.
                intermediateTable.RowGroups.Add(new TableRowGroup());
                // Columns are indexed only after all three are added; indexing past the column
                // count throws ArgumentOutOfRangeException, which the catch would swallow, ending
                // the main section. GridLength(double) gives a width in device-independent pixels.
                intermediateTable.Columns[0].Width = new GridLength(250);
                intermediateTable.Columns[1].Width = new GridLength(63);
                intermediateTable.Columns[2].Width = new GridLength(85);

                // Each row passes cells in column order: label paragraph, symbol from
                // AddTypographySymbol (base letter plus subscript), then the value. "F4" keeps
                // four decimals in the current culture, so 0.18765 prints as 0.1877, or 0,1877
                // where the comma is the decimal separator.
                FlowDocumentReport.AddTableRow(intermediateTable,
                    new Paragraph(new Run("Thrust coefficient")),
                    FlowDocumentReport.AddTypographySymbol("K", "T", FontVariants.Subscript),
                    new Paragraph(new Run(_output.ThrustCoefficient.ToString("F4"))));
                FlowDocumentReport.AddTableRow(intermediateTable,
                    new Paragraph(new Run("Moment coefficient")),
                    FlowDocumentReport.AddTypographySymbol("K", "Q", FontVariants.Subscript),
                    new Paragraph(new Run(_output.MomentCoefficient.ToString("F4"))));
                // The pitch ratio and Mt-factor use "F3", three decimals, so 0.98765 prints as
                // 0.988.
                FlowDocumentReport.AddTableRow(intermediateTable,
                    new Paragraph(new Run("Mean pitch ratio")),
                    FlowDocumentReport.AddTypographySymbol("h", "m", FontVariants.Subscript),
                    new Paragraph(new Run(_output.MeanPitchRatio.ToString("F3"))));
                FlowDocumentReport.AddTableRow(intermediateTable,
                    new Paragraph(new Run("Mt-factor")),
                    FlowDocumentReport.AddTypographySymbol("M", "t", FontVariants.Subscript),
                    new Paragraph(new Run(_output.MtFactor.ToString("F3"))));
                // The astern rows are printed only when the propeller type is neither
                // ControllablePitchDucted nor FixedPitchDucted. The same condition chooses the
                // three-section layout of the sectional table below, so both tests must be changed
                // together.
                if (_model.PropellerType != PropellerTypeEnum.ControllablePitchDucted && _model.PropellerType != PropellerTypeEnum.FixedPitchDucted)
                {
                    // The four astern rows extend the same three-column table, so for non-ducted
                    // propellers the global table has eight rows instead of four.
                    FlowDocumentReport.AddTableRow(intermediateTable,
                    new Paragraph(new Run("Astern torque coefficient")),
                    FlowDocumentReport.AddTypographySymbol("K", "QA", FontVariants.Subscript),
                    new Paragraph(new Run(_output.AsternTorqueCoefficient.ToString("F4"))));
                    FlowDocumentReport.AddTableRow(intermediateTable,
                        new Paragraph(new Run("Astern thrust coefficient")),
                        FlowDocumentReport.AddTypographySymbol("K", "Tha", FontVariants.Subscript),
                        new Paragraph(new Run(_output.AsternThrustCoefficient.ToString("F4"))));
                    // Both RPM values use "F1", one decimal, so 98.76 prints as 98.8.
                    FlowDocumentReport.AddTableRow(intermediateTable,
                        new Paragraph(new Run("Astern RPM")),
                        FlowDocumentReport.AddTypographySymbol("N", "BA", FontVariants.Subscript),
                        new Paragraph(new Run(_output.AsternRpm.ToString("F1"))));
                    FlowDocumentReport.AddTableRow(intermediateTable,
                        new Paragraph(new Run("Critical astern RPM")),
                        FlowDocumentReport.AddTypographySymbol("N", "cav", FontVariants.Subscript),
                        new Paragraph(new Run(_output.CriticalAsternRpm.ToString("F1"))));
                }

                // A second subheading separates the global table from the sectional one, which is
                // built as a new table and not added to the first.
                FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                FlowDocumentReport.WriteText(flowDoc, "Sectional parameters", true, false);
                // The sectional table has five columns in both branches below: label, symbol, then
                // up to three radial positions. The widths add up to 250 + 63 + 3 × 85 = 568.
                var intermediateTable2 = new Table();
                flowDoc.Blocks.Add(intermediateTable2);
                intermediateTable2.Columns.Add(new TableColumn());
                intermediateTable2.Columns.Add(new TableColumn());
                intermediateTable2.Columns.Add(new TableColumn());
                intermediateTable2.Columns.Add(new TableColumn());
                intermediateTable2.Columns.Add(new TableColumn());
                intermediateTable2.RowGroups.Add(new TableRowGroup());
                intermediateTable2.Columns[0].Width = new GridLength(250);
                intermediateTable2.Columns[1].Width = new GridLength(63);
                intermediateTable2.Columns[2].Width = new GridLength(85);
                intermediateTable2.Columns[3].Width = new GridLength(85);
                intermediateTable2.Columns[4].Width = new GridLength(85);


                // Both branches keep the five-column table. Only the header row and the number of
                // value cells each row passes differ: three in the non-ducted branch, two in the
                // ducted branch.
                if (_model.PropellerType != PropellerTypeEnum.ControllablePitchDucted && _model.PropellerType != PropellerTypeEnum.FixedPitchDucted)
                {
                    // The header row leaves the label and symbol cells with empty text and names
                    // the three positions in the value columns. The later rows in this branch
                    // depend on this order and pass their Root, 60 and 80 values in the same
                    // sequence.
                    FlowDocumentReport.AddTableRow(intermediateTable2
                        , new Paragraph(new Run(string.Empty))
                        , new Paragraph(new Run(string.Empty))
                        , FlowDocumentReport.AddTypographySymbol("r", "root", FontVariants.Subscript)
                        , new Paragraph(new Run("60% R"))
                        , new Paragraph(new Run("80% R")));

                    // Each row in this branch reads a Root, 60 and 80 field of the same quantity
                    // from _output. Adding a quantity means adding all three fields and keeping
                    // them in header order.
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Camber correction factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "f", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KfRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Kf60.ToString("F3"))),
                        new Paragraph(new Run(_output.Kf80.ToString("F3"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Effective section modulus coeff.")),
                        FlowDocumentReport.AddTypographySymbol("K", "e", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KeRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Ke60.ToString("F3"))),
                        new Paragraph(new Run(_output.Ke80.ToString("F3"))));
                    // The pitch angle symbol has no subscript, so it is a plain Run and not built
                    // with AddTypographySymbol.
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Pitch angle")),
                        new Paragraph(new Run("θ")),
                        new Paragraph(new Run(_output.TetaRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Teta60.ToString("F3"))),
                        new Paragraph(new Run(_output.Teta80.ToString("F3"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Moment arm factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "bm", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KbmRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Kbm60.ToString("F3"))),
                        new Paragraph(new Run(_output.Kbm80.ToString("F3"))));
                    // The bending moment coefficient is the only sectional factor printed with
                    // four decimals ("F4"); the stress row uses one and the other factors use
                    // three.
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Bending moment coefficient")),
                        FlowDocumentReport.AddTypographySymbol("K", "m", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KmRoot.ToString("F4"))),
                        new Paragraph(new Run(_output.Km60.ToString("F4"))),
                        new Paragraph(new Run(_output.Km80.ToString("F4"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Skew coefficient")),
                        FlowDocumentReport.AddTypographySymbol("a", "r", FontVariants.Subscript),
                        new Paragraph(new Run(_output.ArRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Ar60.ToString("F3"))),
                        new Paragraph(new Run(_output.Ar80.ToString("F3"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Skew factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "sk", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KskRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Ksk60.ToString("F3"))),
                        new Paragraph(new Run(_output.Ksk80.ToString("F3"))));
                    // The ice skew factor row appears only for ice-classed models and is inserted
                    // between the skew factor and load correction rows, so the sectional table has
                    // ten or eleven rows including the header.
                    if (_model.IceClass != IceClassEnum.NotIceClass)
                    {
                        // Only the 60% R cell reads a computed value. The root and 80% R cells
                        // format double.NaN, which prints the current culture's NaN symbol
                        // whatever the format string is.
                        FlowDocumentReport.AddTableRow(intermediateTable2,
                            new Paragraph(new Run("Ice skew factor")),
                            FlowDocumentReport.AddTypographySymbol("f", "sk", FontVariants.Subscript),
                            new Paragraph(new Run(double.NaN.ToString("F3"))),
                            new Paragraph(new Run(_output.Fsk60.ToString("F3"))),
                            new Paragraph(new Run(double.NaN.ToString("F3"))));
                    }
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Load correction factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "str", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KstrRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Kstr60.ToString("F3"))),
                        new Paragraph(new Run(_output.Kstr80.ToString("F3"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Empirical correlation factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "corr", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KcorrRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Kcorr60.ToString("F3"))),
                        new Paragraph(new Run(_output.Kcorr80.ToString("F3"))));
                    // The mean stress uses "F1", so 87.46 prints as 87.5.
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Calculated mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m", FontVariants.Subscript),
                        new Paragraph(new Run(_output.SigmamRoot.ToString("F1"))),
                        new Paragraph(new Run(_output.Sigmam60.ToString("F1"))),
                        new Paragraph(new Run(_output.Sigmam80.ToString("F1"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Thickness correction factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "thick", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KthickRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Kthick60.ToString("F3"))),
                        new Paragraph(new Run(_output.Kthick80.ToString("F3"))));
                }
                else
                {
                    // For ducted propellers the header names only the root and 60% R positions, so
                    // each row in this branch passes four cells to a five-column table.
                    FlowDocumentReport.AddTableRow(intermediateTable2
                         , new Paragraph(new Run(string.Empty))
                         , new Paragraph(new Run(string.Empty))
                         , FlowDocumentReport.AddTypographySymbol("r", "root", FontVariants.Subscript)
                         , new Paragraph(new Run("60% R")));

                    // Rows in this branch read only the Root and 60 fields. The 80 fields of
                    // _output are not shown in the report for ducted propellers even when they are
                    // set.
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Camber correction factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "f", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KfRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Kf60.ToString("F3"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Effective section modulus coeff.")),
                        FlowDocumentReport.AddTypographySymbol("K", "e", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KeRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Ke60.ToString("F3"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Pitch angle")),
                        new Paragraph(new Run("θ")),
                        new Paragraph(new Run(_output.TetaRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Teta60.ToString("F3"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Moment arm factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "bm", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KbmRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Kbm60.ToString("F3"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Bending moment coefficient")),
                        FlowDocumentReport.AddTypographySymbol("K", "m", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KmRoot.ToString("F4"))),
                        new Paragraph(new Run(_output.Km60.ToString("F4"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Skew coefficient")),
                        FlowDocumentReport.AddTypographySymbol("a", "r", FontVariants.Subscript),
                        new Paragraph(new Run(_output.ArRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Ar60.ToString("F3"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Skew factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "sk", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KskRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Ksk60.ToString("F3"))));
                    if (_model.IceClass != IceClassEnum.NotIceClass)
                    {
                        // As in the non-ducted branch, the root cell formats double.NaN and only
                        // Fsk60 is a computed value.
                        FlowDocumentReport.AddTableRow(intermediateTable2,
                             new Paragraph(new Run("Ice skew factor")),
                             FlowDocumentReport.AddTypographySymbol("f", "sk", FontVariants.Subscript),
                             new Paragraph(new Run(double.NaN.ToString("F3"))),
                             new Paragraph(new Run(_output.Fsk60.ToString("F3"))));
                    }
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Load correction factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "str", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KstrRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Kstr60.ToString("F3"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Empirical correlation factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "corr", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KcorrRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Kcorr60.ToString("F3"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Calculated mean stress")),
                        FlowDocumentReport.AddTypographySymbol("σ", "m", FontVariants.Subscript),
                        new Paragraph(new Run(_output.SigmamRoot.ToString("F1"))),
                        new Paragraph(new Run(_output.Sigmam60.ToString("F1"))));
                    FlowDocumentReport.AddTableRow(intermediateTable2,
                        new Paragraph(new Run("Thickness correction factor")),
                        FlowDocumentReport.AddTypographySymbol("K", "thick", FontVariants.Subscript),
                        new Paragraph(new Run(_output.KthickRoot.ToString("F3"))),
                        new Paragraph(new Run(_output.Kthick60.ToString("F3"))));
                }
            }
            catch
            {
                // ignored
            }

            // This block runs whether or not the main section finished, because any exception
            // there was already caught. Its own empty catch discards any exception raised while
            // building the ice tables.
            try
            {
                // The whole ice section, including its title, is written only when the model has
                // an ice class. For other models the report ends after the sectional table.
                if (_model.IceClass != IceClassEnum.NotIceClass)
                {
                    FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                    FlowDocumentReport.WriteText(flowDoc, "Intermediate results - Ice class", 15, false);
                    FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                    // This test and the IsCommonIceClass test below are separate ifs on a bool, so
                    // exactly one of the two ice layouts is written for any ice-classed model.
                    if (_model.IsCommonIceClass == false)
                    {
                        FlowDocumentReport.WriteText(flowDoc, "Ice related parameters", true, false);
                        // The ice-related table has four columns: label, symbol and up to two
                        // radial positions. Its widths add up to 250 + 63 + 85 + 85 = 483.
                        var intermediateTable3 = new Table();
                        flowDoc.Blocks.Add(intermediateTable3);
                        intermediateTable3.Columns.Add(new TableColumn());
                        intermediateTable3.Columns.Add(new TableColumn());
                        intermediateTable3.Columns.Add(new TableColumn());
                        intermediateTable3.Columns.Add(new TableColumn());
                        intermediateTable3.RowGroups.Add(new TableRowGroup());
                        intermediateTable3.Columns[0].Width = new GridLength(250);
                        intermediateTable3.Columns[1].Width = new GridLength(63);
                        intermediateTable3.Columns[2].Width = new GridLength(85);
                        intermediateTable3.Columns[3].Width = new GridLength(85);
                        // When the flag is true, values are shown at 25% and 35% R. Otherwise only
                        // 35% R is shown and each row passes three cells, so the fourth column
                        // gets no cell from these rows.
                        if (_model.IsFixedPitchAndRrootLessThan25)
                        {
                            // The symbol column of the header row holds a single space, not a
                            // symbol.
                            FlowDocumentReport.AddTableRow(intermediateTable3, new Paragraph(new Run("Relative radius")),
                                new Paragraph(new Run(" ")),
                                new Paragraph(new Run("25% R")),
                                new Paragraph(new Run("35% R")));
                            FlowDocumentReport.AddTableRow(intermediateTable3, new Paragraph(new Run("Main load")),
                                FlowDocumentReport.AddTypographySymbol("Sr", "ice", FontVariants.Subscript),
                                new Paragraph(new Run(_output.Srice25.ToString("F3"))),
                                new Paragraph(new Run(_output.Srice35.ToString("F3"))));
                            FlowDocumentReport.AddTableRow(intermediateTable3,
                                new Paragraph(new Run("Diameter/Pitch factor, ice")),
                                FlowDocumentReport.AddTypographySymbol("d", "ice", FontVariants.Subscript),
                                new Paragraph(new Run(_output.Dice25.ToString("F3"))),
                                new Paragraph(new Run(_output.Dice35.ToString("F3"))));
                            // The load factors use "E1", one digit after the decimal point in
                            // exponential form, so 0.000123 prints as 1.2E-004 and 12345 as
                            // 1.2E+004.
                            FlowDocumentReport.AddTableRow(intermediateTable3, new Paragraph(new Run("Cyclic load factor")),
                                FlowDocumentReport.AddTypographySymbol("K1", "ice", FontVariants.Subscript),
                                new Paragraph(new Run(_output.K125Ice.ToString("E1"))),
                                new Paragraph(new Run(_output.K135Ice.ToString("E1"))));
                            FlowDocumentReport.AddTableRow(intermediateTable3, new Paragraph(new Run("Ice load factor")),
                                FlowDocumentReport.AddTypographySymbol("K4", "ice", FontVariants.Subscript),
                                new Paragraph(new Run(_output.K425Ice.ToString("E1"))),
                                new Paragraph(new Run(_output.K435Ice.ToString("E1"))));
                        }
                        else
                        {
                            // This branch prints the 35% values only; the 25% fields of _output
                            // are not read here.
                            FlowDocumentReport.AddTableRow(intermediateTable3, new Paragraph(new Run("Relative radius")),
                                new Paragraph(new Run(" ")),
                                new Paragraph(new Run("35% R")));
                            FlowDocumentReport.AddTableRow(intermediateTable3, new Paragraph(new Run("Main load")),
                                FlowDocumentReport.AddTypographySymbol("Sr", "ice", FontVariants.Subscript),
                                new Paragraph(new Run(_output.Srice35.ToString("F3"))));
                            FlowDocumentReport.AddTableRow(intermediateTable3,
                                new Paragraph(new Run("Diameter/Pitch factor, ice")),
                                FlowDocumentReport.AddTypographySymbol("d", "ice", FontVariants.Subscript),
                                new Paragraph(new Run(_output.Dice35.ToString("F3"))));
                            FlowDocumentReport.AddTableRow(intermediateTable3, new Paragraph(new Run("Cyclic load factor")),
                                FlowDocumentReport.AddTypographySymbol("K1", "ice", FontVariants.Subscript),
                                new Paragraph(new Run(_output.K135Ice.ToString("E1"))));
                            FlowDocumentReport.AddTableRow(intermediateTable3, new Paragraph(new Run("Ice load factor")),
                                FlowDocumentReport.AddTypographySymbol("K4", "ice", FontVariants.Subscript),
                                new Paragraph(new Run(_output.K435Ice.ToString("E1"))));
                        }
                    }

                    if (_model.IsCommonIceClass)
                    {
                        FlowDocumentReport.WriteText(flowDoc, "Ice load parameters", true, false);
                        // The common-ice tables use their fourth column for a unit string written
                        // as plain text, so changing a value's unit means changing that literal as
                        // well.
                        var intermediateTable4 = new Table();
                        flowDoc.Blocks.Add(intermediateTable4);
                        intermediateTable4.Columns.Add(new TableColumn());
                        intermediateTable4.Columns.Add(new TableColumn());
                        intermediateTable4.Columns.Add(new TableColumn());
                        intermediateTable4.Columns.Add(new TableColumn());
                        intermediateTable4.RowGroups.Add(new TableRowGroup());
                        intermediateTable4.Columns[0].Width = new GridLength(250);
                        intermediateTable4.Columns[1].Width = new GridLength(63);
                        intermediateTable4.Columns[2].Width = new GridLength(85);
                        intermediateTable4.Columns[3].Width = new GridLength(85);
                        // The ice block thickness uses "F2", two decimals, so 1.755 prints as
                        // roughly 1.76, rounding the stored double.
                        FlowDocumentReport.AddTableRow(intermediateTable4, new Paragraph(new Run("Thicknes of design ice block")),
                            FlowDocumentReport.AddTypographySymbol("H", "ice", FontVariants.Subscript),
                            new Paragraph(new Run(_output.Hice.ToString("F2"))),
                            new Paragraph(new Run("m")));
                        FlowDocumentReport.AddTableRow(intermediateTable4, new Paragraph(new Run("Ice strength index, blade force")),
                            FlowDocumentReport.AddTypographySymbol("S", "ice", FontVariants.Subscript),
                            new Paragraph(new Run(_output.Sice.ToString("F2"))),
                            new Paragraph(new Run("-")));
                        // Each of the five force rows uses "F1" with the unit kN, so 1234.56
                        // prints as 1234.6.
                        FlowDocumentReport.AddTableRow(intermediateTable4, new Paragraph(new Run("Maximum backward blade force")),
                            FlowDocumentReport.AddTypographySymbol("F", "b", FontVariants.Subscript),
                            new Paragraph(new Run(_output.Fb.ToString("F1"))),
                            new Paragraph(new Run("kN")));
                        FlowDocumentReport.AddTableRow(intermediateTable4, new Paragraph(new Run("Maximum forward blade force")),
                            FlowDocumentReport.AddTypographySymbol("F", "f", FontVariants.Subscript),
                            new Paragraph(new Run(_output.Ff.ToString("F1"))),
                            new Paragraph(new Run("kN")));
                        FlowDocumentReport.AddTableRow(intermediateTable4, new Paragraph(new Run("Maximum backward blade tip force")),
                            FlowDocumentReport.AddTypographySymbol("F", "bt", FontVariants.Subscript),
                            new Paragraph(new Run(_output.Fbt.ToString("F1"))),
                            new Paragraph(new Run("kN")));
                        FlowDocumentReport.AddTableRow(intermediateTable4, new Paragraph(new Run("Maximum forward blade tip force")),
                            FlowDocumentReport.AddTypographySymbol("F", "ft", FontVariants.Subscript),
                            new Paragraph(new Run(_output.Fft.ToString("F1"))),
                            new Paragraph(new Run("kN")));
                        FlowDocumentReport.AddTableRow(intermediateTable4, new Paragraph(new Run("Maximum trailing edge force")),
                            FlowDocumentReport.AddTypographySymbol("F", "te", FontVariants.Subscript),
                            new Paragraph(new Run(_output.Fte.ToString("F1"))),
                            new Paragraph(new Run("kN")));

                        FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                        FlowDocumentReport.WriteText(flowDoc, "Common fatigue parameters", true, false);
                        // The common fatigue table has the same four-column layout as the ice load
                        // table: label, symbol, value, unit.
                        var intermediateTable5 = new Table();
                        flowDoc.Blocks.Add(intermediateTable5);
                        intermediateTable5.Columns.Add(new TableColumn());
                        intermediateTable5.Columns.Add(new TableColumn());
                        intermediateTable5.Columns.Add(new TableColumn());
                        intermediateTable5.Columns.Add(new TableColumn());
                        intermediateTable5.RowGroups.Add(new TableRowGroup());
                        intermediateTable5.Columns[0].Width = new GridLength(250);
                        intermediateTable5.Columns[1].Width = new GridLength(63);
                        intermediateTable5.Columns[2].Width = new GridLength(85);
                        intermediateTable5.Columns[3].Width = new GridLength(85);
                        // "E2" gives two digits after the decimal point in exponential form, so
                        // 1500000 prints as 1.50E+006.
                        FlowDocumentReport.AddTableRow(intermediateTable5, new Paragraph(new Run("Reference number of ice impacts")),
                            FlowDocumentReport.AddTypographySymbol("N", "class", FontVariants.Subscript),
                            new Paragraph(new Run(_output.Nclass.ToString("E2"))),
                            new Paragraph(new Run("-")));
                        // The propeller location, submersion and propulsion type factors are
                        // printed with three decimals and a "-" unit.
                        FlowDocumentReport.AddTableRow(intermediateTable5, new Paragraph(new Run("Propeller location factor")),
                            FlowDocumentReport.AddTypographySymbol("k1", "", FontVariants.Subscript),
                            new Paragraph(new Run(_output.K1.ToString("F3"))),
                            new Paragraph(new Run("-")));
                        FlowDocumentReport.AddTableRow(intermediateTable5, new Paragraph(new Run("Submersion factor")),
                            FlowDocumentReport.AddTypographySymbol("k2", "", FontVariants.Subscript),
                            new Paragraph(new Run(_output.Ksub.ToString("F3"))),
                            new Paragraph(new Run("-")));
                        FlowDocumentReport.AddTableRow(intermediateTable5, new Paragraph(new Run("Immersion function")),
                            FlowDocumentReport.AddTypographySymbol("f", "immersion", FontVariants.Subscript),
                            new Paragraph(new Run(_output.Immersionf.ToString("F3"))),
                            new Paragraph(new Run("-")));
                        FlowDocumentReport.AddTableRow(intermediateTable5, new Paragraph(new Run("Propulsion type factor")),
                            FlowDocumentReport.AddTypographySymbol("k3", "", FontVariants.Subscript),
                            new Paragraph(new Run(_output.PreK3.ToString("F3"))),
                            new Paragraph(new Run("-")));
                        // "F0" rounds to a whole number with no decimal point, so 2345.6 prints as
                        // 2346.
                        FlowDocumentReport.AddTableRow(intermediateTable5, new Paragraph(new Run("Number of ice impacts at shaft frequency")),
                            FlowDocumentReport.AddTypographySymbol("N", "ice", FontVariants.Subscript),
                            new Paragraph(new Run(_output.Nice.ToString("F0"))),
                            new Paragraph(new Run("-")));
                        // The reference stress uses one decimal and the unit string "Mpa".
                        FlowDocumentReport.AddTableRow(intermediateTable5, new Paragraph(new Run("Reference stress (blade scantlings)")),
                            FlowDocumentReport.AddTypographySymbol("σ", "ref2", FontVariants.Subscript),
                            new Paragraph(new Run(_output.SigmaRef2.ToString("F1"))),
                            new Paragraph(new Run("Mpa")));
                        // The safety factor and the Weibull factor both use two decimals, so 1.505
                        // prints as about 1.50 or 1.51, depending on the stored double.
                        FlowDocumentReport.AddTableRow(intermediateTable5, new Paragraph(new Run("Required safety factor for extreme loads")),
                            FlowDocumentReport.AddTypographySymbol("S", "f", FontVariants.Subscript),
                            new Paragraph(new Run(_output.SfExtreme.ToString("F2"))),
                            new Paragraph(new Run("-")));
                        FlowDocumentReport.AddTableRow(intermediateTable5, new Paragraph(new Run("Weibul function factor")),
                            FlowDocumentReport.AddTypographySymbol("k", "", FontVariants.Subscript),
                            new Paragraph(new Run(_output.WeibulFactor.ToString("F2"))),
                            new Paragraph(new Run("-")));
                        FlowDocumentReport.WriteText(flowDoc, string.Empty, true, false);
                        FlowDocumentReport.WriteText(flowDoc, "Sectional fatigue parameters, propeller blade", true, false);
                        // The sectional fatigue table has six columns: label, symbol, three blade
                        // sections and a narrow unit column of width 50. The widths add up to 250
                        // + 63 + 3 × 85 + 50 = 618.
                        var intermediateTable6 = new Table();
                        flowDoc.Blocks.Add(intermediateTable6);
                        intermediateTable6.Columns.Add(new TableColumn());
                        intermediateTable6.Columns.Add(new TableColumn());
                        intermediateTable6.Columns.Add(new TableColumn());
                        intermediateTable6.Columns.Add(new TableColumn());
                        intermediateTable6.Columns.Add(new TableColumn());
                        intermediateTable6.Columns.Add(new TableColumn());
                        intermediateTable6.RowGroups.Add(new TableRowGroup());
                        intermediateTable6.Columns[0].Width = new GridLength(250);
                        intermediateTable6.Columns[1].Width = new GridLength(63);
                        intermediateTable6.Columns[2].Width = new GridLength(85);
                        intermediateTable6.Columns[3].Width = new GridLength(85);
                        intermediateTable6.Columns[4].Width = new GridLength(85);
                        intermediateTable6.Columns[5].Width = new GridLength(50);
                        // Every row of this table passes _model.numOfColumns as a last argument
                        // after its six cells, using an AddTableRow overload other than the one
                        // used for the tables above.
                        FlowDocumentReport.AddTableRow(intermediateTable6, new Paragraph(new Run("Blade sections for check")), FlowDocumentReport.AddTypographySymbol("", "", FontVariants.Subscript),
                            new Paragraph(new Run("Sec. 1")), new Paragraph(new Run("Sec. 2")), new Paragraph(new Run("Sec. 3")), new Paragraph(new Run("")), _model.numOfColumns);
                        // The stress rows read per-section fields Sec1, Sec2 and Sec3 from
                        // _output, in the order of the header row's section labels.
                        FlowDocumentReport.AddTableRow(intermediateTable6, new Paragraph(new Run("Maximum ice load stress amplitude")),
                            FlowDocumentReport.AddTypographySymbol("σ", "Amax", FontVariants.Subscript),
                            new Paragraph(new Run(_output.SigmaAmaxSec1.ToString("F1"))),
                            new Paragraph(new Run(_output.SigmaAmaxSec2.ToString("F1"))),
                            new Paragraph(new Run(_output.SigmaAmaxSec3.ToString("F1"))),
                            new Paragraph(new Run("Mpa")), _model.numOfColumns);
                        FlowDocumentReport.AddTableRow(intermediateTable6, new Paragraph(new Run("Mean stress at node for load cases 1 and 3")),
                            FlowDocumentReport.AddTypographySymbol("σ", "mean", FontVariants.Subscript),
                            new Paragraph(new Run(_output.StressMeanSec1.ToString("F1"))),
                            new Paragraph(new Run(_output.StressMeanSec2.ToString("F1"))),
                            new Paragraph(new Run(_output.StressMeanSec3.ToString("F1"))),
                            new Paragraph(new Run("Mpa")), _model.numOfColumns);
                        // From this row down, the reduction factors are read from _model, not
                        // _output, so the model must already hold them when the report is built.
                        FlowDocumentReport.AddTableRow(intermediateTable6, new Paragraph(new Run("Reduction factor for mean stress")),
                            FlowDocumentReport.AddTypographySymbol("γ", "m", FontVariants.Subscript),
                            new Paragraph(new Run(_model.GammaMSec1.ToString("F3"))),
                            new Paragraph(new Run(_model.GammaMSec2.ToString("F3"))),
                            new Paragraph(new Run(_model.GammaMSec3.ToString("F3"))),
                            new Paragraph(new Run("-")), _model.numOfColumns);
                        // The scatter-effect row is printed only for the Baltic ice class or for
                        // rule versions from Edition2025July onward. This relies on the order of the
                        // values in RuleVersionEnum, so adding a value in the middle of that enum
                        // changes which reports include the row.
                        if (_model.IsBalticIceClass || _model.RuleVersion >= RuleVersionEnum.Edition2025July)
                        {
                            FlowDocumentReport.AddTableRow(intermediateTable6, new Paragraph(new Run("Reduction factor due to scatter effect")),
                                FlowDocumentReport.AddTypographySymbol("γ", "ε1", FontVariants.Subscript),
                                new Paragraph(new Run(_model.GammaE1applSec1.ToString("F3"))),
                                new Paragraph(new Run(_model.GammaE1applSec2.ToString("F3"))),
                                new Paragraph(new Run(_model.GammaE1applSec3.ToString("F3"))),
                                new Paragraph(new Run("-")), _model.numOfColumns);
                        }

                        // The size-effect row is always written. With the two conditional rows,
                        // the table has five or seven rows including the header.
                        FlowDocumentReport.AddTableRow(intermediateTable6, new Paragraph(new Run("Reduction factor for size effect")),
                            FlowDocumentReport.AddTypographySymbol("γ", "ε2", FontVariants.Subscript),
                            new Paragraph(new Run(_model.GammaE2applSec1.ToString("F3"))),
                            new Paragraph(new Run(_model.GammaE2applSec2.ToString("F3"))),
                            new Paragraph(new Run(_model.GammaE2applSec3.ToString("F3"))),
                            new Paragraph(new Run("-")), _model.numOfColumns);
                        // This repeats the test above. Both rows appear or are left out together
                        // only while the two conditions are kept the same.
                        if (_model.IsBalticIceClass || _model.RuleVersion >= RuleVersionEnum.Edition2025July)
                        {
                            FlowDocumentReport.AddTableRow(intermediateTable6, new Paragraph(new Run("Reduction factor for variable amplitude loading")),
                                FlowDocumentReport.AddTypographySymbol("γ", "v", FontVariants.Subscript),
                                new Paragraph(new Run(_model.GammaVSec1.ToString("F3"))),
                                new Paragraph(new Run(_model.GammaVSec2.ToString("F3"))),
                                new Paragraph(new Run(_model.GammaVSec3.ToString("F3"))),
                                new Paragraph(new Run("-")), _model.numOfColumns);
                        }
                        // Any value other than FromIceLoad or FromHydrodynamicLoad, including a
                        // value not defined in the enum, gives "User Specify".
                        var estimateMeanStressMethod = _model.EstimateMeanStressMethod == EstimateMeanStressMethodEnum.FromIceLoad ? "Estimate from Ice Load" :
                                (_model.EstimateMeanStressMethod == EstimateMeanStressMethodEnum.FromHydrodynamicLoad ? "Estimate from Hydrodynamic Load" : "User Specify");
                        var note = "Notes: Esitmating Mean Stress method is: " + estimateMeanStressMethod;
                        // The note is written after the last fatigue table, with the int overload
                        // set to 13. It is the final block of the common-ice layout, and nothing
                        // else follows it in this method.
                        FlowDocumentReport.WriteText(flowDoc, note, 13, true);
                    }
                }

            }
            catch
            {
            }
        }
        #endregion
    }
}
