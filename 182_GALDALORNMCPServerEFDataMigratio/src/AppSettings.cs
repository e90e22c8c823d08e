/*
 * Reads entries from the application's appSettings configuration through AppSettingsReader and
 * exposes them as typed properties, with built-in defaults. Each getter passes a key string held
 * in an instance field to GetValue. The file-name properties use a default when the result is null
 * or empty, and Simulate and Divisor use one when parsing fails. MachineryDataModel and
 * BRUMConnectionString return the raw value, which may be null. Nothing is cached, so every
 * property read builds a new reader and queries the configuration again.
 */
using System;
using System.Configuration;
using System.IO;

namespace GALDALOR.NMCP.Server.EF.DataMigration
{
    class AppSettings
    {
        /// <summary>
        /// These are the literal appSettings keys; several contain spaces, so the config entries
        /// must be spelled the same way, spaces included.
        /// </summary>
        string _logFile = "LogFile";
        string _xmlFile = "XMLFile";
        string _simulate = "Simulate";
        string _divisor = "Divisor";
        string _machinerydatamodel = "MachineryDataModel";
        string _brumConnectionString="ConnectionString";
        string _brumStatisticsFile = "BRUM Statistics File";
        string _efStatisticsFile = "Entity Framework Statistics File";
        string _diffResultFile = "Diff Result File";

        /// <summary>
        /// Fallbacks for a missing, empty or unparsable entry; the file defaults are bare names
        /// with no directory part.
        /// </summary>
        const string _defaultLogFile = "logfile.log";
        const string _defaultXmlFile = "xmlfile.xml";
        const Boolean _defaultSimulate = false;
        const int _defaultDivisor = 20;
        const string _defaultBrumStatisticsFile = "BrumStatistics.xml";
        const string _defaultEfStatisticsFile = "EfStatistics.xml";
        const string _defaultDiffResultFile = "diff.xml";

        public string LogFile
        {
            get {
                string logFile= GetValue(_logFile);
                if (string.IsNullOrEmpty(logFile))
                {
                    logFile=_defaultLogFile;
                }
                return logFile;
            }
        }

        public string XMLFile
        {
            get
            {
                string xmlFile = GetValue(_xmlFile);
                if (string.IsNullOrEmpty(xmlFile))
                {
                    xmlFile = _defaultXmlFile;
                }
                return xmlFile;
            }
        }

        public string BRUMStatisticsFile
        {
            get
            {
                string brumStatisticsFile = GetValue(_brumStatisticsFile);
                if (string.IsNullOrEmpty(brumStatisticsFile))
                {
                    brumStatisticsFile = _defaultBrumStatisticsFile;
                }
                return brumStatisticsFile;
            }
        }

        public string EFStatisticsFile
        {
            get
            {
                string efStatisticsFile = GetValue(_efStatisticsFile);
                if (string.IsNullOrEmpty(efStatisticsFile))
                {
                    efStatisticsFile = _defaultEfStatisticsFile;
                }
                return efStatisticsFile;
            }
        }

        public string DiffResultFile
        {
            get
            {
                string diffResultFile = GetValue(_diffResultFile);
                if (string.IsNullOrEmpty(diffResultFile))
                {
                    diffResultFile = _defaultDiffResultFile;
                }
                return diffResultFile;
            }
        }

        public bool Simulate
        {
            get {
                bool simulate;
                string str =GetValue(_simulate);
                // bool.TryParse accepts only "true" or "false", in any letter case; any other
                // value, such as "yes", and null from a missing key give the false default.
                if (bool.TryParse(str, out simulate))
                {
                    return simulate;
                }
                return _defaultSimulate;
            }
        }

        public int Divisor
        {
            get {
                int divisor;
                string str = GetValue(_divisor);
                // Any value int.TryParse accepts is returned unchanged, including "0" or "-5";
                // "abc" or a missing key gives 20.
                if (int.TryParse(str, out divisor))
                {
                    return divisor;
                }
                return _defaultDivisor;
            }
        }

        public string MachineryDataModel
        {
            get {
                // No default here: a missing key yields null.
                return GetValue(_machinerydatamodel);
            }
        }

        public string BRUMConnectionString {
            get
            {
                return GetValue(_brumConnectionString);
            }
        }

        private string GetValue(string key)
        {
            try
            {
                // AppSettingsReader.GetValue throws when the key is absent; the catch below turns
                // that into null.
                AppSettingsReader reader = new AppSettingsReader();
                object obj = reader.GetValue(key, typeof(string));
                return obj as string;
            }
            catch
            {
                // Every failure becomes null, so callers cannot tell a missing key from an empty
                // value.
                return null;
            }
        }
    }
}
