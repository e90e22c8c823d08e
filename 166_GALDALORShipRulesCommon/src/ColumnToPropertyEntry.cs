/*
 * Pairs a reflected property with the index of the table column of the same name; FindColumnIndex
 * returns the first exact, case-sensitive name match in column order, or -1 when none matches.
 */
using System.Reflection;
using GALDALOR.Nauticus.Hull.Basis.ResultDB;

namespace GALDALOR.ShipRules.Common
{
    internal sealed class ColumnToPropertyEntry
    {
        public PropertyInfo PropertyInfo;
        public int Index = -1;

        public static int FindColumnIndex(MTable table, string propertyName)
        {
            var columns = table.TableInfo.Columns;
            for (int i = 0; i < columns.Count; i++)
            {
                if (columns[i].Name == propertyName)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
