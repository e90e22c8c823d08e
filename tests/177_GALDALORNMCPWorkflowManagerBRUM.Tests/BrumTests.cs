using System;
using GALDALOR.NMCP.WorkflowManager.BRUM;
using Xunit;

namespace GALDALORNMCPWorkflowManagerBRUM.Tests
{
    public class BrumTests
    {
        static LightProjectProxy Proxy(string name, string responsible, string department, string status)
        {
            return new LightProjectProxy(Guid.NewGuid()) { ProjectName = name, Responsible = responsible, Department = department, Status = status };
        }

        [Fact]
        public void FilterProjects_KeepsItemsMatchingEveryFilterAsSubstring()
        {
            var list = new LightProjectsProxy { Proxy("Tanker 12", "ABC", "Machinery", "Completed"), Proxy("Ferry", "ABC", "Machinery", "Ongoing"), Proxy("tanker 7", "XYZ", "Hull", "Completed") };

            var result = LightProject.FilterProjects(list, "TANKER", "All", null, "Complete");

            Assert.Equal(new[] { "Tanker 12", "tanker 7" }, result.ConvertAll(p => p.ProjectName).ToArray());
            Assert.Single(LightProject.FilterProjects(list, "", "xyz", "", ""));
            Assert.Throws<ArgumentNullException>(() => LightProject.FilterProjects(null, "", "", "", ""));
        }

        [Fact]
        public void RemoveDuplicates_TrimsDropsEmptiesAndSorts()
        {
            Assert.Equal(new[] { "a", "b" }, Utilities.RemoveDuplicates(new[] { " b", "a", "b ", "  " }));
        }

        [Fact]
        public void GetSizeString_StepsBy1024()
        {
            Assert.Equal(512.0.ToString("N") + " bytes", Utilities.GetSizeString(512));
            Assert.Equal(1.5.ToString("N") + " kB", Utilities.GetSizeString(1536));
            Assert.Equal(2.0.ToString("N") + " TB", Utilities.GetSizeString(2.0 * 1024 * 1024 * 1024 * 1024));
        }
    }
}
