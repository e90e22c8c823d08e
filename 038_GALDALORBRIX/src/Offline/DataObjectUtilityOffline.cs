using System;
#if !NOSYSTEMDATA
using System.Data.SqlClient;
#endif
using System.Web.Services;
using GALDALOR.BRIX.Basis;

namespace GALDALOR.BRIX.Offline
{
    /// <summary>
    /// Provides methods and properties for and related to the class DataObject.
    ///	All methods are defined as "static."
    /// </summary>
    [Obsolete("Use the same methods on DataObjectUtility instead.", false)]
    public static class DataObjectUtilityOffline
    {
        public static string GetConnectionString(string productName, OfflineSession offlineSession)
        {
            if (offlineSession == null)
                return DataObjectUtility.GetConnectionString(productName);
            else
            {
                string cs = DataObjectUtility.GetConnectionString(productName + "Offline");
                ConnectionString connectionString = new ConnectionString(cs);
                connectionString.DataBaseName = "Offline_" + offlineSession.SessionId;
                return connectionString.ToString();
            }
        }

        /// <summary>
        /// guaranteed to bypass local offline DB; intended for situations where the component code is
        /// only ever run in online mode and can only possibly have the offline database chosen via misconfiguration,
        /// resulting in connection to the database existing in odd places (e.g. LocalDB (\Users\<user>\AppData\Local\Microsoft\Microsoft SQL Server Local DB\Instances),
        /// with 1 hour session timeout).
        /// </summary>
        public static string GetOfflineConnectionStringInvalidDB(string productName)
        {
            string cs = DataObjectUtility.GetConnectionString(productName + "Offline");
            ConnectionString connectionString = new ConnectionString(cs);
            connectionString.DataBaseName = "Offline_InvalidDB";
            return connectionString.ToString();
        }
    }
}
