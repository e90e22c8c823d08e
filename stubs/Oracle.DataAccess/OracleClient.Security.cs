// Stand-in for the Oracle data provider (Oracle.DataAccess, ODP.NET): the further members that the
// BRIX security Oracle data facade (112) calls. No Oracle server runs here, so whatever needs the
// database (deriving parameters, running a command) tries to open the connection, which fails.
using System;
using System.Data;
using Oracle.DataAccess.Types;

namespace Oracle.DataAccess.Client
{
    public partial class OracleParameterCollection
    {
        public OracleParameter Add(string parameterName, OracleDbType type)
        {
            var parameter = new OracleParameter(parameterName, type);
            Add(parameter);
            return parameter;
        }
    }

    public partial class OracleCommand : IDbCommand
    {
        public OracleCommand() { }

        public OracleCommand(string commandText, OracleConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        /// <summary>Whether parameters are bound by name (true) or by position (false).</summary>
        public bool BindByName { get; set; }

        public int CommandTimeout { get; set; } = 30;

        IDbConnection IDbCommand.Connection { get { return Connection; } set { Connection = (OracleConnection)value; } }
        IDbTransaction IDbCommand.Transaction { get; set; }
        /// <summary>
        /// This stub throws on the IDbCommand parameter collection, whereas the ODP.NET command
        /// returns its Oracle parameter collection there.
        /// </summary>
        IDataParameterCollection IDbCommand.Parameters { get { throw new NotSupportedException("Use the Oracle parameters of the command."); } }
        UpdateRowSource IDbCommand.UpdatedRowSource { get; set; }
        void IDbCommand.Cancel() { }
        void IDbCommand.Prepare() { }
        /// <summary>
        /// This stub throws, whereas the ODP.NET command returns a new OracleParameter here.
        /// </summary>
        IDbDataParameter IDbCommand.CreateParameter() { throw new NotSupportedException("Use CreateParameter()."); }
        IDataReader IDbCommand.ExecuteReader() { return ExecuteReader(); }
        /// <summary>
        /// The behaviour argument is ignored here, unlike ODP.NET, which reads with it.
        /// </summary>
        IDataReader IDbCommand.ExecuteReader(CommandBehavior behavior) { return ExecuteReader(); }

        object IDbCommand.ExecuteScalar()
        {
            if (Connection == null)
                throw new InvalidOperationException("The command has no connection.");
            // This stub only opens the connection and returns null, whereas ODP.NET runs the
            // statement and returns the first column of the first row.
            Connection.Open();
            return null;
        }
    }

    public abstract partial class OracleDataReader
    {
        public OracleBinary GetOracleBinary(int i)
        {
            return IsDBNull(i) ? OracleBinary.Null : new OracleBinary((byte[])GetValue(i));
        }
    }

    public partial class OracleDataAdapter
    {
        public int Fill(DataSet dataSet)
        {
            // This stub only opens the select connection and returns 0 with the data set left
            // unfilled, whereas ODP.NET runs the select, fills the data set and returns the number
            // of rows.
            SelectCommand.Connection.Open();
            return 0;
        }
    }

    public static class OracleCommandBuilder
    {
        /// <summary>Reads the parameters of the command's stored procedure from the database.</summary>
        public static void DeriveParameters(OracleCommand command)
        {
            if (command.Connection == null)
                throw new InvalidOperationException("The command has no connection.");
            // This stub only opens the connection and adds no parameters, whereas ODP.NET fills
            // the command's parameters from the stored procedure's metadata.
            command.Connection.Open();
        }
    }
}

namespace Oracle.DataAccess.Types
{
    public struct OracleBinary
    {
        private readonly byte[] value;

        public static readonly OracleBinary Null = new OracleBinary();

        public OracleBinary(byte[] value) { this.value = value; }

        public bool IsNull { get { return value == null; } }

        /// <summary>
        /// On a null value this stub throws InvalidCastException, whereas ODP.NET throws
        /// OracleNullValueException; the same holds for OracleDecimal, OracleString and OracleDate.
        /// </summary>
        public byte[] Value { get { if (value == null) throw new InvalidCastException("The value is null."); return value; } }
    }

    public struct OracleDecimal
    {
        private readonly decimal? value;

        public OracleDecimal(decimal value) { this.value = value; }

        public bool IsNull { get { return value == null; } }

        public decimal Value { get { if (value == null) throw new InvalidCastException("The value is null."); return value.Value; } }
    }

    public struct OracleString
    {
        private readonly string value;

        public OracleString(string value) { this.value = value; }

        public bool IsNull { get { return value == null; } }

        public string Value { get { if (value == null) throw new InvalidCastException("The value is null."); return value; } }
    }

    public struct OracleDate
    {
        private readonly DateTime? value;

        public OracleDate(DateTime value) { this.value = value; }

        public bool IsNull { get { return value == null; } }

        public DateTime Value { get { if (value == null) throw new InvalidCastException("The value is null."); return value.Value; } }
    }
}
