/*
 * Reads and writes settings in two places: the executable's own config through
 * ConfigurationManager, and a separate appSettings file called the machinery config, which is
 * edited directly as XML. The machinery file holds the data source type, the SQLite connection
 * string and the Entity Framework connection string. The EF string is always written AES-encrypted
 * with ConnectionStringCryptor. Reading tries AES first and falls back to DES, and a value
 * recovered with DES is written back encrypted with AES. The migration flag chooses between the
 * machinery file's appSettings and the exe config's connectionStrings section.
 */
using GALDALOR.NMCP.Common.Core.Security;
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Xml.Linq;


using System.Xml.XPath;

namespace GALDALOR.NMCP.Common.Core
{
    public static class ConfigurationHelper
    {

        /// <summary>
        /// AppSetting key
        /// connection will be overwrite when downgrade operation rollback to old version
        /// </summary>
        private const string MACHINERYDATAMODEL = "MachineryDataModel";
        /// <summary>
        /// AppSetting key
        /// </summary>
        private const string SQLITECONNECTIONSTRING = "SqliteConnectionString";
        /// <summary>
        /// AppSetting key
        /// </summary>
        private const string DATASOURCETYPE = "Data Source Type";
        /// <summary>
        /// Sqlite Connection string pattern
        /// </summary>
        private const string SqliteConnectionPattern = "Data Source={0};Version=3;Pooling=true;FailIfMissing=false";

        /// <summary>
        /// Write into exe config
        /// </summary>
        public static void WriteAppSettingInExeConfig(string key, string value)
        {
            // The key must already exist in the exe config's appSettings, because no entry is
            // created here.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            config.AppSettings.Settings[key].Value = value;
            config.Save();
        }

        /// <summary>
        /// write to machinery exe
        /// </summary>
        public static void WriteAppSettingInMachineryConfig(string key, string value)
        {
            // The XPath expects appSettings to be the root element of the machinery file. When the
            // key is missing, CreateAppSettingNode saves an empty entry to disk. The document is
            // then reloaded so that the new element can be found and given its value.
            var xdoc = XDocument.Load(MachineryConfigFile);
            var aa = xdoc.XPathSelectElement($"/appSettings/add[@key=\"{key}\"]");
            if (aa == null)
            {
                CreateAppSettingNode(key);
                xdoc = XDocument.Load(MachineryConfigFile);
                aa = xdoc.XPathSelectElement($"/appSettings/add[@key=\"{key}\"]");
            }
            aa.SetAttributeValue("value", value);
            xdoc.Save(MachineryConfigFile);
        }

        /// <summary>
        /// Appends an add element with an empty value under the root. The file is saved only when
        /// the key was absent.
        /// </summary>
        public static void CreateAppSettingNode(string key)
        {
            var xdoc = XDocument.Load(MachineryConfigFile);
            var aa = xdoc.XPathSelectElement($"/appSettings/add[@key=\"{key}\"]");
            if (aa == null)
            {
                var ae = xdoc.Element("appSettings");
                var be = new XElement("add");
                be.SetAttributeValue("key", key);
                be.SetAttributeValue("value", "");
                ae.Add(be);
                xdoc.Save(MachineryConfigFile);
            }
        }

        /// <summary>
        /// Despite its name, this also overwrites an existing value. It adds a value attribute when
        /// the entry has none, and it always saves the file once.
        /// </summary>
        public static void CreateAppSettingNodeIfMissing(string key, string value)
        {
            var xdoc = XDocument.Load(MachineryConfigFile);
            var aa = xdoc.XPathSelectElement($"/appSettings/add[@key=\"{key}\"]");
            if (aa == null) //the node is not found
            {
                var ae = xdoc.Element("appSettings"); //root node
                var be = new XElement("add");

                var attribKey = new XAttribute("key", key);
                var attribValue = new XAttribute("value", value);

                be.Add(attribKey);
                be.Add(attribValue);

                ae.Add(be);
            }
            else //the node is found
            {
                if (aa.Attribute("value") == null) //value isn't found
                {
                    var attribValue = new XAttribute("value", value);
                    aa.Add(attribValue);
                }
                else //value is found
                {
                    aa.Attribute("value").Value = value;  //over write the previous value
                }
            }

            xdoc.Save(MachineryConfigFile);
        }

        /// <summary>
        /// get setting from exe config
        /// </summary>
        public static string GetAppSettingFromExeConfig(string key)
        {
            // Like the write method, this expects the key to exist in the exe config.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            return config.AppSettings.Settings[key].Value;
        }

        /// <summary>
        /// get from machinery config
        /// </summary>
        public static string GetAppSettingFromMachineryConfig(string key)
        {
            // Uses single quotes in the XPath, whereas the write methods use double quotes.
            var xdoc = XDocument.Load(MachineryConfigFile);
            var aa = xdoc.XPathSelectElement($"/appSettings/add[@key='{key}']");
            if (aa == null)
            {
                // The empty entry is saved to disk, but this call still returns null because the
                // element was looked up before it was created. The next call for the same key
                // returns "".
                CreateAppSettingNode(key);
            }
            return aa?.Attribute("value").Value;
        }

        /// <summary>
        /// get from machinery config
        /// </summary>
        public static T GetAppSettingFromMachineryConfig<T>(string key, T defaultValue)
        {
            // Unlike the non-generic overload, a missing key returns defaultValue without creating
            // an entry.
            var xdoc = XDocument.Load(MachineryConfigFile);
            var aa = xdoc.XPathSelectElement($"/appSettings/add[@key='{key}']");
            if (aa == null)
            {
                return defaultValue;
            }
            var value = aa.Attribute("value").Value;
            try
            {
                // Uses the invariant culture, so "1.5" parses as a double on any locale. A value
                // that cannot be converted, such as "abc" for int, returns defaultValue.
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// set data source type
        /// </summary>
        public static void SetDataSourceType(DataSourceType dataSourceType)
        {
            // Stores the enum member's name, not its number.
            var dataSourceName = Enum.GetName(typeof(DataSourceType), dataSourceType);
            WriteAppSettingInMachineryConfig(DATASOURCETYPE, dataSourceName);
        }

        /// <summary>
        /// get data source type
        /// </summary>
        public static string GetDataSourceType()
        {
            // Returns the stored name as a string, with "EntityFramework" when the key is absent
            // or the file has no such entry.
            return GetAppSettingFromMachineryConfig(DATASOURCETYPE, "EntityFramework");
        }

        /// <summary>
        /// write to machinery config
        /// </summary>
        public static void WriteSqliteConnectionString(string sqliteFile)
        {
            var connectionString = string.Format(SqliteConnectionPattern, sqliteFile);
            // An existing SqliteConnectionString value is replaced, not kept.
            CreateAppSettingNodeIfMissing(SQLITECONNECTIONSTRING, connectionString);
        }

        /// <summary>
        /// write to config file,mainly use when switch between sqlite and EF
        /// </summary>
        /// <param name="connectionString">connection string</param>
        /// <param name="migrationSemaphere">true:write in exe config file only to compensation the data migration</param>
        public static void WriteEFConnectionString(string connectionString, bool migrationSemaphere = false)
        {
            //1.the app is downgrading
            //2.comparisonReport need this entry
            if (!migrationSemaphere)
            {
                //write in app.machineryconfig
                WriteEFConnectionStringIntoAppConfig(connectionString);
            }
            else
            {
                WriteEFConnectionStringIntoExeConfig(connectionString);
            }
        }

        private static void WriteEFConnectionStringIntoAppConfig(string connectionString)
        {
            // Stores the AES-encrypted string under MachineryDataModel, creating the entry if
            // needed.
            var cs = new ConnectionStringCryptor(connectionString, CryptorEnum.AES);
            var connectionstring = cs.Encrypt();
            WriteAppSettingInMachineryConfig(MACHINERYDATAMODEL, connectionstring);
        }

        private static void WriteEFConnectionStringIntoExeConfig(string connectionString)
        {
            // Only an existing connectionStrings entry named MachineryDataModel is updated.
            // Without one, nothing changes, although Save is still called.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var connectionStrings = config.ConnectionStrings.ConnectionStrings;
            foreach (ConnectionStringSettings cs in connectionStrings)
            {
                if (cs.Name != MACHINERYDATAMODEL)
                    continue;
                var cn = new ConnectionStringCryptor(connectionString, CryptorEnum.AES);
                cs.ConnectionString = cn.Encrypt();
                break;
            }
            config.Save(ConfigurationSaveMode.Modified);
        }

        public static string GetEFConnectionString(bool migrationSemaphore = false)
        {
            try
            {
                string connectionString;

                if (!migrationSemaphore)
                {
                    connectionString = GetEFConnectionStringFromAppConfig();
                }
                else
                {
                    connectionString = GetEFConnectionStringFromExeConfig();
                }
                // Any exception from reading, decrypting or parsing makes the method return null.
                var cs = new ConnectionString(connectionString);

                return cs.ToString();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Decrypts with AES first, and only if that yields nothing tries DES. A DES success is
        /// re-saved as AES, so the next read takes the AES path. When both fail, the empty result
        /// is returned.
        /// </summary>
        private static string GetEFConnectionStringFromAppConfig()
        {
            var cs = GetAppSettingFromMachineryConfig(MACHINERYDATAMODEL);
            var connectionString = new ConnectionStringCryptor(cs, CryptorEnum.AES).ConnectionString;
            if (string.IsNullOrEmpty(connectionString))
            {
                connectionString = new ConnectionStringCryptor(cs, CryptorEnum.DES).ConnectionString;
                if (!string.IsNullOrEmpty(connectionString))
                {
                    //re save connection string by AES
                    WriteEFConnectionStringIntoAppConfig(connectionString);
                }
            }
            return connectionString;
        }

        private static string GetEFConnectionStringFromExeConfig()
        {
            // The same AES-then-DES order is applied to the MachineryDataModel entry in the exe
            // config's connectionStrings.
            var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            var connectionStrings = config.ConnectionStrings.ConnectionStrings;
            foreach (ConnectionStringSettings cs in connectionStrings)
            {
                if (cs.Name != MACHINERYDATAMODEL)
                    continue;
                var connectionString = new ConnectionStringCryptor(cs.ConnectionString, CryptorEnum.AES).ConnectionString;
                if (string.IsNullOrEmpty(connectionString))
                {
                    connectionString = new ConnectionStringCryptor(cs.ConnectionString, CryptorEnum.DES).ConnectionString;
                    if (!string.IsNullOrEmpty(connectionString))
                    {
                        //re save connection string by AES
                        WriteEFConnectionStringIntoExeConfig(connectionString);
                        return connectionString;
                    }
                }
                else
                {
                    return connectionString;
                }
            }
            // Reached when no MachineryDataModel entry exists or none decrypts under either
            // cipher.
            return string.Empty;
        }

        private static string MachineryConfigFile
        {
            get
            {
                var config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // Resolves the appSettings file attribute of the exe config against that config's
                // folder. For example, "Tool.exe.config" in C:\App with file="app.machineryconfig"
                // gives C:\App\app.machineryconfig. The exe config is reopened on every access.
                return Path.Combine(Path.GetDirectoryName(config.FilePath), config.AppSettings.File);
            }
        }
    }
}
