/*
 * Builds a Rulebase from a decision table (Table) and keeps a registry of loaded tables that
 * passes their change events on to listeners. GenerateRulebase gets the RuleEngine service and
 * replaces any rulebase already stored under the table's id. It copies the table's variables and
 * measures the span of the cell rules, then picks one of three builds: one C# rule carrying nested
 * if/else script text, a row rule per row chained to per-cell rules through a named predicate, or
 * one rule per cell. Each build reports progress through the RuleTableManager service. That
 * manager stores tables by id, subscribes to each table's events, and raises its own events only
 * after some table has been created or loaded.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules;
using System.IO;
using GALDALOR.BRIX.Rules.Runtime;
using System.Xml.Schema;


namespace GALDALOR.BRIX.Rules.Design
{
    /// <summary>
    /// The static GenerateRulebase methods need no instance; only Generate and the XML validation
    /// members use the object, and only the validation members share its state.
    /// </summary>
    public class RuleBaseGenerator
    {
        /// <summary>
        /// Shared by ValidateXml and XmlValidationCallBack: ValidateXml resets it to true on each
        /// call, and the callback clears it on any validation event raised while reading.
        /// </summary>
        private bool _xmlVelformed = true;

        public RuleBaseGenerator()
        {
        }

        /// <summary>
        /// Builds the rulebase and writes it to fileName; the message that Save hands back through
        /// its out parameter lands in s and is not passed to the caller.
        /// </summary>
        public void Generate(Table table, string fileName)
        {
            string s = "";

            Rulebase r = GenerateRulebase(table);

            r.Save(fileName, out s);
        }

        /// <summary>
        /// Defaults inlineTableRules to false, so callers of this overload never reach the inline
        /// C# build.
        /// </summary>
        public static Rulebase GenerateRulebase(Table table)
        {
            return GenerateRulebase(table, false);
        }

        /// <summary>
        /// Needs a RuleEngine registered with RuleServiceManager and throws ApplicationException
        /// naming the table if there is none. The resulting rulebase is created in the engine's
        /// RulebaseManager under table.Id.
        /// </summary>
        public static Rulebase GenerateRulebase(Table table, bool inlineTableRules)
        {
            RuleEngine ruleEngine = RuleServiceManager.Services.GetService("RuleEngine") as RuleEngine;
            if (ruleEngine == null)
                throw new ApplicationException(string.Format("Unable to generate rulebase for table {0}. No instance of RuleEngine found.", table.Name));

            Rulebase returnValue;
            // Any rulebase already loaded under this table id is unloaded first, so CreateRulebase
            // below starts from an empty one for the same id.
            returnValue = ruleEngine.RulebaseManager.GetRulebase(table.Id);
            if (returnValue != null)
                ruleEngine.RulebaseManager.UnloadRulebaseById(returnValue.Id);

            returnValue = ruleEngine.RulebaseManager.CreateRulebase(table.Id, table.ExpressionSyntax);

            // A variable that is also an argument of the named consequent is left out, because the
            // consequent carries it; with no consequent every variable is added.
            foreach (Vardec vd in table.Variables.Values)
            {
                if (table.NamedConsequent == null || !table.NamedConsequent.HasArg(vd.VarName))
                {
                    returnValue.AddVariable(vd);
                }
            }

            // Without a named consequent the rulebase gets only variables and no rules.
            if (table.NamedConsequent != null)
            {
                // Sentinels for the bounds of the cell rules. Only each cell's top-left StartRow
                // and StartColumn are compared. For example, cells at (2,3), (2,4) and (3,3) give
                // minRow 2, maxRow 3, minCol 3, maxCol 4. With no cell rules minRow stays
                // int.MaxValue and maxRow 0.
                int minRow = int.MaxValue;
                int maxRow = 0;
                int minCol = int.MaxValue;
                int maxCol = 0;
                for (int dr = 0; dr < table.CellRules.Count; dr++)
                {
                    CellRule celrule = null;
                    celrule = table.CellRules[dr];
                    if (celrule.CellRange.StartRow < minRow)
                        minRow = celrule.CellRange.StartRow;
                    if (celrule.CellRange.StartRow > maxRow)
                        maxRow = celrule.CellRange.StartRow;
                    if (celrule.CellRange.StartColumn < minCol)
                        minCol = celrule.CellRange.StartColumn;
                    if (celrule.CellRange.StartColumn > maxCol)
                        maxCol = celrule.CellRange.StartColumn;
                }


                // The inline build writes C# if/else statements as text, so it runs only when
                // asked for and the table uses C# syntax.
                if (inlineTableRules && table.ExpressionSyntax == GALDALOR.BRIX.Rules.CodeGen.ExpressionType.Csharp)
                {
                    GenerateRulebaseInline(returnValue, table, minRow, maxRow, minCol, maxCol);
                }
                else
                {
                    // Row-by-row needs cells spanning more than one row and more than one column.
                    // Rows 2..3 and columns 3..4 give 1 > 0 on both, so it is chosen. A single row
                    // or column of cells, or no cells at all (0 - int.MaxValue is negative), falls
                    // to cell-by-cell.
                    if (((maxRow - minRow) > 0) && (maxCol - minCol) > 0)
                    {
                        GenerateRulebaseRowByRow(returnValue, table, minRow, maxRow, minCol);
                    }
                    else
                    {
                        GenerateRulebaseCellByCell(returnValue, table);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Produces a single rule named "tablerule". Its pre-action is a script that sets the bool
        /// inlineTableReturnValue, then walks the row premises and then the column premises as
        /// nested if/else blocks. Each leaf holds a cell's actions. The rule's premise tests that
        /// same bool.
        /// </summary>
        private static void GenerateRulebaseInline(Rulebase rulebase, Table table, int startRow, int endRow, int startCol, int endCol)
        {
            string inlinePreConsequent = "";
            string returnValue = "inlineTableReturnValue";

            // Starts true; each chain that ends without a branch that always runs gets a closing
            // "else { inlineTableReturnValue = false; }" from the walk below.
            string preActionString = returnValue + " = true;\r\n";


            // The walk starts at the leftmost column that holds any row premise, on the first row
            // that holds cells.
            int minCol = int.MaxValue;
            for (int dc = 0; dc < table.RowPremises.Count; dc++)
            {
                Premise premRow = table.RowPremises[dc];
                if (premRow.CellRange.StartColumn < minCol)
                    minCol = premRow.CellRange.StartColumn;
            }

            // With no row premises minCol stays int.MaxValue, no script is generated, and the
            // variable starts false instead, so the premise tests false.
            if (minCol < int.MaxValue)
            {
                GenerateRowCellPartOfActionString(startRow, minCol, table, startRow, endRow, startCol, endCol, true, returnValue, ref inlinePreConsequent);
            }
            else
            {
                preActionString = returnValue + " = false;\r\n";
            }
            // The start assignment goes before the generated if/else so the branches can overwrite
            // it.
            preActionString += inlinePreConsequent;
            string conString = table.NamedConsequent.NormalizedConsequent;


            NamedConsequent newCon = NamedConsequent.CreateConsequent(conString, table.ExpressionSyntax);
            newCon.Name = table.NamedConsequent.Name;

            string ruleName = "tablerule";
            Rule rule1D = Rulebase.CreateRule(ruleName, table.NamedConsequent, table.NamedConsequent.Name, table.NamedConsequent.IsPublic);
            rule1D.RuleExpressionSyntax = table.ExpressionSyntax;
            rule1D.Author = table.Author;
            rule1D.AuthorDate = DateTime.Now.ToShortDateString();
            // The premise is an AND with one atomic predicate: the name of the variable that the
            // pre-action script assigns.
            AndPredicate ro = new AndPredicate();
            ro.PredicateExpressionType = table.ExpressionSyntax;
            AndPredicate recRowRuleAndPremise = ro;
            rule1D.SetPremise(recRowRuleAndPremise);

            recRowRuleAndPremise.AddPredicate(new AtomicPredicate(returnValue, table.ExpressionSyntax)); 

            Action preAction = new Action(preActionString, table.ExpressionSyntax);

            // Declared on the rule so the script's assignments and the premise refer to a declared
            // bool.
            rule1D.AddVariableDeclaration(returnValue, "bool");
            rule1D.AddPreAction(preAction);

            rulebase.AddRule(rule1D);

            // Reports through the RuleTableManager service if one is registered; that manager
            // passes it on only once its event gate is open.
            RuleTableManager ruleTableManager1 = RuleServiceManager.Services.GetService("RuleTableManager") as RuleTableManager;
            if (ruleTableManager1 != null)
                ruleTableManager1.Fire_TableModifiedEvent(table, new TableEventArgs(table, TableEventTypes.RulebaseGenerated, ""));
        }


        /// <summary>
        /// Emits script for the row-header area, one recursion step per premise. It takes the first
        /// row premise in list order that covers (row, col). Text "true" emits no if and descends
        /// directly. "false" or "" emits nothing and skips that subtree. Any other text emits
        /// "if(text){...}", preceded by "else " unless startIf says a new chain begins. Descending
        /// moves right to col+1 within the premise's rows. From the last header column (startCol-1)
        /// it switches to the column-header walk.
        /// </summary>
        private static void GenerateRowCellPartOfActionString(int row, int col, Table table, int startRow, int endRow, int startCol, int endCol, bool startIf, string returnValue, ref string inlineString)
        {
            for (int dc = 0; dc < table.RowPremises.Count; dc++)
            {
                Premise premCol = table.RowPremises[dc];
                int prMinRow = premCol.CellRange.StartRow;
                int prMaxRow = premCol.CellRange.EndRow;
                int prMinCol = premCol.CellRange.StartColumn;
                int prMaxCol = premCol.CellRange.EndColumn;

                // Ranges are inclusive on both ends. For example, a premise over rows 1..2 in
                // column 0 covers (1,0) and (2,0).
                if (row >= prMinRow && row <= prMaxRow && prMinCol <= col && prMaxCol >= col)
                {
                    bool finishIf = false;

                    // Compared as exact strings, so only lowercase "true" counts as always true.
                    if (premCol.Predicate.PredicateText == "true")
                    {
                        if (col == startCol - 1)
                        {
                            // The column walk starts at the topmost row holding any column premise
                            // and at the first cell column. The current row is passed along as the
                            // row whose cell actions end up at the leaves.
                            int minRow = int.MaxValue;
                            for (int dr = 0; dr < table.ColumnPremises.Count; dr++)
                            {
                                Premise prem = table.ColumnPremises[dr];
                                if (prem.CellRange.StartRow < minRow)
                                    minRow = prem.CellRange.StartRow;
                            }

                            if(minRow<int.MaxValue)
                                GenerateColCellPartOfActionString(minRow, startCol, table, row, startRow, prMaxRow, startCol, endCol, true, returnValue, ref inlineString);
                        }
                        else
                            GenerateRowCellPartOfActionString(prMinRow, col + 1, table, startRow, prMaxRow, startCol, endCol, true, returnValue, ref inlineString);
                        // The block just emitted always runs, so the next sibling must open a new
                        // if instead of chaining "else", and no closing else is needed.
                        finishIf = true;
                    }
                    else if (premCol.Predicate.PredicateText == "false" || premCol.Predicate.PredicateText == "")
                    {
                        // A skipped premise at the head of a chain leaves the chain unopened, so
                        // the next sibling starts with a plain "if"; inside a chain the next
                        // sibling still continues with "else".
                        if (startIf)
                            finishIf = true;
                    }
                    else
                    {
                        if (!startIf)
                            inlineString += "else ";
                        inlineString += "if(" + premCol.Predicate.PredicateText + ")\r\n{\r\n";
                        if (col == startCol - 1)
                        {
                            int minRow = int.MaxValue;
                            for (int dr = 0; dr < table.ColumnPremises.Count; dr++)
                            {
                                Premise prem = table.ColumnPremises[dr];
                                if (prem.CellRange.StartRow < minRow)
                                    minRow = prem.CellRange.StartRow;
                            }

                            if (minRow < int.MaxValue)
                                GenerateColCellPartOfActionString(minRow, startCol, table, row, startRow, prMaxRow, startCol, endCol, true, returnValue, ref inlineString);
                        }
                        else
                            GenerateRowCellPartOfActionString(prMinRow, col + 1, table, startRow, prMaxRow, startCol, endCol, true, returnValue, ref inlineString);
                        inlineString += "\r\n}\r\n";
                    }

                    // Moves down to the sibling premise just below this one, within endRow,
                    // carrying finishIf as the sibling's startIf. Example: premises "a>1" on row 1
                    // and "a<=1" on row 2, with endRow 2, produce "if(a>1){...}" then "else
                    // if(a<=1){...}".
                    if (prMaxRow < endRow)
                        GenerateRowCellPartOfActionString(prMaxRow + 1, col, table, startRow, endRow, startCol, endCol, finishIf, returnValue, ref inlineString);
                    else
                    {
                        // At the last sibling, a chain whose branches may all fail gets an else
                        // that sets the return value false.
                        if (!finishIf)
                        {
                            inlineString += "else\r\n{\r\n" + returnValue + " = false;\r\n}\r\n";

                        }
                    }
                    // Only the first covering premise is handled here; later siblings are reached
                    // through the recursion above.
                    break;
                }
            }
        }


        /// <summary>
        /// Mirrors the row walk across the column-header area: premiseRow moves down the header
        /// rows, and siblings move right by column. The "true", "false"/"" and other-text cases
        /// match the row walk. Descending to the next header row restricts columns to the matched
        /// premise's span by passing prMinCol and prMaxCol. The header row just above the first
        /// cell row (startRow-1) is the leaf level, where the actions of the cell at (actionRow,
        /// col) are inserted.
        /// </summary>
        private static void GenerateColCellPartOfActionString(int premiseRow, int col, Table table, int actionRow, int startRow, int endRow, int startCol, int endCol, bool startIf, string returnValue, ref string inlineString)
        {
            for (int dc = 0; dc < table.ColumnPremises.Count; dc++)
            {
                Premise premCol = table.ColumnPremises[dc];
                int prMinRow = premCol.CellRange.StartRow;
                int prMaxRow = premCol.CellRange.EndRow;
                int prMinCol = premCol.CellRange.StartColumn;
                int prMaxCol = premCol.CellRange.EndColumn;

                if (col >= prMinCol && col <= prMaxCol && prMinRow <= premiseRow && prMaxRow >= premiseRow)
                {
                    bool finishIf = false;

                    if (premCol.Predicate.PredicateText == "true")
                    {
                        // On the last header row the cell's actions become the body of this
                        // branch.
                        if (premiseRow == startRow - 1)
                        {
                            AddCellActionScript(table, actionRow, col, ref inlineString);
                        }
                        else
                            GenerateColCellPartOfActionString(premiseRow + 1, prMinCol, table, actionRow, startRow, endRow, startCol, prMaxCol, true, returnValue, ref inlineString);
                        finishIf = true;
                    }
                    else if (premCol.Predicate.PredicateText == "false" || premCol.Predicate.PredicateText == "")
                    {
                        if (startIf)
                            finishIf = true;
                    }
                    else
                    {
                        if (!startIf)
                            inlineString += "else ";
                        inlineString += "if(" + premCol.Predicate.PredicateText + ")\r\n{\r\n";
                        if (premiseRow == startRow - 1)
                        {
                            AddCellActionScript(table, actionRow, col, ref inlineString);
                        }
                        else
                            GenerateColCellPartOfActionString(premiseRow + 1, prMinCol, table, actionRow, startRow, endRow, startCol, prMaxCol, true, returnValue, ref inlineString);
                        inlineString += "\r\n}\r\n";
                    }

                    // The sibling starts one column past this premise's span and stops at endCol,
                    // which the parent narrowed to its own span.
                    if (prMaxCol < endCol)
                        GenerateColCellPartOfActionString(premiseRow, prMaxCol + 1, table, actionRow, startRow, endRow, startCol, endCol, finishIf, returnValue, ref inlineString);
                    else
                    {
                        if (!finishIf)
                        {
                            inlineString += "else\r\n{\r\n" + returnValue + " = false;\r\n}\r\n";

                        }
                    }
                    // As in the row walk, only the first premise covering (premiseRow, col) is
                    // handled directly.
                    break;
                }
            }
        }

        /// <summary>
        /// Appends the actions of the first cell rule whose top-left corner is (row, col); if no
        /// cell starts there, nothing is appended. An expression gets ";" added unless it already
        /// ends in ";" or "}". For example, "x = 1" and "y()" give "x = 1;y();". A cell with no
        /// actions contributes a lone ";".
        /// </summary>
        private static void AddCellActionScript(Table table, int row, int col, ref string actionString)
        {
            for (int dcel = 0; dcel < table.CellRules.Count; dcel++)
            {
                CellRule celrule = null;
                celrule = table.CellRules[dcel];
                if (celrule.CellRange.StartRow == row && celrule.CellRange.StartColumn == col)
                {

                    if (celrule.Actions.Count == 0)
                    {
                        actionString += ";";
                    }
                    foreach (Action cAction in celrule.Actions)
                    {
                        if (!(cAction.Expression.EndsWith(";") || cAction.Expression.EndsWith("}")))
                            actionString += cAction.Expression + ";";
                        else
                            actionString += cAction.Expression;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// For each row from startRow to endRow, builds "rowrule_&lt;row&gt;", whose premise ANDs
        /// the row premises covering that row left of the cells. For each cell starting in that row
        /// it builds "cellrule_&lt;row&gt;_&lt;col&gt;", whose consequent is a per-row copy named
        /// "&lt;consequent&gt;_Row&lt;row&gt;" and whose premise ANDs the column premises above
        /// that cell. When any cell rule is kept, the row rule also gets a named predicate on that
        /// per-row consequent, which links the row rule to its cell rules.
        /// </summary>
        private static void GenerateRulebaseRowByRow(Rulebase rulebase, Table table, int startRow, int endRow, int startCol)
        {

            for(int row=startRow;row<=endRow;row++)
            {
                bool hasRule = false;

                string conString = table.NamedConsequent.NormalizedConsequent;
                NamedConsequent newCon = NamedConsequent.CreateConsequent(conString, table.ExpressionSyntax);
                newCon.Name = table.NamedConsequent.Name + "_Row" + row;

                string ruleName = "rowrule_" + row;
                Rule rowRule = Rulebase.CreateRule(ruleName, table.NamedConsequent, table.NamedConsequent.Name, table.NamedConsequent.IsPublic);
                rowRule.RuleExpressionSyntax = table.ExpressionSyntax;
                rowRule.Author = table.Author;
                rowRule.AuthorDate = DateTime.Now.ToShortDateString();
                AndPredicate abc = new AndPredicate();
                abc.PredicateExpressionType = table.ExpressionSyntax;
                AndPredicate recRowRuleAndPremise = abc;
                rowRule.SetPremise(recRowRuleAndPremise);

                // Scans the header columns right to left, so the premise nearest the cells is
                // added first; each row premise covering (row, col) is ANDed in.
                for (int col = startCol - 1; col >= 0; col--)
                {
                    for (int dc = 0; dc < table.RowPremises.Count; dc++)
                    {
                        Premise premCol = table.RowPremises[dc];
                        int premColMin = premCol.CellRange.StartRow;
                        int premColMax = premCol.CellRange.EndRow;
                        int premColStart = premCol.CellRange.StartColumn;
                        int premColEnd = premCol.CellRange.EndColumn;
                        if (row >= premColMin && row <= premColMax && premColStart <= col && premColEnd >= col)
                            recRowRuleAndPremise.AddPredicate(premCol.Predicate);
                    }
                }

                hasRule = true;
                // A row with no covering row premise gets no row rule, and its cells get no rules
                // either, since the cell loop runs only inside this branch.
                if (recRowRuleAndPremise.ChildPredicates.Count == 0)
                    hasRule = false;

                if (hasRule)
                {
                    rulebase.AddRule(rowRule);

                    int ruleCount = 0;

                    for (int r = 0; r < table.CellRules.Count; r++)
                    {
                        CellRule celrule = null;
                        celrule = table.CellRules[r];
                        // Only a cell's starting row is matched, so a cell spanning several rows
                        // belongs to its first row.
                        if (celrule.CellRange.StartRow == row)
                        {
                            hasRule = false;
                            int startColCell = celrule.CellRange.StartColumn;
                            ruleName = "cellrule_" + celrule.CellRange.StartRow + "_" + celrule.CellRange.StartColumn;
                            Rule cellRule = Rulebase.CreateRule(ruleName, newCon, celrule.CellRange.Text, newCon.IsPublic);
                            cellRule.RuleExpressionSyntax = table.ExpressionSyntax;
                            cellRule.Author = table.Author;
                            cellRule.AuthorDate = DateTime.Now.ToShortDateString();
                            AndPredicate def = new AndPredicate();
                            def.PredicateExpressionType = table.ExpressionSyntax;
                            AndPredicate recCellRuleAndPremise = def;
                            cellRule.SetPremise(recCellRuleAndPremise);

                            // Every header and cell row above this one is scanned. For a cell at
                            // row 3, column 4, the column premises covering column 4 in rows 0, 1
                            // or 2 are ANDed together.
                            for (int rdash = 0; rdash < row; rdash++)
                            {
                                for (int dc = 0; dc < table.ColumnPremises.Count; dc++)
                                {
                                    Premise premRow = table.ColumnPremises[dc];
                                    int premRowMin = premRow.CellRange.StartRow;
                                    int premRowMax = premRow.CellRange.EndRow;
                                    int premRowStart = premRow.CellRange.StartColumn;
                                    int premRowEnd = premRow.CellRange.EndColumn;
                                    if (startColCell >= premRowStart && startColCell <= premRowEnd && premRowMin <= rdash && premRowMax >= rdash)
                                        recCellRuleAndPremise.AddPredicate(premRow.Predicate);
                                }
                            }

                            foreach (Action cAction in celrule.Actions)
                            {
                                cellRule.AddTrueAction(cAction);
                            }

                            hasRule = true;
                            if (recCellRuleAndPremise.ChildPredicates.Count == 0)
                                hasRule = false;

                            // A cell with no covering column premise gets no rule and is not
                            // counted, so it does not make the row rule call the per-row
                            // consequent.
                            if (hasRule)
                            {
                                rulebase.AddRule(cellRule);
                                ruleCount++;
                            }
                            // Fired for every cell inspected in this row, whether or not its rule
                            // was added.
                            RuleTableManager ruleTableManager1 = RuleServiceManager.Services.GetService("RuleTableManager") as RuleTableManager;
                            if (ruleTableManager1 != null)
                                ruleTableManager1.Fire_TableModifiedEvent(table, new TableEventArgs(table, TableEventTypes.RulebaseGenerated, ""));
                        }
                    }
                    // The row rule calls the per-row consequent only when at least one cell rule
                    // was added; otherwise its premise holds only the row premises.
                    if (ruleCount > 0)
                    {
                        NamedPredicate np = new NamedPredicate(newCon.Name, table.ExpressionSyntax);
                        foreach (Vardec v in newCon.Arguments)
                        {
                            string varName = "";
                            // For Drools syntax the argument name gets a leading "?" if it lacks
                            // one: "age" becomes "?age", and "?age" is kept as it is.
                            if (table.ExpressionSyntax == ExpressionType.Drools)
                            {
                                if (v.VarName[0] != '?')
                                    varName = "?" + v.VarName;
                                else
                                    varName = v.VarName;
                            }
                            else
                            {
                                varName = v.VarName;
                            }

                            // Only arguments marked exactly In or exactly Out are passed; any
                            // other attribute value, including combined flags, leaves the argument
                            // out of the call.
                            if(v.Attributes == System.Reflection.ParameterAttributes.In)
                            {
                                Argument inArg = new Argument(varName, v.Attributes, table.ExpressionSyntax);
                                np.AddInArgument(inArg);
                            }
                            else if(v.Attributes == System.Reflection.ParameterAttributes.Out)
                            {
                                Argument outArg = new Argument(varName, v.Attributes, table.ExpressionSyntax);
                                np.AddOutArgument(outArg);
                            }
                        }

                        recRowRuleAndPremise.AddPredicate(np);
                    }

                    // Fired once per row that got a row rule, after its cell rules.
                    RuleTableManager ruleTableManager2 = RuleServiceManager.Services.GetService("RuleTableManager") as RuleTableManager;
                    if (ruleTableManager2 != null)
                        ruleTableManager2.Fire_TableModifiedEvent(table, new TableEventArgs(table, TableEventTypes.RulebaseGenerated, ""));
                }
            }
        }

        /// <summary>
        /// Makes one rule per cell, named "cellrule_&lt;row&gt;_&lt;col&gt;", with the table's
        /// consequent. Its premise ANDs the row premises covering the cell's row in any column left
        /// of the cell and the column premises covering the cell's column in any row above it. No
        /// row rule is made here, and each cell's rule is added even when no premise covers that
        /// cell.
        /// </summary>
        private static void GenerateRulebaseCellByCell(Rulebase rulebase, Table table)
        {
            for (int r = 0; r < table.CellRules.Count; r++)
            {
                CellRule celrule = null;
                celrule = table.CellRules[r];
                if (table.NamedConsequent != null)
                {
                    bool hasRule = false;
                    int row = celrule.CellRange.StartRow;
                    int col = celrule.CellRange.StartColumn;
                    string ruleName = "cellrule_" + celrule.CellRange.StartRow + "_" + celrule.CellRange.StartColumn;
                    Rule rule = Rulebase.CreateRule(ruleName, table.NamedConsequent, celrule.CellRange.Text, table.NamedConsequent.IsPublic);
                    rule.RuleExpressionSyntax = table.ExpressionSyntax;
                    rule.Author = table.Author;
                    rule.AuthorDate = DateTime.Now.ToShortDateString();
                    AndPredicate def = new AndPredicate();
                    def.PredicateExpressionType = table.ExpressionSyntax;
                    AndPredicate recRuleAndPremise = def;
                    rule.SetPremise(recRuleAndPremise);

                    // Counts down from the cell's own column, not from the first cell column, so a
                    // cell further right also picks up premises over cell columns to its left.
                    for (int c = col - 1; c >= 0; c--)
                    {
                        for (int dc = 0; dc < table.RowPremises.Count; dc++)
                        {
                            Premise premCol = table.RowPremises[dc];
                            int premColMin = premCol.CellRange.StartRow;
                            int premColMax = premCol.CellRange.EndRow;
                            int premColStart = premCol.CellRange.StartColumn;
                            int premColEnd = premCol.CellRange.EndColumn;
                            if (row >= premColMin && row <= premColMax && premColStart <= c && premColEnd >= c)
                                recRuleAndPremise.AddPredicate(premCol.Predicate);
                        }
                    }

                    for (int rdash = 0; rdash < row; rdash++)
                    {
                        for (int dc = 0; dc < table.ColumnPremises.Count; dc++)
                        {
                            Premise premRow = table.ColumnPremises[dc];
                            int premRowMin = premRow.CellRange.StartRow;
                            int premRowMax = premRow.CellRange.EndRow;
                            int premRowStart = premRow.CellRange.StartColumn;
                            int premRowEnd = premRow.CellRange.EndColumn;
                            if (col >= premRowStart && col <= premRowEnd && premRowMin <= rdash && premRowMax >= rdash)
                                recRuleAndPremise.AddPredicate(premRow.Predicate);
                        }
                    }

                    foreach (Action cAction in celrule.Actions)
                    {
                        rule.AddTrueAction(cAction);
                    }


                    hasRule = true;
                    if (hasRule)
                    {
                        rulebase.AddRule(rule);
                    }
                    RuleTableManager ruleTableManager1 = RuleServiceManager.Services.GetService("RuleTableManager") as RuleTableManager;
                    if (ruleTableManager1 != null)
                        ruleTableManager1.Fire_TableModifiedEvent(table, new TableEventArgs(table, TableEventTypes.RulebaseGenerated, ""));
                }
            }
        }




        /// <summary>
        /// Reads doc.OuterXml again as an element fragment through a validating reader, with the
        /// prefix "action" bound to "urn:sample" and ValidationType.Auto. It returns false if
        /// reading throws or raises any validation event.
        /// </summary>
        private bool ValidateXml(XmlDocument doc)
        {
            _xmlVelformed = true;


            XmlValidatingReader validationReader = null;
            XmlTextReader reader = null;
            try
            {
                // Create reader.
                NameTable nt = new NameTable();
                XmlNamespaceManager xmlNamespaceManager = new XmlNamespaceManager(nt);
                xmlNamespaceManager.AddNamespace("action", "urn:sample");
                XmlParserContext context = new XmlParserContext(null, xmlNamespaceManager, null, XmlSpace.None);
                reader = new XmlTextReader(doc.OuterXml, XmlNodeType.Element, context);


                // Create validating reader.
                validationReader = new XmlValidatingReader(reader);
                // A null resolver stops the reader from loading external DTDs or schemas.
                validationReader.XmlResolver = null;
                validationReader.ValidationType = ValidationType.Auto;
                // Set event handler for validation errors.
                validationReader.ValidationEventHandler += new ValidationEventHandler(XmlValidationCallBack);

                // Validate xml. 
                while (validationReader.Read()) ;
            }
            catch
            {
                // A parse exception is swallowed and reported only as a false result.
                _xmlVelformed = false;
            }
            finally
            {
                // Closed in finally so the reader is released whether validation passed, failed or
                // threw.
                if (validationReader != null)
                    validationReader.Close();
            }

            return _xmlVelformed;
        }

        /// <summary>
        /// Severity is not checked, so a warning marks the document invalid just as an error does.
        /// </summary>
        private void XmlValidationCallBack(object sender, ValidationEventArgs args)
        {
            _xmlVelformed = false;
        }
    }


    /// <summary>
    /// Carries the details of a table event. The constructors are internal, so only this assembly
    /// creates them; the two-argument form sets an empty message.
    /// </summary>
    public class TableEventArgs : EventArgs
    {
        private Table _table;
        private TableEventTypes _eventType;
        private string _eventMessage;

        internal TableEventArgs(Table table, TableEventTypes eventType)
        {
            this._table = table;
            this._eventType = eventType;
            this._eventMessage = "";
        }

        internal TableEventArgs(Table table, TableEventTypes eventType, string eventMessage)
        {
            this._table = table;
            this._eventType = eventType;
            this._eventMessage = eventMessage;
        }

        public Table Table
        {
            get
            {
                return this._table;
            }
        }

        public TableEventTypes EventType
        {
            get
            {
                return this._eventType;
            }
        }

        public string Message
        {
            get
            {
                return this._eventMessage;
            }
        }
    }


    /// <summary>
    /// Same shape as TableEventArgs, but the subject is an untyped cell object.
    /// </summary>
    public class CellEventArgs : EventArgs
    {
        private object _cellObject;
        private CellEventTypes _eventType;
        private string _eventMessage;

        internal CellEventArgs(object cellObject, CellEventTypes eventType)
        {
            this._cellObject = cellObject;
            this._eventType = eventType;
            this._eventMessage = "";
        }

        internal CellEventArgs(object cellObject, CellEventTypes eventType, string eventMessage)
        {
            this._cellObject = cellObject;
            this._eventType = eventType;
            this._eventMessage = eventMessage;
        }

        public object CellObject
        {
            get
            {
                return this._cellObject;
            }
        }

        public CellEventTypes EventType
        {
            get
            {
                return this._eventType;
            }
        }

        public string Message
        {
            get
            {
                return this._eventMessage;
            }
        }
    }




    /// <summary>
    /// Stores tables by id. Lookup by name walks all tables. The manager relays each registered
    /// table's table and cell events through its own public events, and relays them only once
    /// _triggerEvents is set.
    /// </summary>
    public class RuleTableManager
    {
        private Dictionary<String, Table> _tables;

        /// <summary>
        /// Stays false until the first successful create or load, so events fired before that are
        /// dropped; nothing in this class sets it back to false.
        /// </summary>
        private bool _triggerEvents = false;

        /// <summary>
        /// Handler delegates are made once in the constructor, and the same instances are used to
        /// subscribe to and unsubscribe from each table.
        /// </summary>
        private TableModified _tableModifiedEvent;
        private CellModified _cellObjectModifiedEvent;


        public event CellModified CellModifiedEvent;
        public event TableModified TableModifiedEvent;


        public RuleTableManager()
        {
            _tables = new Dictionary<String, Table>();
            this._tableModifiedEvent = new TableModified(handle_TableModifiedEvent);
            this._cellObjectModifiedEvent = new CellModified(handle_CellModifiedEvent);
        }

        /// <summary>
        /// Unsubscribes from every table still in the registry when the manager is finalized.
        /// </summary>
        ~RuleTableManager()
        {
            this._UnsubsribeAllChildEvents();
        }

        /// <summary>
        /// A duplicate id throws before anything changes. After that the table is registered, set
        /// Active and subscribed, events are enabled, and TableCreated is raised in that order.
        /// </summary>
        public Table CreateTable(string tableId, string tableName)
        {
            if (_tables.ContainsKey(tableId))
                throw new ApplicationException(string.Format("Unable to create table with id {0}. A table with this id is already loaded.",tableId));

            Table returnValue = new Table(tableId, tableName, true);

            this._tables.Add(tableId, returnValue);

            returnValue.TableState = RulebaseState.Active;

            this._SubscribeToChildEvents(returnValue);

            this._triggerEvents = true;

            this.Fire_TableModifiedEvent(returnValue, new TableEventArgs(returnValue, TableEventTypes.TableCreated));  

            return returnValue;
        }



        /// <summary>
        /// The table is marked Deactivated while loading and Active once registered. A missing id
        /// falls back to the file name without extension, so "rules/pricing.xml" gives "pricing". A
        /// duplicate id throws after the file has been read, and that table is not registered.
        /// </summary>
        public Table LoadTableFromFile(string path)
        {
            Table returnValue = new Table("", "");
            returnValue.OpenXML(path);
            returnValue.TableState = RulebaseState.Deactivated;
            returnValue.Path = path;

            string tableId = returnValue.Id;

            if (string.IsNullOrEmpty(tableId))
            {
                tableId = Path.GetFileNameWithoutExtension(path);
                returnValue.Id = tableId; 
            }
            if (this._tables.ContainsKey(tableId))
                throw new ApplicationException(string.Format("Table {0} already loaded. Cannot load a table with same id",tableId));

            this._tables.Add(tableId, returnValue);

            returnValue.TableState = RulebaseState.Active;

            this._SubscribeToChildEvents(returnValue);

            this._triggerEvents = true;

            this.Fire_TableModifiedEvent(returnValue, new TableEventArgs(returnValue, TableEventTypes.TableLoaded));  
            return returnValue;
        }

        /// <summary>
        /// A missing id falls back to a new GUID, so tables without an id get distinct ids.
        /// </summary>
        public Table LoadTableFromXml(XmlDocument tableXml)
        {
            Table returnValue = new Table("", "");
            returnValue.TableState = RulebaseState.Deactivated;
            returnValue.OpenXML(tableXml);

            string tableId = returnValue.Id;

            if (string.IsNullOrEmpty(tableId))
            {
                tableId = Guid.NewGuid().ToString();
                returnValue.Id = tableId;
            }

            if (this._tables.ContainsKey(tableId))
                throw new ApplicationException(string.Format("Table {0} already loaded. Cannot load a table with same id",tableId));

            this._tables.Add(tableId, returnValue);

            returnValue.TableState = RulebaseState.Active;

            this._SubscribeToChildEvents(returnValue);

            this._triggerEvents = true;

            this.Fire_TableModifiedEvent(returnValue, new TableEventArgs(returnValue, TableEventTypes.TableLoaded));  
            return returnValue;
        }

        /// <summary>
        /// Unloads the first table found with that name; an unknown name does nothing.
        /// </summary>
        public void UnloadTableByName(string tableName)
        {
            Table table = this.GetTable(tableName);
            if(table!= null)
                this.UnloadTableById(table.Id);
        }

        /// <summary>
        /// The TableRemoved event is raised before the table leaves the dictionary, so handlers can
        /// still look it up by id; an unknown id does nothing.
        /// </summary>
        public void UnloadTableById(string tableId)
        {
            if (this._tables.ContainsKey(tableId))
            {
                Table table = _tables[tableId];
                this._UnsubscribeChildEvents(table);
                this.Fire_TableModifiedEvent(table, new TableEventArgs(table, TableEventTypes.TableRemoved));
                _tables.Remove(tableId);
            }
        }

        /// <summary>
        /// Unlike UnloadTableById, this raises no TableRemoved events.
        /// </summary>
        public void UnloadAllTables()
        {
            this._UnsubsribeAllChildEvents();
            _tables.Clear();
        }

        /// <summary>
        /// Returns the first table with this name in dictionary enumeration order, or null if none
        /// matches.
        /// </summary>
        public Table GetTable(string tableName)
        {
            Table returnValue = null;
            foreach (Table t in this._tables.Values)
            {
                if (t.Name == tableName)
                {
                    returnValue = t;
                    break;
                }
            }

            return returnValue;
        }

        public Table GetTableById(string tableId)
        {
            Table returnValue = null;
            if (_tables.ContainsKey(tableId))
            {
                returnValue = _tables[tableId];
                
            }

            return returnValue;
        }

        /// <summary>
        /// Returns the internal dictionary itself. Tables added or removed through it bypass event
        /// subscription and duplicate checks.
        /// </summary>
        public Dictionary<string, Table> Tables
        {
            get { return _tables; }
        }

        /// <summary>
        /// Every table is validated even after one fails, and each failing table raises
        /// TableValidationError. The result is true only if all pass, and true when no tables are
        /// loaded.
        /// </summary>
        public bool ValidateAllTables(bool forceValidation)
        {
            bool returnValue = true;
            foreach(Table t in _tables.Values)
            {
                if (!t.Validate(forceValidation))
                {
                    returnValue = false;
                    this.Fire_TableModifiedEvent(t, new TableEventArgs(t, TableEventTypes.TableValidationError));
                }
            
            }
            return returnValue;

        }

        #region Events

        /// <summary>
        /// Relays a table's cell event to this manager's listeners while the event gate is open.
        /// </summary>
        private void handle_CellModifiedEvent(TableItem tableItem, CellEventArgs eventInfo)
        {
            if (this._triggerEvents)
                this.Fire_CellModifiedEvent(tableItem, eventInfo);
        }

        /// <summary>
        /// Relays a table's own modified event under the same gate as Fire_TableModifiedEvent.
        /// </summary>
        private void handle_TableModifiedEvent(Table table, TableEventArgs eventInfo)
        {
            if(this._triggerEvents && this.TableModifiedEvent!=null)
                this.TableModifiedEvent(table, eventInfo);
        }

        private void Fire_CellModifiedEvent(TableItem tableItem, CellEventArgs eventInfo)
        {
            if (this._triggerEvents && this.CellModifiedEvent != null)
                this.CellModifiedEvent(tableItem, eventInfo);
        }

        /// <summary>
        /// Internal so RuleBaseGenerator can raise RulebaseGenerated through the registered
        /// manager; it does nothing while the gate is closed or no one listens.
        /// </summary>
        internal void Fire_TableModifiedEvent(Table table, TableEventArgs tableEventArgs)
        {
            if (this._triggerEvents && this.TableModifiedEvent != null)
                this.TableModifiedEvent(table, tableEventArgs);
        }


        private void _SubscribeToChildEvents(Table table)
        {
            table.TableModifiedEvent +=_tableModifiedEvent;
            table.CellModifiedEvent += this._cellObjectModifiedEvent;
        }

        private void _UnsubscribeChildEvents(Table table)
        {
            table.TableModifiedEvent -= _tableModifiedEvent;
            table.CellModifiedEvent -= this._cellObjectModifiedEvent;
        }

        /// <summary>
        /// Used by the finalizer and UnloadAllTables; iterates the same dictionary that Tables
        /// exposes.
        /// </summary>
        private void _UnsubsribeAllChildEvents()
        {
            foreach (Table t in this.Tables.Values)
            {
                this._UnsubscribeChildEvents(t);
            }
        }




        #endregion




    }

}
