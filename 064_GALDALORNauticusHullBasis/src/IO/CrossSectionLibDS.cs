/*
 * Defines in code the schema of a two-table DataSet whose rows are read through typed, read-only
 * accessors. The constructor builds both tables, and each adds the shared key column through
 * AddKeyColumn. It then links the tables with a nested relation, which needs both key columns to
 * exist already. Because the key is hidden and the relation is nested, the XML form expresses the
 * link by placing each child element inside its parent element.
 */
using System;
using System.Data;

namespace GALDALOR.Nauticus.Hull.Basis.IO
{
    /// <summary>
    /// The cross-section library (CSLib.xml): one CCrossSection row per predefined type, its
    /// default compartments nested in it as CCompDefaultData rows.
    /// </summary>
    public class CrossSectionLibDS : DataSet
    {
        /// <summary>
        /// Used both to create the relation and to follow it in GetCCompDefaultDataRows, so the two
        /// uses must stay equal.
        /// </summary>
        private const string RelationName = "CCrossSection_CCompDefaultData";

        public CrossSectionLibDS()
        {
            DataSetName = "CrossSectionLibDS";
            CCrossSection = new CCrossSectionDataTable();
            CCompDefaultData = new CCompDefaultDataDataTable();
            Tables.Add(CCrossSection);
            Tables.Add(CCompDefaultData);
            // The relation is created with constraints. The parent key must therefore be unique,
            // and a child row whose key matches no parent row is rejected.
            Relations.Add(new DataRelation(RelationName, CCrossSection.Columns["CCrossSection_Id"],
                CCompDefaultData.Columns["CCrossSection_Id"]) { Nested = true });
        }

        public CCrossSectionDataTable CCrossSection { get; }

        public CCompDefaultDataDataTable CCompDefaultData { get; }

        /// <summary>
        /// The hidden key joining a type to its nested compartments; it is not written to the file.
        /// </summary>
        private static void AddKeyColumn(DataTable table, bool parent)
        {
            DataColumn key = table.Columns.Add("CCrossSection_Id", typeof(int));
            // Hidden columns are written neither as elements nor as attributes when the DataSet is
            // saved as XML.
            key.ColumnMapping = MappingType.Hidden;
            // Only the parent's key numbers itself and must be unique; the child's copy repeats
            // its parent's value, once for each child row.
            if (parent)
            {
                key.AutoIncrement = true;
                key.AllowDBNull = false;
                key.Unique = true;
            }
        }

        public class CCrossSectionDataTable : DataTable
        {
            public CCrossSectionDataTable() : base("CCrossSection")
            {
                AddKeyColumn(this, true);
                Columns.Add("mType", typeof(int));
                Columns.Add("mBitmapName", typeof(string));
                foreach (string flag in new[] { "mHasHopper", "mHasInnerSide", "mHasTopWing", "mHasCenterGirder", "mHasCenterLbhd" })
                {
                    Columns.Add(flag, typeof(bool));
                }
            }

            /// <summary>
            /// Both overrides make the table create CCrossSectionRow objects, which is what lets
            /// the casts to typed rows succeed.
            /// </summary>
            protected override Type GetRowType() => typeof(CCrossSectionRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CCrossSectionRow(builder);
        }

        public class CCrossSectionRow : DataRow
        {
            internal CCrossSectionRow(DataRowBuilder builder) : base(builder)
            {
            }

            /// <summary>
            /// The accessors cast the cell directly, so reading a cell that holds DBNull throws
            /// InvalidCastException.
            /// </summary>
            public int mType => (int)this["mType"];
            public string mBitmapName => (string)this["mBitmapName"];
            public bool mHasHopper => (bool)this["mHasHopper"];
            public bool mHasInnerSide => (bool)this["mHasInnerSide"];
            public bool mHasTopWing => (bool)this["mHasTopWing"];
            public bool mHasCenterGirder => (bool)this["mHasCenterGirder"];
            public bool mHasCenterLbhd => (bool)this["mHasCenterLbhd"];

            public CCompDefaultDataRow[] GetCCompDefaultDataRows()
            {
                // Returns a new array of the nested rows, which is empty when the type has none.
                return Array.ConvertAll(GetChildRows(RelationName), r => (CCompDefaultDataRow)r);
            }
        }

        public class CCompDefaultDataDataTable : DataTable
        {
            public CCompDefaultDataDataTable() : base("CCompDefaultData")
            {
                AddKeyColumn(this, false);
                Columns.Add("mName", typeof(string));
            }

            protected override Type GetRowType() => typeof(CCompDefaultDataRow);

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) => new CCompDefaultDataRow(builder);
        }

        public class CCompDefaultDataRow : DataRow
        {
            internal CCompDefaultDataRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string mName => (string)this["mName"];
        }
    }
}
