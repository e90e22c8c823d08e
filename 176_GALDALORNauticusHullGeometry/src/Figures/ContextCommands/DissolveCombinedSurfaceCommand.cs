/*
 * Context-menu command that splits the combined surfaces behind the selected transverse surfaces
 * back into their parts. IsVisible and IsEnabled map the selected figures to surface concepts and
 * offer the entry when at least one concept passes
 * CreateSurfaceObjectsIn3DModelCommand.CanDissolveCombinedSurface. Execute hands the selection to
 * Split, which runs every split inside one undo scope of the current plugin workspace. A
 * model-changed notice is published only when some surface was actually split, and the selection
 * is refreshed afterwards.
 */
using GALDALOR.Commons.ModelCore;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GuiLabs.Undo;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using DynamicGeometry;
using GALDALOR.Nauticus.HullGeometry.UI;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.Commands;

using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.HullGeometry.ViewModel;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class DissolveCombinedSurfaceCommand : TrvSurfaceBaseCommand
    {
        public override string DisplayTitle { get { return "Dissolve panel"; } }

        public override bool IsEnabled(ContextMenuContext context)
        {
            List<SurfaceConceptBase> surfaceConceptBases = GetSelectedSurfaceConcepts(context.SelectedTrvSurfaces);
            if (surfaceConceptBases.Count > 0)
                return surfaceConceptBases.Any(p => CreateSurfaceObjectsIn3DModelCommand.CanDissolveCombinedSurface(p));
            return false;
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            List<SurfaceConceptBase> surfaceConceptBases = GetSelectedSurfaceConcepts(context.SelectedTrvSurfaces);
            // Unlike IsEnabled, visibility also requires the base-class visibility check to pass.
            if (base.IsVisible(context) && surfaceConceptBases.Count > 0)
                return surfaceConceptBases.Any(p => CreateSurfaceObjectsIn3DModelCommand.CanDissolveCombinedSurface(p));
            return false;
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // Runs only when one or more transverse surfaces are selected; otherwise nothing
            // happens, not even the selection refresh.
            if (!context.AreMultipleTrvSurfacesSelected && !context.IsSingleTrvSurfacesSelected)
                return;

            if (Split(context.SelectedTrvSurfaces))
                PublishModelChanged(context.Workspace);

            context.UpdateSelection();
        }

        private static bool Split(IEnumerable<GrTrvSurface> selectedTrvSurfaces)
        {
            var ws = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

            if (ws == null)
                return false;

            bool isSplit = false;
            List<SurfaceConceptBase> allSurfaceConceptsSpawned = default(List<SurfaceConceptBase>);
            try
            {
                // All splits share one undo scope, so they form a single undoable step; Complete
                // is reached only if no split throws.
                using (UndoTransactionScope t = ws.BeginUndoScope())
                {
                    MouseCursor.SetBusyState();
                    
                    foreach (var surface in GetSelectedSurfaceConcepts(selectedTrvSurfaces))
                    {
                        // The result of each call is OR-ed into isSplit, so one successful split
                        // among several selected surfaces is enough for Split to return true.
                        if (CreateSurfaceObjectsIn3DModelCommand.TrySplitSurface(surface, out allSurfaceConceptsSpawned, false))
                            isSplit = true;
                    }

                    t.Complete();
                }
            }
            catch (Exception exception)
            {
                // Any exception is logged and reported as false, so Execute publishes no model
                // change in that case.
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to explode surfaces", exception);
                return false;
            }

            if (isSplit)
                return true;

            return false;
        }
    }
}
