/*
 * Checks that offline workflow templates are read from disk and given new identities. The test
 * points XDG_DATA_HOME at a fresh temporary folder so the template folder resolves beneath it. It
 * writes one workflow dataset there as XML, holding a project info row and a root activity, then
 * reads all templates through WorkflowOfflineBF. The finally block restores the variable and
 * deletes the folder, so later tests see the original setting.
 */
using System;
using System.IO;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Workflow;
using Xunit;

namespace _040_GALDALORBRIX.Tests
{
    public class WorkflowOfflineTests
    {
        [Fact]
        public void TemplatesAreReadFromTheTemplateFolderWithFreshIds()
        {
            string home = Path.Combine(Path.GetTempPath(), "brix-home-" + Guid.NewGuid());
            string old = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", home);
            try
            {
                string folder = FileConfig.GetWorkflowTemplateFolder();
                // Stops the test before it creates or writes anything outside the temporary home.
                Assert.StartsWith(home, folder);
                Directory.CreateDirectory(folder);

                var template = new DSWorkflow();
                DSWorkflow.CProjectInfo pi = template.CProjectInfoTable.NewCProjectInfo();
                pi.C_OID = Guid.NewGuid();
                pi.C_UID = "";
                ProjectInfoDSF.SetAttributesToDefault(pi);
                pi.mName = "Survey";
                template.CProjectInfoTable.AddCProjectInfo(pi);
                DSWorkflow.CActivity root = ActivityDSF.Create(template, null, pi);
                template.WriteXml(Path.Combine(folder, "survey.xml"));

                DSWorkflow templates = new WorkflowOfflineBF(new UserInfo()).GetAllTemplates();

                Assert.Equal(1, templates.CActivityTable.Count);
                DSWorkflow.CActivity read = templates.CActivityTable[0];
                // The copy that is read must carry a new identity, so equal OIDs here would mean
                // the template came back exactly as stored.
                Assert.NotEqual(root.C_OID, read.C_OID);
                Assert.Equal("Survey", read.rCProjectInfo.mName);
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_DATA_HOME", old);
                if (Directory.Exists(home)) Directory.Delete(home, true);
            }
        }
    }
}
