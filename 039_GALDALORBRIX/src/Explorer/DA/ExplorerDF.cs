/*
 * Writes an edited ExplorerDataSet back to the database and loads profiles into new
 * ExplorerDataSet instances through stored procedures. CommitChanges walks the five typed tables
 * three times: inserts and updates in one table order, then deletes in the reverse order. Each row
 * goes to the matching DO class together with one shared connection and SQLTX. The read methods
 * build a stored-procedure command, bind its parameters, map SQL Server's default result-set names
 * onto the typed tables and fill with MissingSchemaAction.Error. Every database method opens
 * through OpenSQLConnection and calls CloseConnection in a finally block.
 */
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using GALDALOR.BRIX.Basis;
using Tracing = GALDALOR.BRIX.Explorer.DA.Tracing;

namespace GALDALOR.BRIX.Explorer.DA
{
	/// <summary>
	/// Holds no fields; calls share only the connection and transaction kept by DataFacadeSQLBase.
	/// </summary>
	public class ExplorerDF : DataFacadeSQLBase
	{

		public ExplorerDF(string connectionString): base(connectionString) {}

		/// <summary>
		/// Has the FillErrorEventHandler signature and always throws, so an adapter using it stops
		/// on the first fill error.
		/// </summary>
		public void MDAFillErrorHandler(object o, FillErrorEventArgs e)
		{
			throw new System.Exception("...debugging MDAFillErrorHandler...");
		}

		/// <summary>
		/// For example, a data set with one added CProfile row and two added CProperty rows issues
		/// one CProfileDO.Insert, then two CPropertyDO.Insert calls, all on the same connection and
		/// transaction.
		/// </summary>
		public void CommitChanges(ExplorerDataSet ds)
		{
			// A null data set only writes an info trace; no exception reaches the caller.
			if (ds == null)
			{
				System.Diagnostics.Trace.WriteLineIf(Tracing.Write.TraceInfo,
													 "ExplorerDF.CommitChanges: ds == null");
				return;
			}
			string userName = UserInfo.UserName;

			// Runs before any connection is opened, so it touches only the in-memory rows. The
			// same userName is later passed to every Delete call.
			DataObjectUtility.SetC_UIDOnChangedRows(ds, userName);
			try
			{
				// conn and tx are fetched once and reused for every row, so all writes share one
				// connection and whatever transaction SQLTX holds.
				SqlConnection conn = OpenSQLConnection();
				// Inserts run parent tables first (CProfile, CProperty, CProfileTool,
				// CResourceTool, then RProfileTool_child), and deletes run in the reverse order.
				// This matches the rProfile and rProfileTool references the read facade exposes.
				// Swapping the order can leave a reference pointing at a row that is not yet
				// inserted or already removed, wherever the schema enforces it. Select with an
				// empty filter and sort returns only the rows in the requested DataViewRowState.
				SqlTransaction tx = SQLTX;

				// process CProfileTable inserts
				foreach (ExplorerDataSet.CProfile mda_CProfile_rw in ds.CProfileTable.Select("", "", DataViewRowState.Added))
					CProfileDO.Insert(mda_CProfile_rw, conn, tx);

				// process CPropertyTable inserts
				foreach (ExplorerDataSet.CProperty mda_CProperty_rw in ds.CPropertyTable.Select("", "", DataViewRowState.Added))
					CPropertyDO.Insert(mda_CProperty_rw, conn, tx);

				// process CProfileToolTable inserts
				foreach (ExplorerDataSet.CProfileTool mda_CProfileTool_rw in ds.CProfileToolTable.Select("", "", DataViewRowState.Added))
					CProfileToolDO.Insert(mda_CProfileTool_rw, conn, tx);

				// process CResourceToolTable inserts
				foreach (ExplorerDataSet.CResourceTool mda_CResourceTool_rw in ds.CResourceToolTable.Select("", "", DataViewRowState.Added))
					CResourceToolDO.Insert(mda_CResourceTool_rw, conn, tx);

				// process RProfileTool_childTable inserts
				foreach (ExplorerDataSet.RProfileTool_child mda_RProfileTool_child_rw in ds.RProfileTool_childTable.Select("", "", DataViewRowState.Added))
					RProfileTool_childDO.Insert(mda_RProfileTool_child_rw, conn, tx);

				// process CProfileTable updates
				foreach (ExplorerDataSet.CProfile mda_CProfile_rw in ds.CProfileTable.Select("", "", DataViewRowState.ModifiedCurrent))
					CProfileDO.Update(mda_CProfile_rw, conn, tx);

				// process CPropertyTable updates
				foreach (ExplorerDataSet.CProperty mda_CProperty_rw in ds.CPropertyTable.Select("", "", DataViewRowState.ModifiedCurrent))
					CPropertyDO.Update(mda_CProperty_rw, conn, tx);

				// process CProfileToolTable updates
				foreach (ExplorerDataSet.CProfileTool mda_CProfileTool_rw in ds.CProfileToolTable.Select("", "", DataViewRowState.ModifiedCurrent))
					CProfileToolDO.Update(mda_CProfileTool_rw, conn, tx);

				// process CResourceToolTable updates
				foreach (ExplorerDataSet.CResourceTool mda_CResourceTool_rw in ds.CResourceToolTable.Select("", "", DataViewRowState.ModifiedCurrent))
					CResourceToolDO.Update(mda_CResourceTool_rw, conn, tx);

				// process RProfileTool_childTable updates
				foreach (ExplorerDataSet.RProfileTool_child mda_RProfileTool_child_rw in ds.RProfileTool_childTable.Select("", "", DataViewRowState.ModifiedCurrent))
					RProfileTool_childDO.Update(mda_RProfileTool_child_rw, conn, tx);

				// process RProfileTool_childTable deletes
				foreach (ExplorerDataSet.RProfileTool_child mda_RProfileTool_child_rw in ds.RProfileTool_childTable.Select("", "", DataViewRowState.Deleted))
					RProfileTool_childDO.Delete(mda_RProfileTool_child_rw, userName, conn, tx);

				// process CResourceToolTable deletes
				foreach (ExplorerDataSet.CResourceTool mda_CResourceTool_rw in ds.CResourceToolTable.Select("", "", DataViewRowState.Deleted))
					CResourceToolDO.Delete(mda_CResourceTool_rw, userName, conn, tx);

				// process CProfileToolTable deletes
				foreach (ExplorerDataSet.CProfileTool mda_CProfileTool_rw in ds.CProfileToolTable.Select("", "", DataViewRowState.Deleted))
					CProfileToolDO.Delete(mda_CProfileTool_rw, userName, conn, tx);

				// process CPropertyTable deletes
				foreach (ExplorerDataSet.CProperty mda_CProperty_rw in ds.CPropertyTable.Select("", "", DataViewRowState.Deleted))
					CPropertyDO.Delete(mda_CProperty_rw, userName, conn, tx);

				// process CProfileTable deletes
				foreach (ExplorerDataSet.CProfile mda_CProfile_rw in ds.CProfileTable.Select("", "", DataViewRowState.Deleted))
					CProfileDO.Delete(mda_CProfile_rw, userName, conn, tx);
			}
			catch (System.Exception e)
			{
				// Logs only the message. The bare throw then passes the original exception and its
				// stack trace to the caller.
				System.Diagnostics.Trace.WriteLineIf(Tracing.Write.TraceError,
								"ExplorerDF.CommitChanges: " +
								"Exception, e.Message = '" + e.Message + "'");
				throw;
			}
			finally
			{
				// Reached after success and failure alike, and also when the data set held no
				// changed rows.
				this.CloseConnection();
			}
		}
		/// <summary>
		/// Fill(ds, "ResultSet") names the first result set ResultSet and numbers the rest
		/// ResultSet1, ResultSet2 and so on. The five mappings route these to CProfile, CProperty,
		/// CProfileTool, CResourceTool and RProfileTool_child, so the procedure must return its
		/// result sets in that order. Because of MissingSchemaAction.Error, a column or table
		/// absent from ExplorerDataSet makes Fill throw.
		/// </summary>
		private ExplorerDataSet GetProfile(string storedProcedure, SqlParameter[] parameters)
		{
			ExplorerDataSet ds = new ExplorerDataSet();
			SqlDataAdapter sqlDA = new SqlDataAdapter();
			using (SqlCommand cm = DataObjectUtility.CreateCommand(
				null, null, CommandType.StoredProcedure))
			{
				try
				{
					cm.Connection = OpenSQLConnection();
					cm.Transaction = SQLTX;
					cm.CommandText = storedProcedure;
					// SqlClient refuses to add a parameter that already belongs to another
					// command's collection, so each caller builds a new array per call.
					foreach (SqlParameter parameter in parameters)
						cm.Parameters.Add(parameter);
					sqlDA.SelectCommand = cm;
					sqlDA.TableMappings.Add("ResultSet", "CProfile");
					sqlDA.TableMappings.Add("ResultSet1", "CProperty");
					sqlDA.TableMappings.Add("ResultSet2", "CProfileTool");
					sqlDA.TableMappings.Add("ResultSet3", "CResourceTool");
					sqlDA.TableMappings.Add("ResultSet4", "RProfileTool_child");
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

					System.Diagnostics.Trace.WriteLineIf(Tracing.Read.TraceInfo,
											"ExplorerDF.GetProfile: Calling stored procedure '" +
											storedProcedure + "' on " + cm.Connection.ConnectionString + "'");
					sqlDA.Fill(ds, "ResultSet");
				}
				catch (System.Exception e)
				{
					System.Diagnostics.Trace.WriteLineIf(Tracing.Read.TraceError,
											"ExplorerDF.GetProfile: " +
											"Exception, e.Message = '" + e.Message + "'");
					throw;
				}
				finally
				{
					// The command itself is disposed by the using block after this finally runs.
					this.CloseConnection();
				}
			}
			// Returned even when the procedure yields no rows; the typed tables are then simply
			// empty.
			return ds;
		}

		/// <summary>
		/// 127 and 63 are the VarChar sizes sent, and SqlClient cuts a longer input string to that
		/// size.
		/// </summary>
		public ExplorerDataSet GetProfileByName(string name, string version)
		{
			SqlParameter[] parameters = new SqlParameter[2];
			parameters[0] = new SqlParameter("@mName", SqlDbType.VarChar, 127);
			parameters[0].Value = name;
			parameters[1] = new SqlParameter("@mVersion", SqlDbType.VarChar, 63);
			parameters[1].Value = version;
			return GetProfile("Explorer_SPXVMR_GetProfileByName", parameters);
		}
		/// <summary>
		/// Loads one profile and its related rows by object id, through the same five-table
		/// mapping.
		/// </summary>
		public ExplorerDataSet GetProfile(System.Guid profileOID)
		{
			SqlParameter[] parameters = new SqlParameter[1];
			parameters[0] = new SqlParameter("@C_OID", SqlDbType.UniqueIdentifier);
			parameters[0].Value = profileOID;
			return GetProfile("Explorer_SPXVMR_GetProfile", parameters);
		}
		/// <summary>
		/// Only the first result set is mapped, so only CProfileTable is filled and the other typed
		/// tables stay empty.
		/// </summary>
		public ExplorerDataSet GetAllProfiles()
		{
			ExplorerDataSet ds = new ExplorerDataSet();
			SqlDataAdapter sqlDA = new SqlDataAdapter();
			using (SqlCommand cm = DataObjectUtility.CreateCommand(
				null, null, CommandType.StoredProcedure))
			{
				try
				{
					cm.Connection = OpenSQLConnection();
					cm.Transaction = SQLTX;
					cm.CommandText = "Explorer_SPXVMR_GetAllProfiles";
					sqlDA.SelectCommand = cm;
					sqlDA.TableMappings.Add("ResultSet", "CProfile");
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

					System.Diagnostics.Trace.WriteLineIf(Tracing.Read.TraceInfo,
											"ExplorerDF.GetAllProfiles: " +
											"Calling stored procedure 'Explorer_SPXVMR_GetAllProfiles' on " + cm.Connection.ConnectionString + "'");
					sqlDA.Fill(ds, "ResultSet");
				}
				catch (System.Exception e)
				{
					System.Diagnostics.Trace.WriteLineIf(Tracing.Read.TraceError,
											"ExplorerDF.GetAllProfiles: " +
											"Exception, e.Message = '" + e.Message + "'");
					throw;
				}
				finally
				{
					this.CloseConnection();
				}
			}
			return ds;
		}
		/// <summary>
		/// Each search value is paired with a MatchType. Like GetAllProfiles, it maps only the
		/// first result set, to CProfile.
		/// </summary>
		public ExplorerDataSet SearchProfiles(string name,
			MatchType nameMatch, string version, MatchType versionMatch,
			string group, MatchType groupMatch, bool active, MatchType activeMatch)
		{
			ExplorerDataSet ds = new ExplorerDataSet();
			using (SqlCommand cm = DataObjectUtility.CreateCommand(
				null, null, CommandType.StoredProcedure))
			{
				try
				{
					SqlDataAdapter sqlDA = new SqlDataAdapter();
					cm.Connection = OpenSQLConnection();
					cm.Transaction = SQLTX;
					cm.CommandText = "Explorer_SPXVMR_SearchProfiles";
					// All eight parameters are always sent, whatever their values, before the
					// adapter gets the command.
					AddSearchProfileParameters(cm, name, nameMatch, version,
						versionMatch, group, groupMatch, active, activeMatch);
					sqlDA.SelectCommand = cm;
					sqlDA.TableMappings.Add("ResultSet", "CProfile");
					sqlDA.MissingSchemaAction = MissingSchemaAction.Error;

					System.Diagnostics.Trace.WriteLineIf(Tracing.Read.TraceInfo,
											"ExplorerDF.SearchProfiles: " +
											"Calling stored procedure 'Explorer_SPVMR_SearchProfiles' on " + cm.Connection.ConnectionString + "'");
					sqlDA.Fill(ds, "ResultSet");
				}
				catch (System.Exception e)
				{
					System.Diagnostics.Trace.WriteLineIf(Tracing.Read.TraceError,
											"ExplorerDF.SearchProfiles: " +
											"Exception, e.Message = '" + e.Message + "'");
					throw;
				}
				finally
				{
					this.CloseConnection();
				}
			}
			return ds;
		}

		/// <summary>
		/// The casts send MatchType's numeric values, so renumbering MatchType changes what the
		/// procedure receives. Size 0 is given for Int and Bit, whose length is fixed.
		/// </summary>
		private void AddSearchProfileParameters(SqlCommand cmd, string name,
			MatchType nameMatch, string version, MatchType versionMatch,
			string group, MatchType groupMatch, bool active, MatchType activeMatch)
		{
			DataObjectUtility.AddParameter(cmd, "@mName", SqlDbType.VarChar, 127, name);
			DataObjectUtility.AddParameter(cmd, "@mNameMatchType", SqlDbType.Int, 0, (int)nameMatch);
			DataObjectUtility.AddParameter(cmd, "@mVersion", SqlDbType.VarChar, 63, version);
			DataObjectUtility.AddParameter(cmd, "@mVersionMatchType", SqlDbType.Int, 0, (int)versionMatch);
			DataObjectUtility.AddParameter(cmd, "@mGroup", SqlDbType.VarChar, 127, group);
			DataObjectUtility.AddParameter(cmd, "@mGroupMatchType", SqlDbType.Int, 0, (int)groupMatch);
			DataObjectUtility.AddParameter(cmd, "@mActive", SqlDbType.Bit, 0, active);
			DataObjectUtility.AddParameter(cmd, "@mActiveMatchType", SqlDbType.Int, 0, (int)activeMatch);
		}
	}
}
