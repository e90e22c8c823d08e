using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.GALRETO;
using GALDALOR.ShipRules.HSR;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Class containing methods to help support deck block load table data grid for multiple selected load conditions.
    /// </summary>
    internal static class MultiEditOfDeckBlockLoads
    {
        /// <summary>
        /// Method to create a default deck load based on chosen rule category and command.
        /// </summary>
        /// <param name="loadCondition">Load condition.</param>
        /// <param name="ruleCategory">Rule category.</param>
        /// <param name="melvenixRv5Command">GALRETO command.</param>
        /// <param name="hsrCommand">HSR command.</param>
        /// <returns>Returns the deck load row. Returns null for any other rule category.</returns>
        internal static CompAndLoadsDS.CDistributedLoadRow CreateDeckLoad(CompAndLoadsDS.CLoadCondition loadCondition, int ruleCategory,
            GALRETOCommand_PrescriptiveLoads melvenixRv5Command, HSRCommand_PrescriptiveLoads hsrCommand)
        {
            CompAndLoadsDS.CDistributedLoadRow deckLoadRow = null;

            if (loadCondition == null)
            {
                return null;
            }

            if (ruleCategory == 3)
            {
                deckLoadRow = hsrCommand.CreateDeckLoad(loadCondition);
            }

            if (ruleCategory >= 4 && ruleCategory <= 7)
            {
                deckLoadRow = melvenixRv5Command.CreateDeckLoad(loadCondition);
            }
            return deckLoadRow;
        }

        /// <summary>
        /// Method to find a unique load intensity for a new default deck load.
        /// This is determined by the highest intensity of the default deck loads at draft in the given load conditions.
        /// </summary>
        /// <param name="loadingConditions">List of load conditions.</param>
        /// <param name="dataSet">The load and comp dataset.</param>
        /// <param name="mainDimensionDraftInMilliMeter">Main dimension(s) draft in mm.</param>
        /// <returns>Returns the unique udl for the new deck load based on rule logic.</returns>
        internal static double GetHighestUniqueUdlForNewDefaultLoad(List<CompAndLoadsDS.CLoadCondition> loadingConditions, CompAndLoadsDS dataSet, double mainDimensionDraftInMilliMeter)
        {
            // Starts at -1 so that with no matching default load the result is 0.
            double highestUdl = -1.0;

            if (loadingConditions == null || loadingConditions.Count == 0)
            {
                // With no conditions the result is 0, the same as finding no default loads.
                return highestUdl + 1.0;
            }

            List<int> loadConditionIds = new List<int>();
            for (int i = 0; i < loadingConditions.Count; i++)
            {
                int loadConditionId = loadingConditions[i].CLoadCondition_Id;
                loadConditionIds.Add(loadConditionId);
            }

            foreach(CompAndLoadsDS.CDistributedLoadRow loadRow in dataSet.CDistributedLoad)
            {
                if (!loadConditionIds.Contains(loadRow.CLoadCondition_Id))
                {
                    continue;
                }

                // Rows missing any attribute used in the test below cannot be classified as
                // default loads and are skipped.
                if (loadRow.IsmZPosNull() || loadRow.IsmLoadIntensityNull() || loadRow.IsmUserSpecifiedLoadAreaNull() ||  loadRow.IsmLoadAreaDescriptionNull() || loadRow.IsmLoadTypeNull())
                {
                    continue;
                }

                // A default load here is not user specified, has load type 0, description
                // "<default>", and lies within 0.1 mm of the draft.
                if(!loadRow.mUserSpecifiedLoadArea && loadRow.mLoadType == 0 && loadRow.mLoadAreaDescription == "<default>" && Math.Abs(loadRow.mZPos - mainDimensionDraftInMilliMeter) < 0.1)
                {
                    if(loadRow.mLoadIntensity > highestUdl)
                    {
                        highestUdl = loadRow.mLoadIntensity;
                    }
                }
            }

            // One above the highest intensity, so with defaults at 5.0 and 7.5 the new load gets
            // 8.5, which differs from every existing default at draft.
            return highestUdl + 1.0;
        }

        /// <summary>
        /// Method to get filter for common ids for selected load conditions.
        /// </summary>
        /// <param name="loadingConditions">Load condiiton list</param>
        /// <param name="isForFeaTemplate">Flag that tells if the method should find common ids for exchange of FEA templates.</param>
        /// <returns>Return sting with a filter of the common loads.</returns>
        internal static string GetFilterForCommonDeckLoadsForMultipleLoadingConditions(List<CompAndLoadsDS.CLoadCondition> loadingConditions, bool isForFeaTemplate)
        {
            List<MultiEditDeckBlockLoadDictionary> commonLoadsDictionary = GetCommonDeckBlockLoadsForMultipleLoadingConditions(loadingConditions, isForFeaTemplate);

            // The leading -1 keeps the IN list non-empty when there are no common loads; -1 is
            // assumed to be no valid id, so the filter then shows nothing.
            string visibleKeysList = commonLoadsDictionary.Count > 0 ? "( -1, " : "( -1";
            int index = 0;
            int lastIndex = commonLoadsDictionary.Count;
            foreach (MultiEditDeckBlockLoadDictionary commonLoadDictionary in commonLoadsDictionary)
            {
                int visibleId = commonLoadDictionary.VisibleDeckBlockLoad;
                visibleKeysList += visibleId.ToString();

                // A comma follows every id except the last; with ids 4 and 9 the filter is
                // "CDistributedLoad_Id IN ( -1, 4, 9 )".
                if (index < lastIndex - 1)
                {
                    visibleKeysList += ", ";
                }
                index++;
            }
            visibleKeysList += " )";

            string filter = "CDistributedLoad_Id IN " + visibleKeysList;

            return filter;
        }

        /// <summary>
        /// Method to check if deck loads for a selected load condition should also be deleted from other load conditions.
        /// </summary>
        /// <param name="selectedDeckLoads">Selected deck loads to be deleted.</param>
        /// <param name="loadingConditions">Selected load conditions.</param>
        /// <param name="isForFeaTemplate">Flag that indicates if the comparison should be for transfer of templates for vendor FEM.</param>
        internal static void CheckIfDeleteDeckLoadsForMultiSelectedLoadConditions(List<CompAndLoadsDS.CDistributedLoadRow> selectedDeckLoads, List<CompAndLoadsDS.CLoadCondition> loadingConditions,
            bool isForFeaTemplate)
        {
            // An empty selection shows no dialog and leaves the list unchanged.
            if (selectedDeckLoads.Count > 0)
            {
                string confirmationMessage = "Do you want to delete the selected deck loads?";
                if (loadingConditions.Count > 1)
                {
                    confirmationMessage = "Do you want to delete the selected deck loads for all selected loading conditions?";
                }

                 if (MessageBox.Show(confirmationMessage, "Delete deck loads", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                 {
                    // With a single condition the selection is deleted as it stands; only several
                    // conditions spread the deletion.
                    if (loadingConditions.Count > 1)
                    {
                        List<CompAndLoadsDS.CDistributedLoadRow> rowsToBeDeleted = new List<CompAndLoadsDS.CDistributedLoadRow>();
                        foreach(CompAndLoadsDS.CDistributedLoadRow selectedDeckLoadRow in selectedDeckLoads)
                        {
                            for (int i = 0; i < loadingConditions.Count; i++)
                            {
                                CompAndLoadsDS.CLoadCondition loadCondition = loadingConditions[i];
                                // Rows of the selected row's own condition are not searched, since
                                // the row is already in the list.
                                if (selectedDeckLoadRow.CLoadCondition_Id != loadCondition.CLoadCondition_Id)
                                {
                                    foreach (CompAndLoadsDS.CDistributedLoadRow deckLoad in loadCondition.GetCDistributedLoadRows())
                                    {
                                        // Only the first equal load of each other condition is
                                        // taken, so one selected row adds at most one row per
                                        // other condition.
                                        if (IsEqualDeckLoads(selectedDeckLoadRow, deckLoad, isForFeaTemplate))
                                        {
                                            //In case the row is already selected, skip adding it, but proceed to check if other load conditions has the deck load
                                            if (selectedDeckLoads.Contains(deckLoad))                                    
                                            {
                                                break;
                                            }

                                            rowsToBeDeleted.Add(deckLoad);
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // Matches are collected first and added afterwards because adding to
                        // selectedDeckLoads while enumerating it would throw.
                        foreach(CompAndLoadsDS.CDistributedLoadRow deckLoadRow in rowsToBeDeleted)
                        {
                            selectedDeckLoads.Add(deckLoadRow);
                        }
                    }
                 }
                 else
                 {
                     //Set deck loads to empty list. This equals null rows for the several load conditions in main method for handling deletion of deck loads.
                     selectedDeckLoads.Clear();
                 }
            }
        }

        /// <summary>
        /// Method to update all deck loads that are common for all selected load condtions.
        /// </summary>
        /// <param name="cell">DataGridView cell.</param>
        /// <param name="dataRow">Data row with updated data.</param>
        /// <param name="dataPropertyName">Updated property.</param>
        /// <param name="loadingConditions">List of load conditions where at least one was selected.</param>
        /// <param name="oldCellValue">Previos value of the updated atribute. Setting it to a value different than null will indicate 
        /// that an update that affects the currently visible row has been done from the edit deck load dialog.</param>
        internal static void CheckIfUpdateDeckLoadsForMultiSelectedLoadConditions(DataGridViewCell cell, DataRow dataRow, string dataPropertyName,
            List<CompAndLoadsDS.CLoadCondition> loadingConditions, object oldCellValue, bool isForFeaTemplate)
        {
            // Nothing to spread with a single or no condition; the edit applies only to the
            // visible row.
            if (loadingConditions.Count <= 1)
            {
                return;
            }

            CompAndLoadsDS.CDistributedLoadRow visibleRow = (CompAndLoadsDS.CDistributedLoadRow) dataRow;
            for (int i = 0; i < loadingConditions.Count; i++)
            {
                CompAndLoadsDS.CLoadCondition loadCondition = loadingConditions[i];
                
                // Conditions that are null, have no C_OID, or are deleted or detached cannot be
                // updated and are skipped.
                if (loadCondition == null || loadCondition.IsC_OIDNull() || loadCondition.RowState == DataRowState.Deleted || loadCondition.RowState == DataRowState.Detached)
                {
                    continue;
                }

                foreach (CompAndLoadsDS.CDistributedLoadRow deckLoad in loadCondition.GetCDistributedLoadRows())
                {
                    if (deckLoad.RowState == DataRowState.Deleted || deckLoad.RowState == DataRowState.Detached)
                    {
                        continue;
                    }

                    if (deckLoad.IsCLoadCondition_IdNull())
                    {
                        continue;
                    }
                     
                    // Rows of the visible row's own condition are skipped; that row already holds
                    // the new value.
                    if (deckLoad.CLoadCondition_Id == visibleRow.CLoadCondition_Id)
                    {
                        continue;
                    }

                    // Passing the old value compares the visible row as it was before the edit,
                    // because its current value no longer equals the other rows.
                    if (IsEqualDeckLoads(visibleRow, deckLoad, isForFeaTemplate, dataPropertyName, oldCellValue))
                    {
                        // Only the first equal load in each condition is updated; the break after
                        // each assignment leaves further equal loads unchanged.
                        if (dataPropertyName == "mLoadType")
                        {
                            // The value is copied as it is, so a cleared (DBNull) value is
                            // copied too.
                            deckLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mZPos")
                        {
                            deckLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mLoadIntensity")
                        {
                            deckLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mLoadAreaDescription")
                        {
                            deckLoad.mLoadAreaDescription = (string)dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mUserSpecifiedLoadArea")
                        {
                            deckLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mXMin")
                        {
                            deckLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mXMax")
                        {
                            deckLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mYMin")
                        {
                            deckLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mYMax")
                        {
                            deckLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mUseEnvelopeAcc")
                        {
                            deckLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        if (dataPropertyName == "mZTolerance")
                        {
                            deckLoad[dataPropertyName] = dataRow[dataPropertyName];
                            break;
                        }

                        // An unlisted property changes nothing, but still ends the search in this
                        // condition.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Method to check if the two deck loads have the same value.
        /// </summary>
        /// <param name="deckLoad1">First deck load.</param>
        /// <param name="deckLoad2">Second deck load.</param>
        /// <param name="isForFeaTemplate">Flag that indicates if the comparison should be for transfer of templates for vendor FEM.</param>
        /// <param name="dataPropertyName">Changed row property. Used to compare before and after instead of current row values.</param>
        /// <param name="previousValue">Previous row value. Used to compare before and after instead of current row values.</param>
        /// <returns>Returns true if values are equal, otherwise return false.</returns>
        private static bool IsEqualDeckLoads(CompAndLoadsDS.CDistributedLoadRow deckLoad1, CompAndLoadsDS.CDistributedLoadRow deckLoad2, bool isForFeaTemplate,
            string dataPropertyName = "", object previousValue = null)
        {
            if(previousValue == null)
            {
                dataPropertyName = string.Empty;
            }

            if (deckLoad1 == null || deckLoad2 == null)
            {
                return false;
            }

            if (deckLoad1.RowState == DataRowState.Deleted || deckLoad1.RowState == DataRowState.Detached)
            {
                return false;
            }

            if (deckLoad2.RowState == DataRowState.Deleted || deckLoad2.RowState == DataRowState.Detached)
            {
                return false;
            }

            // Each attribute is compared only when set on both rows; a null on either side counts
            // as a match for that attribute.
            if (!deckLoad1.IsmLoadTypeNull() && !deckLoad2.IsmLoadTypeNull())
            {
                int deckLoad1LoadType = deckLoad1.mLoadType;

                if (dataPropertyName == "mLoadType" && previousValue != null)
                {
                    deckLoad1LoadType = (int) previousValue;
                }

                if (deckLoad1LoadType != deckLoad2.mLoadType)
                {
                    return false;
                }
            }

            if (!deckLoad1.IsmZPosNull() && !deckLoad2.IsmZPosNull())
            {
                double deckLoad1ZPos = deckLoad1.mZPos;

                if (dataPropertyName == "mZPos" && previousValue != null)
                {
                    deckLoad1ZPos = (double)previousValue;
                }

                // Positions and intensities match within a tolerance of 0.1, so 1000.0 and 1000.08
                // are equal while 1000.0 and 1000.2 are not.
                if (Math.Abs(deckLoad1ZPos - deckLoad2.mZPos) > 0.1)
                {
                    return false;
                }
            }

            if (!deckLoad1.IsmLoadIntensityNull() && !deckLoad2.IsmLoadIntensityNull())
            {
                double deckLoad1LoadIntensity = deckLoad1.mLoadIntensity;

                if (dataPropertyName == "mLoadIntensity" && previousValue != null)
                {
                    deckLoad1LoadIntensity = (double)previousValue;
                }

                if (Math.Abs(deckLoad1LoadIntensity - deckLoad2.mLoadIntensity) > 0.1)
                {
                    return false;
                }
            }

            // Only used for FEA template comparison; when either description is "<default>", the
            // area bounds are compared even if the area is not user specified.
            bool defaultAreaLoad = false;
            if(isForFeaTemplate)
            {
                if (!deckLoad1.IsmLoadAreaDescriptionNull() && !deckLoad2.IsmLoadAreaDescriptionNull())
                {
                    string deckLoadAreaDescription = deckLoad1.mLoadAreaDescription;
                    // Unlike the other attributes this does not check previousValue for null, but
                    // previousValue null has already cleared dataPropertyName above.
                    if (dataPropertyName == "mLoadAreaDescription")
                    {
                        deckLoadAreaDescription = (string)previousValue;
                    }

                    if (deckLoadAreaDescription == "<default>")
                    {
                        //Treat default and unnamed deck block loads as equal in specific cases. 
                        defaultAreaLoad = true;
                    }

                    // A "<default>" second row matches any first description; otherwise
                    // descriptions must be equal unless the first one was "<default>".
                    if (deckLoad2.mLoadAreaDescription == "<default>")
                    {
                        //Treat default and unnamed deck block loads as equal in specific cases. 
                        defaultAreaLoad = true;
                    }
                    else if (deckLoadAreaDescription == deckLoad2.mLoadAreaDescription)
                    {
                        defaultAreaLoad = false;
                    }
                    else if (!defaultAreaLoad)
                    {
                        return false;
                    }
                }
            }
            
            if (!deckLoad1.IsmUserSpecifiedLoadAreaNull() && !deckLoad2.IsmUserSpecifiedLoadAreaNull())
            {
                bool deckLoad1UserSpecifiedLoadArea = deckLoad1.mUserSpecifiedLoadArea;

                if (dataPropertyName == "mUserSpecifiedLoadArea" && previousValue != null)
                {
                    deckLoad1UserSpecifiedLoadArea = (bool)previousValue;
                }

                if (deckLoad1UserSpecifiedLoadArea != deckLoad2.mUserSpecifiedLoadArea)
                {
                    return false;
                }
                
                // Area bounds are compared only for user-specified areas or default-area template
                // loads; other loads match regardless of their X and Y limits.
                if(deckLoad1UserSpecifiedLoadArea | defaultAreaLoad)
                { 
                    if (!deckLoad1.IsmXMinNull() && !deckLoad2.IsmXMinNull())
                    {
                        double deckLoad1XMin = deckLoad1.mXMin;

                        if (dataPropertyName == "mXMin" && previousValue != null)
                        {
                            deckLoad1XMin = (double)previousValue;
                        }

                        if (Math.Abs(deckLoad1XMin - deckLoad2.mXMin) > 0.1)
                        {
                            return false;
                        }
                    }

                    if (!deckLoad1.IsmXMaxNull() && !deckLoad2.IsmXMaxNull())
                    {
                        double deckLoad1XMax = deckLoad1.mXMax;

                        if (dataPropertyName == "mXMax" && previousValue != null)
                        {
                            deckLoad1XMax = (double)previousValue;
                        }

                        if (Math.Abs(deckLoad1XMax - deckLoad2.mXMax) > 0.1)
                        {
                            return false;
                        }
                    }

                    if (!deckLoad1.IsmYMinNull() && !deckLoad2.IsmYMinNull())
                    {
                        double deckLoad1YMin = deckLoad1.mYMin;

                        if (dataPropertyName == "mYMin" && previousValue != null)
                        {
                            deckLoad1YMin = (double)previousValue;
                        }

                        if (Math.Abs(deckLoad1YMin - deckLoad2.mYMin) > 0.1)
                        {
                            return false;
                        }
                    }

                    if (!deckLoad1.IsmYMaxNull() && !deckLoad2.IsmYMaxNull())
                    {
                        double deckLoad1YMax = deckLoad1.mYMax;

                        if (dataPropertyName == "mYMax" && previousValue != null)
                        {
                            deckLoad1YMax = (double)previousValue;
                        }

                        if (Math.Abs(deckLoad1YMax - deckLoad2.mYMax) > 0.1)
                        {
                            return false;
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Method to get common load rows when have several selected load conditions and the dialog is updated.
        /// This method returns common deck block loads. 
        /// Each deck block load of the first load condition is compared with the deck block loads of the other load conditions.
        /// When an equal load is found in all other load conditions, the visible load id and the ids of the equal loads are
        /// saved in a MultiEditDeckBlockLoadDictionary.
        /// </summary>
        /// <param name="loadingConditions"> Load conditions. </param>
        /// <param name="isForFeaTemplate">Flag that tells if the method should find common ids for exchange of FEA templates.</param>
        /// <returns> List of common deck block loads.</returns>
        internal static List<MultiEditDeckBlockLoadDictionary> GetCommonDeckBlockLoadsForMultipleLoadingConditions(List<CompAndLoadsDS.CLoadCondition> loadingConditions, bool isForFeaTemplate)
        {
            List<MultiEditDeckBlockLoadDictionary> commonLoadsDictionary = new List<MultiEditDeckBlockLoadDictionary>();
            if (loadingConditions == null || loadingConditions.Count <= 1)
            {
                return commonLoadsDictionary;
            }

            //Extract the loads from the first condition. It is easier to extract using this simple listmodel and also avoid the complex DataTable searching methods.
            //In addition, the pitfalls of the DataTable is that we would have to jump over the deleted rows.
            for (int i = 0; i < 1; i++)
            {
                CompAndLoadsDS.CLoadCondition loadCondition = loadingConditions[i];
                
                // If the first condition is null or has no C_OID, no candidates are taken and the
                // result is empty.
                if (loadCondition == null || loadCondition.IsC_OIDNull())
                {
                    continue;
                }

                foreach (CompAndLoadsDS.CDistributedLoadRow deckLoad in loadCondition.GetCDistributedLoadRows())
                {
                    // Starts false, so a first condition whose loads find no other valid condition
                    // to compare against yields no common loads.
                    bool equalsOnAllConditions = false;
                    List<int> equalRows = new List<int>();
                    if (deckLoad.RowState != DataRowState.Deleted && deckLoad.RowState != DataRowState.Detached)
                    {
                        for (int j = i + 1; j < loadingConditions.Count; j++)
                        {
                            CompAndLoadsDS.CLoadCondition loadCondition2 = loadingConditions[j];
                            
                            // Skipped conditions leave the flag unchanged, so they neither confirm
                            // nor reject a candidate.
                            if (loadCondition2 == null || loadCondition2.IsC_OIDNull())
                            {
                                continue;
                            }

                            if (loadCondition2.RowState == DataRowState.Deleted || loadCondition2.RowState == DataRowState.Detached)
                            {
                                continue;
                            }

                            CompAndLoadsDS.CDistributedLoadRow[] deckLoads = loadCondition2.GetCDistributedLoadRows();
                            
                            // A condition without deck loads cannot hold a match, so the candidate
                            // is rejected.
                            if (deckLoads.Length == 0)
                            {
                                equalsOnAllConditions = false;
                            }
                            else
                            {
                                foreach(CompAndLoadsDS.CDistributedLoadRow deckLoadRow in deckLoads)
                                {
                                    if (IsEqualDeckLoads(deckLoad, deckLoadRow, isForFeaTemplate))
                                    {
                                        equalsOnAllConditions = true;
                                        // Only the first matching row of each condition is
                                        // recorded, so each candidate maps to at most one row per
                                        // other condition.
                                        equalRows.Add(deckLoadRow.CDistributedLoad_Id);
                                        break;
                                    }

                                    equalsOnAllConditions = false;
                                }
                            }

                            // Stops at the first condition lacking a match; equalRows may then be
                            // partial but is discarded.
                            if (!equalsOnAllConditions)
                            {
                                break;
                            }
                        }

                        if (equalsOnAllConditions)
                        {
                            MultiEditDeckBlockLoadDictionary newLoadDictionary = new MultiEditDeckBlockLoadDictionary
                            {
                                VisibleDeckBlockLoad = deckLoad.CDistributedLoad_Id,
                                EqualMultiSelectedDeckBlockLoads = equalRows
                            };

                            commonLoadsDictionary.Add(newLoadDictionary);
                        }
                    }
                }
            }

            return commonLoadsDictionary;
        }

        /// <summary>
        /// Method to update all common deck block loads after used of edit deck load dialog.
        /// </summary>
        /// <param name="commonDeckBlockLoadDictionary">Common deck block load dictionary containing visual row and all equal load condition deck block rows.</param>
        internal static void UpdateCommonDeckBlockLoadsAfterUseOfEditDialog(List<MultiEditDeckBlockLoadDictionary> commonDeckBlockLoadDictionary, CompAndLoadsDS dataSet)
        {
            //Find all loads in the dictionary and update the values from visible condition.
            foreach (MultiEditDeckBlockLoadDictionary loadDictionary in commonDeckBlockLoadDictionary)
            {
               // A row that was deleted or is not found returns null and is passed on as is to
               // CopyDeckLoadAttributes.
               CompAndLoadsDS.CDistributedLoadRow deckLoadVisibleRow = GetDeckBlockLoadRow(loadDictionary.VisibleDeckBlockLoad, dataSet.CDistributedLoad); 

               foreach (int equalMultiSelectedDeckBlockKey in loadDictionary.EqualMultiSelectedDeckBlockLoads)
               {
                   CompAndLoadsDS.CDistributedLoadRow deckBlockLoadRow = GetDeckBlockLoadRow(equalMultiSelectedDeckBlockKey, dataSet.CDistributedLoad);

                   csisCompAndLoadsDSF.CopyDeckLoadAttributes(dataSet, deckLoadVisibleRow, deckBlockLoadRow);
               }
            }
        }

        /// <summary>
        /// Linear search that skips deleted and detached rows, so their ids resolve to null instead
        /// of throwing on access.
        /// </summary>
        private static CompAndLoadsDS.CDistributedLoadRow GetDeckBlockLoadRow(int id, CompAndLoadsDS.CDistributedLoadDataTable deckLoadTable)
        {
            foreach (CompAndLoadsDS.CDistributedLoadRow deckLoadRow in deckLoadTable)
            {
                if (deckLoadRow.RowState == DataRowState.Deleted || deckLoadRow.RowState == DataRowState.Detached)
                {
                    continue;
                }

                if (deckLoadRow.CDistributedLoad_Id == id)
                {
                    return deckLoadRow;
                }
            }

            return null;
        }

        /// <summary>
        /// Method to get all ideck block load rows from other load conditions.
        /// </summary>
        /// <param name="currentLcRow">Current deck load row.</param>
        /// <param name="commonLoadsDictionary">cCommon loads dictionary.</param>
        /// <returns>Deck load rows from other load conditions.</returns>
        internal static List<CompAndLoadsDS.CDistributedLoadRow> GetMatchingDeckLoadsInOtherLoadConditions(CompAndLoadsDS.CDistributedLoadRow currentLcRow, 
            List<MultiEditDeckBlockLoadDictionary> commonLoadsDictionary, CompAndLoadsDS.CLoadCondition currentLoadCondition)
        {
            List<CompAndLoadsDS.CDistributedLoadRow> otherLoadsRows = new List<CompAndLoadsDS.CDistributedLoadRow>();

            // Any null argument gives an empty list, not null, so callers can iterate without a
            // check.
            if (currentLcRow == null || commonLoadsDictionary == null || currentLoadCondition == null)
            {
                return otherLoadsRows;
            }

            int visibleId = currentLcRow.CDistributedLoad_Id;
            foreach (MultiEditDeckBlockLoadDictionary key in commonLoadsDictionary)
            {
                // Only the first entry for the visible id is used; the loop ends after it whether
                // or not rows were found.
                if (key.VisibleDeckBlockLoad == visibleId)
                {
                    if (key.EqualMultiSelectedDeckBlockLoads == null)
                    {
                        break;
                    }

                    // The rows are looked up in the table of the current row, so ids must belong
                    // to that same table.
                    CompAndLoadsDS.CDistributedLoadDataTable deckTable = currentLcRow.Table as CompAndLoadsDS.CDistributedLoadDataTable;
                    if (deckTable == null)
                    {
                        break;
                    }

                    foreach (int id in key.EqualMultiSelectedDeckBlockLoads)
                    {
                        CompAndLoadsDS.CDistributedLoadRow deckLoadRow = GetDeckBlockLoadRow(id, deckTable);

                        // Ids whose rows were since deleted or detached are left out, so the list
                        // may be shorter than the stored ids.
                        if (deckLoadRow != null)
                        {
                            otherLoadsRows.Add(deckLoadRow);
                        }
                    }

                    break;
                }
            }

            return otherLoadsRows;
        }
    }
}
