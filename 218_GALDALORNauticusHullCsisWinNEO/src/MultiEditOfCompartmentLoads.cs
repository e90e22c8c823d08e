/*
 * Finds compartment loads that appear, with equal settings, in every selected loading condition,
 * and carries deletes and edits of such loads over to those conditions.
 * GetCommonCompartmentLoadsForMultipleLoadingConditions compares each load of the first condition
 * with the loads of every later one. It returns one MultiEditCompartmentLoadDictionary per load
 * found in all of them, keyed by string C_OID values. The filter builder turns that list into a
 * row filter, and UpdateCommonCompartmentLoadsAfterUseOfEditDialog later uses the same list to
 * copy the visible load's attributes onto each matched load. The delete and cell-update helpers
 * only reach into other conditions when more than one condition is selected.
 */
using GALDALOR.Nauticus.Hull.CsisModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{

    internal static class MultiEditOfCompartmentLoads
    {

        /// <summary>
        /// Builds a filter of the form C_OID IN ( 'a', 'b' ) from the C_OID of each common load's
        /// attribute row, not of the load row, and quotes each id as a string. A separator follows
        /// every id but the last. With no common loads, which includes one or zero conditions, the
        /// result is C_OID IN ( '' ).
        /// </summary>
        internal static string GetFilterForCommonCompartmentsForMultipleLoadingConditions(List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            List<MultiEditCompartmentLoadDictionary> filteredLoads = GetCommonCompartmentLoadsForMultipleLoadingConditions(loadingConditions);
            string compartmentAttributeIdFilter = "( '";

            int loadNo = 0;
            int totalNoOfLoads = filteredLoads.Count;
            foreach (MultiEditCompartmentLoadDictionary load in filteredLoads)
            {
                string attributeId = load.VisibleCompartmentAttribute;
                compartmentAttributeIdFilter += attributeId;
                if (loadNo < totalNoOfLoads - 1)
                {
                    compartmentAttributeIdFilter += "', '";
                }
                loadNo++;
            }
            compartmentAttributeIdFilter += "' )";
            return "C_OID IN " + compartmentAttributeIdFilter;
        }

        /// <summary>
        /// Asks the user to confirm deleting the selected loads and leaves the outcome in the
        /// passed list, which it changes in place. On No the list is emptied. On Yes with more than
        /// one condition, the list grows to hold every load in every given condition whose
        /// compartment matches a selected load.
        /// </summary>
        internal static void CheckIfDeleteCompartmentLoadsForMultiSelectedLoadConditions(List<CompAndLoadsDS.CCompLoad> selectedCompLoads, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            if (selectedCompLoads.Count > 0)
            {
                string message = "Do you want to delete the selected compartment loads?";
                if (loadingConditions.Count > 1)
                {
                    message = "Do you want to delete the selected compartment loads for all selected loading conditions?";
                }
                DialogResult dr = MessageBox.Show(message, "Delete compartment loads", MessageBoxButtons.YesNo, MessageBoxIcon.Information);

                if (dr == DialogResult.Yes)
                {
                    if (loadingConditions.Count > 1)
                    {
                        // Matching here goes by compartment name only, not by
                        // IsEqualCompartmentLoads, so loads with different settings on the same
                        // compartment are added too; rows already in the list are not added again.
                        List<string> selectedCompartments = new List<string>();
                        foreach (CompAndLoadsDS.CCompLoad selectedCompLoad in selectedCompLoads)
                        {
                            selectedCompartments.Add(selectedCompLoad.rCompartment);
                        }

                        for (int i = 0; i < loadingConditions.Count; i++)
                        {
                            CompAndLoadsDS.CLoadCondition lc = loadingConditions[i];
                            CompAndLoadsDS.CCompLoad[] matchingCCompLoadRows = lc.GetCCompLoadRows();
                            foreach (CompAndLoadsDS.CCompLoad cCompLoad in matchingCCompLoadRows)
                            {
                                if (selectedCompartments.Contains(cCompLoad.rCompartment))
                                {
                                    if (!selectedCompLoads.Contains(cCompLoad))
                                    {
                                        selectedCompLoads.Add(cCompLoad);
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    selectedCompLoads.Clear();
                }
            }
        }
        /// <summary>
        /// Copies an edit of one compartment load attribute row to the load on the same compartment
        /// in each other selected condition, touching only the first such load per condition. With
        /// a column name it copies that one column and reports it through AttributeValueChanged.
        /// With an empty name it copies no value and reports the cell through
        /// AttributeValueOfCombinedValuesChanged.
        /// </summary>
        internal static void CheckIfUpdateCompartmentLoadsForMultiSelectedLoadConditions(DataGridViewCell cell, DataRow dataRow, string dataPropertyName, List<CompAndLoadsDS.CLoadCondition> loadingConditions, DataTableUpdateManager updateManager)
        {
            if (loadingConditions.Count <= 1)
            {
                return;
            }

            // The row must be a CCompLoadAttr; any other row type makes the cast throw
            // InvalidCastException.
            CompAndLoadsDS.CCompLoadAttr updatedLoad = (CompAndLoadsDS.CCompLoadAttr)dataRow;
            string compartment = updatedLoad.CCompLoad.rCompartment;

            for (int i = 0; i < loadingConditions.Count; i++)
            {
                CompAndLoadsDS.CLoadCondition lc = loadingConditions[i];
                // Skips null conditions, conditions without an id and the condition the edited
                // load belongs to, so the edit is not applied back to itself.
                if (lc == null || lc.IsC_OIDNull() || lc.C_OID == updatedLoad.CCompLoad.CLoadCondition.C_OID)
                {
                    continue;
                }

                CompAndLoadsDS.CCompLoad[] matchingCCompLoadRows = lc.GetCCompLoadRows();
                foreach (CompAndLoadsDS.CCompLoad cCompLoad in matchingCCompLoadRows)
                {
                    CompAndLoadsDS.CCompLoadAttr matchingCompLoad = CompartmentLoadsDSF.CCompLoadAttr(cCompLoad);
                    if (matchingCompLoad.CCompLoad.rCompartment == compartment)
                    {
                        if (!string.IsNullOrEmpty(dataPropertyName))
                        {
                            matchingCompLoad[dataPropertyName] = updatedLoad[dataPropertyName];
                            updateManager.AttributeValueChanged(matchingCompLoad, dataPropertyName, null, null);
                            break;
                        }
                        else
                        {
                            updateManager.AttributeValueOfCombinedValuesChanged(cell, matchingCompLoad, null, null);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Two attribute rows are equal when they are on the same compartment and each compared
        /// setting either matches or is null on at least one side, so a null never makes them
        /// differ. Numeric settings match within 0.00001, so 1.000004 and 1.0 count as equal.
        /// </summary>
        private static bool IsEqualCompartmentLoads(CompAndLoadsDS.CCompLoadAttr compLoadAttr1, CompAndLoadsDS.CCompLoadAttr compLoadAttr2)
        {
            if (compLoadAttr1 == null || compLoadAttr2 == null)
            {
                return false;
            }

            if (compLoadAttr1.CCompLoad.rCompartment != compLoadAttr2.CCompLoad.rCompartment)
            {
                return false;
            }

            if (!compLoadAttr1.IsmCompLoadTypeNull() && !compLoadAttr2.IsmCompLoadTypeNull() && compLoadAttr1.mCompLoadType != compLoadAttr2.mCompLoadType)
            {
                return false;
            }

            if (!compLoadAttr1.IsmDensityStowageRateNull() && !compLoadAttr2.IsmDensityStowageRateNull() && Math.Abs(compLoadAttr1.mDensityStowageRate - compLoadAttr2.mDensityStowageRate) > 0.00001)
            {
                return false;
            }

            if (!compLoadAttr1.IsmFillingHeightTopOfHatchNull() && !compLoadAttr2.IsmFillingHeightTopOfHatchNull() && Math.Abs(compLoadAttr1.mFillingHeightTopOfHatch - compLoadAttr2.mFillingHeightTopOfHatch) > 0.00001)
            {
                return false;
            }

            if (!compLoadAttr1.IsmPressureValveSettingSNull() && !compLoadAttr2.IsmPressureValveSettingSNull() && Math.Abs(compLoadAttr1.mPressureValveSettingS - compLoadAttr2.mPressureValveSettingS) > 0.00001)
            {
                return false;
            }

            // Reference points must share their first three characters, and both strings need at
            // least three characters or Substring throws. If the first string starts with "2", the
            // whole strings must match: "1ab-x" and "1ab-y" pass, while "2ab-x" and "2ab-y" do
            // not.
            if (!compLoadAttr1.IsmReferencePointLoadTopNull() && !compLoadAttr2.IsmReferencePointLoadTopNull())
            {
                if (compLoadAttr1.mReferencePointLoadTop.Substring(0, 3) != compLoadAttr2.mReferencePointLoadTop.Substring(0, 3))
                {
                    return false;
                }

                if (compLoadAttr1.mReferencePointLoadTop.Substring(0, 1) == "2" && (compLoadAttr1.mReferencePointLoadTop != compLoadAttr2.mReferencePointLoadTop))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns an entry for each load of the first condition that has an equal load, by
        /// IsEqualCompartmentLoads, in every later condition with an id. An entry holds the load's
        /// C_OID, its attribute row's C_OID and the C_OID of the first equal load in each later
        /// condition. Example: with conditions A, B and C, load a1 equal to b1 in B and c1 in C
        /// gives VisibleCompartmentLoad a1 with [b1, c1]. If C has no equal load, a1 gives no
        /// entry.
        /// </summary>
        internal static List<MultiEditCompartmentLoadDictionary> GetCommonCompartmentLoadsForMultipleLoadingConditions(List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            List<MultiEditCompartmentLoadDictionary> filteredLoads = new List<MultiEditCompartmentLoadDictionary>();
            if (loadingConditions == null || loadingConditions.Count <= 1)
            {
                return filteredLoads;
            }

            // Iterate through the first loading condition and compare to all other
            CompAndLoadsDS.CLoadCondition lc0 = loadingConditions[0];
            CompAndLoadsDS.CCompLoad[] compLoadRows = lc0.GetCCompLoadRows();

            foreach (CompAndLoadsDS.CCompLoad compLoad in compLoadRows)
            {
                // The flag starts false, so a load is dropped when no later condition gets
                // checked, for instance when all are null or lack an id. A skipped condition
                // leaves the flag as the previous one set it. The flag ends true only if the inner
                // loop broke on a match.
                bool allLoadingConditionsUzesSameHull = false;
                List<string> equalMultiSelectedCompartmentLoads = new List<string>();
                CompAndLoadsDS.CCompLoadAttr compLoadAttr = CompartmentLoadsDSF.CCompLoadAttr(compLoad);
                for (int i = 1; i < loadingConditions.Count; i++)
                {
                    CompAndLoadsDS.CLoadCondition lci = loadingConditions[i];
                    if (lci != null && !lci.IsC_OIDNull())
                    {
                        CompAndLoadsDS.CCompLoad[] compLoadRowsI = lci.GetCCompLoadRows();
                        // A later condition with no loads cannot hold an equal load, so the
                        // current load is rejected at once.
                        if (compLoadRowsI.Length == 0)
                        {
                            allLoadingConditionsUzesSameHull = false;
                            break;
                        }

                        foreach (CompAndLoadsDS.CCompLoad compLoadI in compLoadRowsI)
                        {
                            CompAndLoadsDS.CCompLoadAttr compLoadAttrI = CompartmentLoadsDSF.CCompLoadAttr(compLoadI);
                            if (IsEqualCompartmentLoads(compLoadAttr, compLoadAttrI))
                            {
                                allLoadingConditionsUzesSameHull = true;
                                equalMultiSelectedCompartmentLoads.Add(compLoadI.C_OID);
                                break;
                            }
                            else
                            {
                                allLoadingConditionsUzesSameHull = false;
                            }
                        }
                        if (!allLoadingConditionsUzesSameHull)
                        {
                            break;
                        }
                    }
                }

                if (allLoadingConditionsUzesSameHull)
                {
                    MultiEditCompartmentLoadDictionary filteredLoad = new MultiEditCompartmentLoadDictionary()
                    {
                        VisibleCompartmentLoad = compLoad.C_OID,
                        VisibleCompartmentAttribute = compLoadAttr.C_OID,
                        EqualMultiSelectedCompartmentLoads = equalMultiSelectedCompartmentLoads
                    };
                    filteredLoads.Add(filteredLoad);

                }
            }

            return filteredLoads;
        }

        /// <summary>
        /// Expects the list that GetCommonCompartmentLoadsForMultipleLoadingConditions built before
        /// the edit, so its ids still name the same rows. Each id is resolved with
        /// GetCompartmentLoadRow, and a row that is gone by then is passed to
        /// CopyCompartmentLoadAttributes as null.
        /// </summary>
        internal static void UpdateCommonCompartmentLoadsAfterUseOfEditDialog(List<MultiEditCompartmentLoadDictionary> commonCompartmentLoadDictionary, CompAndLoadsDS dataSet)
        {
            foreach (MultiEditCompartmentLoadDictionary commonLoad in commonCompartmentLoadDictionary)
            {
                CompAndLoadsDS.CCompLoad visibleCompartmentLoad = GetCompartmentLoadRow(commonLoad.VisibleCompartmentLoad, dataSet.CCompLoadTable);
                foreach (string multiSelectedLoad in commonLoad.EqualMultiSelectedCompartmentLoads)
                {
                    CompAndLoadsDS.CCompLoad multiSelectedCompartmentLoad = GetCompartmentLoadRow(multiSelectedLoad, dataSet.CCompLoadTable);
                    CompartmentLoadsDSF.CopyCompartmentLoadAttributes(dataSet, visibleCompartmentLoad, multiSelectedCompartmentLoad);
                }
            }
        }

        /// <summary>
        /// Scans the table linearly for a live row with the given C_OID and returns null if there
        /// is none. The row state is tested first because ADO.NET throws
        /// DeletedRowInaccessibleException when a column of a deleted row is read.
        /// </summary>
        private static CompAndLoadsDS.CCompLoad GetCompartmentLoadRow(string id, CompAndLoadsDS.CCompLoadDataTable compartmentLoadTable)
        {
            foreach (CompAndLoadsDS.CCompLoad instance in compartmentLoadTable)
            {
                if (instance.RowState != DataRowState.Deleted && instance.RowState != DataRowState.Detached && instance.C_OID == id)
                {
                    return instance;
                }
            }
            return null;
        }
    }

}
