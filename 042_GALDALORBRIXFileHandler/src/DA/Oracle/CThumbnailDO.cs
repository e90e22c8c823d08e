using System.Data;
using System.Data.OracleClient;

using GALDALOR.BRIX.Basis;
namespace GALDALOR.BRIX.FileHandler.DA.Oracle
{
	//****************************** for CThumbnailDO *************************
	
	
	
	
	/// <summary>
	/// This class encapsulates all the database related methods for CThumbnail
	/// CThumbnail encapsulates BXPRO C_Thumbnail table 
	/// Manual customization might be necessary
	/// </summary>
	
	internal class CThumbnailDO
	{
		
		/// <summary> insert data into CThumbnail table </summary>		
		internal static void Insert(DSFileHandler.CThumbnail dr,
            OracleConnection conn, OracleTransaction tx)
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
			
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_Thumbnail.InsC_Thumbnail";

            OracleParameter param = null;
            // C_OID is bound InputOutput so the stored procedure can hand back the key it assigns;
            // the value in the row is sent in, and any key written back appears on this parameter
            // after execution.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr.C_OID);
				param.Direction = ParameterDirection.InputOutput;
				
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);
				
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleType.VarChar, 64, dr.mName);
				
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleType.VarChar, 255, dr.mDescription);
				
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mImage", OracleType.Blob, 0, dr.mImage);
				
		
			if ( conn.State != ConnectionState.Open)
				conn.Open();

			cmd.ExecuteNonQuery();
		}
		
		
		/// <summary> update CThumbnail data</summary>
		/// <param name = "dr">   data row of CThumbnail</param>
		internal static void Update(DSFileHandler.CThumbnail dr, OracleConnection conn, OracleTransaction tx)
		{
			Update(dr, conn, tx, true);
		}
	
		
	
		/// <summary> update the record using the original tstamp; 
		/// throws DBConcurrencyException when record is changed from a different source.
		/// </summary>
		/// <param name="useOptimisticConcurrencyControl"> if used, the original timestamp is used
		/// when compared with the database when update, otherwise use the maximum value</param>
		internal static void Update(DSFileHandler.CThumbnail dr,
                OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_Thumbnail.UpdC_Thumbnail";

            OracleParameter param = null;
			
			bool hasUpdateField = false;
			
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr.C_OID);	
			
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);	
			
			// With concurrency control on, the timestamp sent is the one read from the row's
			// Original version, so the procedure can detect an edit made since the row was loaded;
			// otherwise the maximum timestamp is sent in its place.
			if (useOptimisticConcurrencyControl)
                param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"],  DataRowVersion.Original);
			else
                param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
				
            // AddUpdateParameter returns null when it adds nothing for the column; a non-null
            // result marks the row as having at least one field to write.
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mName", "p_UPD_mName", OracleType.VarChar, 64, dr, dr.Table.Columns["mName"]);
				if (param != null) 
					hasUpdateField = true;
			
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleType.VarChar, 255, dr, dr.Table.Columns["mDescription"]);
				if (param != null) 
					hasUpdateField = true;
			
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mImage", "p_UPD_mImage", OracleType.Blob, 0, dr, dr.Table.Columns["mImage"]);
				if (param != null) 
					hasUpdateField = true;
			
						
			// The connection is opened only if it is not already open, so a connection the caller
			// has already opened is reused as it is.
			if ( conn.State != ConnectionState.Open)
				conn.Open();

			//--------------
			// only update when value is changed 
			//-------------
			if (hasUpdateField)
				cmd.ExecuteNonQuery();
		}
		
		
		/// <summary>
		/// delete record at database 
		/// uses the original timestamps for concurrency controle
		/// </summary>
		internal static void Delete(DSFileHandler.CThumbnail dr, string C_UID,
            OracleConnection conn, OracleTransaction tx)
		{
			Delete(dr,C_UID,conn, tx,true);
		}
	
		
		/// <summary>
		/// delete record at database 
		/// either pass-in the timestamp from original DataSet, 
		/// or use the maximum timestamp to bypass the concurrency control
		/// </summary>
		internal static void Delete(DSFileHandler.CThumbnail dr, string C_UID,
            OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_Thumbnail.DelC_Thumbnail";

            OracleParameter param = null;
			
            // The key is read from the Original row version, so the record that was loaded is the
            // one deleted, even if C_OID was changed in the row.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_OID", OracleType.Raw, 16, dr["C_OID", DataRowVersion.Original]);
            // The C_UID argument is sent instead of dr.C_UID, so the caller decides which value
            // goes to the procedure.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, C_UID);	
			if (useOptimisticConcurrencyControl)
                param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"],  DataRowVersion.Original);
			else
                param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			
			
			if ( conn.State != ConnectionState.Open)
				conn.Open();
			

			cmd.ExecuteNonQuery();
		}
		

				
				
	}// CThumbnailDO
}
