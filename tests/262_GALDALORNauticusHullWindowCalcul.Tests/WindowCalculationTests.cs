using System;
using System.IO;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Helpers;
using GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Model;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.Tests
{
    /// <summary>
    /// An open workspace of the program with the window calculation plugin initialized (it registers how a window part
    /// is stored); closing a workspace asks the WPF application, so the tests share it.
    /// </summary>
    public class OpenWorkspace : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "window-calc-" + Guid.NewGuid().ToString("N"));

        public OpenWorkspace()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            new WindowCalculationsPlugin().Initialize(container);
            Service = container.Resolve<IWorkspaceService>();
            Service.Create("Hull", "V1");
        }

        public IWorkspaceService Service { get; }

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
    }

    /// <summary>
    /// A window calculation added as the ribbon's New command adds it, its windows, and its rule sets: each rule set
    /// keeps the whole calculation, stored when another one is chosen and loaded back when it is chosen again.
    /// </summary>
    public class WindowCalculationTests : IClassFixture<OpenWorkspace>
    {
        private readonly OpenWorkspace workspace;

        public WindowCalculationTests(OpenWorkspace workspace)
        {
            this.workspace = workspace;
        }

        private WindowPart NewWindowCalculation(string name)
        {
            var part = workspace.Service.CreateConcept<WindowPart>(workspace.Service.CurrentWorkspace as PluginWorkspace, name);
            part.Name = name;
            new WindowData(part, part.Name);
            return part;
        }

        [Fact]
        public void NewCalculation_IsAnItemOfTheWorkspace_InItsDefaultRuleSet_AndTakesWindows()
        {
            var part = NewWindowCalculation("W1");
            var data = part.WindowDataChild;
            data.WindowCalcDataList.Add(new WindowCalcData { WindowId = 1, Tier = Tier.GetTierFromList(Tier.ETier.Tier2) });

            Assert.Contains(part, workspace.Service.CurrentWorkspace.Items);
            Assert.Equal("W1", data.WindowId);
            Assert.Equal("Default", data.RuleSetEntry.Name);
            Assert.Equal(2, Assert.Single(data.WindowCalcDataList).ITier);
            Assert.True(data.CalcModel.IsEnabled());
        }

        [Fact]
        public void RuleSets_KeepEachTheirOwnValues_WhenSwitchedBetween()
        {
            var part = NewWindowCalculation("W2");
            var data = part.WindowDataChild;
            ((PluginWorkspace)workspace.Service.CurrentWorkspace).CurrentItem = part;
            data.HN = 2.0;
            data.WindowCalcDataList.Add(new WindowCalcData { WindowId = 1, PManual = 25 });

            // Create: the calculation is stored in the rule set shown, the new one starts as its copy and is shown
            data.RuleSetEntry.DataSet = part.WorkSpace2DataSetString();
            data.RuleSetEntryList.Add(new RuleSetEntry { Name = "Rule Set 1", Description = "Rule Set 1", DataSet = data.RuleSetEntry.DataSet });
            data.SetRuleSetEntryWithoutRefresh(data.RuleSetEntryList[1]);
            part.DataSetString2Workspace(data, 1);
            data.HN = 5.0;
            data.WindowCalcDataList[0].PManual = 40;

            // back to Default: the values of Rule Set 1 are stored in it, Default's are loaded
            data.RuleSetEntry.DataSet = part.WorkSpace2DataSetString();
            part.DataSetString2Workspace(data, 0);
            Assert.Equal(("Default", 2.0, 25.0), (data.RuleSetEntry.Name, data.HN, data.WindowCalcDataList[0].PManual));

            part.DataSetString2Workspace(data, 1);
            Assert.Equal(("Rule Set 1", 5.0, 40.0), (data.RuleSetEntry.Name, data.HN, data.WindowCalcDataList[0].PManual));
            Assert.Equal(2, data.RuleSetEntryList.Count);
        }

        [Fact]
        public void DeletingAnotherCalculation_RemovesItFromTheWorkspace()
        {
            var w3 = NewWindowCalculation("W3");
            var w4 = NewWindowCalculation("W4");

            w3.DeleteWindowCalculations(w4);

            Assert.DoesNotContain(w4, workspace.Service.CurrentWorkspace.Items);
            Assert.Contains(w3, workspace.Service.CurrentWorkspace.Items);
        }
    }
}
