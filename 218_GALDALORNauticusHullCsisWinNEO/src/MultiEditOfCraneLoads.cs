/*
 * Creates default crane loads and finds crane loads that appear, with equal values, across several
 * selected loading conditions, so that deletes and edits on one can be carried to the others.
 * GetCommonCraneLoadsForMultipleLoadingConditions compares each crane load of the first condition
 * with those of every later condition and returns MultiEditCraneLoadDictionary entries of int row
 * ids. The filter builder, the post-dialog copy and GetMatchingCraneLoadsInOtherLoadConditions all
 * read that list. Equality is decided by IsEqualCraneLoads, which compares six numeric values
 * within 0.001. CreateCraneLoad and GetHighestUniquePositionForNewDefaultLoad share the same
 * default values, so the second can find rows that the first created.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{

    /// <summary>
    /// Maps the CCraneLoad_Id of a load in the first loading condition to the ids of its equal
    /// loads, with at most one id from each later condition.
    /// </summary>
    internal class MultiEditCraneLoadDictionary
    {
        internal int VisibleCraneLoad { get; set; }
        internal List<int> EqualMultiSelectedCraneLoads { get; set; }
    }

    internal static class MultiEditOfCraneLoads
    {
        /// <summary>
        /// Adds a crane load to the condition through csisCompAndLoadsDSF.CreateCraneLoad and sets
        /// defaults: zero force and arm, angle 90, x 0, y = B / 2 * 1000 - 1000 and z = D * 1000 +
        /// 1000. For B = 32 and D = 20 this gives y = 15000 and z = 21000. Returns null for a null,
        /// detached or deleted condition, or when no row is created.
        /// </summary>
        internal static CompAndLoadsDS.CCraneLoadsRow CreateCraneLoad(CompAndLoadsDS.CLoadCondition loadCondition, CompAndLoadsDS csisDsCompAndLoadsDataSet, MainDimensions mainDimensions)
        {
            if (loadCondition == null || loadCondition.RowState == DataRowState.Detached || loadCondition.RowState == DataRowState.Deleted)
            {
                return null;
            }
            // The condition's C_OID must be a Guid string; otherwise new Guid throws
            // FormatException.
            CompAndLoadsDS.CCraneLoadsRow newCraneLoads = csisCompAndLoadsDSF.CreateCraneLoad(csisDsCompAndLoadsDataSet, new Guid(loadCondition.C_OID));
            if (newCraneLoads != null)
            {
                newCraneLoads.mSwlForce = 0.0;
                newCraneLoads.mMomentArm = 0.0;
                newCraneLoads.mDirectionAngle = 90.0;
                newCraneLoads.mXPos = 0.0;
                newCraneLoads.mYPos = (mainDimensions.B / 2) * 1000 - 1000;
                newCraneLoads.mZPos = mainDimensions.D * 1000 + 1000;
            }
            return newCraneLoads;
        }

        /// <summary>
        /// Returns one more than the largest x position among default-looking crane loads in the
        /// given conditions, so a new default load gets an x that no such load holds. A row counts
        /// when force and arm are exactly 0 and the angle is within 0.1 of 90, which are the values
        /// CreateCraneLoad sets. Example: such rows at x 0 and 3 give 4, and no such rows or no
        /// conditions give -1 + 1 = 0.
        /// </summary>
        internal static double GetHighestUniquePositionForNewDefaultLoad(List<CompAndLoadsDS.CLoadCondition> loadingConditions, CompAndLoadsDS dataSet)
        {
            double highestUniquePosition = -1;
            if (loadingConditions == null || loadingConditions.Count == 0)
            {
                return highestUniquePosition + 1;
            }

            // Rows are tied to conditions by CLoadCondition_Id, so every entry of the list must be
            // non-null here.
            List<int> lcIdList = new List<int>();
            for (int i = 0; i < loadingConditions.Count; i++)
            {
                int lcId = loadingConditions[i].CLoadCondition_Id;
                lcIdList.Add(lcId);
            }

            foreach (CompAndLoadsDS.CCraneLoadsRow craneLoadRow in dataSet.CCraneLoads)
            {
                if (craneLoadRow.RowState != DataRowState.Deleted && craneLoadRow.RowState != DataRowState.Detached && lcIdList.Contains(craneLoadRow.CLoadCondition_Id))
                {
                    // Rows with any of the four tested values null are ignored.
                    if (!craneLoadRow.IsmSwlForceNull() && !craneLoadRow.IsmMomentArmNull() && !craneLoadRow.IsmDirectionAngleNull() && !craneLoadRow.IsmXPosNull())
                    {
                        if (craneLoadRow.mSwlForce == 0 && craneLoadRow.mMomentArm == 0 && Math.Abs(craneLoadRow.mDirectionAngle - 90) < 0.1)
                        {
                            if (craneLoadRow.mXPos > highestUniquePosition)
                            {
                                highestUniquePosition = craneLoadRow.mXPos;
                            }
                        }
                    }
                }
            }

            return highestUniquePosition + 1;
        }

        /// <summary>
        /// The filter always holds -1 so the IN list is never empty. With no common loads the
        /// result is "CCraneLoad_Id IN ( -1 )". With ids 5 and 7 it is "CCraneLoad_Id IN ( -1, 5,
        /// 7 )".
        /// </summary>
        internal static string GetFilterForCommonCraneLoadsForMultipleLoadingConditions(List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            List<MultiEditCraneLoadDictionary> filteredLoads = GetCommonCraneLoadsForMultipleLoadingConditions(loadingConditions);
            string craneLoadIdFilter = "( -1";

            int loadNo = 0;
            int totalNoOfLoads = filteredLoads.Count;
            // The comma after -1 is added only when at least one id follows. Ids are ints, so they
            // go in unquoted, unlike the string ids of the compartment filter.
            if (totalNoOfLoads > 0)
            {
                craneLoadIdFilter += ", ";
            }
            foreach (MultiEditCraneLoadDictionary load in filteredLoads)
            {
                int instanceId = load.VisibleCraneLoad;
                craneLoadIdFilter += instanceId.ToString();
                if (loadNo < totalNoOfLoads - 1)
                {
                    craneLoadIdFilter += ", ";
                }
                loadNo++;
            }
            craneLoadIdFilter += " )";

            return "CCraneLoad_Id IN " + craneLoadIdFilter;
        }

        /// <summary>
        /// Asks the user to confirm deleting the selected crane loads and leaves the result in the
        /// passed list, changed in place. No empties the list. Yes with more than one condition
        /// appends, for each selected load and each other condition, the first load there that
        /// IsEqualCraneLoads matches on all six values. Example: selecting load 5 in condition A,
        /// with an equal load 9 in B, makes the list [5, 9].
        /// </summary>
        internal static void CheckIfDeleteCraneLoadsForMultiSelectedLoadConditions(ref List<CompAndLoadsDS.CCraneLoadsRow> selectedCraneLoads, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            // An empty selection shows no dialog and changes nothing.
            if (selectedCraneLoads.Count > 0)
            {
                string message = "Do you want to delete the selected crane loads?";
                if (loadingConditions.Count > 1)
                {
                    message = "Do you want to delete the selected crane loads for all selected loading conditions?";
                }
                DialogResult dr = MessageBox.Show(message, "Delete crane loads", MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                if (dr == DialogResult.Yes)
                {
                    if (loadingConditions.Count > 1)
                    {
                        // Matches are gathered in a separate list and appended afterwards because
                        // the foreach walks selectedCraneLoads, and adding to a List while it is
                        // enumerated throws InvalidOperationException.
                        List<CompAndLoadsDS.CCraneLoadsRow> allCraneLoads = new List<CompAndLoadsDS.CCraneLoadsRow>();
                        foreach (CompAndLoadsDS.CCraneLoadsRow selectedCraneLoad in selectedCraneLoads)
                        {
                            for (int i = 0; i < loadingConditions.Count; i++)
                            {
                                CompAndLoadsDS.CLoadCondition lc = loadingConditions[i];
                                // A load is never compared with rows of its own condition.
                                if (selectedCraneLoad.CLoadCondition_Id != lc.CLoadCondition_Id)
                                {
                                    CompAndLoadsDS.CCraneLoadsRow[] matchingCCraneLoadRows = lc.GetCCraneLoadsRows();
                                    foreach (CompAndLoadsDS.CCraneLoadsRow cCraneLoad in matchingCCraneLoadRows)
                                    {
                                        if (IsEqualCraneLoads(selectedCraneLoad, cCraneLoad))
                                        {
                                            // The search in a condition stops at the first equal
                                            // row, whether that row is already selected or newly
                                            // added.
                                            if (selectedCraneLoads.Contains(cCraneLoad))
                                            {
                                                break;
                                            }
                                            else
                                            {
                                                allCraneLoads.Add(cCraneLoad);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        foreach (CompAndLoadsDS.CCraneLoadsRow matchingCraneLoad in allCraneLoads)
                        {
                            selectedCraneLoads.Add(matchingCraneLoad);
                        }
                    }
                }
                else
                {
                    selectedCraneLoads.Clear();
                }
            }
        }

        /// <summary>
        /// Carries one edited crane load cell over to the equal load in each other selected
        /// condition, and does nothing when one or no condition is selected. oldCellValue is the
        /// value before the edit. The edited row already holds the new value, so IsEqualCraneLoads
        /// compares the edited column using the old value. Example: force changed from 10 to 12 in
        /// A, so a load in B with force 10 and equal other values matches and is set to 12.
        /// </summary>
        internal static void CheckIfUpdateCraneLoadsForMultiSelectedLoadConditions(DataGridViewCell cell, DataRow dataRow, string dataPropertyName, List<CompAndLoadsDS.CLoadCondition> loadingConditions, object oldCellValue)
        {
            if (loadingConditions.Count <= 1)
            {
                return;
            }

            // dataRow must be a CCraneLoadsRow; other row types make the cast throw
            // InvalidCastException.
            CompAndLoadsDS.CCraneLoadsRow updatedLoad = (CompAndLoadsDS.CCraneLoadsRow)dataRow;

            for (int i = 0; i < loadingConditions.Count; i++)
            {
                CompAndLoadsDS.CLoadCondition lc = loadingConditions[i];
                if (lc == null || lc.IsC_OIDNull())
                {
                    continue;
                }
                if (lc.RowState == DataRowState.Deleted || lc.RowState == DataRowState.Detached)
                {
                    continue;
                }

                CompAndLoadsDS.CCraneLoadsRow[] matchingCraneLoadRows = lc.GetCCraneLoadsRows();
                foreach (CompAndLoadsDS.CCraneLoadsRow matchingCraneLoad in matchingCraneLoadRows)
                {
                    // Deleted or detached rows and rows without a condition id are passed over
                    // before any comparison.
                    if (matchingCraneLoad.RowState == DataRowState.Deleted || matchingCraneLoad.RowState == DataRowState.Detached || matchingCraneLoad.IsCLoadCondition_IdNull())
                    {
                        continue;
                    }

                    // Comparing condition ids keeps the edited row's own condition out of the
                    // update.
                    if (matchingCraneLoad.CLoadCondition_Id != updatedLoad.CLoadCondition_Id && IsEqualCraneLoads(updatedLoad, matchingCraneLoad, dataPropertyName, oldCellValue))
                    {
                        // Only the six compared columns are copied. Every branch stops at the
                        // first match, so at most one row per condition changes. A match on any
                        // other column name ends the search in this condition without copying.
                        if (dataPropertyName == "mSwlForce")
                        {
                            matchingCraneLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mMomentArm")
                        {
                            matchingCraneLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mDirectionAngle")
                        {
                            matchingCraneLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mXPos")
                        {
                            matchingCraneLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mYPos")
                        {
                            matchingCraneLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mZPos")
                        {
                            matchingCraneLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Returns false for null, deleted or detached rows. Otherwise two crane loads are equal
        /// when force, arm, angle and the x, y and z positions each differ by at most 0.001, and a
        /// value that is null on either side is skipped. Example: forces 10.0004 and 10.0 match,
        /// while 10.002 and 10.0 do not.
        /// </summary>
        private static bool IsEqualCraneLoads(CompAndLoadsDS.CCraneLoadsRow craneLoad1, CompAndLoadsDS.CCraneLoadsRow craneLoad2, string dataPropertyName = "", object previousValue = null)
        {
            if (craneLoad1 == null || craneLoad2 == null)
            {
                return false;
            }

            if (craneLoad1.RowState == DataRowState.Deleted || craneLoad1.RowState == DataRowState.Detached)
            {
                return false;
            }

            if (craneLoad2.RowState == DataRowState.Deleted || craneLoad2.RowState == DataRowState.Detached)
            {
                return false;
            }

            if (!craneLoad1.IsmSwlForceNull() && !craneLoad2.IsmSwlForceNull())
            {
                double loadToCompareDouble = craneLoad1.mSwlForce;
                if (!string.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mSwlForce" && previousValue != null)
                {
                    loadToCompareDouble = Convert.ToDouble(previousValue);
                }
                if (Math.Abs(loadToCompareDouble - craneLoad2.mSwlForce) > 0.001)
                {
                    return false;
                }
            }

            if (!craneLoad1.IsmMomentArmNull() && !craneLoad2.IsmMomentArmNull())
            {
                double loadToCompareDouble = craneLoad1.mMomentArm;
                if (!string.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mMomentArm" && previousValue != null)
                {
                    loadToCompareDouble = Convert.ToDouble(previousValue);
                }
                if (Math.Abs(loadToCompareDouble - craneLoad2.mMomentArm) > 0.001)
                {
                    return false;
                }
            }

            if (!craneLoad1.IsmDirectionAngleNull() && !craneLoad2.IsmDirectionAngleNull())
            {
                double loadToCompareDouble = craneLoad1.mDirectionAngle;
                if (!string.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mDirectionAngle" && previousValue != null)
                {
                    loadToCompareDouble = Convert.ToDouble(previousValue);
                }
                if (Math.Abs(loadToCompareDouble - craneLoad2.mDirectionAngle) > 0.001)
                {
                    return false;
                }
            }
            if (!craneLoad1.IsmXPosNull() && !craneLoad2.IsmXPosNull())
            {
                double loadToCompareDouble = craneLoad1.mXPos;
                if (!string.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mXPos" && previousValue != null)
                {
                    loadToCompareDouble = Convert.ToDouble(previousValue);
                }
                if (Math.Abs(loadToCompareDouble - craneLoad2.mXPos) > 0.001)
                {
                    return false;
                }
            }

            if (!craneLoad1.IsmYPosNull() && !craneLoad2.IsmYPosNull())
            {
                double loadToCompareDouble = craneLoad1.mYPos;
                if (!string.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mYPos" && previousValue != null)
                {
                    loadToCompareDouble = Convert.ToDouble(previousValue);
                }
                if (Math.Abs(loadToCompareDouble - craneLoad2.mYPos) > 0.001)
                {
                    return false;
                }
            }

            if (!craneLoad1.IsmZPosNull() && !craneLoad2.IsmZPosNull())
            {
                double loadToCompareDouble = craneLoad1.mZPos;
                if (!string.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mZPos" && previousValue != null)
                {
                    loadToCompareDouble = Convert.ToDouble(previousValue);
                }
                if (Math.Abs(loadToCompareDouble - craneLoad2.mZPos) > 0.001)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns an entry for each crane load of the first condition that has an equal load in
        /// every later condition with an id, listing the first equal load found in each. Example:
        /// load 5 in A equal to 9 in B and 14 in C gives VisibleCraneLoad 5 with [9, 14]. Null
        /// input, fewer than two conditions, or a null first condition or one without an id give an
        /// empty list.
        /// </summary>
        internal static List<MultiEditCraneLoadDictionary> GetCommonCraneLoadsForMultipleLoadingConditions(List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            List<MultiEditCraneLoadDictionary> filteredLoads = new List<MultiEditCraneLoadDictionary>();
            if (loadingConditions == null || loadingConditions.Count <= 1)
            {
                return filteredLoads;
            }

            // Iterate through the first load condition and compare to all other
            for (int i = 0; i < 1; i++)
            {
                // The outer loop bound of 1 means i is always 0, so only the first condition's
                // loads are candidates and j starts at 1.
                CompAndLoadsDS.CLoadCondition lci = loadingConditions[i];
                if (lci != null && !lci.IsC_OIDNull())
                {
                    CompAndLoadsDS.CCraneLoadsRow[] craneLoadRowsI = lci.GetCCraneLoadsRows();

                    foreach (CompAndLoadsDS.CCraneLoadsRow craneLoadI in craneLoadRowsI)
                    {
                        // The flag starts false, so a load is dropped when every later condition
                        // is null or lacks an id. A skipped condition leaves the flag as the last
                        // checked condition set it.
                        bool allLoadingConditionsUzesSameHull = false;
                        List<int> multiSelectedCranLoadIdsThatSatisfyFilter = new List<int>();
                        for (int j = i + 1; j < loadingConditions.Count; j++)
                        {
                            CompAndLoadsDS.CLoadCondition lj = loadingConditions[j];
                            if (lj == null || lj.IsC_OIDNull())
                            {
                                continue;
                            }

                            CompAndLoadsDS.CCraneLoadsRow[] craneLoadRowsJ = lj.GetCCraneLoadsRows();
                            // A later condition with no crane loads rejects the current load at
                            // once.
                            if (craneLoadRowsJ.Length == 0)
                            {
                                allLoadingConditionsUzesSameHull = false;
                                break;
                            }

                            foreach (CompAndLoadsDS.CCraneLoadsRow craneLoadJ in craneLoadRowsJ)
                            {
                                if (IsEqualCraneLoads(craneLoadI, craneLoadJ))
                                {
                                    allLoadingConditionsUzesSameHull = true;
                                    multiSelectedCranLoadIdsThatSatisfyFilter.Add(craneLoadJ.CCraneLoad_Id);
                                    break;
                                }
                                else
                                {
                                    // The flag is true after the inner loop only if the loop broke
                                    // on a match; otherwise the outer loop stops and the load gets
                                    // no entry.
                                    allLoadingConditionsUzesSameHull = false;
                                }
                            }
                            if (!allLoadingConditionsUzesSameHull)
                            {
                                break;
                            }
                        }

                        if (allLoadingConditionsUzesSameHull)
                        {
                            MultiEditCraneLoadDictionary filteredLoad = new MultiEditCraneLoadDictionary()
                            {
                                VisibleCraneLoad = craneLoadI.CCraneLoad_Id,
                                EqualMultiSelectedCraneLoads = multiSelectedCranLoadIdsThatSatisfyFilter
                            };
                            filteredLoads.Add(filteredLoad);
                        }
                    }
                }
            }

            return filteredLoads;
        }

        /// <summary>
        /// Copies each visible crane load's attributes onto its matched loads with
        /// csisCompAndLoadsDSF.CopyCraneLoadAttributes. It expects ids from
        /// GetCommonCraneLoadsForMultipleLoadingConditions built before the edit, and an id with no
        /// live row is passed on as null.
        /// </summary>
        internal static void UpdateCommonCraneLoadsAfterUseOfEditDialog(List<MultiEditCraneLoadDictionary> commonCraneLoadDictionary, CompAndLoadsDS dataSet)
        {
            foreach (MultiEditCraneLoadDictionary commonLoad in commonCraneLoadDictionary)
            {
                CompAndLoadsDS.CCraneLoadsRow visibleCraneLoad = GetCraneLoadRow(commonLoad.VisibleCraneLoad, dataSet.CCraneLoads);
                foreach (int multiSelectedLoad in commonLoad.EqualMultiSelectedCraneLoads)
                {
                    CompAndLoadsDS.CCraneLoadsRow multiSelectedCraneLoad = GetCraneLoadRow(multiSelectedLoad, dataSet.CCraneLoads);
                    csisCompAndLoadsDSF.CopyCraneLoadAttributes(dataSet, visibleCraneLoad, multiSelectedCraneLoad);
                }
            }
        }

        /// <summary>
        /// Scans the table linearly for a live row with the given CCraneLoad_Id and returns null
        /// when none matches. RowState is tested first because reading a column of a deleted row
        /// throws DeletedRowInaccessibleException.
        /// </summary>
        private static CompAndLoadsDS.CCraneLoadsRow GetCraneLoadRow(int id, CompAndLoadsDS.CCraneLoadsDataTable craneLoadTable)
        {
            foreach (CompAndLoadsDS.CCraneLoadsRow instance in craneLoadTable)
            {
                if (instance.RowState != DataRowState.Deleted && instance.RowState != DataRowState.Detached && instance.CCraneLoad_Id == id)
                {
                    return instance;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the live rows matched to currentLcRow in the common-loads list, looked up in
        /// currentLcRow's own table. Only the first entry whose VisibleCraneLoad equals the row's
        /// id is used. A null argument, no such entry, a null id list or a row outside a
        /// CCraneLoadsDataTable each give an empty list, and ids with no live row are skipped.
        /// </summary>
        internal static List<CompAndLoadsDS.CCraneLoadsRow> GetMatchingCraneLoadsInOtherLoadConditions(CompAndLoadsDS.CCraneLoadsRow currentLcRow, List<MultiEditCraneLoadDictionary> commonLoadsDictionary, CompAndLoadsDS.CLoadCondition currentLoadCondition)
        {
            List<CompAndLoadsDS.CCraneLoadsRow> matchingRows = new List<CompAndLoadsDS.CCraneLoadsRow>();
            if (currentLcRow == null || commonLoadsDictionary == null || currentLoadCondition == null)
            {
                return matchingRows;
            }

            int currentRowId = currentLcRow.CCraneLoad_Id;

            foreach (MultiEditCraneLoadDictionary upgradeMap in commonLoadsDictionary)
            {
                if (upgradeMap.VisibleCraneLoad == currentRowId)
                {
                    if (upgradeMap.EqualMultiSelectedCraneLoads == null)
                    {
                        break;
                    }

                    CompAndLoadsDS.CCraneLoadsDataTable table = currentLcRow.Table as CompAndLoadsDS.CCraneLoadsDataTable;
                    if (table == null)
                    {
                        break;
                    }

                    foreach (int instanceId in upgradeMap.EqualMultiSelectedCraneLoads)
                    {
                        CompAndLoadsDS.CCraneLoadsRow matchingRow = GetCraneLoadRow(instanceId, table);
                        if (matchingRow != null)
                        {
                            matchingRows.Add(matchingRow);
                        }
                    }
                    break;
                }
            }

            return matchingRows;
        }
    }

}
