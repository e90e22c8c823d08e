/*
 * Holds shared constants: default project values, the configuration key and accepted values that
 * choose the data source, XPath and connection-string format patterns, default database names, and
 * the messages shown around database optimization.
 */
namespace GALDALOR.NMCP.WorkflowManager.BL
{
    public class Constants
    {
        public const string DEFAULT_PROJECT_TITLE = "New Project";
        public const string DEFAULT_TOOL_CHECKOUT_PATH = "C:\\MELVENIX";
        public const int DEFAULT_MAXIMUMALLOWEDATTACHMENTSIZE = 10000;
        public const int DEFAULT_MAXIMUMALLOWEDDRAWINGSIZE = 10000;
        public const string SQLITE_CONNECTIONSTRING_KEY = "SqliteConnectionString";
        /// <summary>
        /// ObjectContainer.CurrentMode reads this key and compares its value, ignoring case, with
        /// the three values below.
        /// </summary>
        public const string DATASOURCETYPE_KEY = "Data Source Type";
        /// <summary>
        /// ObjectContainer.CurrentMode maps this value to NoConnection.
        /// </summary>
        public const string DATASOURCETYPE_MSSQL_VALUE = "SQLServer";
        public const string DATASOURCETYPE_SQLITE_VALUE = "Sqlite";
        public const string DATASOURCETYPE_MSSQL_EF = "EntityFramework";
        public const string APPSETTINGS_NODE = "//appSettings";
        public const string APPSETTINGS_ADD_NODE = "appSettings/add";
        public const string APPSETTINGS_ADD_KEYSELECTOR = "//appSettings/add[@key='{0}']";
        /// <summary>
        /// {0} takes the database file path; FailIfMissing=false lets the SQLite provider create
        /// the file when it is absent.
        /// </summary>
        public const string SQLITE_CONNECTIONSTRING_PATTERN = "Data Source={0};Version=3;Pooling=true;FailIfMissing=false";

        public const string WARNING_EF_INTEGRATEDSECURITY = "Warning: You can change the database only when you are granted full access to database server.";
        public const string ENTITYFRAMEWORK_DATABASE_DEFAULT = "MachineryDataEF";
        public const string BRUM_DATABASE_DEFAULT = "MachineryData";
        public const string VacuumPopupMessage = "Your database is optimizing. this will take from seconds to minutes depending on the database size.";
        public const string OptimizeDescription = "Optimize will improve the database performance by rebuilding the database file and repacking it into a minimal amount of disk space. It will take from seconds to minutes depending on the database size.";
        public const string OptimizeWarning = "Optimize is required!";
        public const string OptimizedMessage = "Performance is good. No need to optimize.";
        public const string CannotOptimizeMessage_ApplySqliteFirst = "Cannot optimize. Please apply portable database first.";
        public const string VacuumWarningMessage = "Optimize database to increase performance (double click here)";
    }
}
