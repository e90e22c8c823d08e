/*
 * Keeps wheel loads in step across several selected loading conditions. Two loads count as the
 * same when every column except the two id columns is equal.
 * GetCommonWheelLoadsForMultipleLoadingConditions records, for each load of the first condition,
 * the ids of its equal loads elsewhere, and that list drives the grid filter, the copying after
 * the edit dialog and the matching. Deletes and single-cell edits search for equal loads again at
 * the time of the action, and every lookup ignores deleted or detached rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.GALRETO;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Multi-edit of wheel loads over several selected loading conditions: a wheel load of one condition
    /// and the equal loads (all attributes but the ids) of the others are edited, deleted and copied
    /// together.
    /// </summary>
    internal static class MultiEditOfWheelLoads
    {
        /// <summary>
        /// Excluded from comparison because equal loads in different conditions always differ in
        /// their own id and in their owning condition id.
        /// </summary>
        private static readonly string[] IdColumns = { "CLoadCondition_Id", "CWheelLoad_id" };

        /// <summary>A default wheel load of the condition, created by the GALRETO command; null for other rule categories.</summary>
        internal static CompAndLoadsDS.CWheelLoadRow CreateWheelLoad(CompAndLoadsDS.CLoadCondition loadCondition, int ruleCategory, GALRETOCommand_PrescriptiveLoads melvenixRv5Command)
        {
            // Only rule categories 4 to 7 inclusive get a default load; any other category, or a
            // missing condition or command, yields null.
            if (loadCondition == null || melvenixRv5Command == null || ruleCategory < 4 || ruleCategory > 7)
                return null;
            return melvenixRv5Command.CreateWheelLoad(loadCondition);
        }

        /// <summary>A name "Wheel load n" that no wheel load of the given conditions has.</summary>
        internal static string GetHighestUniqueNameIdForNewDefaultLoad(List<CompAndLoadsDS.CLoadCondition> loadingConditions, CompAndLoadsDS dataSet)
        {
            // Names come from live loads of the given conditions only, and null names are skipped.
            // The loop finds the smallest free n: with "Wheel load 1" and "Wheel load 3" taken, it
            // returns "Wheel load 2".
            var names = new HashSet<string>(Live(dataSet.CWheelLoad).Where(w => loadingConditions.Any(lc => lc.CLoadCondition_Id == w.CLoadCondition_Id) && !w.IsmNameNull()).Select(w => w.mName));
            int n = 1;
            while (names.Contains("Wheel load " + n))
                n++;
            return "Wheel load " + n;
        }

        internal static string GetFilterForCommonWheelLoadsForMultipleLoadingConditions(List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            var ids = GetCommonWheelLoadsForMultipleLoadingConditions(loadingConditions).Select(d => d.VisibleWheelLoad.ToString());
            // The "-1" entry keeps the IN list non-empty so the filter stays valid; common ids 5
            // and 9 give "CWheelLoad_id IN ( -1, 5, 9 )", and no common loads give "CWheelLoad_id
            // IN ( -1 )".
            return "CWheelLoad_id IN ( " + string.Join(", ", new[] { "-1" }.Concat(ids)) + " )";
        }

        /// <summary>The wheel loads of the first condition that have an equal load in every other condition, with those loads.</summary>
        internal static List<MultiEditWheelLoadDictionary> GetCommonWheelLoadsForMultipleLoadingConditions(List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            var common = new List<MultiEditWheelLoadDictionary>();
            if (loadingConditions == null || loadingConditions.Count == 0)
                return common;
            // The first condition is the reference; only its loads can become visible entries.
            foreach (var wheelLoad in Live(loadingConditions[0].GetCWheelLoadRows()))
            {
                var equalRows = new List<int>();
                bool onAll = true;
                // With a single condition nothing follows the first, so every live load is common
                // with an empty equal list.
                foreach (var loadCondition in loadingConditions.Skip(1))
                {
                    // Takes the first equal load, so two identical loads in the first condition
                    // both pair with the same row of another condition.
                    var equal = Live(loadCondition.GetCWheelLoadRows()).FirstOrDefault(w => IsEqualWheelLoads(wheelLoad, w, null, null));
                    if (equal == null)
                    {
                        onAll = false;
                        break;
                    }
                    equalRows.Add(equal.CWheelLoad_id);
                }
                if (onAll)
                    common.Add(new MultiEditWheelLoadDictionary { VisibleWheelLoad = wheelLoad.CWheelLoad_id, EqualMultiSelectedWheelLoads = equalRows });
            }
            return common;
        }

        /// <summary>
        /// Uses the ids recorded before the edit, because once the visible load has changed its
        /// copies no longer compare equal and could not be found again; each equal row receives the
        /// visible row's attributes.
        /// </summary>
        internal static void UpdateCommonWheelLoadsAfterUseOfEditDialog(List<MultiEditWheelLoadDictionary> commonWheelLoads, CompAndLoadsDS dataSet)
        {
            foreach (var entry in commonWheelLoads)
            {
                var visible = GetWheelLoadRow(entry.VisibleWheelLoad, dataSet.CWheelLoad);
                foreach (int id in entry.EqualMultiSelectedWheelLoads)
                    csisCompAndLoadsDSF.CopyWheelLoadAttributes(dataSet, visible, GetWheelLoadRow(id, dataSet.CWheelLoad));
            }
        }

        internal static List<CompAndLoadsDS.CWheelLoadRow> GetMatchingWheelLoadsInOtherLoadConditions(CompAndLoadsDS.CWheelLoadRow currentLcRow,
            List<MultiEditWheelLoadDictionary> commonWheelLoads, CompAndLoadsDS.CLoadCondition currentLoadCondition)
        {
            // A null row, condition or list, or a row that is not a visible entry, gives an empty
            // list.
            var entry = currentLcRow == null || currentLoadCondition == null ? null : commonWheelLoads?.FirstOrDefault(d => d.VisibleWheelLoad == currentLcRow.CWheelLoad_id);
            if (entry?.EqualMultiSelectedWheelLoads == null)
                return new List<CompAndLoadsDS.CWheelLoadRow>();
            var table = (CompAndLoadsDS.CWheelLoadDataTable)currentLcRow.Table;
            // Ids whose rows were deleted or detached since the list was built are dropped.
            return entry.EqualMultiSelectedWheelLoads.Select(id => GetWheelLoadRow(id, table)).Where(r => r != null).ToList();
        }

        /// <summary>After asking, adds to selectedWheelLoads the equal loads of the other selected conditions; a refusal empties it.</summary>
        internal static void CheckIfDeleteWheelLoadsForMultiSelectedLoadConditions(List<CompAndLoadsDS.CWheelLoadRow> selectedWheelLoads, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            // With nothing selected the user is not asked.
            if (selectedWheelLoads.Count == 0)
                return;
            string message = loadingConditions.Count > 1 ? "Do you want to delete the selected wheel loads for all selected loading conditions?" : "Do you want to delete the selected wheel loads?";
            if (MessageBox.Show(message, "Delete wheel loads", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                // Clearing the caller's list is how a refusal is reported; the caller then has
                // nothing to delete.
                selectedWheelLoads.Clear();
                return;
            }
            // A single condition needs only the confirmation, not a search for equal loads.
            if (loadingConditions.Count <= 1)
                return;
            var toDelete = new List<CompAndLoadsDS.CWheelLoadRow>();
            foreach (var selected in selectedWheelLoads)
                foreach (var loadCondition in loadingConditions.Where(lc => lc.CLoadCondition_Id != selected.CLoadCondition_Id))
                {
                    var equal = Live(loadCondition.GetCWheelLoadRows()).FirstOrDefault(w => IsEqualWheelLoads(selected, w, null, null));
                    if (equal != null && !selectedWheelLoads.Contains(equal) && !toDelete.Contains(equal))
                        toDelete.Add(equal);
                }
            // Matches are collected separately and appended after the loop, because adding to
            // selectedWheelLoads while enumerating it would throw; the Contains checks keep each
            // row in the list once.
            selectedWheelLoads.AddRange(toDelete);
        }

        /// <summary>Writes the edited value of dataRow into the equal wheel load (as it was before the edit) of each other selected condition.</summary>
        internal static void CheckIfUpdateWheelLoadsForMultiSelectedLoadConditions(DataGridViewCell cell, DataRow dataRow, string dataPropertyName,
            List<CompAndLoadsDS.CLoadCondition> loadingConditions, object oldCellValue)
        {
            // Called after the edit: dataRow already holds the new value, and oldCellValue holds
            // the value before it, which the other conditions' loads still have.
            if (loadingConditions.Count <= 1)
                return;
            var visibleRow = (CompAndLoadsDS.CWheelLoadRow)dataRow;
            foreach (var loadCondition in loadingConditions)
            {
                // Skips null, deleted or detached conditions, and the edited row's own condition.
                if (loadCondition == null || loadCondition.RowState == DataRowState.Deleted || loadCondition.RowState == DataRowState.Detached ||
                    loadCondition.CLoadCondition_Id == visibleRow.CLoadCondition_Id)
                    continue;
                // Comparing with the old value for the edited column is what lets the unchanged
                // copies match; a load edited from 10 to 12 matches copies that still hold 10. A
                // null oldCellValue compares the current value instead.
                var equal = Live(loadCondition.GetCWheelLoadRows()).FirstOrDefault(w => IsEqualWheelLoads(visibleRow, w, dataPropertyName, oldCellValue));
                if (equal != null)
                    equal[dataPropertyName] = dataRow[dataPropertyName];
            }
        }

        /// <summary>Gives the pasted wheel load copies of the copied load's application areas.</summary>
        internal static void CopyLoadApplicationAreaForWheelLoads(CompAndLoadsDS.CWheelLoadRow copiedRow, CompAndLoadsDS.CWheelLoadRow pastedRow, CompAndLoadsDS dataSet)
        {
            // Nothing happens when either row is missing, or when the copied row is deleted or
            // detached and its child rows can't be read.
            if (copiedRow == null || pastedRow == null || copiedRow.RowState == DataRowState.Deleted || copiedRow.RowState == DataRowState.Detached)
                return;
            // The pasted load's existing areas are deleted first so the paste replaces them
            // instead of adding to them.
            foreach (var area in pastedRow.GetCWheelLoadApplicationAreaRows())
                area.Delete();
            // Each copied area gets a new area under the pasted load, and its attributes are then
            // copied into it.
            foreach (var area in copiedRow.GetCWheelLoadApplicationAreaRows())
                csisCompAndLoadsDSF.CopyWheelLoadApplicationAreaAttributes(dataSet, area, csisCompAndLoadsDSF.CreateWheelLoadApplicationArea(dataSet, pastedRow));
        }

        // equal in every column but the ids; for dataPropertyName the first load's previous value is compared
        private static bool IsEqualWheelLoads(CompAndLoadsDS.CWheelLoadRow first, CompAndLoadsDS.CWheelLoadRow second, string dataPropertyName, object previousValue)
        {
            // Columns come from the first row's table and are looked up by name in the second;
            // Equals on boxed values treats two DBNull values as equal.
            foreach (DataColumn column in first.Table.Columns)
            {
                if (IdColumns.Contains(column.ColumnName))
                    continue;
                object value = column.ColumnName == dataPropertyName && previousValue != null ? previousValue : first[column];
                if (!Equals(value, second[column.ColumnName]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns null when no live row has the id.
        /// </summary>
        private static CompAndLoadsDS.CWheelLoadRow GetWheelLoadRow(int id, CompAndLoadsDS.CWheelLoadDataTable table)
        {
            return Live(table).FirstOrDefault(w => w.CWheelLoad_id == id);
        }

        private static IEnumerable<CompAndLoadsDS.CWheelLoadRow> Live(IEnumerable<CompAndLoadsDS.CWheelLoadRow> rows)
        {
            // Deleted rows are filtered out because reading their fields throws
            // DeletedRowInaccessibleException; detached rows belong to no table.
            return rows.Where(r => r.RowState != DataRowState.Deleted && r.RowState != DataRowState.Detached);
        }
    }
}
