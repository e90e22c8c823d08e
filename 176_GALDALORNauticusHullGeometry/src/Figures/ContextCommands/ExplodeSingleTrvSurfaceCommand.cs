/*
 * Context-menu command that explodes the surface concepts behind the selected transverse surfaces.
 * IsEnabled offers it when at least one selected concept passes
 * CreateSurfaceObjectsIn3DModelCommand.CanExplode, and visibility is left to the base class.
 * Execute hands the selection to Explode, which runs every explosion in one undo scope of the
 * current plugin workspace. It then publishes a model-changed notice only if some surface
 * exploded, and refreshes the selection.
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
using GALDALOR.Nauticus.HullGeometry.ViewModel;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class ExplodeSingleTrvSurfaceCommand : TrvSurfaceBaseCommand
    {
        public override string DisplayTitle { get { return "Explode"; } }

        public override bool IsEnabled(ContextMenuContext context)
        {
            List<SurfaceConceptBase> surfaceConceptBases = GetSelectedSurfaceConcepts(context.SelectedTrvSurfaces);
            if (surfaceConceptBases.Count > 0)
                return surfaceConceptBases.Any(p => CreateSurfaceObjectsIn3DModelCommand.CanExplode(p));
            return false;
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            // Nothing happens, not even the selection refresh, unless one or more transverse
            // surfaces are selected.
            if (!context.AreMultipleTrvSurfacesSelected && !context.IsSingleTrvSurfacesSelected)
                return;

            if (Explode(context.SelectedTrvSurfaces))
                PublishModelChanged(context.Workspace);

            context.UpdateSelection();
        }

        private static bool Explode(IEnumerable<GrTrvSurface> selectedTrvSurfaces)
        {
            // Without a current PluginWorkspace there is no undo scope to run in, so Explode
            // reports false.
            var ws = ServiceContainer.Current.Resolve<GALDALOR.Commons.Plugin.Service.IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

            if (ws == null)
                return false;

            bool isSplit = false;
            List<SurfaceConceptBase> allSurfaceConceptsSpawned = default;
            try
            {
                using (UndoTransactionScope t = ws.BeginUndoScope())
                {
                    MouseCursor.SetBusyState();
                    
                    foreach (var surface in GetSelectedSurfaceConcepts(selectedTrvSurfaces))
                    {
                        // Any success sets isSplit, so one exploded surface among the selection
                        // makes Explode return true; Complete is skipped if a call throws.
                        if (CreateSurfaceObjectsIn3DModelCommand.TryExplodeSurface(surface, out allSurfaceConceptsSpawned))
                            isSplit = true;
                    }

                    t.Complete();
                }
            }
            catch (Exception exception)
            {
                // Exceptions are logged and turned into false, so no model change is published.
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to explode surfaces", exception);
                return false;
            }

            if (isSplit)
                return true;

            return false;
        }
    }
}
