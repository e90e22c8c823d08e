/*
 * Builds and caches 2D compartment slices of hull cross-section parts and keeps the drawn cell
 * figures in step with them. A part is cut by a plane normal to X, and the non-outside
 * compartments are stored per part name. Transverse bulkheads get two slices, one just forward and
 * one just aft of the bulkhead. SetCurrentCrossSectionKey picks the active part and refreshes the
 * cache, Get2DCells chooses which slice later lookups read, and the selection and mapping-change
 * methods recolor, relabel and highlight the matching GrCell2D figures in CellFigures.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces.Intersection2D;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Serialization;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;
using DynamicGeometry;
using QuantityTypes;


namespace GALDALOR.Obrezo.Scantlings.Plugin.Helpers
{
    public class CompartmentDraw2DHelper
    {
        /// <summary>
        /// Offset in meters from a bulkhead's position to each slice plane, e.g. a bulkhead at 50.0
        /// is cut at 50.02 for the main slice and at 49.98 for the alternative one.
        /// </summary>
        private const double Comp_AftFwd_IntersectionOffset = 0.02;

        /// <summary>
        /// Main slices keyed by the part's ScriptableName; values are lazy LINQ queries over the
        /// intersection result, so every enumeration re-runs the IsOutside filter.
        /// </summary>
        private Dictionary<string, IEnumerable<ICompartment2D>> _compartments2D;
        /// <summary>
        /// Alternative slices, filled only for TransverseBulkheadPart parts under the same key as
        /// the main entry; stays null until a bulkhead is processed.
        /// </summary>
        private Dictionary<string, IEnumerable<ICompartment2D>> _compartments2D_alt;
        private readonly IWorkspaceService _workspaceService;
        private readonly IScriptingService _scriptingService;
        private string _currentCrossSectionKey;
        public CompartmentDeserializer CompartmentDeserializer;
        private GALDALOR.Commons.Plugin.Model.PluginWorkspace Workspace => _workspaceService?.CurrentWorkspace as GALDALOR.Commons.Plugin.Model.PluginWorkspace;
        public List<IFigure> CellFigures { get; set; }
        /// <summary>
        /// Reads whichever dictionary AlternativeSide selects and throws ArgumentException when the
        /// current key has no entry there, so every caller depends on the side last set by
        /// Get2DCells.
        /// </summary>
        private IEnumerable<ICompartment2D> CurrentCompartments2D
        {
            get
            {
                if (!Compartments2D.ContainsKey(_currentCrossSectionKey))
                {
                    throw new ArgumentException();
                }
                return Compartments2D[_currentCrossSectionKey];
            }
        }

        /// <summary>
        /// Compartments whose figures are currently highlighted;
        /// ConsiderJoinedCompartmentsInSelection adds to this list in place.
        /// </summary>
        private IList<ICompartment2D> CurrentlySelectedCompartments { get; set; }

        /// <summary>
        /// Services come from the global ServiceContainer at construction, so it must be configured
        /// before this helper is created.
        /// </summary>
        public CompartmentDraw2DHelper()
        {
            _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
            _scriptingService = ServiceContainer.Current.Resolve<IScriptingService>();
        }

        public ICompartment2D GetCompartment(ICell2D cell2D)
        {
            // Returns the first compartment that owns the cell, or null when none does.
            return CurrentCompartments2D.FirstOrDefault(x => x.Cells.Contains(cell2D));
        }

        public IList<ICompartment2D> GetCompartments(IList<ICell2D> cells2D)
        {
            // Materialised once so the lazy filtered query is not re-evaluated for every cell in
            // the loop below.
            var currentCompArray = CurrentCompartments2D.ToArray();
            var comparmentsFound = new List<ICompartment2D>();
            // Cells with no owning compartment are skipped, and each compartment appears once, in
            // the order its first cell was met.
            foreach (var cell in cells2D)
            {
                var compartment = currentCompArray.FirstOrDefault(x => x.Cells.Contains(cell));
                if (compartment != null && !comparmentsFound.Contains(compartment))
                {
                    comparmentsFound.Add(compartment);
                }
            }

            return comparmentsFound;
        }

        private static Color GetColor(int csisMapping)
        {
            // Non-negative mappings (0 and up) draw light green, and -1 or lower draws red,
            // marking compartments with no mapping.
            return csisMapping > -1 ? Colors.LightGreen : Colors.Red;
        }

        public void UpdateCompartmentsForIntersection(CrossSectionPart csPart)
        {
            if (csPart == null)
            {
                throw new ArgumentException();
            }
            CreateNewCompartments(csPart);
        }

        private void CreateNewCompartments(CrossSectionPart csPart)
        {
            // Parts whose geometry has an invalid bounding box get no cache entry at all.
            var boundingBox = csPart.GetGeometryPart().BoundingBox;
            if (!boundingBox.IsValid)
            {
                return;
            }
            // Default cut is at the middle of the part's X extent, e.g. min 10 and max 14 give 12;
            // bulkheads instead use their position plus the offset.
            var index = (boundingBox.MinPoint.X + boundingBox.MaxPoint.X) / 2;
            if (csPart is TransverseBulkheadPart)
                index = csPart.Position.ValueInMeter + Comp_AftFwd_IntersectionOffset;
            var csPartIntersection = new Intersection2D();
            ScantlingsIntersectHelper.IntersectCellTopology(csPart.GetGeometryPart(), csPartIntersection, GetProjection(index), false, 12, false, false);

            if (_compartments2D == null)
            {
                _compartments2D = new Dictionary<string, IEnumerable<ICompartment2D>>();
            }
            // Removing first lets a part be rebuilt, because Dictionary.Add throws on a key that
            // is already present.
            _compartments2D.Remove(csPart.ScriptableName);
            _compartments2D.Add(csPart.ScriptableName, csPartIntersection.Compartments.Where(x => !x.IsOutside()).Select(y => y));

            //get Compartments2D_alt by tweaking intersection location slightly, from and aft of csPart.
            if (csPart is TransverseBulkheadPart part)
            {
                // Bulkheads also get the aft slice, so Get2DCells(true) has something to show for
                // them.
                CreateNewCompartmentsAftOfTrvBhd(part);
            }
        }

        private void CreateNewCompartmentsAftOfTrvBhd(TransverseBulkheadPart csPart)
        {
            var index = csPart.Position.ValueInMeter - Comp_AftFwd_IntersectionOffset;
            var intersection = new Intersection2D();
            ScantlingsIntersectHelper.IntersectCellTopology(csPart.GetGeometryPart(), intersection, GetProjection(index), false, 12, false, false);

            var uniqueKey = csPart.ScriptableName;
            if (_compartments2D_alt == null)
            {
                _compartments2D_alt = new Dictionary<string, IEnumerable<ICompartment2D>>();
            }
            _compartments2D_alt.Remove(uniqueKey);
            // Same outside filter as the main slice, so both sides can be matched cell-for-cell by
            // the same selection logic.
            _compartments2D_alt.Add(uniqueKey, intersection.Compartments.Where(x => !x.IsOutside()).Select(y => y));
        }

        /// <summary>
        /// Brings the cache in line with the workspace before the given part is shown. Every
        /// workspace cross-section part whose cache state is anything other than NotLoaded loses
        /// both entries, and entries whose name is no longer a scripting variable are dropped. The
        /// given part is then sliced again if it has no main entry, so such parts are rebuilt on
        /// each call.
        /// </summary>
        private void ClearUnusedAndCreateNew2DCompartments(CrossSectionPart crossSectionPart)
        {
            // A null part leaves the cache untouched.
            if (crossSectionPart == null)
                return;

            if (_compartments2D == null)
            {
                _compartments2D = new Dictionary<string, IEnumerable<ICompartment2D>>();
            }
           
            foreach (var csPart in Workspace.Items.OfType<CrossSectionPart>())
            {
                if (csPart.EnumCacheState != GALDALOR.Commons.Plugin.Interfaces.EnumCacheState.NotLoaded)
                {
                    _compartments2D.Remove(csPart.ScriptableName);
                    _compartments2D_alt?.Remove(csPart.ScriptableName);
                }
            }
            var keysToBeRemoved = _compartments2D.Keys.Where(k => !_scriptingService.HasVariable(k)).ToList();
            foreach (var k in keysToBeRemoved)
            {
                _compartments2D.Remove(k);
            }

            if (_compartments2D_alt != null)
            {
                var keysToBeRemoved2 = _compartments2D_alt.Keys.Where(k => !_scriptingService.HasVariable(k)).ToList();
                foreach (var k in keysToBeRemoved2)
                {
                    _compartments2D_alt.Remove(k);
                }
            }

            if (!_compartments2D.ContainsKey(crossSectionPart.ScriptableName))
            {
                CreateNewCompartments(crossSectionPart);
            }

        }

        /// <summary>
        /// Call this before Get2DCells or any selection method; a null part sets the key to
        /// string.Empty and skips the rebuild.
        /// </summary>
        public void SetCurrentCrossSectionKey(CrossSectionPart csPart)
        {
            _currentCrossSectionKey = csPart != null ? csPart.ScriptableName : string.Empty;
            ClearUnusedAndCreateNew2DCompartments(csPart);
        }

        private static Projection2D GetProjection(double xPosition)
        {
            var projection = new Projection2D();
            // Projects along X through the point (xPosition, 0, 0), giving the transverse section
            // at that longitudinal position.
            projection.SetProjection(EnumProjection.X, new Point3D(xPosition, 0, 0));
            return projection;
        }

        /// <summary>
        /// Persists after Get2DCells returns and decides which dictionary GetCompartment,
        /// GetCompartments and the join logic search.
        /// </summary>
        private bool AlternativeSide { get; set; }

        private Dictionary<string, IEnumerable<ICompartment2D>> Compartments2D => AlternativeSide ? _compartments2D_alt : _compartments2D;

        /// <summary>
        /// Sets AlternativeSide as a side effect, then returns an empty list when that side has no
        /// dictionary or no entry for the current key. Otherwise each cell is paired with its
        /// compartment's mapping color.
        /// </summary>
        public IList<ColorCell2D> Get2DCells(bool alternativeSide = false)
        {
            var cells = new List<ColorCell2D>();
            AlternativeSide = alternativeSide;
            var compartments = Compartments2D;

            if (compartments == null)
                return cells;
            if (!compartments.ContainsKey(_currentCrossSectionKey))
                return cells;

            foreach (var compartment in compartments[_currentCrossSectionKey])
            {
                var compartmentColor = GetColor(compartment.CsisCompartment);
                cells.AddRange(compartment.Cells.Select(cell2D => new ColorCell2D { Cell2D = cell2D, Color = compartmentColor }));
            }

            return cells;
        }

        public void UpdateGraphicsForSelection(IList<ICell2D> cells2D)
        {
            // Clears the old highlight while CurrentlySelectedCompartments still holds the
            // previous selection; doing it after the reassignment would leave stale highlights.
            UpdateGraphicsOnDeselection();
            if (cells2D == null || !cells2D.Any())
            {
                CurrentlySelectedCompartments = null;
            }
            else
            {
                CurrentlySelectedCompartments = GetCompartments(cells2D);
                // The selection can grow beyond the clicked cells before anything is highlighted.
                ConsiderJoinedCompartmentsInSelection();
                UpdateGraphicsOnSelection();
            }
        }

        /// <summary>
        /// Extends the selection with compartments joined to the selected ones and returns true
        /// only when the list grew. An unmapped compartment (CsisCompartment below 0) joins others
        /// that share the same Compartment3D reference, and a mapped one joins every other
        /// compartment with the same mapping. For example, one selected compartment mapped to 3
        /// with two others also mapped to 3 grows the count from 1 to 3.
        /// </summary>
        private bool ConsiderJoinedCompartmentsInSelection()
        {
            if (CurrentlySelectedCompartments == null)
                return false;

            var compartmentsCountBefore = CurrentlySelectedCompartments.Count;
            // Additions are collected first because adding to the list while enumerating it would
            // throw InvalidOperationException.
            var additionalCompartments = new List<ICompartment2D>();
            foreach (var compartment in CurrentlySelectedCompartments.Select(x => x as Compartment2D))
            {
                // Entries that are not Compartment2D are left out of the join search.
                if (compartment == null)
                    continue;

                IList<ICompartment2D> joinedCompartments;
                if (compartment.CsisCompartment < 0 && CurrentCompartments2D != null)
                { 
                    //Identical compartment3D means that cell from another script in the same crossSection part is chosen,
                    //try to find connected compartment (from other script) with same CsisMapping
                    joinedCompartments = new List<ICompartment2D>();
                    foreach (var comp2DtoSearch in CurrentCompartments2D.Select(x => x as Compartment2D))
                    {
                        if (comp2DtoSearch == compartment)
                            continue;

                        if (comp2DtoSearch?.Compartment3D == compartment.Compartment3D)
                        {
                            joinedCompartments.Add(comp2DtoSearch);
                        }
                    }
                }
                else
                {
                    //this will also find a wide or rectangular compartment with same CsisMapping and add it to the selected compartments
                    joinedCompartments = CurrentCompartments2D?.Where(x => x != compartment && (x.CsisCompartment == compartment.CsisCompartment)).ToList();
                }

                if (joinedCompartments != null && joinedCompartments.Any())
                {
                    additionalCompartments.AddRange(joinedCompartments);
                }
            }

            foreach (var additionalCompartment in additionalCompartments)
            {
                // Guards against duplicates when two selected compartments share the same joined
                // neighbours.
                if (!CurrentlySelectedCompartments.Contains(additionalCompartment))
                {
                    CurrentlySelectedCompartments.Add(additionalCompartment);
                }
            }

            return compartmentsCountBefore < CurrentlySelectedCompartments.Count;
        }

        private void UpdateGraphicsOnSelection()
        {
            if (CurrentlySelectedCompartments == null || !CurrentlySelectedCompartments.Any())
                return;

            var cellsToBeUpdated = GetFiguresForUpdate(CurrentlySelectedCompartments);
            if (cellsToBeUpdated == null)
                return;

            SetSelectionOfGrCells(cellsToBeUpdated, true);
        }

        /// <summary>
        /// Each figure is cast straight to GrCell2D, flagged, and redrawn at once.
        /// </summary>
        private static void SetSelectionOfGrCells(IEnumerable<IFigure> cellsToBeUpdated, bool selectionStatus)
        {
            foreach (var figure in cellsToBeUpdated)
            {
                var cell2D = (GALDALOR.Nauticus.HullGeometry.Figures.GrCell2D)figure;
                if (cell2D != null)
                {
                    cell2D.IsSelected = selectionStatus;
                    figure.UpdateVisual();
                }
            }
        }

        private void UpdateGraphicsOnDeselection()
        {
            if (CurrentlySelectedCompartments == null || !CurrentlySelectedCompartments.Any())
                return;
            var cellsToBeUpdated = GetFiguresForUpdate(CurrentlySelectedCompartments);
            if (cellsToBeUpdated == null)
                return;

            SetSelectionOfGrCells(cellsToBeUpdated, false);
        }

        /// <summary>
        /// Gathers every figure in CellFigures whose Cell2D is one of the compartments' cells;
        /// CellFigures must be set before a selection is made.
        /// </summary>
        private IEnumerable<IFigure> GetFiguresForUpdate(IList<ICompartment2D> compartments)
        {
            var figures = new List<IFigure>();
            foreach (var comp2D in compartments)
            {
                foreach (var cell in comp2D.Cells)
                {
                    figures.AddRange(CellFigures.Where(x => ((GALDALOR.Nauticus.HullGeometry.Figures.GrCell2D)x).Cell2D == cell));
                }
            }

            return figures;
        }

        /// <summary>
        /// Single-compartment variant used by mapping updates; returns an empty list while
        /// CellFigures is null.
        /// </summary>
        private IEnumerable<IFigure> GetFiguresForUpdate(ICompartment2D compartment)
        {
            var figures = new List<IFigure>();
                foreach (var cell in compartment.Cells)
                {
                    if (CellFigures != null)
                    {
                        figures.AddRange(CellFigures.Where(x => ((GALDALOR.Nauticus.HullGeometry.Figures.GrCell2D)x).Cell2D == cell));
                    }
                }
            return figures;
        }

        /// <summary>
        /// Recolors every cell on both slices of the current part from the current mappings,
        /// reading the fields directly so the AlternativeSide setting is ignored. All labels are
        /// removed, and CompartmentDeserializer then chooses which changed cells get one back, so
        /// it must be assigned whenever any cell changed.
        /// </summary>
        public void UpdateGraphicsOnMappingChanged()
        {
            var cellsChanged = new List<GALDALOR.Nauticus.HullGeometry.Figures.GrCell2D>();
            if (_compartments2D != null && _compartments2D.ContainsKey(_currentCrossSectionKey))
            {
                foreach (var comp2D in _compartments2D[_currentCrossSectionKey])
                {
                    foreach (var item in GetFiguresForUpdate(comp2D))
                    {
                        var cell2D = (GALDALOR.Nauticus.HullGeometry.Figures.GrCell2D)item;
                        if (cell2D != null)
                        {
                            cell2D.Color = GetColor(comp2D.CsisCompartment);
                            cell2D.RemoveLabel();
                            cellsChanged.Add(cell2D);
                            item.UpdateVisual();
                        }
                    }
                }
            }

            if (_compartments2D_alt != null && _compartments2D_alt.ContainsKey(_currentCrossSectionKey))
            {
                foreach (var comp2D in _compartments2D_alt[_currentCrossSectionKey])
                {
                    foreach (var item in GetFiguresForUpdate(comp2D))
                    {
                        var cell2D = (GALDALOR.Nauticus.HullGeometry.Figures.GrCell2D)item;
                        if (cell2D != null)
                        {
                            cell2D.Color = GetColor(comp2D.CsisCompartment);
                            cell2D.RemoveLabel();
                            cellsChanged.Add(cell2D);
                            item.UpdateVisual();
                        }
                    }
                }
            }

            if (cellsChanged.Any())
            {
                foreach (var labelCell in CompartmentDeserializer.GetLabelCells(cellsChanged))
                {
                    labelCell.AddLabel();
                }

                // New mappings can make more compartments share a mapping with the selection, so
                // the highlight is redrawn only when the selection actually grew.
                if (ConsiderJoinedCompartmentsInSelection())
                {
                    UpdateGraphicsOnSelection();
                }
            }
        }

        /// <summary>
        /// Empties both caches and drops the figures, while the current key, the selection and
        /// AlternativeSide stay unchanged.
        /// </summary>
        public void Reset()
        {
            CellFigures = null;
            _compartments2D?.Clear();
            _compartments2D_alt?.Clear();
        }
    }
}
