/*
 * Unit tests for several WorkflowManager.Win pieces: the licence and add-calculation view models,
 * Workflow's calculation activation and private server check, ActiveCalculation's write-back of an
 * offline file, and ConnectionStringCryptor's detection of encrypted strings. Tests that change
 * process-wide state restore it in finally: ServiceContainer.Current, the explorer's calculation
 * tag and XDG_CONFIG_HOME. Two small fakes stand in for the explorer controller and the service
 * container.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using System.Xml;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Security;
using GALDALOR.NMCP.WorkflowManager.BL;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Win.ViewModel;
using GALDALOR.NMCP.WorkflowManager.Win.ViewModels;
using Xunit;

namespace GALDALOR.NMCP.WorkflowManager.Win.Tests
{
    public class WorkflowManagerWinTests
    {
        [Fact]
        public void MultiUserLicence_ReadsServerClientFlagInOrder_AndNeedsAllThree()
        {
            // Entries are trimmed, so " srv01 " becomes "srv01" and " True" becomes "True".
            var vm = new MultiUserLicenceViewModel(new List<string> { " srv01 ", "pc7", " True" });
            Assert.Equal("srv01", vm.ServerName);
            Assert.Equal("pc7", vm.ClientName);
            Assert.Equal("True", vm.IsMutliUser);

            // With fewer than three entries, or with null, the fields stay empty instead of being
            // partly filled.
            var partial = new MultiUserLicenceViewModel(new List<string> { "srv01", "pc7" });
            Assert.Equal(string.Empty, partial.ServerName);
            Assert.Equal(string.Empty, new MultiUserLicenceViewModel(null).ClientName);
        }

        [Fact]
        public void AddCalculation_StatusNameRaisesStatusChange_OnlyForKnownStatus()
        {
            var vm = new AddCalculationViewModel();
            var seen = new List<CalculationStatus>();
            vm.CalculationStatusChanged += seen.Add;
            Assert.False(vm.IsDirty);

            // Setting the same status twice raises the event once, and an unknown name raises
            // nothing, so exactly one NotOK is seen.
            vm.Status = "NotOK";
            vm.Status = "NotOK";
            vm.Status = "no such status";

            Assert.Equal(CalculationStatus.NotOK, Assert.Single(seen));
            Assert.True(vm.IsDirty);
        }
    
        private class Controller : IExplorerController
        {
            /// <summary>
            /// Records each OID passed to either activation method, null included.
            /// </summary>
            public readonly List<string> Activated = new List<string>();
            public void ActivateCalculation(string calcOID = null) => Activated.Add(calcOID);
            public Task ActivateCalculationAsync(string calcOID = null) { Activated.Add(calcOID); return Task.FromResult(0); }
            public void CloseLastActiveCalculation() { }
            public void DisableCommonWork() { }
        }

        private class Container : IContainerFacade
        {
            public object Service;
            /// <summary>
            /// The as cast gives the stored service when it implements T and null otherwise.
            /// </summary>
            public T GetObject<T>() where T : class => Service as T;
            public T GetObject<T>(IEnumerable<object> parameters) where T : class => Service as T;
            public T GetObject<T>(IDictionary<string, object> parameters) where T : class => Service as T;
        }

        [Fact]
        public void ActivateXmlCalculation_QueuesItOnExplorerTag_AndAsksExplorerToActivate()
        {
            var controller = new Controller();
            var saved = ServiceContainer.Current;
            ServiceContainer.Current = new Container { Service = controller };
            try
            {
                var tag = new CalculationTag(null);
                // Makes this tag the explorer's current one; it is cleared again in finally.
                ExplorerService.SetCalculationTag(tag);
                var xml = new XmlDocument().CreateElement("Calculation");

                // The XML element should be queued on the tag, and ActivateCalculation should be
                // called once with no OID.
                Workflow.ActivateCalculationActivity("any", xml);

                Assert.Same(xml, Assert.Single(tag.CalculationList));
                Assert.Null(Assert.Single(controller.Activated));
            }
            finally
            {
                ServiceContainer.Current = saved;
                ExplorerService.SetCalculationTag(null);
            }
        }

        [Fact]
        public void OfflineCalculation_ChangedInItsTool_IsStoredBackToItsOfflineFile()
        {
            // The application data folder is a fresh one; the "tool" is a script that edits its own file. Mono starts
            // a program by its path with each backslash turned to '/', so a link there leads to the copy that is watched.
            var saved = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            // A fresh temporary root; under Mono, XDG_CONFIG_HOME decides where ApplicationData
            // points, here root/cfg.
            var root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString())).FullName;
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(root, "cfg"));
            try
            {
                var appData = Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData)).FullName;
                var oid = Guid.NewGuid().ToString();
                // On Unix the backslashes are ordinary characters, so this is a single file in
                // appData whose name contains them.
                var stored = Path.Combine(appData, "MELVENIX\\Machinery\\" + oid + ".bin");
                // The script sleeps one second, appends the line "edited" to its own file ($0),
                // then exits.
                File.WriteAllText(stored, "#!/bin/sh\nsleep 1\necho edited >> \"$0\"\nexit\n");
                Process.Start("chmod", "+x \"" + stored + "\"").WaitForExit();
                var watched = PathUtility.GetDataPath() + "\\" + oid + "\\calc.sh";
                Directory.CreateDirectory(Path.GetDirectoryName(watched.Replace('\\', '/')));
                // ln -s makes the slash-separated path a link to the backslash-named file, so
                // starting the program by the slash path runs the watched copy.
                Process.Start("ln", "-s \"" + watched + "\" \"" + watched.Replace('\\', '/') + "\"").WaitForExit();
                var xml = new XmlDocument().CreateElement("Calculation");
                xml.SetAttribute("ToolType", "Excel");
                xml.SetAttribute("OID", oid);
                xml.SetAttribute("FileName", "calc.sh");

                // The asserts read the stored file straight after the constructor returns, so
                // copying out, running the tool and storing the result back must all finish inside
                // it.
                new ActiveCalculation(xml);

                Assert.EndsWith("edited\n", File.ReadAllText(stored));
                // GetAttribute returns an empty string for a missing attribute, so this passes
                // whether IsActive was removed or never set.
                Assert.Equal("", xml.GetAttribute("IsActive"));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", saved);
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ServerCheck_DropsThePortOfAServerGivenAsNameCommaPort()
        {
            // IsServerAlive is private and static, so it is reached by reflection.
            var isServerAlive = typeof(Workflow).GetMethod("IsServerAlive", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            // "(LOCAL)" is taken as alive without a lookup, so only the port suffix is under test.
            Assert.True((bool)isServerAlive.Invoke(null, new object[] { "(LOCAL),1444" }));
        }

        [Fact]
        public void EfConnectionString_CountsAsEncryptedOnlyWhenItDecrypts()
        {
            const string plain = "Data Source=srv;Initial Catalog=nmcp;Integrated Security=True";
            // The round trip shows that the encrypted form is recognised and decrypts back to
            // plain.
            var encrypted = new ConnectionStringCryptor(plain, CryptorEnum.AES).Encrypt();

            Assert.True(new ConnectionStringCryptor(encrypted, CryptorEnum.AES).IsEncrypted);
            Assert.Equal(plain, new ConnectionStringCryptor(encrypted, CryptorEnum.AES).ConnectionString);
            // A plain string is not encrypted under either the AES or the Sql mode.
            Assert.False(new ConnectionStringCryptor(plain, CryptorEnum.AES).IsEncrypted);
            Assert.False(new ConnectionStringCryptor(plain, CryptorEnum.Sql).IsEncrypted);
        }
    }
}
