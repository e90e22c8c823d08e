/*
 * Loads calculation results stored in HDF5 files into the cross sections of a ship and gathers the
 * status messages those results carry. LoadResults walks every calculation name and every valid
 * summary row, turns each row's x position into millimetres, and finds the cross section at that
 * position. For each match, Load builds a tree of MStatus objects from the result definition's
 * node tree: the results tree goes into the section's StatusList and the message tree into a
 * throwaway list. LoadTreeNodesWithChildren fills each node's table and optional metadata. Empty
 * top-level nodes are then pruned from the section.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Calculations;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    /// <summary>
    /// Stateless helper; everything it changes lives on the CrossSectionComponent and the
    /// MCrossSection objects passed in.
    /// </summary>
    internal static class H5LoadResults
    {
        /// <summary>
        /// Returns the gathered messages, or null as soon as a results load reports failure.
        /// Callers must tell null (aborted) apart from an empty list (loaded, no messages). Results
        /// already loaded into earlier sections stay in place when it aborts.
        /// </summary>
        internal static List<Message> LoadResults(CrossSectionComponent csc, CSAnalysePositionList limitXPositions, Basis.IProgress reporter)
        {

            // Two definition lists share calculation names: one describes the result tables, the
            // other the message tables for the same calculation.
            ResultDefinitionList stiffenerMemberCalcs = ResultDefinitionList.DefaultList(csc.Ship.ShipData);
            ResultDefinitionList messageCalcs = ResultDefinitionList.MessageList(csc.Ship.ShipData);

            IEnumerable<string> calcNames = stiffenerMemberCalcs.AvailableCalculationNames();

            List<Message> errorList = new List<Message>();

            // The summary lists, per calculation, the rows that have results and the HDF5 file
            // they live in.
            H5Summary calculationResult = new H5Summary(csc.Ship.VesselID);

            foreach (string name in calcNames) //for each known calc
            {
                foreach (H5SummaryRow row in calculationResult.GetValidResults(name))
                {
                    string xPosType;
                    double xPosMm;
                    string id;

                    // Rows whose x position string cannot be evaluated against the frame table are
                    // skipped silently.
                    if (csc.Ship.FrameTable.TryEvaluateXPosString(row.XPos, out xPosType, out xPosMm, out id))
                    {

                        // && binds tighter than ||, so a null limitXPositions loads every
                        // position. Otherwise the position must be in the list, and "MELVENIX
                        // Prescriptive" also needs it listed for CSAnalysisType.PreProcessing.
                        if (limitXPositions == null || limitXPositions.Contains(xPosMm) &&
                            (name == "MELVENIX Prescriptive" ? limitXPositions.Contains(xPosMm, CSAnalysisType.PreProcessing) : true))
                        {
                            // find the correct Cross section pos
                            MCrossSection cs = csc.GetCSAtPos(xPosMm, out id);
                            // A position with no cross section is skipped; no message is added for
                            // it.
                            if (cs != null)
                            {
                                // Returns false only when the definition list has no entry for
                                // this name, because Load rejects a null definition.
                                if (!LoadCSResult(cs, xPosMm, calculationResult.H5File, stiffenerMemberCalcs[name], reporter))
                                {
                                    // Returning null here also drops any messages gathered so far.
                                    return null;
                                }

                                // load messages into list
                                LoadMessages(csc, cs, xPosMm, calculationResult.H5File, messageCalcs[name], reporter, errorList);

                            }
                        }
                    }
                }
            }

            // May be empty when no position matched or no message rows were found.
            return errorList;
        }

        private static bool LoadCSResult(MCrossSection cs,
           double posMM, string h5FileName, ResultDefinition resultDefinition, Basis.IProgress reporter)
        {
            // Results are written straight into the section's own StatusList, so repeated loads
            // reuse the same-named nodes through GetOrMakeStatusObject.
            return Load(cs, cs.StatusList, posMM, h5FileName, resultDefinition, reporter);
        }

        private static void LoadMessages(CrossSectionComponent csc, MCrossSection cs,
            double posMM, string h5FileName, ResultDefinition resultDefinition, Basis.IProgress reporter,
            List<Message> errorList)
        {
            // Message tables are read into a scratch list so they never join the section's results
            // tree; only their rows are copied out.
            List<MStatus> tempList = new List<MStatus>();
            // A null message definition makes Load return false, and nothing is added.
            if (Load(cs, tempList, posMM, h5FileName, resultDefinition, reporter))
            {
                // load results found in 'temp list' (list of status messages) into the 'error list'
                foreach (MStatus status in tempList)
                {
                    // Only the top-level nodes' rows are copied; child nodes in tempList are read
                    // but their rows are not added.
                    foreach( Basis.ResultDB.MRow row in status.StatusTable.Rows)
                    {
                        string text =  row.Cells["Text"].ToString();          // "Stiffener 11:Strength failed"
                        string description = row.Cells["Description"].ToString(); // "Stiffener 11:Stresses failed, all stress criteria should be >= 0. Actual result (min. stress criterion): -5.02E+09"
                        string type = row.Cells["Type"].ToString();

                       errorList.Add(new Message(text, description, type));
                    }
                }
            }
        }

        /// <summary>
        /// When the file does not exist nothing is read, and it still returns true. Any exception
        /// inside, including a bad ObjectType name or a read failure, comes out wrapped in a single
        /// "Fail to load results." exception.
        /// </summary>
        private static bool Load(MCrossSection cs, List<MStatus> statusList,
            double posMM, string h5FileName, ResultDefinition resultDefinition, Basis.IProgress reporter)
        {
            if (resultDefinition == null)
            {
                return false;
            }

            try
            {
                if (File.Exists(h5FileName))
                {
                    if (reporter != null)
                    {
                        reporter.ReportProgress(-1, "Loading file " + h5FileName);
                    }

                    // Load and fill data from HDF5 files
                    foreach (ResultTreeNode calcNodeDef in resultDefinition.Nodes)
                    {

                        // Each top-level definition node maps to one MStatus in statusList,
                        // created on first use and reused afterwards.
                        MStatus parent = GetOrMakeStatusObject(statusList, calcNodeDef, posMM);

                        LoadTreeNodesWithChildren(h5FileName, cs, posMM, parent, calcNodeDef, reporter);
                    }

                    // Pruning always works on cs.StatusList, even when statusList is the scratch
                    // message list.
                    ClearEmptyStatusNodes(cs);

                }
            }
            catch (Exception ex)
            {
                throw new Exception("Fail to load results.", ex);
            }
            return true;

        }

        /// <summary>
        /// Recursive: fills this node's table, then creates or reuses a child MStatus for each
        /// child definition and descends into it.
        /// </summary>
        private static void LoadTreeNodesWithChildren(string h5FileName, MCrossSection cs,
            double posMM, MStatus statusObject, ResultTreeNode nodeDef, Basis.IProgress reporter)
        {
            if (reporter != null)
            {
                reporter.ReportProgress(-1, "Reading '" + nodeDef.Name + "'");
            }

            // Table paths are templates. With posMM 12345.67, "{xposmm}" becomes "12345.7" (one
            // decimal, invariant culture), so the path does not change with the machine's locale.
            string fullTablePath = nodeDef.Table
                    .Replace("{csid}", cs.ScriptId)
                    .Replace("{xposmm}", posMM.ToString("F1", CultureInfo.InvariantCulture));

            Basis.ResultDB.MTable mTable = new Basis.ResultDB.MTable();

            ReadHDF5.Read(h5FileName, fullTablePath, ref mTable);

            // Replaces any table the node held before, so a reload at the same position overwrites
            // rather than appends.
            statusObject.StatusTable = mTable;

            // The metadata table path uses the same placeholders. A missing or empty metadata
            // table gives null and leaves the table without column info.
            string fullTablePathMetaData = nodeDef.Meta
                    .Replace("{csid}", cs.ScriptId)
                    .Replace("{xposmm}", posMM.ToString("F1", CultureInfo.InvariantCulture));

            Basis.ResultDB.MTableInfo mTableInfo = ReadHDF5MetaData(h5FileName, fullTablePathMetaData);

            if (mTableInfo != null)
            {
                AssertMetaData(statusObject.StatusTable, mTableInfo, fullTablePathMetaData);
                statusObject.StatusTable.TableInfo = mTableInfo;
                // Runs only when metadata exists, since it works on TableInfo.
                AddRowIDColomnIfMissing(statusObject.StatusTable);
            }

            statusObject.StatusTable.SetMinMaxValues();

            if (nodeDef.Children != null)
            {
                foreach (ResultTreeNode calcChild in nodeDef.Children)
                {

                    MStatus child = GetOrMakeStatusObject(statusObject.StatusList, calcChild, posMM);
                    LoadTreeNodesWithChildren(h5FileName, cs, posMM, child, calcChild, reporter);
                }
            }
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not shift the indexes still to be visited.
        /// </summary>
        private static void ClearEmptyStatusNodes(MCrossSection cs)
        {
            for (int i = cs.StatusList.Count -1; i >= 0; i--)
            {
                // The cast needs StatusList to be a List<MStatus> at runtime, otherwise it throws.
                if (IsEmptyStatusNode(((System.Collections.Generic.List<MStatus>)cs.StatusList)[i]))
                {
                    cs.StatusList.RemoveAt(i);
                } 
            }
        }

        /// <summary>
        /// A node counts as empty only if every descendant is empty and its own table is missing or
        /// has zero rows. A parent with no rows but one child holding a row is kept.
        /// </summary>
        private static bool IsEmptyStatusNode(MStatus status)
        {
            foreach (MStatus childStatus in status.StatusList)
            {
                if (!IsEmptyStatusNode(childStatus))
                {
                    return false;
                }
            }

            if (status.StatusTable != null)
            {
                return status.StatusTable.Rows.Count == 0;
            }

            return true; // allow for nodes without StatusTables
        }

        /// <summary>
        /// A "{#}" in the definition name makes nodes position-specific. "Stress{#}" at 1200.0 is
        /// reused only by a node named "Stress" with XPos 1200.0. Without the marker, the first
        /// node with the same name is reused whatever its XPos.
        /// </summary>
        private static MStatus GetOrMakeStatusObject(List<MStatus> mList, ResultTreeNode nodeDef, double posMM)
        {
            bool useXPosInName = nodeDef.Name.Contains("{#}");
            string nameWithoutXPos = useXPosInName ? nodeDef.Name.Replace("{#}", "") : nodeDef.Name;

            foreach (MStatus obj in mList)
            {
                if (obj.Name == nameWithoutXPos)
                {
                    if (!useXPosInName || posMM == obj.XPos)
                    {
                        return obj;
                    }
                }
            }

            // no status object is existing

            MStatus newParent = new MStatus
            {
                Name = nodeDef.Name.Replace("{#}", ""),
                ScriptId = System.Guid.NewGuid().ToString(),
                ObjectType = (MStatusObjectTypes)Enum.Parse(typeof(MStatusObjectTypes), nodeDef.ObjectType),
                UseXPosInName = useXPosInName,
                XPos = posMM
            };

            mList.Add(newParent);
            return newParent;
        }

        private static MTableInfo ReadHDF5MetaData(string hdf5File, string hdf5Group, string hdf5Table)
        {
            return ReadHDF5MetaData(hdf5File, hdf5Group + "/" + hdf5Table);
        }

        private static MTableInfo ReadHDF5MetaData(string hdf5File, string hdf5FullTablePath)
        {
            Basis.ResultDB.MTable mTable = new Basis.ResultDB.MTable();
            // A read that returns zero or fewer rows means there is no metadata, so null is
            // returned.
            if (ReadHDF5.Read(hdf5File, hdf5FullTablePath, ref mTable) <= 0)
            {
                return null;
            }

            MTableInfo mTableInfo = new MTableInfo();
            // Each row of the metadata table describes one column of the data table, in column
            // order.
            foreach (MRow row in mTable.Rows)
            {
                MColumn metaData = new MColumn();
                MetaTableHelper.SetMetaTableRowSafer(row, metaData, mTable.TableInfo);
                mTableInfo.Columns.Add(metaData);
            }

            // Index i matches the column position. When several columns qualify as XPos, the last
            // one wins.
            int i = 0;
            foreach (MColumn metaData in mTableInfo.Columns)
            {
                if (metaData.ColumnType == Basis.ResultDB.MEnumColumnType.xPos)
                {
                    mTableInfo.XPosColumn = i;
                }
                else if (metaData.Name == "Frame No" || metaData.Name == "FrameNo")
                {
                    mTableInfo.XPosColumn = i;
                }

                if (metaData.Name == "Row Number")
                {
                    mTableInfo.UseRowNumberColumn = true;
                    mTableInfo.RowNumberColumn = i;
                }

                if (metaData.Name == "RowID")
                {
                    mTableInfo.RowIDColumn = i;
                }

                i++;
            }

            return mTableInfo;
        }

        /// <summary>
        /// Gives tables a RowID column index when the metadata did not name one, building it from
        /// script IDs if needed, and fills in a missing XPos column by name.
        /// </summary>
        private static void AddRowIDColomnIfMissing(MTable table)
        {
            if (table.TableInfo != null)
            {
                if (table.TableInfo.RowIDColumn < 0)
                {
                    int rowIdColumn = table.TableInfo.Columns.GetColumnIndex("RowID");
                    if (rowIdColumn >= 0)
                    {
                        table.TableInfo.RowIDColumn = rowIdColumn;
                    }
                    else
                    {
                        // "PanelScriptID";
                        // "PanelScriptID";
                        // "PlateScriptID"; "StiffenerScriptID"
                        // "PlateScriptID"; "StiffenerScriptID"
                        int panelScriptId = table.TableInfo.Columns.GetColumnIndex("PanelScriptID");
                        int plateScriptId = table.TableInfo.Columns.GetColumnIndex("PlateScriptID");
                        int stiffenerScriptId = table.TableInfo.Columns.GetColumnIndex("StiffenerScriptID");
                        // GetColumnIndex gives -1 for a missing column, so Max picks whichever of
                        // plate or stiffener exists. If both exist, the later column is used.
                        plateScriptId = Math.Max(plateScriptId, stiffenerScriptId);

                        if (panelScriptId >= 0 && plateScriptId >= 0)
                        {
                            // The new column is appended, so its index is the old column count;
                            // with 5 columns, RowIDColumn becomes 5.
                            table.TableInfo.RowIDColumn = table.TableInfo.Columns.Count;
                            MColumn newColumn = new MColumn();
                            newColumn.ColumnType = Basis.ResultDB.MEnumColumnType.String;
                            newColumn.ColumnVisible = Basis.ResultDB.EnumColumnVisible.Hidden;
                            newColumn.Name = "RowID";
                            newColumn.ParameterType = Type.GetType("System.String");
                            table.TableInfo.Columns.Add(newColumn);

                            foreach (MRow row in table.Rows)
                            {
                                // The ID joins the two cells' text directly, with no separator:
                                // panel "P1" and stiffener "S3" give "P1S3". Each row gets the
                                // value as an appended cell.
                                string rowId = (row.Cells[panelScriptId].ToString() +
                                                        row.Cells[plateScriptId].ToString());
                                row.AddCell(rowId);
                            }
                        }

                    }
                }

                if (table.TableInfo.XPosColumn < 0)
                {
                    // Falls back to a column literally named "XPos" when neither metadata type nor
                    // frame-number names set one.
                    int xPosColumn = table.TableInfo.Columns.GetColumnIndex("XPos");
                    if (xPosColumn >= 0)
                    {
                        table.TableInfo.XPosColumn = xPosColumn;
                    }
                }
            }


        }


        private static void AssertMetaData(MTable mTable, MTableInfo mTableInfo, string text)
        {
        }
    }

}
