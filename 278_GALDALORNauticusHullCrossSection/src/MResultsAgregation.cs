/*
 * Gathers per-plate result rows into one summary table per check type. AgregateHULSresults walks
 * three status levels below globalULSStatus. For each check-type status it replaces the table with
 * a fresh one laid out by makeTableInfoForHULS, appends eight identity and position cells per
 * source row plus a result cell chosen by the source status name, and then sets the table's min
 * and max values. A check type whose name equals shearString gets a UCTau12 column in place of
 * Efficiency.
 */
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.CrossSection
{
    public class MResultsAgregation
    {
        /// <summary>
        /// The string parameters are compared with status names by exact equality, and
        /// mCrossSection is not read. A per-plate status matching none of the four plate names
        /// still adds its eight leading cells per row, but no result cell.
        /// </summary>
        internal static void AgregateHULSresults(MCrossSection mCrossSection, MStatus globalULSStatus, string shearString, string s3String, string u3String, string curvedString, string cn301String)
        {
            foreach (MStatus statusHuls in globalULSStatus.StatusList)
            {
                foreach (MStatus statusULSType in statusHuls.StatusList)
                {
                    bool isShearCalculation = false;
                    if (statusULSType.Name == shearString) isShearCalculation = true;
                    // Any table already on this status is replaced, so a second call rebuilds the
                    // summary instead of appending to it.
                    statusULSType.StatusTable = new MTable();
                    statusULSType.StatusTable.TableInfo = makeTableInfoForHULS(isShearCalculation);

                    foreach (MStatus statusPerPlate in statusULSType.StatusList)
                    {
                        foreach (MRow mRow in statusPerPlate.StatusTable.Rows)
                        {
                            // Cells are appended in the column order defined in
                            // makeTableInfoForHULS, so adding or reordering a column there needs
                            // the same change here. Each named lookup expects the source row to
                            // have that column.
                            statusULSType.StatusTable.AddNewRow();
                            statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["RowID"]);
                            statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["ID"]);
                            statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["FrameNo"]);
                            statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["yStart"]);
                            statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["zStart"]);
                            statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["yEnd"]);
                            statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["zEnd"]);
                            statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["PanelID"]);

                            if (statusPerPlate.Name == s3String || statusPerPlate.Name == u3String)
                            {
                                if (isShearCalculation) statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["UCTau12"]);
                                else statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["Efficiency"]);
                            }
                            else if (statusPerPlate.Name == curvedString)
                            {
                                // Curved-plate rows name the shear result UC_Tau12, with an
                                // underscore, while s3 and u3 rows use UCTau12; both land in the
                                // UCTau12 summary column.
                                if (isShearCalculation) statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["UC_Tau12"]);
                                else statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["Efficiency"]);
                            }
                            else if (statusPerPlate.Name == cn301String)
                            {
                                // cn301 rows get a result cell only in the non-shear case; in a
                                // shear table they carry just the eight leading cells.
                                if (!isShearCalculation) statusULSType.StatusTable.AddCellToCurrentRow(mRow.Cells["Efficiency"]);
                            }
                        }
                    }
                    // Runs once, after every child row has been added, so the range covers all
                    // plates of this check type.
                    statusULSType.StatusTable.SetMinMaxValues();
                }
            }
        }

        private static MTableInfo makeTableInfoForHULS(bool isShearCalculation)
        {
            MTableInfo mTableInfo = new MTableInfo();
            // Starts at -1 so each ++indColumn lands on the column just added: 0 for RowID, 7 for
            // PanelID and 8 for the result column.
            int indColumn = -1;

            mTableInfo.AddColumn("RowID", typeof(int));
            mTableInfo.Columns[++indColumn].NumberOfDecimals = 0;
            mTableInfo.Columns[indColumn].ColumnType = MEnumColumnType.IDColumn;
            mTableInfo.Columns[indColumn].ColumnVisible = EnumColumnVisible.NeverVisible;
            mTableInfo.RowIDColumn = 0;

            mTableInfo.AddColumn("ID", typeof(int));
            mTableInfo.Columns[++indColumn].NumberOfDecimals = 0;
            mTableInfo.Columns[indColumn].ColumnType = MEnumColumnType.IDColumn;

            mTableInfo.AddColumn("FrameNo", typeof(double));
            mTableInfo.Columns[++indColumn].NumberOfDecimals = 0;
            mTableInfo.Columns[indColumn].ColumnType = MEnumColumnType.RealColumn;

            mTableInfo.AddColumn("yStart", typeof(double));
            mTableInfo.Columns[++indColumn].NumberOfDecimals = 1;
            mTableInfo.Columns[indColumn].ColumnType = MEnumColumnType.NormalColumn;

            mTableInfo.AddColumn("zStart", typeof(double));
            mTableInfo.Columns[++indColumn].NumberOfDecimals = 1;
            mTableInfo.Columns[indColumn].ColumnType = MEnumColumnType.NormalColumn;

            mTableInfo.AddColumn("yEnd", typeof(double));
            mTableInfo.Columns[++indColumn].NumberOfDecimals = 1;
            mTableInfo.Columns[indColumn].ColumnType = MEnumColumnType.NormalColumn;

            mTableInfo.AddColumn("zEnd", typeof(double));
            mTableInfo.Columns[++indColumn].NumberOfDecimals = 1;
            mTableInfo.Columns[indColumn].ColumnType = MEnumColumnType.NormalColumn;

            mTableInfo.AddColumn("PanelID", typeof(int));
            mTableInfo.Columns[++indColumn].NumberOfDecimals = 1;
            mTableInfo.Columns[indColumn].ColumnType = MEnumColumnType.NormalColumn;
            if (isShearCalculation)
            {
                mTableInfo.AddColumn("UCTau12", typeof(double));
                mTableInfo.Columns[++indColumn].NumberOfDecimals = 1;
            }
            else
            {
                mTableInfo.AddColumn("Efficiency", typeof(double));
                mTableInfo.Columns[++indColumn].NumberOfDecimals = 3;
                mTableInfo.Columns[indColumn].CustomFormat = "Min=0.0;Max=1.0";
            }
            // Applied after the if/else, so whichever result column was added becomes the
            // pass/fail column that can be toggled.
            mTableInfo.Columns[indColumn].ColumnType = MEnumColumnType.PassFailColumn;
            mTableInfo.Columns[indColumn].ColumnVisible = EnumColumnVisible.CanBeToggled;

            return mTableInfo;
        }
    }
}
