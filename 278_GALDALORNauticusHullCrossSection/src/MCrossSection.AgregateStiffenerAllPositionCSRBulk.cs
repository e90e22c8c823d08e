/*
 * Merges the stiffener result tables of every sub-status under the stiffener summary status object
 * into one table with a row per y/z position. It first builds a 40-column layout: hidden IDs,
 * geometry, and for each check an actual value, a required value, a percentage and the frame
 * number where that value occurs. It then reads every row of every sub-status table and derives
 * the percentages. An unseen y/z pair becomes a new row; a known pair is folded into its existing
 * row, which keeps the governing case for each check and gets a recomputed OK/Not OK status. The
 * merged table finally replaces the summary object's StatusTable.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.Model;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public partial class MCrossSection : MPilotObject
    {
        /// <summary>
        /// Needs GetStiffenerSummaryStatusObject to return an object whose StatusList tables hold
        /// the named columns read below, with numeric cells stored as boxed doubles, since each
        /// (double) cast unboxes and throws InvalidCastException on any other type.
        /// </summary>
        private void AgregateStiffenerAllPositionCSRBulk()
        {
            // Built from scratch on every call, so earlier merged results are never reused; the
            // table only becomes visible when it is assigned to StatusTable at the end.
            MTable csTable = new MTable();
            csTable.TableInfo = new MTableInfo();
            // Mirrors the index of the column just added, which holds only because AddColumn
            // appends at the end; the saved *_ID copies index Cells later, so inserting a column
            // anywhere means shifting every later ID and the AddCell order together.
            int newColumnID = 0;

            //Add Row ID column
            csTable.TableInfo.AddColumn("RowID", typeof(string));
            // Columns[newColumnID] is the RowID column added on the line above, index 0, which
            // RowIDColumn points at further down.
            csTable.TableInfo.Columns[newColumnID].ColumnVisible = EnumColumnVisible.Hidden;
            newColumnID++;

            //Hide panel script ID
            csTable.TableInfo.AddColumn("PanelScriptID", typeof(string));
            csTable.TableInfo.Columns[newColumnID].ColumnVisible = EnumColumnVisible.Hidden;
            newColumnID++;

            //Hide stiffener script ID
            csTable.TableInfo.AddColumn("StiffenerScriptID", typeof(string));
            csTable.TableInfo.Columns[newColumnID].ColumnVisible = EnumColumnVisible.Hidden;
            newColumnID++;

            // Panel and Stiffener, at indices 3 and 4, keep the default column type, as do y and
            // z.
            csTable.TableInfo.AddColumn("Panel", typeof(string));
            newColumnID++;

            csTable.TableInfo.AddColumn("Stiffener", typeof(string));
            newColumnID++;

            // The y and z values, at indices 5 and 6, identify a merged row: rows from different
            // sub-status tables with the same y/z pair share one output row.
            csTable.TableInfo.AddColumn("y", typeof(double));
            newColumnID++;

            csTable.TableInfo.AddColumn("z", typeof(double));
            newColumnID++;

            csTable.TableInfo.AddColumn("h", typeof(double));
            // h and bf are written only when a row is created, so a merged row keeps the h and bf
            // of the first source row seen at that position.
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            newColumnID++;

            // bf
            csTable.TableInfo.AddColumn("bf", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            newColumnID++;

            // Web
            csTable.TableInfo.AddColumn("tw", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            // Each check uses four consecutive columns: actual, required, percentage and x
            // position. The x-position cell stores the frame number where the governing value was
            // found.
            int Web_Id = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("tw Req", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.REQ_TARGET;
            // Links the requirement column to the outcome column just before it; for tw Req, index
            // 10, the target is tw at index 9.
            csTable.TableInfo.Columns[newColumnID].TargetColumn = newColumnID - 1;
            int Web_Target_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("tw Req %", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int Web_Outcome_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("x tw Req", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.X_POS_OUTCOME;
            int Web_Outcome_X_ID = newColumnID;
            newColumnID++;

            // Flange
            csTable.TableInfo.AddColumn("tf", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int Flange_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("tf Req", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.REQ_TARGET;
            csTable.TableInfo.Columns[newColumnID].TargetColumn = newColumnID - 1;
            int Flange_Target_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("tf Req %", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int Flange_Outcome_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("x tf Req", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.X_POS_OUTCOME;
            int Flange_Outcome_X_ID = newColumnID;
            newColumnID++;

            //Net Plate Part
            csTable.TableInfo.AddColumn("Z net", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int Z_Net_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("Z_r net Lat", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.REQ_TARGET;
            csTable.TableInfo.Columns[newColumnID].TargetColumn = newColumnID - 1;
            // Of the requirement columns, only this one gets an explicit ShowOn visibility
            // setting.
            csTable.TableInfo.Columns[newColumnID].ColumnVisible = EnumColumnVisible.ShowOn;
            int Z_Target_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("Z_r net Lat %", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int Z_Outcome_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("x Z_r net Lat", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.X_POS_OUTCOME;
            int Z_Outcome_X_ID = newColumnID;
            newColumnID++;

            //Net Moment of Inertia Part
            csTable.TableInfo.AddColumn("I net", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int I_Net_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("I_r net", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.REQ_TARGET;
            csTable.TableInfo.Columns[newColumnID].TargetColumn = newColumnID - 1;
            int I_Target_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("I_r net %", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int I_Outcome_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("x I_r net", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.X_POS_OUTCOME;
            int I_Outcome_X_ID = newColumnID;
            newColumnID++;

            //Buckling
            csTable.TableInfo.AddColumn("eta_allow", typeof(double));
            // Set from the first source row at each position and never updated during merging,
            // even though the eta_column and eta_torsion percentages are derived from it.
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            newColumnID++;

            csTable.TableInfo.AddColumn("eta_column", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int P_Outcome_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("eta_column %", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int P_Outcome_Percent_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("x eta_column", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.X_POS_OUTCOME;
            int P_Outcome_X_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("eta_torsion", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int T_Outcome_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("eta_torsion %", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int T_Outcome_Precent_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("x eta_torsion", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.X_POS_OUTCOME;
            int T_Outcome_X_ID = newColumnID;
            newColumnID++;

            //FatigueFilter
            csTable.TableInfo.AddColumn("Fat Lifetime Req", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            newColumnID++;

            csTable.TableInfo.AddColumn("Fat HotSpot 1", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int FH1_Outcome_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("Fat HotSpot 1 %", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int FH1_Outcome_Percent_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("x Fat HotSpot 1", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.X_POS_OUTCOME;
            int FH1_Outcome_X_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("Fat HotSpot 2", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int FH2_Outcome_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("Fat HotSpot 2 %", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.OUTCOME;
            int FH2_Outcome_Percent_ID = newColumnID;
            newColumnID++;

            csTable.TableInfo.AddColumn("x Fat HotSpot 2", typeof(double));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.X_POS_OUTCOME;
            int FH2_Outcome_X_ID = newColumnID;
            newColumnID++;

            //Acceptable
            csTable.TableInfo.AddColumn("Status", typeof(string));
            csTable.TableInfo.Columns[newColumnID].ColumnType = MEnumColumnType.STATUS;
            int OK_ID = newColumnID;

            // Set RowIDColumn property
            csTable.TableInfo.RowIDColumn = 0;
            // No single table column is named as the x position; the frame numbers live in the
            // per-check X_POS_OUTCOME columns instead.
            csTable.TableInfo.XPosColumn = -1;

            // Each sub-status in StatusList contributes its own StatusTable as a source; the same
            // summary object later receives the merged table.
            MStatus csrTotalStatusObj = GetStiffenerSummaryStatusObject();
            foreach (MStatus subplot in csrTotalStatusObj.StatusList)
            {
                MTable csrTable = subplot.StatusTable;
                for (int r = 0; r < csrTable.NumberOfRows; r++)
                {
                    // Called once before each read, so the r-th pass reads the row reached after
                    // r+1 increments; the loop counter itself is used only for counting.
                    csrTable.incrementRow();
                    // Source cells are read by column name, and several source names differ from
                    // the output headers ("Frame No", "Z_r net", "I Net", "I_r Net", "FatReq",
                    // "FatHotSpot1", "FatHotSpot2").
                    string rowID = (string)csrTable.objectFromCell("RowID");

                    string panelScriptID = (string)csrTable.objectFromCell("PanelScriptID");
                    string stiffenerScriptID = (string)csrTable.objectFromCell("StiffenerScriptID");

                    string strPanel = (string)csrTable.objectFromCell("Panel");
                    string strStiffener = (string)csrTable.objectFromCell("Stiffener");
                    // Stored in every x-position cell so each check records the frame where its
                    // governing value came from.
                    double frameNo = (double)csrTable.objectFromCell("Frame No");
                    double y = (double)csrTable.objectFromCell("y");
                    double z = (double)csrTable.objectFromCell("z");

                    double newHW = (double)csrTable.objectFromCell("h");
                    double newBF = (double)csrTable.objectFromCell("bf");

                    double newZ = (double)csrTable.objectFromCell("Z net");
                    double newZZ = (double)csrTable.objectFromCell("Z_r net");
                    // Percent is actual over required times 100 and stays 0 when the requirement
                    // is within MConst.TOLERANCE; for example Z net 330 and Z_r net 300 give 110.
                    double zPercent = 0;
                    if (newZZ > MConst.TOLERANCE)
                    {
                        zPercent = newZ / newZZ * 100;
                    }
                    // Passes when there is effectively no requirement or the actual value reaches
                    // the requirement, so a zero requirement counts as OK here even though
                    // zPercent stays 0.
                    bool zOk = ((newZZ < MConst.TOLERANCE) || (zPercent >= 100));

                    double newI = (double)csrTable.objectFromCell("I Net");
                    double newII = (double)csrTable.objectFromCell("I_r Net");
                    // Unlike Z, the I, tw and tf checks have no separate OK flag; with a
                    // negligible requirement their percentage stays 0, and the status tests below
                    // compare that 0 against 100.
                    double iPercent = 0;
                    if (newII > MConst.TOLERANCE)
                    {
                        iPercent = newI / newII * 100;
                    }

                    double newTw = (double)csrTable.objectFromCell("tw");
                    double newTwReq = (double)csrTable.objectFromCell("tw Req");
                    double twPercent = 0;
                    if (newTwReq > MConst.TOLERANCE)
                    {
                        twPercent = newTw / newTwReq * 100;
                    }

                    double newTf = (double)csrTable.objectFromCell("tf");
                    double newTfReq = (double)csrTable.objectFromCell("tf Req");
                    double tfPercent = 0;
                    if (newTfReq > MConst.TOLERANCE)
                    {
                        tfPercent = newTf / newTfReq * 100;
                    }

                    double newEta_Allowed = (double)csrTable.objectFromCell("eta_allow");
                    double newEta_Column = (double)csrTable.objectFromCell("eta_column");
                    double etaPercent = 0;
                    if (newEta_Column > MConst.TOLERANCE)
                    {
                        // Allowed over actual, the inverse of the other ratios: eta_allow 1.0 and
                        // eta_column 0.8 give 125, a pass, while eta_column 1.25 gives 80.
                        etaPercent = newEta_Allowed / newEta_Column * 100;
                    }

                    double newEta_Torsion = (double)csrTable.objectFromCell("eta_torsion");
                    double etaTPercent = 0;
                    if (newEta_Torsion > MConst.TOLERANCE)
                    {
                        // Same allowed-over-actual ratio, using the same eta_allow against the
                        // torsion value; it stays 0 when eta_torsion is within tolerance.
                        etaTPercent = newEta_Allowed / newEta_Torsion * 100;
                    }

                    double newFatReq = (double)csrTable.objectFromCell("FatReq");
                    double newFatHotSpot1 = (double)csrTable.objectFromCell("FatHotSpot1");
                    // Double division does not throw, so a FatReq of 0 makes this infinity for a
                    // positive hot-spot value, or NaN when the hot-spot value is also 0.
                    double fat1Percent = newFatHotSpot1 / newFatReq * 100;
                    // A hot-spot value within tolerance passes outright, which covers the NaN case
                    // above; otherwise the value must reach the requirement, for example 25
                    // against 20 gives 125 and passes.
                    bool fat1OK = (newFatHotSpot1 < MConst.TOLERANCE || fat1Percent >= 100);

                    double newFatHotSpot2 = (double)csrTable.objectFromCell("FatHotSpot2");
                    double fat2Percent = newFatHotSpot2 / newFatReq * 100;
                    bool fat2OK = (newFatHotSpot2 < MConst.TOLERANCE || fat2Percent >= 100);

                    // we check and see if the dataset has already
                    // got a row for the current YZ position.
                    MRow r1 = getRowWithYZPosition(csTable, y, z);
                    // if the current cross section Table doesn't yet
                    // include a row for current YZ Pos, then we need
                    // to create a new one
                    if (r1 == null)
                    {
                        // The AddCell calls below are positional: the i-th cell lands in column i,
                        // so their order must match the column layout exactly, ending with the
                        // status at index 39.
                        r1 = csTable.NewRow();
                        // The row ID and script IDs are kept only from the first source row at
                        // this position; merging never overwrites them.
                        r1.AddCell(rowID);

                        r1.AddCell(panelScriptID);
                        r1.AddCell(stiffenerScriptID);

                        r1.AddCell(strPanel);
                        r1.AddCell(strStiffener);
                        r1.AddCell(y);
                        r1.AddCell(z);
                        r1.AddCell(newHW);
                        r1.AddCell(newBF);
                        r1.AddCell(newTw);
                        r1.AddCell(newTwReq);
                        r1.AddCell(twPercent);
                        // frameNo fills the x tw Req cell at index 12. It is repeated after each
                        // percentage so every check starts with this row's frame.
                        r1.AddCell(frameNo);
                        r1.AddCell(newTf);
                        r1.AddCell(newTfReq);
                        r1.AddCell(tfPercent);
                        r1.AddCell(frameNo);
                        r1.AddCell(newZ);
                        r1.AddCell(newZZ);
                        r1.AddCell(zPercent);
                        r1.AddCell(frameNo);
                        r1.AddCell(newI);
                        r1.AddCell(newII);
                        r1.AddCell(iPercent);
                        r1.AddCell(frameNo);
                        r1.AddCell(newEta_Allowed);
                        r1.AddCell(newEta_Column);
                        r1.AddCell(etaPercent);
                        r1.AddCell(frameNo);
                        r1.AddCell(newEta_Torsion);
                        r1.AddCell(etaTPercent);
                        r1.AddCell(frameNo);
                        r1.AddCell(newFatReq);
                        r1.AddCell(newFatHotSpot1);
                        r1.AddCell(fat1Percent);
                        r1.AddCell(frameNo);
                        r1.AddCell(newFatHotSpot2);
                        r1.AddCell(fat2Percent);
                        r1.AddCell(frameNo);

                        // The flange check counts only for stiffeners with a flange, meaning bf
                        // above tolerance; a flat bar passes it regardless of tfPercent.
                        bool twTfOk = true;
                        if (newBF > MConst.TOLERANCE)
                        {
                            twTfOk = tfPercent >= 100;
                        }
                        // A new row is OK only if every check passes. Because I, tw, tf and both
                        // eta ratios default to 0, a row whose requirement is within tolerance for
                        // any of them gets "Not OK" here.
                        if (zOk && iPercent >= 100 && twPercent >= 100 && twTfOk
                            && etaPercent >= 100 && etaTPercent >= 100
                            && fat1OK && fat2OK)
                        {
                            r1.AddCell("OK");
                        }
                        else
                        {
                            r1.AddCell("Not OK");
                        }

                        // The row must be added to csTable so that later source rows at the same
                        // y/z are found and merged into it.
                        csTable.AddRow(r1);
                    }
                    // if represented row already exists in the
                    // crosss section result table (csTable)
                    // then we just need to take care of
                    // different values for the CSR
                    else
                    {
                        // If current total node has minimum net modulus ratio, this node is the dependent node at cs.
                        if ((zPercent <= (double)r1.Cells[Z_Outcome_ID] || (double)r1.Cells[Z_Target_ID] <= MConst.TOLERANCE) && newZZ > MConst.TOLERANCE)
                        {
                            // The lowest Z percentage is kept as governing, together with its
                            // values and frame. The stored row is also replaced when its
                            // requirement was within tolerance, so a real requirement overrides an
                            // empty one. For example, a stored 110% at frame 5 and a new 95% at
                            // frame 8 leave 95% and frame 8, and zOk stays false.
                            r1.Cells[Z_Net_ID] = newZ;
                            r1.Cells[Z_Target_ID] = newZZ;
                            r1.Cells[Z_Outcome_ID] = zPercent;
                            r1.Cells[Z_Outcome_X_ID] = frameNo;
                        }
                        else
                        {
                            // When the new row does not govern, zOk is taken from the stored
                            // governing values instead of this row's own check.
                            zOk = ((double)r1.Cells[Z_Target_ID] < MConst.TOLERANCE || ((double)r1.Cells[Z_Outcome_ID] >= 100));
                        }
                        // I, tw and tf keep the lowest percentage among rows with a real
                        // requirement. A stored 0 from a row without a requirement is only
                        // replaced by a new 0, because a positive percentage is never <= 0.
                        if (iPercent <= (double)r1.Cells[I_Outcome_ID] && newII > MConst.TOLERANCE)
                        {
                            r1.Cells[I_Net_ID] = newI;
                            r1.Cells[I_Target_ID] = newII;
                            r1.Cells[I_Outcome_ID] = iPercent;
                            r1.Cells[I_Outcome_X_ID] = frameNo;
                        }
                        if (twPercent <= (double)r1.Cells[Web_Outcome_ID] && newTwReq > MConst.TOLERANCE)
                        {
                            // The actual thickness, requirement, percentage and frame are replaced
                            // together, so the four cells always describe the same source row.
                            r1.Cells[Web_Id] = newTw;
                            r1.Cells[Web_Target_ID] = newTwReq;
                            r1.Cells[Web_Outcome_ID] = twPercent;
                            r1.Cells[Web_Outcome_X_ID] = frameNo;
                        }
                        if (tfPercent <= (double)r1.Cells[Flange_Outcome_ID] && newTfReq > MConst.TOLERANCE)
                        {
                            r1.Cells[Flange_ID] = newTf;
                            r1.Cells[Flange_Target_ID] = newTfReq;
                            r1.Cells[Flange_Outcome_ID] = tfPercent;
                            r1.Cells[Flange_Outcome_X_ID] = frameNo;
                        }
                        // Buckling keeps the largest eta_column value above tolerance, not the
                        // lowest percentage. Its percentage is the one computed from this row's
                        // eta_allow, while the stored eta_allow cell is left unchanged.
                        if (newEta_Column >= (double)r1.Cells[P_Outcome_ID] && newEta_Column > MConst.TOLERANCE)
                        {
                            r1.Cells[P_Outcome_ID] = newEta_Column;
                            r1.Cells[P_Outcome_Percent_ID] = etaPercent;
                            r1.Cells[P_Outcome_X_ID] = frameNo;
                        }
                        if (newEta_Torsion >= (double)r1.Cells[T_Outcome_ID] && newEta_Torsion > MConst.TOLERANCE)
                        {
                            r1.Cells[T_Outcome_ID] = newEta_Torsion;
                            r1.Cells[T_Outcome_Precent_ID] = etaTPercent;
                            r1.Cells[T_Outcome_X_ID] = frameNo;
                        }
                        // Fatigue keeps the smallest hot-spot value above tolerance. A stored
                        // value within tolerance is always replaced by a positive one.
                        if ((newFatHotSpot1 <= (double)r1.Cells[FH1_Outcome_ID] || (double)r1.Cells[FH1_Outcome_ID] <= MConst.TOLERANCE) && newFatHotSpot1 > MConst.TOLERANCE)
                        {
                            r1.Cells[FH1_Outcome_ID] = newFatHotSpot1;
                            r1.Cells[FH1_Outcome_Percent_ID] = fat1Percent;
                            r1.Cells[FH1_Outcome_X_ID] = frameNo;
                        }
                        else
                        {
                            // When the stored row governs, the flag comes from the stored hot-spot
                            // and percentage cells. When the new row wins, fat1OK keeps the value
                            // computed for this row.
                            fat1OK = (double)r1.Cells[FH1_Outcome_ID] < MConst.TOLERANCE || ((double)r1.Cells[FH1_Outcome_Percent_ID] >= 100);
                        }
                        if ((newFatHotSpot2 <= (double)r1.Cells[FH2_Outcome_ID] || (double)r1.Cells[FH2_Outcome_ID] <= MConst.TOLERANCE) && newFatHotSpot2 > MConst.TOLERANCE)
                        {
                            r1.Cells[FH2_Outcome_ID] = newFatHotSpot2;
                            r1.Cells[FH2_Outcome_Percent_ID] = fat2Percent;
                            r1.Cells[FH2_Outcome_X_ID] = frameNo;
                        }
                        else
                        {
                            fat2OK = (double)r1.Cells[FH2_Outcome_ID] < MConst.TOLERANCE || ((double)r1.Cells[FH2_Outcome_Percent_ID] >= 100);
                        }

                        // The flange rule uses this row's bf, while the percentage it tests is the
                        // stored governing tf percentage.
                        bool twTfOk = true;
                        if (newBF > MConst.TOLERANCE)
                        {
                            twTfOk = ((double)r1.Cells[Flange_Outcome_ID] >= 100);
                        }
                        // The status is recomputed from the stored governing cells after every
                        // merge. A single failing source row at this position therefore leaves the
                        // row "Not OK" unless a later row replaces that governing value.
                        if (zOk && (double)r1.Cells[I_Outcome_ID] >= 100
                            && (double)r1.Cells[Web_Outcome_ID] >= 100
                            && twTfOk
                            && (double)r1.Cells[P_Outcome_Percent_ID] >= 100
                            && (double)r1.Cells[T_Outcome_Precent_ID] >= 100
                            && fat1OK
                            && fat2OK)
                        {
                            r1.Cells[OK_ID] = "OK";
                        }
                        else
                        {
                            r1.Cells[OK_ID] = "Not OK";
                        }
                    }
                }
            }
            // Runs once, after all sub-status rows have been merged, so any min/max figures
            // reflect the final governing values.
            csTable.SetMinMaxValues();

            // Replaces the summary object's table, while each sub-status table stays as it was
            // read.
            csrTotalStatusObj.StatusTable = csTable;

        }
    }
}
