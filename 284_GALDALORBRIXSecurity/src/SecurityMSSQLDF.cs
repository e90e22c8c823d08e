/*
 * Runs the password and session checks as stored procedures and returns the bit each one writes to
 * its @OK output. Each public check opens a connection held in _dbConnection and builds a
 * stored-procedure command. It binds the inputs through AddParameter, which checks string lengths
 * and date ranges before anything is sent, and then executes the command. Its finally block closes
 * and clears the connection, so every call works on a fresh one.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;

namespace GALDALOR.BRIX.Security
{
	/// <summary>
	/// Summary description for SecurityMSSQLDF.
	/// </summary>
	public class SecurityMSSQLDF
	{
		/// <summary>
		/// OpenSQLConnection sets this and CloseConnection resets it to null, so it holds an open
		/// connection only during a single check.
		/// </summary>
		SqlConnection _dbConnection = null;
		string _connectionString = null;

		public SecurityMSSQLDF(string connectionString)
		{
			_connectionString = connectionString;
		}

		private SqlConnection CreateConnection()
		{
			if (_connectionString == null)
				throw (new ApplicationException("No connection string"));

			SqlConnection conn = new SqlConnection(_connectionString);
			return conn;
		}

		private SqlConnection OpenSQLConnection()
		{
			// The current connection is returned if one is held; otherwise a new one is created
			// and opened.
			if (_dbConnection != null)
				return _dbConnection;
			if (_connectionString == null)
				throw (new ApplicationException("Could not open a connection since the connection string is null"));

			_dbConnection = CreateConnection();		
			_dbConnection.Open();		
			return _dbConnection;
		}

		private void CloseConnection()
		{
			if (_dbConnection != null && _dbConnection.State != ConnectionState.Closed)
				_dbConnection.Close();		
			// This is cleared so the next OpenSQLConnection builds a new connection instead of
			// reusing a closed one.
			_dbConnection = null;
		}		

		private static SqlCommand CreateCommand(SqlConnection conn, 
			SqlTransaction tx, CommandType type)
		{            
			SqlCommand cmd = new SqlCommand();
			cmd.Connection = conn;
			cmd.Transaction = tx;
			cmd.CommandType = type;
			return cmd;
		}

		private static SqlParameter AddParameter(SqlCommand cmd, 
			string paramName, SqlDbType type, int length, object value)
		{
			SqlParameter parameter;
			System.Type valueType = null;
			
			if (value != null)
				valueType = value.GetType();			
			
			// Dates before SqlDateTime.MinValue are sent as null, and dates after MaxValue throw.
			if (valueType == typeof(System.DateTime)) 
			{
			     System.DateTime dateValue = (System.DateTime)value;
			     if (dateValue < SqlDateTime.MinValue)
			     	value = null;
			     if (dateValue > SqlDateTime.MaxValue)
			     	throw new OverflowException(paramName + ": DateTime value too large.");
			}
			
			// A positive length fixes the parameter size and rejects longer strings. For example,
			// a 300-character user name against 255 throws OverflowException before the procedure
			// runs. A length of 0 adds the parameter without a size, as for the Bit and
			// UniqueIdentifier parameters.
			if (length > 0)
			{
				if (valueType == typeof(string)) 
				{
					string stringValue = (string)value;
					if (stringValue.Length > length)
						throw new OverflowException(paramName + ": string value too large");
				}
				
				parameter = cmd.Parameters.Add(paramName, type, length);
			}
			else
			{
				parameter = cmd.Parameters.Add(paramName, type);
			}
			
			parameter.Value = value;

			return parameter;
		}	

		public bool CheckPassword( string userName, string password)
		{
			// The command starts with no connection and is bound to the opened one on the next
			// line.
			SqlCommand cm = CreateCommand(null, null, CommandType.StoredProcedure);
			cm.Connection = OpenSQLConnection();
			try
			{
				cm.CommandText = "Security_SPBMR_CheckPassword";

				AddParameter(cm, "@mSignature", SqlDbType.NVarChar, 255, userName);
				AddParameter(cm, "@mPassword", SqlDbType.NVarChar, 255, password);
				SqlParameter ok = AddParameter(cm, "@OK", SqlDbType.Bit, 0, null);
				ok.Direction = ParameterDirection.Output;

				cm.ExecuteNonQuery();
				// The @OK bit set by the procedure is the result of the check.
				return (bool) ok.Value;
			}
			finally
			{	
				// This runs after the return value is read, so the connection is closed whether
				// the call succeeds or fails.
				CloseConnection();
			}
		}
		
		
		public bool CheckSession( string userName, Guid sessionId)
		{
			SqlCommand cm = CreateCommand(null, null, CommandType.StoredProcedure);
			cm.Connection = OpenSQLConnection();
			try
			{
				cm.CommandText = "Security_SPBMR_CheckSession";

				AddParameter(cm, "@C_OID", SqlDbType.UniqueIdentifier, 0, sessionId);
				AddParameter(cm, "@mUserId", SqlDbType.NVarChar, 255, userName);
				SqlParameter ok = AddParameter(cm, "@OK", SqlDbType.Bit, 0, null);
				ok.Direction = ParameterDirection.Output;

				cm.ExecuteNonQuery();
				return (bool) ok.Value;
			}
			finally
			{	
				CloseConnection();
			}
		}
	}
}
