using System;
using System.Data;
#if !NOSYSTEMDATA
using Oracle.DataAccess.Client;
using Oracle.DataAccess.Types;
#endif
using System.Text;
using System.Web.Services;

namespace GALDALOR.BRIX.Basis
{
    /// <summary>
    /// Provides methods and properties for and related to the Oracle SQL database.
    ///	All methods and members are defined as "static".
    /// </summary>
    public static class DataObjectUtilityOracle
    {
        public static readonly byte[] MinimumTimeStamp = new byte[8];
        public static readonly byte[] MaximumTimeStamp = new byte[8] { 1, 1, 1, 1, 1, 1, 1, 1 };

        public static OracleParameter AddParameter(OracleCommand cmd, string paramName, OracleDbType type, int length, object value)
        {
            BxAssert.ArgNotNull(cmd, "cmd");

            OracleParameter param = null;

            Type valType = null;
            if (value!=null)
                valType = value.GetType();

            param = cmd.CreateParameter();
            param.ParameterName = paramName;
            param.OracleDbType = type;

            if (valType == typeof(Guid))
            {
                if(value != System.DBNull.Value)
                {
                    Guid temp = Guid.Empty;
                    temp = (Guid)(value);

                    // Need to convert a Guid to Char(16)
                    param.Value = temp.ToByteArray();
                }
                else
                {
                    // Probably treat some empty array
                    param.Value = new byte[0];
                }

                param.Size = 16;
            }
            else if (valType == typeof(String))
            {
                string strVal = (string)(value);
                if (length > 0 && strVal.Length > length)
                    throw new System.OverflowException(paramName + ": string value too large");

                // Why this: because Oracle treats a "" string as null
                // and this will throw an exception, if used in -not null columns
                if (string.IsNullOrEmpty(strVal))
                    param.Value = " ";
                else
                {
                    param.Value = value;
                    param.Size = length > 0 ? length : param.Size;
                }
            }
            else if (valType == typeof(Double) || valType == typeof(Single))
            {
                param.Value = value;
            }
            else if (valType == typeof(bool))
            {
                param.Value = (bool)(value) ? 1 : 0;
            }
            else
            {
                if (length > 0)
                {
                    param.Value = value;
                    param.Size = length;
                }
                else
                {
                    param.Value = value;
                }
            }
            cmd.Parameters.Add(param);
            return param;
        }

        public static OracleParameter AddCursorParameter(OracleCommand cmd, string paramName)
        {
            BxAssert.ArgNotNull(cmd, "cmd");

            OracleParameter param = new OracleParameter(paramName, OracleDbType.RefCursor);
            param.Direction = ParameterDirection.Output;
            cmd.Parameters.Add(param);

            return param;
        }

        public static OracleParameter AddUpdateParameter(OracleCommand cmd,
            string paramName, OracleDbType type, int length, DataRow dr, DataColumn column)
        {
            // Must be in an update state
            BxAssert.ValidOp(dr.RowState == DataRowState.Modified, "The row must have state Modified.");

            // Adds the parameter and a "p_UPD_<name>" update flag parameter,
            // only when the column value has changed

            OracleParameter param = null;            
            if ( !dr[column, DataRowVersion.Original].Equals(dr[column, DataRowVersion.Current]) )
            {
                param = AddParameter(cmd, paramName, type, length, dr[column, DataRowVersion.Current]);
                StringBuilder sb = new StringBuilder(paramName.Length+4);
                sb.Append("p_UPD_");
                sb.Append(paramName.Substring(1 )); // Skip the first character
                AddParameter(cmd, sb.ToString(), OracleDbType.Decimal, 1, 1);
            }

            return param;
        }

        public static OracleParameter AddUpdateParameter(OracleCommand cmd,
            string paramName, string updateFlagName, OracleDbType type, int length, 
            DataRow dr, DataColumn column)
        {
            // Must be in an update state
            BxAssert.ValidOp(dr.RowState == DataRowState.Modified, "The row must have state Modified.");

            // Adds the parameter and an update flag parameter with the given name

            OracleParameter param = null;
            param = AddParameter(cmd, paramName, type, length,dr[column, DataRowVersion.Current]);
            AddParameter(cmd, updateFlagName, OracleDbType.Decimal, 1, 1);

            return param;
        }

        public static OracleParameter AddTimeStampParameter(OracleCommand cmd,
            string paramName, OracleDbType type,int length, 
            DataRow dr, DataColumn column, DataRowVersion version)
        {
            // Adds a "@TS" timestamp parameter

            byte[] ts;

            // A null timestamp is handled as the lowest possible value
            if (!dr.IsNull(column, version))
                ts = (byte[])dr[column, version];
            else
                ts = MinimumTimeStamp;

            return AddParameter(cmd, paramName, type, length, ts);
        }

        /// <summary>
        /// Creates an OracleCommand
        /// </summary>
        /// <param name="conn">the connection</param>
        /// <param name="tx">transaction or null if note transaction</param>
        /// <param name="type">the command type</param>
        /// <returns>the generated command</returns>
        public static OracleCommand CreateCommand(OracleConnection conn, OracleTransaction tx, CommandType type) 
        {
            OracleCommand sqlCmd = new OracleCommand();
            sqlCmd.Connection = conn;
            sqlCmd.CommandType = type;
            return sqlCmd;
        }

        /// <summary>
        /// Executes the specified SqlCommand and copies the rows returned into the specified DataSet in a table with the given name
        /// The SqlCommand should contain a stored procedure that contains the columns expected no _BxDate or _BxUID must be returned  
        /// !!Note The DataSets PrimaryKey has to be set before calling Select
        /// </summary>
        /// <param name="sqlCmd">the commnad to execute</param>
        /// <param name="tableName">the name to use for the table in the destination DataSet </param>
        /// <param name="ds">the DataSet that should contain the result of the query</param>
        public static void Select(OracleCommand sqlCmd, string tableName, DataSet ds)
        {
            // Verify the args
            BxAssert.ArgNotNull(sqlCmd, "sqlCmd");
            BxAssert.ArgNotNull(tableName, "tableName");
            BxAssert.ArgNotNull(ds, "DataSet");

            if (sqlCmd.Connection == null)
                throw new System.ApplicationException("Select for Oracle >> Not yet implemented!!");

            // Create an OracleDataAdapter and execute the Command and fill the DataSet
            OracleDataAdapter da = new OracleDataAdapter(sqlCmd);
            // If the are no table mappings schemaa will be inferred
            // if there are table mapping class defintions must match 
            da.MissingSchemaAction = MissingSchemaAction.Error;
            da.Fill(ds, tableName);
        }

        /// <summary>
        /// filling dataset doesnt handle guids - a post processing step is added to complete the process.
        /// Should convert the bye array representation into a Guid..a performance penalty is therefore there
        /// </summary>
        /// <param name="ds"></param>
        public static void OracleFillPostProcessing(DataSet ds)
        {
            //for each table in the DataSet
            int j;
            int[] columnType;
            int i;
            DataColumn dataColumn;
            int k;

            foreach (DataTable dataTable in ds.Tables)
            {
                j = 0;
                columnType = new int[dataTable.Columns.Count];

                // For each row in datatable
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    if (j == 0)
                    {
                        //for each column of the data table determine the type _ 2 for guid, 1 for string, 0 for other 
                        for (i = 0; i < dataTable.Columns.Count; i++)
                        {
                            dataColumn = (dataTable.Columns)[i];
                            if (dataColumn.DataType.Equals(typeof(Guid)))
                                columnType[i] = 2;
                            else if (dataColumn.DataType.Equals(typeof(string)))
                                columnType[i] = 1;
                            else
                                columnType[i] = 0;
                        }
                    }

                    for (k = 0; k < columnType.Length; k++)
                    {
                        if (columnType[k] == 2 && dataRow[k] != DBNull.Value)
                        {
                            string s = dataRow[k].ToString().ToLower(System.Globalization.CultureInfo.InvariantCulture);
                            dataRow[k] = new Guid(s);
                        }
                        else if (columnType[k] == 1 && dataRow[k] != DBNull.Value && dataRow[k].ToString().Length == 1
                                && 0 == String.Compare(dataRow[k].ToString(), " ", false /*caseconcent*/))
                        {
                            // This is because Oracle treats "" as null
                            dataRow[k] = String.Empty;
                        }
                    }
                    j++;
                }
            }
            ds.AcceptChanges();
        }

        /// <summary>
        /// Creats table mappings using parameters added to the oracle command -
        /// We support multiple return cursors from the stored procedures. The result set of each output parameter
        /// of type cursor is mapped to a table named after the parameter; the source tables are ResultSet,
        /// ResultSet1, ResultSet2 etc. in the order of the parameters.
        /// </summary>
        /// <param name="da">the OracleDataAdapter</param>
        /// <param name="cmd">the OracleCommand which has parameters include out parameters to create mappings for</param>
        public static void CreateTableMappingsFromParameters(OracleDataAdapter da,OracleCommand cmd)     
        {
            BxAssert.ArgNotNull(da, "oracle dataAdapter");
            BxAssert.ArgNotNull(cmd, "oracle command");
            int i = 0;
            string indexFree = "";
           
            foreach (OracleParameter parameter in cmd.Parameters  )
            {
                if (parameter.OracleDbType == OracleDbType.RefCursor)
                {
                  if(i == 0)
                        indexFree = "";
                  else
                      indexFree = i.ToString();

                    da.TableMappings.Add("ResultSet"+indexFree  , parameter.ParameterName);
                    i++;
                }
            }
        }        
    }
}
