/*
 * Works out whether a 3D selection lies in one axis-aligned plane, which axis that is, and what
 * kinds of objects it holds. GetPanelsFromSelectedObjects lifts stiffeners, plate seams, cutouts,
 * plates (only when allowed) and surfaces that have a scantlings panel to their owning panels, and
 * sets aside surfaces with no panel. GetOrientation compares either those panels or, when
 * panel-less surfaces exist, every surface concept on the panels plus the panel-less ones. The
 * result is Undefined unless each item has the first item's orientation and the same minimum
 * bounding-box coordinate on that axis within Tolerance.Default. The two Is... queries read the
 * current workspace selection each time and combine the flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Helpers;
using GALDALOR.Commons.SurfaceConcepts.Surfaces;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;


namespace GALDALOR.Commons.SurfaceGeometry.ViewModels
{
    internal static class CopyTranslate3D_SelectionHandling
    {
        /// <summary>
        /// All out flags are reset before the empty check, so a null or empty list returns
        /// Undefined with every flag false. One panel-less surface in the selection switches the
        /// comparison from panels to surfaces: one panel carrying two surfaces plus one loose
        /// surface gives three surfaces to compare.
        /// </summary>
        internal static EnumCoordinate GetOrientation(List<object> selectedList, bool allowPlates, out bool geometrySelected, out bool scantlingsSelected, out bool platesSelected, out bool outerShellSelected, out bool subSurfacesSelected)
        {
            geometrySelected = false;
            scantlingsSelected = false;
            platesSelected = false;
            outerShellSelected = false;
            subSurfacesSelected = false;

            if (selectedList == null || selectedList.Count == 0)
            {
                return EnumCoordinate.Undefined;
            }
            
            var allowedPanels = GetPanelsFromSelectedObjects(selectedList, allowPlates, out geometrySelected, out scantlingsSelected, out platesSelected, out var subSurfaceConceptsInSelection);
            if (subSurfaceConceptsInSelection.Any())
            {
                subSurfacesSelected = true;
                // Panels are expanded into their surface concepts so that they and the loose
                // surfaces are compared at the same level.
                var selectedSurfaces = allowedPanels.SelectMany(p => p.GetSurfaceConceptsOnPanel()).Concat(subSurfaceConceptsInSelection).ToList();
                outerShellSelected = selectedSurfaces.Any(IsOuterShell);
                return GetOrientationOfSurfaces(selectedSurfaces);
            }
            else
            {
                outerShellSelected = allowedPanels.Any(IsOuterShell);
                return GetOrientationOfPanels(allowedPanels.ToList());
            }
        }

        /// <summary>
        /// True only when the selection reaches the outer shell, holds stiffeners, seams or
        /// cutouts, and holds no plates; plates are allowed so that platesSelected gets computed,
        /// and the orientation result is discarded.
        /// </summary>
        internal static bool IsOnlyOuterShellSacntlingsSelected()
        {
            var currentWorkspace = PluginWorkspace.CurrentInstance();
            var selected = currentWorkspace?.SelectionContext?.SelectedObjects;

            GetOrientation(selected, true, out bool geometrySelected, out bool scantlingsSelected, out bool platesSelected, out bool outerShellSelected, out bool subSurfacesSelected);
            return outerShellSelected && scantlingsSelected && !platesSelected;
        }

        /// <summary>
        /// Panels are checked first; if any reached panel is outer shell, the result still falls
        /// through to the loose surfaces. Example: one outer-shell panel plus one loose non-outer
        /// surface returns true from the second check; an empty selection returns false.
        /// </summary>
        internal static bool IsOnlyNonOuterShellPanelsSelected()
        {
            var currentWorkspace = PluginWorkspace.CurrentInstance();
            var selected = currentWorkspace?.SelectionContext?.SelectedObjects;
            var allowedPanels = GetPanelsFromSelectedObjects(selected, true, out _, out _, out _, out var subSurfaceConceptsInSelection);
            if (allowedPanels.Any())
            {
                if (allowedPanels.All(p => !IsOuterShell(p)))
                {
                    return true;
                }
            }

            if (subSurfaceConceptsInSelection.Any())
            {
                return subSurfaceConceptsInSelection.All(s => !IsOuterShell(s));
            }

            return false;
        }

        /// <summary>
        /// The HashSet keeps a panel once even when several selected children lead to it.
        /// platesSelected stays false whenever allowPlates is false.
        /// </summary>
        private static HashSet<IPanel> GetPanelsFromSelectedObjects(List<object> selectedList, bool allowPlates, out bool geometrySelected, out bool scantlingsSelected, out bool platesSelected, out HashSet<GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase> subSurfacesInSelection)
        {
            HashSet<IPanel> selectedPanels = new HashSet<IPanel>();
            geometrySelected = false;
            scantlingsSelected = false;
            platesSelected = false;
            subSurfacesInSelection = new HashSet<GALDALOR.Commons.SurfaceConcepts.SurfaceConceptBase>();
            if (selectedList == null)
            {
                return selectedPanels;
            }

            List<IStiffener> selectedStiffeners = SelectionHelper.GetObjectsOfTypeInSelection<IStiffener>(selectedList);
            List<IPlateSeam> selectedPlateSeams = SelectionHelper.GetObjectsOfTypeInSelection<IPlateSeam>(selectedList);
            List<ICutOut> selectedCutouts = SelectionHelper.GetObjectsOfTypeInSelection<ICutOut>(selectedList);
            List<IPanel> selectedPanelsList = SelectionHelper.GetObjectsOfTypeInSelection<IPanel>(selectedList);
            List<SurfaceConceptBase> selectedSurfaces = SelectionHelper.GetObjectsOfTypeInSelection<SurfaceConceptBase>(selectedList);

            // Plates do not count as scantlings here; they only set platesSelected further down.
            scantlingsSelected = selectedStiffeners.Any() || selectedPlateSeams.Any() || selectedCutouts.Any();
            geometrySelected = selectedPanelsList.Any() || selectedSurfaces.Any();

            // Stiffeners, """PlateSeam""" and Cutout are not panels, but the panel and surfaces are needed
            foreach (IStiffener stiffener in selectedStiffeners)
            {
                var stiffenerPanel = stiffener.GetAncestor<IPanel>();
                if (stiffenerPanel != null)
                {
                    selectedPanels.Add(stiffenerPanel);
                }
            }

            foreach (IPlateSeam plateSeam in selectedPlateSeams)
            {
                var plateSeamPanel = plateSeam.GetAncestor<IPanel>();
                if (plateSeamPanel != null)
                {
                    selectedPanels.Add(plateSeamPanel);
                }
            }

            foreach (ICutOut cutout in selectedCutouts)
            {
                var cutoutPanel = cutout.GetAncestor<IPanel>();
                if (cutoutPanel != null)
                {
                    selectedPanels.Add(cutoutPanel);
                }
            }

            selectedPanels.UnionWith(selectedPanelsList);
            selectedPanels.UnionWith(selectedSurfaces.Select(s => s.ScantlingsPanel).Where(p => p != null));

            // Surfaces without a ScantlingsPanel cannot be lifted to a panel, so they are passed
            // back separately.
            subSurfacesInSelection.UnionWith(selectedSurfaces.Where(s => s.ScantlingsPanel == null));

            if (allowPlates)
            {
                var selectedPlates = SelectionHelper.GetObjectsOfTypeInSelection<IPlate>(selectedList);
                platesSelected = selectedPlates.Any();

                foreach (IPlate plate in selectedPlates)
                {
                    var platePanel = plate.GetAncestor<IPanel>();
                    if (platePanel != null)
                    {
                        selectedPanels.Add(platePanel);
                    }
                }
            }

            return selectedPanels;
        }


        /// <summary>
        /// A panel counts as outer shell when any one of its surface concepts does.
        /// </summary>
        private static bool IsOuterShell(IPanel panel)
        {
            return panel.GetSurfaceConceptsOnPanel().Any(IsOuterShell);
        }

        private static bool IsOuterShell(SurfaceConceptBase surface)
        {
            return surface.IsOuterShell();
        }
        
        /// <summary>
        /// The first panel sets the reference orientation and plane value, and the loop re-checks
        /// it against itself. Example: two Z panels with minimum Z of 10.0 and 10.0 give Z, but
        /// 10.0 and 12.0 give Undefined; an empty list gives Undefined.
        /// </summary>
        private static EnumCoordinate GetOrientationOfPanels(List<IPanel> panelList)
        {
            if (panelList.Count > 0)
            {
                var firstPanel = panelList.FirstOrDefault();
                var orientation = GetPanelOrientation(firstPanel);
                double value1 = PlaneValueOfPanel(firstPanel, orientation);

                foreach (var selectedPanel in panelList)
                {
                    if (GetPanelOrientation(selectedPanel) != orientation || Math.Abs(value1 - PlaneValueOfPanel(selectedPanel, orientation)) > Tolerance.Default)
                    {
                        return EnumCoordinate.Undefined;
                    }
                }

                return orientation;
            }

            return EnumCoordinate.Undefined;
        }

        /// <summary>
        /// Same rule as for panels, applied to surface concepts and their own bounding boxes.
        /// </summary>
        private static EnumCoordinate GetOrientationOfSurfaces(List<SurfaceConceptBase> surfaceList)
        {
            if (surfaceList.Count > 0)
            {
                var firstSurface = surfaceList.FirstOrDefault();
                var orientation = GetSurfaceOrientation(firstSurface);
                double value1 = PlaneValueOfSurface(firstSurface, orientation);

                foreach (var selectedSurface in surfaceList)
                {
                    if (GetSurfaceOrientation(selectedSurface) != orientation || Math.Abs(value1 - PlaneValueOfSurface(selectedSurface, orientation)) > Tolerance.Default)
                    {
                        return EnumCoordinate.Undefined;
                    }
                }

                return orientation;
            }

            return EnumCoordinate.Undefined;
        }

        /// <summary>
        /// Only the first surface on the panel is examined, and it must be a Surface whose
        /// projection is a coordinate plane; the offset from IsCoordinatePlane is ignored in favour
        /// of the bounding box.
        /// </summary>
        private static EnumCoordinate GetPanelOrientation(GALDALOR.Commons.Plugin.Interfaces.IPanel panel)
        {
            if (panel?.GetSurfacesOnPanel().FirstOrDefault() is Surface surface && surface.TryGetProjection(out Projection2D projection) && projection.IsCoordinatePlane(out var orientation, out double offsetValue))
            {
                return orientation;
            }

            return EnumCoordinate.Undefined;
        }

        /// <summary>
        /// A panel that is not an ISurfaceConceptProvider is measured with a default BoundingBox,
        /// and an Undefined coordinate returns 0.
        /// </summary>
        private static double PlaneValueOfPanel(GALDALOR.Commons.Plugin.Interfaces.IPanel panel, EnumCoordinate enumCoord)
        {
            var bbox = new BoundingBox();

            if (panel is GALDALOR.Commons.SurfaceConcepts.Interfaces.ISurfaceConceptProvider surfaceConceptProvider)
            {
                bbox = surfaceConceptProvider.GetSurfaceConceptsOnPanel().GetBoundingBox();
            }

            double value = 0;

            switch (enumCoord)
            {
                case EnumCoordinate.X:
                    value = bbox.MinPoint.X;
                    break;
                case EnumCoordinate.Y:
                    value = bbox.MinPoint.Y;
                    break;
                case EnumCoordinate.Z:
                    value = bbox.MinPoint.Z;
                    break;
            }

            return value;
        }

        private static EnumCoordinate GetSurfaceOrientation(SurfaceConceptBase surface)
        {
            if (surface != null && surface.Surface.TryGetProjection(out Projection2D projection) && projection.IsCoordinatePlane(out var orientation, out double offsetValue))
            {
                return orientation;
            }

            return EnumCoordinate.Undefined;
        }

        /// <summary>
        /// Uses the minimum corner of the bounding box; for a surface lying in a plane normal to
        /// the axis, that minimum is its coordinate on that axis.
        /// </summary>
        private static double PlaneValueOfSurface(SurfaceConceptBase surface, EnumCoordinate enumCoordinate)
        {
            var bbox = surface.GetBoundingBox();

            double value = 0;

            switch (enumCoordinate)
            {
                case EnumCoordinate.X:
                    value = bbox.MinPoint.X;
                    break;
                case EnumCoordinate.Y:
                    value = bbox.MinPoint.Y;
                    break;
                case EnumCoordinate.Z:
                    value = bbox.MinPoint.Z;
                    break;
            }

            return value;
        }
    }
}
