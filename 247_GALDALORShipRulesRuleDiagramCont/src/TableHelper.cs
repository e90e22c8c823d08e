/*
 * Maps a column and row coordinate of a rule-design table to the element covering it: a premise, a
 * cell rule or a text panel. Each lookup walks its list in order, tests the cell against an
 * inclusive rectangle, returns the first hit and sets an out flag, or returns null. Premises are
 * searched in row premises first, then column premises, so a cell covered by both resolves to the
 * row premise.
 */
using System.Windows;
using GALDALOR.BRIX.Rules.Design;
using Table = GALDALOR.BRIX.Rules.Design.Table;

namespace GALDALOR.ShipRules.RuleDiagram.Controls
{
    public class TableHelper
    {
        /// <summary>
        /// The out flag is true only for a row-premise hit; a column-premise hit returns the
        /// premise with the flag still false, so callers must test the return for null to tell
        /// "column premise" from "nothing found".
        /// </summary>
        public static Premise FindPremise(Table table, int column, int row, out bool isRowPremise)
        {
            isRowPremise = false;
            for (int i = 0; i < table.RowPremises.Count; i++)
            {
                Premise premise = table.RowPremises[i];
                int startRow = premise.CellRange.StartRow;
                int endRow = premise.CellRange.EndRow;
                int startColumn = premise.CellRange.StartColumn;
                int endColumn = premise.CellRange.EndColumn;
                // Both ends are inclusive: a range with StartColumn 2 and EndColumn 4 matches
                // columns 2, 3 and 4, and a single-cell range has Start equal to End.
                if (startColumn <= column && column <= endColumn && startRow <= row && row <= endRow)
                {
                    isRowPremise = true;
                    return premise;
                }
            }
            // not in row premise. check column premises
            for (int i = 0; i < table.ColumnPremises.Count; i++)
            {
                Premise premise = table.ColumnPremises[i];
                int startRow = premise.CellRange.StartRow;
                int endRow = premise.CellRange.EndRow;
                int startColumn = premise.CellRange.StartColumn;
                int endColumn = premise.CellRange.EndColumn;
                if (startColumn <= column && column <= endColumn && startRow <= row && row <= endRow)
                {
                    // isRowPremise deliberately stays false on this path.
                    return premise;
                }
            }
            // Reached when neither list covers the cell, including when both lists are empty.
            return null;
        }
        /// <summary>
        /// Find CellRule and output CellRule
        /// </summary>
        /// <param name="table"></param>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="isCellRule"></param>
        /// <returns></returns>
        public static CellRule FindCellRule(Table table, int column, int row, out bool isCellRule)
        {
            isCellRule = false;
            for (int i = 0; i < table.CellRules.Count; i++)
            {
                CellRule cellRuleCell = table.CellRules[i];
                int startRow = cellRuleCell.CellRange.StartRow;
                int endRow = cellRuleCell.CellRange.EndRow;
                int startColumn = cellRuleCell.CellRange.StartColumn;
                int endColumn = cellRuleCell.CellRange.EndColumn;
                // When cell-rule ranges overlap, the earlier entry in CellRules wins because the
                // loop returns on the first match.
                if (startColumn <= column && column <= endColumn && startRow <= row && row <= endRow)
                {
                    isCellRule = true;
                    return cellRuleCell;
                }
            }
            return null;
        }

        /// <summary>
        /// Find TextPanel and output TextPanel
        /// </summary>
        /// <param name="table"></param>
        /// <param name="column"></param>
        /// <param name="row"></param>
        /// <param name="isTextPanel"></param>
        /// <returns></returns>
        public static CellRange FindTextPanel(Table table, int column, int row, out bool isTextPanel)
        {
            isTextPanel = false;
            for (int i = 0; i < table.TextPanels.Count; i++)
            {
                // Text panels are stored as bare ranges, so the matching range itself is what gets
                // returned.
                CellRange textPanelCell = table.TextPanels[i];
                int startRow = textPanelCell.StartRow;
                int endRow = textPanelCell.EndRow;
                int startColumn = textPanelCell.StartColumn;
                int endColumn = textPanelCell.EndColumn;
                if (startColumn <= column && column <= endColumn && startRow <= row && row <= endRow)
                {
                    isTextPanel = true;
                    return textPanelCell;
                }
            }
            return null;
        }
    }
}
