using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Nauticus.FrameTable.Plugin.Utils;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    /// <summary>
    /// The view model of the compartment properties panel. Its "Add bulkheads" button runs
    /// <see cref="AddBulkheadsDialog"/> once the main structural positions have been edited.
    /// </summary>
    public class CompartmentPropertiesView
    {
        /// <summary>
        /// Adds to the current geometry part a transverse bulkhead (an x plane split at the surfaces it crosses, named
        /// after the position) at the frame of every main structural position marked as a bulkhead that has none yet.
        /// </summary>
        public void AddBulkheadsDialog()
        {
            var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>()?.CurrentWorkspace as PluginWorkspace;
            var part = workspace?.CurrentItem as GeometryPartConceptModel;
            var positions = workspace?.Children.OfType<GirdersAndBulkheads>().FirstOrDefault()?.GirderPositions.LocationList;
            if (part == null || positions == null)
                return;

            var names = new HashSet<string>(part.GetDescendantsOfTypeSurface().Select(s => s.Name));
            foreach (var position in positions.Where(p => p.HasBulkhead && !names.Contains(p.DynamicName)))
            {
                CreateSurfaceObjectsIn3DModelCommand.Create(new Global3DModelPlanarSurfaceWizardInput
                {
                    Part = part,
                    Name = position.DynamicName,
                    Axis = EnumCoordinate.X,
                    Position = FrameUtils.FrameToFrameExpression(position.XPosition),
                    SplitAtIntersectingGeometry = SplitOptions.AllSurfaces,
                    FunctionType = EnumSurfaceFunctionType.Bulkhead_BHD_AS
                });
            }
        }
    }
}
