/*
 * Splits the selected transverse surfaces through CreateSurfaceObjectsIn3DModelCommand. The entry
 * is enabled only when at least one surface concept is selected and every one of them passes
 * CanSplitSurface. Execute runs all splits inside one undo scope of the current plugin workspace.
 * It publishes a model change only when at least one surface was split, and it refreshes the
 * selection whenever the selection check passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
  public class SplitSingleTrvSurfaceCommand : TrvSurfaceBaseCommand
  {
    public override string DisplayTitle
    {
      get { return "Split"; }
    }

    public override bool IsEnabled(ContextMenuContext context)
    {
      var surfaceConcepts = GetSelectedSurfaceConcepts(context.SelectedTrvSurfaces);
      return surfaceConcepts.Count > 0 && surfaceConcepts.All(CreateSurfaceObjectsIn3DModelCommand.CanSplitSurface);
    }

    public override void Execute(ContextMenuContext context, RoutedEventArgs args)
    {
      if (!context.AreMultipleTrvSurfacesSelected && !context.IsSingleTrvSurfacesSelected)
        return;

      if (Split(context.SelectedTrvSurfaces))
        PublishModelChanged(context.Workspace);

      context.UpdateSelection();
    }

    private static bool Split(IEnumerable<GrTrvSurface> selectedTrvSurfaces)
    {
      var workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
      var workspace = workspaceService.CurrentWorkspace as PluginWorkspace;
      // Without a plugin workspace nothing is split and false is returned.
      if (workspace == null)
        return false;

      var split = false;
      List<SurfaceConceptBase> newSurfaceObjects = null;
      try
      {
        // All splits share one undo scope, and Complete is reached only if no exception is thrown
        // inside it.
        using (var scope = workspace.BeginUndoScope())
        {
          MouseCursor.SetBusyState();

          var surfaceConcepts = GetSelectedSurfaceConcepts(selectedTrvSurfaces);
          foreach (var surfaceConcept in surfaceConcepts)
          {
            // Any single successful split makes the result true, and surfaces that fail to split
            // are passed over.
            if (CreateSurfaceObjectsIn3DModelCommand.TrySplitSurface(surfaceConcept, out newSurfaceObjects, false))
              split = true;
          }
          scope.Complete();
        }
      }
      catch (Exception ex)
      {
        // An exception is logged as a warning and reported as false, so no model change is
        // published.
        LogService.Warning(Constants.LogServiceModellingCategory, "Failed to explode surfaces", ex, true, false, false, null);
        return false;
      }

      return split ? true : false;
    }
  }
}
