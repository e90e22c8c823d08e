/*
 * Builds one summary table of plate thickness and buckling results, merging the rows of every
 * child status table returned by GetPlateSummaryStatusObject. The columns are defined first, and
 * their indices are saved so that existing rows can be updated by position later. Each child row
 * is read with column names that depend on whether RuleType is "1A1". The row is then either
 * appended or merged into an existing row with the same start and end y/z coordinates, keeping the
 * lowest thickness percentage and the highest eta_buc. The finished table replaces the status
 * object's StatusTable.
 */
using System;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using System.Windows.Forms;
using System.IO.Compression;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public partial class MCrossSection : MPilotObject
    {
        // Aggregates the table with all displayed points.
        private void AgregatePlateAllPosition(string RuleType)
        {
            // Create table holing displayed info.
            MTable Table = new MTable();

            // Define columns in it.
            Table.TableInfo = new MTableInfo();

            // ColumnNr is incremented after each AddColumn so that Columns[ColumnNr] always refers
            // to the column just added. New rows add their cells in this same column order, so
            // reordering the definitions means reordering the AddCell calls too.
            int ColumnNr = 0;

            // RowID must stay at index 0 because RowIDColumn is set to 0 below.
            Table.TableInfo.AddColumn("RowID", typeof(String));
            Table.TableInfo.Columns[ColumnNr].ColumnVisible = EnumColumnVisible.Hidden;
            ColumnNr++;

            Table.TableInfo.AddColumn("PanelScriptID", typeof(String));
            Table.TableInfo.Columns[ColumnNr].ColumnVisible = EnumColumnVisible.Hidden;
            ColumnNr++;
            Table.TableInfo.AddColumn("PlateScriptID", typeof(String));
            Table.TableInfo.Columns[ColumnNr].ColumnVisible = EnumColumnVisible.Hidden;
            ColumnNr++;


            Table.TableInfo.AddColumn("Panel", typeof(String));
            ColumnNr++;

            Table.TableInfo.AddColumn("Plate", typeof(String));
            ColumnNr++;

            Table.TableInfo.AddColumn("y Start", typeof(double));
            ColumnNr++;
            Table.TableInfo.AddColumn("z Start", typeof(double));
            ColumnNr++;
            Table.TableInfo.AddColumn("y End", typeof(double));
            ColumnNr++;
            Table.TableInfo.AddColumn("z End", typeof(double));
            ColumnNr++;

            Table.TableInfo.AddColumn("t Act", typeof(double));
            Table.TableInfo.Columns[ColumnNr].ColumnType = MEnumColumnType.Computed;
            Table.TableInfo.Columns[ColumnNr].NumberOfDecimals = 1;
            // The saved indices are used only in the merge branch, where existing cells are
            // overwritten by position rather than by name.
            int ColumnNrTact = ColumnNr;
            ColumnNr++;

            Table.TableInfo.AddColumn("t Req", typeof(double));
            Table.TableInfo.Columns[ColumnNr].ColumnType = MEnumColumnType.Target;
            // ColumnNr - 1 points at "t Act" only because that column was added directly before
            // this one.
            Table.TableInfo.Columns[ColumnNr].TargetColumn = ColumnNr - 1;
            Table.TableInfo.Columns[ColumnNr].NumberOfDecimals = 1;
            Table.TableInfo.Columns[ColumnNr].ColumnVisible = EnumColumnVisible.Required;
            int ColumnNrTreq = ColumnNr;
            ColumnNr++;

            Table.TableInfo.AddColumn("t Req %", typeof(double));
            Table.TableInfo.Columns[ColumnNr].ColumnType = MEnumColumnType.Computed;
            Table.TableInfo.Columns[ColumnNr].NumberOfDecimals = 1;
            int ColumnNrPer = ColumnNr;
            ColumnNr++;

            // This index is captured before AddColumn, while ColumnNr still equals the index the
            // new column will get (12).
            int ColumnNrXPos = ColumnNr;
            Table.TableInfo.AddColumn("x t Req", typeof(double));
            Table.TableInfo.Columns[ColumnNr].ColumnType = MEnumColumnType.xPos;
            ColumnNr++;

            Table.TableInfo.AddColumn("eta_buc", typeof(double));
            Table.TableInfo.Columns[ColumnNr].ColumnType = MEnumColumnType.Computed;
            Table.TableInfo.Columns[ColumnNr].NumberOfDecimals = 2;
            Table.TableInfo.Columns[ColumnNr].ColumnVisible = EnumColumnVisible.Required;
            int ColumnNrBuc = ColumnNr;
            ColumnNr++;

            Table.TableInfo.AddColumn("x eta_buc", typeof(double));
            Table.TableInfo.Columns[ColumnNr].ColumnType = MEnumColumnType.xPos;
            int ColumnNrXBuc = ColumnNr;
            ColumnNr++;

            // Status is the last column, and ColumnNr is not incremented after it.
            int ColumnNrStatus = ColumnNr;
            Table.TableInfo.AddColumn("Status", typeof(String));

            Table.TableInfo.RowIDColumn = 0;
            Table.TableInfo.XPosColumn = ColumnNr;

            // Find the status object with relevant data.
            MStatus StatusObject = GetPlateSummaryStatusObject();
            // Every child status contributes its rows, so one plate can appear many times, for
            // example once per frame.
            foreach (MStatus MyStatus in StatusObject.StatusList)
            {
                MTable SubTable = MyStatus.StatusTable;

                for (int stRow = 0; stRow < SubTable.NumberOfRows; stRow++)
                {
                    // incrementRow is called once per pass before any named cell is read, so the
                    // loop reads NumberOfRows rows through objectFromCell rather than by row
                    // index.
                    SubTable.incrementRow();

                    // These three IDs use the same column names for both rule types.
                    string RowID = (string)SubTable.objectFromCell("RowID");
                    string PanelScriptID = (string)SubTable.objectFromCell("PanelScriptID");
                    string PlateScriptID = (string)SubTable.objectFromCell("PlateScriptID");

                    string Panel = "";
                    string Plate = "";
                    double xPos = 0.0;
                    double yPosStart = 0.0;
                    double zPosStart = 0.0;
                    double yPosEnd = 0.0;
                    double zPosEnd = 0.0;
                    double Tact = 0.0;
                    double Treq = 0.0;
                    double eta_buc = 0.0;

                    // Only the column names differ between the branches; for example xPos comes
                    // from "Frame No" here and from "xPos" for "1A1". Each cast throws if a cell
                    // does not hold exactly a string or a boxed double.
                    if (RuleType != "1A1")
                    {
                        Panel = (string)SubTable.objectFromCell("Panel");
                        Plate = (string)SubTable.objectFromCell("Plate");
                        xPos = (double)SubTable.objectFromCell("Frame No");

                        yPosStart = (double)SubTable.objectFromCell("y Start");
                        zPosStart = (double)SubTable.objectFromCell("z Start");

                        yPosEnd = (double)SubTable.objectFromCell("y End");
                        zPosEnd = (double)SubTable.objectFromCell("z End");

                        Tact = (double)SubTable.objectFromCell("t Act");
                        Treq = (double)SubTable.objectFromCell("t Req");

                        eta_buc = (double)SubTable.objectFromCell("eta_buc");
                    }
                    else
                    {
                        Panel = (string)SubTable.objectFromCell("PanelName");
                        Plate = (string)SubTable.objectFromCell("PlateName");
                        xPos = (double)SubTable.objectFromCell("xPos");

                        yPosStart = (double)SubTable.objectFromCell("yPosStart");
                        zPosStart = (double)SubTable.objectFromCell("zPosStart");

                        yPosEnd = (double)SubTable.objectFromCell("yPosEnd");
                        zPosEnd = (double)SubTable.objectFromCell("zPosEnd");

                        Tact = (double)SubTable.objectFromCell("ActualThickness");
                        Treq = (double)SubTable.objectFromCell("RuleThickness");

                        eta_buc = (double)SubTable.objectFromCell("eta");
                    }

                    // Tact 12 and Treq 15 give 80 %. If Treq is 0, IEEE division yields infinity,
                    // or NaN when Tact is also 0; a NaN fails every comparison below, so such a
                    // row is marked "Not OK".
                    double TPerc = (Tact / Treq) * 100.0;

                    // Matching on all four coordinates collapses every occurrence of the same
                    // plate into one row, whatever its x position.
                    MRow TheRow = getRowWithYZPosition(Table, yPosStart, zPosStart, yPosEnd, zPosEnd);
                    if (TheRow == null)
                    {
                        TheRow = Table.NewRow();
                        // xPos is added twice because both x-position columns start at the frame
                        // of the first occurrence.
                        TheRow.AddCell(RowID);
                        TheRow.AddCell(PanelScriptID);
                        TheRow.AddCell(PlateScriptID);
                        TheRow.AddCell(Panel);
                        TheRow.AddCell(Plate);
                        TheRow.AddCell(yPosStart);
                        TheRow.AddCell(zPosStart);
                        TheRow.AddCell(yPosEnd);
                        TheRow.AddCell(zPosEnd);
                        TheRow.AddCell(Tact);
                        TheRow.AddCell(Treq);
                        TheRow.AddCell(TPerc);
                        TheRow.AddCell(xPos); // Stores x-pos at Treq
                        TheRow.AddCell(eta_buc);
                        TheRow.AddCell(xPos); // StoresxPos at eta_buc
                        // A plate is OK only if its actual thickness reaches the required one and
                        // eta_buc does not exceed 1. For example, 105 % with 0.9 gives "OK", while
                        // 105 % with 1.02 gives "Not OK".
                        if ((TPerc >= 100.0) && eta_buc <= 1.0)
                        {
                            TheRow.AddCell("OK");
                        }
                        else
                        {
                            TheRow.AddCell("Not OK");
                        }
                        Table.AddRow(TheRow);
                    }
                    else
                    {
                        // Check if the percentage is lower than the once that is already there, if yes update
                        if (TPerc <= (double)TheRow.Cells[ColumnNrPer])
                        {
                            // The thickness fields and "x t Req" move together, so that column
                            // records the frame of the lowest percentage. Because of <=, a tie is
                            // taken by the later row.
                            TheRow.Cells[ColumnNrTact] = Tact;
                            TheRow.Cells[ColumnNrTreq] = Treq;
                            TheRow.Cells[ColumnNrPer] = TPerc;
                            TheRow.Cells[ColumnNrXPos] = xPos;
                        }
                        // Buckling is tracked separately from thickness, and the strict > keeps
                        // the first x position on a tie. For example, a stored 0.8 at x 40
                        // followed by 0.95 at x 52 leaves 0.95 at 52.
                        if (eta_buc > (double)TheRow.Cells[ColumnNrBuc])
                        {
                            TheRow.Cells[ColumnNrBuc] = eta_buc;
                            TheRow.Cells[ColumnNrXBuc] = xPos;
                        }

                        // Status is recomputed from the merged cells, so the worst thickness and
                        // the worst buckling may come from different frames.
                        if (((double)TheRow.Cells[ColumnNrPer] >= 100.0) && ((double)TheRow.Cells[ColumnNrBuc] <= 1.0))
                        {
                            TheRow.Cells[ColumnNrStatus] = "OK";
                        }
                        else
                        {
                            TheRow.Cells[ColumnNrStatus] = "Not OK";
                        }
                    }
                }
            }
            // Set the min and max values.
            Table.SetMinMaxValues();
            // The aggregate replaces the parent's own table, while the child tables that were read
            // stay in StatusList.
            StatusObject.StatusTable = Table;
        }
    }
}
