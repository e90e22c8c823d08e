using System;
using System.IO;
using System.Xml;
using GALDALOR.BRIX.Basis;
using ConnectionString = GALDALOR.NMCP.Common.Core.ConnectionString;

namespace GALDALOR.NMCP.WorkflowManager.Models
{
    /// <summary>
    /// The offline copy of the workflow projects (NMWMOffline.xml in the roaming data folder), and
    /// whether the workflow database server is this machine.
    /// </summary>
    public static class OfflineService
    {
        private static readonly string _file;

        private static readonly bool _localServer;

        private static readonly XmlDocument _offline = new XmlDocument();

        /// <summary>
        /// Runs once, before first use: creates the roaming data folder and decides the
        /// local-server flag, which is never recomputed.
        /// </summary>
        static OfflineService()
        {
            string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OBBEBEX", "Machinery");
            if (!Directory.Exists(path)) Directory.CreateDirectory(path);
            _file = Path.Combine(path, "NMWMOffline.xml");
            _localServer = InitIsLocalServer();
        }

        private static bool InitIsLocalServer()
        {
            string machineName = Environment.MachineName;
            string server = new ConnectionString(BxContext.GetStringValueFromAppSettings("WorkflowMSSQLConnectionString", "")).ServerName ?? string.Empty;
            // Strips a named-instance suffix: "HOST\SQLEXPRESS" becomes "HOST".
            if (server.Contains("\\"))
                server = server.Substring(0, server.IndexOf("\\"));
            // Any server name containing "local", such as "(local)" or "localhost", is this machine.
            if (server.Contains("local"))
                server = machineName;
            return string.Compare(server, machineName, true) == 0;
        }

        public static bool IsLocalServer
        {
            get { return _localServer; }
        }

        public static bool IsOffline { get; set; }

        public static XmlDocument Offline
        {
            get { return _offline; }
        }

        /// <summary>
        /// Keeps the document unchanged when no offline file exists yet.
        /// </summary>
        public static void Load()
        {
            if (File.Exists(_file))
                _offline.Load(_file);
        }

        /// <summary>
        /// Throws when the document has no root element.
        /// </summary>
        public static void SaveOffline()
        {
            _offline.Save(_file);
        }
    }
}
