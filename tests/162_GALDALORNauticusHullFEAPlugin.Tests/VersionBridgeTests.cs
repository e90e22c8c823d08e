/*
 * Checks that FEManagerVersionBridge.BCData hands over an analysis's boundary conditions as a
 * tuple: model extents, the cargo region as an int, the neutral axis and end beam numbers with
 * empty entries replaced by their defaults, and the support codes as ints. The analysis is created
 * in the shared program workspace.
 */
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Obrezo.Hull.FEAPlugin.Model;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Tests
{
    /// <summary>
    /// Tests in one xUnit collection do not run in parallel, so they take turns with the shared
    /// program workspace.
    /// </summary>
    [Collection("Program workspace")]
    public class VersionBridgeTests
    {
        /// <summary>
        /// Job: the FE loads tool reads the analysis's boundary conditions through the bridge: the model extents, the
        /// hold region, the neutral axis and end beam (an empty entry taking its default) and the 30 support codes.
        /// </summary>
        [Fact]
        public void TheLoadsToolReadsTheAnalysisBoundaryConditions()
        {
            var workspaces = ProgramContainer.Get().Resolve<IWorkspaceService>();
            var analyses = workspaces.CreateConcept<FEAnalyses>((PluginWorkspace)workspaces.CurrentWorkspace);
            var analysis = workspaces.CreateConcept<FEAnalysis>(analyses, "Hold5");
            analysis.GeneralSettings.IsLoading = false;
            analysis.GeneralSettings.CargoHoldRegion = CargoRegionEnum.MidshipCargoArea;
            var bc = analysis.BoundaryConditions;
            // The empty y should come out as its default 0, the first number checked below.
            bc.NeutralAxis.y = "";
            bc.NeutralAxis.yDefault = "0";
            bc.NeutralAxis.z = "7.25";
            // The empty MoI should come out as its default 812.5, the third number checked below.
            bc.EndBeamProperty.MoI = "";
            bc.EndBeamProperty.MoIDefault = "812.5";
            bc.EndBeamProperty.Area = "3.5";
            bc.IndependentFwd.Dz = "";

            var data = new FEManagerVersionBridge(analysis).BCData();

            Assert.Equal(analysis.GeneralSettings.ModelExtent.aft, data.Item1[0]);
            Assert.Equal((int)CargoRegionEnum.MidshipCargoArea, data.Item2);
            // Item3 starts with y, z, MoI and Area in that order: 0 and 812.5 from defaults, 7.25
            // and 3.5 as typed.
            Assert.Equal(new[] { 0, 7.25, 812.5, 3.5 }, data.Item3.Take(4));
            // The codes must match the analysis's own ReadDOFValues strings for the same region,
            // parsed as ints and kept in order.
            Assert.Equal(bc.ReadDOFValues(false, CargoRegionEnum.MidshipCargoArea).Select(int.Parse), data.Item4);
            Assert.Equal(30, data.Item4.Length);
        }
    }
}
