/*
 * Assigns the selected transverse surfaces to new scantlings panels. Execute first requires at
 * least one selected transverse surface, and Combine then creates the panels. On success, the
 * model change is published, the selection is refreshed, and any newly created surface that
 * Combine chose is published as the new selection. If any selected surface has a combined parent,
 * the work is split into several groups with one panel each; otherwise all surfaces go into one
 * panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Nauticus.HullGeometry.Figures.ContextCommands
{
    public class CreateMultipleTrvSurface : TrvSurfaceBaseCommand
    {
        public override string DisplayTitle => "Assign to new panel";

        /// <summary>
        /// Enabled only when the base allows it and a scantlings panel can be built from the
        /// sub-surfaces of the selected surfaces.
        /// </summary>
        public override bool IsEnabled(ContextMenuContext context)
        {
            return base.IsEnabled(context) &&
                   CreateScantlingsPanelCommand.CanCreateScantlingsPanel(GetSelectedSurfaceConceptsSubSurfaces(context.SelectedTrvSurfaces));
        }

        public override void Execute(ContextMenuContext context, RoutedEventArgs args)
        {
            if (!context.AreMultipleTrvSurfacesSelected &&
                !context.IsSingleTrvSurfacesSelected)
            {
                return;
            }
            if (Combine(context, out SurfaceConceptBase newSurfaceToMarkSelected))
            {
                PublishModelChanged(context.Workspace);
                context.UpdateSelection();
                // Nothing is reselected when Combine chose no surface, for example when the panel
                // was built from a single surface.
                if (newSurfaceToMarkSelected != null)
                {
                    PluginWorkspace.CurrentInstance()?.PublishSelectionChanged(newSurfaceToMarkSelected, this);
                }
            }
        }

        private static bool Combine(ContextMenuContext context, out SurfaceConceptBase newSurfaceToMarkSelected)
        {
            newSurfaceToMarkSelected = null;
            try
            {
                MouseCursor.SetBusyState();
                var surfaceConcepts = GetSelectedSurfaceConcepts(context.SelectedTrvSurfaces);

                // Returns false only here, when the selection yields no surface concepts, which
                // leaves Execute without anything to publish.
                if (surfaceConcepts.Count <= 0)
                {
                    return false;
                }

                // A combined parent on any selected surface sends the whole selection through the
                // grouping path.
                if (context.SelectedTrvSurfaces.Any(x => x.TrvSurface.ParentSurface.IsCombined()))
                {
                    newSurfaceToMarkSelected = CreateCombinedLists(context, surfaceConcepts);
                    return true;
                }
                if (CreateScantlingsPanelCommand.CreateScantlingsPanelFromSurfaces(surfaceConcepts, out SurfaceConceptBase surfaceToMarkSelected, true))
                {
                    // A new surface is marked for selection only when more than one surface went
                    // into the panel.
                    if (surfaceConcepts.Count > 1)
                    {
                        newSurfaceToMarkSelected = surfaceToMarkSelected;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as warnings and not rethrown.
                LogService.Warning(Constants.LogServiceModellingCategory, "Failed to create scantlings panel from surfaces", ex);
            }
            return true;
        }

        /// <summary>
        /// Builds the groups. The first group holds the sub-surfaces picked by the selected faces.
        /// Each combined concept then adds its remaining members, minus those picked sub-surfaces.
        /// Example: combined members A, B, C with B selected give [B] and [A, C]; both become
        /// panels, and only [A, C]'s surface is returned.
        /// </summary>
        private static SurfaceConceptBase CreateCombinedLists(ContextMenuContext context, List<SurfaceConceptBase> surfaceConcepts)
        {
            var surfacesToCreateScantlingPanelFromMap = new List<SurfaceConceptBase>();
            foreach (var surfaceConceptBase in context.SelectedTrvSurfaces)
            {
                var surface = SurfaceConceptBase.GetSubSurfaceOfFace4SurfaceConceptBase(surfaceConceptBase.TrvSurface.ParentSurface, surfaceConceptBase.TrvSurface.Face);
                surfacesToCreateScantlingPanelFromMap.Add(surface);
            }

            var surfacesToCreateScantlingPanelFrom = new List<List<SurfaceConceptBase>>();
            // An empty pick list is not added, so no panel is attempted from zero surfaces.
            if (surfacesToCreateScantlingPanelFromMap.Count > 0)
            {
                surfacesToCreateScantlingPanelFrom.Add(surfacesToCreateScantlingPanelFromMap);
            }
            foreach (SurfaceConceptBase surfaceConcept in surfaceConcepts)
            {
                List<SurfaceConceptBase> surfaceConceptBases;
                if (surfaceConcept.IsCombined(out surfaceConceptBases))
                {
                    foreach (SurfaceConceptBase surfaceConceptBase in surfacesToCreateScantlingPanelFromMap)
                    {
                        // Removing picked sub-surfaces keeps any one of them from being placed in
                        // two panels.
                        if (surfaceConceptBases.Contains(surfaceConceptBase))
                            surfaceConceptBases.Remove(surfaceConceptBase);
                    }
                    surfacesToCreateScantlingPanelFrom.Add(surfaceConceptBases);
                }
            }

            SurfaceConceptBase surfaceToMarkSelected = null;
            foreach (List<SurfaceConceptBase> surfacesList in surfacesToCreateScantlingPanelFrom)
            {
                SurfaceConceptBase surface;
                if (CreateScantlingsPanelCommand.CreateScantlingsPanelFromSurfaces(surfacesList, out surface, true))
                {
                    if (surfacesList.Count > 1)
                    {
                        // The first multi-member group that succeeds decides the returned surface.
                        if (surfaceToMarkSelected == null)
                            surfaceToMarkSelected = surface;
                    }
                }
            }
            return surfaceToMarkSelected;
        }
    }
}
