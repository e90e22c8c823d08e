/*
 * Writes and reads Explorer dataset rows through stored procedures on SQL Server. CPropertyDO and
 * CResourceToolDO each turn one typed row into an insert, update or delete call. Each call builds
 * its command with DataObjectUtility on the caller's connection and transaction, opens the
 * connection if it is not open and does not close it. Update and delete send the row's original
 * C_TSTAMP for optimistic concurrency by default; passing false sends
 * DataObjectUtility.MaximumTimeStamp instead. SelectDF loads one row by key into a caller's
 * ExplorerDataSet through ExplorerDBDF and then looks that row up in the local table. Tracing
 * holds the read and write switches for this layer.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using GALDALOR.BRIX.Basis;



namespace GALDALOR.BRIX.Explorer.DA {

    
    /// <summary>
    /// Static routines that persist one ExplorerDataSet.CProperty row per call through the
    /// Explorer_SPXBM*C_Property procedures. The caller owns the connection and the transaction.
    /// </summary>
    internal class CPropertyDO {
        
        // Insert one row.
        internal static void Insert( ExplorerDataSet.CProperty dr, SqlConnection sqlConn, SqlTransaction tx)  {
            BxAssert.ArgNotNull( sqlConn, "connection");
            BxAssert.ArgNotNull( dr, "data row");
            
            // Passing tx lets the insert join the caller's transaction, so a later rollback also
            // undoes it.
            SqlCommand cmd = DataObjectUtility.CreateCommand( sqlConn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Explorer_SPXBMInsC_Property";
            
            SqlParameter par = null;

            // (1) Value Parameters.
            
            par = DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            // InputOutput lets the procedure return a value in @C_OID. The returned value stays on
            // the parameter, because this method reads nothing back into dr after execution.
            par.Direction = ParameterDirection.InputOutput;
            // Sizes follow the column widths, such as 100 for C_UID and 127 for mKey. Fixed-width
            // types such as Int and UniqueIdentifier are given size 0.
            par = DataObjectUtility.AddParameter( cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
            par = DataObjectUtility.AddParameter( cmd, "@mKey", SqlDbType.VarChar, 127, dr.mKey);
            // mType is sent as a VarChar of length 1, so it carries a single-character code.
            par = DataObjectUtility.AddParameter( cmd, "@mType", SqlDbType.VarChar, 1, dr.mType);
            par = DataObjectUtility.AddParameter( cmd, "@mHistoryLength", SqlDbType.Int, 0, dr.mHistoryLength);
            par = DataObjectUtility.AddParameter( cmd, "@mSearcherCLRType", SqlDbType.VarChar, 255, dr.mSearcherCLRType);
            // mSearcherConfig allows up to 4095 characters, the widest value parameter on this
            // table.
            par = DataObjectUtility.AddParameter( cmd, "@mSearcherConfig", SqlDbType.VarChar, 4095, dr.mSearcherConfig);
            par = DataObjectUtility.AddParameter( cmd, "@rProfile", SqlDbType.UniqueIdentifier, 0, dr.rProfile);
            
            // Opening an already open SqlConnection throws, so Open is called only when the state
            // is not Open. This lets several DO calls share one connection inside one transaction.
            if (!(sqlConn.State == ConnectionState.Open))
                sqlConn.Open();
            // The affected-row count is discarded, and errors raised by the procedure surface as
            // SqlException to the caller.
            cmd.ExecuteNonQuery();
        }

        
        // Update one row.
        internal static void Update( ExplorerDataSet.CProperty dr, SqlConnection sqlConn, SqlTransaction tx) {
            // The short overload always enables optimistic concurrency, so the stored row must
            // still carry the timestamp this row was read with.
            CPropertyDO.Update( dr, sqlConn, tx, true);
        }
        
        internal static void Update( ExplorerDataSet.CProperty dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
            BxAssert.ArgNotNull( sqlConn, "sqlConn");
            BxAssert.ArgNotNull( dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand( sqlConn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Explorer_SPXBMUpdC_Property";
            
            SqlParameter par = null;
            // Covers only the six value columns; the key and timestamp parameters never set it.
            bool atLeastOneValIsNotNull = false;  // flag for attributes other than PK and timestamp
            
            // (1) Key and Concurrency Parameters.
            
            par = DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            // In this method C_UID comes from the row, whereas Delete takes it as a separate
            // argument.
            par = DataObjectUtility.AddParameter( cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
            
            // Uses the Original version of C_TSTAMP so the procedure compares against the
            // timestamp as it was read, not a value edited since. With the flag off, the fixed
            // MaximumTimeStamp goes in its place.
            if (useOptimisticConcurrencyControl)
                par = DataObjectUtility.AddTimeStampParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                par = DataObjectUtility.AddParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            
            // (2) Value and Update Parameters.
            
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mKey", "@UPD_mKey", SqlDbType.VarChar, 127, dr, dr.Table.Columns["mKey"]))
                atLeastOneValIsNotNull = true;
            // Each column contributes two parameters, such as @mType and @UPD_mType. The names
            // must match the procedure's signature, so a new column needs both a line here and a
            // change to Explorer_SPXBMUpdC_Property.
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mType", "@UPD_mType", SqlDbType.VarChar, 1, dr, dr.Table.Columns["mType"]))
                atLeastOneValIsNotNull = true;
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mHistoryLength", "@UPD_mHistoryLength", SqlDbType.Int, 0, dr, dr.Table.Columns["mHistoryLength"]))
                atLeastOneValIsNotNull = true;
            // The sizes here must match those used in Insert for the same column (255 for
            // mSearcherCLRType), or values would be sized differently on the two paths.
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mSearcherCLRType", "@UPD_mSearcherCLRType", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mSearcherCLRType"]))
                atLeastOneValIsNotNull = true;
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mSearcherConfig", "@UPD_mSearcherConfig", SqlDbType.VarChar, 4095, dr, dr.Table.Columns["mSearcherConfig"]))
                atLeastOneValIsNotNull = true;
            // rProfile is the last value column; any one non-null result among these six is enough
            // to run the update.
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@rProfile", "@UPD_rProfile", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rProfile"]))
                atLeastOneValIsNotNull = true;
            
            // The connection is opened before the flag is tested, so it ends up open even when no
            // update is sent.
            if (!(sqlConn.State == ConnectionState.Open))
                sqlConn.Open();
            // When every AddUpdateParameter call returned null, the procedure is not called and
            // the method returns without touching the database.
            if (atLeastOneValIsNotNull)
                cmd.ExecuteNonQuery();
        }
        
        
        // Delete one row.
        internal static void Delete( ExplorerDataSet.CProperty dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx) {
            // Defaults to optimistic concurrency, like the short Update overload.
            CPropertyDO.Delete( dr, C_UID, sqlConn, tx, true);
        }
        
        /// <summary>
        /// Sends the row's original key, the caller's C_UID and the concurrency timestamp to
        /// Explorer_SPXBMDelC_Property. The row is normally already marked Deleted here.
        /// </summary>
        internal static void Delete( ExplorerDataSet.CProperty dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
            BxAssert.ArgNotNull( sqlConn, "sqlConn");
            BxAssert.ArgNotNull( dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand( sqlConn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Explorer_SPXBMDelC_Property";
            
            SqlParameter par = null;
            
            // Add Key Attribute Parameters.            
            bool atLeastOneValIsNotNull = true;
            // Reads the Original version because a DataRow marked Deleted throws when its Current
            // values are read. Using dr.C_OID here would fail for a deleted row.
            par = DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
            atLeastOneValIsNotNull = false;
            
            // C_UID is taken from the argument, not the row, so the caller decides which value is
            // sent with the delete.
            par = DataObjectUtility.AddParameter( cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
            
            // Add Concurrency Control Parameter.
            if (useOptimisticConcurrencyControl)
                par = DataObjectUtility.AddTimeStampParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                par = DataObjectUtility.AddParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            
            // Same open-if-needed step as Insert, so Delete can run on a connection the caller
            // already opened.
            if (!(sqlConn.State == ConnectionState.Open))
                sqlConn.Open();
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Static routines that persist one ExplorerDataSet.CResourceTool row per call through the
    /// Explorer_SPXBM*C_ResourceTool procedures. They follow the same steps as CPropertyDO, with
    /// more value columns.
    /// </summary>
    internal class CResourceToolDO {
        
        // Insert one row.
        internal static void Insert( ExplorerDataSet.CResourceTool dr, SqlConnection sqlConn, SqlTransaction tx)  {
            BxAssert.ArgNotNull( sqlConn, "connection");
            BxAssert.ArgNotNull( dr, "data row");
            
            SqlCommand cmd = DataObjectUtility.CreateCommand( sqlConn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Explorer_SPXBMInsC_ResourceTool";
            
            SqlParameter par = null;

            // (1) Value Parameters.
            
            par = DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            // InputOutput lets the procedure return a value in @C_OID; as in CPropertyDO, nothing
            // is copied back into dr.
            par.Direction = ParameterDirection.InputOutput;
            par = DataObjectUtility.AddParameter( cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
            par = DataObjectUtility.AddParameter( cmd, "@mName", SqlDbType.VarChar, 127, dr.mName);
            par = DataObjectUtility.AddParameter( cmd, "@mIcon", SqlDbType.VarChar, 255, dr.mIcon);
            par = DataObjectUtility.AddParameter( cmd, "@mCLRType", SqlDbType.VarChar, 255, dr.mCLRType);
            par = DataObjectUtility.AddParameter( cmd, "@mConfig", SqlDbType.VarChar, 4095, dr.mConfig);
            par = DataObjectUtility.AddParameter( cmd, "@mOrder", SqlDbType.Int, 0, dr.mOrder);
            par = DataObjectUtility.AddParameter( cmd, "@mServiceId", SqlDbType.VarChar, 127, dr.mServiceId);
            // In this table mType is an Int, unlike the one-character VarChar mType of CProperty.
            par = DataObjectUtility.AddParameter( cmd, "@mType", SqlDbType.Int, 0, dr.mType);
            // The three flags are sent as Bit, so the row must hold boolean values for these
            // columns.
            par = DataObjectUtility.AddParameter( cmd, "@mReadOnly", SqlDbType.Bit, 0, dr.mReadOnly);
            par = DataObjectUtility.AddParameter( cmd, "@mDisabledWhenOffline", SqlDbType.Bit, 0, dr.mDisabledWhenOffline);
            par = DataObjectUtility.AddParameter( cmd, "@mUnavailableWhenOffline", SqlDbType.Bit, 0, dr.mUnavailableWhenOffline);
            // mHelpUrl allows up to 2047 characters.
            par = DataObjectUtility.AddParameter( cmd, "@mHelpUrl", SqlDbType.VarChar, 2047, dr.mHelpUrl);
            par = DataObjectUtility.AddParameter( cmd, "@rProfileTool", SqlDbType.UniqueIdentifier, 0, dr.rProfileTool);
            
            if (!(sqlConn.State == ConnectionState.Open))
                sqlConn.Open();
            // Runs inside tx when one was given; the affected-row count is ignored.
            cmd.ExecuteNonQuery();
        }

        
        // Update one row.
        internal static void Update( ExplorerDataSet.CResourceTool dr, SqlConnection sqlConn, SqlTransaction tx) {
            // Defaults to optimistic concurrency.
            CResourceToolDO.Update( dr, sqlConn, tx, true);
        }
        
        internal static void Update( ExplorerDataSet.CResourceTool dr, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
            BxAssert.ArgNotNull( sqlConn, "sqlConn");
            BxAssert.ArgNotNull( dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand( sqlConn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Explorer_SPXBMUpdC_ResourceTool";
            
            SqlParameter par = null;
            // Covers only the twelve value columns below, not the key or the timestamp.
            bool atLeastOneValIsNotNull = false;  // flag for attributes other than PK and timestamp
            
            // (1) Key and Concurrency Parameters.
            
            par = DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr.C_OID);
            // C_UID comes from the row here, while Delete takes it as an argument.
            par = DataObjectUtility.AddParameter( cmd, "@C_UID", SqlDbType.VarChar, 100, dr.C_UID);
            
            // With the flag on, the Original C_TSTAMP is sent, so the procedure can compare
            // against what was read. Otherwise the fixed MaximumTimeStamp is sent.
            if (useOptimisticConcurrencyControl)
                par = DataObjectUtility.AddTimeStampParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                par = DataObjectUtility.AddParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            
            // (2) Value and Update Parameters.
            
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mName", "@UPD_mName", SqlDbType.VarChar, 127, dr, dr.Table.Columns["mName"]))
                atLeastOneValIsNotNull = true;
            // Sizes must stay equal to those used in Insert: mIcon 255, mConfig 4095, mServiceId
            // 127, mHelpUrl 2047.
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mIcon", "@UPD_mIcon", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mIcon"]))
                atLeastOneValIsNotNull = true;
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mCLRType", "@UPD_mCLRType", SqlDbType.VarChar, 255, dr, dr.Table.Columns["mCLRType"]))
                atLeastOneValIsNotNull = true;
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mConfig", "@UPD_mConfig", SqlDbType.VarChar, 4095, dr, dr.Table.Columns["mConfig"]))
                atLeastOneValIsNotNull = true;
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mOrder", "@UPD_mOrder", SqlDbType.Int, 0, dr, dr.Table.Columns["mOrder"]))
                atLeastOneValIsNotNull = true;
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mServiceId", "@UPD_mServiceId", SqlDbType.VarChar, 127, dr, dr.Table.Columns["mServiceId"]))
                atLeastOneValIsNotNull = true;
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mType", "@UPD_mType", SqlDbType.Int, 0, dr, dr.Table.Columns["mType"]))
                atLeastOneValIsNotNull = true;
            // The Bit columns use size 0, as the Int and UniqueIdentifier columns do.
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mReadOnly", "@UPD_mReadOnly", SqlDbType.Bit, 0, dr, dr.Table.Columns["mReadOnly"]))
                atLeastOneValIsNotNull = true;
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mDisabledWhenOffline", "@UPD_mDisabledWhenOffline", SqlDbType.Bit, 0, dr, dr.Table.Columns["mDisabledWhenOffline"]))
                atLeastOneValIsNotNull = true;
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mUnavailableWhenOffline", "@UPD_mUnavailableWhenOffline", SqlDbType.Bit, 0, dr, dr.Table.Columns["mUnavailableWhenOffline"]))
                atLeastOneValIsNotNull = true;
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@mHelpUrl", "@UPD_mHelpUrl", SqlDbType.VarChar, 2047, dr, dr.Table.Columns["mHelpUrl"]))
                atLeastOneValIsNotNull = true;
            // rProfileTool is the last pair; a new column must be added both here and in Insert.
            if (null != DataObjectUtility.AddUpdateParameter( cmd, "@rProfileTool", "@UPD_rProfileTool", SqlDbType.UniqueIdentifier, 0, dr, dr.Table.Columns["rProfileTool"]))
                atLeastOneValIsNotNull = true;
            
            // Opened even when nothing will be sent, because the open happens before the flag
            // test.
            if (!(sqlConn.State == ConnectionState.Open))
                sqlConn.Open();
            // When all twelve AddUpdateParameter calls returned null, no command is executed.
            if (atLeastOneValIsNotNull)
                cmd.ExecuteNonQuery();
        }
        
        
        // Delete one row.
        internal static void Delete( ExplorerDataSet.CResourceTool dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx) {
            // Defaults to optimistic concurrency.
            CResourceToolDO.Delete( dr, C_UID, sqlConn, tx, true);
        }
        
        /// <summary>
        /// Sends the original key, the caller's C_UID and the timestamp to
        /// Explorer_SPXBMDelC_ResourceTool.
        /// </summary>
        internal static void Delete( ExplorerDataSet.CResourceTool dr, string C_UID, SqlConnection sqlConn, SqlTransaction tx, bool useOptimisticConcurrencyControl) {
            BxAssert.ArgNotNull( sqlConn, "sqlConn");
            BxAssert.ArgNotNull( dr, "data row");

            SqlCommand cmd = DataObjectUtility.CreateCommand( sqlConn, tx, CommandType.StoredProcedure);
            cmd.CommandText = "Explorer_SPXBMDelC_ResourceTool";
            
            SqlParameter par = null;
            
            // Add Key Attribute Parameters.            
            bool atLeastOneValIsNotNull = true;
            // Original version because the Current values of a row marked Deleted cannot be read.
            par = DataObjectUtility.AddParameter( cmd, "@C_OID", SqlDbType.UniqueIdentifier, 0, dr["C_OID", DataRowVersion.Original]);
            atLeastOneValIsNotNull = false;
            
            // C_UID comes from the argument, not from dr.
            par = DataObjectUtility.AddParameter( cmd, "@C_UID", SqlDbType.VarChar, 100, C_UID);
            
            // Add Concurrency Control Parameter.
            if (useOptimisticConcurrencyControl)
                par = DataObjectUtility.AddTimeStampParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, dr, dr.Table.Columns["C_TSTAMP"], DataRowVersion.Original);
            else
                par = DataObjectUtility.AddParameter( cmd, "@C_TSTAMP", SqlDbType.Timestamp, 8, DataObjectUtility.MaximumTimeStamp);
            
            // Same open-if-needed rule as the other methods, so the caller's connection and
            // transaction can span several calls.
            if (!(sqlConn.State == ConnectionState.Open))
                sqlConn.Open();
            cmd.ExecuteNonQuery();
        }
    }
    
    
    /// <summary>
    /// Loads single rows by key into a caller-supplied ExplorerDataSet. Each helper builds a
    /// filter, fills the matching table through a new ExplorerDBDF and then finds the row in that
    /// table.
    /// </summary>
    public static class SelectDF {
        
        /// <summary>
        /// Resolved by name on each access, so each helper call looks up the "Explorer" connection
        /// string again.
        /// </summary>
        private static string ExplorerConnectionString
            { get { return DataObjectUtility.GetConnectionString( "Explorer"); }}


        // DataSet Helper: Explorer_VXBMC_Profile_Select
        public static ExplorerDataSet.CProfile Explorer_VXBMC_Profile_Select(
            System.Guid profileId, ExplorerDataSet ds, bool throwErrorOnNotFound)
        {
            BxAssert.ArgNotNull( profileId, "profileId");
            BxAssert.ArgNotNull( ds, "ds");
            
            // Guid.ToString() gives the 36-character hyphenated form with no quote characters. The
            // filter therefore reads C_OID = '<guid>' with exactly one pair of quotes.
            string filter = "C_OID = '" + profileId.ToString() + "'";
            
            // A new ExplorerDBDF is built on every call; nothing is cached between helpers.
            ExplorerDBDF dbdf = new ExplorerDBDF(ExplorerConnectionString);
            dbdf.Explorer_VXBMC_Profile_Select(
                ds.CProfileTable, 
                filter, 
                false);

            // The lookup runs against the local table, so it returns whatever row with that key
            // the table holds after the load, including one already present before the call.
            ExplorerDataSet.CProfile dr = ds.CProfileTable.FindByC_OID(profileId);
            // With throwErrorOnNotFound false, a missing row comes back as null, and callers must
            // check for it.
            if ((null == dr) && throwErrorOnNotFound)
                throw new System.InvalidOperationException(
                    "Cannot read CProfile row from the database, profileId = '" + profileId.ToString() + "'.");
            
            return dr;
        }        

        // DataSet Helper: Explorer_VXBMC_Property_Select
        public static ExplorerDataSet.CProperty Explorer_VXBMC_Property_Select(
            System.Guid propertyId, ExplorerDataSet ds, bool throwErrorOnNotFound)
        {
            BxAssert.ArgNotNull( propertyId, "propertyId");
            BxAssert.ArgNotNull( ds, "ds");
            
            // Same filter pattern as the profile helper, applied to the CProperty table.
            string filter = "C_OID = '" + propertyId.ToString() + "'";
            
            ExplorerDBDF dbdf = new ExplorerDBDF(ExplorerConnectionString);
            dbdf.Explorer_VXBMC_Property_Select(
                ds.CPropertyTable, 
                filter, 
                false);

            // Found by C_OID in ds after the load; null when absent and no exception was
            // requested.
            ExplorerDataSet.CProperty dr = ds.CPropertyTable.FindByC_OID(propertyId);
            if ((null == dr) && throwErrorOnNotFound)
                throw new System.InvalidOperationException(
                    "Cannot read CProperty row from the database, propertyId = '" + propertyId.ToString() + "'.");
            
            return dr;
        }        

        // DataSet Helper: Explorer_VXBMC_ProfileTool_Select
        public static ExplorerDataSet.CProfileTool Explorer_VXBMC_ProfileTool_Select(
            System.Guid profileToolId, ExplorerDataSet ds, bool throwErrorOnNotFound)
        {
            BxAssert.ArgNotNull( profileToolId, "profileToolId");
            BxAssert.ArgNotNull( ds, "ds");
            
            // Filters CProfileTool rows by C_OID.
            string filter = "C_OID = '" + profileToolId.ToString() + "'";
            
            ExplorerDBDF dbdf = new ExplorerDBDF(ExplorerConnectionString);
            dbdf.Explorer_VXBMC_ProfileTool_Select(
                ds.CProfileToolTable, 
                filter, 
                false);

            // Returns null or throws depending on throwErrorOnNotFound, as the other helpers do.
            ExplorerDataSet.CProfileTool dr = ds.CProfileToolTable.FindByC_OID(profileToolId);
            if ((null == dr) && throwErrorOnNotFound)
                throw new System.InvalidOperationException(
                    "Cannot read CProfileTool row from the database, profileToolId = '" + profileToolId.ToString() + "'.");
            
            return dr;
        }        

        // DataSet Helper: Explorer_VXBMC_ResourceTool_Select
        public static ExplorerDataSet.CResourceTool Explorer_VXBMC_ResourceTool_Select(
            System.Guid resourceToolId, ExplorerDataSet ds, bool throwErrorOnNotFound)
        {
            BxAssert.ArgNotNull( resourceToolId, "resourceToolId");
            BxAssert.ArgNotNull( ds, "ds");
            
            // Filters CResourceTool rows by C_OID.
            string filter = "C_OID = '" + resourceToolId.ToString() + "'";
            
            ExplorerDBDF dbdf = new ExplorerDBDF(ExplorerConnectionString);
            dbdf.Explorer_VXBMC_ResourceTool_Select(
                ds.CResourceToolTable, 
                filter, 
                false);

            // The result is the row in ds after loading, or null.
            ExplorerDataSet.CResourceTool dr = ds.CResourceToolTable.FindByC_OID(resourceToolId);
            if ((null == dr) && throwErrorOnNotFound)
                throw new System.InvalidOperationException(
                    "Cannot read CResourceTool row from the database, resourceToolId = '" + resourceToolId.ToString() + "'.");
            
            return dr;
        }        

        // DataSet Helper: Explorer_VXBMR_ProfileTool_child_Select
        public static ExplorerDataSet.RProfileTool_child Explorer_VXBMR_ProfileTool_child_Select(
            System.Guid profileToolChildId, ExplorerDataSet ds, bool throwErrorOnNotFound)
        {
            BxAssert.ArgNotNull( profileToolChildId, "profileToolChildId");
            BxAssert.ArgNotNull( ds, "ds");
            
            // This table is filtered on rChild, not C_OID, so the argument is a child key.
            string filter = "rChild = '" + profileToolChildId.ToString() + "'";
            
            ExplorerDBDF dbdf = new ExplorerDBDF(ExplorerConnectionString);
            dbdf.Explorer_VXBMR_ProfileTool_child_Select(
                ds.RProfileTool_childTable, 
                filter, 
                false);

            // Looked up with FindByrChild, so the table is searched by rChild and at most one row
            // matches.
            ExplorerDataSet.RProfileTool_child dr = ds.RProfileTool_childTable.FindByrChild(profileToolChildId);
            if ((null == dr) && throwErrorOnNotFound)
                throw new System.InvalidOperationException(
                    "Cannot read CProfileTool_child row from the database, profileToolChildId = '" + profileToolChildId.ToString() + "'.");
            
            return dr;
        }        
    }

    
    
    /// <summary>
    /// TraceSwitch levels are read from the application's configuration under the switch names
    /// below, so tracing can be turned up without a rebuild.
    /// </summary>
    internal class Tracing
    {        
        // Write operations of the explorer data access methods are traced by this switch.
        internal static readonly TraceSwitch Write = 
            new TraceSwitch("GALDALOR.BRIX.Explorer.DA.Write", "Trace write operations in the Explorer MSSQL data access layer.");

        // Read operations of the explorer data access methods are traced by this switch.
        internal static readonly TraceSwitch Read = 
            new TraceSwitch("GALDALOR.BRIX.Explorer.DA.Read", "Trace read operations in the Explorer MSSQL data access layer.");
    }
}
