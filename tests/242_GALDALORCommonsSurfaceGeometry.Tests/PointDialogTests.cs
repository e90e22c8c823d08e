using System;
using System.IO;
using System.Linq;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Commons.SurfaceGeometry.Tests
{
    /// <summary>
    /// The curve point dialog of a workspace in the program's container (one workspace: closing one asks the WPF
    /// application, which Mono can't load).
    /// </summary>
    public class PointDialogTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "surfacegeometry-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            PluginServiceConfig.RunSilent = false;
            if (Directory.Exists(root)) Directory.Delete(root, true);
        }

        [Fact]
        public void PointOnCurveAtAxisValue_ListsTheWorkspaceCurvesAndDefinesThePoint()
        {
            var container = ProgramContainer.Get();
            PluginServiceConfig.RunSilent = true;
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = root;
            var workspaces = container.Resolve<IWorkspaceService>();
            workspaces.Create("Hull", "V1");
            var part = CreateGeometryPartCommand.Create("Hull form");
            var keel = part.CreateCurveConcept("Keel");

            var dialog = new CurveAxisPointDefinitionViewModel(workspaces)
            {
                AxisType = EnumIntersectPlane.X,
                AxisAsign = EnumIntersectAsign.GreaterThan,
                AxisValue = 12.0
            };
            dialog.Curve = dialog.Curves.Single();
            var definition = (CurveAxisPointDefinition)dialog.CreatePointDefinition();
            dialog.InitializePointDefinition(definition);

            Assert.Same(keel, definition.Curve.Value);
            Assert.Equal(EnumIntersectPlane.X, definition.AxisType);
            Assert.Equal(12.0, definition.AxisValue.ValueInMeter, 9);
            Assert.Equal(keel.ScriptableName + "/X=12", dialog.Condition);
        }
    }
}
