using System;
using System.Collections.Generic;
using System.Globalization;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.Nauticus.Hull.CrossSection.OM
{
    /// <summary>
    /// Base of the result loaders that fill a cross section's result tree from the vessel's result file.
    /// </summary>
    internal abstract class LoadResults
    {
        /// <summary>The column layout stored for a result table in the file's meta data tables.</summary>
        protected static MTableInfo ReadHDF5MetaData(string hdf5File, string hdf5Group, string hdf5Table)
        {
            return ResultDataBaseHandler.ReadHDF5MetaData(hdf5File, hdf5Group, hdf5Table);
        }

        /// <summary>
        /// Hangs the rows of inputTable under parentStatus in two levels: a child per x position
        /// (nameOfChildStatus plus the position) and under it a node named childChildName holding the rows.
        /// The leaf's Info carries info, the key the hierarchy builders use to find the table's headers.
        /// </summary>
        protected static void SetTableInChildChildOfStatus(MStatus parentStatus, MTable inputTable, string nameOfChildStatus, string childChildName, MStatusObjectTypes objectType, string info)
        {
            int xPosColumn = inputTable.TableInfo.XPosColumn >= 0 ? inputTable.TableInfo.XPosColumn : 0;
            inputTable.initializeReading();
            for (int i = 0; i < inputTable.NumberOfRows; i++)
            {
                inputTable.incrementRow();
                double xPos = Convert.ToDouble(inputTable.currentRow.Cells[xPosColumn], CultureInfo.InvariantCulture);

                string unikName = MPilotObject.GetUniqueScriptID((nameOfChildStatus + xPos.ToString(CultureInfo.InvariantCulture)).Replace(" ", string.Empty));
                MStatus statusObject = parentStatus.GetStatusObject(unikName);
                if (statusObject == null)
                {
                    statusObject = new MStatus() { ScriptId = unikName, Name = nameOfChildStatus, UseXPosInName = true, XPos = xPos, ObjectType = objectType, Info = parentStatus.Info };
                    parentStatus.StatusList.Add(statusObject);
                }

                string childChildUnikName = MPilotObject.GetUniqueScriptID(unikName + childChildName.Replace(" ", string.Empty));
                MStatus leaf = statusObject.GetStatusObject(childChildUnikName);
                if (leaf == null)
                {
                    leaf = new MStatus() { ScriptId = childChildUnikName, Name = childChildName, UseXPosInName = false, XPos = xPos, ObjectType = objectType, Info = info };
                    statusObject.StatusList.Add(leaf);
                }
                if (leaf.StatusTable == null)
                {
                    leaf.StatusTable = new MTable() { TableInfo = inputTable.TableInfo };
                }
                leaf.StatusTable.AddRow(inputTable.currentRow);
            }
        }

        /// <summary>
        /// Makes sure the table names its row id column: the first of the given columns the table holds.
        /// A table that already names one is left as it is.
        /// </summary>
        protected static void AddRowIdColomnIfMissing(MTable table, params string[] idColumnNames)
        {
            if (table == null || table.TableInfo == null || table.TableInfo.RowIDColumn >= 0)
            {
                return;
            }
            foreach (string name in idColumnNames)
            {
                int index = table.TableInfo.GetColumnNumber(name);
                if (index >= 0)
                {
                    table.TableInfo.RowIDColumn = index;
                    return;
                }
            }
        }

        /// <summary>
        /// The x position column of each result kind's meta table; kinds without a meta table, or
        /// whose table names none, use column 0.
        /// </summary>
        protected static Dictionary<T, int> GetXposColIndexes<T>(Dictionary<T, MTableInfo> metaTables) where T : struct
        {
            Dictionary<T, int> indexes = new Dictionary<T, int>();
            foreach (T key in Enum.GetValues(typeof(T)))
            {
                int index = 0;
                MTableInfo info;
                if (metaTables.TryGetValue(key, out info))
                {
                    index = info.XPosColumn;
                    for (int c = 0; index < 0 && c < info.Columns.Count; c++)
                    {
                        if (info.Columns[c].ColumnType == MEnumColumnType.xPos)
                        {
                            index = c;
                        }
                    }
                    if (index < 0)
                    {
                        index = 0;
                    }
                }
                indexes[key] = index;
            }
            return indexes;
        }
    }
}
