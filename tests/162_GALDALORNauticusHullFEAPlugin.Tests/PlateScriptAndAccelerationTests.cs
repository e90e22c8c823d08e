using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Hull.FEAPlugin.Helpers;
using GALDALOR.Nauticus.Hull.FEAPlugin.Model;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;
using OBBEBEX.One.Geometry;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.Tests
{
    public class PlateScriptAndAccelerationTests
    {
        /// <summary>
        /// The script's property call takes "is not watertight" as its seventh argument: a watertight plate passes false.
        /// </summary>
        [Fact]
        public void AWatertightPlateIsNotGivenTheNonWatertightPermeability()
        {
            var text = new MemoryStream();
            var txtStream = new StreamWriter(text);

            new GenieJsHelper().AssignPropertiesToPlate(txtStream, new Point3D(10, 2, 5), "Th_12", "Mat_AH32", "Deck", "_NH_plate0", true, false);
            txtStream.Flush();

            string line = System.Text.Encoding.UTF8.GetString(text.ToArray()).Trim();
            Assert.StartsWith("FindPlateAndAssignProperties(", line);
            Assert.EndsWith(",false, false);", line);
        }

        /// <summary>
        /// Values the user typed for user specified accelerations are back when the user returns to that choice.
        /// </summary>
        [Fact]
        public void TypedUserAccelerationsSurviveSwitchingToRuleAndBack()
        {
            var vm = new HeavyUnitLoadAccelerationViewModel();
            string rule = vm.AccelerationFromOptions[0], user = vm.AccelerationFromOptions[2];
            vm.SetRuleLoadAccelerationForCurrentCog(1, 2, 3);
            vm.AccelerationType = user;
            vm.AccelerationX = 0.5;
            vm.AccelerationY = -1.5;
            vm.AccelerationZ = 9.81;

            vm.AccelerationType = rule;
            vm.AccelerationType = user;

            Assert.Equal(new[] { 0.5, -1.5, 9.81 }, new[] { vm.AccelerationX, vm.AccelerationY, vm.AccelerationZ });
        }
    }

    [Collection("Program workspace")]
    public class AnalysisBrowserNodeTests
    {
        /// <summary>
        /// The browser tree of an analysis is built in a workspace that holds no ship data, leaving out the hatch covers.
        /// </summary>
        [Fact]
        public void TheBrowserNodeIsBuiltWithoutShipData()
        {
            var workspaces = ProgramContainer.Get().Resolve<IWorkspaceService>();
            var workspace = (PluginWorkspace)workspaces.CurrentWorkspace;
            Assert.Empty(workspace.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>());
            var analyses = workspaces.CreateConcept<FEAnalyses>(workspace);
            var analysis = workspaces.CreateConcept<FEAnalysis>(analyses, "Hold7");
            analysis.GeneralSettings.IsLoading = false;

            var node = analysis.GetBrowserNode();

            Assert.DoesNotContain(node.Children, child => child.Name == "Hatch covers");
        }
    }
}
