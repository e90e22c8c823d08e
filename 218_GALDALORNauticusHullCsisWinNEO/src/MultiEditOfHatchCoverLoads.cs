/*
 * Maintains hatch cover loads in a loading-condition data set, including multi-editing across
 * several loading conditions selected together. CreateNewHatchCoverLoads makes one load per hatch
 * cover arrangement that a condition does not yet reference. IsEqualHatchCoverLoads and
 * GetCommonHatchCoverLoadsForMultipleLoadingConditions find loads in the first selected condition
 * that have an equal partner in every other usable selected condition. A row filter, the delete
 * and update helpers, and the paste routine use these groups so a change shown on one grid row
 * reaches all its partners. Rows are looked up by their C_OID strings, and deleted or detached
 * rows are skipped before their fields are read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// Stateless helpers: every member is static and works only on the data set, grid and lists
    /// passed in.
    /// </summary>
    public static class MultiEditOfHatchCoverLoads
    {
        /// <summary>
        /// Holds one group of matching loads: the C_OID of a load in the first loading condition
        /// and the C_OIDs of its equal partners in the other conditions.
        /// </summary>
        internal class MultiEditHatchCoverLoadDictionary
        {
            /// <summary>
            /// C_OID of the load from the first loading condition; the multi-edit grid filter shows
            /// this row.
            /// </summary>
            internal string VisibleHatchCoverLoad { get; set; }
            /// <summary>
            /// C_OIDs of the equal loads, at most one per other loading condition, that receive
            /// copies of edits made to the visible load.
            /// </summary>
            internal List<string> EqualMultiSelectedHatchCoverLoads { get; set; }
        }

        /// <summary>
        /// Returns the new loads, which is an empty list for any rule category other than 4 or 5.
        /// </summary>
        public static List<CompAndLoadsDS.CHatchCoverLoad> CreateNewHatchCoverLoads(CompAndLoadsDS dataSet,
            CompAndLoadsDS.CLoadCondition loadingCondition,
            List<CompAndLoadsDS.CHatchCoverArr> hatchCoverArrangements,
            int ruleCategory)
        {
            List<CompAndLoadsDS.CHatchCoverLoad> hatchCoverLoadsToAdd = new List<CompAndLoadsDS.CHatchCoverLoad>();
            // Only these two rule categories create loads; every other value returns the empty
            // list unchanged.
            if (ruleCategory == 4 || ruleCategory == 5)
            {
                CreateNewHatchCoverLoadsForRendaFen(dataSet, loadingCondition, hatchCoverArrangements, hatchCoverLoadsToAdd);
            }
            return hatchCoverLoadsToAdd;
        }

        /// <summary>
        /// Appends to hatchCoverLoads one new load for each arrangement that passes
        /// NewHatchCoverLoadAllowed; a null condition, list or arrangement collection adds nothing.
        /// </summary>
        private static void CreateNewHatchCoverLoadsForRendaFen(CompAndLoadsDS csisCompAndLoadsDs,
            CompAndLoadsDS.CLoadCondition loadingCondition,
            List<CompAndLoadsDS.CHatchCoverArr> hatchCoverArrangements,
            List<CompAndLoadsDS.CHatchCoverLoad> hatchCoverLoads)
        {
            if (loadingCondition == null)
            {
                return;
            }

            if (hatchCoverArrangements == null || hatchCoverArrangements.Count <= 0)
            {
                return;
            }

            if (hatchCoverLoads == null)
            {
                return;
            }

            foreach (CompAndLoadsDS.CHatchCoverArr hatchCoverArr in hatchCoverArrangements)
            {
                // The condition's rows are read again on each pass, so the duplicate check can see
                // loads made earlier in this loop whenever the factory attaches them to the
                // condition.
                var allHatchCoverLoads = loadingCondition.GetCHatchCoverLoadRows().ToList();
                if (NewHatchCoverLoadAllowed(allHatchCoverLoads, hatchCoverArr))
                {
                    // Passing null as the container arrangement makes CreateCsisHatchCoverLoad
                    // create a fresh one for this load.
                    CompAndLoadsDS.CHatchCoverLoad csisHatchCoverLoad = CreateCsisHatchCoverLoad(csisCompAndLoadsDs, loadingCondition, hatchCoverArr, null);
                    if (csisHatchCoverLoad != null)
                    {
                        // A null cover count leaves mLoadType as the factory set it.
                        if (!hatchCoverArr.IsmNoOfHatchCoversNull())
                        {
                            if (hatchCoverArr.mNoOfHatchCovers > 0)
                                csisHatchCoverLoad.mLoadType = 0;
                            else
                                csisHatchCoverLoad.mLoadType = -1;
                        }
                        hatchCoverLoads.Add(csisHatchCoverLoad);
                    }
                }
            }
        }

        /// <summary>
        /// Decides whether an arrangement can get a new load: it must be a live row with a C_OID,
        /// and no load in allLoads may already reference that C_OID. An empty allLoads list
        /// therefore allows it.
        /// </summary>
        public static bool NewHatchCoverLoadAllowed(List<CompAndLoadsDS.CHatchCoverLoad> allLoads,
            CompAndLoadsDS.CHatchCoverArr hatchCoverArr)
        {
            if (hatchCoverArr == null)
            {
                return false;
            }

            if (allLoads == null)
            {
                return false;
            }

            // Returns false for a deleted or detached arrangement before C_OID is read, because
            // reading fields of a deleted row throws.
            if (hatchCoverArr.RowState == DataRowState.Deleted || hatchCoverArr.RowState == DataRowState.Detached)
            {
                return false;
            }

            if (hatchCoverArr.IsC_OIDNull())
            {
                return false;
            }

            bool hatchCoverArrAllowed = true;
            // Every load is checked and none is skipped; loads with a null rHatchCoverArr cannot
            // match. A single match is enough to refuse.
            foreach (CompAndLoadsDS.CHatchCoverLoad loadItem in allLoads)
            {
                if (loadItem != null && !loadItem.IsrHatchCoverArrNull())
                {
                    if (loadItem.rHatchCoverArr == hatchCoverArr.C_OID)
                    {
                        hatchCoverArrAllowed = false;
                    }
                }
            }

            return hatchCoverArrAllowed;
        }

        /// <summary>
        /// Builds a new load row that links the loading condition, the hatch cover arrangement and
        /// a container arrangement, then fills in its display texts and defaults. Returns null if
        /// the data set, the arrangement or the condition is null, or if no container arrangement
        /// can be obtained.
        /// </summary>
        public static CompAndLoadsDS.CHatchCoverLoad CreateCsisHatchCoverLoad(CompAndLoadsDS csisCompAndLoadsDs,
            CompAndLoadsDS.CLoadCondition csisLc, 
            CompAndLoadsDS.CHatchCoverArr csisHatchCoverArr,
            CompAndLoadsDS.CContainerArr csisContainerArr)
        {
            if (csisCompAndLoadsDs == null)
            {
                return null;
            }

            if (csisHatchCoverArr == null)
            {
                return null;
            }

            if (csisLc == null)
            {
                return null;
            }

            // When no container arrangement is given, a new one is made under a fresh Guid so that
            // every load always references one.
            if (csisContainerArr == null)
            {
                csisContainerArr = csisCompAndLoadsDSF.CreateContainerArrangement(csisCompAndLoadsDs, Guid.NewGuid());
            }
            if (csisContainerArr == null)
            {
                return null;
            }

            // new Guid throws a FormatException if either C_OID is not a valid Guid string.
            CompAndLoadsDS.CHatchCoverLoad newHatchCoverLoad = csisCompAndLoadsDSF.CreateHatchCoverLoad(csisCompAndLoadsDs, Guid.NewGuid(), new Guid(csisLc.C_OID), new Guid(csisHatchCoverArr.C_OID));
            if (newHatchCoverLoad != null)
            {
                newHatchCoverLoad.rContainerArr = csisContainerArr.C_OID;
                newHatchCoverLoad.mContainersDescription = FEMCommands_Containers.GetContainerArrangementDisplayString(csisContainerArr);
                newHatchCoverLoad.mHatchCoverDescription = FEMCommands_HatchCovers.GetHatchCoverArrangementName(csisHatchCoverArr);
                newHatchCoverLoad.mLoadAreaDescription = "<none>";
                newHatchCoverLoad.mDynamicAcc = 0;
                // mLoadType is chosen from the cover count: 3 covers give 0, and 0 covers give -1.
                // A null count leaves the value unset.
                if (!csisHatchCoverArr.IsmNoOfHatchCoversNull())
                {
                    if (csisHatchCoverArr.mNoOfHatchCovers > 0)
                        newHatchCoverLoad.mLoadType = 0;
                    else
                        newHatchCoverLoad.mLoadType = -1;
                }
            }

            return newHatchCoverLoad;
        }

        /// <summary>
        /// Builds a DataView row filter that shows only the visible load of each common group. With
        /// groups "a" and "b" the result is C_OID IN ( 'a', 'b' ), and with no groups it is C_OID
        /// IN ( '' ).
        /// </summary>
        internal static string GetFilterForCommonHatchCoverLoadsForMultipleLoadingConditions(List<CompAndLoadsDS.CLoadCondition> loadingConditions, bool isForContainersOnDeckAreaLoad)
        {
            var commonHatchCoverLoadDictionary = GetCommonHatchCoverLoadsForMultipleLoadingConditions(loadingConditions, isForContainersOnDeckAreaLoad);

            // The text opens with a quote; each id is followed by a "', '" separator except the
            // last, and the closing "' )" completes the final quoted id.
            var allNotinClause = @"( '";
            int count = 0;
            int numberOfItems = commonHatchCoverLoadDictionary.Count;
            foreach (MultiEditHatchCoverLoadDictionary item in commonHatchCoverLoadDictionary)
            {
                string catHoldId = item.VisibleHatchCoverLoad;
                if (!string.IsNullOrEmpty(catHoldId))
                {
                    allNotinClause += catHoldId;
                    // The separator is left out once count reaches the last index, so n ids give n
                    // - 1 separators.
                    if (count < numberOfItems - 1)
                    {
                        allNotinClause += @"', '";
                    }
                    count++;
                }
            }
            allNotinClause += @"' )";

            return @"C_OID IN " + allNotinClause;
        }

        /// <summary>
        /// Asks the user to confirm deletion. When several conditions are selected, the list passed
        /// by ref is extended with the matching loads of the other conditions. If the user answers
        /// No the list is emptied, so the caller deletes nothing; an empty list returns without
        /// asking.
        /// </summary>
        internal static void CheckIfDeleteHatchCoverLoadsForMultiSelectedLoadConditions(ref List<CompAndLoadsDS.CHatchCoverLoad> selectedHatchCoverLoads, List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            if (selectedHatchCoverLoads.Count > 0)
            {
                string questionAboutDeleting = @"Do you want to delete the selected hatchCover loads?";
                if (loadingConditions.Count > 1)
                {
                    questionAboutDeleting = @"Do you want to delete the selected hatchCover loads for all selected loading conditions?";
                }
                // Answering Yes with a single loading condition leaves the selection unchanged.
                if (MessageBox.Show(questionAboutDeleting, @"Delete hatchCover loads", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (loadingConditions.Count > 1)
                    {
                        // Matches are first gathered in a separate list, because adding to
                        // selectedHatchCoverLoads while its foreach is running would throw an
                        // InvalidOperationException.
                        List<CompAndLoadsDS.CHatchCoverLoad> selectedLoadsToDelete = new List<CompAndLoadsDS.CHatchCoverLoad>();
                        foreach (CompAndLoadsDS.CHatchCoverLoad csisHatchCoverLoad in selectedHatchCoverLoads)
                        {
                            for (int i = 0; i < loadingConditions.Count; i++)
                            {
                                CompAndLoadsDS.CLoadCondition loadingCondition = loadingConditions[i];
                                // A load's own condition is skipped; only the other selected
                                // conditions are searched for partners.
                                if (csisHatchCoverLoad.CLoadCondition_Id != loadingCondition.CLoadCondition_Id)
                                {
                                    foreach (CompAndLoadsDS.CHatchCoverLoad csisHatchCoverLoadId in loadingCondition.GetCHatchCoverLoadRows())
                                    {
                                        // Only the first equal load per condition is taken, and a
                                        // load that is already selected is not added a second
                                        // time.
                                        if (IsEqualHatchCoverLoads(csisHatchCoverLoad, csisHatchCoverLoadId))
                                        {
                                            if (!selectedHatchCoverLoads.Contains(csisHatchCoverLoadId))
                                            {
                                                selectedLoadsToDelete.Add(csisHatchCoverLoadId);
                                            }
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        foreach (CompAndLoadsDS.CHatchCoverLoad tank in selectedLoadsToDelete)
                        {
                            selectedHatchCoverLoads.Add(tank);
                        }
                    }
                }
                else
                {
                    selectedHatchCoverLoads.Clear();
                }
            }
        }

        /// <summary>
        /// Copies a cell edit made on one load to the load with the same hatch cover arrangement in
        /// each other selected condition. Partners are found by rHatchCoverArr rather than by
        /// IsEqualHatchCoverLoads. Nothing happens when one or no condition is selected.
        /// </summary>
        internal static void CheckIfUpdateHatchCoverLoadsForMultiSelectedLoadConditions(DataRow dataRow, string dataPropertyName, List<CompAndLoadsDS.CLoadCondition> loadingConditions, object oldCellValue)
        {
            if (loadingConditions.Count <= 1)
            {
                return;
            }

            // dataRow has to be a hatch cover load row; any other row type makes this cast throw.
            CompAndLoadsDS.CHatchCoverLoad csisBaseLoad = (CompAndLoadsDS.CHatchCoverLoad)dataRow;
            for (int i = 0; i < loadingConditions.Count; i++)
            {
                CompAndLoadsDS.CLoadCondition loadingCondition = loadingConditions[i];
                // Null, id-less, deleted or detached conditions are passed over instead of being
                // read.
                if (loadingCondition != null && !loadingCondition.IsC_OIDNull() && loadingCondition.RowState != DataRowState.Deleted && loadingCondition.RowState != DataRowState.Detached)
                {
                    foreach (CompAndLoadsDS.CHatchCoverLoad csisHatchCoverLoad in loadingCondition.GetCHatchCoverLoadRows())
                    {
                        // A partner must be live, must belong to a condition other than the edited
                        // load's, and both loads must reference the same non-null arrangement.
                        if (csisHatchCoverLoad.RowState != DataRowState.Deleted && csisHatchCoverLoad.RowState != DataRowState.Detached && !csisHatchCoverLoad.IsCLoadCondition_IdNull() &&
                            csisHatchCoverLoad.CLoadCondition_Id != csisBaseLoad.CLoadCondition_Id && !csisBaseLoad.IsrHatchCoverArrNull() && !csisHatchCoverLoad.IsrHatchCoverArrNull() &&
                            csisBaseLoad.rHatchCoverArr == csisHatchCoverLoad.rHatchCoverArr)
                        {
                            // Each listed column is copied and the scan of that condition stops
                            // after the first partner. For any other column name nothing is copied
                            // and the scan goes on through the remaining rows.
                            if (dataPropertyName == "mCogZ")
                            {
                                csisHatchCoverLoad[dataPropertyName] = dataRow[dataPropertyName];
                                break;
                            }
                            if (dataPropertyName == "mLoadIntensity")
                            {
                                csisHatchCoverLoad[dataPropertyName] = dataRow[dataPropertyName];
                                break;
                            }
                            if (dataPropertyName == "mDynamicAcc")
                            {
                                csisHatchCoverLoad[dataPropertyName] = dataRow[dataPropertyName];
                                break;
                            }
                            if (dataPropertyName == "mLoadType")
                            {
                                csisHatchCoverLoad[dataPropertyName] = dataRow[dataPropertyName];
                                break;
                            }
                            // Besides the text, the container arrangement itself is copied from
                            // the edited load so the partner's linked data matches the new
                            // description.
                            if (dataPropertyName == "mContainersDescription")
                            {
                                csisHatchCoverLoad.mContainersDescription = (string)dataRow[dataPropertyName];
                                csisCompAndLoadsDSF.CopyHatchCoverContainerArrangement(dataRow.Table.DataSet as CompAndLoadsDS, csisBaseLoad, csisHatchCoverLoad);
                                break;
                            }
                            if (dataPropertyName == "mLoadAreaDescription")
                            {
                                csisHatchCoverLoad.mLoadAreaDescription = (string)dataRow[dataPropertyName];
                                break;
                            }
                            if (dataPropertyName == "mUseEnvelopeAcc")
                            {
                                csisHatchCoverLoad[dataPropertyName] = dataRow[dataPropertyName];
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Pastes clipboard data into the hatch cover load grid and creates or updates loads for
        /// every selected condition from the copied loads. Returns false only if the user refuses
        /// to paste into a different column; otherwise it returns true.
        /// </summary>
        public static bool PasteFromClipboardHatchCoverLoads(CompAndLoadsDS dataSet, FrameTableDS.CFrametable frameTable, DataGridView dataGridViewHatchCoverLoads, DataGridCopyPasteManager copyPasteManager, int firstVisibleColumn, DataGridViewCell lastCopiedUpperLeftCell, List<CompAndLoadsDS.CHatchCoverLoad> lastCopiedHatchCoverLoads, 
            List<CompAndLoadsDS.CLoadCondition> loadingConditions)
        {
            // Switching to programmatic edit mode and ending the current edit commits any open
            // cell edit before values are read or written.
            dataGridViewHatchCoverLoads.EditMode = DataGridViewEditMode.EditProgrammatically;
            dataGridViewHatchCoverLoads.EndEdit();
            // A manager created here exists only for this call, since the parameter is not passed
            // by ref.
            if (copyPasteManager == null)
            {
                copyPasteManager = new DataGridCopyPasteManager(dataGridViewHatchCoverLoads);
            }
            int rowToCov = -1;
            int colToCov = -1;
            int numberOfItemsToPaste = 0;
            var values = new System.Collections.ArrayList();
            copyPasteManager.GetPasteValues(values);

            // With an empty grid, every pasted value counts as a new item. rowToCov stays -1, so
            // no current cell is set afterwards.
            if (dataGridViewHatchCoverLoads.Rows.Count <= 0)
            {
                numberOfItemsToPaste = values.Count;
            }
            else if (copyPasteManager.NumberOfCompleteRowsToCopy > 0)
            {
                // When whole rows were copied they are all added as new loads, and the focus goes
                // to the first appended row: the index equal to the old row count, in the first
                // visible column.
                numberOfItemsToPaste = copyPasteManager.NumberOfCompleteRowsToCopy;
                // Neither the empty-grid case nor this one writes into the grid cells, because
                // PasteDataFromClipboard is only called in the cell-selection case below.
                rowToCov = dataGridViewHatchCoverLoads.Rows.Count;
                colToCov = firstVisibleColumn;
            }
            else
            {
                DataGridViewCell firstCell = copyPasteManager.GetUpperLeftSelectedCell();
                if (firstCell != null)
                {
                    // Counts the values that run past the last grid row: with 10 rows, a first
                    // cell in row 7 and 5 values, 5 - (10 - 7) gives 2 new items. A negative
                    // result is set to 0.
                    numberOfItemsToPaste = values.Count - (dataGridViewHatchCoverLoads.Rows.Count - firstCell.RowIndex);
                    rowToCov = firstCell.RowIndex;
                    colToCov = firstCell.ColumnIndex;
                    if (numberOfItemsToPaste < 0)
                    {
                        numberOfItemsToPaste = 0;
                    }
                    // A null last copied cell also counts as a different column, so the question
                    // is asked.
                    if (firstCell.OwningColumn?.Name != lastCopiedUpperLeftCell?.OwningColumn?.Name)
                    {
                        var sourceColumnName = lastCopiedUpperLeftCell?.OwningColumn?.Name;
                        var targetColumnName = firstCell.OwningColumn?.Name;
                        if (MessageBox.Show(
                                "You are trying to paste to a different column, (" + targetColumnName + ") than the last copied column(" + sourceColumnName + ").\n" +
                                "Do you want to continue? The pasted values will overwrite the existing values in the selected cells.",
                                "Pasting to different columns", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                        {
                            return false;
                        }
                    }
                }

                copyPasteManager.PasteDataFromClipboard();

                // A pasted container description is only text, so the container arrangement of the
                // matching copied load is copied into the target row.
                var pastedContainerColumnCells = copyPasteManager.GetPastedCellsForColumn("mContainersDescription");
                if (pastedContainerColumnCells.Count > 0 && lastCopiedHatchCoverLoads?.Count > 0)
                {
                    foreach (var pastedCell in pastedContainerColumnCells)
                    {
                        if (pastedCell.Value != null && !String.IsNullOrEmpty(pastedCell.Value.ToString()))
                        {
                            int indexRowForTargetCell = copyPasteManager.GetRowIndexForSelectedCell(pastedCell);
                            // The copied block repeats over the pasted rows: with 3 copied loads,
                            // index 4 uses the copied load at position 1.
                            CompAndLoadsDS.CHatchCoverLoad csisLoadSourceCell = lastCopiedHatchCoverLoads[indexRowForTargetCell % lastCopiedHatchCoverLoads.Count];

                            if (pastedCell.OwningRow.DataBoundItem is DataRowView dataRowView)
                            {
                                if (csisLoadSourceCell != null && !csisLoadSourceCell.IsmContainersDescriptionNull())
                                {
                                    CompAndLoadsDS.CHatchCoverLoad csisLoadTargetCell = dataRowView.Row as CompAndLoadsDS.CHatchCoverLoad;
                                    // Target rows without a container arrangement reference keep
                                    // the pasted text but get no copied arrangement.
                                    if (csisLoadTargetCell != null && !csisLoadTargetCell.IsrContainerArrNull())
                                    {
                                        csisCompAndLoadsDSF.CopyHatchCoverContainerArrangement(dataSet, csisLoadSourceCell, csisLoadTargetCell);
                                        //To solve UNDO handling and make DGV update correct
                                        pastedCell.Value = @"<none>";
                                        pastedCell.Value = csisLoadSourceCell.mContainersDescription;
                                    }
                                }
                            }
                        }
                    }
                }

                // A pasted load area is moved along x by the distance between the aft ends of the
                // source and target arrangements, so it keeps its place relative to its own hatch
                // cover.
                var pastedLoadAreaColumnCells = copyPasteManager.GetPastedCellsForColumn("mLoadAreaDescription");
                if (pastedLoadAreaColumnCells.Count > 0 && lastCopiedHatchCoverLoads?.Count > 0)
                {
                    foreach (var pastedCell in pastedLoadAreaColumnCells)
                    {
                        if (pastedCell.Value != null && !String.IsNullOrEmpty(pastedCell.Value.ToString()) && pastedCell.Value.ToString() != "<none>")
                        {
                            int indexRowForTargetCell = copyPasteManager.GetRowIndexForSelectedCell(pastedCell);
                            CompAndLoadsDS.CHatchCoverLoad csisLoadSourceCell = lastCopiedHatchCoverLoads[indexRowForTargetCell % lastCopiedHatchCoverLoads.Count];

                            if (pastedCell.OwningRow.DataBoundItem is DataRowView dataRowView)
                            {
                                CompAndLoadsDS.CHatchCoverLoad csisHatchCoverLoadTarget = dataRowView.Row as CompAndLoadsDS.CHatchCoverLoad;
                                if (csisHatchCoverLoadTarget != null && !csisHatchCoverLoadTarget.IsmLoadAreaDescriptionNull() && !csisHatchCoverLoadTarget.IsrHatchCoverArrNull() 
                                         && (csisLoadSourceCell != null && !csisLoadSourceCell.IsrHatchCoverArrNull() && !csisLoadSourceCell.IsmLoadAreaDescriptionNull() && csisLoadSourceCell.mLoadAreaDescription != "<none>"))
                                {
                                    var sourceHatchCoverArrangement = GetHatchCoverArrangementRow(csisLoadSourceCell.rHatchCoverArr, dataSet.CHatchCoverArrTable);
                                    var targetHatchCoverArrangement = GetHatchCoverArrangementRow(csisHatchCoverLoadTarget.rHatchCoverArr, dataSet.CHatchCoverArrTable);
                                    var deltaXAmouth = 0.0;
                                    // If either arrangement or either mXAft is missing, the shift
                                    // stays 0 and the area text is kept unchanged. A source at
                                    // 20.0 and a target at 35.5 give a shift of 15.5.
                                    if (sourceHatchCoverArrangement != null && targetHatchCoverArrangement != null && !sourceHatchCoverArrangement.IsmXAftNull() && !targetHatchCoverArrangement.IsmXAftNull())
                                    {
                                        deltaXAmouth = targetHatchCoverArrangement.mXAft - sourceHatchCoverArrangement.mXAft;
                                    }
                                    string newLoadAreaName = CargoBlockLoading.MoveLoadAreaDescriptionInXDirection(csisLoadSourceCell.mLoadAreaDescription, deltaXAmouth, frameTable);
                                    pastedCell.Value = newLoadAreaName;
                                }
                            }
                        }
                    }
                }
            }

            // Only the last numberOfItemsToPaste copied loads become new or updated loads. With 5
            // copied loads and 2 overflowing values this is 3, so positions 3 and 4 are used; a
            // negative value lets every copied load through.
            var pastedToRows = lastCopiedHatchCoverLoads?.Count - numberOfItemsToPaste;
            if (numberOfItemsToPaste > 0 && lastCopiedHatchCoverLoads?.Count > 0)
            {
                foreach (CompAndLoadsDS.CLoadCondition loadingCondition in loadingConditions)
                {
                    if (loadingCondition != null)
                    {
                        int currentRowInPaste = -1;
                        foreach (CompAndLoadsDS.CHatchCoverLoad csisSourceHatchCoverLoad in lastCopiedHatchCoverLoads)
                        {
                            currentRowInPaste++;
                            // Copied loads before pastedToRows were already written into existing
                            // grid rows by the cell paste and are skipped here.
                            if (!(currentRowInPaste < pastedToRows))
                            {
                                if (csisSourceHatchCoverLoad != null && !csisSourceHatchCoverLoad.IsCLoadCondition_IdNull() && csisSourceHatchCoverLoad.RowState != DataRowState.Deleted && csisSourceHatchCoverLoad.RowState != DataRowState.Detached)
                                {
                                    // A condition that already has a load with the same hatch
                                    // cover description, matched exactly, has the attributes
                                    // copied onto its first such load. This can be the copied load
                                    // itself in its own condition. Otherwise a new load is made.
                                    if (!csisSourceHatchCoverLoad.IsmHatchCoverDescriptionNull() && LoadingConditionAlreadyHaveHatchLoadForThisHatchCoverDescription(loadingCondition, csisSourceHatchCoverLoad.mHatchCoverDescription, out var existingHatchCoverLoad))
                                    {
                                        csisCompAndLoadsDSF.CopyHatchCoverLoadAttributes(dataSet, csisSourceHatchCoverLoad, existingHatchCoverLoad);
                                    }
                                    else
                                    {
                                        // The new load references the same arrangement as the
                                        // copied load, so the copied load's rHatchCoverArr has to
                                        // be a valid Guid string.
                                        CompAndLoadsDS.CHatchCoverLoad csisNewHatchCoverLoad = csisCompAndLoadsDSF.CreateHatchCoverLoad(dataSet, Guid.NewGuid(), new Guid(loadingCondition.C_OID),
                                            new Guid(csisSourceHatchCoverLoad.rHatchCoverArr));
                                        csisCompAndLoadsDSF.CopyHatchCoverLoadAttributes(dataSet, csisSourceHatchCoverLoad, csisNewHatchCoverLoad);
                                    }
                                }
                            }
                        }
                    }
                }

                // The first copied load decides which grid is being filled: mLoadType -1 selects
                // the containers-on-deck set and anything else the other set. The common-load
                // filter is then built for that set.
                var isForContainersOnDeckAreaLoad = !lastCopiedHatchCoverLoads[0].IsmLoadTypeNull() && lastCopiedHatchCoverLoads[0].mLoadType == -1;
                // After a multi-condition paste the filter is rebuilt, so the new loads that now
                // match in all conditions become visible.
                if (loadingConditions.Count > 1)
                {
                    var nonVisibleHatchCoverLoadsFilter = GetFilterForCommonHatchCoverLoadsForMultipleLoadingConditions(loadingConditions, isForContainersOnDeckAreaLoad);
                    DataView dataSource = dataGridViewHatchCoverLoads.DataSource as DataView;
                    if (dataSource != null)
                    {
                        dataSource.RowFilter = nonVisibleHatchCoverLoadsFilter;
                    }
                }

                // The current cell is only moved when the remembered position still exists in the
                // grid.
                if (rowToCov >= 0 && colToCov >= 0 && dataGridViewHatchCoverLoads.Rows.Count > rowToCov)
                {
                    dataGridViewHatchCoverLoads.CurrentCell = dataGridViewHatchCoverLoads.Rows[rowToCov].Cells[colToCov];
                }
            }
            return true;
        }

        /// <summary>
        /// Finds the first load of the condition whose hatch cover description equals
        /// hatchCoverName. existingLoad is null and false is returned when there is none.
        /// </summary>
        private static bool LoadingConditionAlreadyHaveHatchLoadForThisHatchCoverDescription(CompAndLoadsDS.CLoadCondition loadingCondition, string hatchCoverName, out CompAndLoadsDS.CHatchCoverLoad existingLoad)
        {
            existingLoad = null;
            CompAndLoadsDS.CHatchCoverLoad[] existingHatchCoverLoads = loadingCondition.GetCHatchCoverLoadRows();
            if (existingHatchCoverLoads == null || existingHatchCoverLoads.Length == 0)
            {
                return false;
            }

            foreach (CompAndLoadsDS.CHatchCoverLoad loadingRow in existingHatchCoverLoads)
            {
                if (!loadingRow.IsmHatchCoverDescriptionNull() && loadingRow.mHatchCoverDescription == hatchCoverName)
                {
                    existingLoad = loadingRow;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Two loads are equal when every field that is non-null on both sides agrees: doubles
        /// within 0.001, and texts and flags exactly. A field that is null on either side is
        /// ignored. When dataPropertyName names a field, previousValue stands in for the first
        /// load's value of that field. If previousValue is null, that field is left out of the
        /// comparison.
        /// </summary>
        private static bool IsEqualHatchCoverLoads(CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad1, CompAndLoadsDS.CHatchCoverLoad hatchCoverLoad2, string dataPropertyName = "", object previousValue = null)
        {
            if (hatchCoverLoad1 == null || hatchCoverLoad2 == null)
            {
                return false;
            }

            // mCogZ values of 2.0000 and 2.0008 count as equal, because the difference is not
            // above 0.001.
            if (!hatchCoverLoad1.IsmCogZNull() && !hatchCoverLoad2.IsmCogZNull())
            {
                // The comparison is skipped only when this field is the one named and no previous
                // value is given. With the default empty name, every field is compared.
                if (dataPropertyName != "mCogZ" || previousValue != null)
                {
                    var compareValue = hatchCoverLoad1.mCogZ;
                    if (!String.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mCogZ" && previousValue != null)
                    {
                        compareValue = Convert.ToDouble(previousValue);
                    }
                    if (Math.Abs(compareValue - hatchCoverLoad2.mCogZ) > 0.001)
                    {
                        return false;
                    }
                }
            }

            if (!hatchCoverLoad1.IsmLoadIntensityNull() && !hatchCoverLoad2.IsmLoadIntensityNull())
            {
                if (dataPropertyName != "mLoadIntensity" || previousValue != null)
                {
                    var compareValue = hatchCoverLoad1.mLoadIntensity;
                    if (!String.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mLoadIntensity" && previousValue != null)
                    {
                        compareValue = Convert.ToDouble(previousValue);
                    }
                    if (Math.Abs(compareValue - hatchCoverLoad2.mLoadIntensity) > 0.001)
                    {
                        return false;
                    }
                }
            }

            if (!hatchCoverLoad1.IsmDynamicAccNull() && !hatchCoverLoad2.IsmDynamicAccNull())
            {
                if (dataPropertyName != "mDynamicAcc" || previousValue != null)
                {
                    var compareValue = hatchCoverLoad1.mDynamicAcc;
                    if (!String.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mDynamicAcc" && previousValue != null)
                    {
                        compareValue = Convert.ToInt32(previousValue);
                    }
                    if (Math.Abs(compareValue - hatchCoverLoad2.mDynamicAcc) > 0.001)
                    {
                        return false;
                    }
                }
            }

            if (!hatchCoverLoad1.IsmLoadTypeNull() && !hatchCoverLoad2.IsmLoadTypeNull())
            {
                if (dataPropertyName != "mLoadType" || previousValue != null)
                {
                    var compareValue = hatchCoverLoad1.mLoadType;
                    if (!String.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mLoadType" && previousValue != null)
                    {
                        compareValue = Convert.ToInt32(previousValue);
                    }
                    if (Math.Abs(compareValue - hatchCoverLoad2.mLoadType) > 0.001)
                    {
                        return false;
                    }
                }
            }

            // Text fields are compared with ==, which is exact and case sensitive.
            if (!hatchCoverLoad1.IsmContainersDescriptionNull() && !hatchCoverLoad2.IsmContainersDescriptionNull())
            {
                if (dataPropertyName != "mContainersDescription" || previousValue != null)
                {
                    var compareValue = hatchCoverLoad1.mContainersDescription;
                    if (!String.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mContainersDescription" && previousValue != null)
                    {
                        compareValue = Convert.ToString(previousValue);
                    }
                    if (compareValue != hatchCoverLoad2.mContainersDescription)
                    {
                        return false;
                    }
                }
            }

            if (!hatchCoverLoad1.IsmLoadAreaDescriptionNull() && !hatchCoverLoad2.IsmLoadAreaDescriptionNull())
            {
                if (dataPropertyName != "mLoadAreaDescription" || previousValue != null)
                {
                    var compareValue = hatchCoverLoad1.mLoadAreaDescription;
                    if (!String.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mLoadAreaDescription" && previousValue != null)
                    {
                        compareValue = Convert.ToString(previousValue);
                    }
                    if (compareValue != hatchCoverLoad2.mLoadAreaDescription)
                    {
                        return false;
                    }
                }
            }

            if (!hatchCoverLoad1.IsmHatchCoverDescriptionNull() && !hatchCoverLoad2.IsmHatchCoverDescriptionNull())
            {
                if (dataPropertyName != "mHatchCoverDescription" || previousValue != null)
                {
                    var compareValue = hatchCoverLoad1.mHatchCoverDescription;
                    if (!String.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mHatchCoverDescription" && previousValue != null)
                    {
                        compareValue = Convert.ToString(previousValue);
                    }
                    if (compareValue != hatchCoverLoad2.mHatchCoverDescription)
                    {
                        return false;
                    }
                }
            }

            // mUseEnvelopeAcc is compared directly, with no tolerance.
            if (!hatchCoverLoad1.IsmUseEnvelopeAccNull() && !hatchCoverLoad2.IsmUseEnvelopeAccNull())
            {
                if (dataPropertyName != "mUseEnvelopeAcc" || previousValue != null)
                {
                    var compareValue = hatchCoverLoad1.mUseEnvelopeAcc;
                    if (!String.IsNullOrEmpty(dataPropertyName) && dataPropertyName == "mUseEnvelopeAcc" && previousValue != null)
                    {
                        compareValue = Convert.ToBoolean(previousValue);
                    }
                    if (compareValue != hatchCoverLoad2.mUseEnvelopeAcc)
                    {
                        return false;
                    }
                }
            }

            // A load with every field null, or two loads whose shared fields all agree, count as
            // equal.
            return true;
        }

        /// <summary>
        /// Takes each load of the first condition and looks for an equal load in every other usable
        /// condition, returning one group for each load that matched in all of them. Fewer than two
        /// conditions, or a null list, give an empty result.
        /// </summary>
        internal static List<MultiEditHatchCoverLoadDictionary> GetCommonHatchCoverLoadsForMultipleLoadingConditions(List<CompAndLoadsDS.CLoadCondition> loadingConditions, bool isForContainersOnDeckAreaLoad)
        {
            var allCommonIds = new List<MultiEditHatchCoverLoadDictionary>();
            if (loadingConditions == null || loadingConditions.Count <= 1)
            {
                return allCommonIds;
            }

            foreach (CompAndLoadsDS.CHatchCoverLoad csisHatchCoverLoad1 in loadingConditions[0].GetCHatchCoverLoadRows())
            {
                bool allConditionsHaveThisScantlingId = false;
                List<string> foundEqualCsisScantlingIds = new List<string>();
                // Loads with a null mLoadType never join a group.
                if (!csisHatchCoverLoad1.IsmLoadTypeNull())
                {
                    // In deck mode only loads with mLoadType of -1 or below are grouped; otherwise
                    // only those of 0 or above.
                    if (isForContainersOnDeckAreaLoad)
                    {
                        if (csisHatchCoverLoad1.mLoadType <= -1)
                        {
                            // A null condition or one without C_OID is skipped and leaves the flag
                            // as it was. If all other conditions are skipped, the flag stays false
                            // and no group is made.
                            for (int j = 1; j < loadingConditions.Count; j++)
                            {
                                CompAndLoadsDS.CLoadCondition loadingCondition = loadingConditions[j];
                                if (loadingCondition != null && !loadingCondition.IsC_OIDNull())
                                {
                                    CompAndLoadsDS.CHatchCoverLoad[] csisHatchCoverLoads = loadingCondition.GetCHatchCoverLoadRows();
                                    // A condition with no loads cannot match, so the search stops
                                    // for this load.
                                    if (csisHatchCoverLoads.Length == 0)
                                    {
                                        allConditionsHaveThisScantlingId = false;
                                    }
                                    else
                                    {
                                        // The first equal load wins and its C_OID is recorded. The
                                        // flag is set false after each miss, so it ends false when
                                        // nothing matched.
                                        foreach (CompAndLoadsDS.CHatchCoverLoad csisHatchCoverLoad2 in csisHatchCoverLoads)
                                        {
                                            if (IsEqualHatchCoverLoads(csisHatchCoverLoad1, csisHatchCoverLoad2))
                                            {
                                                allConditionsHaveThisScantlingId = true;
                                                foundEqualCsisScantlingIds.Add(csisHatchCoverLoad2.C_OID);
                                                break;
                                            }
                                            // Because the flag is reset here, the break below ends
                                            // the search for this load at the first condition
                                            // without a partner.
                                            allConditionsHaveThisScantlingId = false;
                                        }
                                    }
                                    if (!allConditionsHaveThisScantlingId)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (allConditionsHaveThisScantlingId)
                            {
                                MultiEditHatchCoverLoadDictionary commonHatchCoverLoads = new MultiEditHatchCoverLoadDictionary() { VisibleHatchCoverLoad = csisHatchCoverLoad1.C_OID, EqualMultiSelectedHatchCoverLoads = foundEqualCsisScantlingIds };
                                allCommonIds.Add(commonHatchCoverLoads);
                            }
                        }
                    }
                    else
                    {
                        if (csisHatchCoverLoad1.mLoadType >= 0)
                        {
                            for (int j = 1; j < loadingConditions.Count; j++)
                            {
                                CompAndLoadsDS.CLoadCondition loadingCondition = loadingConditions[j];
                                if (loadingCondition != null && !loadingCondition.IsC_OIDNull())
                                {
                                    CompAndLoadsDS.CHatchCoverLoad[] csisHatchCoverLoads = loadingCondition.GetCHatchCoverLoadRows();
                                    if (csisHatchCoverLoads.Length == 0)
                                    {
                                        allConditionsHaveThisScantlingId = false;
                                    }
                                    else
                                    {
                                        foreach (CompAndLoadsDS.CHatchCoverLoad csisHatchCoverLoad2 in csisHatchCoverLoads)
                                        {
                                            if (IsEqualHatchCoverLoads(csisHatchCoverLoad1, csisHatchCoverLoad2))
                                            {
                                                allConditionsHaveThisScantlingId = true;
                                                foundEqualCsisScantlingIds.Add(csisHatchCoverLoad2.C_OID);
                                                break;
                                            }
                                            allConditionsHaveThisScantlingId = false;
                                        }
                                    }
                                    if (!allConditionsHaveThisScantlingId)
                                    {
                                        break;
                                    }
                                }
                            }
                            if (allConditionsHaveThisScantlingId)
                            {
                                MultiEditHatchCoverLoadDictionary commonHatchCoverLoads = new MultiEditHatchCoverLoadDictionary() { VisibleHatchCoverLoad = csisHatchCoverLoad1.C_OID, EqualMultiSelectedHatchCoverLoads = foundEqualCsisScantlingIds };
                                allCommonIds.Add(commonHatchCoverLoads);
                            }
                        }
                    }
                }
            }

            return allCommonIds;
        }

        /// <summary>
        /// Copies the attributes of each group's visible load onto each of its partners, so an edit
        /// made once in the dialog applies to all selected conditions. The groups have to be
        /// collected before the edit, because a change to a compared field would stop the loads
        /// from matching.
        /// </summary>
        internal static void UpdateCommonHatchCoverLoadsAfterUseOfEditDialog(List<MultiEditHatchCoverLoadDictionary> commonHatchCoverLoadDictionary, CompAndLoadsDS dataSet)
        {
            foreach (MultiEditHatchCoverLoadDictionary item in commonHatchCoverLoadDictionary)
            {
                // A group whose ids no longer resolve gives null rows, which are passed to the
                // copy routine as they are.
                var sourceCsisHatchCoverLoad = GetHatchCoverLoadRow(item.VisibleHatchCoverLoad, dataSet.CHatchCoverLoadTable);
                foreach (string id in item.EqualMultiSelectedHatchCoverLoads)
                {
                    var targetCsisHatchCoverLoad = GetHatchCoverLoadRow(id, dataSet.CHatchCoverLoadTable);
                    csisCompAndLoadsDSF.CopyHatchCoverLoadAttributes(dataSet, sourceCsisHatchCoverLoad, targetCsisHatchCoverLoad);
                }
            }
        }

        /// <summary>
        /// Scans the whole load table for a live row with this C_OID and returns null if none is
        /// found.
        /// </summary>
        private static CompAndLoadsDS.CHatchCoverLoad GetHatchCoverLoadRow(string id, CompAndLoadsDS.CHatchCoverLoadDataTable hatchCoverLoadTable)
        {
            foreach (CompAndLoadsDS.CHatchCoverLoad row in hatchCoverLoadTable)
            {
                // The row state is checked first, because reading C_OID from a deleted row throws.
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    if (row.C_OID == id)
                    {
                        return row;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The same linear scan over the hatch cover arrangement table, skipping deleted and
        /// detached rows and returning null if the id is not found.
        /// </summary>
        private static CompAndLoadsDS.CHatchCoverArr GetHatchCoverArrangementRow(string id, CompAndLoadsDS._CHatchCoverArrTable hatchCoverArrTable)
        {
            foreach (CompAndLoadsDS.CHatchCoverArr row in hatchCoverArrTable)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    if (row.C_OID == id)
                    {
                        return row;
                    }
                }
            }
            return null;
        }
    }
}
