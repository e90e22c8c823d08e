using GALDALOR.Obrezo.HullGeometry.Figures;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;

using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry;

using GALDALOR.Nauticus.HullGeometry.Figures;
using GALDALOR.Nauticus.Scantlings.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using DynamicGeometry;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;
using GALDALOR.Commons.BitmapPlugin.Model;
using GALDALOR.Nauticus.FrameTable.Plugin.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Helpers
{
    /// <summary>
    /// Every field is per instance, so each 2D view needs its own helper; only DeselectAll is
    /// static and uses no state.
    /// </summary>
    public class ScantlingDraw2DHelper
    {

        #region Selection handling

        /// <summary>
        /// Set through SetCurrentPart, the part overload of SetSelection and ResetSc; while it is
        /// null, PrepareProjections returns null at once.
        /// </summary>
        public StructuralPartModel CurrentStructuralPart { get; private set; }

        private Panel _currentSelectedPanel;

        /// <summary>
        /// Each assignment first moves the old value into PreviouslySelectedPanel, so assigning the
        /// same panel twice leaves both equal, which DifferentObjectSelected then treats as no
        /// change.
        /// </summary>
        public Panel CurrentSelectedPanel
        {
            get
            {
                return _currentSelectedPanel;
            }
            set
            {
                PreviouslySelectedPanel = _currentSelectedPanel;
                _currentSelectedPanel = value;
            }
        }

        /// <summary>
        /// Read only by DifferentObjectSelected; kept one step behind CurrentSelectedPanel by its
        /// setter.
        /// </summary>
        private Panel PreviouslySelectedPanel { get; set; }

        /// <summary>
        /// The structural object whose projections are prepared; SetCurrentStructuralObject may
        /// keep it when a less specific object is offered.
        /// </summary>
        public StructuralObject CurrentStructuralObject { get; private set; }

        /// <summary>
        /// Snapshot taken just before each change of CurrentStructuralObject, so ShouldRedraw and
        /// DifferentObjectSelected can see whether the object changed.
        /// </summary>
        private StructuralObject PreviousStructuralObject { get; set; }

        /// <summary>
        /// Holds a single object (Panel, Plate, Stiffener, EppPlateIntersection, StructuralObject),
        /// a typed List&lt;T&gt; built by TryGetSelectedObject, or the raw selection when it could
        /// not be resolved; PrepareProjections and UpdateSelection choose their branch from its
        /// runtime type.
        /// </summary>
        public object CurrentSelectedScObject { get; private set; }

        /// <summary>
        /// If either override set is null, falls back to every panel of the current structural
        /// object; otherwise returns the union, e.g. projected {A} and intersected {B, C} give {A,
        /// B, C}. A new set is built on each call, so callers can change it without touching the
        /// overrides.
        /// </summary>
        public HashSet<Panel> CurrentPanelsInView
        {
            get
            {
                // Both overrides must be present; having only the projected set still falls back
                // to the object's panels.
                if (_currentProjectedPanelsOverride == null || _currentIntersectedPanelsOverride == null)
                {
                    return CurrentStructuralObject != null ?
                        new HashSet<Panel>(CurrentStructuralObject.Panels) :
                        new HashSet<Panel>();
                }
                var set = new HashSet<Panel>(_currentProjectedPanelsOverride);
                set.UnionWith(_currentIntersectedPanelsOverride);
                return set;
            }
        }

        public HashSet<Panel> CurrentProjectedPanels
        {
            // Returns the override field itself when it exists, so a caller's changes to it change
            // the helper's state; only the empty fallback is a fresh set.
            get { return _currentProjectedPanelsOverride ?? new HashSet<Panel>(); }
        }

        /// <summary>
        /// Set from outside; ShouldRedraw stays true while it is set, and nothing in this class
        /// clears it.
        /// </summary>
        public bool ForceRedraw { get; set; }

        /// <summary>
        /// Plane built from the selected panel's surface when SetSelection is called with
        /// setPanelsInView; LoadProjection projects only while this is non-null.
        /// </summary>
        private Projection2D _currentProjection;
        /// <summary>
        /// Timestamp handed to ProjectPanelAndIntersectingPanels; reset to DateTime.MinValue when a
        /// new panel is put in view and set to DateTime.Now after each projection.
        /// </summary>
        private DateTime _globalModelProjectionLoaded;
        /// <summary>
        /// Panels projected into the current plane; null means no override, and PrepareProjection
        /// sets it to null for objects that are not in the global 3D model.
        /// </summary>
        private HashSet<Panel> _currentProjectedPanelsOverride;
        /// <summary>
        /// Panels found to intersect the projected panels; it grows across LoadProjection calls,
        /// losing only panels that have no parent, until PrepareProjection sets it to null.
        /// </summary>
        private HashSet<Panel> _currentIntersectedPanelsOverride;
        private PluginWorkspace _workspace;

        public void SetWorkspace(PluginWorkspace workspace)
        {
            _workspace = workspace;
        }

        /// <summary>
        /// A new part replaces the current one unless it equals or is a parent of it, so selecting
        /// an ancestor keeps the more specific part; a null part always replaces and so clears it.
        /// </summary>
        private void SetCurrentPart(StructuralPartModel newPart)
        {
            if (CurrentStructuralPart == null ||
                newPart == null ||
                !newPart.IsEqualToOrParentItemOf(CurrentStructuralPart))
            {
                CurrentStructuralPart = newPart;
            }
        }

        /// <summary>
        /// Same rule as SetCurrentPart, applied to the parent parts of the objects; the
        /// short-circuit means ParentPart is read only when newObj is non-null.
        /// </summary>
        private void SetCurrentStructuralObject(StructuralObject newObj)
        {
            if (CurrentStructuralObject == null ||
                newObj == null ||
                !newObj.ParentPart.IsEqualToOrParentItemOf(CurrentStructuralObject.ParentPart))
            {
                CurrentStructuralObject = newObj;
            }
        }

        /// <summary>
        /// Replaces the part without the parent check of SetCurrentPart and picks its last
        /// structural object, or null if it has none; a null part only updates the workspace.
        /// </summary>
        public void SetSelection(PluginWorkspace workspace, StructuralPartModel part)
        { 
            _workspace = workspace;
            if (part != null)
            {
                CurrentStructuralPart = part;
                // Taken before CurrentStructuralObject changes, so ShouldRedraw can compare the
                // old and new objects.
                PreviousStructuralObject = CurrentStructuralObject;
                if (CurrentStructuralPart.StructuralObjects.Count > 0)
                {
                    CurrentStructuralObject = CurrentStructuralPart.StructuralObjects.LastOrDefault();
                }
                else
                {
                    CurrentStructuralObject = null;
                }
                // The selected object is cleared, but CurrentSelectedPanel and the panel overrides
                // are left as they were.
                CurrentSelectedScObject = null;
            }
        }

        /// <summary>
        /// When the selection cannot be resolved, the raw object is stored and the part and
        /// structural object stay as they were.
        /// </summary>
        public void SetSelection(object selected, bool setPanelsInView = false)
        {

            if (TryGetSelectedObject(selected, out object selectedCorrected, out StructuralPartModel structuralPart, out StructuralObject structuralObject))
            {
                SetCurrentPart(structuralPart);
                // Taken before SetCurrentStructuralObject so the pair reflects this selection even
                // when the object is kept unchanged.
                PreviousStructuralObject = CurrentStructuralObject;
                SetCurrentStructuralObject(structuralObject);
                CurrentSelectedScObject = selectedCorrected;
                // GetCurrentPanel reads CurrentSelectedScObject, so it has to run after the
                // assignment above.
                CurrentSelectedPanel = GetCurrentPanel();

                if (setPanelsInView)
                {
                    // A failed lookup clears the plane, so LoadProjection cannot reuse the plane
                    // of an earlier panel.
                    if (GetProjectionFromSelectedObjects(out Projection2D projection))
                    {
                        _currentProjection = projection;
                    }
                    else
                    {
                        _currentProjection = null;
                    }

                    // Has an effect only when the current part is the workspace's 3D model.
                    SetPanelsInViewFromSelection();
                } 
            }
            else
            {  
                CurrentSelectedScObject = selected;
                CurrentSelectedPanel = GetCurrentPanel();
            }
        }

        /// <summary>
        /// A null selection, or one whose objects no longer have a PluginWorkspace ancestor, is
        /// replaced by the fallback part and its last structural object, with panels in view reset.
        /// </summary>
        public void VerifySelection(StructuralPartModel fallbackSelection)
        {
            if (CurrentSelectedScObject == null || !IsObjectAttachedToModel(CurrentSelectedScObject))
            {
                SetSelection(fallbackSelection, true);
            }
        }

        /// <summary>
        /// The branches are tried in order, and the first one that matches wins. The typed branches
        /// require the number of objects found to equal selectionCount, so a list of two plates and
        /// one stiffener fails each of them (2 ≠ 3, 1 ≠ 3) and reaches the rubberband branch, which
        /// has no count check. Only the part branch sets structuralPart; the others leave it null
        /// until it is taken from the object's ParentPart at the end.
        /// </summary>
        private bool TryGetSelectedObject(object selected, out object selectedCorrected, out StructuralPartModel structuralPart, out StructuralObject structuralObject)
        {
            structuralPart = null;
            structuralObject = null;
            // Stays 0 when the selection is not an IList.
            var selectionCount = 0;
            if (selected is IList selectedList)
            {
                selectionCount = selectedList.Count;
            }

            // A selection cut off from the model resolves to the last structural object of the
            // workspace's current item, with no selected object, and still counts as resolved.
            if (!IsObjectAttachedToModel((selected)))
            {
                var part = _workspace.CurrentItem as StructuralPartModel;
                selectedCorrected = null;
                structuralObject = part?.StructuralObjects.LastOrDefault();
            }
            else if (TryGetSelectedObjectsOfType<PlateStrake>(selected, out var plateStrakes, out structuralObject) && plateStrakes.Count == selectionCount)
            {
                selectedCorrected = plateStrakes;
            }
            else if (TryGetSelectedObjectsOfType<Plate>(selected, out var plates, out structuralObject) && plates.Count == selectionCount)
            {
                selectedCorrected = plates;
            }
            else if (TryGetSelectedObjectsOfType<Stiffener>(selected, out var stiffeners, out structuralObject) && stiffeners.Count == selectionCount)
            {
                selectedCorrected = stiffeners;
            }
            else if (TryGetSelectedObjectsOfType<StiffenerSpan>(selected, out var stiffenerSpans, out structuralObject) && stiffenerSpans.Count == selectionCount)
            {
                selectedCorrected = stiffenerSpans;
            }
            else if (TryGetSelectedObjectsOfType<PlateSeam>(selected, out var plateSeams, out structuralObject) && plateSeams.Count == selectionCount)
            {
                selectedCorrected = plateSeams;
            }
            else if (TryGetSelectedObjectsOfType<CutOut>(selected, out var cutOuts, out structuralObject) && cutOuts.Count == selectionCount)
            {
                selectedCorrected = cutOuts;
            }
            else if (TryGetSelectedObjectsOfType<EppPlateIntersection>(selected, out var eppPlateIntersections, out structuralObject) && eppPlateIntersections.Count == selectionCount)
            {
                selectedCorrected = eppPlateIntersections;
            }
            else if (TryGetSelectedObjectsOfType<StiffenerSpanPlateIntersection>(selected, out var stiffenerSpanPlateIntersections, out structuralObject) && stiffenerSpanPlateIntersections.Count == selectionCount)
            {
                selectedCorrected = stiffenerSpanPlateIntersections;
            }
            else if (TryGetSelectedObjectsOfType<StiffenerConnectionConcept>(selected, out var connections, out structuralObject) && connections.Count == selectionCount)
            {
                selectedCorrected = connections;
            }
            else if (TryGetSelectedObjectsOfType<IScantlingsObjectWithRubberbandSelection>(selected, out var scantlingsObjects, out structuralObject))
            {
                selectedCorrected = scantlingsObjects;
            }
            else if (TryGetSelectedPanel(selected, out var panel))
            {
                selectedCorrected = panel;
                structuralObject = panel.StructuralObject;
            }
            else if (TryGetSelectedPart(selected, out structuralPart, out structuralObject))
            {
                selectedCorrected = null;
            }
            else
            {
                // Returning false tells SetSelection to store the raw selection and keep the
                // current part and object.
                selectedCorrected = selected;
                structuralObject = null;
                return false;
            }

            // Cross-section parts use their first structural object, while TryGetSelectedPart took
            // the last one.
            if (structuralPart is CrossSectionCalculationPart)
            {
                structuralObject = structuralPart.StructuralObjects.FirstOrDefault();
            }

            // Every branch except the part branch arrives here with a null part, so the part is
            // taken from the resolved object, if there is one.
            if (structuralPart == null)
            {
                structuralPart = structuralObject?.ParentPart;
            }

            return true;
        }

        /// <summary>
        /// Returns false only when the selection holds relational objects, none of them an
        /// EppPlateIntersection or StiffenerSpanPlateIntersection, and at least one that is not a
        /// GeometryPartConceptModel has no PluginWorkspace ancestor. An empty or non-relational
        /// selection counts as attached.
        /// </summary>
        private static bool IsObjectAttachedToModel(object selected)
        {
            var objs = SelectionHelper.GetObjectsOfTypeInSelection<IRelationalObject>(selected);
            if (objs?.Count > 0)
            {
                if (!objs.OfType<EppPlateIntersection>().Any() && !objs.OfType<StiffenerSpanPlateIntersection>().Any())
                {
                    // should only be true if part is not in model
                    if (objs.Any(so => !(so is GeometryPartConceptModel) && (so?.GetAncestor<PluginWorkspace>()) == null))
                    {
                        return false;
                    }
                }                   
            }
            return true;         
        }

        /// <summary>
        /// Only the first object found decides the structural object, and a cross-section open as
        /// the current 2D item overrides the object's own ancestry. Returns true whenever the
        /// helper finds the type, even if no structural object is resolved.
        /// </summary>
        private bool TryGetSelectedObjectsOfType<T>(object selected, out List<T> objs, out StructuralObject structuralObject) where T : class
        {
            structuralObject = null;
            if (SelectionHelper.TryGetObjectsOfTypeInSelection(selected, out objs))
            {
                var selctedObj = objs.FirstOrDefault();
                var crossSection = _workspace?.GetCurrentItem2d() as CrossSectionCalculationPart;
                if (crossSection != null)
                {
                    structuralObject = crossSection.StructuralObjects.FirstOrDefault();
                }
                else if (selctedObj is EppPlateIntersection eppPlateIntersection)
                {
                    // Reaches the structural object through the plate, its group and its panel
                    // rather than by an ancestor lookup on the intersection.
                    structuralObject = eppPlateIntersection.Plate.ParentGroup.ParentPanel.StructuralObject;
                }
                else if (selctedObj is StiffenerSpanPlateIntersection stiffenerSpanPlateIntersection)
                {
                    // Same path as for plate intersections: span, stiffener, group, panel.
                    structuralObject = stiffenerSpanPlateIntersection.StiffenerSpan.ParentStiffener.ParentGroup.ParentPanel.StructuralObject;
                }
                else if (selctedObj is IRelationalObject ro)
                {
                    structuralObject = ro.GetAncestor<StructuralObject>();
                }
                return true;
            }

            return false;
        }

        private static bool TryGetSelectedPanel(object selected, out Panel panel)
        {
            return SelectionHelper.TryGetObjectOfTypeInSelection(selected, out panel);
        }

        /// <summary>
        /// A directly selected part succeeds even when it has no structural objects. Otherwise the
        /// part is taken from the first relational object's ancestors, and success then requires
        /// that part to have a structural object.
        /// </summary>
        private static bool TryGetSelectedPart(object selected, out StructuralPartModel structuralPart, out StructuralObject structuralObject)
        {
            if (SelectionHelper.TryGetObjectOfTypeInSelection(selected, out structuralPart))
            {
                structuralObject = structuralPart.StructuralObjects.LastOrDefault();
                return true;
            }

            structuralPart = SelectionHelper.GetObjectsOfTypeInSelection<IRelationalObject>(selected)?.FirstOrDefault()?.GetAncestor<StructuralPartModel>();
            structuralObject = structuralPart?.StructuralObjects.LastOrDefault();
            return structuralObject != null;

        }

        /// <summary>
        /// Only for the global 3D model: the projected set is reset to just the selected panel, or
        /// to empty, and the timestamp goes back to MinValue so the next LoadProjection projects
        /// from scratch; the intersected set is left as it is.
        /// </summary>
        private void SetPanelsInViewFromSelection()
        {
            if (_workspace != null && CurrentStructuralPart == _workspace.Current3DModel)
            {
                _currentProjectedPanelsOverride =
                    CurrentSelectedPanel == null ? new HashSet<Panel>() : new HashSet<Panel> { CurrentSelectedPanel };
                _globalModelProjectionLoaded = DateTime.MinValue;
            }
        }

        /// <summary>
        /// A panel is returned as is, a relational object gives its Panel ancestor, and for a
        /// collection only the first relational item decides.
        /// </summary>
        private Panel GetCurrentPanel()
        {
            if (CurrentSelectedScObject is Panel panel)
            {
                return panel;
            }
            if (CurrentSelectedScObject is IRelationalObject so)
            {
                return so.GetAncestor<Panel>();
            }
            if (CurrentSelectedScObject is IEnumerable soEnumerable)
            {
                var so2 = soEnumerable.OfType<IRelationalObject>().FirstOrDefault();
                return so2?.GetAncestor<Panel>();
            }

            return null;
        }

        #endregion

        /// <summary>
        /// Span auto-generation on the current part is stopped before the part is cleared; the
        /// projection plane and the panel overrides are not reset here.
        /// </summary>
        public void ResetSc()
        {
            CurrentStructuralPart?.StopAutoGeneratingSpans(null, out _);
            CurrentStructuralPart = null;
            CurrentStructuralObject = null;
            PreviousStructuralObject = null;
            CurrentSelectedScObject = null;
            // The setter moves the old panel into PreviouslySelectedPanel, so the next line must
            // run after it to clear that as well.
            CurrentSelectedPanel = null;
            PreviouslySelectedPanel = null;
        }

        public void ResetCurrentSelectedScObject()
        {
            CurrentSelectedScObject = null;
        }

        /// <summary>
        /// True when forced, or when the structural object changed from a non-null previous one;
        /// the very first selection (previous null) gives false.
        /// </summary>
        public bool ShouldRedraw()
        {
            return ForceRedraw || (PreviousStructuralObject != CurrentStructuralObject && PreviousStructuralObject != null);
        }

        /// <summary>
        /// A changed structural object always counts. Otherwise a change of panel counts only when
        /// the new panel belongs to the current instance's 3D model and the previous panel is not
        /// among the panels in view, so moving between panels already in view keeps the view.
        /// </summary>
        private bool DifferentObjectSelected()
        {
            if (CurrentStructuralObject != PreviousStructuralObject)
            {
                return true;
            }

            var current = CurrentSelectedPanel != null
                          && CurrentSelectedPanel.StructuralPart ==
                          PluginWorkspace.CurrentInstance().Current3DModel
                          && CurrentSelectedPanel != PreviouslySelectedPanel
                          && !CurrentPanelsInView.Contains(PreviouslySelectedPanel);

            return current;
        }

        public bool ShouldResetView()
        {
            return DifferentObjectSelected();
        }

        /// <summary>
        /// Returns true when at least one figure was selected; a type with no branch, such as
        /// PlateStrake, a plate strake list or a StructuralObject, returns false. List and
        /// single-object types have separate branches, and the first matching type wins.
        /// </summary>
        public bool UpdateSelection(Drawing currentDrawing)
        {
            DeselectAll(currentDrawing);
            // DeselectAll has already run, so when this flag is set the drawing is left with
            // nothing selected.
            if (Scantlings.Plugin.ViewModel.Commands.AvoidUpdateSelectionDuringAddNode)
            {
                // Do not risk deselecting other object when a new node is added. Return false to prevent any new plates from being shown
                return false;
            }

            if (CurrentSelectedScObject is List<IScantlingsObjectWithRubberbandSelection>)
            {
                return UpdateSelectionForScantlings(currentDrawing);
            }
            if (CurrentSelectedScObject is List<Plate>)
            {
                return UpdateSelectionForPlates(currentDrawing);
            }
            if (CurrentSelectedScObject is Plate)
            {
                return UpdateSelectionForPlate(currentDrawing);
            }
            if (CurrentSelectedScObject is List<Stiffener>)
            {
                return UpdateSelectionForStiffeners(currentDrawing);
            }
            if (CurrentSelectedScObject is List<PlateSeam>)
            {
                return UpdateSelectionForPlateSeam(currentDrawing);
            }
            if (CurrentSelectedScObject is Stiffener)
            {
                return UpdateSelectionForStiffener(currentDrawing);
            }
            if (CurrentSelectedScObject is List<StiffenerSpan>)
            {
                return UpdateSelectionForStiffenersSpan(currentDrawing);
            }
            if (CurrentSelectedScObject is List<StiffenerSpanPlateIntersection>)
            {
                return UpdateSelectionForStiffenerSpanPlateIntersections(currentDrawing);
            }
            if (CurrentSelectedScObject is Panel)
            {
                return UpdateSelectionForPanel(currentDrawing);
            }
            if (CurrentSelectedScObject is List<CutOut>)
            {
                return UpdateSelectionForCutouts(currentDrawing);
            }
            if (CurrentSelectedScObject is EppPlateIntersection)
            {
                return UpdateSelectionForEppPlateIntersection(currentDrawing);
            }
            if (CurrentSelectedScObject is List<EppPlateIntersection>)
            {
                return UpdateSelectionForEppPlateIntersections(currentDrawing);
            }
            if (CurrentSelectedScObject is List<StiffenerConnectionConcept>)
            {
                return UpdateSelectionForConnections(currentDrawing);
            }

            return false;
        }

        /// <summary>
        /// Each non-null object is matched by its runtime type, tried in the case order: cut-out,
        /// seam, stiffener, general plate, plate-strake plate. A stiffener selects its transverse
        /// plate, transverse and 2D stiffener figures, and a general plate its transverse plate and
        /// profile figures.
        /// </summary>
        private bool UpdateSelectionForScantlings(Drawing currentDrawing)
        {
            var foundFigures = false;

            if (CurrentSelectedScObject is List<IScantlingsObjectWithRubberbandSelection> scObj)
            {
                // deselect previous figures

                foreach (var figure in currentDrawing.GetSelectedFigures())
                {
                    figure.Selected = false;
                }

                // select current element

                foreach (var obj in scObj)
                {
                    if (obj != null)
                    {
                        switch (obj)
                        {
                            case GeneralCutOut cutOut:
                                foreach (var figure in currentDrawing.Figures
                                                                     .OfType<GrCutOut2D>()
                                                                     .Where(c => c.CutOut.CutOut == cutOut))
                                {
                                    figure.Selected = true;
                                    foundFigures = true;
                                }

                                break;
                            case PlateSeam plateSeam:
                                foreach (var figure in currentDrawing.Figures
                                                                     .OfType<GrPlateSeam>()
                                                                     .Where(c => c.TrvPlateSeam2DIntersect.Seam == plateSeam))
                                {
                                    figure.Selected = true;
                                    foundFigures = true;
                                }

                                break;
                            case Stiffener stiffener:
                                foreach (var figure in from figure in currentDrawing.Figures.OfType<GrTrvPlateStiffener>() where figure.TrvPlateStiffener.Stiffener == stiffener select figure)
                                {
                                    figure.Selected = true;
                                    foundFigures = true;
                                }

                                foreach (var figure in currentDrawing.Figures.OfType<GrTrvStiffener>()
                                                                     .Where(c => c.Stiffener.Stiffener == stiffener))
                                {
                                    figure.Selected = true;
                                    foundFigures = true;
                                }

                                foreach (var figure in currentDrawing.Figures.OfType<GrStiffener2D>()
                                                                     .Where(c => c.Stiffener.Stiffener == stiffener))
                                {
                                    figure.Selected = true;
                                    foundFigures = true;
                                }

                                break;
                            case GeneralPlate generalPlate:
                                foreach (var figure in currentDrawing.Figures
                                                                     .OfType<GrTrvPlate>()
                                                                     .Where(c => c.TrvPlate.Plate == generalPlate))
                                {
                                    figure.Selected = true;
                                    foundFigures = true;
                                }

                                foreach (var figure in currentDrawing.Figures
                                                                     .OfType<GrPlateProfile>()
                                                                     .Where(c => c.Plate.Plate == generalPlate))
                                {
                                    figure.Selected = true;
                                    foundFigures = true;
                                }
                                break;
                            case PlateStrakePlate plateStrakePlate:
                                foreach (var figure in currentDrawing.Figures
                                                                     .OfType<GrPlateProfile>()
                                                                     .Where(c => c.Plate.Plate == plateStrakePlate))
                                {
                                    figure.Selected = true;
                                    foundFigures = true;
                                }
                                break;
                        }
                    }
                }

            }

            return foundFigures;
        }

        /// <summary>
        /// Each non-null connection selects every GrConnection figure whose connection concept
        /// compares equal to it with ==.
        /// </summary>
        private bool UpdateSelectionForConnections(Drawing currentDrawing)
        {
            var foundFigures = false;

            if (CurrentSelectedScObject is List<StiffenerConnectionConcept> stiffenerConnectionConcepts)
            {
                // deselect previous figures
                foreach (var figure in currentDrawing.GetSelectedFigures())
                {
                    figure.Selected = false;
                }

                // select current element
                foreach (var connection in stiffenerConnectionConcepts)
                {
                    if (connection != null)
                    {
                        foreach (var figure in currentDrawing.Figures
                                                                .OfType<GrConnection>()
                                                               .Where(figure => figure.StiffenerConnectionConcept == connection))
                        {
                            figure.Selected = true;
                            foundFigures = true;
                        }
                    }
                }

            }

            return foundFigures;
        }

        /// <summary>
        /// Seam figures are matched through their transverse intersection's seam; null entries are
        /// skipped.
        /// </summary>
        private bool UpdateSelectionForPlateSeam(Drawing currentDrawing)
        {
            var foundFigures = false;

            if (CurrentSelectedScObject is List<PlateSeam> PlateSeams)
            {
                // deselect previous figures
                foreach (var figure in currentDrawing.GetSelectedFigures())
                {
                    figure.Selected = false;
                }

                // select current element
                foreach (var plateSeam in PlateSeams)
                {
                    if (plateSeam != null)
                    {
                        foreach (var figure in currentDrawing.Figures
                                                                .OfType<GrPlateSeam>()
                                                               .Where(figure => figure.TrvPlateSeam2DIntersect.Seam == plateSeam))
                        {
                            figure.Selected = true;
                            foundFigures = true;
                        }
                    }
                }

            }

            return foundFigures;
        }

        #region Projection

        /// <summary>
        /// Create the 2D projections for the current selection.
        /// The structural object whose projections are shown is derived from the selected
        /// part, panel, plate strake(s), plate(s) or stiffener(s).
        /// </summary>
        public List<IScantlingsProjection> PrepareProjections()
        {
            // Nothing is prepared until a part has been selected.
            if (CurrentStructuralPart == null)
            {
                return null;
            }

            // A part that belongs to another workspace clears all selection state and yields no
            // projections.
            if (CurrentStructuralPart.GetWorkspace() != _workspace)
            {
                ResetSc();
                return null;
            }

            // For cross-section parts the selected object is ignored, and the current structural
            // object is projected directly.
            if (CurrentStructuralPart is CrossSectionCalculationPart) // Cross Section
            {
                return PrepareProjection(CurrentStructuralObject);
            }
            if (CurrentSelectedScObject is StructuralObject) // General
            {
                return PrepareProjection(CurrentStructuralObject);
            }
            if (CurrentSelectedScObject is Panel) // Panel
            {
                return PrepareProjectionForPanel();
            }
            if (CurrentSelectedScObject is PlateStrake) // Plate Strake
            {
                return PrepareProjectionForStrake();
            }
            // An empty list fails the count test and falls through to the default at the end.
            if ((CurrentSelectedScObject as List<PlateStrake>)?.Count > 0) // Plate Strakes
            {
                return PrepareProjectionForStrakes();
            }
            if (CurrentSelectedScObject is Plate) // Plate
            {
                return PrepareProjectionForPlate();
            }
            if ((CurrentSelectedScObject as List<Plate>)?.Count > 0) // Plates
            {
                return PrepareProjectionForPlates();
            }
            if (CurrentSelectedScObject is Stiffener) // Stiffener
            {
                return PrepareProjectionForStiffener();
            }
            if ((CurrentSelectedScObject as List<Stiffener>)?.Count > 0) // Stiffeners 
            {
                return PrepareProjectionForStiffeners();
            }

            // Any other selection, including a raw or null one, projects the current structural
            // object.
            return PrepareProjection(CurrentStructuralObject);
        }

        /// <summary>
        /// Projects the panel's own structural object without changing CurrentStructuralObject,
        /// unlike the strake, plate and stiffener variants.
        /// </summary>
        private List<IScantlingsProjection> PrepareProjectionForPanel()
        {
            var panel = GetCurrentPanel();
            if (panel?.StructuralObject == null)
            {
                return null;
            }

            return PrepareProjection(panel.StructuralObject);
        }

        /// <summary>
        /// Given a plate strake we want to show the geometry of all its parent panels
        /// </summary>
        private List<IScantlingsProjection> PrepareProjectionForStrake()
        {
            // SetCurrentStructuralObject may keep the current object when the strake's object
            // belongs to an equal or parent part, and the projection is then built for whichever
            // object ends up current.
            var plateStrake = CurrentSelectedScObject as PlateStrake;
            if (plateStrake?.ParentPanel?.StructuralObject == null)
            {
                return null;
            }
            PreviousStructuralObject = CurrentStructuralObject;
            SetCurrentStructuralObject(plateStrake.ParentPanel.StructuralObject);
            return PrepareProjection(CurrentStructuralObject);
        }

        /// <summary>
        /// The first strake alone decides the structural object, even when others in the list lie
        /// on different panels.
        /// </summary>
        private List<IScantlingsProjection> PrepareProjectionForStrakes()
        {
            if (!(CurrentSelectedScObject is List<PlateStrake> plateStrakes))
            {
                return null;
            }

            if (plateStrakes.Count < 1)
            {
                return null;
            }

            if (plateStrakes[0].ParentPanel?.StructuralObject == null)
            {
                return null;
            }

            PreviousStructuralObject = CurrentStructuralObject;
            SetCurrentStructuralObject(plateStrakes[0].ParentPanel.StructuralObject);
            return PrepareProjection(CurrentStructuralObject);
        }

        /// <summary>
        /// Given a plate we want to show the geometry of all the parent panels
        /// </summary>
        private List<IScantlingsProjection> PrepareProjectionForPlate()
        {
            // The plate's panel is reached through its group; as for strakes, the current object
            // may be kept when it is more specific.
            var plate = CurrentSelectedScObject as Plate;
            if (plate?.ParentGroup?.ParentPanel?.StructuralObject == null)
            {
                return null;
            }
            PreviousStructuralObject = CurrentStructuralObject;
            SetCurrentStructuralObject(plate.ParentGroup.ParentPanel.StructuralObject);
            return PrepareProjection(CurrentStructuralObject);
        }

        /// <summary>
        /// Only plates[0] is used to find the structural object.
        /// </summary>
        private List<IScantlingsProjection> PrepareProjectionForPlates()
        {
            if (!(CurrentSelectedScObject is List<Plate> plates))
            {
                return null;
            }
            if (plates.Count < 1)
            {
                return null;
            }

            if (plates[0].ParentGroup?.ParentPanel?.StructuralObject == null)
            {
                return null;
            }

            PreviousStructuralObject = CurrentStructuralObject;
            SetCurrentStructuralObject(plates[0].ParentGroup.ParentPanel.StructuralObject);
            return PrepareProjection(CurrentStructuralObject);
        }

        /// <summary>
        /// Given a stiffener we want to show the geometry of all its parent panels
        /// </summary>
        private List<IScantlingsProjection> PrepareProjectionForStiffener()
        {
            // Same route as for a plate: stiffener, group, panel, structural object.
            var stif = CurrentSelectedScObject as Stiffener;
            if (stif?.ParentGroup?.ParentPanel?.StructuralObject == null)
            {
                return null;
            }
            PreviousStructuralObject = CurrentStructuralObject;
            SetCurrentStructuralObject(stif.ParentGroup.ParentPanel.StructuralObject);
            return PrepareProjection(CurrentStructuralObject);
        }

        /// <summary>
        /// Only the first stiffener in the list decides the structural object.
        /// </summary>
        private List<IScantlingsProjection> PrepareProjectionForStiffeners()
        {
            if (!(CurrentSelectedScObject is List<Stiffener> stiffeners))
            {
                return null;
            }

            if (stiffeners.Count < 1)
            {
                return null;
            }

            if (stiffeners[0].ParentGroup?.ParentPanel?.StructuralObject == null)
            {
                return null;
            }

            PreviousStructuralObject = CurrentStructuralObject;
            SetCurrentStructuralObject(stiffeners[0].ParentGroup.ParentPanel.StructuralObject);
            return PrepareProjection(CurrentStructuralObject);
        }

        /// <summary>
        /// For the global 3D model, at most one plane comes from LoadProjection; for any other part
        /// the overrides are cleared and the structure is re-intersected. If no plane was loaded,
        /// every projection of the object is used. Each Projection2D gives a value equal to P1's
        /// coordinate on its axis, and items of other types are dropped.
        /// </summary>
        private List<IScantlingsProjection> PrepareProjection(StructuralObject obj)
        {
            if (obj == null)
            {
                return null;
            }
            var list = new List<IProjection2D>();
            // Compares with the current instance's 3D model rather than the workspace field.
            if (obj.GetParent() == PluginWorkspace.CurrentInstance().Current3DModel)
            {
                if (LoadProjection(out var proj))
                {
                    list.Add(proj);
                }
            }
            else
            {
                _currentProjectedPanelsOverride = null;
                _currentIntersectedPanelsOverride = null;
                LoadIntersection();
            }

            var values = new List<IScantlingsProjection>();

            // Also covers the global model when LoadProjection fails or has no plane yet.
            if (list.Count <= 0)
            {
                list.AddRange(obj.ProjectionList);
            }

            foreach (var proj in list)
            {
                if (proj is Projection2D scProj)
                {
                    var projection = scProj.Projection.ToEnumCoordinate();
                    ScantlingsProjection scantlingsProjection = new ScantlingsProjection
                    {
                        ProjectionValue = scProj.P1.GetCoordinate(projection),
                        Projection = proj,
                    };

                    // Only Y-axis planes get bitmaps; for example P1.Y = 12.5 gives
                    // GetBitmaps(12500), which is then matched against the string "12500".
                    if (projection == EnumCoordinate.Y)
                    {
                        scantlingsProjection.Attachments = GetBitmaps(scantlingsProjection.ProjectionValue * 1000); // Frame and Cross Sections
                    }

                    values.Add(scantlingsProjection);
                }
            }

            return values;
        }

        /// <summary>
        /// Parts that support a local cache are re-intersected only when their state is
        /// ReIntersected, and all other parts always are. The work uses CurrentStructuralObject
        /// rather than the object passed to PrepareProjection. Errors are logged and swallowed.
        /// </summary>
        private void LoadIntersection()
        {
            try
            {
                if (CurrentStructuralPart is ISupportLocalCache localCache && localCache.EnumCacheState != EnumCacheState.ReIntersected)
                {
                    return;
                }

                CurrentStructuralObject.UpdateAllPanelsIntersection();
                foreach (var proj in CurrentStructuralObject.ProjectionList)
                {
                    // The first intersection tied to each projection is passed on, and it is null
                    // when none matches.
                    ScantlingsIntersectHelper.Intersect(CurrentStructuralObject.IntersectionList.Where(i => i.Projection == proj)
                                                                               .FirstOrDefault(), CurrentStructuralPart, true, true);
                }
            }
            catch (Exception ex)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Failed to intersect structure. ", ex);
            }
        }

        /// <summary>
        /// Returns true only when a plane is set and a projected panel exists; the out value is
        /// then the stored plane. Errors are logged and give false.
        /// </summary>
        private bool LoadProjection(out Projection2D projection)
        {
            projection = null;
            try
            {
                // Panels without a parent are dropped from the projected set only when an
                // intersected set exists.
                if (_currentIntersectedPanelsOverride != null)
                {
                    foreach (var panel in _currentProjectedPanelsOverride.ToList())
                    {
                        if (panel.GetParent() == null)
                        {
                            _currentProjectedPanelsOverride.Remove(panel);
                        }
                    }
                }

                if (_currentProjection != null)
                {
                    // The panel chosen to project comes from the projected set; after
                    // SetPanelsInViewFromSelection that set holds only the selected panel.
                    var panel = _currentProjectedPanelsOverride?.FirstOrDefault();
                    if (panel != null)
                    {
                        // The previous load time goes in and is replaced by the current time
                        // straight afterwards, so a fresh selection starts from MinValue.
                        ScantlingsIntersectHelper.ProjectPanelAndIntersectingPanels(_currentProjection, panel, out var projectedPanels, out var intersected, _globalModelProjectionLoaded);
                        _globalModelProjectionLoaded = DateTime.Now;
                        projection = _currentProjection;

                        if (_currentProjectedPanelsOverride == null)
                        {
                            _currentProjectedPanelsOverride = new HashSet<Panel>();
                            _currentProjectedPanelsOverride.Add(panel);
                        }

                        // Projected panels build up across calls until the next selection resets
                        // the set.
                        _currentProjectedPanelsOverride.UnionWith(projectedPanels);
                        if (_currentIntersectedPanelsOverride == null)
                        {
                            _currentIntersectedPanelsOverride = new HashSet<Panel>(intersected);
                        }
                        else
                        {
                            // Intersected panels that lost their parent are removed before the new
                            // ones are merged in.
                            foreach (var inter in _currentIntersectedPanelsOverride.ToList())
                            {
                                if (inter.GetParent() == null)
                                {
                                    _currentIntersectedPanelsOverride.Remove(inter);
                                }

                            }
                            _currentIntersectedPanelsOverride.UnionWith(intersected);
                        }

                        return true;
                    }
                }
            }
            catch (Exception exception)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Failed to project panel into 2D view. ", exception);
            }

            return false;
        }

        /// <summary>
        /// Uses the first surface of the selected panel's geometry part; no panel or no surface
        /// gives false, and an exception is logged and also gives false.
        /// </summary>
        private bool GetProjectionFromSelectedObjects(out Projection2D projection)
        {
            projection = null;
            try
            {
                var surface = CurrentSelectedPanel?.PlateTopology.GeometryPart.Surfaces.FirstOrDefault();
                if (surface == null)
                {
                    return false;
                }

                return surface.TryGetProjection(out projection);
            }
            catch (Exception exception)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Failed to project panel into 2D view. ", exception);
            }

            return false;
        }

        /// <summary>
        /// Returns null when there is no workspace, bitmap item or frame table, and an empty list
        /// when the item's facade is not a BitmapModelFacade.
        /// </summary>
        private List<object> GetBitmaps(double position)
        {
            if (_workspace != null)
            {
                var bitWorkspaceItem = _workspace.Items.OfType<BitmapWorkspaceItem>().FirstOrDefault();
                var frameTable = _workspace.Children.OfType<FrameTable.Plugin.Model.FrameTable>().FirstOrDefault();

                if (bitWorkspaceItem == null)
                {
                    return null;
                }

                if (frameTable == null)
                {
                    return null;
                }

                var filteredList = new List<object>();
                if (bitWorkspaceItem.ModelFacade is BitmapModelFacade facade)
                {
                    foreach (var bitmap in facade.BitmapCollection)
                    {
                        // string to find within bit.Map.Position --> when bit.Map.Position has # it is frame, else it is name
                        var bitPosition = bitmap.Map.Position.Contains('#') ? frameTable.Convert_FrameToPos(bitmap.Map.Position) : bitmap.Map.Position;

                        // compare values (bit.Map.Position vs. position)
                        if (bitPosition.Equals(position.ToString(CultureInfo.InvariantCulture)))
                        {
                            filteredList.Add(bitmap);
                        }
                    }
                }

                return filteredList;
            }
            return null;
        }


        /// <summary>
        /// Profile figures match any plate connected to a selected plate, while transverse plate
        /// figures must be that plate itself.
        /// </summary>
        private bool UpdateSelectionForPlates(Drawing currentDrawing)
        {
            var foundFigures = false;

            if (CurrentSelectedScObject is List<Plate> plates)
            {
                //deselect previous figures
                foreach (var figure in currentDrawing.GetSelectedFigures())
                {
                    figure.Selected = false;
                }

                //select current element
                foreach (var plate in plates)
                {
                    if (plate != null)
                    {
                        foreach (var figure in currentDrawing.Figures
                                                               .OfType<GrPlateProfile>()
                                                               .Where(figure => figure.Plate.Plate.IsConnectedTo(plate)))
                        {
                            figure.Selected = true;
                            foundFigures = true;
                        }
                        foreach (var figure in  currentDrawing.Figures
                                                                .OfType<GrTrvPlate>()
                                                                .Where(figure => figure.TrvPlate.Plate == plate))
                        {
                            figure.Selected = true;
                            foundFigures = true;
                        }
                    }
                }
            }

            return foundFigures;
        }

        /// <summary>
        /// Selects connected profile figures only; clearing was already done by UpdateSelection.
        /// </summary>
        private bool UpdateSelectionForPlate(Drawing currentDrawing)
        {
            var foundFigures = false;

            if (CurrentSelectedScObject is Plate pl)
            {
                //select current element
                foreach (var figure in currentDrawing.Figures.OfType<GrPlateProfile>()
                                                       .Where(figure => figure.Plate.Plate.IsConnectedTo(pl)))
                {
                    figure.Selected = true;
                    foundFigures = true;
                }
            }

            return foundFigures;
        }

        /// <summary>
        /// Transverse stiffeners and the plate-stiffener figures are selected whole or by span
        /// according to the ShowSpans flags; foundFigures turns true for each matching figure,
        /// whether Selected was set true or false.
        /// </summary>
        private bool UpdateSelectionForStiffeners(Drawing currentDrawing)
        {
            var foundFigures = false;

            if (CurrentSelectedScObject is List<Stiffener> stiffeners)
            {
                //deselect previous figures
                foreach (var figure in currentDrawing.GetSelectedFigures())
                {
                    figure.Selected = false;
                }

                //select current element
                foreach (var stiffener in stiffeners)
                {
                    if (stiffener != null)
                    {
                        foreach (var figure in currentDrawing.Figures.OfType<GrTrvStiffener>()
                                                               .Where(figure => figure.Stiffener.Stiffener.IsConnectedTo(stiffener)))
                        {
                            figure.TrySetSelected();
                            foundFigures = true;
                        }
                        foreach (var figure in currentDrawing.Figures.OfType<GrTrvStiffenerSpan>()
                                                              .Where(figure => figure.Stiffener.Stiffener.IsConnectedTo(stiffener)))
                        {
                            figure.Selected = TrvStiffener2DIntersect.ShowSpans;
                            foundFigures = true;
                        }

                        foreach (var figure in currentDrawing.Figures.OfType<GrTrvPlateStiffener>()
                                                               .Where(figure => figure.TrvPlateStiffener.Stiffener == stiffener))
                        {
                            figure.Selected = !TrvPlateStiffener2DIntersect.ShowSpans;
                            foundFigures = true;
                        }
                        foreach (var figure in currentDrawing.Figures.OfType<GrStiffener2D>()
                                                             .Where(figure => figure.Stiffener.Stiffener == stiffener))
                        {
                            figure.Selected = true;
                            foundFigures = true;
                        }
                    }
                }
            }

            return foundFigures;
        }

        /// <summary>
        /// Span figures are selected only while TrvPlateStiffener2DIntersect.ShowSpans is set.
        /// </summary>
        private bool UpdateSelectionForStiffenersSpan(Drawing currentDrawing)
        {
            var foundFigures = false;

            if (CurrentSelectedScObject is List<StiffenerSpan> spans)
            {
                //deselect previous figures
                foreach (var figure in currentDrawing.GetSelectedFigures())
                {
                    figure.Selected = false;
                }

                //select current element
                foreach (var span in spans)
                {
                    if (span != null)
                    {
                        foreach (var figure in currentDrawing.Figures.OfType<GrTrvPlateStiffenerSpan>()
                                                               .Where(figure => figure.StiffenerSpan == span))
                        {
                            figure.Selected = TrvPlateStiffener2DIntersect.ShowSpans;
                            foundFigures = true;
                        }
                    }
                }
            }

            return foundFigures;
        }

        /// <summary>
        /// Both the plate-level and the stiffener-level intersection figures are selected for each
        /// non-null entry.
        /// </summary>
        private bool UpdateSelectionForStiffenerSpanPlateIntersections(Drawing currentDrawing)
        {
            var foundFigures = false;

            if (CurrentSelectedScObject is List<StiffenerSpanPlateIntersection> stiffenerSpanPlateIntersections)
            {
                //deselect previous figures
                foreach (var figure in currentDrawing.GetSelectedFigures())
                {
                    figure.Selected = false;
                }

                //select current element
                foreach (var stiffenerSpanPlateIntersection in stiffenerSpanPlateIntersections)
                {
                    if (stiffenerSpanPlateIntersection != null)
                    {
                        foreach (var figure in currentDrawing.Figures.OfType<GrTrvPlateStiffenerSpanPlateIntersection>()
                                                               .Where(figure => figure.TrvPlateStiffenerSpanPlateIntersection.StiffenerSpanPlateIntersection == stiffenerSpanPlateIntersection))
                        {
                            figure.Selected = true;
                            foundFigures = true;
                        }

                        foreach (var figure in currentDrawing.Figures.OfType<GrTrvStiffenerSpanPlateIntersection>()
                                                               .Where(figure => figure.StiffenerSpanPlateIntersection == stiffenerSpanPlateIntersection))
                        {
                            figure.Selected = true;
                            foundFigures = true;
                        }
                    }
                }
            }

            return foundFigures;
        }

        /// <summary>
        /// Transverse stiffeners select GrTrvStiffener figures, and every other type selects
        /// GrStiffener2D figures.
        /// </summary>
        private bool UpdateSelectionForStiffener(Drawing currentDrawing)
        {
            var foundFigures = false;

            if (CurrentSelectedScObject is Stiffener stiff)
            {
                if (stiff.Type == StiffenerType.Transverse)
                {
                    foreach (var figure in currentDrawing.Figures.OfType<GrTrvStiffener>().Where(
                                                                                                 figure => figure.Stiffener.Stiffener == stiff))
                    {
                        figure.Selected = true;
                        foundFigures = true;
                    }
                }
                else
                {
                    foreach (var gp in currentDrawing.Figures.OfType<GrStiffener2D>().Where(
                                                                                            figure => figure.Stiffener.Stiffener == stiff))
                    {
                        gp.Selected = true;
                        foundFigures = true;
                    }
                }
            }

            return foundFigures;
        }

        /// <summary>
        /// Cut-out figures are matched through their wrapped CutOut; null entries are skipped.
        /// </summary>
        private bool UpdateSelectionForCutouts(Drawing currentDrawing)
        {
            var foundFigures = false;

            if (CurrentSelectedScObject is List<CutOut> cutouts)
            {
                //deselect previous figures

                foreach (var figure in currentDrawing.GetSelectedFigures())
                {
                    figure.Selected = false;
                }

                //select current element
                foreach (var cutout in cutouts)
                {
                    if (cutout != null)
                    {
                        foreach (var figure in currentDrawing.Figures
                                                               .OfType<GrCutOut2D>()
                                                               .Where(figure => figure.CutOut.CutOut == cutout))
                        {
                            figure.Selected = true;
                            foundFigures = true;
                        }
                    }
                }
            }

            return foundFigures;
        }

        /// <summary>
        /// Only 2D intersection figures are selected here, while the list variant also selects
        /// transverse ones.
        /// </summary>
        private bool UpdateSelectionForEppPlateIntersection(Drawing currentDrawing)
        {
            var foundFigures = false;
            if (CurrentSelectedScObject is EppPlateIntersection eppPlateIntersection)
            {
                foreach (var figure in currentDrawing.Figures.OfType<GrEppPlateIntersection2D>()
                                                       .Where(figure => figure.EppPlateIntersection.EppPlateIntersection == eppPlateIntersection))
                {
                    figure.Selected = true;
                    foundFigures = true;
                }
            }

            return foundFigures;
        }

        /// <summary>
        /// Each non-null intersection selects its 2D figure and its transverse figure.
        /// </summary>
        private bool UpdateSelectionForEppPlateIntersections(Drawing currentDrawing)
        {
            var foundFigures = false;

            if (CurrentSelectedScObject is List<EppPlateIntersection> eppPlateIntersections)
            {
                //deselect previous figures
                foreach (var figure in currentDrawing.GetSelectedFigures())
                {
                    figure.Selected = false;
                }

                //select current element
                foreach (var eppPlateIntersection in eppPlateIntersections)
                {
                    if (eppPlateIntersection != null)
                    {
                        foreach (var figure in currentDrawing.Figures.OfType<GrEppPlateIntersection2D>()
                                                               .Where(figure => figure.EppPlateIntersection.EppPlateIntersection == eppPlateIntersection))
                        {
                            figure.Selected = true;
                            foundFigures = true;
                        }

                        foreach (var figure in currentDrawing.Figures.OfType<GrTrvEppPlateIntersection>()
                                                               .Where(figure => figure.EppPlateIntersection2D.EppPlateIntersection == eppPlateIntersection))
                        {
                            figure.Selected = true;
                            foundFigures = true;
                        }
                    }
                }
            }

            return foundFigures;
        }

        /// <summary>
        /// When the panel has both geometry and scantling transverse surfaces, figures are selected
        /// by matching parent surface. Otherwise every selectable figure whose parent name equals
        /// the name of one of the panel's intersections is selected.
        /// </summary>
        private bool UpdateSelectionForPanel(Drawing currentDrawing)
        {
            if (currentDrawing == null)
                return false;
            if (!(CurrentSelectedScObject is Panel selectedPanel))
                return false;

            var foundFigures = false;

            var trvSurfaces = selectedPanel.PanelIntersectionList
                                           .SelectMany(pi => pi.TrvSurfacesGeometry)
                                           .OfType<TrvSurfaceGeometry2DIntersect>()
                                           .ToList();

            var scTrvSurfaces = selectedPanel.PanelIntersectionList
                                             .SelectMany(pi => pi.TrvSurfacesScantlings)
                                             .OfType<TrvSurfaceScantling2DIntersect>()
                                             .ToList();

            // Both lists must be non-empty; if either is empty, the name-based branch is used.
            if (trvSurfaces.Count > 0 && scTrvSurfaces.Count > 0)
            {
                //select only found figures

                foreach (var trvSurface in trvSurfaces)
                {
                    foreach (var fig in currentDrawing.Figures.OfType<GrTrvSurfaceGeometry>())
                    {
                        if (fig.TrvSurface.ParentSurface == trvSurface.ParentSurface)
                        {
                            fig.Selected = true;
                            foundFigures = true;
                        }
                    }
                }

                foreach (var scTrvSurface in scTrvSurfaces)
                {
                    foreach (var fig in currentDrawing.Figures.OfType<GrTrvSurfaceScantlings>())
                    {
                        if (fig.TrvSurface.ParentSurface == scTrvSurface.ParentSurface)
                        {
                            fig.Selected = true;
                            foundFigures = true;
                        }
                    }
                }
            }
            else
            {
                //select only found figures
                foreach (var figure in currentDrawing.GetSelectedFigures())
                {
                    figure.Selected = false;
                }

                foreach (var figure in currentDrawing.Figures.OfType<ISelectable>())
                {
                    if (selectedPanel.PanelIntersectionList.Any(i => i.Name == figure.Parent.Name))
                    {
                        ((IFigure)figure).Selected = true;
                        foundFigures = true;
                    }
                }
            }

            return foundFigures;
        }

        /// <summary>
        /// Deselect all
        /// </summary>
        public static void DeselectAll(Drawing currentDrawing)
        {
            // A null drawing is ignored, so callers need not check it first.
            if (currentDrawing != null)
            {
                foreach (var figure in currentDrawing.GetSelectedFigures())
                {
                    figure.Selected = false;
                }
            }
        }

        #endregion
    }
}
