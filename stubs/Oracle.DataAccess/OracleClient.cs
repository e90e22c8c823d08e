// Stand-in for the Oracle data provider (Oracle.DataAccess, ODP.NET), which no registry serves here.
// No Oracle server runs here: a connection can be made and configured, commands and parameters can be
// built, but opening a connection (directly, by a transaction or by a data adapter fill) always fails.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;

namespace Oracle.DataAccess.Client
{
    public enum OracleDbType
    {
        Decimal,
        RefCursor,
        Int32,
        NVarchar2,
        Raw,
        Varchar2,
        Date,
        NClob,
        Boolean,
        Clob,
        Int16,
        Byte,
        Guid,
        Double,
    }

    public class OracleConnection : DbConnection
    {
        private string connectionString;

        public OracleConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        public override string ConnectionString { get { return connectionString; } set { connectionString = value; } }
        public override string Database { get { return string.Empty; } }
        public override string DataSource { get { return string.Empty; } }
        public override string ServerVersion { get { return string.Empty; } }
        public override ConnectionState State { get { return ConnectionState.Closed; } }

        public override void Open()
        {
            throw new InvalidOperationException("No Oracle server is available here; the connection cannot be opened.");
        }

        public override void Close() { }

        public override void ChangeDatabase(string databaseName) { Open(); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            Open();
            return null;
        }

        protected override DbCommand CreateDbCommand()
        {
            throw new NotSupportedException("Use new OracleCommand().");
        }
    }

    /// <summary>
    /// Never handed out, since no connection opens; present so that transactions can be typed.
    /// </summary>
    public abstract class OracleTransaction : DbTransaction
    {
    }

    public class OracleParameter
    {
        public OracleParameter() { }

        public OracleParameter(string parameterName, OracleDbType type)
        {
            ParameterName = parameterName;
            OracleDbType = type;
        }

        public string ParameterName { get; set; }
        public OracleDbType OracleDbType { get; set; }
        public object Value { get; set; }
        public int Size { get; set; }
        public ParameterDirection Direction { get; set; } = ParameterDirection.Input;
    }

    public partial class OracleParameterCollection : List<OracleParameter>
    {
    }

    public partial class OracleCommand : IDisposable
    {
        public OracleConnection Connection { get; set; }
        public CommandType CommandType { get; set; }
        public string CommandText { get; set; }
        public OracleParameterCollection Parameters { get; } = new OracleParameterCollection();

        public OracleParameter CreateParameter()
        {
            return new OracleParameter();
        }

        public int ExecuteNonQuery()
        {
            // Running a statement needs an open connection, which no Oracle server here can give.
            if (Connection == null)
                throw new InvalidOperationException("The command has no connection.");
            Connection.Open();
            return 0;
        }

        public OracleDataReader ExecuteReader()
        {
            // Reading rows needs an open connection too.
            if (Connection == null)
                throw new InvalidOperationException("The command has no connection.");
            Connection.Open();
            return null;
        }

        public void Dispose() { }
    }

    /// <summary>Never handed out, since no connection opens; present so that readers can be typed.</summary>
    public abstract partial class OracleDataReader : DbDataReader
    {
    }

    public partial class OracleDataAdapter
    {
        public OracleDataAdapter() { }

        public OracleDataAdapter(OracleCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OracleCommand SelectCommand { get; set; }
        public MissingSchemaAction MissingSchemaAction { get; set; }
        public DataTableMappingCollection TableMappings { get; } = new DataTableMappingCollection();

        public int Fill(DataSet dataSet, string srcTable)
        {
            SelectCommand.Connection.Open();
            return 0;
        }

        public int Fill(DataTable dataTable)
        {
            SelectCommand.Connection.Open();
            return 0;
        }
    }
}

namespace Oracle.DataAccess.Types
{
    // Nothing of this namespace is called yet; the marker type lets the code's using directive resolve.
    internal static class OracleTypesNamespace
    {
    }
}

