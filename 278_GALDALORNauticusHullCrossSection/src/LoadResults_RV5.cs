/*
 * Reads cross-section check results from a vessel's HDF5 report file into a tree of MStatus
 * entries hung off an MCrossSection. LoadResults first works out which analysis kinds apply from
 * the requested x-positions and adds one top-level entry per result family. It then runs
 * LoadResultsData, which fills the entries in a fixed order: aggregated summaries, hull girder
 * tables per position, plate and stiffener tables per panel, and ultimate strength tables last.
 * Level-4 tables carry a Level4Nodes name in their Info text, and that name later picks the meta
 * table read once from the file. After loading, some families that stayed empty are removed again.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Stateless loader: every member is static and works only on the MCrossSection passed in, so
    /// nothing is kept between calls. GetXposColIndexes, SetTableInChildChildOfStatus,
    /// ReadHDF5MetaData and AddRowIdColomnIfMissing are called unqualified and are inherited from
    /// OM.LoadResults.
    /// </summary>
    internal class LoadResults_RV5: OM.LoadResults
    {
        private const string hullGirderStrengthAllPositions = "Hull Girder Strength, All positions";
        /// <summary>
        /// These display names serve two purposes. They are the Name given to the status entries
        /// created in LoadResults, and they are the key for the cs.GetStatusObject lookups in the
        /// loaders and in the pruning step, so changing a text changes which entry those steps
        /// find.
        /// </summary>
        private const string trvStiffenerSummaryAllPositionName = "Trv. Stiffeners, All positions";
        private const string mainFrameSummaryAllPositionName = "Main Frames, All positions";
        private const string shearFlowAllPositionName = "Shear flow, All positions";

        /// <summary>
        /// Entry point. It clears cs.StatusList and then, only if the default report file for
        /// vesselID exists, builds the family entries and loads data into them.
        /// definedXPositionsOnly limits which x-positions each analysis kind reads; null leaves
        /// every loadDefinition list null, which makes HavePresc, HaveFatigue and HaveULS all true.
        /// Returns true whenever it finishes, including when the file is absent. Any exception
        /// raised inside the try block is rethrown wrapped with the original as inner exception.
        /// </summary>
        public static bool LoadResults(MCrossSection cs, string vesselID, CSAnalysePositionList definedXPositionsOnly, IProgress reporter)
        {
            // The path is computed before the try block, so an exception while building it reaches
            // the caller unwrapped.
            string h5FileName = HullPath.DefaultH5ReportFile(vesselID);
            try
            {
                // Cleared first so that a reload keeps no entries from an earlier call; when the
                // file does not exist, this is the only change made to cs.
                cs.StatusList.Clear();

                if (System.IO.File.Exists(h5FileName))
                {
                    if(reporter != null)
                    {
                        // Text-only progress reports in this class pass -1 in place of a percent
                        // value; only the panel loop reports numbers.
                        reporter.ReportProgress(-1, "Loading file " + h5FileName);
                    }

                    // loadDef is a struct whose three lists start as null, meaning no restriction.
                    // If GetPosOfType returns an empty list for a kind, that kind's Have property
                    // turns false, and its entries and tables are skipped throughout the load.
                    loadDefinition loadDef = new loadDefinition();
                    if(definedXPositionsOnly != null)
                    {
                        loadDef.Presc = definedXPositionsOnly.GetPosOfType(CSAnalysisType.PrescriptiveCheck);
                        loadDef.Fatigue = definedXPositionsOnly.GetPosOfType(CSAnalysisType.FatigueCheck);
                        loadDef.ULS = definedXPositionsOnly.GetPosOfType(CSAnalysisType.ULSCheck);
                    }
                    // These entries must exist before LoadResultsData runs. Each loader fetches
                    // its parent entry through cs and skips the whole family when the lookup
                    // returns null, so the entries added here decide which tables are read at all.
                    if (loadDef.HavePresc)
                    {
                        MStatus status = new MStatus
                        {
                            Name = "Hull girder strength, All positions",
                            ScriptId = "HullGirderStrengthAllPositions",
                            ObjectType = MStatusObjectTypes.Plate,
                            Info = "Hull girder strength"
                        };
                        cs.StatusList.Add(status);

                        // The plate family gets no Info text, unlike the hull girder entry above.
                        MStatus status2 = new MStatus
                        {
                            Name = "Plates, All positions",
                            ScriptId = "PlateSummaryAllPositions",
                            ObjectType = MStatusObjectTypes.Plate
                        };
                        cs.StatusList.Add(status2);
                    }
                    // The stiffener family is shared by prescriptive and fatigue checks, so it is
                    // added when either applies. With fatigue positions only, it still receives
                    // the per-panel stiffener summary and fatigue tables in
                    // ReadPanelDataFromDataBase.
                    if (loadDef.HavePresc || loadDef.HaveFatigue)
                    {
                        MStatus status = new MStatus
                        {
                            Name = "Stiffeners, All positions",
                            ScriptId = "StiffenerSummaryAllPositions",
                            ObjectType = MStatusObjectTypes.Stiffener
                        };
                        cs.StatusList.Add(status);
                    }

                    // Add item for results not related to a position

                    if (loadDef.HavePresc)
                    {
                        // Transverse stiffeners, main frames and shear flow are added for
                        // prescriptive checks, but the block after LoadResultsData may remove them
                        // again if nothing was loaded for them.
                        MStatus status = new MStatus
                        {
                            Name = trvStiffenerSummaryAllPositionName,
                            ScriptId = "TrvStiffenerSummaryAllPositions",
                            ObjectType = MStatusObjectTypes.TrvStiffener,
                            Info = ""
                        };
                        cs.StatusList.Add(status);

                        MStatus status2 = new MStatus
                        {
                            Name = mainFrameSummaryAllPositionName,
                            ScriptId = "MainFrameSummaryAllPositions",
                            ObjectType = MStatusObjectTypes.TrvStiffener,
                            Info = ""
                        };
                        cs.StatusList.Add(status2);

                        // Shear flow data goes straight into this entry's StatusTable in
                        // ReadScantlingSummaryDataFromDataBase; nothing is read per panel for it.
                        MStatus status3 = new MStatus
                        {
                            Name = shearFlowAllPositionName,
                            ScriptId = "ShearFlowAllPositions",
                            ObjectType = MStatusObjectTypes.Plate,
                            Info = "ShearFlow"
                        };
                        cs.StatusList.Add(status3);
                    }
                    // Added only when ULS applies. LoadHULSResults finds this entry again by the
                    // Name "Global ULS", so the two texts must stay equal.
                    if (loadDef.HaveULS)
                    {
                        MStatus status = new MStatus
                        {
                            Name = "Global ULS",
                            ScriptId = "HullGirderResults",
                            Info = "CSRH_GlobalULS",
                            ObjectType = MStatusObjectTypes.GlobalULS
                        };
                        cs.StatusList.Add(status);
                    }

                    // All file reading happens here. It runs after the entries exist and before
                    // the pruning below, which inspects what the loaders produced.
                    LoadResultsData(cs, h5FileName, loadDef, reporter);

                    // Pruning applies only to the three prescriptive families added without a
                    // position: transverse stiffeners and main frames are dropped when they have
                    // no child entries, and shear flow when its table is missing or has no rows.
                    // The other families are kept even when empty.
                    if (loadDef.HavePresc)
                    {
                        //Special case - remove status without results.
                        MStatus status = cs.GetStatusObject(trvStiffenerSummaryAllPositionName);
                        // A child count of zero means no panel produced a child entry under this
                        // family.
                        if(status != null && status.StatusList.Count == 0)
                        {
                            cs.StatusList.Remove(status);
                        }
                        status = cs.GetStatusObject(mainFrameSummaryAllPositionName);
                        if (status != null && status.StatusList.Count == 0)
                        {
                            cs.StatusList.Remove(status);
                        }
                        status = cs.GetStatusObject(shearFlowAllPositionName);
                        if (status != null)
                        {
                            // Shear flow only ever receives a StatusTable in this class, so its
                            // row count is the emptiness test rather than child entries.
                            if(status.StatusTable == null || status.StatusTable.NumberOfRows == 0)
                            {
                                cs.StatusList.Remove(status);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Whatever failed is wrapped, including a KeyNotFoundException from an absent
                // xposColIndexes key. Callers therefore see one exception with the real cause in
                // InnerException.
                throw new Exception("Fail to load results.", ex);
            }
            return true;
        }

        /// <summary>
        /// Runs the loaders in a fixed order. Position-independent summaries come first. The
        /// level-4 meta tables and x-position column indexes are read once and shared by the hull
        /// girder and panel loaders. The ultimate strength tables come last and use neither
        /// dictionary.
        /// </summary>
        private static void LoadResultsData(MCrossSection cs, string h5FileName, loadDefinition loadDef, IProgress reporter)
        {
            // First load data tables which are not dependent on position

            ReadScantlingSummaryDataFromDataBase(cs, h5FileName, loadDef, reporter);

            // Load meta data tables from H5 data base for all types of meta data in H5
            Dictionary<Level4Nodes, MTableInfo> metaTables = LoadLevel4MetaTables(h5FileName);
            // GetXposColIndexes is given the meta tables and returns the column index per
            // Level4Nodes key that the per-position reads use. Those reads index this dictionary
            // directly, so a key missing from it throws and aborts the whole load.
            Dictionary<Level4Nodes, int> xposColIndexes = GetXposColIndexes<Level4Nodes>(metaTables);

            LoadHullGriderResults(cs, h5FileName, loadDef, reporter, xposColIndexes, metaTables);

            // Reads per-panel tables and then applies meta data to the plate, stiffener,
            // transverse stiffener and main frame families. A cancellation request can end the
            // panel loop early; the meta data step still runs afterwards.
            LoadPlatesAndStiffenersResultsForPanels(cs, h5FileName, loadDef, reporter, xposColIndexes, metaTables);

            // HULS results does not depend on locations

            LoadHULSResults(cs, h5FileName, loadDef, reporter);
        }

        /// <summary>
        /// Loads ultimate strength tables for the intact, grounding and collision cases. It does
        /// nothing unless ULS applies and the "Global ULS" entry exists. A case table is attached
        /// only when ReadHDF5.Read returns a positive value, so a case with a zero or negative
        /// result gets no node. Unlike the prescriptive and fatigue reads, these reads are given no
        /// position list or column index.
        /// </summary>
        private static void LoadHULSResults(MCrossSection cs, string fileName, loadDefinition loadDef, IProgress reporter)
        {
            if(!loadDef.HaveULS)
            {
                return;
            }
            MStatus hulsStatus = cs.GetStatusObject("Global ULS");
            if(hulsStatus == null)
            {
                return;
            }

            // Example: for a cross section named "Midship", the intact read uses group
            // "/HGUltimateStrength/Midship/" and dataset "Intact/FinalResultsIntact".
            string groupName = "/HGUltimateStrength/" + cs.GetCrossSectionName() + "/";
            // This prefix is passed to SetTableInChildChildOfStatus for each of the three cases,
            // in the same way "plate summary " is passed for plate tables.
            string nodeNameBeginning = "Cross section ";

            // Intact

            MTable pFinalResultsIntact = new MTable();
            if (ReadHDF5.Read(fileName, groupName, "Intact/FinalResultsIntact", ref pFinalResultsIntact) > 0)
            {
                // Special case - no need to look among meta data tables for meta data. Read specific meta data directly

                MTableInfo metaDataFinalResultsIntact = ReadHDF5MetaData(fileName, "/HGUltimateStrength/MetaDataTables", "metaDataFinalResultsIntact");
                // The intact meta table is read by name from a fixed group rather than looked up
                // in the Level4Nodes map. When it is absent, the table keeps the TableInfo it
                // already has.
                if (metaDataFinalResultsIntact != null)
                {
                    pFinalResultsIntact.TableInfo = metaDataFinalResultsIntact;
                }

                // The last argument is the Info text "ULS Intact", which is not a Level4Nodes
                // name, so the level-4 meta data matching used for other families does not apply
                // to these tables.
                SetTableInChildChildOfStatus(hulsStatus, pFinalResultsIntact, nodeNameBeginning, "Intact", MStatusObjectTypes.GlobalULS, "ULS Intact");
            }

            // Damage

            MTableInfo metaDataFinalResultsDamage = ReadHDF5MetaData(fileName, "/HGUltimateStrength/MetaDataTables", "metaDataFinalResultsDamage");

            MTable pFinalResultsGrounding = new MTable();
            // The damage meta table is read once above and then shared by the grounding and
            // collision tables. If it is null, both tables keep their existing TableInfo.
            if (ReadHDF5.Read(fileName, groupName, "Grounding/FinalResultsDamage", ref pFinalResultsGrounding) > 0)
            {
                if (metaDataFinalResultsDamage != null)
                {
                    pFinalResultsGrounding.TableInfo = metaDataFinalResultsDamage;
                }

                SetTableInChildChildOfStatus(hulsStatus, pFinalResultsGrounding, nodeNameBeginning, "Grounding", MStatusObjectTypes.GlobalULS, "ULS Grounding");
            }

            MTable pFinalResultsCollision = new MTable();
            // Collision uses the same dataset name, FinalResultsDamage, as grounding; the cases
            // differ only by the subgroup at the start of the dataset path.
            if (ReadHDF5.Read(fileName, groupName, "Collision/FinalResultsDamage", ref pFinalResultsCollision) > 0)
            {
                if (metaDataFinalResultsDamage != null)
                {
                    pFinalResultsCollision.TableInfo = metaDataFinalResultsDamage;
                }

                SetTableInChildChildOfStatus(hulsStatus, pFinalResultsCollision, nodeNameBeginning, "Collision", MStatusObjectTypes.GlobalULS, "ULS Collision");
            }

            // Recomputes min/max values across the whole Global ULS subtree once all three cases
            // are attached. No AddRowIdColomnIfMissing or per-table SetMinMaxValues call is made
            // for these tables.
            MStatus.UpdateAllLevel4MinMaxValues(hulsStatus);
        }

        /// <summary>
        /// Reads the per-position hull girder tables, then applies meta data on two levels. The
        /// shared "metaHGStrengthSummary" layout goes on each child of the summary entry. A
        /// Level4Nodes-specific layout goes on each grandchild whose Info names a key present in
        /// metaTables. Nothing is changed when the summary entry is missing or childless, or when
        /// the summary meta table is missing or has no columns.
        /// </summary>
        private static void LoadHullGriderResults(MCrossSection cs, string h5FileName, loadDefinition loadDef, IProgress reporter, Dictionary<Level4Nodes, int> xposColIndexes, Dictionary<Level4Nodes, MTableInfo> metaTables)
        {
            if (reporter != null)
            {
                reporter.ReportProgress(-1, "Reading hull girder for '" + cs.Name + "'");
            }
            // A negative result stops here, before any meta data is applied.
            if (ReadHGStrengthDataFromDataBase(cs, h5FileName, loadDef, xposColIndexes, reporter) < 0)
            {
                return;
            }

            MStatus statusObject = cs.GetHullGirderStrengthSummaryStatusObject();
            // Skipped when the entry is missing or the read above gave it no child entries.
            if (statusObject != null && statusObject.StatusList.Count > 0)
            {
                // First read the general table info

                MTableInfo hg = ReadHDF5MetaData(h5FileName, "/Summary/MetaDataTables", "metaHGStrengthSummary");
                // Read once and assigned to every child entry, so all of them refer to the same
                // MTableInfo instance.
                if (hg != null && hg.Columns.Count > 0)
                {
                    foreach (MStatus positionStatus in statusObject.StatusList)
                    {
                        if (positionStatus.StatusTable == null)
                        {
                            // A child entry may have no table of its own yet; one is created so
                            // its meta data and row-id column can still be set.
                            positionStatus.StatusTable = new MTable();
                        }
                        positionStatus.StatusTable.TableInfo = hg;
                        // Plate-type tables pass "PanelScriptID" and "PlateScriptID";
                        // stiffener-type tables elsewhere pass "StiffenerScriptID" as the second
                        // name.
                        AddRowIdColomnIfMissing(positionStatus.StatusTable, "PanelScriptID", "PlateScriptID");
                        positionStatus.StatusTable.SetMinMaxValues();

                        foreach (MStatus xValuesStatus in positionStatus.StatusList)
                        {
                            // Try to get metaData for each type
                            if (xValuesStatus.StatusTable != null && xValuesStatus.Info != null && Enum.TryParse(xValuesStatus.Info, out Level4Nodes nodeResult))
                            {
                                // A key is absent when its meta table was missing or had no
                                // columns in the file; such tables keep the TableInfo they already
                                // have.
                                if (metaTables.ContainsKey(nodeResult))
                                {
                                    // Replaces the TableInfo with the instance from
                                    // LoadLevel4MetaTables, which every table of the same key
                                    // shares across positions.
                                    xValuesStatus.StatusTable.TableInfo = metaTables[nodeResult];
                                    AddRowIdColomnIfMissing(xValuesStatus.StatusTable, "PanelScriptID", "PlateScriptID");
                                    AssertMetaData(xValuesStatus.StatusTable, xValuesStatus.StatusTable.TableInfo, xValuesStatus.Info);
                                    // Min/max values are computed last, after the layout and
                                    // row-id column are in place.
                                    xValuesStatus.StatusTable.SetMinMaxValues();
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the aggregated, position-independent table of each family whose entry exists and
        /// sets it directly as that entry's StatusTable. The result of each read is not checked, so
        /// the entry gets the new table even when the read found nothing. Meta data, the row-id
        /// column and min/max values are applied only when the matching meta table is found.
        /// </summary>
        private static void ReadScantlingSummaryDataFromDataBase(MCrossSection cs, string h5FileName, loadDefinition loadDef, IProgress reporter)
        {
            // Hull girder strength
            MStatus statusObject = cs.GetHullGirderStrengthSummaryStatusObject();
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading hull girder strength summary for '" + cs.Name + "'");
                }
                MTable table = new MTable();
                // Example: cross section "Midship" reads
                // "/Summary/Midship/AggregatedHGStrengthSummary".
                ReadHDF5.Read(h5FileName, "/Summary/" + cs.GetCrossSectionName() + "/AggregatedHGStrengthSummary", ref table);
                statusObject.StatusTable = table;
                MTableInfo hgsummaryMetaData = ReadHDF5MetaData(h5FileName, "/Summary/MetaDataTables", "metaAggrHGStrengthSummary");
                // The hull girder summary gets meta data but, unlike the families below, no row-id
                // column and no min/max pass.
                if (hgsummaryMetaData != null)
                {
                    statusObject.StatusTable.TableInfo = hgsummaryMetaData;
                }
            }

            // Plates
            statusObject = cs.GetPlateSummaryStatusObject();
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading plate summary for '" + cs.Name + "'");
                }
                MTable table = new MTable();
                // The family-specific dataset name is the only difference from the other summary
                // reads; all of them live under "/Summary/<cross-section name>/".
                ReadHDF5.Read(h5FileName, "/Summary/" + cs.GetCrossSectionName() + "/AggregatedPlateSummary", ref table);
                statusObject.StatusTable = table;
                MTableInfo plateSummaryMetaData = ReadHDF5MetaData(h5FileName, "/Summary/MetaDataTables", "metaAggrPlateSummary");
                if (plateSummaryMetaData != null)
                {
                    statusObject.StatusTable.TableInfo = plateSummaryMetaData;
                    AddRowIdColomnIfMissing(statusObject.StatusTable, "PanelScriptID", "PlateScriptID");
                    // Runs after the row-id column is added, as in every block of this method.
                    statusObject.StatusTable.SetMinMaxValues();
                }
            }

            // Stiffeners
            statusObject = cs.GetStiffenerSummaryStatusObject();
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading stiffener summary for '" + cs.Name + "'");
                }
                MTable table = new MTable();
                ReadHDF5.Read(h5FileName, "/Summary/" + cs.GetCrossSectionName() + "/AggregatedStiffenerSummary", ref table);
                statusObject.StatusTable = table;
                MTableInfo stinfmaTableInfo = ReadHDF5MetaData(h5FileName, "/Summary/MetaDataTables", "metaAggrStiffenerSummary");
                if (stinfmaTableInfo != null)
                {
                    statusObject.StatusTable.TableInfo = stinfmaTableInfo;
                    // Stiffener, transverse stiffener and main frame tables use
                    // "StiffenerScriptID" as the second row-id column; plates and shear flow use
                    // "PlateScriptID".
                    AddRowIdColomnIfMissing(statusObject.StatusTable, "PanelScriptID", "StiffenerScriptID");
                    statusObject.StatusTable.SetMinMaxValues();
                }
            }

            // Transverse stiffeners
            statusObject = cs.GetStatusObject(trvStiffenerSummaryAllPositionName);
            // This entry exists only for prescriptive checks; when it is found, its table is set
            // here before LoadResults decides whether to keep it.
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading transverse stiffener summary for '" + cs.Name + "'");
                }
                MTable table = new MTable();
                ReadHDF5.Read(h5FileName, "/Summary/" + cs.GetCrossSectionName() + "/AggregatedTRVStiffenerSummary", ref table);
                statusObject.StatusTable = table;
                MTableInfo trvInfoTableInfo = ReadHDF5MetaData(h5FileName, "/Summary/MetaDataTables", "metaAggrTRVStiffenerSummary");
                if (trvInfoTableInfo != null)
                {
                    statusObject.StatusTable.TableInfo = trvInfoTableInfo;
                    AddRowIdColomnIfMissing(statusObject.StatusTable, "PanelScriptID", "StiffenerScriptID");
                    statusObject.StatusTable.SetMinMaxValues();
                }
            }

            // Main frames
            statusObject = cs.GetStatusObject(mainFrameSummaryAllPositionName);
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading main frame summary for '" + cs.Name + "'");
                }
                MTable table = new MTable();
                ReadHDF5.Read(h5FileName, "/Summary/" + cs.GetCrossSectionName() + "/AggregatedMainFrameSummary", ref table);
                statusObject.StatusTable = table;
                MTableInfo mfmetaTableInfo = ReadHDF5MetaData(h5FileName, "/Summary/MetaDataTables", "metaAggrMainFrameSummary");
                if (mfmetaTableInfo != null)
                {
                    statusObject.StatusTable.TableInfo = mfmetaTableInfo;
                    AddRowIdColomnIfMissing(statusObject.StatusTable, "PanelScriptID", "StiffenerScriptID");
                    statusObject.StatusTable.SetMinMaxValues();
                }
            }

            // Shear flow
            statusObject = cs.GetStatusObject(shearFlowAllPositionName);
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading shear flow summary for '" + cs.Name + "'");
                }
                MTable table = new MTable();
                // Shear flow comes from its own "/ShearFlow" group rather than "/Summary", with
                // meta data under "/ShearFlow/MetaDataTables". Its row count later decides in
                // LoadResults whether the entry survives.
                ReadHDF5.Read(h5FileName, "/ShearFlow/" + cs.GetCrossSectionName() + "/ShearFlowData", ref table);
                statusObject.StatusTable = table;
                MTableInfo sfheaderTable = ReadHDF5MetaData(h5FileName, "/ShearFlow/MetaDataTables", "metaShearFlow");
                if (sfheaderTable != null)
                {
                    statusObject.StatusTable.TableInfo = sfheaderTable;
                    AddRowIdColomnIfMissing(statusObject.StatusTable, "PanelScriptID", "PlateScriptID");
                    statusObject.StatusTable.SetMinMaxValues();
                }
            }
        }

        /// <summary>
        /// Works in two phases. First, each panel's tables are read into child and grandchild
        /// entries of the four panel families. Then the family meta tables and level-4 meta tables
        /// are applied the same way LoadHullGriderResults does for positions. The four meta blocks
        /// differ only in the entry lookup, the meta table name, the second row-id column and the
        /// label text.
        /// </summary>
        private static void LoadPlatesAndStiffenersResultsForPanels(MCrossSection cs, string h5FileName, loadDefinition loadDef, IProgress reporter, Dictionary<Level4Nodes, int> xposColIndexes, Dictionary<Level4Nodes, MTableInfo> metaTables)
        {
            // First read results on panel level

            int progr = 0;
            // Each panel is worth an integer share of 100. With 3 panels the share is 33, so
            // progress goes 33, 66, 99; with more than 100 panels the share is 0 and the value
            // stays 0. The guard avoids division by zero; the fallback of 1 is never added,
            // because with no panels the loop does not run.
            int bigStep = cs.Panels.Count > 0 ? 100 / cs.Panels.Count : 1;
            foreach (MPanel panel in cs.Panels)
            {
                if (reporter != null)
                {
                    // Cancellation is checked only when a reporter is given. It stops reading
                    // further panels, but the meta data phase below still runs over what was read.
                    if (reporter.CancellationPending)
                    {
                        break;
                    }
                    progr += bigStep;
                    reporter.ReportProgress(progr);
                }
                // A negative return ends the loop for all remaining panels.
                if (ReadPanelDataFromDataBase(panel, h5FileName, loadDef, xposColIndexes, reporter) < 0)
                {
                    break;
                }
            }

            // Next read meta data for aggregated results

            MStatus statusObject = cs.GetPlateSummaryStatusObject();
            // Applied only if at least one panel added a child entry to the plate family.
            if (statusObject != null && statusObject.StatusList.Count > 0)
            {
                // First read the general table info

                MTableInfo plateMetaData = ReadHDF5MetaData(h5FileName, "/Summary/MetaDataTables", "metaPlateSummary");
                if (plateMetaData != null && plateMetaData.Columns.Count > 0)
                {
                    foreach (MStatus panelStatus in statusObject.StatusList)
                    {
                        if (panelStatus.StatusTable == null)
                        {
                            // Entries without a table get an empty one so the shared layout and
                            // row-id column can still be attached.
                            panelStatus.StatusTable = new MTable();
                        }
                        panelStatus.StatusTable.TableInfo = plateMetaData;
                        AddRowIdColomnIfMissing(panelStatus.StatusTable, "PanelScriptID", "PlateScriptID");
                        panelStatus.StatusTable.SetMinMaxValues();

                        foreach (MStatus refTableStatus in panelStatus.StatusList)
                        {
                            // Try to get metaData for each type
                            if (refTableStatus.StatusTable != null && refTableStatus.Info != null && Enum.TryParse(refTableStatus.Info, out Level4Nodes nodeResult))
                            {
                                if (metaTables.ContainsKey(nodeResult))
                                {
                                    refTableStatus.StatusTable.TableInfo = metaTables[nodeResult];
                                    AddRowIdColomnIfMissing(refTableStatus.StatusTable, "PanelScriptID", "PlateScriptID");
                                    AssertMetaData(refTableStatus.StatusTable, refTableStatus.StatusTable.TableInfo, "Plates: " + refTableStatus.Info);
                                    refTableStatus.StatusTable.SetMinMaxValues();
                                }
                            }
                        }
                    }
                }
            }

            statusObject = cs.GetStiffenerSummaryStatusObject();
            // Same steps as the plate block, but with "StiffenerScriptID" as the second row-id
            // column.
            if (statusObject != null && statusObject.StatusList.Count > 0)
            {
                // First read the general table info

                MTableInfo stiffenerMetaData = ReadHDF5MetaData(h5FileName, "/Summary/MetaDataTables", "metaStiffenerSummary");
                if (stiffenerMetaData != null && stiffenerMetaData.Columns.Count > 0)
                {
                    foreach (MStatus panelStatus in statusObject.StatusList)
                    {
                        if (panelStatus.StatusTable == null)
                        {
                            panelStatus.StatusTable = new MTable();
                        }
                        panelStatus.StatusTable.TableInfo = stiffenerMetaData;
                        AddRowIdColomnIfMissing(panelStatus.StatusTable, "PanelScriptID", "StiffenerScriptID");
                        panelStatus.StatusTable.SetMinMaxValues();

                        foreach (MStatus refTableStatus in panelStatus.StatusList)
                        {
                            // Try to get metaData for each type
                            if (refTableStatus.StatusTable != null && refTableStatus.Info != null && Enum.TryParse(refTableStatus.Info, out Level4Nodes nodeResult))
                            {
                                if (metaTables.ContainsKey(nodeResult))
                                {
                                    refTableStatus.StatusTable.TableInfo = metaTables[nodeResult];
                                    AddRowIdColomnIfMissing(refTableStatus.StatusTable, "PanelScriptID", "StiffenerScriptID");
                                    AssertMetaData(refTableStatus.StatusTable, refTableStatus.StatusTable.TableInfo, "Stiff: " + refTableStatus.Info);
                                    refTableStatus.StatusTable.SetMinMaxValues();
                                }
                            }
                        }
                    }
                }
            }

            statusObject = cs.GetStatusObject(trvStiffenerSummaryAllPositionName);
            // Looked up by name, because this entry may not have been added when prescriptive
            // checks are off.
            if (statusObject != null && statusObject.StatusList.Count > 0)
            {
                // First read the general table info

                MTableInfo trvStiffenerMetaData = ReadHDF5MetaData(h5FileName, "/Summary/MetaDataTables", "metaTrvStiffenerSummary");
                if (trvStiffenerMetaData != null && trvStiffenerMetaData.Columns.Count > 0)
                {
                    foreach (MStatus panelStatus in statusObject.StatusList)
                    {
                        if (panelStatus.StatusTable == null)
                        {
                            panelStatus.StatusTable = new MTable();
                        }
                        panelStatus.StatusTable.TableInfo = trvStiffenerMetaData;
                        AddRowIdColomnIfMissing(panelStatus.StatusTable, "PanelScriptID", "StiffenerScriptID");
                        panelStatus.StatusTable.SetMinMaxValues();

                        foreach (MStatus refTableStatus in panelStatus.StatusList)
                        {
                            // Try to get metaData for each type
                            if (refTableStatus.StatusTable != null && refTableStatus.Info != null && Enum.TryParse(refTableStatus.Info, out Level4Nodes nodeResult))
                            {
                                if (metaTables.ContainsKey(nodeResult))
                                {
                                    refTableStatus.StatusTable.TableInfo = metaTables[nodeResult];
                                    AddRowIdColomnIfMissing(refTableStatus.StatusTable, "PanelScriptID", "StiffenerScriptID");
                                    AssertMetaData(refTableStatus.StatusTable, refTableStatus.StatusTable.TableInfo, "Trv. Stiff: " + refTableStatus.Info);
                                    refTableStatus.StatusTable.SetMinMaxValues();
                                }
                            }
                        }
                    }
                }
            }

            statusObject = cs.GetStatusObject(mainFrameSummaryAllPositionName);
            // Main frames are handled like transverse stiffeners: entry looked up by name,
            // stiffener row-id column, and level-4 layouts by Info.
            if (statusObject != null && statusObject.StatusList.Count > 0)
            {
                // First read the general table info

                MTableInfo mainFrameMetaData = ReadHDF5MetaData(h5FileName, "/Summary/MetaDataTables", "metaMainFrameSummary");
                if (mainFrameMetaData != null && mainFrameMetaData.Columns.Count > 0)
                {
                    foreach (MStatus panelStatus in statusObject.StatusList)
                    {
                        if (panelStatus.StatusTable == null)
                        {
                            panelStatus.StatusTable = new MTable();
                        }
                        panelStatus.StatusTable.TableInfo = mainFrameMetaData;
                        AddRowIdColomnIfMissing(panelStatus.StatusTable, "PanelScriptID", "StiffenerScriptID");
                        panelStatus.StatusTable.SetMinMaxValues();

                        foreach (MStatus refTableStatus in panelStatus.StatusList)
                        {
                            // Try to get metaData for each type
                            if (refTableStatus.StatusTable != null && refTableStatus.Info != null && Enum.TryParse(refTableStatus.Info, out Level4Nodes nodeResult))
                            {
                                if (metaTables.ContainsKey(nodeResult))
                                {
                                    refTableStatus.StatusTable.TableInfo = metaTables[nodeResult];
                                    AddRowIdColomnIfMissing(refTableStatus.StatusTable, "PanelScriptID", "StiffenerScriptID");
                                    AssertMetaData(refTableStatus.StatusTable, refTableStatus.StatusTable.TableInfo, "Main Frame: " + refTableStatus.Info);
                                    refTableStatus.StatusTable.SetMinMaxValues();
                                }
                            }
                        }
                    }
                }
            }
        }

        private static void AssertMetaData(MTable mTable, MTableInfo mTableInfo, string text)
        {
        }

        /// <summary>
        /// Builds the map from Level4Nodes key to meta table by reading one named meta table from
        /// the MetaDataTables group of its check type. A key is added only when the read returned a
        /// table with at least one column, so a later ContainsKey check also tests whether usable
        /// meta data exists. Each key appears in exactly one Add below; a second Add for the same
        /// key would throw ArgumentException.
        /// </summary>
        private static Dictionary<Level4Nodes, MTableInfo> LoadLevel4MetaTables(string h5FileName)
        {
            Dictionary<Level4Nodes, MTableInfo> metaTables = new Dictionary<Level4Nodes, MTableInfo>();

            MTableInfo pMetaHGWorstEx = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaHTextent");
            if (pMetaHGWorstEx != null && pMetaHGWorstEx.Columns.Count > 0)
            {
                // The hull girder keys are read from "HullGirderStrength/MetaDataTables"; they
                // apply to the grandchildren that ReadHGStrengthDataFromDataBase attaches.
                metaTables.Add(Level4Nodes.MaxHTextent, pMetaHGWorstEx);
            }

            MTableInfo pMetaHGMinReq = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaMinHullGirderSectionReq");
            if (pMetaHGMinReq != null && pMetaHGMinReq.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.MinHullGirderSectionReq, pMetaHGMinReq);
            }

            MTableInfo pMetaHGSectionRequirements = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaSectionModulusReq");
            if (pMetaHGSectionRequirements != null && pMetaHGSectionRequirements.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.SectionModulusReq, pMetaHGSectionRequirements);
            }

            MTableInfo pMetaHGShearStress = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaShearStress");
            if (pMetaHGShearStress != null && pMetaHGShearStress.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.ShearStress, pMetaHGShearStress);
            }

            MTableInfo pMetaHGShearStressRequirement = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaShearStressReq");
            if (pMetaHGShearStressRequirement != null && pMetaHGShearStressRequirement.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.ShearStressReq, pMetaHGShearStressRequirement);
            }

            MTableInfo pMetaHgSigma = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaSigmaHg");
            if (pMetaHgSigma != null && pMetaHgSigma.Columns.Count > 0)
            {
                // Sigma_hg, Tau_hg and Sigma_v each have their own meta table, matching the three
                // separate stress datasets read per position.
                metaTables.Add(Level4Nodes.Sigma_hg, pMetaHgSigma);
            }

            MTableInfo pMetaHgTau = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaTauHg");
            if (pMetaHgTau != null && pMetaHgTau.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.Tau_hg, pMetaHgTau);
            }

            MTableInfo pMetaHgSigmaV = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaSigmaV");
            if (pMetaHgSigmaV != null && pMetaHgSigmaV.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.Sigma_v, pMetaHgSigmaV);
            }

            // Plate meta tables

            MTableInfo pMetaPlatesMinThick = ReadHDF5MetaData(h5FileName, "/MinThickness/MetaDataTables", "metaMinThickPlates");
            if (pMetaPlatesMinThick != null && pMetaPlatesMinThick.Columns.Count > 0)
            {
                // The plate keys below match the Info texts given to plate grandchildren in
                // ReadPanelDataFromDataBase.
                metaTables.Add(Level4Nodes.PlateMinThick, pMetaPlatesMinThick);
            }

            MTableInfo pMetaPlatesYield = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_tmin_req_plates");
            if (pMetaPlatesYield != null && pMetaPlatesYield.Columns.Count > 0)
            {
                // Keyed PlateYield; the matching dataset read per panel is
                // "Highest_tmin_req_plates" under "/Yielding".
                metaTables.Add(Level4Nodes.PlateYield, pMetaPlatesYield);
            }

            MTableInfo PlateBucklingMetaData = ReadHDF5MetaData(h5FileName, "/Buckling/MetaDataTables", "metaPlateBucklingAggregated");
            if (PlateBucklingMetaData != null && PlateBucklingMetaData.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.PlateBuckling, PlateBucklingMetaData);
            }

            MTableInfo pMetaPlatesSlendernessMetaData = ReadHDF5MetaData(h5FileName, "/SlendernessRequirements/MetaDataTables", "metaSlenderPlates");
            if (pMetaPlatesSlendernessMetaData != null && pMetaPlatesSlendernessMetaData.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.PlateSlenderness, pMetaPlatesSlendernessMetaData);
            }

            MTableInfo pMetaPlatesGrabMetaData = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaGrabPlates");
            if (pMetaPlatesGrabMetaData != null && pMetaPlatesGrabMetaData.Columns.Count > 0)
            {
                // Grab meta data also lives in the "/Yielding" group, next to the yielding tables.
                metaTables.Add(Level4Nodes.PlateGrab, pMetaPlatesGrabMetaData);
            }

            // Stiffener meta tables

            MTableInfo pMetaStiffenerMinThick = ReadHDF5MetaData(h5FileName, "/MinThickness/MetaDataTables", "metaMinThickStiffeners");
            if (pMetaStiffenerMinThick != null && pMetaStiffenerMinThick.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.StiffMinThick, pMetaStiffenerMinThick);
            }

            MTableInfo pMetaStifferYield = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_Z_req_stiffeners");
            if (pMetaStifferYield != null && pMetaStifferYield.Columns.Count > 0)
            {
                // Stiffener yielding is split into two keys, one for the Z requirement and one for
                // the tw requirement, each with its own meta table.
                metaTables.Add(Level4Nodes.StiffYield_Z, pMetaStifferYield);
            }

            MTableInfo pMetaStifferYield2 = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_tw_req_stiffeners");
            if (pMetaStifferYield2 != null && pMetaStifferYield2.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.StiffYield_tw, pMetaStifferYield2);
            }

            MTableInfo pMetaStiffenerBucklingAggregatedMetaData = ReadHDF5MetaData(h5FileName, "/Buckling/MetaDataTables", "metaStiffenerBucklingAggregated");
            if (pMetaStiffenerBucklingAggregatedMetaData != null && pMetaStiffenerBucklingAggregatedMetaData.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.StiffBuckling, pMetaStiffenerBucklingAggregatedMetaData);
            }

            // This shares its name with the stiffener summary meta table but comes from the
            // "/Fatigue" group, so it describes the fatigue tables read per panel.
            MTableInfo stiffenerFatigueMetaData = ReadHDF5MetaData(h5FileName, "/Fatigue/MetaDataTables", "metaStiffenerSummary");
            if (stiffenerFatigueMetaData != null && stiffenerFatigueMetaData.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.StiffFatigue, stiffenerFatigueMetaData);
            }

            MTableInfo pFinalResultsSlenderStiffenersMetaData = ReadHDF5MetaData(h5FileName, "/SlendernessRequirements/MetaDataTables", "metaSlenderStiffeners");
            if (pFinalResultsSlenderStiffenersMetaData != null && pFinalResultsSlenderStiffenersMetaData.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.StiffSlenderness, pFinalResultsSlenderStiffenersMetaData);
            }

            // Transverse stiffener meta tables

            MTableInfo pMetaTrvStifferYield = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_Z_req_TRVstiffeners");
            if (pMetaTrvStifferYield != null && pMetaTrvStifferYield.Columns.Count > 0)
            {
                // Transverse stiffener meta tables are read for yielding Z, buckling and
                // slenderness.
                metaTables.Add(Level4Nodes.TrStiffYield_Z, pMetaTrvStifferYield);
            }

            MTableInfo pMetaTrvStiffenerBucklingAggregatedMetaData = ReadHDF5MetaData(h5FileName, "/Buckling/MetaDataTables", "metaTRVStiffenerBucklingAggregated");
            if (pMetaTrvStiffenerBucklingAggregatedMetaData != null && pMetaTrvStiffenerBucklingAggregatedMetaData.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.TrStiffBuckling, pMetaTrvStiffenerBucklingAggregatedMetaData);
            }

            MTableInfo pFinalResultsSlenderTrvStiffenersMetaData = ReadHDF5MetaData(h5FileName, "/SlendernessRequirements/MetaDataTables", "metaSlenderTRVStiffeners");
            if (pFinalResultsSlenderTrvStiffenersMetaData != null && pFinalResultsSlenderTrvStiffenersMetaData.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.TrStiffSlenderness, pFinalResultsSlenderTrvStiffenersMetaData);
            }

            // Main frame meta tables

            MTableInfo pMetaMainFrameMinThick = ReadHDF5MetaData(h5FileName, "/MinThickness/MetaDataTables", "metaMinThickMainFrames");
            if (pMetaMainFrameMinThick != null && pMetaMainFrameMinThick.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.MainFrameMinThick, pMetaMainFrameMinThick);
            }

            MTableInfo pMetaMainFrameYield1 = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_Ash_req_MainFrames");
            if (pMetaMainFrameYield1 != null && pMetaMainFrameYield1.Columns.Count > 0)
            {
                // Main frames have three yielding keys (Ash, Z and tw requirements) plus a
                // brackets key, each mapped to its own meta table.
                metaTables.Add(Level4Nodes.MainFrameYield_Ash, pMetaMainFrameYield1);
            }

            MTableInfo pMetaMainFrameYield2 = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_Z_req_MainFrames");
            if (pMetaMainFrameYield2 != null && pMetaMainFrameYield2.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.MainFrameYield_Z, pMetaMainFrameYield2);
            }

            MTableInfo pMetaMainFrameYield3 = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_tw_req_MainFrames");
            if (pMetaMainFrameYield3 != null && pMetaMainFrameYield3.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.MainFrameYield_tw, pMetaMainFrameYield3);
            }

            MTableInfo pMetaMainFrameBucklingAggregatedMetaData = ReadHDF5MetaData(h5FileName, "/Buckling/MetaDataTables", "metaMainFrameBucklingAggregated");
            if (pMetaMainFrameBucklingAggregatedMetaData != null && pMetaMainFrameBucklingAggregatedMetaData.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.MainFrameBuckling, pMetaMainFrameBucklingAggregatedMetaData);
            }

            MTableInfo pFinalResultsSlenderMainFramesMetaData = ReadHDF5MetaData(h5FileName, "/SlendernessRequirements/MetaDataTables", "metaSlenderMainFrames");
            if (pFinalResultsSlenderMainFramesMetaData != null && pFinalResultsSlenderMainFramesMetaData.Columns.Count > 0)
            {
                metaTables.Add(Level4Nodes.MainFrameSlenderness, pFinalResultsSlenderMainFramesMetaData);
            }

            MTableInfo pFinalResultsMainFrameBracketsYieldMetaData = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaMainFrameBrackets");
            if (pFinalResultsMainFrameBracketsYieldMetaData != null && pFinalResultsMainFrameBracketsYieldMetaData.Columns.Count > 0)
            {
                // Bracket yielding meta data also comes from "/Yielding".
                metaTables.Add(Level4Nodes.MainFrameBracketsYield, pFinalResultsMainFrameBracketsYieldMetaData);
            }

            // Keys whose meta table was missing or had no columns are simply absent. Callers check
            // ContainsKey before using the map, and GetXposColIndexes receives it as input.
            return metaTables;
        }

        /// <summary>
        /// Reads all tables for one panel and hangs them under the family entries of the panel's
        /// cross section. For each family whose entry exists, the per-panel summary is always read
        /// and attached with "xPos" as key column. The check tables follow as grandchildren only
        /// when their analysis kind applies. Each is read with the x-position column index of its
        /// Level4Nodes key and that kind's position list. Returns 1 when done.
        /// </summary>
        static int ReadPanelDataFromDataBase(MPanel panel,
                                              string h5FileName,
                                              loadDefinition loadDef,
                                              Dictionary<Level4Nodes, int> xposColIndexes,
                                              IProgress progressManager)
        {
            // Example: cross section "Midship" and panel script id "P7" give "/Midship/P7". The
            // plate summary is then read from "/Summary/Midship/P7/PlateSummary", and the check
            // tables from groups such as "/MinThickness/Midship/P7".
            string baseGroup = "/" + panel.CrossSection.GetCrossSectionName() + "/" + panel.ScriptId;

            // Plates
            MTable plateTable;
            MStatus panelStatus = panel.CrossSection.GetPlateSummaryStatusObject();
            if (panelStatus != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading plate summary for '" + panel.Name + "'");
                }
                plateTable = new MTable();
                ReadHDF5.Read(h5FileName, "/Summary" + baseGroup + "/PlateSummary", ref plateTable);
                // The prefix "plate summary " given here is given again to every plate grandchild
                // call below, and the last argument of those calls is the Level4Nodes name later
                // used to pick the meta table.
                MStatus.SetTableInChildOfParentStatus("xPos", plateTable, "plate summary ", panelStatus, MStatusObjectTypes.Plate);

                // Prescriptive plate tables are read only when prescriptive checks apply; the
                // summary above is read regardless.
                if (loadDef.HavePresc)
                {
                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading stiffener minimum thickness for '" + panel.Name + "'");
                    }
                    plateTable = new MTable();
                    // xposColIndexes is indexed directly, so a missing PlateMinThick entry throws
                    // KeyNotFoundException, which LoadResults wraps. loadDef.Presc is null when no
                    // position filter was requested.
                    ReadHDF5.Read(h5FileName, "/MinThickness" + baseGroup, "Plates", ref plateTable, xposColIndexes[Level4Nodes.PlateMinThick], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, plateTable, "plate summary ", "Minimum thickness", MStatusObjectTypes.Plate, Level4Nodes.PlateMinThick.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading plate yielding for '" + panel.Name + "'");
                    }
                    plateTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Yielding" + baseGroup, "Highest_tmin_req_plates", ref plateTable, xposColIndexes[Level4Nodes.PlateYield], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, plateTable, "plate summary ", "Yielding", MStatusObjectTypes.Plate, Level4Nodes.PlateYield.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading plate buckling for '" + panel.Name + "'");
                    }
                    plateTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Buckling" + baseGroup, "PlateBucklingAggregated", ref plateTable, xposColIndexes[Level4Nodes.PlateBuckling], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, plateTable, "plate summary ", "Buckling", MStatusObjectTypes.Plate, Level4Nodes.PlateBuckling.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading slenderness for '" + panel.Name + "'");
                    }
                    plateTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/SlendernessRequirements" + baseGroup, "Plates", ref plateTable, xposColIndexes[Level4Nodes.PlateSlenderness], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, plateTable, "plate summary ", "Slenderness", MStatusObjectTypes.Plate, Level4Nodes.PlateSlenderness.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading grab for '" + panel.Name + "'");
                    }
                    plateTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Yielding" + baseGroup, "PlatesGrab", ref plateTable, xposColIndexes[Level4Nodes.PlateGrab], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, plateTable, "plate summary ", "Grab", MStatusObjectTypes.Plate, Level4Nodes.PlateGrab.ToString());
                }
            }

            // Stiffeners
            MTable stiffTable;
            // The same family entry lookup pattern repeats for stiffeners; if the entry is
            // missing, none of the stiffener tables, fatigue included, are read.
            panelStatus = panel.CrossSection.GetStiffenerSummaryStatusObject();
            if (panelStatus != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading stiffener summary for '" + panel.Name + "'");
                }
                stiffTable = new MTable();
                ReadHDF5.Read(h5FileName, "/Summary" + baseGroup + "/StiffenerSummary", ref stiffTable);
                MStatus.SetTableInChildOfParentStatus("xPos", stiffTable, "stiffener summary ", panelStatus, MStatusObjectTypes.Stiffener);

                if (loadDef.HavePresc)
                {
                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading stiffener minimum thickness for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/MinThickness" + baseGroup, "Stiffener", ref stiffTable, xposColIndexes[Level4Nodes.StiffMinThick], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "stiffener summary ", "Minimum thickness", MStatusObjectTypes.Stiffener, Level4Nodes.StiffMinThick.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading stiffener yielding for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    // Stiffener yielding is stored as two separate grandchildren, Z and tw
                    // requirement, read from two datasets in the same "/Yielding" group.
                    ReadHDF5.Read(h5FileName, "/Yielding" + baseGroup, "Highest_Z_req_stiffeners", ref stiffTable, xposColIndexes[Level4Nodes.StiffYield_Z], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "stiffener summary ", "Yielding Z req.", MStatusObjectTypes.Stiffener, Level4Nodes.StiffYield_Z.ToString());

                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Yielding" + baseGroup, "Highest_tw_req_stiffeners", ref stiffTable, xposColIndexes[Level4Nodes.StiffYield_tw], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "stiffener summary ", "Yielding tw req.", MStatusObjectTypes.Stiffener, Level4Nodes.StiffYield_tw.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading stiffener buckling for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Buckling" + baseGroup, "StiffenerBucklingAggregated", ref stiffTable, xposColIndexes[Level4Nodes.StiffBuckling], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "stiffener summary ", "Buckling", MStatusObjectTypes.Stiffener, Level4Nodes.StiffBuckling.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading slenderness for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/SlendernessRequirements" + baseGroup, "Stiffeners", ref stiffTable, xposColIndexes[Level4Nodes.StiffSlenderness], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "stiffener summary ", "Slenderness", MStatusObjectTypes.Stiffener, Level4Nodes.StiffSlenderness.ToString());
                }

                // Fatigue tables are read with the fatigue position list instead of the
                // prescriptive one, and only under the stiffener family.
                if (loadDef.HaveFatigue)
                {
                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading fatigue for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Fatigue" + baseGroup, "StiffenerSummary", ref stiffTable, xposColIndexes[Level4Nodes.StiffFatigue], loadDef.Fatigue);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "stiffener summary ", "Fatigue", MStatusObjectTypes.Stiffener, Level4Nodes.StiffFatigue.ToString());
                }
            }
            
            // Transverse stiffeners
            panelStatus = panel.CrossSection.GetStatusObject(trvStiffenerSummaryAllPositionName);
            // The transverse stiffener entry exists only for prescriptive checks, so its summary
            // read also depends on them indirectly.
            if (panelStatus != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading trv. stiffener summary for '" + panel.Name + "'");
                }
                stiffTable = new MTable();
                ReadHDF5.Read(h5FileName, "/Summary" + baseGroup + "/TRVStiffenerSummary", ref stiffTable);
                // Child entries use the prefix "trv. stiffener summary ", and the grandchild calls
                // below pass the same prefix.
                MStatus.SetTableInChildOfParentStatus("xPos", stiffTable, "trv. stiffener summary ", panelStatus, MStatusObjectTypes.TrvStiffener);

                if (loadDef.HavePresc)
                {
                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading trv. stiffener minimum thickness for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/MinThickness" + baseGroup, "TransverseStiffeners", ref stiffTable, xposColIndexes[Level4Nodes.StiffMinThick], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "trv. stiffener summary ", "Minimum thickness", MStatusObjectTypes.TrvStiffener, Level4Nodes.StiffMinThick.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading trv. stiffener yielding for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Yielding" + baseGroup, "Highest_Z_req_TRVstiffeners", ref stiffTable, xposColIndexes[Level4Nodes.TrStiffYield_Z], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "trv. stiffener summary ", "Yielding Z req.", MStatusObjectTypes.TrvStiffener, Level4Nodes.TrStiffYield_Z.ToString());

                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Yielding" + baseGroup, "Highest_tw_req_TRVstiffeners", ref stiffTable, xposColIndexes[Level4Nodes.StiffYield_tw], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "trv. stiffener summary ", "Yielding tw req.", MStatusObjectTypes.TrvStiffener, Level4Nodes.StiffYield_tw.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading trv. stiffener buckling for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Buckling" + baseGroup, "TRVStiffenerBucklingAggregated", ref stiffTable, xposColIndexes[Level4Nodes.TrStiffBuckling], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "trv. stiffener summary ", "Buckling", MStatusObjectTypes.TrvStiffener, Level4Nodes.TrStiffBuckling.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading slenderness for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/SlendernessRequirements" + baseGroup, "TransverseStiffeners", ref stiffTable, xposColIndexes[Level4Nodes.TrStiffSlenderness], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "trv. stiffener summary ", "Slenderness", MStatusObjectTypes.TrvStiffener, Level4Nodes.TrStiffSlenderness.ToString());
                }
            }

            // Main frames
            panelStatus = panel.CrossSection.GetStatusObject(mainFrameSummaryAllPositionName);
            // Main frame tables follow the same pattern as transverse stiffeners, under their own
            // entry and dataset names.
            if (panelStatus != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading main frame summary for '" + panel.Name + "'");
                }
                stiffTable = new MTable();
                ReadHDF5.Read(h5FileName, "/Summary" + baseGroup + "/MainFrameSummary", ref stiffTable);
                // Main frame tables are stored with the TrvStiffener object type, here and in
                // every main frame grandchild below.
                MStatus.SetTableInChildOfParentStatus("xPos", stiffTable, "main frame summary ", panelStatus, MStatusObjectTypes.TrvStiffener);

                if (loadDef.HavePresc)
                {
                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading main frame minimum thickness for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/MinThickness" + baseGroup, "MainFrames", ref stiffTable, xposColIndexes[Level4Nodes.MainFrameMinThick], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "main frame summary ", "Minimum thickness", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameMinThick.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading main frame yielding for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Yielding" + baseGroup, "Highest_Ash_req_MainFrames", ref stiffTable, xposColIndexes[Level4Nodes.MainFrameYield_Ash], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "main frame summary ", "Yielding Ash req.", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameYield_Ash.ToString());

                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Yielding" + baseGroup, "Highest_Z_req_MainFrames", ref stiffTable, xposColIndexes[Level4Nodes.MainFrameYield_Z], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "main frame summary ", "Yielding Z req.", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameYield_Z.ToString());

                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Yielding" + baseGroup, "Highest_tw_req_MainFrames", ref stiffTable, xposColIndexes[Level4Nodes.MainFrameYield_tw], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "main frame summary ", "Yielding tw req.", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameYield_tw.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading main frame brackets yielding for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    // Bracket yielding is read from the "MainFrameBrackets" dataset in the
                    // "/Yielding" group and keyed MainFrameBracketsYield.
                    ReadHDF5.Read(h5FileName, "/Yielding" + baseGroup, "MainFrameBrackets", ref stiffTable, xposColIndexes[Level4Nodes.MainFrameBracketsYield], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "main frame summary ", "Yielding brackets", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameBracketsYield.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading main frame buckling for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/Buckling" + baseGroup, "MainFrameBucklingAggregated", ref stiffTable, xposColIndexes[Level4Nodes.MainFrameBuckling], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "main frame summary ", "Buckling", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameBuckling.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading slenderness for '" + panel.Name + "'");
                    }
                    stiffTable = new MTable();
                    ReadHDF5.Read(h5FileName, "/SlendernessRequirements" + baseGroup, "MainFrames", ref stiffTable, xposColIndexes[Level4Nodes.MainFrameSlenderness], loadDef.Presc);
                    SetTableInChildChildOfStatus(panelStatus, stiffTable, "main frame summary ", "Slenderness", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameSlenderness.ToString());
                }
            }
            // Returns 1 after all families; the caller stops only on a negative value.
            return 1;
        }

        /// <summary>
        /// Reads the hull girder strength tables of the cross section from
        /// "/HullGirderStrength/&lt;cross-section name&gt;/". If the summary entry exists, the
        /// summary table is always read and attached with "xPos" as key column. The eight
        /// prescriptive tables follow as grandchildren only when HavePresc is true, each read with
        /// the prescriptive positions and the column index of its Level4Nodes key. Returns 1;
        /// LoadHullGriderResults stops only on a negative value.
        /// </summary>
        static int ReadHGStrengthDataFromDataBase(MCrossSection crossSection,
                                            string h5FileName,
                                            loadDefinition loadDef,
                                            Dictionary<Level4Nodes, int> xposColIndexes,
                                            IProgress progressManager)
        {
            // Hull girder strength
            MStatus statusObject = crossSection.GetHullGirderStrengthSummaryStatusObject();
            if (statusObject != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading hull girder strength summary for '" + crossSection.Name + "'");
                }
                MTable table = new MTable();
                // Read without a column index or position list, unlike the per-key tables below.
                ReadHDF5.Read(h5FileName, "/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/HullGirderStrengthSummary", ref table);
                MStatus.SetTableInChildOfParentStatus("xPos", table, "Hull Girder Strength ", statusObject, MStatusObjectTypes.Plate);

                if (loadDef.HavePresc)
                {
                    table = new MTable();
                    // The dataset names here differ from the key names (for example
                    // "HighTensionSteel" for MaxHTextent), so the key passed as the last argument,
                    // not the dataset, links a table to its meta data.
                    ReadHDF5.Read(h5FileName, "/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/HighTensionSteel", ref table, xposColIndexes[Level4Nodes.MaxHTextent], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, table, "Hull Girder Strength ", "HT steel extent", MStatusObjectTypes.Plate, Level4Nodes.MaxHTextent.ToString());

                    table = new MTable();
                    ReadHDF5.Read(h5FileName, "/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/MinimumHullGirderSectionRequirement", ref table, xposColIndexes[Level4Nodes.MinHullGirderSectionReq], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, table, "Hull Girder Strength ", "Minimum requirements at midship part", MStatusObjectTypes.Plate, Level4Nodes.MinHullGirderSectionReq.ToString());

                    table = new MTable();
                    ReadHDF5.Read(h5FileName, "/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/SectionModulusRequirements", ref table, xposColIndexes[Level4Nodes.SectionModulusReq], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, table, "Hull Girder Strength ", "Vertical hull girder bending strength", MStatusObjectTypes.Plate, Level4Nodes.SectionModulusReq.ToString());

                    table = new MTable();
                    ReadHDF5.Read(h5FileName, "/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/ShearStress", ref table, xposColIndexes[Level4Nodes.ShearStress], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, table, "Hull Girder Strength ", "Hull girder shear capacity", MStatusObjectTypes.Plate, Level4Nodes.ShearStress.ToString());

                    table = new MTable();
                    ReadHDF5.Read(h5FileName, "/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/shearStressRequirement", ref table, xposColIndexes[Level4Nodes.ShearStressReq], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, table, "Hull Girder Strength ", "Vertical hull girder shear strength", MStatusObjectTypes.Plate, Level4Nodes.ShearStressReq.ToString());

                    table = new MTable();
                    ReadHDF5.Read(h5FileName, "/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/Sigma_hg", ref table, xposColIndexes[Level4Nodes.Sigma_hg], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, table, "Hull Girder Strength ", "Hull girder longitudinal stress", MStatusObjectTypes.Plate, Level4Nodes.Sigma_hg.ToString());

                    table = new MTable();
                    ReadHDF5.Read(h5FileName, "/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/Tau_hg", ref table, xposColIndexes[Level4Nodes.Tau_hg], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, table, "Hull Girder Strength ", "Hull girder shear stress", MStatusObjectTypes.Plate, Level4Nodes.Tau_hg.ToString());

                    table = new MTable();
                    ReadHDF5.Read(h5FileName, "/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/Sigma_v", ref table, xposColIndexes[Level4Nodes.Sigma_v], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, table, "Hull Girder Strength", "Hull girder equivalent stress", MStatusObjectTypes.Plate, Level4Nodes.Sigma_v.ToString());
                }
            }
            return 1;
        }

        /// <summary>
        /// Keys for the level-4 tables. Each name is used in three ways: as the key of the meta
        /// table dictionary, as the key of the x-position index dictionary, and, through ToString,
        /// as the Info text from which Enum.TryParse recovers the key. Renaming a member therefore
        /// also changes the stored Info text. Members have the default values 0 upward in
        /// declaration order.
        /// </summary>
        enum Level4Nodes
        {
            MaxHTextent,
            MinHullGirderSectionReq,
            SectionModulusReq,
            ShearStress,
            ShearStressReq,
            Sigma_hg,
            Tau_hg,
            Sigma_v,

            PlateMinThick,
            PlateYield,
            PlateBuckling,
            PlateSlenderness,
            PlateGrab,

            StiffMinThick,
            StiffYield_Z,
            StiffYield_tw,
            StiffBuckling,
            StiffFatigue,
            StiffSlenderness,

            TrStiffMinThick,
            TrStiffYield_Z,
            TrStiffYield_tw,
            TrStiffBuckling,
            TrStiffSlenderness,

            MainFrameMinThick,
            MainFrameYield_Ash,
            MainFrameYield_Z,
            MainFrameYield_tw,
            MainFrameBuckling,
            MainFrameSlenderness,
            MainFrameBracketsYield,
        }

        /// <summary>
        /// Position filters per analysis kind. A Have property is true when its list is null (no
        /// filter) or non-empty, and false only for an empty list. Example: Presc null gives
        /// HavePresc true; an empty Presc gives false. A new or default instance has all three
        /// lists null, so everything is enabled. Copies of the struct share the same list objects.
        /// </summary>
        private struct loadDefinition
        {
            /// <summary>
            /// Prescriptive x-positions, passed to each prescriptive table read as the position
            /// list.
            /// </summary>
            public List<double> Presc;
            /// <summary>
            /// ULS positions only set HaveULS; no read in this class receives this list.
            /// </summary>
            public List<double> ULS;
            /// <summary>
            /// Fatigue x-positions, passed to the stiffener fatigue read.
            /// </summary>
            public List<double> Fatigue;

            public bool HavePresc
            {
                // Null counts as enabled, which is the state when LoadResults was given no
                // position list.
                get { return (Presc == null || Presc.Count > 0); }
            }
            public bool HaveULS
            {
                get { return (ULS == null || ULS.Count > 0); }
            }
            public bool HaveFatigue
            {
                get { return (Fatigue == null || Fatigue.Count > 0); }
            }
        }


    }
}
