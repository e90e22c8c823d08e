using GALDALOR.Nauticus.Hull.CsisModel;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.CsisModel.Interfaces;
using GALDALOR.Nauticus.Hull.CsisWinNEO.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO
{
    /// <summary>
    /// This class is used for holding the information about LoadObjectID for the visible point load, and a list of the corresponding point loads in other loading conditions
    /// </summary>
    class MultiEditHeavyUnitLoadDictionary
    {
        /// <summary>
        /// LoadObject_Id of the row from the reference loading condition; this is the id the grid
        /// filter lists.
        /// </summary>
        internal int VisibleHeavyUnitLoad { get; set; }
        /// <summary>
        /// LoadObject_Ids of the matching loads, at most one per other loading condition, kept in
        /// step index by index with LoadConditionEqualHeavyUnitLoads.
        /// </summary>
        internal List<int> EqualMultiSelectedHeavyUnitLoads { get; set; }
        /// <summary>
        /// Loading condition id for each entry of EqualMultiSelectedHeavyUnitLoads, at the same
        /// index; the update code reads both lists by one index, so they must stay the same length.
        /// </summary>
        internal List<int> LoadConditionEqualHeavyUnitLoads { get; set; }

    }

    /// <summary>
    /// Static helper methods for multi edit of heavy unit loads across several loading conditions
    /// </summary>
    public static class MultiEditOfHeavyUnitLoads
    {
        /// <summary>
        /// Helper method for creating a new heavy unit load with default value.
        /// </summary>
        /// <param name="loadingCondition">The loading condition holding the new added heavy unit load point</param>
        /// <param name="pointLoadsDataView"></param>
        /// <param name="csisDsCompAndLoadsDataSet"></param>
        /// <returns></returns>
        internal static PointLoadProxy CreateHeavyUnitPointLoad(CLoadCondition loadingCondition
            , DataView pointLoadsDataView
            , CompAndLoadsDS csisDsCompAndLoadsDataSet)
        {
            //PointLoadProxy first create a new pointLoad - based upon a PointLoad and CPoint
            PointLoadProxy pointLoad = (PointLoadProxy)pointLoadsDataView.Table.NewRow();
            // Builds three linked records for one new load: a CLoadObject, a CPoint pointing at
            // it, and a CPointLoad tying the point to the loading condition.
            if (pointLoad != null)
            {
                pointLoad.CLoadCondition_Id = loadingCondition.CLoadCondition_Id;

                /* ---------------------------------------------------- */
                // Add Intermediate Load object to the Load Object Table
                /* ---------------------------------------------------- */
                CompAndLoadsDS.CLoadObject loadObject = csisDsCompAndLoadsDataSet.CLoadObjectTable.NewCLoadObject();
                loadObject.C_OID = Guid.NewGuid().ToString();
                // mRuleCode holds the loading condition id here, not a rule code.
                loadObject.mRuleCode = pointLoad.CLoadCondition_Id;
                csisDsCompAndLoadsDataSet.CLoadObjectTable.AddCLoadObject(loadObject);
                /* ---------------------------------------------------- */
                // Add Point Table point to LoadObject value
                /* ---------------------------------------------------- */
                CompAndLoadsDS.CPoint loadObjectPoint = csisDsCompAndLoadsDataSet.CPointTable.NewCPoint();
                if (loadObjectPoint != null)
                {
                    loadObjectPoint.C_OID = Guid.NewGuid().ToString();
                    loadObjectPoint.mName = "Equipment size";
                    loadObjectPoint.CLoadObject = loadObject;
                    // Both the relation and the id column are set, so the link holds whether later
                    // code reads the parent row or the foreign key.
                    loadObjectPoint.CLoadObject_Id = loadObject.CLoadObject_Id;
                    csisDsCompAndLoadsDataSet.CPointTable.AddCPoint(loadObjectPoint);

                    /* ---------------------------------------------------- */
                    // add Point Load record to CPointLoad (POINTLOAD) table
                    /* ---------------------------------------------------- */
                    CompAndLoadsDS.CPointLoad cPointLoad = csisDsCompAndLoadsDataSet.CPointLoadTable.NewCPointLoad();
                    if (cPointLoad != null)
                    {
                        cPointLoad.CLoadCondition_Id = loadingCondition.CLoadCondition_Id;
                        cPointLoad.CLoadCondition = loadingCondition;
                        cPointLoad.CPoint = loadObjectPoint;
                        cPointLoad.C_OID = Guid.NewGuid().ToString();
                        cPointLoad.mName = "Link between LoadCondition and LoadObject";
                        csisDsCompAndLoadsDataSet.CPointLoadTable.AddCPointLoad(cPointLoad);
                    }
                }
                // The proxy row is tied to the new load object before being added, so LoadObject
                // is already set when grid filters or lookups see the row.
                pointLoad.LoadObject = loadObject;
                pointLoad.LoadObject_Id = loadObject.CLoadObject_Id;
                pointLoad.mAcceleration = "Rule acc";
                // The name mirrors the footprint text, and the edit code keeps the two equal later
                // on.
                pointLoad.mFootPrint = "<none>"; pointLoad.mName = pointLoad.mFootPrint;
                // Until this Add the proxy row is detached, and every lookup here skips detached
                // rows, so it would not be shown, matched or edited.
                pointLoadsDataView.Table.Rows.Add(pointLoad); // CRITICAL
                /* --------------------------------*/
            }
            return pointLoad;
        }

        /// <summary>
        /// Returns the highest common heavy unit load value for the loading conditions
        /// </summary>
        /// <param name="loadingConditions">Loading conditions selected for multi edit in the load cases dialog</param>
        /// <param name="dataSet"></param>
        /// <returns></returns>
        internal static double GetHighestUniqueMassForNewDefaultLoad(List<CLoadCondition> loadingConditions, CompAndLoadsDS dataSet)
        {
            // Starts at -1 so that the result is 0 when nothing matches, for example with no loads
            // or all masses below zero.
            double highestMassValue = -1;

            if (loadingConditions == null || loadingConditions.Count == 0)
            {
                // An empty or null selection gives 0, the same as when no load matches.
                return highestMassValue + 1;
            }

            List<int> lcList = new List<int>();  // add a list with all the lc ids
            for (int i = 0; i < loadingConditions.Count; i++)
            {
                int lcId = loadingConditions[i].CLoadCondition_Id;
                lcList.Add(lcId);
            }
            // go through pointloads, and find all point loads with a relationship with the loading conditions of interest

            foreach (CompAndLoadsDS.CPointLoad pLoad in dataSet.CPointLoadTable)
            {
                // Deleted and detached rows are skipped, since reading their fields would throw.
                if (!(pLoad.RowState == DataRowState.Deleted || pLoad.RowState == DataRowState.Detached)
                    && !pLoad.IsCLoadCondition_IdNull() && lcList.Contains(pLoad.CLoadCondition_Id))
                {
                    CompAndLoadsDS.CLoadObject cpLoad = pLoad.CPoint?.CLoadObject;
                    // Loads with no point or no load object are ignored. Example: masses 12.5 and
                    // 40 give 41, one above the highest.
                    if (cpLoad != null && cpLoad.mMass > highestMassValue)
                    {
                        highestMassValue = cpLoad.mMass;
                    }
                }
            }
            return highestMassValue + 1;
        }

        /// <summary>
        /// Returns a filter string containing information about which rows should be shown in the point load grid.
        /// Only common heavy unit loads should be displayed (if using multi edit on more than one loading condition.
        /// </summary>
        /// <param name="currentLoadingCondition"></param>
        /// <param name="loadingConditions"></param>
        internal static string GetFilterForCommonHeavyUnitLoadsForMultipleLoadingConditions(CLoadCondition currentLoadingCondition, List<CLoadCondition> loadingConditions, DataRowCollection allPointLoadProxies)
        {
            // Builds a DataView RowFilter that keeps only loads found in every selected loading
            // condition.
            var loads = GetCommonHeavyUnitLoadsForMultipleLoadingConditions(loadingConditions, currentLoadingCondition, allPointLoadProxies);
            // The -1 entry is always in the list, so with no common loads the filter reads "IN (
            // -1 )" and not an empty IN list. It relies on -1 never being a real LoadObject_Id.
            string listString = loads.Count == 0 ? "( -1" : "( -1, ";
            int id = 0;
            int length = loads.Count;
            foreach (var l in loads)
            {

                int loadId = l.VisibleHeavyUnitLoad;
                listString += loadId;
                // A separator goes after every id except the last. Example: ids 5 and 9 give
                // "LoadObject_Id IN ( -1, 5, 9 )".
                if (id < length - 1)
                {
                    listString += ", ";
                }
                id++;
            }
            listString += " )";

            return "LoadObject_Id IN " + listString;
        }

        /// <summary>
        /// Get all point loads in a load condition
        /// </summary>
        /// <param name="loadCondition"></param>
        private static List<PointLoadProxy> GetHeavyUnitLoadsForLoadCondition(CLoadCondition loadCondition, DataRowCollection allPointLoadProxies)
        {
            List<PointLoadProxy> heavyUnitLoadsCondition = new List<PointLoadProxy>();
            if (loadCondition == null || allPointLoadProxies == null)
            {
                return heavyUnitLoadsCondition;
            }

            for (int j = 0; j < allPointLoadProxies.Count; j++)
            {
                // Skips rows that are not PointLoadProxy, and deleted or detached rows, before any
                // field is read.
                if (allPointLoadProxies[j] is PointLoadProxy && allPointLoadProxies[j].RowState != System.Data.DataRowState.Deleted && allPointLoadProxies[j].RowState != System.Data.DataRowState.Detached)
                {
                    PointLoadProxy currentRow = (PointLoadProxy)allPointLoadProxies[j];
                    // Rows whose load object is gone are left out, so callers can use LoadObject
                    // without checking it.
                    if (currentRow.LoadObject != null && currentRow.CLoadCondition_Id == loadCondition.CLoadCondition_Id)
                    {
                        heavyUnitLoadsCondition.Add(currentRow);
                    }
                }
            }
            return heavyUnitLoadsCondition;
        }

        /// <summary>
        /// If any other loading conditions contains this point load, the user should be asked if he wants to delete the common load from every selected load
        /// </summary>
        internal static void CheckIfDeletePointLoadsForMultiSelectedLoadConditions(List<PointLoadProxy> selectedPointLoads, List<CLoadCondition> loadingConditions, DataRowCollection allPointLoadProxies)
        {
            if (selectedPointLoads.Count > 0)
            {
                string questionString = "Do you want to delete the selected heavy unit or equipment point loads?";
                // The question only asks about other conditions when more than one loading
                // condition is selected; with a single one only the rows picked in the grid are
                // deleted.
                if (loadingConditions.Count > 1)
                {
                    questionString = "Do you want to delete the selected point loads for all selected loading conditions?";
                }
                if (MessageBox.Show(questionString, "Delete point loads", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    if (loadingConditions.Count > 1)
                    {
                        // Go through all loading conditions
                        int currentLCid = selectedPointLoads[0].CLoadCondition_Id;
                        List<PointLoadProxy> commonLoads = new List<PointLoadProxy>();

                        foreach (PointLoadProxy pl in selectedPointLoads)
                        {
                            CLoadObject currentPointLoad = pl.LoadObject;

                            for (int i = 0; i < loadingConditions.Count; i++)
                            {
                                CLoadCondition lc = loadingConditions[i];
                                if (lc != null && lc.CLoadCondition_Id != currentLCid)
                                {
                                    foreach (PointLoadProxy gridPLoad in GetHeavyUnitLoadsForLoadCondition(lc, allPointLoadProxies))
                                    {
                                        if (gridPLoad != null)
                                        {
                                            PointLoadProxy pointLoadInLc = gridPLoad;
                                            CLoadObject comparableInLcLoad = pointLoadInLc.LoadObject;
                                            // Matching uses IsEqualLoadObjects, which treats a
                                            // null mass or cog as equal. It is not the proxy
                                            // comparison used for the grid filter.
                                            if (IsEqualLoadObjects(currentPointLoad, comparableInLcLoad))
                                            {
                                                //No need to check if matching key is already there as always iterating a new LC
                                                if (selectedPointLoads.Contains(pointLoadInLc) || commonLoads.Contains(pointLoadInLc))
                                                {
                                                    break; //Go out to outer loop
                                                }
                                                commonLoads.Add(pointLoadInLc);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Matches are appended after the loop, so the list being walked above is
                        // not changed while it is read. The caller deletes the list it gets back.
                        foreach (PointLoadProxy cl in commonLoads)
                        {
                            selectedPointLoads.Add(cl);
                        }
                    }
                }
                else
                {
                    // the Delete command is canceled => remove selected point loads
                    selectedPointLoads.Clear();
                }
            }
        }

        /// <summary>
        /// Make sure that the selected data is updated (in dataview) for all loading conditions (if multiple loading conditions is selected)
        /// </summary>
        /// <param name="cell"></param>
        /// <param name="pointLoadDataRow"></param>
        /// <param name="loadObjectBeforeChange"></param>
        /// <param name="loadingConditions"></param>
        internal static void CheckIfUpdatePointLoadsForMultiSelectedLoadConditions(DataGridViewCell cell, PointLoadProxy pointLoadDataRow, CLoadObject loadObjectBeforeChange, List<CLoadCondition> loadingConditions, DataRowCollection allPointLoadProxies)
        {
            if (loadingConditions.Count > 1) //Means multi select
            {
                // The edited row's own condition is skipped; it already has the new value.
                int currentLCid = pointLoadDataRow.CLoadCondition_Id;
                // Go through all loading conditions
                for (int i = 0; i < loadingConditions.Count; i++)
                {
                    CLoadCondition lc = loadingConditions[i];
                    if (lc != null && lc.CLoadCondition_Id != currentLCid)
                    {
                        foreach (PointLoadProxy gridPLoad in GetHeavyUnitLoadsForLoadCondition(lc, allPointLoadProxies))
                        {
                            CLoadObject comparableInLcLoad = gridPLoad?.LoadObject;
                            // Matching must use the load object as it was before the edit.
                            // Comparing with the new values would no longer find the loads in the
                            // other conditions.
                            if (comparableInLcLoad != null && IsEqualLoadObjects(loadObjectBeforeChange, comparableInLcLoad))
                            {
                                // Only the column that was edited is copied. For the cog columns
                                // both the proxy and its load object are set directly.
                                if (cell.OwningColumn.Name == "colPLMass")
                                {
                                    gridPLoad.mMass = pointLoadDataRow.mMass;
                                }
                                if (cell.OwningColumn.Name == "colPLXcog")
                                {
                                    gridPLoad.mXcog = pointLoadDataRow.mXcog;
                                    comparableInLcLoad.mXcog = pointLoadDataRow.mXcog;
                                }
                                if (cell.OwningColumn.Name == "colPLYcog")
                                {
                                    gridPLoad.mYcog = pointLoadDataRow.mYcog;
                                    comparableInLcLoad.mYcog = pointLoadDataRow.mYcog;
                                }
                                if (cell.OwningColumn.Name == "colPLZcog")
                                {
                                    gridPLoad.mZcog = pointLoadDataRow.mZcog;
                                    comparableInLcLoad.mZcog = pointLoadDataRow.mZcog;
                                }
                                // The footprint text is also written to mName, keeping the proxy
                                // name equal to the footprint as in CreateHeavyUnitPointLoad.
                                if (cell.OwningColumn.Name == "colPLFootPrintDescription" && !pointLoadDataRow.LoadObject.IsmNameNull())
                                {
                                    gridPLoad.mFootPrint = pointLoadDataRow.mFootPrint;
                                    gridPLoad.mName = pointLoadDataRow.mFootPrint;
                                }
                                if ((cell.OwningColumn.Name == "colPLAccelerationLink") && !pointLoadDataRow.LoadObject.IsmAssemblyIdNull())
                                {
                                    gridPLoad.mAcceleration = pointLoadDataRow.LoadObject.mAssemblyId;
                                }
                                // Only the first equal load in each other condition is updated.
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if the point loads have the same mass and cog, then they are equal
        /// </summary>
        /// <param name="pointLoad1"></param>
        /// <param name="pointLoad2"></param>
        private static bool IsEqualPointLoadProxies(PointLoadProxy pointLoad1, PointLoadProxy pointLoad2)
        {
            if (pointLoad1 == null || pointLoad2 == null)
            {
                return false;
            }
            // Tolerances: mass within 0.1 and each cog within 499 in the units these fields use.
            // Example: masses 10.0 and 10.05 with cogs 1000 and 1400 count as equal.
            if (Math.Abs(pointLoad1.mMass - pointLoad2.mMass) > 0.1)
            {
                return false;
            }
            if (Math.Abs(pointLoad1.mXcog - pointLoad2.mXcog) > 499)
            {
                return false;
            }
            if (Math.Abs(pointLoad1.mYcog - pointLoad2.mYcog) > 499)
            {
                return false;
            }
            if (Math.Abs(pointLoad1.mZcog - pointLoad2.mZcog) > 499)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Check if the point loads have the same mass and cog, then they are equal
        /// </summary>
        /// <param name="load1"></param>
        /// <param name="load2"></param>
        private static bool IsEqualLoadObjects(CompAndLoadsDS.CLoadObject load1, CompAndLoadsDS.CLoadObject load2)
        {
            if (load1 == null || load2 == null)
            {
                return false;
            }
            // Unlike IsEqualPointLoadProxies, a null value on either side skips that check, so two
            // loads with all values null count as equal.
            if (!load1.IsmMassNull() && !load2.IsmMassNull() && Math.Abs(load1.mMass - load2.mMass) > 0.1)
            {
                return false;
            }
            if (!load1.IsmXcogNull() && !load2.IsmXcogNull() && Math.Abs(load1.mXcog - load2.mXcog) > 499)
            {
                return false;
            }
            if (!load1.IsmYcogNull() && !load2.IsmYcogNull() && Math.Abs(load1.mYcog - load2.mYcog) > 499)
            {
                return false;
            }
            if (!load1.IsmZcogNull() && !load2.IsmZcogNull() && Math.Abs(load1.mZcog - load2.mZcog) > 499)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Copy all enhancement points following a point load, if it is considered to be the same load in all selected load conditions
        /// </summary>
        /// <param name="currentLoadCond"></param>
        /// <param name="currentPointLoad"></param>
        /// <param name="loadingConditions"></param>
        /// <param name="pointsDialog">The dialog holding the support points</param>
        /// <param name="dataSet"></param>
        public static void CopyLoadPointsFromDialogToOtherLoadConditions(CLoadCondition currentLoadCond, PointLoadProxy currentPointLoad, DataRowCollection allPointLoadProxies, List<CLoadCondition> loadingConditions, IHeavyUnitLoadSupportPoints pointsDialog, CompAndLoadsDS dataSet)
        {
            if (loadingConditions == null || pointsDialog == null)
            {
                return;
            }
            for (int i = 0; i < loadingConditions.Count; i++)
            {
                CLoadCondition lc = loadingConditions[i];
                // The current condition is skipped, and so are conditions with a null C_OID.
                if (lc != null && !lc.IsC_OIDNull() && lc.CLoadCondition_Id != currentLoadCond.CLoadCondition_Id)
                {
                    foreach (PointLoadProxy gridPLoad in GetHeavyUnitLoadsForLoadCondition(lc, allPointLoadProxies))
                    {
                        if (gridPLoad != null)
                        {
                            PointLoadProxy pointLoadInLc = gridPLoad; //the point load connected to the single LC should obvisously not be considered in the matching point loads
                            CLoadObject loadObjectInLc = pointLoadInLc.LoadObject;
                
                            if (IsEqualPointLoadProxies(currentPointLoad, pointLoadInLc))
                            {
                                // Supports are copied before the name is set, to the first equal
                                // load only. After that the proxy's load object id is set again
                                // from the load object.
                                pointsDialog.CopySupportsFromOldToNewLoadObject(dataSet, lc, currentPointLoad.LoadObject, loadObjectInLc);
                                //set the name for the load object
                                loadObjectInLc.mName = currentPointLoad.LoadObject.mName;
                                pointLoadInLc.mFootPrint = currentPointLoad.LoadObject.mName;
                                //alwasys reset
                                pointLoadInLc.LoadObject_Id = loadObjectInLc.CLoadObject_Id;

                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Get a point load proxy with equal mass and cogs in another load condition
        /// </summary>
        /// <param name="loadingConditionId"></param>
        /// <param name="referencePointLoad"></param>
        public static PointLoadProxy GetSimilarPointLoadForLoadingCondition(int loadingConditionId, PointLoadProxy referencePointLoad, DataRowCollection allPointLoadProxies)
        {
            if (referencePointLoad == null || allPointLoadProxies == null)
            {
                return null;
            }
            for (int j = 0; j < allPointLoadProxies.Count; j++)
            {
                PointLoadProxy pointLoad = allPointLoadProxies[j] as PointLoadProxy;
                if (pointLoad != null && pointLoad.RowState != System.Data.DataRowState.Deleted && pointLoad.RowState != System.Data.DataRowState.Detached
                    // if loadObject is not deleted 
                    && pointLoad.LoadObject != null)
                {
                    if (pointLoad.CLoadCondition_Id == loadingConditionId && IsEqualPointLoadProxies(referencePointLoad, pointLoad))
                    {
                        return pointLoad;
                    }
                }
            }
            // When nothing matches, the reference load itself is returned and not null, so the
            // caller cannot tell "no match" from a match by a null check.
            return referencePointLoad;
        }

        /// <summary>
        /// Check if a point load exists across many selected load conditions
        /// </summary>
        /// <param name="loadingConditions"></param>
        /// <param name="currentLoadingCondition">null means first lc</param>
        internal static List<MultiEditHeavyUnitLoadDictionary> GetCommonHeavyUnitLoadsForMultipleLoadingConditions(List<CLoadCondition> loadingConditions, CLoadCondition currentLoadingCondition, DataRowCollection allPointLoadProxies)
        {
            List<MultiEditHeavyUnitLoadDictionary> lcHeavyUnitLoadDictionaryList = new List<MultiEditHeavyUnitLoadDictionary>();
            CLoadCondition firstLc;
            // The reference condition is the current one if given, otherwise the first in the
            // list. An empty list with no current condition returns null, not an empty list.
            if (currentLoadingCondition != null)
            {
                firstLc = currentLoadingCondition;
            }
            else if (loadingConditions.Count > 0)
            {
                firstLc = loadingConditions[0];
            }
            else
            {
                return null;
            }
            
            //Go through all loading conditions for first load condition
            if (firstLc != null && !firstLc.IsC_OIDNull())
            {
                //go through all heavy unit loads relating to the first loading condition
                foreach (PointLoadProxy startPLoad in GetHeavyUnitLoadsForLoadCondition(firstLc, allPointLoadProxies))
                {
                    // The flag is reset for each start load. It ends true only when every other
                    // condition has an equal load; on the first condition with no match the loop
                    // stops.
                    bool isEqualMassAndCogInOtherLcs = false;

                    if (startPLoad != null)
                    {
                        PointLoadProxy firstLcHeavyUnitLoad = startPLoad;
                        List<int> equalLoadList = new List<int>(); // may or may not contain the visible point load
                        List<int> loadConditionsList = new List<int>();
                        // Go through all load conditions loading conditions
                        for (int lcIndex = 0; lcIndex < loadingConditions.Count; lcIndex++)
                        {
                            CLoadCondition comparableLoadCondition = loadingConditions[lcIndex];
                            // A selection holding only the reference condition never sets the
                            // flag, so no load is reported as common.
                            if (comparableLoadCondition != null && !comparableLoadCondition.IsC_OIDNull() && firstLc.CLoadCondition_Id != comparableLoadCondition.CLoadCondition_Id)
                            {
                                List<PointLoadProxy> loadingCondition = GetHeavyUnitLoadsForLoadCondition(comparableLoadCondition, allPointLoadProxies);
                                if (loadingCondition.Count > 0)
                                {
                                    foreach (PointLoadProxy gridPLoad in loadingCondition)
                                    {
                                        if (gridPLoad != null)
                                        {
                                            PointLoadProxy comparablePLoad = gridPLoad;
                                            if (IsEqualPointLoadProxies(firstLcHeavyUnitLoad, comparablePLoad))
                                            {
                                                isEqualMassAndCogInOtherLcs = true;
                                                equalLoadList.Add(gridPLoad.LoadObject_Id);
                                                loadConditionsList.Add(comparableLoadCondition.CLoadCondition_Id);
                                                break;
                                            }
                                            else
                                            {
                                                // A mismatch resets the flag, but the next equal
                                                // load in the same condition sets it again and
                                                // breaks out.
                                                isEqualMassAndCogInOtherLcs = false;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    isEqualMassAndCogInOtherLcs = false;
                                }
                                // exit this cycle
                                if (!isEqualMassAndCogInOtherLcs)
                                {
                                    break;
                                }
                            }
                        }
                        // Cut off for visible load if some other load condition has no equal point load relation
                        if (isEqualMassAndCogInOtherLcs)
                        {
                            MultiEditHeavyUnitLoadDictionary ehp = new MultiEditHeavyUnitLoadDictionary() { VisibleHeavyUnitLoad = startPLoad.LoadObject_Id, EqualMultiSelectedHeavyUnitLoads = equalLoadList, LoadConditionEqualHeavyUnitLoads = loadConditionsList };
                            lcHeavyUnitLoadDictionaryList.Add(ehp);
                        }
                    }
                }
            }
            return lcHeavyUnitLoadDictionaryList;
        }

        /// <summary>
        /// Useful when applying multi edits to heavy unit load. Takes the current heavy unit load and loops through all the load conditions and sets
        /// the mass and cogs equal to the one of the current load condition.
        /// </summary>
        /// <param name="commonHeavyUnitLoadDictionary"></param>
        /// <param name="dataSet"></param>
        /// <param name="pointsDialog">null if not from pointsDialog</param>
        /// <param name="updatedProperties"></param>
        internal static void UpdateCommonHeavyUnitLoadsAfterUseOfEditDialog(List<MultiEditHeavyUnitLoadDictionary> commonHeavyUnitLoadDictionary, CompAndLoadsDS dataSet, IHeavyUnitLoadSupportPoints pointsDialog, List<string> updatedProperties, DataRowCollection allPointLoadProxies)
        {

            foreach (MultiEditHeavyUnitLoadDictionary ehp in commonHeavyUnitLoadDictionary)
            {
                PointLoadProxy currentHeavyUnitLoad = GetHeavyUnitLoadForLoadObjectId(ehp.VisibleHeavyUnitLoad, allPointLoadProxies);
                // The two lists are filled in pairs, so they have the same length. If they ever
                // differ, indexing past the shorter one throws.
                var maxLength = Math.Max(ehp.EqualMultiSelectedHeavyUnitLoads.Count, ehp.LoadConditionEqualHeavyUnitLoads.Count);

                for (int i = 0; i < maxLength; i++)
                {
                    int lcId = ehp.LoadConditionEqualHeavyUnitLoads[i];
                    PointLoadProxy comparableHeavyUnitLoad = GetHeavyUnitLoadForLoadObjectId(ehp.EqualMultiSelectedHeavyUnitLoads[i], allPointLoadProxies);

                    if (updatedProperties.Contains("mAcceleration"))
                    {
                        // Fields are copied only when named in updatedProperties, using the
                        // property names as strings. A load id no longer found gives null here and
                        // throws.
                        comparableHeavyUnitLoad.mAcceleration = currentHeavyUnitLoad.mAcceleration;
                    }
                    if (updatedProperties.Contains("mMass"))
                    {
                        comparableHeavyUnitLoad.mMass = currentHeavyUnitLoad.mMass;
                    }
                    if (updatedProperties.Contains("mXcog"))
                    {
                        comparableHeavyUnitLoad.mXcog = currentHeavyUnitLoad.mXcog;
                    }
                    if (updatedProperties.Contains("mYcog"))
                    {
                        comparableHeavyUnitLoad.mYcog = currentHeavyUnitLoad.mYcog;
                    }
                    if (updatedProperties.Contains("mZcog"))
                    {
                        comparableHeavyUnitLoad.mZcog = currentHeavyUnitLoad.mZcog;
                    }
                    if (updatedProperties.Contains("mFootPrint"))
                    {
                        comparableHeavyUnitLoad.mFootPrint = currentHeavyUnitLoad.mFootPrint;
                    }

                    // Select returns an empty array for an unknown id, and indexing [0] then
                    // throws, so lcId must exist in CLoadConditionTable.
                    CLoadCondition lc = (CLoadCondition)dataSet.CLoadConditionTable.Select("CLoadCondition_Id=" + lcId)[0];
                    if (pointsDialog != null)
                    {
                        pointsDialog.AlignMultiEditLoadObjects(dataSet, comparableHeavyUnitLoad.LoadObject, lc);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the corresponding point load for the giving load object id from the pointloads from all the loadconditions. 
        /// This method is created only to ease up the process, but it loops through all the rows on every call - could be a lot of unnecessary work. If performance is a problem this method should be changed.
        /// </summary>
        /// <param name="loadObjectId"></param>
        private static PointLoadProxy GetHeavyUnitLoadForLoadObjectId(int loadObjectId, DataRowCollection allPointLoadProxies)
        {
            if (allPointLoadProxies == null)
            {
                return null;
            }
            for (int j = 0; j < allPointLoadProxies.Count; j++)
            {
                // Returns the first live row with this LoadObject_Id. Rows with a deleted load
                // object are skipped.
                if (allPointLoadProxies[j] is PointLoadProxy && allPointLoadProxies[j].RowState != System.Data.DataRowState.Deleted && allPointLoadProxies[j].RowState != System.Data.DataRowState.Detached)
                {
                    PointLoadProxy currentPLoad = (PointLoadProxy)allPointLoadProxies[j];
                    // if loadObject is not deleted 
                    if (currentPLoad.LoadObject != null)
                    {
                        if (currentPLoad.LoadObject_Id == loadObjectId)
                        {
                            return currentPLoad;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns a list of point loads which logically must also be deleted
        /// </summary>
        /// <param name="currentLcRow"></param>
        /// <param name="commonLoadsDictionary"></param>
        internal static List<PointLoadProxy> GetMatchingPointLoadsInOtherLoadConditions(PointLoadProxy currentLcRow, List<MultiEditHeavyUnitLoadDictionary> commonLoadsDictionary, DataRowCollection allPointLoadProxies)
        {
            List<PointLoadProxy> loads = new List<PointLoadProxy>();
            if (currentLcRow == null || commonLoadsDictionary == null || allPointLoadProxies == null)
            {
                return loads;
            }

            int currentLoadObjectId = currentLcRow.LoadObject_Id;
            foreach (var ehpTmp in commonLoadsDictionary)
            {
                // Only the first entry whose visible load is this row is used; the reference load
                // itself is not in the returned list.
                if (ehpTmp.VisibleHeavyUnitLoad == currentLoadObjectId)
                {
                    if (ehpTmp.EqualMultiSelectedHeavyUnitLoads == null)
                    {
                        break;
                    }
                    foreach (int id in ehpTmp.EqualMultiSelectedHeavyUnitLoads)
                    {
                        PointLoadProxy lcd = GetHeavyUnitLoadForLoadObjectId(id, allPointLoadProxies);
                        if (lcd != null)
                        {
                            loads.Add(lcd);
                        }
                    }
                    break;
                }
            }
            return loads;
        }
    }
}
