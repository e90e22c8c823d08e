using System.Data;
using System.Data.OracleClient;

using GALDALOR.BRIX.Basis;
namespace GALDALOR.BRIX.FileHandler.DA.Oracle
{
	//****************************** for ATypeCategoryDO *************************
	
	
	
	
	/// <summary>
	/// This class encapsulates all the database related methods for ATypeCategory
	/// ATypeCategory encapsulates BXPRO A_TypeCategory table 
	/// Manual customization might be necessary
	/// </summary>
	
	internal class ATypeCategoryDO
	{
		
		/// <summary> insert data into ATypeCategory table </summary>		
		internal static void Insert(DSFileHandler.ATypeCategory dr,
            OracleConnection conn, OracleTransaction tx)
		{
			BxAssert.ArgNotNull(conn, "connection");
			BxAssert.ArgNotNull(dr, "data row");
			
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_TypeCategory.InsA_TypeCategory";

            OracleParameter param = null;
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);
				
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleType.VarChar, 80, dr.mName);
				
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mDescription", OracleType.VarChar, 1000, dr.mDescription);
				
		
			if ( conn.State != ConnectionState.Open)
				conn.Open();

			cmd.ExecuteNonQuery();
		}
		
		
		/// <summary> update ATypeCategory data</summary>
		/// <param name = "dr">   data row of ATypeCategory</param>
		internal static void Update(DSFileHandler.ATypeCategory dr, OracleConnection conn, OracleTransaction tx)
		{
			Update(dr, conn, tx, true);
		}
	
		
	
		/// <summary> update the record using the original tstamp; 
		/// throws DBConcurrencyException when record is changed from a different source.
		/// </summary>
		/// <param name="useOptimisticConcurrencyControl"> if used, the original timestamp is used
		/// when compared with the database when update, otherwise use the maximum value</param>
		internal static void Update(DSFileHandler.ATypeCategory dr,
                OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");

            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_TypeCategory.UpdA_TypeCategory";

            OracleParameter param = null;
			
			bool hasUpdateField = false;
			
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, dr.C_UID);	
			
            // mName is always sent with its Original value, so the record is found by the name it
            // was read with, and is never checked for changes; only mDescription can make this
            // update run.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleType.VarChar, 80, dr["mName", DataRowVersion.Original]);	
			
			if (useOptimisticConcurrencyControl)
                param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"],  DataRowVersion.Original);
			else
                param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
				
            // mDescription is the only column that can set hasUpdateField, so a row whose only
            // change is mName is never written.
            param = DataObjectUtilityOracle.AddUpdateParameter(cmd, "p_mDescription", "p_UPD_mDescription", OracleType.VarChar, 1000, dr, dr.Table.Columns["mDescription"]);
				if (param != null) 
					hasUpdateField = true;
			
						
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
		internal static void Delete(DSFileHandler.ATypeCategory dr, string C_UID,
            OracleConnection conn, OracleTransaction tx)
		{
			Delete(dr,C_UID,conn, tx,true);
		}
	
		
		/// <summary>
		/// delete record at database 
		/// either pass-in the timestamp from original DataSet, 
		/// or use the maximum timestamp to bypass the concurrency control
		/// </summary>
		internal static void Delete(DSFileHandler.ATypeCategory dr, string C_UID,
            OracleConnection conn, OracleTransaction tx, bool useOptimisticConcurrencyControl)
		{
			BxAssert.ArgNotNull(conn, "conn");
			BxAssert.ArgNotNull(dr, "data row");
			
            OracleCommand cmd = DataObjectUtilityOracle.CreateCommand(conn, tx, CommandType.StoredProcedure);
			cmd.CommandText = "FH_PCB_TypeCategory.DelA_TypeCategory";

            OracleParameter param = null;
			
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_UID", OracleType.VarChar, 100, C_UID);	
            // mName is taken from the Original row version, so the record is found by the name it
            // had when it was loaded, even if the name was edited in the row since then.
            param = DataObjectUtilityOracle.AddParameter(cmd, "p_mName", OracleType.VarChar, 80, dr["mName", DataRowVersion.Original]);
			// With concurrency control off, the maximum timestamp is sent instead of the row's
			// original one, which skips the conflict check for this delete.
			if (useOptimisticConcurrencyControl)
                param = DataObjectUtilityOracle.AddTimeStampParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, dr, dr.Table.Columns["C_TSTAMP"],  DataRowVersion.Original);
			else
                param = DataObjectUtilityOracle.AddParameter(cmd, "p_C_TSTAMP", OracleType.Raw, 8, DataObjectUtilityOracle.MaximumTimeStamp);
			
			
			if ( conn.State != ConnectionState.Open)
				conn.Open();
			

			cmd.ExecuteNonQuery();
		}
		

				
				
	}// ATypeCategoryDO
}
