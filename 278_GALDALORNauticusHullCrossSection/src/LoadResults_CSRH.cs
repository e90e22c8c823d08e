/*
 * Loads analysis results for one cross section from the vessel's HDF5 report file into the cross
 * section's tree of MStatus objects. LoadResults is the entry point: it clears the tree, adds
 * top-level summary nodes chosen by a loadDefinition built from the requested x positions, calls
 * LoadResultsData to fill them, and then removes summaries that stayed empty. LoadResultsData
 * reads the aggregated summaries first, then hull girder, per-panel plate and stiffener,
 * corrugated bulkhead and ultimate strength results, and each reader finds its parent node through
 * the cross section and skips any category whose node is absent. Detailed tables are tagged with a
 * Level4Nodes name so that a later pass can attach the matching column metadata, row-id column and
 * min/max values.
 */
using System;
using System.Collections.Generic;
using System.IO;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.CrossSection.OM;


namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Every member is static, so no state is kept between calls; the cross section passed in
    /// carries all results, and the file path, loadDefinition, metadata and column-index maps are
    /// handed from method to method as arguments.
    /// </summary>
    internal class LoadResults_CSRH : LoadResults
    {
        /// <summary>
        /// Carries the x positions requested per analysis type and answers whether each type should
        /// be loaded at all. As a struct it is copied into each reader, but the copies share the
        /// same list objects.
        /// </summary>
        private struct loadDefinition
        {
            /// <summary>
            /// Positions for the prescriptive checks; null means no filter was given, so HavePresc
            /// is true.
            /// </summary>
            public List<double> Presc;
            /// <summary>
            /// Positions for the ultimate strength (ULS) results; passed straight to ReadHDF5.Read
            /// in LoadHulsTable, null included.
            /// </summary>
            public List<double> ULS;
            /// <summary>
            /// Positions for fatigue; only the per-panel stiffener fatigue read uses this list.
            /// </summary>
            public List<double> Fatigue;

            /// <summary>
            /// True when no position filter was given or when the filter holds at least one
            /// position; false only for a filter that is present but empty.
            /// </summary>
            public bool HavePresc
            { 
                get 
                {
                    // Worked cases: Presc null gives true (load all), Presc holding 12.5 and 30.0
                    // gives true, and an empty Presc gives false, which drops the plate, hull
                    // girder, transverse stiffener, main frame, corrugation and shear flow nodes.
                    return Presc == null || Presc.Count > 0; 
                }
            }

            /// <summary>
            /// Same rule as HavePresc applied to the ULS list; false only when the list exists and
            /// is empty, which skips the Global ULS node and LoadHULSResults.
            /// </summary>
            public bool HaveULS
            {
                get
                {
                    return ULS == null || ULS.Count > 0; 
                }
            }

            /// <summary>
            /// Same rule applied to the fatigue list; together with HavePresc it decides whether
            /// the stiffener summary node is created and whether per-panel fatigue tables are read.
            /// </summary>
            public bool HaveFatigue
            {
                get
                {
                    return Fatigue == null || Fatigue.Count > 0; 
                }
            }
        }

        /// <summary>
        /// Names of the detailed result tables. Each name is turned into a string with ToString and
        /// stored on a status node, and the hierarchy passes parse it back with Enum.TryParse to
        /// look up column metadata and the x-position column index, so renaming a member changes
        /// the Info strings that are written.
        /// </summary>
        private enum Level4Nodes
        {
            MaxHTextent,
            MinHullGirderSectionReq,
            SectionModulusReq,
            ShearStress,
            ShearStressReq,
            Sigma_hg,
            Tau_hg,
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
            CorrugatedBulkheadGeneral,
            CorrugatedBulkheadTankerWeb,
            CorrugatedBulkheadTankerFlange,
            CorrugatedBulkheadTankerSectionModulus
        };

        /// <summary>
        /// These three names are used both when a summary node is created in LoadResults and when
        /// it is looked up again with GetStatusObject, so the create and lookup strings must stay
        /// identical or the node is silently skipped.
        /// </summary>
        private const string trvStiffenerSummaryAllPositionName = "Trv. Stiffeners, All positions";
        private const string mainFrameSummaryAllPositionName = "Main Frames, All positions";
        private const string shearFlowAllPositionName = "Shear flow, All positions";

        /// <summary>
        /// Returns true whenever it finishes, including when the report file does not exist; any
        /// failure inside is rethrown wrapped in a new Exception. A null definedXPositionsOnly
        /// leaves all three position lists null, so every analysis type is loaded without a
        /// position filter.
        /// </summary>
        public static bool LoadResults(MCrossSection cs, string vesselID, CSAnalysePositionList definedXPositionsOnly, IProgress reporter)
        {
            // The report location comes from the vessel id alone, so every cross section of the
            // same vessel reads from the same HDF5 file.
            string filePath = HullPath.DefaultH5ReportFile(vesselID);

            // Load results from database
            try
            {
                // The tree is cleared before the file check, so a missing file leaves the cross
                // section with no status nodes rather than with stale results.
                cs.StatusList.Clear();
                // When the file is absent nothing is read and the method still returns true, so
                // callers see an empty status list, not an error.
                if (File.Exists(filePath))
                {
                    if (reporter != null)
                    {
                        reporter.ReportProgress(-1, "Loading file " + filePath);
                    }

                    // A default struct has all three lists null, which makes every Have property
                    // true until a position filter overwrites them.
                    loadDefinition loadDef = new loadDefinition();
                    // Only with a filter can a list become empty and switch a whole category off;
                    // a type with no positions yields an empty list here and its nodes are never
                    // created.
                    if (definedXPositionsOnly != null)
                    {
                        loadDef.Presc = definedXPositionsOnly.GetPosOfType(CSAnalysisType.Prescriptive);
                        loadDef.Fatigue = definedXPositionsOnly.GetPosOfType(CSAnalysisType.Fatigue);
                        loadDef.ULS = definedXPositionsOnly.GetPosOfType(CSAnalysisType.ULS);
                    }
                    // Create status hiearchy
                    if (loadDef.HavePresc)
                    {
                        // Add hull girder results
                        MStatus hgStatus = new MStatus
                        {
                            Name = "Hull girder strength, All positions",
                            ScriptId = "HullGirderStrengthAllPositions",
                            ObjectType = MStatusObjectTypes.Plate
                        };
                        // Nodes are added in this order: hull girder, plates, stiffeners,
                        // transverse stiffeners, main frames, corrugation, shear flow, Global ULS,
                        // so the display order of the top level follows this sequence.
                        cs.StatusList.Add(hgStatus);

                        // Add plate summaries
                        MStatus plateSummaryStatusObject = new MStatus
                        {
                            Name = "Plates, All positions",
                            ScriptId = "PlateSummaryAllPositions",
                            ObjectType = MStatusObjectTypes.Plate
                        };
                        // The readers reach this node through the cross section rather than
                        // through a local variable, so it must be in StatusList before
                        // LoadResultsData runs.
                        cs.StatusList.Add(plateSummaryStatusObject);
                    }

                    // Stiffeners are the only category that also carries fatigue results, so the
                    // node is created when either prescriptive or fatigue positions are wanted.
                    if (loadDef.HavePresc || loadDef.HaveFatigue)
                    {
                        // Add stiffener summaries
                        MStatus stiffSummaryStatusObject = new MStatus
                        {
                            Name = "Stiffeners, All positions",
                            ScriptId = "StiffenerSummaryAllPositions",
                            ObjectType = MStatusObjectTypes.Stiffener
                        };
                        cs.StatusList.Add(stiffSummaryStatusObject);
                    }

                    // These four summaries are created speculatively and removed after loading if
                    // no data arrived, because the file may not contain them for every model.
                    if (loadDef.HavePresc)
                    {
                        // Add trv. stiffener summaries
                        MStatus trvStiffSummaryStatusObject = new MStatus
                        {
                            Name = trvStiffenerSummaryAllPositionName,
                            ScriptId = "TrvStiffenerSummaryAllPositions",
                            ObjectType = MStatusObjectTypes.TrvStiffener,
                            Info = ""
                        };
                        cs.StatusList.Add(trvStiffSummaryStatusObject);

                        // Add main frame summaries
                        MStatus mainFramesSummaryStatusObject = new MStatus
                        {
                            Name = mainFrameSummaryAllPositionName,
                            ScriptId = "MainFrameSummaryAllPositions",
                            ObjectType = MStatusObjectTypes.TrvStiffener,
                            Info = ""
                        };
                        // Main frames use the TrvStiffener object type, the same as transverse
                        // stiffeners, and that type is also passed for their per-panel nodes in
                        // ReadPanelDataFromDataBase.
                        cs.StatusList.Add(mainFramesSummaryStatusObject);

                        // Add corrugation summaries
                        MStatus corrugationSummaryStatusObject = new MStatus
                        {
                            Name = "Corrugated bulkhead, All positions",
                            ScriptId = "CorrugationSummaryAllPositions",
                            ObjectType = MStatusObjectTypes.Plate,
                            Info = ""
                        };
                        cs.StatusList.Add(corrugationSummaryStatusObject);

                        // Add Shear Flow summaries
                        MStatus shearFlowStatus = new MStatus
                        {
                            Name = shearFlowAllPositionName,
                            ScriptId = "ShearFlowAllPositions",
                            ObjectType = MStatusObjectTypes.Plate,
                            Info = "ShearFlow"
                        };
                        // Shear flow is filled only at cross-section level by
                        // ReadScantlingSummaryDataFromDataBase; no per-panel reader adds children
                        // to it, which is why its removal test below looks at the table rows
                        // instead of StatusList.
                        cs.StatusList.Add(shearFlowStatus);
                    }

                    // The Global ULS node is looked up by its display name in LoadHULSResults, so
                    // that name and the one given here must match.
                    if(loadDef.HaveULS)
                    {
                        // Add GlobalULS
                        MStatus hullGirderResultObject = new MStatus
                        {
                            Name = "Global ULS",
                            ScriptId = "HullGirderResults",
                            Info = "CSRH_GlobalULS",
                            ObjectType = MStatusObjectTypes.GlobalULS
                        };
                        // Unlike the other summaries, the Global ULS node is never removed after
                        // loading, even when none of its three tables had rows.
                        cs.StatusList.Add(hullGirderResultObject);
                    }

                    // Load the data based on the loadDef
                    LoadResultsData(cs, filePath, loadDef, reporter);

                    // Remove empty trv. stiffener, main frame, corrugation and shear flow summaries
                    if (loadDef.HavePresc)
                    {
                        // The removal runs only under HavePresc because these nodes were only
                        // added under HavePresc; without the guard GetStatusObject would return
                        // null anyway.
                        MStatus trvStiffSummaryStatusObject = cs.GetStatusObject(trvStiffenerSummaryAllPositionName);
                        if (trvStiffSummaryStatusObject != null)
                        {
                            if (trvStiffSummaryStatusObject.StatusList.Count == 0)
                            {
                                // An empty StatusList means no panel produced a child table for
                                // this category, so the node would show only the aggregated table
                                // or nothing; it is dropped from the tree.
                                cs.StatusList.Remove(trvStiffSummaryStatusObject);
                            }
                        }

                        MStatus mainFramesSummaryStatusObject = cs.GetStatusObject(mainFrameSummaryAllPositionName);
                        if (mainFramesSummaryStatusObject != null)
                        {
                            if (mainFramesSummaryStatusObject.StatusList.Count == 0)
                            {
                                cs.StatusList.Remove(mainFramesSummaryStatusObject);
                            }
                        }

                        MStatus corrugationSummaryStatusObject = cs.GetStatusObject("Corrugated bulkhead, All positions");
                        if (corrugationSummaryStatusObject != null)
                        {
                            if (corrugationSummaryStatusObject.StatusList.Count == 0)
                            {
                                cs.StatusList.Remove(corrugationSummaryStatusObject);
                            }
                        }

                        // A shear flow node survives only if its aggregated table was read with at
                        // least one row.
                        MStatus shearFlow = cs.GetStatusObject(shearFlowAllPositionName);
                        if (shearFlow != null)
                        {
                            //Shearflow is not in every model, StatusTable is sometimes null
                            if (shearFlow.StatusTable == null || shearFlow.StatusTable.NumberOfRows == 0)
                                cs.StatusList.Remove(shearFlow);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Everything in the try block, including KeyNotFoundException from the
                // column-index lookups and exceptions thrown by the progress reporter, ends up as
                // the inner exception here, so callers must inspect InnerException to see the
                // cause.
                throw new Exception("Fail to load results.", e);
            }

            // There is no false path; failure is reported only by the exception above.
            return true;
        }

        /// <summary>
        /// The order is fixed: aggregated summaries first so each summary node has its StatusTable,
        /// then the shared metadata and column indexes that the hull girder and panel readers need.
        /// Corrugated bulkheads build their own metadata, and ULS results need neither map.
        /// </summary>
        private static void LoadResultsData(MCrossSection cs, string h5FileName, loadDefinition loadDef, IProgress reporter)
        {
            // Reads the cross-section level tables of every summary node that exists; nodes
            // skipped by the loadDefinition are simply not found and not read.
            ReadScantlingSummaryDataFromDataBase(cs, h5FileName, loadDef, reporter); // The scantling summary
            // One read of all level-4 metadata serves every panel, instead of re-reading it per
            // panel.
            Dictionary<Level4Nodes, MTableInfo> metaTables = LoadLevel4MetaTables(h5FileName);
            // GetXposColIndexes derives one integer per Level4Nodes key from the metadata; the
            // readers pass that integer to ReadHDF5.Read together with a position list.
            Dictionary<Level4Nodes, int> xposColIndexes = GetXposColIndexes(metaTables);

            // Hull girder results are read once per cross section, not per panel.
            LoadHullGriderResults(cs, h5FileName, loadDef, reporter, xposColIndexes, metaTables);
            // This loop covers plates, stiffeners, transverse stiffeners and main frames panel by
            // panel, then builds their metadata hierarchy.
            LoadPlatesAndStiffenersResultsForPanels(cs, h5FileName, loadDef, reporter, xposColIndexes, metaTables);
            // Runs a second panel loop with its own metadata and progress count, so the progress
            // meter restarts from zero here.
            LoadCorrugatedBulkheadResultsForPanels(cs, h5FileName, loadDef, reporter);
            // Last in the sequence and with no cancellation check, so ULS results are still read
            // after the panel loops were cancelled.
            LoadHULSResults(cs, h5FileName, loadDef, reporter);
        }

        /// <summary>
        /// Reads the three ultimate strength tables (intact, grounding, collision) into children of
        /// the Global ULS node and then updates min/max values over that subtree.
        /// </summary>
        private static void LoadHULSResults(MCrossSection cs, string fileName, loadDefinition loadDef, IProgress reporter)
        {
            // With an empty ULS filter no Global ULS node was created, so returning early avoids
            // the name lookup as well.
            if(!loadDef.HaveULS)
            {
                return;
            }

            // HG strength results are handled as specials
            MStatus hullGirderResultStatus = cs.GetStatusObject("Global ULS");
            // The node can also be missing if the loadDefinition allowed ULS but the tree was
            // built elsewhere without it; nothing is read then.
            if(hullGirderResultStatus == null)
            {
                return;
            }
            const string hullstrengthGroup = @"/HGUltimateStrength/";

            // For a cross section named CS1 the group becomes "/HGUltimateStrength/CS1/", and each
            // table path below is appended to it, for example "/HGUltimateStrength/CS1/" followed
            // by "Intact/FinalResultsIntact".
            string HDF5Group = hullstrengthGroup + cs.GetCrossSectionName() + "/";

            // All three tables take their metadata from the same shared MetaDataTables group, but
            // each has its own metadata table name.
            LoadHulsTable(fileName, loadDef, HDF5Group, hullGirderResultStatus, "Intact/FinalResultsIntact", @"/HGUltimateStrength/MetaDataTables", "metaDataFinalResultsIntact", "Intact", "ULS Intact");
            LoadHulsTable(fileName, loadDef, HDF5Group, hullGirderResultStatus, "Grounding/FinalResultsDamage", @"/HGUltimateStrength/MetaDataTables", "metaDataFinalResultsGroundingDamage", "Grounding", "ULS Grounding");
            LoadHulsTable(fileName, loadDef, HDF5Group, hullGirderResultStatus, "Collision/FinalResultsDamage", @"/HGUltimateStrength/MetaDataTables", "metaDataFinalResultsCollisionDamage", "Collision", "ULS Collision");

            // Run once after all three children are attached, so the min/max summary covers
            // whichever of the tables actually had rows.
            MStatus.UpdateAllLevel4MinMaxValues(hullGirderResultStatus);
        }

        /// <summary>
        /// Reads one ULS table and attaches it as a child of the given node only when the read
        /// returns more than zero, so an empty or absent table adds no child at all.
        /// </summary>
        private static void LoadHulsTable(string fileName, loadDefinition loadDef, string HDF5Group, MStatus hullGirderResultStatus, string tablePath,  string metaDataGroup, string metaDataTable, string childName, string childInfo)
        {
            MTable resultTable = new MTable();
            // Column index 0 is passed as the x-position column here instead of a value from
            // GetXposColIndexes, together with the ULS position list, which may be null.
            if (ReadHDF5.Read(fileName, HDF5Group, tablePath, ref resultTable, 0, loadDef.ULS) > 0)
            {
                // Metadata is optional: without it the table is still attached, just with whatever
                // TableInfo the read left on it.
                MTableInfo metaData = ReadHDF5MetaData(fileName, metaDataGroup, metaDataTable);
                if (metaData != null)
                {
                    resultTable.TableInfo = metaData;
                }
                // The child is labelled with the childName ("Intact", "Grounding", "Collision")
                // and given the childInfo text; these Info values are not Level4Nodes names, and
                // no TryParse pass runs over this subtree.
                SetTableInChildChildOfStatus(hullGirderResultStatus, resultTable, "Cross section ", childName, MStatusObjectTypes.GlobalULS, childInfo);
            }
        }

        /// <summary>
        /// Fills the StatusTable of each top-level summary node with its aggregated, cross-section
        /// wide table from the "/Summary/&lt;cross section&gt;/" group, then attaches metadata when
        /// it exists. Each category is independent: a missing node is skipped and the rest still
        /// load.
        /// </summary>
        private static void ReadScantlingSummaryDataFromDataBase(MCrossSection cs, string h5FileName, loadDefinition loadDef, IProgress reporter)
        {
            MStatus statusObject;
            MTable table;

            // Hull girder strength summary
            statusObject = cs.GetHullGirderStrengthSummaryStatusObject();
            // A null node means LoadResults did not create the category for the current
            // loadDefinition, so its table is not read.
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading hull girder strength summary for '" + cs.Name + "'");
                }
                table = new MTable();
                // This is the full-table overload without a position column or position list, so
                // the aggregated table is read as stored.
                ReadHDF5.Read(h5FileName, @"/Summary/" + cs.GetCrossSectionName() + "/AggregatedHGStrengthSummary", ref table);
                // The table is attached before the metadata check, so a node keeps its data even
                // when the metadata read returns null.
                statusObject.StatusTable = table;

                // The hull girder branch only sets TableInfo; unlike the other categories it does
                // not add a row-id column or compute min/max values on the aggregated table.
                MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaAggrHGStrengthSummary");
                if (metaData != null)
                {
                    statusObject.StatusTable.TableInfo = metaData;
                }
            }

            // Plate summary
            statusObject = cs.GetPlateSummaryStatusObject();
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading plate summary for '" + cs.Name + "'");
                }
                table = new MTable();
                ReadHDF5.Read(h5FileName, @"/Summary/" + cs.GetCrossSectionName() + "/AggregatedPlateSummary", ref table);
                statusObject.StatusTable = table;

                MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaAggrPlateSummary");
                if (metaData != null)
                {
                    statusObject.StatusTable.TableInfo = metaData;
                    // Called with two column names, the panel id column and the plate id column;
                    // it runs after TableInfo is set because it is given the table that now
                    // carries that metadata.
                    AddRowIdColomnIfMissing(statusObject.StatusTable, "PanelScriptID", "PlateScriptID");
                    // Min/max values are computed last, after the metadata and row-id column are
                    // in place.
                    statusObject.StatusTable.SetMinMaxValues();
                }
            }

            // Stiffener summary
            statusObject = cs.GetStiffenerSummaryStatusObject();
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading stiffener summary for '" + cs.Name + "'");
                }
                table = new MTable();
                ReadHDF5.Read(h5FileName, @"/Summary/" + cs.GetCrossSectionName() + "/AggregatedStiffenerSummary", ref table);
                statusObject.StatusTable = table;

                MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaAggrStiffenerSummary");
                if (metaData != null)
                {
                    statusObject.StatusTable.TableInfo = metaData;
                    AddRowIdColomnIfMissing(statusObject.StatusTable, "PanelScriptID", "StiffenerScriptID");
                    statusObject.StatusTable.SetMinMaxValues();
                }
            }

            // Trv. Stiffeners
            statusObject = cs.GetStatusObject(trvStiffenerSummaryAllPositionName);
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading transverse stiffener summary for '" + cs.Name + "'");
                }
                table = new MTable();
                ReadHDF5.Read(h5FileName, @"/Summary/" + cs.GetCrossSectionName() + "/AggregatedTRVStiffenerSummary", ref table);
                statusObject.StatusTable = table;

                // Transverse stiffeners read their own aggregated table but share the stiffener
                // summary metadata "metaAggrStiffenerSummary", so both tables are described by the
                // same column headers.
                MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaAggrStiffenerSummary");
                if (metaData != null)
                {
                    statusObject.StatusTable.TableInfo = metaData;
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
                table = new MTable();
                ReadHDF5.Read(h5FileName, @"/Summary/" + cs.GetCrossSectionName() + "/AggregatedMainFrameSummary", ref table);
                statusObject.StatusTable = table;

                MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaAggrMainFrameSummary");
                if (metaData != null)
                {
                    statusObject.StatusTable.TableInfo = metaData;
                    AddRowIdColomnIfMissing(statusObject.StatusTable, "PanelScriptID", "StiffenerScriptID");
                    statusObject.StatusTable.SetMinMaxValues();
                }
            }

            // Corrugation
            statusObject = cs.GetCorrugationSummaryStatusObject();
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading corrugated bulkhead summary for '" + cs.Name + "'");
                }
                table = new MTable();
                ReadHDF5.Read(h5FileName, @"/Summary/" + cs.GetCrossSectionName() + "/AggregatedCorrugatedSummary", ref table);
                statusObject.StatusTable = table;

                MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaCorrugatedSummary");
                if (metaData != null)
                {
                    statusObject.StatusTable.TableInfo = metaData;
                    AddRowIdColomnIfMissing(statusObject.StatusTable, "PanelScriptID", "PlateScriptID");
                    statusObject.StatusTable.SetMinMaxValues();
                }
            }

            // Shear Flow
            statusObject = cs.GetStatusObject(shearFlowAllPositionName);
            if (statusObject != null)
            {
                if (reporter != null)
                {
                    reporter.ReportProgress(-1, "Reading shear flow summary for '" + cs.Name + "'");
                }
                table = new MTable();
                // Shear flow data comes from the "/ShearFlow/" group instead of "/Summary/", and
                // this is the only place it is read; LoadResults removes the node afterwards if
                // this table has no rows.
                ReadHDF5.Read(h5FileName, @"/ShearFlow/" + cs.GetCrossSectionName() + "/ShearFlowData", ref table);
                statusObject.StatusTable = table;
                
                MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/ShearFlow/MetaDataTables", "metaShearFlow");
                if (metaData != null)
                {
                    statusObject.StatusTable.TableInfo = metaData;
                    AddRowIdColomnIfMissing(statusObject.StatusTable, "PanelScriptID", "PlateScriptID");
                    statusObject.StatusTable.SetMinMaxValues();
                }
            }
        }

        /// <summary>
        /// Reads the hull girder tables into children of the hull girder summary node and then
        /// walks two levels down, assigning the first-level metadata and, per grandchild, the
        /// level-4 metadata found by parsing its Info.
        /// </summary>
        private static void LoadHullGriderResults(MCrossSection cs, string h5FileName, loadDefinition loadDef, IProgress reporter, Dictionary<Level4Nodes, int> xposColIndexes, Dictionary<Level4Nodes, MTableInfo> metaTables)
        {
            if(reporter != null)
            {
                reporter.ReportProgress(-1, "Reading hull girder for '" + cs.Name + "'");
            }
            // ReadHGStrengthDataFromDataBase returns 1 whenever it finishes; exceptions from it
            // propagate to LoadResults.
            if (ReadHGStrengthDataFromDataBase(cs, h5FileName, loadDef, xposColIndexes, reporter) < 0)
            {
                return;
            }

            // Fetched again from the cross section because ReadHGStrengthDataFromDataBase added
            // children to it and they are walked here.
            MStatus statusObject = cs.GetHullGirderStrengthSummaryStatusObject();
            if (statusObject !=  null)
            {
                if (statusObject.StatusList.Count > 0)
                {
                    // The hierarchy pass runs only when there are children and the metadata has at
                    // least one column; otherwise the children keep their tables without
                    // TableInfo.
                    MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaHGStrengthSummary");
                    if (metaData != null)
                    {
                        if (metaData.Columns.Count > 0)
                        {
                            foreach (MStatus plateStatusObject in statusObject.StatusList)
                            {
                                // A child created only as a parent of detailed tables may have no
                                // table of its own, so an empty MTable is made to carry the
                                // metadata.
                                if (plateStatusObject.StatusTable == null)
                                {
                                    plateStatusObject.StatusTable = new MTable();
                                }
                                // Every first-level child shares the same metadata instance; no
                                // row-id column or min/max is added at this level for hull girder
                                // results.
                                plateStatusObject.StatusTable.TableInfo = metaData;
                                foreach (MStatus childStatusObject in plateStatusObject.StatusList)
                                {
                                    Level4Nodes canBeRequested;
                                    // All four checks must pass: a grandchild without a table,
                                    // without Info, with Info that is not a Level4Nodes name, or
                                    // with a name whose metadata was not found keeps its table
                                    // untouched.
                                    if (childStatusObject.StatusTable != null 
                                        && childStatusObject.Info != null 
                                        && Enum.TryParse<Level4Nodes>(childStatusObject.Info, out canBeRequested) 
                                        && metaTables.ContainsKey(canBeRequested))
                                    {
                                        // The lookup key is the enum value parsed from Info, for
                                        // example Info "ShearStress" selects the metadata read
                                        // from "metaShearStress".
                                        childStatusObject.StatusTable.TableInfo = metaTables[canBeRequested];
                                        AddRowIdColomnIfMissing(childStatusObject.StatusTable, "PanelScriptID", "PlateScriptID");
                                        AssertMetaData(childStatusObject.StatusTable, childStatusObject.StatusTable.TableInfo, childStatusObject.Info);
                                        childStatusObject.StatusTable.SetMinMaxValues();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the per-panel reader for every panel, then applies the same two-level metadata pass
        /// to the plate, stiffener, transverse stiffener and main frame summary nodes. The pass
        /// differs from the hull girder one by also adding row-id columns and min/max values at the
        /// first level.
        /// </summary>
        private static void LoadPlatesAndStiffenersResultsForPanels(MCrossSection cs, string h5FileName, loadDefinition loadDef, IProgress reporter, Dictionary<Level4Nodes, int> xposColIndexes, Dictionary<Level4Nodes, MTableInfo> metaTables)
        {
            // Process each panel
            int percentOfProcess = 0;
            // Integer division spreads 100 percent over the panels: 3 panels give 33 each and end
            // at 99, and more than 100 panels give 0 each so the meter never moves. The 1 for zero
            // panels is never used because the loop body does not run.
            int percentPerPanel = cs.Panels.Count > 0 ? 100 / cs.Panels.Count : 1;
            foreach (MPanel panel in cs.Panels)
            {
                // Update progress monitor meter
                if (reporter != null)
                {
                    // Cancellation is only seen when a reporter is given; it stops reading further
                    // panels but the hierarchy passes below still run on what was read.
                    if (reporter.CancellationPending)
                    {
                        break;
                    }
                    // The percentage is reported before the panel is read, so the meter shows the
                    // panel being processed as already counted.
                    percentOfProcess += percentPerPanel;
                    reporter.ReportProgress(percentOfProcess);
                }
                // ReadPanelDataFromDataBase returns 1 whenever it finishes; exceptions from it end
                // the whole load through LoadResults.
                if(ReadPanelDataFromDataBase(panel, h5FileName, loadDef, xposColIndexes, reporter) < 0)
                {
                    break; // An error occured
                }
            }
            // Build status object hierarchy for plate summary
            //-------------------------------------------------
            MStatus statusObject = cs.GetPlateSummaryStatusObject();
            if (statusObject != null)
            {
                if (statusObject.StatusList.Count > 0)
                {
                    // Plates use "metaPlateSummary" for the per-panel first level, distinct from
                    // the aggregated "metaAggrPlateSummary" set in
                    // ReadScantlingSummaryDataFromDataBase.
                    MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaPlateSummary");
                    if (metaData != null)
                    {
                        if (metaData.Columns.Count > 0)
                        {
                            foreach (MStatus plateStatusObject in statusObject.StatusList) // plate summary
                            {
                                if (plateStatusObject.StatusTable == null)
                                {
                                    plateStatusObject.StatusTable = new MTable();
                                }
                                // The same metadata instance is assigned to every first-level
                                // plate child, so changes to it through one table are seen by all
                                // of them.
                                plateStatusObject.StatusTable.TableInfo = metaData; // metaData should hold row headers
                                AddRowIdColomnIfMissing(plateStatusObject.StatusTable, "PanelScriptID", "PlateScriptID");
                                plateStatusObject.StatusTable.SetMinMaxValues();
                                // Grandchildren are the detailed tables added by
                                // SetTableInChildChildOfStatus in ReadPanelDataFromDataBase, each
                                // tagged with a Level4Nodes name that is parsed back here.
                                foreach (MStatus childStatusObject in plateStatusObject.StatusList)
                                {
                                    Level4Nodes canBeRequested;
                                    // The "Plates: " prefix built below only labels the
                                    // AssertMetaData call; it is not part of the Info that is
                                    // parsed.
                                    if (childStatusObject.StatusTable != null
                                        && childStatusObject.Info != null
                                        && Enum.TryParse<Level4Nodes>(childStatusObject.Info, out canBeRequested)
                                        && metaTables.ContainsKey(canBeRequested))
                                    {
                                        childStatusObject.StatusTable.TableInfo = metaTables[canBeRequested];
                                        AddRowIdColomnIfMissing(childStatusObject.StatusTable, "PanelScriptID", "PlateScriptID");
                                        AssertMetaData(childStatusObject.StatusTable, childStatusObject.StatusTable.TableInfo, "Plates: " + childStatusObject.Info);
                                        childStatusObject.StatusTable.SetMinMaxValues();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Build status object hierarchy for stiffener summary
            //----------------------------------------------------
            statusObject = cs.GetStiffenerSummaryStatusObject();
            // Stiffener children use the stiffener row-id column instead of the plate one; the
            // rest of the pass matches the plate pass.
            if (statusObject != null)
            {
                if (statusObject.StatusList.Count > 0)
                {
                    MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaStiffenerSummary");
                    if (metaData != null)
                    {
                        if (metaData.Columns.Count > 0)
                        {
                            foreach (MStatus stiffenerStatusObject in statusObject.StatusList)
                            {
                                if (stiffenerStatusObject.StatusTable == null)
                                {
                                    stiffenerStatusObject.StatusTable = new MTable();
                                }
                                stiffenerStatusObject.StatusTable.TableInfo = metaData; // metaData should hold row headers
                                AddRowIdColomnIfMissing(stiffenerStatusObject.StatusTable, "PanelScriptID", "StiffenerScriptID");
                                stiffenerStatusObject.StatusTable.SetMinMaxValues();
                                foreach (MStatus childStatusObject in stiffenerStatusObject.StatusList)
                                {
                                    Level4Nodes canBeRequested;
                                    if (childStatusObject.StatusTable != null
                                        && childStatusObject.Info != null
                                        && Enum.TryParse<Level4Nodes>(childStatusObject.Info, out canBeRequested)
                                        && metaTables.ContainsKey(canBeRequested))
                                    {
                                        childStatusObject.StatusTable.TableInfo = metaTables[canBeRequested];
                                        AddRowIdColomnIfMissing(childStatusObject.StatusTable, "PanelScriptID", "StiffenerScriptID");
                                        AssertMetaData(childStatusObject.StatusTable, childStatusObject.StatusTable.TableInfo, "Stiff: " + childStatusObject.Info);
                                        childStatusObject.StatusTable.SetMinMaxValues();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Build status object hierarchy for trv. stiffener summary
            //---------------------------------------------------------
            statusObject = cs.GetStatusObject(trvStiffenerSummaryAllPositionName);
            if (statusObject != null)
            {
                if (statusObject.StatusList.Count > 0)
                {
                    // Transverse stiffeners use the same "metaStiffenerSummary" first-level
                    // metadata as longitudinal stiffeners.
                    MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaStiffenerSummary");
                    if (metaData != null)
                    {
                        if (metaData.Columns.Count > 0)
                        {
                            foreach (MStatus stiffenerStatusObject in statusObject.StatusList)
                            {
                                if (stiffenerStatusObject.StatusTable == null)
                                {
                                    stiffenerStatusObject.StatusTable = new MTable();
                                }
                                stiffenerStatusObject.StatusTable.TableInfo = metaData; // metaData should hold row headers
                                AddRowIdColomnIfMissing(stiffenerStatusObject.StatusTable, "PanelScriptID", "StiffenerScriptID");
                                stiffenerStatusObject.StatusTable.SetMinMaxValues();
                                foreach (MStatus childStatusObject in stiffenerStatusObject.StatusList)
                                {
                                    Level4Nodes canBeRequested;
                                    if (childStatusObject.StatusTable != null
                                        && childStatusObject.Info != null
                                        && Enum.TryParse<Level4Nodes>(childStatusObject.Info, out canBeRequested)
                                        && metaTables.ContainsKey(canBeRequested))
                                    {
                                        childStatusObject.StatusTable.TableInfo = metaTables[canBeRequested];
                                        AddRowIdColomnIfMissing(childStatusObject.StatusTable, "PanelScriptID", "StiffenerScriptID");
                                        AssertMetaData(childStatusObject.StatusTable, childStatusObject.StatusTable.TableInfo, "Trv. Stiff: " + childStatusObject.Info);
                                        childStatusObject.StatusTable.SetMinMaxValues();
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Build status object hierarchy for main frame summary
            //-----------------------------------------------------
            statusObject = cs.GetStatusObject(mainFrameSummaryAllPositionName);
            // Main frames use their own "metaMainFrameSummary" metadata but the stiffener row-id
            // column.
            if (statusObject != null)
            {
                if (statusObject.StatusList.Count > 0)
                {
                    MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaMainFrameSummary");
                    if (metaData != null)
                    {
                        if (metaData.Columns.Count > 0)
                        {
                            foreach (MStatus mainFrameStatusObject in statusObject.StatusList)
                            {
                                if (mainFrameStatusObject.StatusTable == null)
                                {
                                    mainFrameStatusObject.StatusTable = new MTable();
                                }
                                mainFrameStatusObject.StatusTable.TableInfo = metaData; // metaData should hold row headers
                                AddRowIdColomnIfMissing(mainFrameStatusObject.StatusTable, "PanelScriptID", "StiffenerScriptID");
                                mainFrameStatusObject.StatusTable.SetMinMaxValues();
                                foreach (MStatus childStatusObject in mainFrameStatusObject.StatusList)
                                {
                                    Level4Nodes canBeRequested;
                                    if (childStatusObject.StatusTable != null
                                        && childStatusObject.Info != null
                                        && Enum.TryParse<Level4Nodes>(childStatusObject.Info, out canBeRequested)
                                        && metaTables.ContainsKey(canBeRequested))
                                    {
                                        childStatusObject.StatusTable.TableInfo = metaTables[canBeRequested];
                                        AddRowIdColomnIfMissing(childStatusObject.StatusTable, "PanelScriptID", "StiffenerScriptID");
                                        AssertMetaData(childStatusObject.StatusTable, childStatusObject.StatusTable.TableInfo, "Main Frame: " + childStatusObject.Info);
                                        childStatusObject.StatusTable.SetMinMaxValues();
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads corrugated bulkhead results per panel, with a metadata map built here from
        /// "/CorrugatedBulkheadYielding/MetaDataTables" rather than the shared level-4 map. The
        /// progress counter starts from zero again, and cancellation breaks this loop at its first
        /// panel.
        /// </summary>
        private static void LoadCorrugatedBulkheadResultsForPanels(MCrossSection cs, string h5FileName, loadDefinition loadDef, IProgress reporter)
        {
            // Process each panel
            int percentOfProcess = 0;
            int percentPerPanel = cs.Panels.Count > 0 ? 100 / cs.Panels.Count : 1;
            // Only the four corrugated keys can appear in this map, so the TryParse lookup below
            // matches only corrugated grandchildren.
            Dictionary<Level4Nodes, MTableInfo> metaTables = new Dictionary<Level4Nodes, MTableInfo>(); // Defines headers for corrugated bulkhead subtables
            // Each metadata entry is added only when it exists and has columns; a missing one
            // leaves its key out of both this map and the column-index map built from it.
            MTableInfo metaData = ReadHDF5MetaData(h5FileName, @"/CorrugatedBulkheadYielding/MetaDataTables", "metaCorrugated");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.CorrugatedBulkheadGeneral, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, @"/CorrugatedBulkheadYielding/MetaDataTables", "metaCorrugatedTankerWeb");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.CorrugatedBulkheadTankerWeb, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, @"/CorrugatedBulkheadYielding/MetaDataTables", "metaCorrugatedTankerFlange");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.CorrugatedBulkheadTankerFlange, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, @"/CorrugatedBulkheadYielding/MetaDataTables", "metaCorrugatedTankerSectionModulus");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.CorrugatedBulkheadTankerSectionModulus, metaData);
                }
            }
            // Built from this local map, so if GetXposColIndexes yields no entry for a corrugated
            // key, the indexer in ReadCorrugatedDataFromDataBase throws KeyNotFoundException and
            // LoadResults wraps it.
            Dictionary<Level4Nodes, int> xposColIndexes = GetXposColIndexes(metaTables);
            // Same loop shape as the plate and stiffener pass: cancellation stops reading but the
            // hierarchy pass below still runs.
            foreach (MPanel panel in cs.Panels)
            {
                // Update progress monitor meter
                if (reporter != null)
                {
                    if (reporter.CancellationPending)
                    {
                        break;
                    }
                    // With 4 panels each step is 25, so the meter climbs 25, 50, 75, 100 a second
                    // time after the plate and stiffener loop.
                    percentOfProcess += percentPerPanel;
                    reporter.ReportProgress(percentOfProcess);
                }
                if (ReadCorrugatedDataFromDataBase(panel, h5FileName, loadDef, xposColIndexes, reporter) < 0)
                {
                    break; // An error occured
                }
            }

            // Build status object hierarchy for corrugation summary
            //------------------------------------------------------
            MStatus statusObject = cs.GetCorrugationSummaryStatusObject();
            // Corrugation children get the plate row-id column, matching the aggregated
            // corrugation summary.
            if (statusObject != null)
            {
                if (statusObject.StatusList.Count > 0)
                {
                    // The local metaData variable is reused for the first-level metadata; the four
                    // corrugated entries are already stored in metaTables, so overwriting it does
                    // not affect them.
                    metaData = ReadHDF5MetaData(h5FileName, @"/Summary/MetaDataTables", "metaCorrugatedSummary");
                    if (metaData != null)
                    {
                        if (metaData.Columns.Count > 0)
                        {
                            foreach (MStatus corrugatedStatusObject in statusObject.StatusList)
                            {
                                if (corrugatedStatusObject.StatusTable == null)
                                {
                                    corrugatedStatusObject.StatusTable = new MTable();
                                }
                                corrugatedStatusObject.StatusTable.TableInfo = metaData; // metaData should hold row headers
                                AddRowIdColomnIfMissing(corrugatedStatusObject.StatusTable, "PanelScriptID", "PlateScriptID");
                                corrugatedStatusObject.StatusTable.SetMinMaxValues();
                                foreach (MStatus childStatusObject in corrugatedStatusObject.StatusList)
                                {
                                    Level4Nodes canBeRequested;
                                    if (childStatusObject.StatusTable != null
                                        && childStatusObject.Info != null
                                        && Enum.TryParse<Level4Nodes>(childStatusObject.Info, out canBeRequested)
                                        && metaTables.ContainsKey(canBeRequested))
                                    {
                                        childStatusObject.StatusTable.TableInfo = metaTables[canBeRequested];
                                        AddRowIdColomnIfMissing(childStatusObject.StatusTable, "PanelScriptID", "PlateScriptID");
                                        AssertMetaData(childStatusObject.StatusTable, childStatusObject.StatusTable.TableInfo, "Plates: " + childStatusObject.Info);
                                        childStatusObject.StatusTable.SetMinMaxValues();
                                    }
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
        /// Builds the map from Level4Nodes to column metadata for hull girder, plate, stiffener,
        /// transverse stiffener and main frame tables. Keys whose metadata is missing or has no
        /// columns are left out, and the hierarchy passes then leave the matching tables without
        /// TableInfo.
        /// </summary>
        private static Dictionary<Level4Nodes, MTableInfo> LoadLevel4MetaTables(string h5FileName)
        { // Defines headers for level 4 tables (hull girder strength, plates, stiffeners ect.)
            // Each key is added at most once, so Dictionary.Add cannot throw on a duplicate here.
            Dictionary<Level4Nodes, MTableInfo> metaTables = new Dictionary<Level4Nodes, MTableInfo>();

            // The five hull girder entries all come from the same metadata group, one table per
            // requirement.
            MTableInfo metaData = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaHTextent");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.MaxHTextent, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaMinHullGirderSectionReq");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.MinHullGirderSectionReq, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaSectionModulusReq");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.SectionModulusReq, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaShearStress");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.ShearStress, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "HullGirderStrength/MetaDataTables", "metaShearStressReq");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.ShearStressReq, metaData);
                }
            }
            // From here on the metadata tables live in groups named after the check type, such as
            // MinThickness, Yielding, Buckling and SlendernessRequirements.
            metaData = ReadHDF5MetaData(h5FileName, "/MinThickness/MetaDataTables", "metaMinThickPlates");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.PlateMinThick, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_tmin_req_plates");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.PlateYield, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/Buckling/MetaDataTables", "metaPlateBucklingAggregated");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.PlateBuckling, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/SlendernessRequirements/MetaDataTables", "metaSlenderPlates");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.PlateSlenderness, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaGrabPlates");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.PlateGrab, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/MinThickness/MetaDataTables", "metaMinThickStiffeners");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.StiffMinThick, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_Z_req_stiffeners");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.StiffYield_Z, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_tw_req_stiffeners");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.StiffYield_tw, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/Buckling/MetaDataTables", "metaStiffenerBucklingAggregated");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.StiffBuckling, metaData);
                }
            }
            // The fatigue metadata table is named "metaStiffenerSummary" but is read from the
            // "/Fatigue/MetaDataTables" group, so it is a different table from the summary
            // metadata of the same name under "/Summary/MetaDataTables".
            metaData = ReadHDF5MetaData(h5FileName, "/Fatigue/MetaDataTables", "metaStiffenerSummary");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.StiffFatigue, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/SlendernessRequirements/MetaDataTables", "metaSlenderStiffeners");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.StiffSlenderness, metaData);
                }
            }
            // Only buckling and slenderness get transverse-stiffener metadata; no entries are
            // added for TrStiffMinThick, TrStiffYield_Z or TrStiffYield_tw.
            metaData = ReadHDF5MetaData(h5FileName, "/Buckling/MetaDataTables", "metaTRVStiffenerBucklingAggregated");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.TrStiffBuckling, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/SlendernessRequirements/MetaDataTables", "metaSlenderTRVStiffeners");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.TrStiffSlenderness, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/MinThickness/MetaDataTables", "metaMinThickMainFrames");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.MainFrameMinThick, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_Ash_req_MainFrames");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.MainFrameYield_Ash, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_Z_req_MainFrames");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.MainFrameYield_Z, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaHighest_tw_req_MainFrames");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.MainFrameYield_tw, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/Buckling/MetaDataTables", "metaMainFrameBucklingAggregated");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.MainFrameBuckling, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/SlendernessRequirements/MetaDataTables", "metaSlenderMainFrames");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.MainFrameSlenderness, metaData);
                }
            }
            metaData = ReadHDF5MetaData(h5FileName, "/Yielding/MetaDataTables", "metaMainFrameBrackets");
            if (metaData != null)
            {
                if (metaData.Columns.Count > 0)
                {
                    metaTables.Add(Level4Nodes.MainFrameBracketsYield, metaData);
                }
            }
            // The returned map is also the input to GetXposColIndexes, so a key missing here can
            // also be missing from the column-index map.
            return metaTables;
        }

        /// <summary>
        /// Reads the hull girder summary table for the cross section and, when prescriptive results
        /// are wanted, five detailed requirement tables as children of it. Returns 1 whenever it
        /// finishes.
        /// </summary>
        private static int ReadHGStrengthDataFromDataBase(MCrossSection crossSection, string h5FileName, loadDefinition loadDef, Dictionary<Level4Nodes, int> xposColIndexes, IProgress progressManager)
        { // Load results for _HullGirderStrength
            // Despite its name, this variable holds the hull girder strength summary node, not a
            // plate node.
            MStatus plateStatusObject = crossSection.GetHullGirderStrengthSummaryStatusObject();
            if (plateStatusObject != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading hull girder strength summary for '" + crossSection.Name + "'");
                }
                MTable nodalResultsTable = new MTable();
                // The summary table is read in full without a position filter, whatever the
                // loadDefinition says.
                ReadHDF5.Read(h5FileName, @"/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/HullGirderStrengthSummary", ref nodalResultsTable);
                // "xPos" names the column by which the summary table is attached under the parent
                // node; the detailed tables below are then added one level further down.
                MStatus.SetTableInChildOfParentStatus("xPos", nodalResultsTable, "Hull Girder Strength ", plateStatusObject, MStatusObjectTypes.Plate);

                // Detailed tables are read only under HavePresc, so a fatigue-only or ULS-only
                // load gets the summary table but no requirement breakdown.
                if(loadDef.HavePresc)
                {
                    nodalResultsTable = new MTable();
                    // Each detailed read hands over the column index stored for its Level4Nodes
                    // key and the prescriptive position list; a key missing from xposColIndexes
                    // throws here.
                    ReadHDF5.Read(h5FileName, @"/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/HighTensionSteel", ref nodalResultsTable, xposColIndexes[Level4Nodes.MaxHTextent], loadDef.Presc);
                    SetTableInChildChildOfStatus(plateStatusObject, nodalResultsTable, "Hull Girder Strength ", "HT steel extent", MStatusObjectTypes.Plate, Level4Nodes.MaxHTextent.ToString());

                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/MinimumHullGirderSectionRequirement", ref nodalResultsTable, xposColIndexes[Level4Nodes.MinHullGirderSectionReq], loadDef.Presc);
                    SetTableInChildChildOfStatus(plateStatusObject, nodalResultsTable, "Hull Girder Strength ", "Minimum requirements at midship part", MStatusObjectTypes.Plate, Level4Nodes.MinHullGirderSectionReq.ToString());

                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/SectionModulusRequirements", ref nodalResultsTable, xposColIndexes[Level4Nodes.SectionModulusReq], loadDef.Presc);
                    SetTableInChildChildOfStatus(plateStatusObject, nodalResultsTable, "Hull Girder Strength ", "Vertical hull girder bending strength", MStatusObjectTypes.Plate, Level4Nodes.SectionModulusReq.ToString());

                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/ShearStress", ref nodalResultsTable, xposColIndexes[Level4Nodes.ShearStress], loadDef.Presc);
                    SetTableInChildChildOfStatus(plateStatusObject, nodalResultsTable, "Hull Girder Strength ", "Hull girder shear capacity", MStatusObjectTypes.Plate, Level4Nodes.ShearStress.ToString());

                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/HullGirderStrength/" + crossSection.GetCrossSectionName() + "/shearStressRequirement", ref nodalResultsTable, xposColIndexes[Level4Nodes.ShearStressReq], loadDef.Presc);
                    SetTableInChildChildOfStatus(plateStatusObject, nodalResultsTable, "Hull Girder Strength ", "Vertical hull girder shear strength", MStatusObjectTypes.Plate, Level4Nodes.ShearStressReq.ToString());
                }
            }
            return 1;
        }

        /// <summary>
        /// Reads one panel's tables for every stiffener-type and plate category whose summary node
        /// exists: a summary table first, then the detailed check tables when their analysis type
        /// is requested. Returns 1 whenever it finishes.
        /// </summary>
        private static int ReadPanelDataFromDataBase(MPanel panel, string h5FileName, loadDefinition loadDef, Dictionary<Level4Nodes, int> xposColIndexes, IProgress progressManager)
        {
            // For cross section CS1 and panel ScriptId P7 this gives "/CS1/P7", which becomes
            // "/Summary/CS1/P7/PlateSummary" for the summary and group "/Yielding/CS1/P7" with
            // table "Highest_tmin_req_plates" for plate yielding.
            string panelSubFolder = "/" + panel.CrossSection.GetCrossSectionName() + "/" + panel.ScriptId;

            MStatus statusObject;
            MTable nodalResultsTable;
            // Nodes are looked up through the panel's cross section on every panel, so all panels
            // add their tables under the same shared summary nodes.
            statusObject = panel.CrossSection.GetPlateSummaryStatusObject();
            if (statusObject != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading plate summary for '" + panel.Name + "'");
                }
                nodalResultsTable = new MTable();
                // Summary reads use the full path in one string and no position filter; detailed
                // reads below pass group and table name separately plus a position column and
                // list.
                ReadHDF5.Read(h5FileName, @"/Summary" + panelSubFolder + "/PlateSummary", ref nodalResultsTable);
                // The label "plate summary " and type Plate are used for every node this call
                // creates; they must match the labels used for the detailed tables below so both
                // end up under the same parent.
                MStatus.SetTableInChildOfParentStatus("xPos", nodalResultsTable, "plate summary ", statusObject, MStatusObjectTypes.Plate);

                // Detailed plate tables are read only for prescriptive positions; there is no
                // plate fatigue or ULS read.
                if (loadDef.HavePresc)
                {
                    // Read requested result
                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading stiffener minimum thickness for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    // The column index comes from xposColIndexes under the same Level4Nodes key
                    // whose name is passed as the last argument below, so data and metadata for a
                    // table are always looked up through one key.
                    ReadHDF5.Read(h5FileName, @"/MinThickness" + panelSubFolder, "Plates", ref nodalResultsTable, xposColIndexes[Level4Nodes.PlateMinThick], loadDef.Presc);
                    // The last argument is the Level4Nodes name that the plate hierarchy pass in
                    // LoadPlatesAndStiffenersResultsForPanels parses back to attach
                    // "metaMinThickPlates".
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "plate summary ", "Minimum thickness", MStatusObjectTypes.Plate, Level4Nodes.PlateMinThick.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading plate yielding for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Yielding" + panelSubFolder, "Highest_tmin_req_plates", ref nodalResultsTable, xposColIndexes[Level4Nodes.PlateYield], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "plate summary ", "Yielding", MStatusObjectTypes.Plate, Level4Nodes.PlateYield.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading plate buckling for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Buckling" + panelSubFolder, "PlateBucklingAggregated", ref nodalResultsTable, xposColIndexes[Level4Nodes.PlateBuckling], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "plate summary ", "Buckling", MStatusObjectTypes.Plate, Level4Nodes.PlateBuckling.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading slenderness for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/SlendernessRequirements" + panelSubFolder, "Plates", ref nodalResultsTable, xposColIndexes[Level4Nodes.PlateSlenderness], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "plate summary ", "Slenderness", MStatusObjectTypes.Plate, Level4Nodes.PlateSlenderness.ToString());

                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading grab for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Yielding" + panelSubFolder, "PlatesGrab", ref nodalResultsTable, xposColIndexes[Level4Nodes.PlateGrab], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "plate summary ", "Grab", MStatusObjectTypes.Plate, Level4Nodes.PlateGrab.ToString());
                }
            }

            // The stiffener node exists when prescriptive or fatigue positions are wanted, so its
            // summary is read in both cases while the two branches below pick the detailed tables.
            statusObject = panel.CrossSection.GetStiffenerSummaryStatusObject();
            if (statusObject != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading stiffener summary for '" + panel.Name + "'");
                }

                nodalResultsTable = new MTable();
                // The stiffener summary table is read whether or not any detailed table follows.
                ReadHDF5.Read(h5FileName, @"/Summary" + panelSubFolder + "/StiffenerSummary", ref nodalResultsTable);
                MStatus.SetTableInChildOfParentStatus("xPos", nodalResultsTable, "stiffener summary ", statusObject, MStatusObjectTypes.Stiffener);

                if (loadDef.HavePresc)
                {
                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading stiffener minimum thickness for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/MinThickness" + panelSubFolder, "Stiffener", ref nodalResultsTable, xposColIndexes[Level4Nodes.StiffMinThick], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "stiffener summary ", "Minimum thickness", MStatusObjectTypes.Stiffener, Level4Nodes.StiffMinThick.ToString());

                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading stiffener yielding for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Yielding" + panelSubFolder, "Highest_Z_req_stiffeners", ref nodalResultsTable, xposColIndexes[Level4Nodes.StiffYield_Z], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "stiffener summary ", "Yielding Z req.", MStatusObjectTypes.Stiffener, Level4Nodes.StiffYield_Z.ToString());
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Yielding" + panelSubFolder, "Highest_tw_req_stiffeners", ref nodalResultsTable, xposColIndexes[Level4Nodes.StiffYield_tw], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "stiffener summary ", "Yielding tw req.", MStatusObjectTypes.Stiffener, Level4Nodes.StiffYield_tw.ToString());

                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading stiffener buckling for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Buckling" + panelSubFolder, "StiffenerBucklingAggregated", ref nodalResultsTable, xposColIndexes[Level4Nodes.StiffBuckling], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "stiffener summary ", "Buckling", MStatusObjectTypes.Stiffener, Level4Nodes.StiffBuckling.ToString());

                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading slenderness for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/SlendernessRequirements" + panelSubFolder, "Stiffeners", ref nodalResultsTable, xposColIndexes[Level4Nodes.StiffSlenderness], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "stiffener summary ", "Slenderness", MStatusObjectTypes.Stiffener, Level4Nodes.StiffSlenderness.ToString());
                }

                // Fatigue is read independently of HavePresc, so a fatigue-only load gets the
                // stiffener summary plus only this detailed table.
                if (loadDef.HaveFatigue)
                {
                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading fatigue for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    // The fatigue read is the only per-panel read filtered by the fatigue position
                    // list instead of the prescriptive one.
                    ReadHDF5.Read(h5FileName, @"/Fatigue" + panelSubFolder, "StiffenerSummary", ref nodalResultsTable, xposColIndexes[Level4Nodes.StiffFatigue], loadDef.Fatigue);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "stiffener summary ", "Fatigue", MStatusObjectTypes.Stiffener, Level4Nodes.StiffFatigue.ToString());
                }
            }

            // The node exists only when prescriptive results were requested, so the summary read
            // and the HavePresc branch below both run only in that case.
            statusObject = panel.CrossSection.GetStatusObject(trvStiffenerSummaryAllPositionName);
            if (statusObject != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading trv. stiffener summary for '" + panel.Name + "'");
                }
                nodalResultsTable = new MTable();
                ReadHDF5.Read(h5FileName, @"/Summary" + panelSubFolder + "/TRVStiffenerSummary", ref nodalResultsTable);
                // Transverse stiffener nodes reuse the stiffener Level4Nodes keys for their Info.
                // They therefore get the same headers as longitudinal stiffeners, except for
                // buckling and slenderness.
                MStatus.SetTableInChildOfParentStatus("xPos", nodalResultsTable, "trv. stiffener summary ", statusObject, MStatusObjectTypes.TrvStiffener);

                if (loadDef.HavePresc)
                {
                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading trv. stiffener minimum thickness for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    // Uses the StiffMinThick column index and key, so the transverse minimum
                    // thickness table is matched to the longitudinal stiffener metadata
                    // "metaMinThickStiffeners".
                    ReadHDF5.Read(h5FileName, @"/MinThickness" + panelSubFolder, "TransverseStiffeners", ref nodalResultsTable, xposColIndexes[Level4Nodes.StiffMinThick], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "trv. stiffener summary ", "Minimum thickness", MStatusObjectTypes.TrvStiffener, Level4Nodes.StiffMinThick.ToString());

                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading trv. stiffener yielding for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Yielding" + panelSubFolder, "Highest_Z_req_TRVstiffeners", ref nodalResultsTable, xposColIndexes[Level4Nodes.StiffYield_Z], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "trv. stiffener summary ", "Yielding Z req.", MStatusObjectTypes.TrvStiffener, Level4Nodes.StiffYield_Z.ToString());
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Yielding" + panelSubFolder, "Highest_tw_req_TRVstiffeners", ref nodalResultsTable, xposColIndexes[Level4Nodes.StiffYield_tw], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "trv. stiffener summary ", "Yielding tw req.", MStatusObjectTypes.TrvStiffener, Level4Nodes.StiffYield_tw.ToString());

                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading trv. stiffener buckling for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    // From here the transverse stiffener keys TrStiffBuckling and
                    // TrStiffSlenderness are used, each with its own metadata and column index.
                    ReadHDF5.Read(h5FileName, @"/Buckling" + panelSubFolder, "TRVStiffenerBucklingAggregated", ref nodalResultsTable, xposColIndexes[Level4Nodes.TrStiffBuckling], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "trv. stiffener summary ", "Buckling", MStatusObjectTypes.TrvStiffener, Level4Nodes.TrStiffBuckling.ToString());

                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading slenderness for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/SlendernessRequirements" + panelSubFolder, "TransverseStiffeners", ref nodalResultsTable, xposColIndexes[Level4Nodes.TrStiffSlenderness], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "trv. stiffener summary ", "Slenderness", MStatusObjectTypes.TrvStiffener, Level4Nodes.TrStiffSlenderness.ToString());
                }
            }

            // Main frame summary
            statusObject = panel.CrossSection.GetStatusObject(mainFrameSummaryAllPositionName);
            // Main frame nodes all use the TrvStiffener object type, matching how the summary node
            // was created in LoadResults.
            if (statusObject != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading main frame summary for '" + panel.Name + "'");
                }
                nodalResultsTable = new MTable();
                ReadHDF5.Read(h5FileName, @"/Summary" + panelSubFolder + "/MainFrameSummary", ref nodalResultsTable);
                // The label "main frame summary " is shared by the summary read and all detailed
                // reads so they group under the same parent.
                MStatus.SetTableInChildOfParentStatus("xPos", nodalResultsTable, "main frame summary ", statusObject, MStatusObjectTypes.TrvStiffener);

                if (loadDef.HavePresc)
                {
                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading main frame minimum thickness for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    // Main frames have their own key for every table, including the bracket
                    // yielding table that no other category reads.
                    ReadHDF5.Read(h5FileName, @"/MinThickness" + panelSubFolder, "MainFrames", ref nodalResultsTable, xposColIndexes[Level4Nodes.MainFrameMinThick], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "main frame summary ", "Minimum thickness", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameMinThick.ToString());

                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading main frame yielding for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Yielding" + panelSubFolder, "Highest_Ash_req_MainFrames", ref nodalResultsTable, xposColIndexes[Level4Nodes.MainFrameYield_Ash], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "main frame summary ", "Yielding Ash req.", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameYield_Ash.ToString());
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Yielding" + panelSubFolder, "Highest_Z_req_MainFrames", ref nodalResultsTable, xposColIndexes[Level4Nodes.MainFrameYield_Z], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "main frame summary ", "Yielding Z req.", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameYield_Z.ToString());
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Yielding" + panelSubFolder, "Highest_tw_req_MainFrames", ref nodalResultsTable, xposColIndexes[Level4Nodes.MainFrameYield_tw], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "main frame summary ", "Yielding tw req.", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameYield_tw.ToString());

                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading main frame brackets yielding for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    // The bracket table lives in the Yielding group like the other main frame
                    // yielding tables but has its own Level4Nodes key, metadata and column index.
                    ReadHDF5.Read(h5FileName, @"/Yielding" + panelSubFolder, "MainFrameBrackets", ref nodalResultsTable, xposColIndexes[Level4Nodes.MainFrameBracketsYield], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "main frame summary ", "Yielding brackets", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameBracketsYield.ToString());

                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading main frame buckling for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/Buckling" + panelSubFolder, "MainFrameBucklingAggregated", ref nodalResultsTable, xposColIndexes[Level4Nodes.MainFrameBuckling], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "main frame summary ", "Buckling", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameBuckling.ToString());

                    if (progressManager != null)
                    { 
                        progressManager.ReportProgress(-1, "Reading slenderness for '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/SlendernessRequirements" + panelSubFolder, "MainFrames", ref nodalResultsTable, xposColIndexes[Level4Nodes.MainFrameSlenderness], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "main frame summary ", "Slenderness", MStatusObjectTypes.TrvStiffener, Level4Nodes.MainFrameSlenderness.ToString());
                }
            }
            // No path returns anything other than 1; a failed read surfaces only as an exception.
            return 1;
        }

        /// <summary>
        /// Reads one panel's corrugated bulkhead summary table and, for prescriptive positions,
        /// four detailed yielding tables, using the corrugated-only column-index map built by
        /// LoadCorrugatedBulkheadResultsForPanels. Returns 1 whenever it finishes.
        /// </summary>
        private static int ReadCorrugatedDataFromDataBase(MPanel panel, string h5FileName, loadDefinition loadDef, Dictionary<Level4Nodes, int> xposColIndexes, IProgress progressManager)
        {
            // Built the same way as in ReadPanelDataFromDataBase, so both readers address the same
            // "/<cross section>/<panel ScriptId>" sub-folder under different top-level groups.
            string panelSubFolder = "/" + panel.CrossSection.GetCrossSectionName() + "/" + panel.ScriptId;

            // Corrugation summary
            MStatus statusObject = panel.CrossSection.GetCorrugationSummaryStatusObject();
            // The corrugation node exists only for prescriptive loads, and LoadResults removes it
            // afterwards if no panel added a child.
            if (statusObject != null)
            {
                if (progressManager != null)
                {
                    progressManager.ReportProgress(-1, "Reading corrugation summary for '" + panel.Name + "'");
                }
                MTable nodalResultsTable = new MTable();
                ReadHDF5.Read(h5FileName, @"/Summary" + panelSubFolder + "/CorrugatedSummary", ref nodalResultsTable);
                // Corrugation nodes use the Plate object type and the "corrugated bulkhead summary
                // " label shared with the four detailed reads below.
                MStatus.SetTableInChildOfParentStatus("xPos", nodalResultsTable, "corrugated bulkhead summary ", statusObject, MStatusObjectTypes.Plate);

                if (loadDef.HavePresc)
                {
                    // Read requested result
                    if (progressManager != null)
                    {
                        progressManager.ReportProgress(-1, "Reading corrugation results '" + panel.Name + "'");
                    }
                    nodalResultsTable = new MTable();
                    // All four detailed reads come from the "/CorrugatedBulkheadYielding" group
                    // and index the local map, so each needs its metadata table to have been found
                    // in LoadCorrugatedBulkheadResultsForPanels.
                    ReadHDF5.Read(h5FileName, @"/CorrugatedBulkheadYielding" + panelSubFolder, "Highest_tmin_req_plates_corr_bhd", ref nodalResultsTable, xposColIndexes[Level4Nodes.CorrugatedBulkheadGeneral], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "corrugated bulkhead summary ", "Yielding Plates General", MStatusObjectTypes.Plate, Level4Nodes.CorrugatedBulkheadGeneral.ToString());


                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/CorrugatedBulkheadYielding" + panelSubFolder, "Highest_tmin_req_corr_bhd_plates_web", ref nodalResultsTable, xposColIndexes[Level4Nodes.CorrugatedBulkheadTankerWeb], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "corrugated bulkhead summary ", "Yielding Web Plates Tanker", MStatusObjectTypes.Plate, Level4Nodes.CorrugatedBulkheadTankerWeb.ToString());


                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/CorrugatedBulkheadYielding" + panelSubFolder, "Highest_tmin_req_corr_bhd_plates_flange", ref nodalResultsTable, xposColIndexes[Level4Nodes.CorrugatedBulkheadTankerFlange], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "corrugated bulkhead summary ", "Yielding Flange Plates Tanker", MStatusObjectTypes.Plate, Level4Nodes.CorrugatedBulkheadTankerFlange.ToString());


                    nodalResultsTable = new MTable();
                    ReadHDF5.Read(h5FileName, @"/CorrugatedBulkheadYielding" + panelSubFolder, "Highest_tmin_req_corr_bhd_plates_sect_mod", ref nodalResultsTable, xposColIndexes[Level4Nodes.CorrugatedBulkheadTankerSectionModulus], loadDef.Presc);
                    SetTableInChildChildOfStatus(statusObject, nodalResultsTable, "corrugated bulkhead summary ", "Yielding Section Modulus Tanker", MStatusObjectTypes.Plate, Level4Nodes.CorrugatedBulkheadTankerSectionModulus.ToString());
                }
            }

            // Like the other panel readers, it has no failure return; the break on a negative
            // result in the caller is reached only if this changes.
            return 1;
        }
    }
}
