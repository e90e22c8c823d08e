using System;
using System.Collections;
using System.Data;

namespace GALDALOR.BRIX.BRUM.DA {
    /// <summary>
    /// Base of the typed tables of the data sets whose designer files were not shipped: named
    /// columns, C_OID as primary key where the table has one, rows of type TRow.
    /// </summary>
    [Serializable]
    public abstract class TypedTable<TRow> : DataTable, IEnumerable where TRow : DataRow {
        protected TypedTable(string name, string key, params (string Name, Type Type)[] columns) : base(name) {
            foreach ((string Name, Type Type) column in columns)
                Columns.Add(column.Name, column.Type);
            if (key != null)
                PrimaryKey = new DataColumn[] { Columns[key] };
        }

        public int Count { get { return Rows.Count; } }

        public TRow this[int index] { get { return (TRow)Rows[index]; } }

        public IEnumerator GetEnumerator() { return Rows.GetEnumerator(); }

        protected override Type GetRowType() { return typeof(TRow); }
    }
}
