/*
 * Writes the requirement-output part of the report into the flow document held by _output: a main
 * table of required versus actual blade thickness and safety factor at several radii, optional
 * fillet rows, the FEM results, and then the ice class tables chosen by the model's class, rule
 * version and number of critical sections. Each row is built by FlowDocumentReport.AddTableRow
 * from cell paragraphs plus two parallel lists, one of criterion symbols and one of the column
 * index each symbol belongs to; the method reuses these lists and clears them before each row's
 * checks. The work runs in three separate try/catch stages that swallow exceptions. Anything
 * written before an exception stays in the document, and the later stages still run.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Win;

namespace GALDALOR.NMCP.PropellerBlade.Model
{
    public partial class ResultGenerator
    {
        /// <summary>
        /// Takes no arguments and reads everything from _model and _output. Each table is appended
        /// to the document's Blocks as soon as it is created, so the order of the Add calls is the
        /// order of the printed report.
        /// </summary>
        private void GenerateMainPropRequirementOutputResult()
        {
            // All headings, tables and blank lines in this method, and those from
            // GenerateFemOutputResult, go into this one document in the order they are written.
            var flowDoc = _output.RequirementOutputDoc;
            // Criterion symbols for the row being built. Entry i belongs with entry i of
            // startIndex, so both lists must be filled and cleared together or a symbol lands in
            // the wrong column.
            var textEquals = new List<InlineUIContainer>();
            // Column index for each symbol in textEquals. The same two lists are reused for every
            // row in every stage.
            var startIndex = new List<int>();

            // Main class stage. A failure anywhere in it silently ends this stage and leaves the
            // tables and rows already added in place.
            try { 
                // Section heading written with the size argument 15. The ice heading below uses
                // the same value, and the sub-headings use 13.
                FlowDocumentReport.WriteText(flowDoc, "Output - Main class requirements", 15);            
        
                // Seven columns: profile label, required and actual thickness, a narrow symbol
                // column, required and actual safety factor, and a second narrow symbol column.
                var tableMain = new Table();
                // The table is placed in the document before it has any rows. Rows added later
                // still show up in this table because the document holds the table object itself.
                flowDoc.Blocks.Add(tableMain);
                tableMain.Columns.Add(new TableColumn());
                tableMain.Columns.Add(new TableColumn());
                tableMain.Columns.Add(new TableColumn());
                tableMain.Columns.Add(new TableColumn());
                tableMain.Columns.Add(new TableColumn());
                tableMain.Columns.Add(new TableColumn());
                tableMain.Columns.Add(new TableColumn());
                // A single row group is created before any row is added.
                tableMain.RowGroups.Add(new TableRowGroup());

                // The two 40-wide columns, at indices 3 and 6, hold the pass/fail symbols. The
                // startIndex values 3 and 6 used below refer to these columns.
                tableMain.Columns[0].Width = new GridLength(115);
                tableMain.Columns[1].Width = new GridLength(110);
                tableMain.Columns[2].Width = new GridLength(110);
                tableMain.Columns[3].Width = new GridLength(40);
                tableMain.Columns[4].Width = new GridLength(105);
                tableMain.Columns[5].Width = new GridLength(110);
                tableMain.Columns[6].Width = new GridLength(40);

                // The first of two header rows. Empty cells at indices 3 and 6 keep the symbol
                // columns blank in the header.
                FlowDocumentReport.AddTableRow(tableMain, new[]
                {
                    new Paragraph(new Run("Profile")),
                    new Paragraph(new Run("Required")),
                    new Paragraph(new Run("Actual")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("Required")),
                    new Paragraph(new Run("Actual")),
                    new Paragraph(new Run(string.Empty))
                });

                // The second header line gives the quantity and unit under each Required/Actual
                // heading.
                FlowDocumentReport.AddTableRow(tableMain, new[]
                {
                    new Paragraph(new Run("Requirements")),
                    new Paragraph(new Run("thickness (mm)")),
                    new Paragraph(new Run("thickness (mm)")),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run("safety factor")),
                    new Paragraph(new Run("safety factor")),
                    new Paragraph(new Run(string.Empty))
                });

                // Because of the ||, the symbol is left out only when ContainNanInfinity flags
                // both values. If either one is not flagged, the check is still shown.
                if (!ContainNanInfinity(_output.TreqRoot) || !ContainNanInfinity(_model.TRoot))
                { 
                    // The check passes when the required root thickness is no more than the actual
                    // one. For example, TreqRoot 42.0 and TRoot 45.0 give true, and both values
                    // are passed along with the flag.
                    textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.TreqRoot <= _model.TRoot, _output.TreqRoot, _model.TRoot));
                    // Index 3 puts this symbol in the narrow column right after the actual
                    // thickness.
                    startIndex.Add(3);
                }

                // The safety factor check uses the same both-flagged rule as the thickness check.
                if (!ContainNanInfinity(_output.SRoot) || !ContainNanInfinity(_output.ScalcRoot))
                { 
                    // Here the required factor SRoot must not exceed the calculated ScalcRoot. For
                    // example, 1.50 against 1.83 passes.
                    textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.SRoot <= _output.ScalcRoot, _output.SRoot, _output.ScalcRoot));
                    // Index 6 is the last column, next to the actual safety factor.
                    startIndex.Add(6);
                }

                // Root row. The label cell is built by AddTypographySymbol from "r" and the
                // subscript "root". Thicknesses use F1 and safety factors use F2, so 42.06 prints
                // as 42.1 and 1.834 as 1.83, in the current culture's number format.
                FlowDocumentReport.AddTableRow(tableMain, new[]
                {
                    FlowDocumentReport.AddTypographySymbol("r", "root", FontVariants.Subscript, string.Empty),
                    new Paragraph(new Run(_output.TreqRoot.ToString("F1"))),                
                    new Paragraph(new Run(_model.TRoot.ToString("F1"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_output.SRoot.ToString("F2"))),
                    new Paragraph(new Run(_output.ScalcRoot.ToString("F2"))),
                    new Paragraph(new Run(string.Empty)),
                }, textEquals, startIndex, TextAlignment.Center);

                // Clearing here keeps the root symbols from being drawn again on the 60% row.
                textEquals.Clear();
                startIndex.Clear();

                // The 60% radius row follows the same pattern. The actual thickness is read from
                // _model.T60.
                if (!ContainNanInfinity(_output.Treq60) || !ContainNanInfinity(_model.T60))
                { 
                    textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.Treq60 <= _model.T60, _output.Treq60, _model.T60));
                    startIndex.Add(3);
                }

                if (!ContainNanInfinity(_output.S60) || !ContainNanInfinity(_output.Scalc60))
                { 
                    textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.S60 <= _output.Scalc60, _output.S60, _output.Scalc60));
                    startIndex.Add(6);
                }

                // The collected symbols for the 60% row are passed with their indices, and the
                // row's cells are centred.
                FlowDocumentReport.AddTableRow(tableMain, new[]
                {
                    new Paragraph(new Run("60% R")),
                    new Paragraph(new Run(_output.Treq60.ToString("F1"))),
                    new Paragraph(new Run(_model.T60.ToString("F1"))),
                    new Paragraph(new Run(string.Empty)),
                    new Paragraph(new Run(_output.S60.ToString("F2"))),
                    new Paragraph(new Run(_output.Scalc60.ToString("F2"))),
                    new Paragraph(new Run(string.Empty))
                }, textEquals, startIndex, TextAlignment.Center);

                // The 80% row is written only for propeller types other than the two ducted ones.
                // For ducted types, the 60% symbols stay in the lists until they are cleared after
                // this block.
                if (_model.PropellerType != PropellerTypeEnum.ControllablePitchDucted && _model.PropellerType != PropellerTypeEnum.FixedPitchDucted)
                {
                    // Cleared inside the branch because the 80% row builds its own symbols.
                    textEquals.Clear();
                    startIndex.Clear();
                    if (!ContainNanInfinity(_output.Treq80) || !ContainNanInfinity(_output.ActualThickness80R))
                    { 
                        // At 80% the actual thickness comes from _output.ActualThickness80R, not
                        // from the model.
                        textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.Treq80 <= _output.ActualThickness80R, _output.Treq80, _output.ActualThickness80R));
                        startIndex.Add(3);
                    }

                    if (!ContainNanInfinity(_output.S80) || !ContainNanInfinity(_output.Scalc80))
                    { 
                        textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.S80 <= _output.Scalc80, _output.S80, _output.Scalc80));
                        startIndex.Add(6);
                    }

                    // The label says the 80% radius is taken at 80% chord. The cell layout is the
                    // same as in the other rows.
                    FlowDocumentReport.AddTableRow(tableMain, new[]
                    {
                        new Paragraph(new Run("80% R(at 80%C)")),
                        new Paragraph(new Run(_output.Treq80.ToString("F1"))),                        
                        new Paragraph(new Run(_output.ActualThickness80R.ToString("F1"))),
                        new Paragraph(new Run(string.Empty)),
                        new Paragraph(new Run(_output.S80.ToString("F2"))),
                        new Paragraph(new Run(_output.Scalc80.ToString("F2"))),
                        new Paragraph(new Run(string.Empty))
                    }, textEquals, startIndex, TextAlignment.Center);
                }

                // Runs on both paths, so the 90% row starts with empty lists whether or not the
                // 80% row was written.
                textEquals.Clear();
                startIndex.Clear();

                // The 90% row compares a guide thickness with the actual thickness and has no
                // safety factor pair.
                if (!ContainNanInfinity(_output.Tguide90) || !ContainNanInfinity(_output.ActualThickness90R))
                { 
                    // This is the only AddCriterionSymbol call in the method that passes a fourth
                    // argument, true.
                    textEquals.Add(FlowDocumentReport.AddCriterionSymbol(
                        _output.Tguide90 <= _output.ActualThickness90R, _output.Tguide90, _output.ActualThickness90R, true));                                
                    // Only the thickness symbol applies here, so only index 3 is used.
                    startIndex.Add(3);
                }

                // Four cells only, so this row has no safety factor columns.
                FlowDocumentReport.AddTableRow(tableMain, new[]
                {
                    new Paragraph(new Run("90% R")),
                    new Paragraph(new Run(_output.Tguide90.ToString("F1"))),
                    new Paragraph(new Run(_output.ActualThickness90R.ToString("F1"))),
                    new Paragraph(new Run(string.Empty))
                }, textEquals, startIndex, TextAlignment.Center);

                // A blank line written after the main table. Rows added to tableMain later still
                // appear inside that table, above this blank line.
                FlowDocumentReport.WriteText(flowDoc, string.Empty, true);

                // Fillet requirements are shown only when the model does not use a constant-stress
                // fillet.
                if (!_model.IsConstantStressFillet)
                {                    
                    // This call passes a string array with one empty entry and acts as a spacer
                    // row inside the main table.
                    FlowDocumentReport.AddTableRow(tableMain, new[] { string.Empty });

                    var tablesub = new Table();
                    flowDoc.Blocks.Add(tablesub);
                    tablesub.Columns.Add(new TableColumn());
                    tablesub.Columns.Add(new TableColumn());
                    tablesub.Columns.Add(new TableColumn());
                    tablesub.Columns.Add(new TableColumn());                    
                    tablesub.RowGroups.Add(new TableRowGroup());

                    tablesub.Columns[0].Width = new GridLength(110);
                    tablesub.Columns[1].Width = new GridLength(110);
                    tablesub.Columns[2].Width = new GridLength(110);
                    tablesub.Columns[3].Width = new GridLength(40);
                    
                    // The fillet header rows go into tableMain with three cells each, so they
                    // reuse the main table's first three column widths.
                    FlowDocumentReport.AddTableRow(tableMain, new[]
                    {
                        new Paragraph(new Run("Fillet")),
                        new Paragraph(new Run("Required")),
                        new Paragraph(new Run("Actual"))
                    });

                    // The second fillet header line gives the unit, millimetres of radius.
                    FlowDocumentReport.AddTableRow(tableMain, new[]
                    {
                        new Paragraph(new Run("Requirements")),
                        new Paragraph(new Run("radius (mm)")),
                        new Paragraph(new Run("radius (mm)"))
                    });
                    
                    // This row uses the overload that takes a single criterion symbol instead of
                    // the two lists. The check passes when the required radius Rfreq is no more
                    // than the actual Rf, for example 12.0 against 15.0.
                    FlowDocumentReport.AddTableRow(tableMain, new[]
                    {
                        new Paragraph(new Run("Single radius fillet")),
                        new Paragraph(new Run(_output.Rfreq.ToString("F1"))),
                        new Paragraph(new Run(_output.Rf.ToString("F1"))),                        
                    }, FlowDocumentReport.AddCriterionSymbol(_output.Rfreq <= _output.Rf, _output.Rfreq, _output.Rf), TextAlignment.Center);
                }
            }
            catch
            {
            }

            // The FEM block runs only for MainPropulsion input that also has FEM data. An exception
            // inside it leaves the ice class stage to run.
            try
            {
                // Both conditions must hold. For any other input type, or without FEM input,
                // nothing is written here.
                if (_model.InputType == InputTypeEnum.MainPropulsion && _model.IsFEMInput)
                {
                    // The FEM output goes into the same document, so it sits between the main
                    // class tables and the ice class section.
                    GenerateFemOutputResult(flowDoc);
                }
            }
            catch
            {
            }

            // Ice class stage. Like the others, it swallows any exception and leaves what was
            // already written.
            try
            {
                // Nothing in this stage is written unless the model is an ice class.
                if (_model.IsIceClass)
                {
                    // A blank line, the size-15 heading and another blank line separate the ice
                    // section from what came before.
                    FlowDocumentReport.WriteText(flowDoc, string.Empty, true);
                    FlowDocumentReport.WriteText(flowDoc, "Output - Ice class requirements", 15);
                    FlowDocumentReport.WriteText(flowDoc, string.Empty, true);
                    // The ice section takes one of two branches. If neither NotCommonIceClass nor
                    // IsCommonIceClass is true, only the heading and blank lines appear.
                    if (_model.NotCommonIceClass)
                    {
                        // A sub-heading written with the size argument 13 and the extra true
                        // argument also used for the other ice sub-headings.
                        FlowDocumentReport.WriteText(flowDoc, "Additional ice class requirements", 13, true);                        

                        #region Main Data
                        // Four columns: profile label, required thickness, actual thickness, and a
                        // narrow symbol column at index 3.
                        var tableIce0 = new Table();
                        flowDoc.Blocks.Add(tableIce0);                        
                        tableIce0.Columns.Add(new TableColumn());
                        tableIce0.Columns.Add(new TableColumn());
                        tableIce0.Columns.Add(new TableColumn());
                        tableIce0.Columns.Add(new TableColumn());
                        tableIce0.RowGroups.Add(new TableRowGroup());

                        tableIce0.Columns[0].Width = new GridLength(110);
                        tableIce0.Columns[1].Width = new GridLength(110);
                        tableIce0.Columns[2].Width = new GridLength(110);
                        tableIce0.Columns[3].Width = new GridLength(40);

                        // Two header rows of three cells each. The symbol column stays empty in
                        // both.
                        FlowDocumentReport.AddTableRow(tableIce0, new[]
                        {
                            new Paragraph(new Run("Profile")),
                            new Paragraph(new Run("Required")),
                            new Paragraph(new Run("Actual"))
                        });

                        FlowDocumentReport.AddTableRow(tableIce0, new[]
                        {
                            new Paragraph(new Run("Requirements")),
                            new Paragraph(new Run("thickness (mm)")),
                            new Paragraph(new Run("thickness (mm)"))
                        });

                        // The 25% radius row appears only when the model reports fixed pitch with
                        // a root radius under 25.
                        if (_model.IsFixedPitchAndRrootLessThan25)
                        {
                            // Cleared because the lists may still hold the 90% symbol from the
                            // main table.
                            textEquals.Clear();
                            startIndex.Clear();
                            // The same both-flagged rule decides whether a symbol is shown.
                            if (!ContainNanInfinity(_output.Tice25) || !ContainNanInfinity(_output.ActualThickness25))
                            { 
                                // The check passes when the ice-required thickness is no more than
                                // the actual thickness at 25% radius.
                                textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.Tice25 <= _output.ActualThickness25, _output.Tice25, _output.ActualThickness25));
                                startIndex.Add(3);
                            }

                            FlowDocumentReport.AddTableRow(tableIce0, new[]
                            {
                                new Paragraph(new Run("25% R")),
                                new Paragraph(new Run(_output.Tice25.ToString("F1"))),
                                new Paragraph(new Run(_output.ActualThickness25.ToString("F1"))),
                                new Paragraph(new Run(string.Empty))
                            }, textEquals, startIndex, TextAlignment.Center);
                        }

                        // Cleared again so that the 25% symbol, or an older one when the 25% row
                        // is skipped, does not show on the 35% row.
                        textEquals.Clear();
                        startIndex.Clear();
                        // At 35% both the required and the actual thickness are read from _output.
                        if (!ContainNanInfinity(_output.Tice35) || !ContainNanInfinity(_output.T35))
                        { 
                            textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.Tice35 <= _output.T35, _output.Tice35, _output.T35));
                            startIndex.Add(3);
                        }

                        // Like the other rows of this table, it has four cells with the symbol at
                        // index 3.
                        FlowDocumentReport.AddTableRow(tableIce0, new[]
                        {
                            new Paragraph(new Run("35% R")),
                            new Paragraph(new Run(_output.Tice35.ToString("F1"))),
                            new Paragraph(new Run(_output.T35.ToString("F1"))),
                            new Paragraph(new Run(string.Empty))
                        }, textEquals, startIndex, TextAlignment.Center);

                        textEquals.Clear();
                        startIndex.Clear();
                        // The actual thickness at 60% is read here from _output.T60, while the
                        // main table used _model.T60.
                        if (!ContainNanInfinity(_output.Tice60) || !ContainNanInfinity(_output.T60))
                        { 
                            textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.Tice60 <= _output.T60, _output.Tice60, _output.T60));
                            startIndex.Add(3);
                        }

                        // The 60% row uses the same cells and formatting as the 35% row.
                        FlowDocumentReport.AddTableRow(tableIce0, new[]
                        {
                            new Paragraph(new Run("60% R")),
                            new Paragraph(new Run(_output.Tice60.ToString("F1"))),
                            new Paragraph(new Run(_output.T60.ToString("F1"))),
                            new Paragraph(new Run(string.Empty))
                        }, textEquals, startIndex, TextAlignment.Center);

                        textEquals.Clear();
                        startIndex.Clear();
                        // At 95% the ice-required thickness is compared with _output.T95.
                        if (!ContainNanInfinity(_output.Tice95) || !ContainNanInfinity(_output.T95))
                        { 
                            textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.Tice95 <= _output.T95, _output.Tice95, _output.T95));
                            startIndex.Add(3);
                        }

                        FlowDocumentReport.AddTableRow(tableIce0, new[]
                        {
                            new Paragraph(new Run("95% R")),
                            new Paragraph(new Run(_output.Tice95.ToString("F1"))),
                            new Paragraph(new Run(_output.T95.ToString("F1"))),
                            new Paragraph(new Run(string.Empty))
                        }, textEquals, startIndex, TextAlignment.Center);

                        // A blank line separates the profile table from the contour table.
                        FlowDocumentReport.WriteText(flowDoc, string.Empty, true);

                        #endregion

                        #region new left data

                        // A two-column table with only a required value, so it has no actual
                        // column and no criterion symbol.
                        var tableIce03 = new Table();

                        flowDoc.Blocks.Add(tableIce03);                                                
                        tableIce03.Columns.Add(new TableColumn());
                        tableIce03.Columns.Add(new TableColumn());                        
                        tableIce03.RowGroups.Add(new TableRowGroup());

                        tableIce03.Columns[0].Width = new GridLength(110);
                        tableIce03.Columns[1].Width = new GridLength(110);

                        // The header has two rows, "Contour"/"Required" and
                        // "Requirements"/"thickness (mm)", one cell per column.
                        FlowDocumentReport.AddTableRow(tableIce03, new[]
                        {
                            new Paragraph(new Run("Contour")),
                            new Paragraph(new Run("Required"))                            
                        });

                        FlowDocumentReport.AddTableRow(tableIce03, new[]
                        {
                            new Paragraph(new Run("Requirements")),                            
                            new Paragraph(new Run("thickness (mm)"))
                        });

                        // Prints the required edge and tip thickness with one decimal.
                        FlowDocumentReport.AddTableRow(tableIce03, new[]
                        {
                            new Paragraph(new Run("Blade edge & tip")),
                            new Paragraph(new Run(_output.Tedge.ToString("F1"))),                          
                        });
                        #endregion

                        // The propeller shaft table is left out for IceC and written for every
                        // other ice class in this branch.
                        if (_model.IceClass != IceClassEnum.IceC)
                        {
                            // The blank line is inside the branch, so no extra blank line appears
                            // when the shaft table is skipped.
                            FlowDocumentReport.WriteText(flowDoc, string.Empty, true);

                            // Two columns, a label and the required shaft diameter, with no
                            // criterion symbol.
                            var tableIce02 = new Table();

                            flowDoc.Blocks.Add(tableIce02);                                                
                            tableIce02.Columns.Add(new TableColumn());
                            tableIce02.Columns.Add(new TableColumn());                        
                            tableIce02.RowGroups.Add(new TableRowGroup());

                            tableIce02.Columns[0].Width = new GridLength(110);
                            tableIce02.Columns[1].Width = new GridLength(110);

                            FlowDocumentReport.AddTableRow(tableIce02, new[]
                            {
                                new Paragraph(new Run("Propeller shaft")),
                                new Paragraph(new Run("Required"))
                            });

                            FlowDocumentReport.AddTableRow(tableIce02, new[]
                            {
                                new Paragraph(new Run("Requirements")),                            
                                new Paragraph(new Run("Diameter (mm)"))
                            });

                            // The required diameter at the aft bearing is printed with one
                            // decimal.
                            FlowDocumentReport.AddTableRow(tableIce02, new[]
                            {
                                new Paragraph(new Run("At aft bearing")),
                                new Paragraph(new Run(_output.AtAftBearing.ToString("F1"))),                            
                            });
                        }
                    }
                    else if (_model.IsCommonIceClass)
                    {
                        #region Static strength check
                        // The common ice class branch begins with the static strength table.
                        FlowDocumentReport.WriteText(flowDoc, "Static strength check", 13, true);

                        // Six columns: a 250-wide description, a 63-wide symbol, three 85-wide
                        // section values and a 50-wide unit.
                        var tableIce = new Table();
                        flowDoc.Blocks.Add(tableIce);                                                
                        tableIce.Columns.Add(new TableColumn());
                        tableIce.Columns.Add(new TableColumn());
                        tableIce.Columns.Add(new TableColumn());
                        tableIce.Columns.Add(new TableColumn());
                        tableIce.Columns.Add(new TableColumn());
                        tableIce.Columns.Add(new TableColumn());
                        tableIce.RowGroups.Add(new TableRowGroup());

                        tableIce.Columns[0].Width = new GridLength(250);
                        tableIce.Columns[1].Width = new GridLength(63);
                        tableIce.Columns[2].Width = new GridLength(85);
                        tableIce.Columns[3].Width = new GridLength(85);
                        tableIce.Columns[4].Width = new GridLength(85);
                        tableIce.Columns[5].Width = new GridLength(50);

                        // Every section-value row in this table passes _model.numOfColumns to
                        // AddTableRow.
                        FlowDocumentReport.AddTableRow(tableIce, new[]
                        {
                            new Paragraph(new Run("Blade sections for check")),
                            FlowDocumentReport.AddTypographySymbol(string.Empty, string.Empty, FontVariants.Subscript),
                            new Paragraph(new Run("Sec. 1")),
                            new Paragraph(new Run("Sec. 2")),
                            new Paragraph(new Run("Sec. 3")),
                            new Paragraph(new Run(string.Empty))
                        }, _model.numOfColumns);

                        // One allowable stress applies to every section, so SigmaMaxPerm is
                        // repeated in all three section columns.
                        FlowDocumentReport.AddTableRow(tableIce, new[]
                        {
                            new Paragraph(new Run("Allowable static strength")),
                            FlowDocumentReport.AddTypographySymbol("σ", "all", FontVariants.Subscript),                            
                            new Paragraph(new Run(_output.SigmaMaxPerm.ToString("F1"))),
                            new Paragraph(new Run(_output.SigmaMaxPerm.ToString("F1"))),
                            new Paragraph(new Run(_output.SigmaMaxPerm.ToString("F1"))),
                            new Paragraph(new Run("Mpa")),                            
                        }, _model.numOfColumns);
                        
                        // The calculated von Mises stress per section is printed with one decimal.
                        FlowDocumentReport.AddTableRow(tableIce, new[]
                        {                                                        
                            new Paragraph(new Run("Maximum equivalent stress(vonMises stress)")),
                            FlowDocumentReport.AddTypographySymbol("σ", "max_static", FontVariants.Subscript),                                                     
                            new Paragraph(new Run(_output.SigmaMaxCalSec1.ToString("F1"))),
                            new Paragraph(new Run(_output.SigmaMaxCalSec2.ToString("F1"))),
                            new Paragraph(new Run(_output.SigmaMaxCalSec3.ToString("F1"))),
                            new Paragraph(new Run("Mpa")),                            
                        }, _model.numOfColumns);
                        
                        // The actual safety factors use two decimals, and "-" marks them as having
                        // no unit.
                        FlowDocumentReport.AddTableRow(tableIce, new[]
                        {                                                        
                            new Paragraph(new Run("Actual safety factor")),
                            FlowDocumentReport.AddTypographySymbol("S", "max", FontVariants.Subscript),
                            new Paragraph(new Run(_output.SfMaxSec1.ToString("F2"))),
                            new Paragraph(new Run(_output.SfMaxSec2.ToString("F2"))),
                            new Paragraph(new Run(_output.SfMaxSec3.ToString("F2"))),
                            new Paragraph(new Run("-")),
                        }, _model.numOfColumns);

                        // The lists are cleared before the section symbols for the static check
                        // are collected.
                        textEquals.Clear();
                        startIndex.Clear();
                        // In this table the check runs the other way: the allowable stress must be
                        // at least the calculated one. For example, 300.0 against 250.0 passes.
                        // Index 2 is the Sec. 1 column, which is always checked.
                        textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.SigmaMaxPerm >= _output.SigmaMaxCalSec1, _output.SigmaMaxPerm, _output.SigmaMaxCalSec1));
                        startIndex.Add(2);

                        // With Section2, Sec. 2 is checked as well, at index 3.
                        if (_model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section2)
                        {
                            textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.SigmaMaxPerm >= _output.SigmaMaxCalSec2, _output.SigmaMaxPerm, _output.SigmaMaxCalSec2));
                            startIndex.Add(3);
                        }

                        // With Section3, both Sec. 2 and Sec. 3 are checked, at indices 3 and 4.
                        // Any other value checks only Sec. 1.
                        if (_model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section3)
                        {
                            textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.SigmaMaxPerm >= _output.SigmaMaxCalSec2, _output.SigmaMaxPerm, _output.SigmaMaxCalSec2));
                            startIndex.Add(3);

                            textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.SigmaMaxPerm >= _output.SigmaMaxCalSec3, _output.SigmaMaxPerm, _output.SigmaMaxCalSec3));
                            startIndex.Add(4);
                        }

                        // The note says 1.5 only for a polar class with a rule version at or
                        // before FSICR_1996, and 1.3 otherwise. The integer cast means this
                        // depends on the order of the enum values.
                        var sf = (int)_model.RuleVersion <= (int)IceRuleYearVersionEnum.FSICR_1996 && _model.IsPolarIceClass
                            ? "(Required Sf = 1.5 for static strength)"
                            : "(Required Sf = 1.3 for static strength)";
                        // A footer row of plain strings with the note in the first cell. The
                        // symbols collected above are drawn at their section columns, and the row
                        // is right-aligned.
                        FlowDocumentReport.AddTableRow(tableIce, new[]
                        {
                            sf,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty,
                            string.Empty
                        }, _model.numOfColumns, textEquals, startIndex, 13, true, TextAlignment.Right);
                        #endregion

                        // The FSICR fatigue check appears for Baltic classes, and for polar
                        // classes under WORKING_FSICR_2017 or any later version in the enum.
                        if (_model.IsBalticIceClass
                            || (_model.IsPolarIceClass && (int)_model.RuleVersion >= (int)IceRuleYearVersionEnum.WORKING_FSICR_2017))
                        {
                            #region Fatigue strength check according to FSICR criteria
                            // A blank line comes before the fatigue sub-heading.
                            FlowDocumentReport.WriteText(flowDoc, string.Empty, true);

                            // A polar class with a 2017 or later rule gets the IACS heading. Every
                            // other case reaching this block gets the FSICR heading.
                            var sentence = _model.IsPolarIceClass && (int)_model.RuleVersion >= (int)IceRuleYearVersionEnum.WORKING_FSICR_2017
                                ? "Fatigue strength check according to IACS ice class criteria"
                                : "Fatigue strength check according to FSICR criteria";
                            FlowDocumentReport.WriteText(flowDoc, sentence, 13, true);

                            // This table uses the same six column widths as the static strength
                            // table, so the two line up.
                            var tableFsicr = new Table();
                            flowDoc.Blocks.Add(tableFsicr);                                                
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.RowGroups.Add(new TableRowGroup());

                            tableFsicr.Columns[0].Width = new GridLength(250);
                            tableFsicr.Columns[1].Width = new GridLength(63);
                            tableFsicr.Columns[2].Width = new GridLength(85);
                            tableFsicr.Columns[3].Width = new GridLength(85);
                            tableFsicr.Columns[4].Width = new GridLength(85);
                            tableFsicr.Columns[5].Width = new GridLength(50);

                            // The first two rows have four cells and are passed without
                            // _model.numOfColumns.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Limited σ_exp at 1E8 cycles")),
                                FlowDocumentReport.AddTypographySymbol("σ", "exp_lim", FontVariants.Subscript),                            
                                new Paragraph(new Run(_output.SigmaExpCal.ToString("F1"))),
                                new Paragraph(new Run("Mpa")),                            
                            });

                            // The material's actual fatigue strength at 1E8 cycles is shown for
                            // comparison with the limit row above.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Actual σ_exp of material at 1E8 cycles")),
                                FlowDocumentReport.AddTypographySymbol("σ", "exp_E8", FontVariants.Subscript),                            
                                new Paragraph(new Run(_output.SigmaE8.ToString("F1"))),
                                new Paragraph(new Run("Mpa")),
                            });

                            // The lists are cleared before the single fatigue screening symbol is
                            // added.
                            textEquals.Clear();
                            startIndex.Clear();
                            // The check passes when the limited σ_exp is no more than the
                            // material's σ_exp at 1E8. Its symbol goes at index 2, beside the
                            // value.
                            textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.SigmaExpCal <= _output.SigmaE8, _output.SigmaExpCal, _output.SigmaE8));
                            startIndex.Add(2);

                            // Three string cells, right-aligned, with the screening symbol drawn
                            // at index 2.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                "Fatigue analysis is not necessary if σ_exp_E8 >= σ_exp_lim)",
                                string.Empty,
                                string.Empty
                            }, _model.numOfColumns, textEquals, startIndex, 13, true, TextAlignment.Right);

                            // A single empty paragraph used as a spacer before the per-section
                            // part.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {                           
                                new Paragraph(new Run(string.Empty))
                            });

                            // A per-section header with the same layout as the one in the static
                            // table.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Blade sections for check")),
                                FlowDocumentReport.AddTypographySymbol(string.Empty, string.Empty, FontVariants.Subscript),
                                new Paragraph(new Run("Sec. 1")),
                                new Paragraph(new Run("Sec. 2")),
                                new Paragraph(new Run("Sec. 3")),
                                new Paragraph(new Run(string.Empty))
                            }, _model.numOfColumns);

                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Allowable stress amplitude")),
                                FlowDocumentReport.AddTypographySymbol("σ", "fl", FontVariants.Subscript),                            
                                new Paragraph(new Run(_output.SigmaFlSec1.ToString("F1"))),
                                new Paragraph(new Run(_output.SigmaFlSec2.ToString("F1"))),
                                new Paragraph(new Run(_output.SigmaFlSec3.ToString("F1"))),
                                new Paragraph(new Run("Mpa")),                            
                            }, _model.numOfColumns);

                            // The distribution factor is printed with four decimals, unlike the
                            // stress rows.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Ice loads distribution factor")),
                                FlowDocumentReport.AddTypographySymbol("rpo", string.Empty, FontVariants.Subscript),                            
                                new Paragraph(new Run(_output.RhoSec1.ToString("F4"))),
                                new Paragraph(new Run(_output.RhoSec2.ToString("F4"))),
                                new Paragraph(new Run(_output.RhoSec3.ToString("F4"))),
                                new Paragraph(new Run("-")),                            
                            }, _model.numOfColumns);

                            // The equivalent fatigue stress per section is printed with two
                            // decimals.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {                                                        
                                new Paragraph(new Run("Equivalent fatigue stress for 1E8 stress cycles")),
                                FlowDocumentReport.AddTypographySymbol("σ", "fat", FontVariants.Subscript),                            
                                new Paragraph(new Run(_output.SigmaFatSec1.ToString("F2"))),
                                new Paragraph(new Run(_output.SigmaFatSec2.ToString("F2"))),
                                new Paragraph(new Run(_output.SigmaFatSec3.ToString("F2"))),
                                new Paragraph(new Run("Mpa")),                            
                            }, _model.numOfColumns);

                            // The fatigue safety factor per section is printed with two decimals.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {                                                        
                                new Paragraph(new Run("Safety factor fatigue ")),
                                FlowDocumentReport.AddTypographySymbol("S", "f", FontVariants.Subscript),                            
                                new Paragraph(new Run(_output.SfatiqueSec1.ToString("F2"))),
                                new Paragraph(new Run(_output.SfatiqueSec2.ToString("F2"))),
                                new Paragraph(new Run(_output.SfatiqueSec3.ToString("F2"))),
                                new Paragraph(new Run("-")),                            
                            }, _model.numOfColumns);

                            // The lists are cleared before the fatigue safety factor symbols are
                            // collected.
                            textEquals.Clear();
                            startIndex.Clear();
                            // The test is strictly greater than 1.5, so a factor of exactly 1.50
                            // fails and 1.51 passes. The fixed 1.5 is passed as the compared
                            // value.
                            textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.SfatiqueSec1 > 1.5, _output.SfatiqueSec1, 1.5));
                            startIndex.Add(2);

                            // The sections are chosen the same way as in the static check: Sec. 2
                            // only with Section2 or Section3.
                            if (_model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section2)
                            {
                                textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.SfatiqueSec2 > 1.5, _output.SfatiqueSec2, 1.5));
                                startIndex.Add(3);
                            }

                            // Section3 adds symbols at indices 3 and 4 for Sec. 2 and Sec. 3.
                            if (_model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section3)
                            {
                                textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.SfatiqueSec2 > 1.5, _output.SfatiqueSec2, 1.5));
                                startIndex.Add(3);

                                textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.SfatiqueSec3 > 1.5, _output.SfatiqueSec3, 1.5));
                                startIndex.Add(4);
                            }

                            // The footer note states the 1.5 requirement and carries the fatigue
                            // symbols for each section.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                "(Required Sf = 1.5 for fatigue strength)",
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty
                            }, _model.numOfColumns, textEquals, startIndex, 13, true, TextAlignment.Right);
                            #endregion
                        }

                        // The damage-ratio block appears only for rule versions before
                        // WORKING_FSICR_2017. A Baltic class under an older rule therefore gets
                        // both fatigue tables.
                        if ((int)_model.RuleVersion < (int)IceRuleYearVersionEnum.WORKING_FSICR_2017)
                        {
                            #region Fatigue strength check according to accumulated fatigue damage ratio
                            // The IACS wording is used only for a polar class at or before
                            // FSICR_1996. Every other case uses the damage ratio wording.
                            var type0 = (int)_model.RuleVersion <= (int)IceRuleYearVersionEnum.FSICR_1996 && _model.IsPolarIceClass
                                ? "Fatigue strength check according to IACS ice class criteria"
                                : "Fatigue strength check according to accumulated fatigue damage ratio";
                            // Versions after FSICR_1996 get the suffix " (for information only)".
                            // For example, a Baltic class under a rule between 1996 and 2017 gets
                            // "Fatigue strength check according to accumulated fatigue damage
                            // ratio (for information only)".
                            var type = (int)_model.RuleVersion <= (int)IceRuleYearVersionEnum.FSICR_1996
                                ? type0
                                : type0 + " (for information only)";
                            FlowDocumentReport.WriteText(flowDoc, string.Empty, true);
                            FlowDocumentReport.WriteText(flowDoc, type, 13, true);

                            // This is a separate local with the same name and widths as the FSICR
                            // table. Each one is scoped to its own block.
                            var tableFsicr = new Table();
                            flowDoc.Blocks.Add(tableFsicr);                                                
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.Columns.Add(new TableColumn());
                            tableFsicr.RowGroups.Add(new TableRowGroup());

                            tableFsicr.Columns[0].Width = new GridLength(250);
                            tableFsicr.Columns[1].Width = new GridLength(63);
                            tableFsicr.Columns[2].Width = new GridLength(85);
                            tableFsicr.Columns[3].Width = new GridLength(85);
                            tableFsicr.Columns[4].Width = new GridLength(85);
                            tableFsicr.Columns[5].Width = new GridLength(50);

                            // A one-cell title row. It passes null for both symbol lists because
                            // it has no checks.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {                            
                                "Cumulative Fatigue Results"
                            }, null, null, 13, true, TextAlignment.Right);

                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Blade sections for check")),
                                FlowDocumentReport.AddTypographySymbol(string.Empty, string.Empty, FontVariants.Subscript),                                
                                new Paragraph(new Run("Sec. 1")),
                                new Paragraph(new Run("Sec. 2")),
                                new Paragraph(new Run("Sec. 3")),
                                new Paragraph(new Run(string.Empty))
                            }, _model.numOfColumns);

                            // The model's fatigue strength at 1E8 is converted to megapascal and
                            // repeated in every section column, since one material value applies
                            // to all of them.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Mean fatigue strength at 10^8 load cycles")),
                                FlowDocumentReport.AddTypographySymbol("σ", "exp_E8", FontVariants.Subscript),                            
                                new Paragraph(new Run(_model.SigmaFatE8.ConvertTo(ForcePerUnitArea.Megapascal).ToString("F1"))),                            
                                new Paragraph(new Run(_model.SigmaFatE8.ConvertTo(ForcePerUnitArea.Megapascal).ToString("F1"))),
                                new Paragraph(new Run(_model.SigmaFatE8.ConvertTo(ForcePerUnitArea.Megapascal).ToString("F1"))),
                                new Paragraph(new Run("Mpa")),                            
                            }, _model.numOfColumns);

                            // The structural fatigue limits at 10^7 cycles are per section and
                            // come from _output.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Fatigue limit with Sf of structure at 10^7 load cycles")),
                                FlowDocumentReport.AddTypographySymbol("σ", "E7_str", FontVariants.Subscript),                            
                                new Paragraph(new Run(_output.SigmaE7StrSec1.ToString("F1"))),
                                new Paragraph(new Run(_output.SigmaE7StrSec2.ToString("F1"))),
                                new Paragraph(new Run(_output.SigmaE7StrSec3.ToString("F1"))),
                                new Paragraph(new Run("Mpa")),                            
                            }, _model.numOfColumns);

                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Fatigue limit with Sf of structure at 10^8 load cycles")),
                                FlowDocumentReport.AddTypographySymbol("σ", "E8_str", FontVariants.Subscript),                            
                                new Paragraph(new Run(_output.SigmaE8StrSec1.ToString("F1"))),
                                new Paragraph(new Run(_output.SigmaE8StrSec2.ToString("F1"))),
                                new Paragraph(new Run(_output.SigmaE8StrSec3.ToString("F1"))),
                                new Paragraph(new Run("Mpa")),                            
                            }, _model.numOfColumns);

                            // The S-N curve slopes are model inputs, so each one is repeated
                            // across the three section columns.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("First slope (1-10^8 load cycles) for SN Curve")),
                                FlowDocumentReport.AddTypographySymbol("m1", string.Empty, FontVariants.Subscript),                            
                                new Paragraph(new Run(_model.SlopeM1.ToString("F1"))),
                                new Paragraph(new Run(_model.SlopeM1.ToString("F1"))),
                                new Paragraph(new Run(_model.SlopeM1.ToString("F1"))),
                                new Paragraph(new Run("-"))
                            }, _model.numOfColumns);

                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Second slope (>10^8 load cycles) for SN Curve")),
                                FlowDocumentReport.AddTypographySymbol("m2", string.Empty, FontVariants.Subscript),                            
                                new Paragraph(new Run(_model.SlopeM2.ToString("F1"))),
                                new Paragraph(new Run(_model.SlopeM2.ToString("F1"))),
                                new Paragraph(new Run(_model.SlopeM2.ToString("F1"))),
                                new Paragraph(new Run("-"))
                            }, _model.numOfColumns);

                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Maximum ice load stress amplitude")),
                                FlowDocumentReport.AddTypographySymbol("σ", "Amax", FontVariants.Subscript),                            
                                new Paragraph(new Run(_output.SigmaAmaxSec1.ToString("F1"))),
                                new Paragraph(new Run(_output.SigmaAmaxSec2.ToString("F1"))),
                                new Paragraph(new Run(_output.SigmaAmaxSec3.ToString("F1"))),
                                new Paragraph(new Run("Mpa")),                            
                            }, _model.numOfColumns);

                            // The damage ratios are printed as the ready-made strings from
                            // _output, with no numeric formatting here.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                new Paragraph(new Run("Palmgren-Miner’s damage ratio")),
                                FlowDocumentReport.AddTypographySymbol("MDR", string.Empty, FontVariants.Subscript),                            
                                new Paragraph(new Run(_output.DamageRatioFacadeSec1)),
                                new Paragraph(new Run(_output.DamageRatioFacadeSec2)),
                                new Paragraph(new Run(_output.DamageRatioFacadeSec3)),
                                new Paragraph(new Run("-"))
                            }, _model.numOfColumns);

                            // The lists are cleared before the damage criterion symbols are
                            // collected.
                            textEquals.Clear();
                            startIndex.Clear();
                            // The pass flag always uses DamageRatioSec1 <= 1. The value shown is
                            // NaN when the stress amplitude is at most 0.001 in magnitude. For
                            // example, an amplitude of 0.0005 shows NaN, while 0.002 shows the
                            // ratio.
                            textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.DamageRatioSec1 <= 1, Math.Abs(_output.SigmaAmaxSec1) > 0.001 ? _output.DamageRatioSec1 : double.NaN, 1));
                            startIndex.Add(2);

                            // Sec. 2 follows the same rule as Sec. 1 and is added only for
                            // Section2 or Section3.
                            if (_model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section2)
                            {
                                textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.DamageRatioSec2 <= 1, Math.Abs(_output.SigmaAmaxSec2) > 0.001 ? _output.DamageRatioSec2 : double.NaN, 1));
                                startIndex.Add(3);
                            }

                            // With Section3, both Sec. 2 and Sec. 3 get symbols, at indices 3 and
                            // 4.
                            if (_model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section3)
                            {
                                textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.DamageRatioSec2 <= 1, Math.Abs(_output.SigmaAmaxSec2) > 0.001 ? _output.DamageRatioSec2 : double.NaN, 1));
                                startIndex.Add(3);

                                textEquals.Add(FlowDocumentReport.AddCriterionSymbol(_output.DamageRatioSec3 <= 1, Math.Abs(_output.SigmaAmaxSec3) > 0.001 ? _output.DamageRatioSec3 : double.NaN, 1));
                                startIndex.Add(4);
                            }

                            // This footer call passes the symbol lists without
                            // _model.numOfColumns, unlike the static and FSICR footers.
                            FlowDocumentReport.AddTableRow(tableFsicr, new[]
                            {
                                "Fatigue damage criterion:",
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty,
                                string.Empty
                            }, textEquals, startIndex, 13, true, TextAlignment.Right);

                            // Called before the chart exports below, which read the
                            // IceChartResultSec fields from the same _output.
                            SolverUtility.SetIceChartResult(_output, false);
                            // The Sec. 1 chart is always exported, and further charts follow the
                            // same section-count rule as the criteria.
                            ExportIceChartResult(flowDoc, _output.IceChartResultSec1);
                            if (_model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section2)
                            {
                                ExportIceChartResult(flowDoc, _output.IceChartResultSec2);
                            }

                            // With Section3, the Sec. 2 and Sec. 3 charts are exported in that
                            // order after Sec. 1.
                            if (_model.NumOfCritcialSection == NumOfCriticalSectionEnum.Section3)
                            {
                                ExportIceChartResult(flowDoc, _output.IceChartResultSec2);
                                ExportIceChartResult(flowDoc, _output.IceChartResultSec3);
                            }

                            #endregion
                        }
                    }
                }
            }
            catch
            {
            }
        }
    }
}
