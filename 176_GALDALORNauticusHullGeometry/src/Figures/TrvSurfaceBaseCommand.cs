/*
 * Supplies shared context-menu behaviour for commands acting on selected Trv surfaces: show and
 * enable checks based on the menu context, an Execute that does nothing by itself, and helpers
 * that map selected graphics objects to surface concepts. GetSelectedSurfaceConceptsSubSurfaces
 * builds on GetSelectedSurfaceConcepts by expanding combined concepts into their sub-surfaces.
 * PublishModelChanged announces a model change for the workspace's current item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// BaseCommand for commands that operates on Trv Surfaces
    /// </summary>
    public abstract class TrvSurfaceBaseCommand : ContextCommandBase
    {
        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
        }

        public override bool IsEnabled(ContextMenuContext context)
        {
            // Enabled whenever one or several Trv surfaces are selected; unlike IsVisible, it
            // ignores the global-model flag.
            return context.AreMultipleTrvSurfacesSelected || context.IsSingleTrvSurfacesSelected;
        }

        public override bool IsVisible(ContextMenuContext context)
        {
            // Even with a Trv surface selection, the command stays hidden in the global model.
            return (context.IsSingleTrvSurfacesSelected || context.AreMultipleTrvSurfacesSelected) && !context.IsGlobalModel;
        }

        protected static List<SurfaceConceptBase> GetSelectedSurfaceConcepts(IEnumerable<GrTrvSurface> selectedGraphicsObjects)
        {
            var surfaces = new List<SurfaceConceptBase>();

            if (selectedGraphicsObjects == null)
            {
                return surfaces;
            }

            foreach (var graphicsObject in selectedGraphicsObjects)
            {
                // Several graphics objects can share one parent surface, so the Contains check
                // keeps each parent once, in first-seen order; three objects on two parents give
                // two entries.
                if (!surfaces.Contains(graphicsObject.TrvSurface.ParentSurface))
                {
                    surfaces.Add(graphicsObject.TrvSurface.ParentSurface);
                }
            }

            return surfaces;
        }

        protected static List<SurfaceConceptBase> GetSelectedSurfaceConceptsSubSurfaces(IEnumerable<GrTrvSurface> selectedGraphicsObjects)
        {
            List<SurfaceConceptBase> surfaces = new List<SurfaceConceptBase>();

            if (selectedGraphicsObjects == null)
            {
                return surfaces;
            }

            // Parents are deduplicated before expansion, so each combined parent adds its
            // sub-surfaces once, but the sub-surfaces themselves are not deduplicated against each
            // other.
            foreach (var surfaceConcept in GetSelectedSurfaceConcepts(selectedGraphicsObjects))
            {
                if (surfaceConcept.IsCombined(out List<SurfaceConceptBase> subSurfaces))
                {
                    surfaces.AddRange(subSurfaces);
                }
                else
                {
                    surfaces.Add(surfaceConcept);
                }
            }

            return surfaces;
        }

        protected static void PublishModelChanged(PluginWorkspace workspace)
        {
            // If CurrentItem is not a CompositeConcept, the as-cast yields null and null is what
            // gets published.
            PluginWorkspace.PublishModelChangedMessage(
                workspace.CurrentItem as CompositeConcept,
                ModelChangeMode.AddItem,
                null,
                null);
        }
    }
}
