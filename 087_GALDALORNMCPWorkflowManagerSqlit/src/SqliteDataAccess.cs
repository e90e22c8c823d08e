/*
 * Wraps System.Data.SQLite in static methods for non-queries, table queries and scalar queries,
 * handling dates and decimal separators culture-neutrally through Localization. Each method takes
 * an optional connection. When none is given, it opens one from the SqliteConnectionString app
 * setting and disposes it afterwards; a passed connection is opened if needed and left open for
 * the caller, which is how ObjectFactory runs its scripts inside one transaction. Dictionary
 * overloads turn key/value pairs into SQLiteParameter arrays, and every successful non-query ticks
 * the VacuumHandler counter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SQLite;
using System.Configuration;
using GALDALOR.NMCP.Common.Core;

namespace GALDALOR.NMCP.WorkflowManager.Sqlite
{
    public class SqliteDataAccess
    {
        /// <summary>
        /// Reads the connection string from appSettings on each call and returns an unopened
        /// connection.
        /// </summary>
        public static SQLiteConnection NewConnection()
        {
            var connStr = ConfigurationManager.AppSettings["SqliteConnectionString"];
            return new SQLiteConnection(connStr);
        }

        /// <summary>
        /// The returned transaction holds a connection that this method opened; callers reach it
        /// through transaction.Connection.
        /// </summary>
        public static SQLiteTransaction BeginTransaction(string connectionString = null)
        {
            return OpenConnection(connectionString).BeginTransaction();
        }

        public static int ExecuteNoQuery(string command, SQLiteConnection connection = null, params SQLiteParameter[] parameters)
        {
            // Parameters are cloned, and DateTime values become culture-invariant strings before
            // binding, so the caller's parameter objects are not changed.
            var cultureNeutralParameters = parameters.Cast<SQLiteParameter>().Select(p => CultureInvariantizeParameter(p)).ToArray();

            var conn = OpenConnection(connection);
            // Disposes the connection only when this method created it. A caller's connection,
            // such as a transaction's, stays open.
            using (connection == null ? conn : null)
            using (var cmd = new SQLiteCommand(command, conn))
            {
                AddParameters(cmd, cultureNeutralParameters);
                var result = cmd.ExecuteNonQuery();

                // Each run that reports a non-negative row count ticks the vacuum counter. Any
                // failure there is swallowed, so the write still returns its result.
                if (result >= 0)
                {
                    try
                    {
                        VacuumHandler.Singleton.Count();
                    }
                    catch
                    {
                    }
                }

                return result;
            }
        }

        public static int ExecuteNoQuery(string command, SQLiteConnection connection, IDictionary<string, object> parameters)
        {
            // Null dictionary values become DBNull.Value so they bind as SQL NULL.
            return ExecuteNoQuery(command, connection, parameters.Select(parameter => new SQLiteParameter(parameter.Key, parameter.Value ?? DBNull.Value)).ToArray());
        }

        private static SQLiteParameter CultureInvariantizeParameter(SQLiteParameter parameter)
        {
            var parameterClone = (SQLiteParameter)parameter.Clone();

            // check for null flag and parameter type
            if (parameterClone.Value == null)
            {
                return parameterClone;
            }
            if (parameterClone.Value.GetType().Name.ToLower().Contains("datetime"))
            {
                parameterClone.Value = new Localization().DateTime2CultureInvariantString((System.DateTime)parameter.Value);
            }

            return parameterClone;
        }

        public static DataTable ExecuteTable(string command, SQLiteConnection connection = null, params SQLiteParameter[] parameters)
        {

            var conn = OpenConnection(connection);


            using (connection == null ? conn : null)
            using (var cmd = new SQLiteCommand(command, conn))
            {
                AddParameters(cmd, parameters);
                var table = new DataTable();
                var ds = new DataSet();
                ds.Tables.Add(table);
                // With constraints off, constraint violations do not throw while Fill loads rows
                // into the table.
                ds.EnforceConstraints = false;

                using (var da = new SQLiteDataAdapter(cmd))
                {
                    da.Fill(table);
                }

                return table;
            }
        }

        public static DataTable ExecuteTable(string command, SQLiteConnection connection, IDictionary<string, object> parameters)
        {
            return ExecuteTable(command, connection, parameters.Select(parameter => new SQLiteParameter(parameter.Key, parameter.Value)).ToArray());
        }

        public static T ExecuteScalar<T>(string command, SQLiteConnection connection = null, params SQLiteParameter[] parameters)
        {
            var conn = OpenConnection(connection);

            using (connection == null ? conn : null)
            using (var cmd = new SQLiteCommand(command, conn))
            {
                AddParameters(cmd, parameters);
                var result = cmd.ExecuteScalar();

                // The conversion is chosen by T's name. Double, float and decimal first pass the
                // text through FormatDecimalSeparator, DateTime goes through GetDateTime, and
                // everything else goes straight to Convert.ChangeType.
                string valueTypeName = typeof(T).Name.ToLower();
                if (result != null)
                {
                    if (valueTypeName.Contains("double") || valueTypeName.Contains("float") || valueTypeName.Contains("decimal"))
                    {
                        return (T)Convert.ChangeType(new Localization().FormatDecimalSeparator(result.ToString(), null), typeof(T));
                    }

                    // end of double type
                }

                if (result != null && valueTypeName.Contains("datetime"))
                {
                    return (T)Convert.ChangeType(new Localization().GetDateTime(result), typeof(T));
                }

                return (T)Convert.ChangeType(result, typeof(T));
            }
        }

        public static T ExecuteScalar<T>(string command, SQLiteConnection connection, IDictionary<string, object> parameters)
        {
            return ExecuteScalar<T>(command, connection, parameters.Select(parameter => new SQLiteParameter(parameter.Key, parameter.Value)).ToArray());
        }

        /// <summary>
        /// Null gives defaultValue, and byte arrays are decoded as UTF-8 text first. Enums accept
        /// an int as is or parse the text by member name. DateTime goes through Localization with
        /// defaultValue as the fallback.
        /// </summary>
        public static T ReadData<T>(object obj, T defaultValue)
        {
            if (obj == null)
            {
                return defaultValue;
            }

            var byteArray = obj as byte[];
            if (byteArray != null)
            {
                obj = Encoding.UTF8.GetString(byteArray);
            }

            if (defaultValue is Enum)
            {
                if (obj is int)
                {
                    return (T)obj;
                }
                else
                {
                    return (T)Enum.Parse(typeof(T), obj.ToString());
                }
            }

            var valueTypeName = typeof(T).Name.ToLower();

            // for datetime type
            if (valueTypeName.Contains("datetime"))
            {
                return (T)Convert.ChangeType(new Localization().GetDateTime(obj, defaultValue), typeof(T));
            }

            return (T)Convert.ChangeType(obj, typeof(T));
        }


        /// <summary>
        /// A null argument gets a fresh connection from configuration. An already open connection
        /// is returned untouched.
        /// </summary>
        private static SQLiteConnection OpenConnection(SQLiteConnection conn)
        {
            var connection = conn ?? NewConnection();
            if (connection.State != ConnectionState.Open)
            {
                connection.Open();
            }

            return connection;
        }

        private static SQLiteConnection OpenConnection(string connectionString)
        {
            var connection = string.IsNullOrWhiteSpace(connectionString) ? NewConnection() : new SQLiteConnection(connectionString);
            return OpenConnection(connection);
        }

        private static void AddParameters(SQLiteCommand command, params SQLiteParameter[] parameters)
        {
            foreach (var p in parameters)
            {
                command.Parameters.Add(p);
            }
        }
    }
}
