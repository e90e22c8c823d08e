/*
 * Writes one menu element row from the typed navigation DataSet to SQL Server through one stored
 * procedure per operation. Insert sends every column, Update sends the key, C_UID, a concurrency
 * timestamp and per-column update parameters, and Delete sends only the key, C_UID and the
 * timestamp. Each method builds its command through DataObjectUtility on the caller's connection
 * and transaction, and opens that connection only if it is not already open. The connection is
 * left open afterwards. The shorter Update and Delete overloads forward with optimistic
 * concurrency control switched on.
 */
using System.Data;
using System.Data.SqlClient;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Navigation.DS;

namespace GALDALOR.BRIX.Navigation.DA.MSSQL
{
    internal class CMenuElementDO
    {
        /// <summary>
        /// Only conn and dr are checked for null; tx goes straight to CreateCommand. A server-side
        /// error in the procedure surfaces as the SqlException thrown by ExecuteNonQuery.
        /// </summary>
        internal static void Insert(DSNavigation.CMenuElement dr, SqlConnection conn, SqlTransaction tx)
        {
            BxAssert.ArgNotNull(conn, "connection");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "Nav_SPXBMInsC_MenuElement";

            SqlParameter p = null;
// InputOutput lets the stored procedure write a value back into @C_OID when it runs.
p = DataObjectUtility.AddParameter(cmd,"@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
p.Direction = ParameterDirection.InputOutput;

p = DataObjectUtility.AddParameter(cmd,"@C_UID", SqlDbType.VarChar, 100, dr.C_UID);

p = DataObjectUtility.AddParameter(cmd,"@mAlias", SqlDbType.VarChar, 62, dr.mAlias);

p = DataObjectUtility.AddParameter(cmd,"@mHelpUrl", SqlDbType.VarChar, 255, dr.mHelpUrl);

p = DataObjectUtility.AddParameter(cmd,"@mMenuAlias", SqlDbType.VarChar, 20, dr.mMenuAlias);

p = DataObjectUtility.AddParameter(cmd,"@mName", SqlDbType.NVarChar, 60, dr.mName);

p = DataObjectUtility.AddParameter(cmd,"@mNoAccessAction", SqlDbType.Int, 0, dr.mNoAccessAction);

p = DataObjectUtility.AddParameter(cmd,"@mOrder", SqlDbType.Int, 0, dr.mOrder);

p = DataObjectUtility.AddParameter(cmd,"@mServiceAlias", SqlDbType.VarChar, 255, dr.mServiceAlias);

p = DataObjectUtility.AddParameter(cmd,"@mState", SqlDbType.Int, 0, dr.mState);

p = DataObjectUtility.AddParameter(cmd,"@mToolTip", SqlDbType.NVarChar, 255, dr.mToolTip);

p = DataObjectUtility.AddParameter(cmd,"@rMenu", SqlDbType.UniqueIdentifier, 0, dr.rMenu);
// rParent and rTool can be null in the row, so each null flag is tested first and null is passed
// instead. The typed property is read only when the column holds a value; rMenu above is sent
// without such a test.
if (dr.IsrParentNull())
p = DataObjectUtility.AddParameter(cmd,"@rParent", SqlDbType.UniqueIdentifier, 0, null);
else
p = DataObjectUtility.AddParameter(cmd,"@rParent", SqlDbType.UniqueIdentifier, 0, dr.rParent);
if (dr.IsrToolNull())
p = DataObjectUtility.AddParameter(cmd,"@rTool", SqlDbType.UniqueIdentifier, 0, null);
else
p = DataObjectUtility.AddParameter(cmd,"@rTool", SqlDbType.UniqueIdentifier, 0, dr.rTool);
            // Only a closed connection is opened, so an already open one, such as the one tx runs
            // on, is used unchanged and is not closed here.
            if(conn.State != ConnectionState.Open)
                conn.Open();

            cmd.ExecuteNonQuery();
        }

        internal static void Update(DSNavigation.CMenuElement dr, SqlConnection conn, SqlTransaction tx)
        {
            // Same as calling the longer overload with useOptimisticConcurrencyControl set to
            // true.
            Update(dr, conn, tx, true);
        }

        internal static void Update(DSNavigation.CMenuElement dr, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "Nav_SPXBMUpdC_MenuElement";

            SqlParameter p = null;

        // Stays false unless at least one AddUpdateParameter call below returns a non-null
        // parameter; if it stays false, no procedure call is made.
        bool isSomethingToUpdate = false;

p = DataObjectUtility.AddParameter(cmd,"@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);

p = DataObjectUtility.AddParameter(cmd,"@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
// With the flag on, the Original version of C_TSTAMP is sent, which is the value from load or the
// last AcceptChanges, not a local edit. With it off, DataObjectUtility.MaximumTimeStamp is sent in
// its place.
if (useOptimisticConcurrencyControl)
p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
else
p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);

// Each column gets a value parameter and a matching @UPD_ parameter, and only the helper's null or
// non-null result is used here. C_OID, C_UID and C_TSTAMP are added unconditionally, so they alone
// never cause an execution.
if (DataObjectUtility.AddUpdateParameter(cmd,"@mAlias", "@UPD_mAlias", SqlDbType.VarChar, 62, dr, dr.Table.Columns["mAlias"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mHelpUrl", "@UPD_mHelpUrl", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mHelpUrl"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mMenuAlias", "@UPD_mMenuAlias", SqlDbType.VarChar, 20, dr, dr.Table.Columns["mMenuAlias"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mName", "@UPD_mName", SqlDbType.NVarChar, 60, dr, dr.Table.Columns["mName"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mNoAccessAction", "@UPD_mNoAccessAction", SqlDbType.Int, 0, dr, dr.Table.Columns["mNoAccessAction"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mOrder", "@UPD_mOrder", SqlDbType.Int, 0, dr, dr.Table.Columns["mOrder"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mServiceAlias", "@UPD_mServiceAlias", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mServiceAlias"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mState", "@UPD_mState", SqlDbType.Int, 0, dr, dr.Table.Columns["mState"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@mToolTip", "@UPD_mToolTip", SqlDbType.NVarChar, 255, dr, dr.Table.Columns["mToolTip"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@rParent", "@UPD_rParent", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rParent"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@rTool", "@UPD_rTool", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rTool"]) != null)
isSomethingToUpdate = true;

if (DataObjectUtility.AddUpdateParameter(cmd,"@rMenu", "@UPD_rMenu", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rMenu"]) != null)
isSomethingToUpdate = true;
            // This runs before the flag test, so the connection ends up open even when nothing is
            // executed.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            if (isSomethingToUpdate)
            {
                cmd.ExecuteNonQuery();
            }
        }

        internal static void Delete(DSNavigation.CMenuElement dr, string C_UID, SqlConnection conn, SqlTransaction tx)
        {
            Delete(dr, C_UID, conn, tx, true);
        }

        internal static void Delete(DSNavigation.CMenuElement dr, string C_UID, SqlConnection conn, SqlTransaction tx, bool useOptimisticConcurrencyControl)
        {
            BxAssert.ArgNotNull(conn, "conn");
            BxAssert.ArgNotNull(dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand(conn, tx, CommandType.StoredProcedure);

            cmd.CommandText = "Nav_SPXBMDelC_MenuElement";

            SqlParameter p = null;

// A row marked deleted exposes only its Original version, so C_OID is read from that version
// rather than from the Current one, which would throw DeletedRowInaccessibleException.
p = DataObjectUtility.AddParameter(cmd,"@C_OID", System.Data.SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);

// C_UID comes from the caller here, not from the row as in Insert and Update.
p = DataObjectUtility.AddParameter(cmd,"@C_UID", SqlDbType.VarChar, 100, C_UID);
// This is the same timestamp choice as in Update; the short overload always takes the Original
// C_TSTAMP branch.
if (useOptimisticConcurrencyControl)
p = DataObjectUtility.AddTimeStampParameter(cmd, "@C_TSTAMP", System.Data.SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
else
p = DataObjectUtility.AddParameter(cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            if (conn.State != ConnectionState.Open)
                conn.Open();

            // Unlike Update, Delete has no flag and always executes once its parameters are set.
            cmd.ExecuteNonQuery();
        }

    }
}
