/*
 * Runs one copy/translate request from a 3D view model. It checks that the dialog allows OK, then
 * tests the copy modes in a fixed order and runs only the first one the view model reports as
 * defined. Each mode either copies bare surface geometry through
 * CopySurfaceObjectsIn3DModelCommand or copies structural objects through StructuralModelCommands,
 * which it gathers from the view model's selection with the two private helpers. Only the
 * panels-along-vector structural copy keeps its result, and CopyTranslateHandleResult turns that
 * result into a message box.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Commands;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;

namespace GALDALOR.Commons.StructuralModelConcept.Commands
{
    public static class CopyTranslateCommands
    {
        /// <summary>
        /// Shows at most one box. Errors take precedence, so a result that has both errors and
        /// warnings reports only the error. A null result shows nothing.
        /// </summary>
        public static void CopyTranslateHandleResult(CopyTranslateResult result)
        {
            if (result != null)
            {
                if (result.IsAnyError(out var message))
                {
                    V20MessageBox.Show(message, "Copy/translate error", V20MessageBoxButton.OK, V20MessageBoxImage.Hand);
                }
                else if (result.IsAnyWarning(true, out message))
                {
                    V20MessageBox.Show(message, "Copy/translate warning", V20MessageBoxButton.OK, V20MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Returns false when CanOK is false or when the chosen mode lacks geometry, panels or
        /// target planes. If no mode is defined, nothing is copied but the method still returns
        /// true.
        /// </summary>
        public static bool CopyTranslate(CopyTranslate3DViewModel copyTranslate3DViewModel)
        {
            if (!copyTranslate3DViewModel.CanOK)
            {
                return false;
            }

            // Only the structural branch of the panels-along-vector mode assigns this. Every other
            // mode leaves it null, so it shows no message box here.
            CopyTranslateResult result = null;

            if (copyTranslate3DViewModel.CopyPanelsAlongVectorIsDefined(out var coordinate, out var distance))
            {
                // Decides between copying bare surfaces and copying the structural panels behind
                // the selection. A null or empty geometry list ends the request with false.
                if (copyTranslate3DViewModel.IsOnlyGeometryToBeCopied(out var geometry))
                {
                    if (geometry == null || !geometry.Any())
                    {
                        return false;
                    }
                    var copyTranslateGeometryAlongVectorInput = new CopyTranslateGeometryAlongVectorInput(coordinate, distance)
                    {
                    };
                    CopySurfaceObjectsIn3DModelCommand.CopySurfacesCommand(geometry, copyTranslateGeometryAlongVectorInput);
                } 
                else 
                {
                    // Collects the panels into a set, so selecting panel P and a stiffener S that
                    // lies on P yields {P}, and P is copied once.
                    var panels = GetPanelsFromSelection(copyTranslate3DViewModel);
                    if (panels is not { Count: > 0 })
                    {
                        return false;
                    }
                    result = StructuralModelCommands.CopyTranslate(panels, coordinate, distance, 1, copyTranslate3DViewModel.CopyGeometry);
                }
            }
            else if (copyTranslate3DViewModel.CopySelectedMembersAlongVectorIsDefined(out var coordinate2, out var distance2))
            {
                // Passes only selected items that implement IScantlingsObjectWithPathDefinition
                // and silently skips the rest. There is no emptiness check, so an empty filtered
                // sequence is still handed over and the method returns true.
                StructuralModelCommands.CopyTranslate(
                    copyTranslate3DViewModel.SelectedList.Where(
                        s => s is IScantlingsObjectWithPathDefinition).Cast<IScantlingsObjectWithPathDefinition>(), 
                        CopyTranslateHelper.GetCopyTranslateAlongVectorInput(coordinate2, distance2));
            }
            else if (copyTranslate3DViewModel.CopyPanelsToPlanesIsDefined(
                         out var panelPlanesU, out var panelPlanesV, out var panelPlanesN))
            {
                // Without any U planes there is nowhere to copy to. The request is rejected before
                // geometry or panels are looked at.
                if (!panelPlanesU.Any())
                {
                    return false;
                }

                if (copyTranslate3DViewModel.IsOnlyGeometryToBeCopied(out var geometry))
                {
                    if (geometry == null || !geometry.Any())
                    {
                        return false;
                    }

                    // The second argument is the slot that the geometry-to-planes mode fills with
                    // shiftPrefix; here it is null. DeltaU and DeltaV from the copy-to-planes
                    // definition are wrapped as LengthParameter values.
                    CopySurfaceObjectsIn3DModelCommand.CopySurfacesToPlanesCommand(geometry,
                        null,
                        copyTranslate3DViewModel.PanelOrientation,
                        new LengthParameter(copyTranslate3DViewModel.CopyToPlanesDefinition.DeltaU),
                        new LengthParameter(copyTranslate3DViewModel.CopyToPlanesDefinition.DeltaV),
                        panelPlanesU);
                }
                else
                {
                    var panels = GetPanelsFromSelection(copyTranslate3DViewModel);
                    if (panels is not { Count: > 0 } || !panelPlanesU.Any())
                    {
                        return false;
                    }

                    // Converts the panel set to a list for the call, together with the orientation
                    // and all three plane sets.
                    StructuralModelCommands.CopyTranslate(
                        panels.ToList(),
                        copyTranslate3DViewModel.PanelOrientation,
                        panelPlanesU,
                        panelPlanesV,
                        panelPlanesN,
                        copyTranslate3DViewModel.CopyGeometry
                    );
                }
            }
            else if (copyTranslate3DViewModel.CopyPlaneToPlanesIsDefined(out var planesU, out var planeFromU))
            {
                // The source surfaces are not the selection itself. They are the surfaces lying in
                // the plane at planeFromU, in metres, for the current orientation, taken from the
                // parent part of the first geometry item. If geometry is null or empty, the part
                // passed is null, and there is no early return in this mode.
                if (copyTranslate3DViewModel.IsOnlyGeometryToBeCopied(out var geometry))
                {
                    CopySurfaceObjectsIn3DModelCommand.CopySurfacesToPlanesCommand(
                        Utilities.GetSurfacesInPlane(
                            geometry?.FirstOrDefault()?.ParentPart,
                            copyTranslate3DViewModel.PanelOrientation,
                            planeFromU.ValueInMeter
                        ),
                        null,
                        copyTranslate3DViewModel.PanelOrientation,
                        null,
                        null,
                        planesU
                    );
                }
                else
                {
                    // The structural copy works from the source plane and orientation alone; no
                    // selected objects are passed.
                    StructuralModelCommands.CopyTranslate(
                        copyTranslate3DViewModel.PanelOrientation,
                        planeFromU,
                        planesU,
                        copyTranslate3DViewModel.CopyGeometry
                    );
                }
            }
            else if (copyTranslate3DViewModel.CopySelectedScantlingsToPlaneIsDefined(
                         out var planesU2, out var planesV2, out var planesN2, out var dist2))
            {
                // Takes only stiffeners, plate seams and general cut-outs. Panels and plates in
                // the selection do not take part in this mode.
                var scantlings = GetScantlingsFromSelection(copyTranslate3DViewModel);
                var input = new CopyTranslate3DInput(
                    copyTranslate3DViewModel.PanelOrientation, 
                    dist2, 
                    planesU2, 
                    planesV2, 
                    planesN2
                );
                // CopyGeometry is set on the input after construction because it is not among the
                // constructor arguments.
                input.CopyGeometry = copyTranslate3DViewModel.CopyGeometry;
                StructuralModelCommands.CopyTranslate(
                    scantlings, 
                    input);
            }
            else if (copyTranslate3DViewModel.CopySelectedGeometryToPlaneIsDefined(
                         out var planesUGeometry, out var planesVGeometry, out var planesNGeometry, 
                         out var copiedGeometryList, 
                         out var shiftPrefix))
            {
                // The view model supplies the geometry to copy, and a null or empty list ends with
                // false.
                if (copiedGeometryList == null || !copiedGeometryList.Any())
                {
                    return false;
                }

                // The U planes go last, after the V and N planes, as in the geometry branch of the
                // panels-to-planes mode.
                CopySurfaceObjectsIn3DModelCommand.CopySurfacesToPlanesCommand(
                    copiedGeometryList, shiftPrefix, copyTranslate3DViewModel.PanelOrientation, 
                    planesVGeometry, planesNGeometry, planesUGeometry);
            }

            // Reached by every mode that did not return early, but only a non-null result produces
            // a message.
            CopyTranslateHandleResult(result);
            return true;
        }

        /// <summary>
        /// Keeps selection order, and because it uses a list, an item selected twice is kept twice.
        /// Any other selected type is ignored.
        /// </summary>
        private static IEnumerable<IScantlingsObjectWithPathDefinition> GetScantlingsFromSelection(
            CopyTranslate3DViewModel copyTranslate3DViewModel)
        {
            var scantlings = new List<IScantlingsObjectWithPathDefinition>();
            foreach (var selectedItem in copyTranslate3DViewModel.SelectedList)
            {
                if (selectedItem is Stiffener stiffener)
                {
                    scantlings.Add(stiffener);
                }
                else if (selectedItem is PlateSeam plateSeam)
                {
                    scantlings.Add(plateSeam);
                }
                else if (selectedItem is GeneralCutOut generalCutOut)
                {
                    scantlings.Add(generalCutOut);
                }
            }

            return scantlings;
        }

        /// <summary>
        /// Maps each selected item to the panel it belongs to. A panel counts as itself, while
        /// stiffeners, plate seams, cut-outs and plates count through their Panel property. The set
        /// removes repeats.
        /// </summary>
        private static HashSet<Panel> GetPanelsFromSelection(CopyTranslate3DViewModel copyTranslate3DViewModel)
        {
            var panels = new HashSet<Panel>();
            foreach (var selectedItem in copyTranslate3DViewModel.SelectedList)
            {
                if (selectedItem is Panel panel)
                {
                    panels.Add(panel);
                }
                else if (selectedItem is Stiffener stiffener)
                {
                    panels.Add(stiffener.Panel);
                }
                else if (selectedItem is PlateSeam plateSeam)
                {
                    panels.Add(plateSeam.Panel);
                }
                else if (selectedItem is GeneralCutOut generalCutOut)
                {
                    panels.Add(generalCutOut.Panel);
                }
                else if (selectedItem is Plate plate)
                {
                    panels.Add(plate.Panel);
                }
                else if (selectedItem is SurfaceConceptBase surface)
                {
                    // A surface concept counts only when its scantlings panel (this or target) is
                    // a Panel. Otherwise it is dropped without notice.
                    if (surface.GetScantlingsPanelThisOrTarget() is Panel scantlingsPanel)
                    {
                        panels.Add(scantlingsPanel);
                    }
                }
            }

            return panels;
        }
    }
}
