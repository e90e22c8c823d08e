using System;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Tests
{
    /// <summary>
    /// The program's workspace, made once for these tests: closing a workspace closes its items' views, whose WPF
    /// classes Mono can't load.
    /// </summary>
    public sealed class AnalysisWorkspace : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "fea-" + Guid.NewGuid().ToString("N"));

        public AnalysisWorkspace()
        {
            var container = ProgramContainer.Get();
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            container.Resolve<IWorkspaceService>().Create("Hull", "V1");
        }

        public void Dispose()
        {
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }
    }

    /// <summary>The tests that share the program's workspace: made once, and run one at a time.</summary>
    [CollectionDefinition("Program workspace")]
    public class ProgramWorkspace : ICollectionFixture<AnalysisWorkspace>
    {
    }

    [Collection("Program workspace")]
    public class FEAnalysisTests
    {
        /// <summary>
        /// An FE analysis as the program adds it to the workspace: under an FE analyses category.
        /// </summary>
        private static FEAnalysis NewAnalysis(out FEAnalyses analyses)
        {
            var workspaces = ProgramContainer.Get().Resolve<IWorkspaceService>();
            var workspace = (PluginWorkspace)workspaces.CurrentWorkspace;
            analyses = workspaces.CreateConcept<FEAnalyses>(workspace);
            var analysis = workspaces.CreateConcept<FEAnalysis>(analyses, "Hold3");
            analysis.GeneralSettings.IsLoading = false;
            return analysis;
        }

        /// <summary>
        /// Job: the cargo hold region chosen for a new analysis gives its model ends the rules' support codes.
        /// </summary>
        [Fact]
        public void ChoosingTheCargoHoldRegionSetsTheRulesSupportCodes()
        {
            var analysis = NewAnalysis(out _);

            analysis.GeneralSettings.CargoHoldRegion = CargoRegionEnum.MidshipCargoArea;

            var bc = analysis.BoundaryConditions;
            Assert.Equal(new[] { "0", "1", "1", "1", "0", "0" }, new[] { bc.IndependentAft.Dx, bc.IndependentAft.Dy, bc.IndependentAft.Dz, bc.IndependentAft.Rx, bc.IndependentAft.Ry, bc.IndependentAft.Rz });
            Assert.Equal("0", bc.IndependentFwd.Rx);
            Assert.Equal("2", bc.LongitudinalFwd.Dy);
            Assert.Equal("1", bc.PointCLFwd.Dx);
            Assert.Equal("1", analysis.GeneralSettings.ModelExtent.region);
        }

        /// <summary>
        /// Moving between two regions neither of which is the foremost hold keeps the codes the user set.
        /// </summary>
        [Fact]
        public void ChangingToAnotherNonForemostRegionKeepsTheUsersCodes()
        {
            var analysis = NewAnalysis(out _);
            analysis.GeneralSettings.CargoHoldRegion = CargoRegionEnum.MidshipCargoArea;
            analysis.BoundaryConditions.IndependentAft.Rx = "0";

            analysis.GeneralSettings.CargoHoldRegion = CargoRegionEnum.AftRegion;

            Assert.Equal("0", analysis.BoundaryConditions.IndependentAft.Rx);
            Assert.Equal(((int)CargoRegionEnum.AftRegion).ToString(), analysis.GeneralSettings.ModelExtent.region);
        }

        /// <summary>
        /// The export reads 30 codes: a code left empty takes the rules' code for the region, a set one is kept.
        /// </summary>
        [Fact]
        public void ExportedCodesFallBackToTheRulesWhereLeftEmpty()
        {
            var bc = NewAnalysis(out _).BoundaryConditions;
            bc.PointCLFwd.Dx = "0";

            string[] codes = bc.ReadDOFValues(false, CargoRegionEnum.AftRegion);

            Assert.Equal(30, codes.Length);
            Assert.Equal("0", codes[24]);
            Assert.Equal("1", codes[9]);
            Assert.Equal("1", bc.ReadDOFValues(true, CargoRegionEnum.AftRegion)[24]);
        }

        /// <summary>
        /// Job: the FE analyses are saved with the workspace and read back with their settings and boundary conditions.
        /// </summary>
        [Fact]
        public void AnalysesAreReadBackFromTheirFile()
        {
            var analysis = NewAnalysis(out FEAnalyses analyses);
            analysis.GeneralSettings.TypeOfModel = "Global model";
            analysis.GeneralSettings.ModelExtent.aft = "#50";
            analysis.GeneralSettings.CargoHoldRegion = CargoRegionEnum.ForwardRegion;
            analysis.BoundaryConditions.NeutralAxis.z = "7.25";

            var stream = new MemoryStream();
            analyses.Save(stream);
            stream.Position = 0;
            var read = (FEAnalyses)new FEAnalysesSerializer().Deserialize(stream);

            var readAnalysis = read.FEAnalysesList.Single();
            Assert.Equal("Global model", readAnalysis.GeneralSettings.TypeOfModel);
            Assert.Equal("#50", readAnalysis.GeneralSettings.ModelExtent.aft);
            Assert.Equal("7.25", readAnalysis.BoundaryConditions.NeutralAxis.z);
            Assert.Equal("1", readAnalysis.BoundaryConditions.IndependentFwd.Rx);
        }
    }
}
