/*
 * Builds a log4net configuration in memory and applies it. Settings read from the machinery config
 * give the level, folder, maximum size and backup count; each passes through a property that
 * replaces an invalid or empty value with a default. The configuration defines one rolling file
 * appender, with a root element and a named logger element both pointing to it. GetLoggerFile
 * reports the path of the first rolling file appender the repository holds, or an empty string
 * when there is none.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using log4net.Appender;
using log4net.Config;
using log4net.Repository.Hierarchy;
using log4net;
using log4net.Core;

namespace GALDALOR.NMCP.Common.Core
{
    public static class LoggerConfigure
    {
        #region Private Fields

        /// <summary>
        /// Raw setting values. The property getters overwrite them with defaults or a rooted path,
        /// and every build reads them fresh from the config.
        /// </summary>
        private static string _logLevel;
        private static string _logFolder;
        private static string _logMaxSize;
        private static string _logMaxBackups;
        private const string _defaultLogLevel = "all";
        private const string _defaultLogFolder = "Logs";
        private const string _defaultLogMaxBackups = "100";
        private const string _defaultLogMaxSize = "10MB";
        /// <summary>
        /// Text inside single quotes is literal, so each file name is the quoted prefix, the
        /// yyyyMMdd date and the .log suffix.
        /// </summary>
        private const string _logFilenamePattern = "'NMCP_'yyyyMMdd'.log'";

        #endregion

        #region Methods

        /// <summary>
        /// Configure NMCP log framework.
        /// </summary>
        public static void Configure()
        {
            // Saves the XDocument into a stream and reloads it as an XmlDocument because the
            // configurator is given an XmlElement.
            var stream = new MemoryStream();
            var xmlDocument = new XmlDocument();
            var xmlTree = GetConfigurationTree();
            xmlTree.Save(stream);
            // Rewinds after Save; without this, loading would start at the end of the stream and
            // find no content.
            stream.Seek(0, SeekOrigin.Begin);
            xmlDocument.Load(stream);
            XmlConfigurator.Configure(xmlDocument.DocumentElement);
            stream.Close();
        }

        /// <summary>
        /// Returns the path of the NMCP log file.
        /// </summary>
        /// <returns>File Path and name</returns>
        public static string GetLoggerFile()
        {
            var appender = LogManager.GetRepository().GetAppenders()
                .OfType<RollingFileAppender>().FirstOrDefault();
            if (appender != null)
            {
                var filePath = appender.File;
                // A relative appender path is resolved against the data folder, matching how
                // LogFolder builds it.
                return Path.IsPathRooted(filePath)
                    ? filePath
                    : Path.Combine(FileVisitor.GetNMCPDataPath(), filePath);
            }

            // FileAppender is not configured in log4net
            return string.Empty;
        }

        /// <summary>
        /// Re-reads the four settings on each call, then builds the log4net element with a root
        /// element, an NMCPLogger element and one appender. The property getters run during this
        /// build, so validation and defaulting happen here.
        /// </summary>
        private static XDocument GetConfigurationTree()
        {
            _logLevel = ConfigurationHelper.GetAppSettingFromMachineryConfig("LogLevel");
            _logFolder = ConfigurationHelper.GetAppSettingFromMachineryConfig("LogFolder");
            _logMaxSize = ConfigurationHelper.GetAppSettingFromMachineryConfig("LogMaxSize");
            _logMaxBackups = ConfigurationHelper.GetAppSettingFromMachineryConfig("LogMaxBackups");

            XDocument configTree = new XDocument();
            XElement root = new XElement("log4net");

            #region Ouput options

            XElement rootNode = new XElement("root");
            // The root level is always ALL; the configured level is applied only to the NMCPLogger
            // element.
            AddParameters(ref rootNode, "level", "value", "ALL");
            AddParameters(ref rootNode, "appender-ref", "ref", "NMCPAppender");
            root.Add(rootNode);

            XElement levelNode = new XElement("NMCPLogger");
            AddParameters(ref levelNode, "level", "value", LogLevel);
            AddParameters(ref levelNode, "appender-ref", "ref", "NMCPAppender");
            root.Add(levelNode);
            #endregion

            #region FormattedAppenders
            XElement fileAppender = new XElement("appender");
            AddAttributes(ref fileAppender, "name", "NMCPAppender", "type", "log4net.Appender.RollingFileAppender,log4net");
            // The File parameter gets the folder path with a trailing backslash; with
            // StaticLogFileName false, the DatePattern supplies the file name.
            AddParameters(ref fileAppender, "param", "name", "File", "value", LogFolder);
            AddParameters(ref fileAppender, "param", "name", "AppendToFile", "value", "true");
            AddParameters(ref fileAppender, "param", "name", "MaxSizeRollBackups", "value", LogMaxBackups.ToString());
            AddParameters(ref fileAppender, "param", "name", "maximumFileSize", "value", LogMaxSize);
            AddParameters(ref fileAppender, "param", "name", "StaticLogFileName", "value", "false");
            AddParameters(ref fileAppender, "param", "name", "RollingStyle", "value", "Composite");
            AddParameters(ref fileAppender, "param", "name", "DatePattern", "value", _logFilenamePattern);

            XElement layouts = new XElement("layout");
            AddAttributes(ref layouts, "type", "log4net.Layout.PatternLayout,log4net");
            AddParameters(ref layouts, "param",
                "name", "Header", "value", "\n---Start logging session---\n");
            AddParameters(ref layouts, "param",
                "name", "Footer", "value", "\n---End logging session---\n");
            AddParameters(ref layouts, "param",
                "name", "ConversionPattern", "value", "%d [%t] %-5p %c line[%L] - %m%n");
            fileAppender.Add(layouts);

            root.Add(fileAppender);
            #endregion

            configTree.Add(root);
            return configTree;
        }

        /// <summary>
        /// Treats the arguments as name/value pairs: ("name","A","type","B") adds two attributes.
        /// An odd count throws before anything is added.
        /// </summary>
        private static void AddAttributes(ref XElement element, params string[] attributes)
        {
            if (attributes != null)
            {
                if (attributes.Length % 2 != 0)
                {
                    throw new System.Exception("Key Value pairs are not complete.");
                }
            }
            for (int i = 0; i < attributes.Length / 2; i++)
            {
                element.Add(new XAttribute(attributes[2 * i], attributes[2 * i + 1]));
            }
        }

        /// <summary>
        /// Adds one child element carrying the given pairs; for example ("level","value","ALL")
        /// adds a level element with value="ALL".
        /// </summary>
        private static void AddParameters(ref XElement parent, string elementName, params string[] args)
        {
            XElement attributeElement = new XElement(elementName);
            AddAttributes(ref attributeElement, args);
            parent.Add(attributeElement);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Accepts a level whose name matches an enum member, ignoring case. Otherwise it stores
        /// "all", which is not checked against the enum. The value is returned in upper case, so
        /// "warning" becomes "WARNING".
        /// </summary>
        private static string LogLevel
        {
            get
            {
                // if not assigned or assigned to invalid level then set default level to ALL
                if (string.IsNullOrEmpty(_logLevel) || !(IsLogLevelSupported(_logLevel)))
                {
                    _logLevel = _defaultLogLevel;
                }
                return _logLevel.ToUpper();
            }
        }

        private static bool IsLogLevelSupported(string level)
        {
            string[] levelNames = System.Enum.GetNames(typeof(SupportedLogLevels));
            foreach (string name in levelNames)
            {
                if (string.Compare(name, level, true) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Empty falls back to "Logs". A relative folder is rooted under the data path and stored
        /// back in the field. A backslash is always appended.
        /// </summary>
        public static string LogFolder
        {
            get
            {
                if (string.IsNullOrEmpty(_logFolder))
                {
                    _logFolder = _defaultLogFolder;
                }
                if (!Path.IsPathRooted(_logFolder))
                {
                    _logFolder = Path.Combine(FileVisitor.GetNMCPDataPath(), _logFolder);
                }

                return _logFolder + @"\";
            }
        }

        static string LogMaxSize
        {
            get
            {
                // Accepts digits 1–9, an optional decimal part and a KB or MB suffix, such as
                // "15MB" or "2.5KB". The match is case-sensitive, so "15mb" falls back to the
                // default.
                if (string.IsNullOrEmpty(_logMaxSize) || !IsValidSizePattern(_logMaxSize))
                {
                    _logMaxSize = _defaultLogMaxSize;
                }
                return _logMaxSize.ToUpper();
            }
        }

        static string LogMaxBackups
        {
            get
            {
                // Only a plain digit string is kept; "-1" or "ten" becomes "100".
                if (string.IsNullOrEmpty(_logMaxBackups) || !Regex.IsMatch(_logMaxBackups, @"^\d+$"))
                {
                    _logMaxBackups = _defaultLogMaxBackups;
                }
                return _logMaxBackups;
            }
        }

        static bool IsValidSizePattern(string size)
        {
            string pattern = "^[1-9]+(\\.\\d+)?[KM]B$";
            return Regex.IsMatch(size, pattern);
        }

        #endregion

        #region Nested Class / Enumeration
        /// <summary>
        /// Names used only by the case-insensitive level check.
        /// </summary>
        private enum SupportedLogLevels
        {
            Debug,
            Info,
            Warning,
            Error,
            Trace,
            Fatal,
            Off
        }
        #endregion
    }
}
