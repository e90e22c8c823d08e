/*
 * Merges every per-position stiffener status table held by the stiffener summary status object
 * into one table with a single row per (y, z) position. Each row keeps, for each check group, the
 * least favourable result across all tables and the frame number where it occurred. The method
 * first lays out the columns and records the index of each column it later updates. It then walks
 * every row of every status table, works out utilisation percentages, and either adds a new row or
 * folds the values into the existing row for that position. The finished table replaces the
 * summary object's StatusTable and is also kept in aggregatedStiffenersCSRTank.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public partial class MCrossSection : MPilotObject
    {
        /// <summary>
        /// Agregate all tables that has been checked in this module so that the user dont have to check 
        /// each position and can do their optimization at one place
        /// </summary>
        private void AgregateStiffenerAllPositionCSRTank()
        {
            // Compile-time switch for the bf requirement group: it adds the bf Req columns, reads
            // "bf Req" from the source rows, and sets bfReqOK. Being a true constant, every bf
            // branch below is taken, and the cells added to a new row assume those columns exist.
            const bool tankCSRModule = true;

            // The aggregated table is built fresh on each call, so earlier aggregations are not
            // merged in; only the current status tables contribute.
            MTable table = new MTable();
            table.TableInfo = new MTableInfo();

            // columnCount tracks the index of the column just added, and the index_ variables
            // capture it. New rows are filled with AddCell in exactly this column order, so
            // inserting, removing or reordering a column here must be mirrored in the AddCell
            // sequence and in the Cells[index] updates.
            int columnCount = 0;
            // Three hidden identifier columns come first; RowID at index 0 is later declared as
            // the table's row-id column.
            table.TableInfo.AddColumn("RowID", typeof(string));
            table.TableInfo.Columns[columnCount].ColumnVisible = EnumColumnVisible.Hidden;
            columnCount++;

            table.TableInfo.AddColumn("PanelScriptID", typeof(string));
            table.TableInfo.Columns[columnCount].ColumnVisible = EnumColumnVisible.Hidden;
            columnCount++;

            table.TableInfo.AddColumn("StiffenerScriptID", typeof(string));
            table.TableInfo.Columns[columnCount].ColumnVisible = EnumColumnVisible.Hidden;
            columnCount++;

            table.TableInfo.AddColumn("Panel", typeof(string));
            columnCount++;

            table.TableInfo.AddColumn("Stiffener", typeof(string));
            columnCount++;

            // y and z are the merge key: getRowWithYZPosition matches incoming rows on these two
            // values, so stiffeners sharing a position in different status tables end up in one
            // row.
            table.TableInfo.AddColumn("y", typeof(double));
            columnCount++;

            table.TableInfo.AddColumn("z", typeof(double));
            columnCount++;

            // Each check group uses four consecutive columns: the actual value, the required
            // value, actual as a percentage of required, and the frame number of the governing
            // case. Z net lands at index 7 and its group runs to index 10.
            table.TableInfo.AddColumn("Z net", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_zNet = columnCount;
            columnCount++;

            // Required columns are typed SUM with TargetColumn set to the value column just before
            // them, which links each requirement to its actual value; this one is also limited to
            // reports by REPORTONLY.
            table.TableInfo.AddColumn("Z Req net Lat", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.SUM;
            table.TableInfo.Columns[columnCount].TargetColumn = columnCount - 1;
            table.TableInfo.Columns[columnCount].ColumnVisible = EnumColumnVisible.REPORTONLY;
            int index_zReqNet = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("Z Req net Lat %", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_zReqNetPercentage = columnCount;
            columnCount++;

            // The xPos columns receive the source row's "Frame No", so they record where along the
            // ship the governing value came from, not a coordinate in the section.
            table.TableInfo.AddColumn("x Z Req net Lat", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.xPos;
            int index_zReqNetXPos = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("I net", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_iNet = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("I Req net", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.SUM;
            table.TableInfo.Columns[columnCount].TargetColumn = columnCount - 1;
            int index_iReqNet = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("I Req net %", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_iReqNetPercentage = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("x I Req net", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.xPos;
            int index_iReqNetXPos = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("tw", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_tw = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("tw Req", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.SUM;
            table.TableInfo.Columns[columnCount].TargetColumn = columnCount - 1;
            int index_tw_Req = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("tw Req %", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_tw_ReqPercentage = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("x tw Req", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.xPos;
            int index_tw_ReqXPos = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("tf", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_tf = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("tf Req", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.SUM;
            table.TableInfo.Columns[columnCount].TargetColumn = columnCount - 1;
            int index_tf_Req = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("tf Req %", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_tf_ReqPercentage = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("x tf Req", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.xPos;
            int index_tf_ReqXPos = columnCount;
            columnCount++;

            // Unlike the other groups, columnCount is not incremented after bf. The increment
            // happens first inside the tank block and then once more after it, so bf's group ends
            // at index 26 and eta_allow still starts at 27 with or without the block.
            table.TableInfo.AddColumn("bf", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_bf = columnCount;

            int index_bf_Req = -1;
            int index_bf_ReqPercentage = -1;
            int index_bf_ReqXPos = -1;
            if (tankCSRModule)
            {
                // Advances past the bf column before adding bf Req, which makes up for the
                // increment held back after index_bf.
                columnCount++;
                table.TableInfo.AddColumn("bf Req", typeof(double));
                table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.SUM;
                table.TableInfo.Columns[columnCount].TargetColumn = columnCount - 1;
                index_bf_Req = columnCount;
                columnCount++;

                table.TableInfo.AddColumn("bf Req %", typeof(double));
                table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
                index_bf_ReqPercentage = columnCount;
                columnCount++;

                table.TableInfo.AddColumn("x bf Req", typeof(double));
                table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.xPos;
                index_bf_ReqXPos = columnCount;
            }
            // Closes the bf group, whether it ended at bf itself or at x bf Req.
            columnCount++;

            // eta_allow has no index variable because the merge never overwrites it; the value
            // from the first row at a position is kept.
            table.TableInfo.AddColumn("eta_allow", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            columnCount++;

            table.TableInfo.AddColumn("eta_column", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_eta_column = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("eta_column %", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_eta_columnPercentage = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("x eta_column", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.xPos;
            int index_eta_columnXPos = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("eta_torsion", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_eta_torsion = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("eta_torsion %", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_eta_torsionPercentage = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("x eta_torsion", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.xPos;
            int index_eta_torsionXPos = columnCount;
            columnCount++;

            // Fat Lifetime Req is also written only when a row is created, so it holds the first
            // table's requirement for that position.
            table.TableInfo.AddColumn("Fat Lifetime Req", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            columnCount++;

            table.TableInfo.AddColumn("Fat HotSpot 1", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_fatHotSpot1 = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("Fat HotSpot 1 %", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_fatHotSpot1Percentage = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("x Fat HotSpot 1", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.xPos;
            int index_fatHotSpot1XPos = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("Fat HotSpot 2", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_fatHotSpot2 = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("Fat HotSpot 2 %", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.NormalColumn;
            int index_fatHotSpot2Percentage = columnCount;
            columnCount++;

            table.TableInfo.AddColumn("x Fat HotSpot 2", typeof(double));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.xPos;
            int index_fatHotSpot2XPos = columnCount;
            columnCount++;

            // Status is the last column (index 41) and holds the text "OK" or "Not OK" for the
            // combined result of all groups.
            table.TableInfo.AddColumn("Status", typeof(string));
            table.TableInfo.Columns[columnCount].ColumnType = MEnumColumnType.INFO;
            int index_status = columnCount;

            // XPosColumn is set to -1 rather than a column index because x positions are stored
            // per group in the xPos columns.
            table.TableInfo.RowIDColumn = 0;
            table.TableInfo.XPosColumn = -1;

            // Get the Objcet that has been calculated
            MStatus stiffenerSummaryStatusObject = GetStiffenerSummaryStatusObject();
            // Each status in StatusList contributes its own StatusTable; the order of the list
            // decides which row is created first at a position and therefore which values fill the
            // columns that are never updated.
            foreach (MStatus status in stiffenerSummaryStatusObject.StatusList)
            {
                MTable statusTable = status.StatusTable;
                for (int rowCount = 0; rowCount < statusTable.NumberOfRows; rowCount++)
                {
                    // Moves statusTable to its next row before the named-cell reads below; the
                    // loop count limits how many moves are made.
                    statusTable.incrementRow();
                    // The casts unbox the cell contents, so a cell that is missing, null or not of
                    // exactly the cast type throws here and stops the whole aggregation. Note that
                    // the source uses names such as "Z Req net", "I Net", "FatReq" that differ
                    // from the aggregated column titles.
                    string rowID = (string)statusTable.objectFromCell("RowID");
                    string panelScriptID = (string)statusTable.objectFromCell("PanelScriptID");
                    string stiffenerScriptID = (string)statusTable.objectFromCell("StiffenerScriptID");
                    string panel = (string)statusTable.objectFromCell("Panel");
                    string stiffener = (string)statusTable.objectFromCell("Stiffener");
                    // Frame No is copied into every xPos cell that this row wins, so it marks
                    // where the governing value came from.
                    double frameNo = (double)statusTable.objectFromCell("Frame No");
                    double y = (double)statusTable.objectFromCell("y");
                    double z = (double)statusTable.objectFromCell("z");

                    // Percentages are actual over required times 100, so 100 or more means the
                    // requirement is met. For example, Z net 450 against Z Req net 500 gives 90
                    // and fails, while 550 gives 110 and passes.
                    double zNet_3 = (double)statusTable.objectFromCell("Z net");
                    double zReqNet_4 = (double)statusTable.objectFromCell("Z Req net");
                    double zReqNetPercentage = 0;
                    // A requirement at or below MConst.TOLERANCE leaves the percentage at 0
                    // instead of dividing by a near-zero value.
                    if (zReqNet_4 > MConst.TOLERANCE)
                    {
                        zReqNetPercentage = (zNet_3 / zReqNet_4) * 100.0;
                    }
                    // A negligible requirement counts as satisfied even though its percentage
                    // stays 0. Without this, a position with no Z requirement would always read as
                    // failing.
                    bool zStatusOK = (zReqNet_4 < MConst.TOLERANCE || zReqNetPercentage >= 100.0) ? true : false;

                    // Unlike Z, the I, tw and tf groups get no status flag here. The status test
                    // uses their percentages directly, so a negligible requirement, which leaves
                    // the percentage at 0, fails the test.
                    double net_I = (double)statusTable.objectFromCell("I Net");
                    double net_ReqI = (double)statusTable.objectFromCell("I Req Net");
                    double net_IPercentage = 0;
                    if (net_ReqI > MConst.TOLERANCE)
                    {
                        net_IPercentage = (net_I / net_ReqI) * 100.0;
                    }

                    double tw = (double)statusTable.objectFromCell("tw");
                    double tw_Req = (double)statusTable.objectFromCell("tw Req");
                    double tw_Percentage = 0;
                    if (tw_Req > MConst.TOLERANCE)
                    {
                        tw_Percentage = (tw / tw_Req) * 100.0;
                    }

                    double tf = (double)statusTable.objectFromCell("tf");
                    double tf_Req = (double)statusTable.objectFromCell("tf Req");
                    double tf_Percentage = 0;
                    if (tf_Req > MConst.TOLERANCE)
                    {
                        tf_Percentage = (tf / tf_Req) * 100.0;
                    }

                    double bf = (double)statusTable.objectFromCell("bf");

                    // bfReqOK starts as the opposite of the switch, so with the tank module on it
                    // is always set from the bf requirement just below.
                    bool bfReqOK = !tankCSRModule;
                    double bf_Req = 0;
                    double bf_Percentage = 0;
                    if (tankCSRModule)
                    {
                        bf_Req = (double)statusTable.objectFromCell("bf Req");
                        if (bf_Req > MConst.TOLERANCE)
                        {
                            bf_Percentage = (bf / bf_Req) * 100.0;
                        }
                        // Same rule as for Z: passes when bf Req is negligible or bf reaches at
                        // least 100 percent of it.
                        bfReqOK = (bf_Req < MConst.TOLERANCE || bf_Percentage >= 100.0) ? true : false;
                    }

                    double eta_allow = (double)statusTable.objectFromCell("eta_allow");
                    double eta_col = (double)statusTable.objectFromCell("eta_column");
                    // For the eta checks the ratio is inverted, allowed over actual, because eta
                    // is a utilisation. For example, eta_allow 0.9 with eta_column 0.75 gives 120
                    // percent and passes, while 1.0 gives 90 and fails.
                    double eta_col_Percentage = 0;
                    if (eta_col > MConst.TOLERANCE)
                    {
                        eta_col_Percentage = (eta_allow / eta_col) * 100.0;
                    }

                    double eta_torsion = (double)statusTable.objectFromCell("eta_torsion");
                    double eta_torsion_Percentage = 0;
                    if (eta_torsion > MConst.TOLERANCE)
                    {
                        eta_torsion_Percentage = (eta_allow / eta_torsion) * 100.0;
                    }

                    // Both hot-spot percentages are taken against the same FatReq value, and each
                    // hot spot passes when its value is negligible or reaches at least 100 percent
                    // of FatReq.
                    double fatReq = (double)statusTable.objectFromCell("FatReq");
                    double fatHotSpot1 = (double)statusTable.objectFromCell("FatHotSpot1");
                    double fatHotSpot1Percentage = (fatHotSpot1 / fatReq) * 100.0;
                    bool fatHotSpot1Status = (fatHotSpot1 < MConst.TOLERANCE || fatHotSpot1Percentage >= 100.0) ? true : false;

                    double fatHotSpot2 = (double)statusTable.objectFromCell("FatHotSpot2");
                    double fatHotSpot2Percentage = (fatHotSpot2 / fatReq) * 100.0;
                    bool fatHotSpot2Status = (fatHotSpot2 < MConst.TOLERANCE || fatHotSpot2Percentage >= 100.0) ? true : false;

                    // Returns null when the table has no row at this y, z yet, which selects
                    // between creating a row and merging into it.
                    MRow currentRow = getRowWithYZPosition(table, y, z);
                    if (currentRow == null)
                    {
                        // Fist Time - create a new Row
                        currentRow = table.NewRow();

                        // Cells must be added in exactly the column order laid out above, one cell
                        // per column; each group's fourth cell is frameNo, filling its xPos
                        // column.
                        currentRow.AddCell(rowID);
                        currentRow.AddCell(panelScriptID);
                        currentRow.AddCell(stiffenerScriptID);
                        currentRow.AddCell(panel);
                        currentRow.AddCell(stiffener);

                        currentRow.AddCell(y);
                        currentRow.AddCell(z);

                        currentRow.AddCell(zNet_3);
                        currentRow.AddCell(zReqNet_4);
                        currentRow.AddCell(zReqNetPercentage);
                        currentRow.AddCell(frameNo);

                        currentRow.AddCell(net_I);
                        currentRow.AddCell(net_ReqI);
                        currentRow.AddCell(net_IPercentage);
                        currentRow.AddCell(frameNo);

                        currentRow.AddCell(tw);
                        currentRow.AddCell(tw_Req);
                        currentRow.AddCell(tw_Percentage);
                        currentRow.AddCell(frameNo);

                        currentRow.AddCell(tf);
                        currentRow.AddCell(tf_Req);
                        currentRow.AddCell(tf_Percentage);
                        currentRow.AddCell(frameNo);

                        // bf is always added, and its three requirement cells are added only with
                        // the tank switch on. This mirrors the conditional columns, so the
                        // following cells keep their indices.
                        currentRow.AddCell(bf);
                        if (tankCSRModule)
                        {
                            currentRow.AddCell(bf_Req);
                            currentRow.AddCell(bf_Percentage);
                            currentRow.AddCell(frameNo);
                        }

                        currentRow.AddCell(eta_allow);
                        currentRow.AddCell(eta_col);
                        currentRow.AddCell(eta_col_Percentage);
                        currentRow.AddCell(frameNo);
                        currentRow.AddCell(eta_torsion);
                        currentRow.AddCell(eta_torsion_Percentage);
                        currentRow.AddCell(frameNo);

                        // fatReq fills Fat Lifetime Req at index 34, just before the two hot-spot
                        // groups.
                        currentRow.AddCell(fatReq);
                        currentRow.AddCell(fatHotSpot1);
                        currentRow.AddCell(fatHotSpot1Percentage);
                        currentRow.AddCell(frameNo);
                        currentRow.AddCell(fatHotSpot2);
                        currentRow.AddCell(fatHotSpot2Percentage);
                        currentRow.AddCell(frameNo);

                        bool checkBFReq = true; // BF requirement is not checked in case the first element has no BF and 
                        // The tf percentage only counts when the stiffener has a flange, meaning
                        // bf is above tolerance. A flat bar with bf of 0 skips the
                        // flange-thickness requirement.
                        if (bf > MConst.TOLERANCE)
                        {
                            checkBFReq = tf_Percentage >= 100.0;
                        }

                        if ((zStatusOK)
                            && net_IPercentage >= 100.0 && tw_Percentage >= 100.0
                            && checkBFReq && bfReqOK
                            && eta_col_Percentage >= 100.0 && eta_torsion_Percentage >= 100.0
                           && fatHotSpot1Status && fatHotSpot2Status)
                        {
                            currentRow.AddCell("OK");
                        }
                        else
                        {
                            currentRow.AddCell("Not OK");
                        }

                        // The row joins the table only after its status cell is added, so later
                        // lookups at this y, z find a complete row.
                        table.AddRow(currentRow);
                    }
                    else
                    {
                        // Row with position exist, get it and update consequently
                        // Check if new zNet value is bigger than the one that exist
                        if ((zReqNetPercentage <= (double)currentRow.Cells[index_zReqNetPercentage] || (double)currentRow.Cells[index_zReqNet] < MConst.TOLERANCE) && zReqNet_4 > MConst.TOLERANCE)
                        {
                            // Reached when the incoming Z percentage is no higher than the stored
                            // one, or the stored requirement is negligible, and the incoming
                            // requirement is real. The lower, governing percentage then replaces
                            // the stored group together with its frame. With stored 95 at frame 40
                            // and incoming 88 at frame 62, the row moves to 88 at frame 62.
                            currentRow.Cells[index_zNet] = zNet_3;
                            currentRow.Cells[index_zReqNet] = zReqNet_4;
                            currentRow.Cells[index_zReqNetPercentage] = zReqNetPercentage;
                            currentRow.Cells[index_zReqNetXPos] = frameNo;
                        }
                        else
                        {
                            // When the stored Z group is kept, the status is taken from the stored
                            // values instead of the incoming row, so a passing later frame cannot
                            // hide an earlier failing one.
                            zStatusOK = ((double)currentRow.Cells[index_zReqNet] < MConst.TOLERANCE || (double)currentRow.Cells[index_zReqNetPercentage] >= 100.0) ? true : false;
                        }

                        // I, tw and tf follow the same keep-the-lowest-percentage rule, but
                        // without the stored-requirement-negligible clause. A stored 0 percent
                        // from a missing requirement is therefore never replaced, and a later 0 is
                        // never written over a real value.
                        if (net_IPercentage <= (double)currentRow.Cells[index_iReqNetPercentage] && net_ReqI > MConst.TOLERANCE)
                        {
                            currentRow.Cells[index_iNet] = net_I;
                            currentRow.Cells[index_iReqNet] = net_ReqI;
                            currentRow.Cells[index_iReqNetPercentage] = net_IPercentage;
                            currentRow.Cells[index_iReqNetXPos] = frameNo;
                        }

                        if (tw_Percentage <= (double)currentRow.Cells[index_tw_ReqPercentage] && tw_Req > MConst.TOLERANCE)
                        {
                            currentRow.Cells[index_tw] = tw;
                            currentRow.Cells[index_tw_Req] = tw_Req;
                            currentRow.Cells[index_tw_ReqPercentage] = tw_Percentage;
                            currentRow.Cells[index_tw_ReqXPos] = frameNo;
                        }

                        if (tf_Percentage <= (double)currentRow.Cells[index_tf_ReqPercentage] && tf_Req > MConst.TOLERANCE)
                        {
                            currentRow.Cells[index_tf] = tf;
                            currentRow.Cells[index_tf_Req] = tf_Req;
                            currentRow.Cells[index_tf_ReqPercentage] = tf_Percentage;
                            currentRow.Cells[index_tf_ReqXPos] = frameNo;
                        }
                        if (tankCSRModule)
                        {
                            // Same merge as for Z: the incoming bf group wins when its percentage
                            // is no higher or the stored requirement is negligible, and only when
                            // the incoming requirement is real.
                            if ((bf_Percentage <= (double)currentRow.Cells[index_bf_ReqPercentage] || (double)currentRow.Cells[index_bf_Req] < MConst.TOLERANCE) && bf_Req > MConst.TOLERANCE)
                            {
                                currentRow.Cells[index_bf] = bf;
                                currentRow.Cells[index_bf_Req] = bf_Req;
                                currentRow.Cells[index_bf_ReqPercentage] = bf_Percentage;
                                currentRow.Cells[index_bf_ReqXPos] = frameNo;
                            }
                            else
                            {
                                // Otherwise the bf status is recomputed from the stored cells, so
                                // the row status reflects the retained governing case.
                                bfReqOK = ((double)currentRow.Cells[index_bf_Req] < MConst.TOLERANCE || (double)currentRow.Cells[index_bf_ReqPercentage] >= 100.0) ? true : false;
                            }
                        }

                        // For eta, the highest utilisation governs, so the comparison keeps the
                        // larger eta_column and its matching percentage and frame. eta_allow is
                        // not refreshed, so a stored percentage always comes from the source row
                        // it was copied with.
                        if (eta_col >= (double)currentRow.Cells[index_eta_column] && eta_col > MConst.TOLERANCE)
                        {
                            currentRow.Cells[index_eta_column] = eta_col;
                            currentRow.Cells[index_eta_columnPercentage] = eta_col_Percentage;
                            currentRow.Cells[index_eta_columnXPos] = frameNo;
                        }

                        // Same rule for torsion: the largest eta_torsion above tolerance wins.
                        if (eta_torsion >= (double)currentRow.Cells[index_eta_torsion] && eta_torsion > MConst.TOLERANCE)
                        {
                            currentRow.Cells[index_eta_torsion] = eta_torsion;
                            currentRow.Cells[index_eta_torsionPercentage] = eta_torsion_Percentage;
                            currentRow.Cells[index_eta_torsionXPos] = frameNo;
                        }

                        // Fatigue compares the raw hot-spot values and keeps the smallest above
                        // tolerance, or replaces a negligible stored value. The stored percentage
                        // is copied from the winning row, so it is against that row's FatReq and
                        // not against Fat Lifetime Req.
                        if ((fatHotSpot1 <= (double)currentRow.Cells[index_fatHotSpot1] || (double)currentRow.Cells[index_fatHotSpot1] < MConst.TOLERANCE) && fatHotSpot1 > MConst.TOLERANCE)
                        {
                            currentRow.Cells[index_fatHotSpot1] = fatHotSpot1;
                            currentRow.Cells[index_fatHotSpot1Percentage] = fatHotSpot1Percentage;
                            currentRow.Cells[index_fatHotSpot1XPos] = frameNo;
                        }
                        else
                        {
                            // When the stored hot spot is kept, its status is rebuilt from the
                            // stored value and percentage, matching how Z and bf are handled.
                            fatHotSpot1Status = ((double)currentRow.Cells[index_fatHotSpot1] < MConst.TOLERANCE || (double)currentRow.Cells[index_fatHotSpot1Percentage] >= 100.0) ? true : false;
                        }

                        if ((fatHotSpot2 <= (double)currentRow.Cells[index_fatHotSpot2] || (double)currentRow.Cells[index_fatHotSpot2] < MConst.TOLERANCE) && fatHotSpot2 > MConst.TOLERANCE)
                        {
                            currentRow.Cells[index_fatHotSpot2] = fatHotSpot2;
                            currentRow.Cells[index_fatHotSpot2Percentage] = fatHotSpot2Percentage;
                            currentRow.Cells[index_fatHotSpot2XPos] = frameNo;
                        }
                        else
                        {
                            fatHotSpot2Status = ((double)currentRow.Cells[index_fatHotSpot2] < MConst.TOLERANCE || (double)currentRow.Cells[index_fatHotSpot2Percentage] >= 100.0) ? true : false;
                        }

                        bool checkBFReq = true; // BF requirement is not checked in case the first element has no BF and 
                        // The flange gate uses the incoming row's bf, while the tf percentage it
                        // tests is the stored, merged one.
                        if (bf > MConst.TOLERANCE)
                        {
                            checkBFReq = (double)currentRow.Cells[index_tf_ReqPercentage] >= 100.0;
                        }

                        // The merged status reads the stored percentages for I, tw, eta column and
                        // eta torsion, and the flags for Z, bf and fatigue. Each flag holds either
                        // the incoming result, when that row won, or the stored result recomputed
                        // above, so the verdict describes the retained worst cases.
                        if ((zStatusOK)
                            && (double)currentRow.Cells[index_iReqNetPercentage] >= 100.0 && (double)currentRow.Cells[index_tw_ReqPercentage] >= 100.0
                            && checkBFReq && bfReqOK
                            && (double)currentRow.Cells[index_eta_columnPercentage] >= 100.0 && (double)currentRow.Cells[index_eta_torsionPercentage] >= 100.0
                            && fatHotSpot1Status && fatHotSpot2Status)
                        {
                            // The status cell is overwritten by index on every merge, so the final
                            // text reflects all tables seen so far at this position.
                            currentRow.Cells[index_status] = "OK";
                        }
                        else
                        {
                            currentRow.Cells[index_status] = "Not OK";
                        }
                    }
                }
            }

            // Min and max values are computed after all rows are merged. The table then replaces
            // the summary object's StatusTable, so anything reading the summary afterwards sees
            // the aggregated view, and the same instance is kept in aggregatedStiffenersCSRTank.
            table.SetMinMaxValues();
            stiffenerSummaryStatusObject.StatusTable = table;

            // Store this table for later use in the combination module
            this.aggregatedStiffenersCSRTank = table;
        }
    }
}
