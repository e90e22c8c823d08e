/*
 * Keeps file groups and their stored revisions in memory as two typed tables linked by GroupOID.
 * Each table enumerates only its live rows and offers lookups that scan those rows and return the
 * first match or null. The typed rows read and write cells through properties; a few return an
 * empty string for a null cell, and the rest need the cell to be filled. Edit status comes from
 * the ';'-separated Editors text, and a revision reaches its file through the relation rather than
 * through a stored reference.
 */
using System;
using System.Collections;
using System.Data;

namespace GALDALOR.Nauticus.Hull.FileHandler
{
    /// <summary>
    /// The client's view of the file database: one Files row per file group and one Versions row per
    /// stored revision, joined on GroupOID. The relation carries no constraints, so rows may be added
    /// before their keys are filled and local-only files share the empty group.
    /// </summary>
    public class DBFilesDS : DataSet
    {
        /// <summary>
        /// Both tables exist before the constructor runs, so the relation can find their GroupOID
        /// columns as soon as the tables are added.
        /// </summary>
        private readonly FilesDataTable _files = new FilesDataTable();
        private readonly VersionsDataTable _versions = new VersionsDataTable();

        public DBFilesDS()
        {
            DataSetName = "DBFilesDS";
            Tables.Add(_files);
            Tables.Add(_versions);
            // With no unique key on Files, several rows may share one GroupOID; GetFile then
            // returns the first of them in row order.
            Relations.Add(new DataRelation("Files_Versions", _files.Columns["GroupOID"], _versions.Columns["GroupOID"], false));
        }

        public FilesDataTable Files { get { return _files; } }

        public VersionsDataTable Versions { get { return _versions; } }

        /// <summary>
        /// foreach over the table uses this class's own GetEnumerator, which leaves out deleted and
        /// detached rows.
        /// </summary>
        public class FilesDataTable : DataTable, IEnumerable
        {
            public FilesDataTable() : base("Files")
            {
                Columns.Add("FileName", typeof(string));
                Columns.Add("Path", typeof(string));
                Columns.Add("GroupOID", typeof(Guid));
                Columns.Add("Editors", typeof(string));
                Columns.Add("Status", typeof(int));
                Columns.Add("StatusInfo", typeof(string));
            }

            /// <summary>
            /// Indexes Rows directly, so unlike enumeration it also reaches rows marked as deleted.
            /// </summary>
            public FilesRow this[int index] { get { return (FilesRow)Rows[index]; } }

            /// <summary>
            /// The new row is detached and every cell is DBNull until set; it appears in the table
            /// only after AddFilesRow.
            /// </summary>
            public FilesRow NewFilesRow() { return (FilesRow)NewRow(); }

            public void AddFilesRow(FilesRow row) { Rows.Add(row); }

            /// <summary>The row of a file group, or null.</summary>
            public FilesRow GetFile(Guid groupOID)
            {
                // A linear scan; rows with a null GroupOID are skipped first because the GroupOID
                // getter would throw on them.
                foreach (FilesRow row in this)
                    if (!row.IsGroupOIDNull() && row.GroupOID == groupOID)
                        return row;
                return null;
            }

            /// <summary>The row with this database path, or null.</summary>
            public FilesRow GetFileByPath(string path)
            {
                // Paths are compared with ==, so a match must be exact and case-sensitive.
                foreach (FilesRow row in this)
                    if (!row.IsNull("Path") && row.Path == path)
                        return row;
                return null;
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new FilesRow(builder); }

            protected override System.Type GetRowType() { return typeof(FilesRow); }

            /// <summary>
            /// Lets DataTable.Clone and Copy build a FilesDataTable rather than a plain DataTable.
            /// </summary>
            protected override DataTable CreateInstance() { return new FilesDataTable(); }

            public IEnumerator GetEnumerator()
            {
                // Deleted rows are skipped because their current values can no longer be read.
                foreach (DataRow row in Rows)
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        yield return row;
            }
        }

        public class FilesRow : DataRow
        {
            internal FilesRow(DataRowBuilder builder) : base(builder) { }

            /// <summary>
            /// These getters cast the cell directly and throw InvalidCastException on DBNull; only
            /// Editors and StatusInfo fall back to an empty string.
            /// </summary>
            public string FileName { get { return (string)this["FileName"]; } set { this["FileName"] = value; } }
            public string Path { get { return (string)this["Path"]; } set { this["Path"] = value; } }
            public Guid GroupOID { get { return (Guid)this["GroupOID"]; } set { this["GroupOID"] = value; } }
            /// <summary>The users that have the file open for edit, ";"-separated; "" when unset.</summary>
            public string Editors { get { return IsNull("Editors") ? "" : (string)this["Editors"]; } set { this["Editors"] = value; } }
            public int Status { get { return (int)this["Status"]; } set { this["Status"] = value; } }
            public string StatusInfo { get { return IsNull("StatusInfo") ? "" : (string)this["StatusInfo"]; } set { this["StatusInfo"] = value; } }

            public bool IsGroupOIDNull() { return IsNull("GroupOID"); }

            public bool IsStatusNull() { return IsNull("Status"); }

            /// <summary>Whether user is one of the editors; an empty user is none.</summary>
            public bool IsEdit(string user)
            {
                // Editors is split and compared entry by entry: with Editors "u1;u2", IsEdit("u2")
                // finds index 1 and returns true, while IsEdit("u") returns false. The empty-user
                // check matters because splitting an empty Editors gives one empty entry, which an
                // empty user would otherwise match.
                return !string.IsNullOrEmpty(user) && Array.IndexOf(Editors.Split(';'), user) >= 0;
            }

            public string OtherEditors(string user)
            {
                return NauticusFileHandlerCF.GetOtherEditors(Editors, user);
            }

            public bool IsEditByOthers(string user)
            {
                // True when OtherEditors returns a non-empty string.
                return OtherEditors(user).Length > 0;
            }

            public VersionsRow[] GetVersionsRows()
            {
                // Follows the relation, so the revisions are the Versions rows whose GroupOID
                // equals this row's GroupOID; the array is new and is empty when there are none.
                return Array.ConvertAll(GetChildRows("Files_Versions"), r => (VersionsRow)r);
            }
        }

        public class VersionsDataTable : DataTable, IEnumerable
        {
            public VersionsDataTable() : base("Versions")
            {
                Columns.Add("Version", typeof(int));
                Columns.Add("Comment", typeof(string));
                Columns.Add("C_OID", typeof(Guid));
                Columns.Add("GroupOID", typeof(Guid));
                Columns.Add("Modified_UTC", typeof(DateTime));
                Columns.Add("SavedInDB_UTC", typeof(DateTime));
                Columns.Add("SavedBy", typeof(string));
                Columns.Add("Size", typeof(long));
                Columns.Add("Checksum", typeof(string));
                Columns.Add("Compression", typeof(string));
                Columns.Add("BlobSize", typeof(long));
            }

            public VersionsRow NewVersionsRow() { return (VersionsRow)NewRow(); }

            public void AddVersionsRow(VersionsRow row) { Rows.Add(row); }

            /// <summary>
            /// The values must follow the column order set in the constructor. The parent's
            /// GroupOID is copied into the row, so the revision keeps that value even if the
            /// parent's GroupOID changes later, because the relation has no constraint to carry the
            /// change over. A null parent throws NullReferenceException.
            /// </summary>
            public VersionsRow AddVersionsRow(int version, string comment, Guid c_OID, FilesRow parentFilesRow,
                DateTime modified_UTC, DateTime savedInDB_UTC, string savedBy, long size, string checksum,
                string compression, long blobSize)
            {
                VersionsRow row = NewVersionsRow();
                row.ItemArray = new object[] { version, comment, c_OID, parentFilesRow["GroupOID"], modified_UTC,
                    savedInDB_UTC, savedBy, size, checksum, compression, blobSize };
                Rows.Add(row);
                return row;
            }

            /// <summary>The row of a revision, or null.</summary>
            public VersionsRow GetVersion(Guid c_OID)
            {
                // A linear scan over live rows; rows with a null C_OID are skipped because the
                // C_OID getter would throw on them.
                foreach (VersionsRow row in this)
                    if (!row.IsNull("C_OID") && row.C_OID == c_OID)
                        return row;
                return null;
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder) { return new VersionsRow(builder); }

            protected override System.Type GetRowType() { return typeof(VersionsRow); }

            protected override DataTable CreateInstance() { return new VersionsDataTable(); }

            public IEnumerator GetEnumerator()
            {
                foreach (DataRow row in Rows)
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                        yield return row;
            }
        }

        public class VersionsRow : DataRow
        {
            internal VersionsRow(DataRowBuilder builder) : base(builder) { }

            public int Version { get { return (int)this["Version"]; } set { this["Version"] = value; } }
            public string Comment { get { return (string)this["Comment"]; } set { this["Comment"] = value; } }
            public Guid C_OID { get { return (Guid)this["C_OID"]; } set { this["C_OID"] = value; } }
            public Guid GroupOID { get { return (Guid)this["GroupOID"]; } set { this["GroupOID"] = value; } }
            public DateTime Modified_UTC { get { return (DateTime)this["Modified_UTC"]; } set { this["Modified_UTC"] = value; } }
            public DateTime SavedInDB_UTC { get { return (DateTime)this["SavedInDB_UTC"]; } set { this["SavedInDB_UTC"] = value; } }
            public string SavedBy { get { return (string)this["SavedBy"]; } set { this["SavedBy"] = value; } }
            public long Size { get { return (long)this["Size"]; } set { this["Size"] = value; } }
            public string Checksum { get { return (string)this["Checksum"]; } set { this["Checksum"] = value; } }
            public string Compression { get { return (string)this["Compression"]; } set { this["Compression"] = value; } }
            public long BlobSize { get { return (long)this["BlobSize"]; } set { this["BlobSize"] = value; } }

            /// <summary>The file the revision belongs to; setting it joins the row to that file's group.</summary>
            public FilesRow FilesRow
            {
                // Found by matching GroupOID through the relation, so the result is null when no
                // Files row has this row's GroupOID.
                get { return (FilesRow)GetParentRow("Files_Versions"); }
                // The relation is fetched through Table.DataSet, so the row's table must belong to
                // a DataSet; SetParentRow copies the parent's GroupOID into this row.
                set { SetParentRow(value, Table.DataSet.Relations["Files_Versions"]); }
            }
        }
    }
}
