using OBBEBEX.One.Geometry;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.UndoRedo;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Graphics;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace GALDALOR.Commons.StructuralModel.Model
{
    public partial class Panel : CompositeConcept, IPanel
    {
        /// <summary>
        /// A panel is outer shell when one of its surface concepts is outer shell.
        /// </summary>
        public bool IsOuterShell => GetSurfaceConceptsOnPanel().Any(s => s.IsOuterShell());

        /// <summary>
        /// The command of the undo step that replaces the panel's stiffeners: it has none of its
        /// own, so the steps inside it journal their own script lines.
        /// </summary>
        public string GetCreateStiffenersUndoCommand() => null;

        #region Private Methods

        /// <summary>
        /// Adjust the position on the plate seam at the last strake so it uses the panel end plate.
        /// </summary>
        /// <param name="position">The position on the plate seam.</param>
        private void AdjustSeamPositionOnLastPlateStrake(Position position)
        {
            var positionReference = position.DistanceReference.Value;
            switch (positionReference)
            {
                case EnumDistRef.GLOBALX:
                    // Use seam position if available, else the plate end on the panel.
                    if (position.Point.HasValue)
                    {
                        position.DistanceValue.ValueInMeter = position.Point.Value.X;
                    }
                    else
                    {
                        var panelPoint = IntersectionHelper.GetModellingEndPointOnCurveAtPosition(this, PlateTopology, position);
                        if (panelPoint.HasValue)
                        {
                            position.DistanceValue.ValueInMeter = panelPoint.Value.X;
                        }
                    }

                    break;
                case EnumDistRef.GLOBALY:
                    // Use seam position if available, else the plate end on the panel.
                    if (position.Point.HasValue)
                    {
                        position.DistanceValue.ValueInMeter = position.Point.Value.Y;
                    }
                    else
                    {
                        var panelPoint = IntersectionHelper.GetModellingEndPointOnCurveAtPosition(this, PlateTopology, position);
                        if (panelPoint.HasValue)
                        {
                            position.DistanceValue.ValueInMeter = panelPoint.Value.Y;
                        }
                    }

                    break;
                case EnumDistRef.GLOBALZ:
                    // Use seam position if available, else the plate end on the panel.
                    if (position.Point.HasValue)
                    {
                        position.DistanceValue.ValueInMeter = position.Point.Value.Z;
                    }
                    else
                    {
                        var panelPoint = IntersectionHelper.GetModellingEndPointOnCurveAtPosition(this, PlateTopology, position);

                        if (panelPoint.HasValue)
                        {
                            position.DistanceValue.ValueInMeter = panelPoint.Value.Z;
                        }
                    }

                    break;
                case EnumDistRef.LOCALX:
                    Position matchingPosition = position.GetCorrespondingPositionOnPreviousStrake();

                    // Position in model coordinate system or no corresponding strake
                    if (matchingPosition == null)
                    {
                        position.DistanceValue.ValueInMeter = BoundingBox.MaxPoint.X - BoundingBox.MinPoint.X;
                    }
                    else
                    {
                        // Seam is in relative coordinate system, try to anchor x position at same position as matching position in previous plate
                        if (position.Point.HasValue && matchingPosition.Point.HasValue)
                        {
                            // The distance is the absolute X gap between this seam point and the
                            // matching point on the previous strake, so the order of the two
                            // strakes along X does not change the sign.
                            position.DistanceValue.ValueInMeter = Math.Abs(position.Point.Value.X - matchingPosition.Point.Value.X);
                        }
                        // Seam does not have any coordinates, do nothing, keep panel relative position
                    }
                    break;
                case EnumDistRef.LOCALY:
                    matchingPosition = position.GetCorrespondingPositionOnPreviousStrake();
                    // Position in model coordinate system or no corresponding strake
                    if (matchingPosition == null)
                    {
                        position.DistanceValue.ValueInMeter = BoundingBox.MaxPoint.Y - BoundingBox.MinPoint.Y;
                    }
                    else
                    {
                        // Seam is in relative coordinate system, try to anchor y position at same position as matching position in previous plate
                        if (position.Point.HasValue && matchingPosition.Point.HasValue)
                        {
                            position.DistanceValue.ValueInMeter = Math.Abs(position.Point.Value.Y - matchingPosition.Point.Value.Y);
                        }
                        // Seam does not have any coordinates, do nothing, keep panel relative position
                    }

                    break;
                case EnumDistRef.LOCALZ:
                    matchingPosition = position.GetCorrespondingPositionOnPreviousStrake();

                    // Position in model coordinate system or no corresponding strake
                    if (matchingPosition == null)
                    {
                        position.DistanceValue.ValueInMeter = BoundingBox.MaxPoint.Z - BoundingBox.MinPoint.Z;
                    }
                    else
                    {
                        // Seam is in relative coordinate system, try to anchor z position at same position as matching position in previous plate
                        if (position.Point.HasValue && matchingPosition.Point.HasValue)
                        {
                            position.DistanceValue.ValueInMeter = Math.Abs(position.Point.Value.Z - matchingPosition.Point.Value.Z);
                        }
                        // Seam does not have any coordinates, do nothing, keep panel relative position
                    }

                    break;
                case EnumDistRef.DISTCURVE:
                    // The ancestor is used without a null check, so a position with the DISTCURVE
                    // reference must sit under a PlateStrake.
                    var strake = position.GetAncestor<PlateStrake>(false);
                    // Only the first position in the end seam takes the start width; every other
                    // position, and any seam that is not a PathPositions, takes the end width.
                    if (strake.SeamEnd is PathPositions pathPositions && pathPositions.Positions.IndexOf(position) == 0)
                    {
                        position.DistanceValue.ValueInMeter = strake.WidthStart.ValueInMeter;
                    }
                    else
                    {
                        position.DistanceValue.ValueInMeter = strake.WidthEnd.ValueInMeter;
                    }

                    break;
            }
        }

        #endregion Private Methods

        public bool IsCoveredByPlates()
        {
            var strakesFromEdgeLoop = GetAllValidPlateStrakes();
            // Use the faster way first for strakes defined by edge loop only
            if (strakesFromEdgeLoop.Count > 0)
            {
                // Only the last valid strake is checked, because strakes are kept in order along
                // the panel, so only the last one can reach the panel end.
                return strakesFromEdgeLoop.Last().IsAtPanelEnd;
            }

            // The panel has general plates - use a slower approach, maybe there's a sliver plate that does not fully cover the edge?
            var mappedFaces = new HashSet<RefFace>(PlateGroups.SelectMany(pg => pg.Plates).SelectMany(p => p.Faces));
            // There can be more faces than those covered by plates, check if all faces are mapped to plates
            return PlateTopology.Faces.All(f => f.IsCutCutoutFace || mappedFaces.Contains(f));
        }

        public bool HasPlates()
        {
            return GetAllValidPlateGroups().Count > 0;
        }

        public void Reverse()
        {
            // Strakes are reversed first and stiffeners second. Both use the panel start and end
            // lengths as they stand, which are not changed here.
            ReverseStrakes();
            ReverseStiffeners();
        }

        private void ReverseStrakes()
        {
            // The strakes are copied to a list first, because PlateGroups is changed below while
            // the list is still being read.
            var list = GetAllPlateStrakes().ToList();
            if (!list.Any())
            {
                return;
            }

            // Update seam modes ...
            foreach (var strake in list)
            {
                if (strake.SeamEnd is PathPositions pathPositions)
                {
                    foreach (var position in pathPositions.Positions)
                    {
                        // The start position of the seam is measured against the panel length at
                        // the start, and every other position against the length at the end.
                        var panelLength = position == pathPositions.StartPosition ? LengthStartMillimeter : LengthEndMillimeter;
                        var distance = position == pathPositions.StartPosition ? strake.WidthStart.ValueInMillimeter : strake.WidthEnd.ValueInMillimeter;
                        if (position.DistanceReference.Value == EnumDistRef.DISTCURVE)
                        {
                            // Distances along the curve are flipped about the panel length. For
                            // example, a seam 800 mm from the start on a 3000 mm panel ends up
                            // 2200 mm from the start. Only DISTCURVE positions are changed; global
                            // and local positions stay as they are.
                            position.DistanceValue.ValueInMillimeter = panelLength - distance;
                        }
                    }
                }
            }

            // All the strakes are removed before any are added back, so PlateGroups ends up
            // holding them in reversed order instead of holding duplicates.
            foreach (var strake in list)
            {
                PlateGroups.Remove(strake);
            }

            // ... then a reverse using the in-place operation
            list.Reverse();

            // ... and update the panel structure
            foreach (var plateStrake in list)
            {
                PlateGroups.Add(plateStrake);
            }
        }

        private void ReverseStiffeners()
        {
            foreach (var stiffener in GetAllStiffeners())
            {
                if (stiffener.Path is PathPositions pathPositions)
                {
                    foreach (var position in pathPositions.Positions)
                    {
                        var panelLength = position == pathPositions.StartPosition ? LengthStartMillimeter : LengthEndMillimeter;

                        if (position.DistanceReference.Value == EnumDistRef.DISTCURVE
                            && position.DistanceReferenceDirection.Value == EnumDistRefDirection.Forward
                            && position.ReferenceObject.Value == DistanceReferenceObject.StartOfPanel)
                        {
                            // Both the Forward and the Backward branch apply the same flip. Only
                            // positions measured along the curve from the panel start are changed.
                            position.DistanceValue.ValueInMillimeter = panelLength - position.DistanceValue.ValueInMillimeter;
                        }
                        else if (position.DistanceReference.Value == EnumDistRef.DISTCURVE
                                 && position.DistanceReferenceDirection.Value == EnumDistRefDirection.Backward
                                 && position.ReferenceObject.Value == DistanceReferenceObject.StartOfPanel)
                        {
                            position.DistanceValue.ValueInMillimeter = panelLength - position.DistanceValue.ValueInMillimeter;
                        }
                    }
                }
            }
        }

        #region DataFlow
        public override void UpdateDataFlowRelations()
        {
            foreach (var strake in GetAllPlateStrakes())
            {
                AddReference(strake);
            }

            // Several stiffeners can share one group, so the groups are made distinct and each one
            // is referenced once.
            foreach (var stiffenerGroup in GetAllStiffeners().Select(s => s.ParentGroup).Distinct())
            {
                AddReference(stiffenerGroup);
            }
            AddReference(StartXPosition);
            AddReference(EndXPosition);
            // The reference here goes the other way: the structural object depends on this panel.
            StructuralObject.AddReference(this);
            if (_surfaceConcepts != null)
            {
                foreach (var surface in _surfaceConcepts)
                {
                    AddReference(surface);
                }
            }

            // StructuralPart can be null, and then a null reference is passed on.
            AddReference(StructuralPart?.GeometryContainer);

            // The panel is the only parent of the graphics container so the references must be embedded in the panel
            _graphicsContainer.AddReference(this);
        }
        protected override void RegisterChildrenInDataFlow()
        {
            base.RegisterChildrenInDataFlow();

            // Register the graphics container as its own data flow object
            if (_graphicsContainer.DataFlowEntry == null)
            {
                // The container is registered only once, while it has no entry. Its name is the
                // panel's scriptable name followed by "GraphicsContainer".
                DataFlowService.Service?.Register("Geometry", ScriptableName + "GraphicsContainer", _graphicsContainer);
            }
        }

        protected override void DeleteChildrenFromDataFlow()
        {
            base.DeleteChildrenFromDataFlow();

            // The graphics container has its own data flow entry, so it is deleted here in its own
            // step, after the base children.
            DeleteFromDataFlow(_graphicsContainer);
        }
        #endregion DataFlow

        [XmlIgnore]
        public IEnumerable<object> TagForGraphicModel { get; set; }

        [XmlIgnore]
        public OBBEBEX.One.Graphics.Model GraphicModel { get; set; }

        /// <summary>
        /// Since the PlateGroups collection of a composite plate strake only contains sub-plate strakes which is temporary, 
        /// this method is used to register the composite plate strake's PlateGroups collection changed as an undo action.
        /// </summary>
        /// <param name="command">The command name.</param>
        /// <param name="addedStrakes">The added strakes.</param>
        /// <param name="removedStrakes">The removed strakes.</param>
        internal void CreateCompositePlateGroupsCollectionChangedUndoRedoAction(string command, List<PlateGroup> addedStrakes, Dictionary<int, PlateGroup> removedStrakes)
        {
            var undoRedoAction = new CompositePlateStrakesCollectionChangedUndoRedoAction(this, command);
            // Passing null for the removed strakes means the action records additions only. The
            // dictionary keys appear to hold the collection indexes the strakes are restored at.
            undoRedoAction.AddActions(addedStrakes, removedStrakes);
            undoRedoAction.AddToService();
        }

        /// <summary>
        /// Creates an undo/redo action for when adding new PlateStrake objects. 
        /// It is part of the scantlings undo/redo transaction and Plate creation tests use its command example when issuing the creation command in the test.
        /// </summary>
        /// <param name="results">All the results from attempting to create the plate strakes. One cannot assume all items in the list was a success.</param>
        internal void CreateAddPlateStrakesUndoRedoAction(List<ResultItem> results)
        {
            var addedStrakes = new List<PlateGroup>();

            foreach (var item in results)
            {
                // Only results that completed and created a PlateGroup are recorded. Failed
                // results and results of any other kind are skipped.
                if (item.Status == ResultStatus.Completed && item.ObjectCreated is PlateGroup plateStrake)
                {
                    addedStrakes.Add(plateStrake);
                }
            }

            // When nothing was created, no undo action is added, so the undo history gets no empty
            // entry.
            if (addedStrakes.Count > 0)
            {
                // The command text is a script call on this panel, written as the panel's
                // scriptable name followed by ".CreatePlateGroups();".
                CreateCompositePlateGroupsCollectionChangedUndoRedoAction(ScriptableName + ".CreatePlateGroups();", addedStrakes, null);
            }
        }

        /// <summary>
        /// Register the composite CutOut's CutOuts collection changed as an undo action.
        /// </summary>
        /// <param name="command">The command name.</param>
        /// <param name="addedCutOuts">The added CutOuts.</param>
        /// <param name="removedCutOuts">The removed CutOuts.</param>
        internal void CreateCompositeCutOutsCollectionChangedUndoRedoAction(string command, List<CutOut> addedCutOuts, Dictionary<int, CutOut> removedCutOuts)
        {
            var undoRedoAction = new CompositeCutOutsCollectionChangedUndoRedoAction(this, command);
            undoRedoAction.AddActions(addedCutOuts, removedCutOuts);
            undoRedoAction.AddToService();
        }

        /// <summary>
        /// Creates an undo/redo action for when adding new Composite CutOut objects. 
        /// It is part of the scantlings undo/redo transaction and Plate creation tests use its command example when issuing the creation command in the test.
        /// </summary>
        /// <param name="results">All the results from attempting to create the CutOuts. One cannot assume all items in the list was a success.</param>
        /// <param name="segment">The underlying UVSegment for the CutOuts</param>
        /// <param name="breadth">Breadth of the CutOut</param>
        /// <param name="referenceDistance">Distance from node to start the CutOut</param>
        /// <param name="mode">The method of creation of the CutOuts</param>
        /// <param name="nodeReference">The corresponding node reference for the UVSegment</param>
        /// <param name="stiffenerReference">The reference if one was used to generate a corresponding UVSegment in Grillage Concept</param>
        internal void CreateAddSimplifiedCutOutsUndoRedoAction(List<ResultItem> results, UVSegment segment, LengthParameter breadth, LengthParameter referenceDistance, OpeningMode mode, UVNode nodeReference, Stiffener stiffenerReference)
        {
            var addedCutOuts = new List<CutOut>();

            foreach (var item in results)
            {
                if (item.Status == ResultStatus.Completed && item.ObjectCreated is CutOut cutOut)
                {
                    addedCutOuts.Add(cutOut);
                }
            }

            // When nothing was created, no undo action is added.
            if (addedCutOuts.Count > 0)
            {
                // A missing node or stiffener is written into the command text as the literal
                // null, so the script keeps its argument count and order.
                string nodeScriptableName = nodeReference != null ? nodeReference.ScriptableName : "null";
                string stiffenerScriptableName = stiffenerReference != null ? stiffenerReference.ScriptableName : "null";
                CreateCompositeCutOutsCollectionChangedUndoRedoAction(
                    $"{ScriptableName}.CreateOpening({segment.ScriptableName}, {breadth.Expression}, {referenceDistance.Expression}, {mode.ToString()}, {nodeScriptableName}, {stiffenerScriptableName});",
                    addedCutOuts,
                    null);
            }
        }

        public ScantlingsUndoTransactionScope BeginScantlingsUndoScope(string command = null, ScantlingsChange change = ScantlingsChange.Undefined, PanelUpdateTypeInUndoTransaction panelUpdateTypeInUndoTransaction = PanelUpdateTypeInUndoTransaction.BuildTopology)
        {
            return new ScantlingsUndoTransactionScope(this, command, change, panelUpdateTypeInUndoTransaction);
        }

        /// <summary>
        /// Check if a given plate surface belongs to the panel.
        /// </summary>
        /// <param name="surface">The surface to check</param>
        /// <param name="onlyPlates">True if only plate seams reference the surface</param>
        /// <param name="onlyStiffeners">True if only stiffeners reference the surface</param>
        /// <returns>True if the surface belongs to the panel</returns>
        public bool IsReferencingGeometry(SurfaceConceptBase surface, out bool onlyPlates, out bool onlyStiffeners)
        {
            onlyPlates = false;
            onlyStiffeners = false;
            // This loop only records whether some stiffener path uses the surface. Only the seam
            // loop below can return early.
            foreach (var stiffener in GetAllStiffeners())
            {
                if (stiffener.Path.IsReferencingGeometry(surface))
                {
                    onlyStiffeners = true;
                    break;
                }
            }

            foreach (var seam in GetAllGeneralPlateGroups().SelectMany(g => g.Seams))
            {
                if (seam.IsReferencingGeometry(surface))
                {
                    // When both stiffeners and seams use the surface, both flags end up false and
                    // the method returns true.
                    if (onlyStiffeners)
                    {
                        onlyStiffeners = false;
                    }
                    else
                    {
                        onlyPlates = true;
                    }

                    return true;
                }
            }

            // When no seam uses the surface, the result is whatever the stiffener loop found.
            return onlyStiffeners;
        }

        /// <summary>
        /// Checks if the panel is completely at starboard side of the parent structure.
        /// </summary>
        /// <returns>True if the panel is on the starboard side</returns>
        public bool IsOnStarboardSideOnly()
        {
            // A surface counts as starboard only when its largest Y is below 1e-7. This tolerance
            // lets surfaces on the centre plane pass. A panel with no ref surfaces returns true.
            return this.RefSurfaces.All(p => p.Surface.GetBoundingBox().MaxPoint.Y < 1e-7);
        }

        /// <summary>
        /// Get all the faces not attached to the plate
        /// </summary>
        /// <returns>The list of not attached faces</returns>
        public List<RefFace> GetAllFacesNotAttachedToPlate()
        {
            var mappedFaces = new HashSet<RefFace>();
            var unMappedFaces = new List<RefFace>();

            foreach (var pg in PlateGroups)
            {
                foreach (var plate in pg.Plates)
                {
                    foreach (var face in plate.Faces)
                    {
                        mappedFaces.Add(face);
                    }
                }
            }

            foreach (var face in PlateTopology.Faces)
            {
                // Cut-out faces are left out, which matches the rule used in IsCoveredByPlates.
                if (!mappedFaces.Contains(face) && !face.IsCutCutoutFace)
                {
                    unMappedFaces.Add(face);
                }
            }

            return unMappedFaces;
        }

        /// <summary>
        /// Method for setting symmetry value on all subordinate panel objects.
        /// </summary>
        /// <param name="sym"></param>
        internal void SetSymmetryOnDescendants(EnumSymmetry sym)
        {
            foreach (var group in PlateGroups)
            {
                group.Symmetry.Value = sym;
                foreach (var plate in group.Plates)
                {
                    plate.Symmetry.Value = sym;
                }
            }
            foreach (var group in StiffenerGroups)
            {
                foreach (var stiffener in group.Stiffeners)
                {
                    stiffener.Symmetry.Value = sym;
                }
            }
            foreach (var cutOut in CutOuts)
            {
                cutOut.Symmetry.Value = sym;
            }
        }

        /// <summary>
        /// Method for retrieving a list of all the surface concepts on the panel.
        /// </summary>
        /// <returns>List of surface concepts on the panel, empty if there is no surface concepts on the panel.</returns>
        public List<SurfaceConceptBase> GetSurfaceConceptsOnPanel()
        {
            // Connected surface concepts take priority. The lookup through the ref surfaces is
            // used only when no concept is connected. Returning a copy means callers cannot change
            // the field.
            if (_surfaceConcepts != null && _surfaceConcepts.Count > 0)
            {
                return _surfaceConcepts.ToList();
            }

            var list = new List<SurfaceConceptBase>();
            foreach (var rs in RefSurfaces)
            {
                if (rs.Surface != null)
                {
                    // Ref surfaces without a surface, and names that find no concept, are skipped
                    // without any message.
                    if (StructuralPart.FindSurfaceConcept(rs.Surface.ParentConceptScriptableName) is SurfaceConceptBase concept)
                    {
                        list.Add(concept);
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Method for retrieving a list of all the surface concepts on the panel.
        /// </summary>
        /// <returns>List of surface concepts on the panel, empty if there is no surface concepts on the panel.</returns>
        public List<IScriptableObject> GetConceptsOnPanel()
        {
            return GetSurfaceConceptsOnPanel().OfType<IScriptableObject>().ToList();
        }

        /// <summary>
        /// Get the surfaces on the panel.
        /// </summary>
        /// <returns>A list of surfaces on the panel</returns>
        public List<ISurface> GetSurfacesOnPanel()
        {
            return RefSurfaces.Select(rs => rs.Surface).OfType<ISurface>().ToList();
        }

        /// <summary>
        /// Method for retrieving a list of all the GeneralPanel3DBase surface concepts on the panel.
        /// </summary>
        /// <returns>List of GeneralPanel3DBase surface concepts on the panel, empty if there is no surface concepts on the panel.</returns>
        public IEnumerable<GeneralPanel3DBase> GetGeneralPanelConceptsOnPanel()
        {
            return GetSurfaceConceptsOnPanel().OfType<GeneralPanel3DBase>();
        }

        /// <summary>
        /// Connects the panel the given surface concept.
        /// </summary>
        /// <param name="surfaceConcept">The surface concept to include in panel.</param>
        /// <param name="includeInUndoScope">Wheater the update should be part of the undo scope</param>
        /// <param name="addToRefSurfaces">Optionally adds the surface in a RefSurface object to the panel, replacing the existing refsurfaces</param>
        public void ConnectToSurfaceConcept(SurfaceConceptBase surfaceConcept, bool includeInUndoScope = false, bool addToRefSurfaces = false)
        {
            if (includeInUndoScope)
            {
                // The first undo action is recorded before the change and undoes it by clearing
                // the connections, including the ref surfaces.
                NauticusHullUndoRedoService.Service?.AddUndoRedoAction(new PostProcessingUndoRedoAction(true, () => this.ClearConnectionsToSurfaceConcepts(false, true)));
            }
            AddReference(surfaceConcept);
            // The concept is added only once. AddReference above still runs on every call.
            if (!_surfaceConcepts.Contains(surfaceConcept))
            {
                _surfaceConcepts.Add(surfaceConcept);
            }
            // The link is kept in both directions, so the concept points back to this panel as its
            // scantlings panel.
            surfaceConcept.ScantlingsPanel = this;
            if (addToRefSurfaces)
            {
                // Any ref surfaces already on the panel are replaced by the single surface of this
                // concept. The trimmed surfaces are cleared as well, so they cannot refer to the
                // old ones.
                RefSurfaces.Clear();
                RefSurfaces.Add(new RefSurface(surfaceConcept.ScriptableName, surfaceConcept.Surface));
                _trimmedSurfaces.Clear();
            }
            if (includeInUndoScope)
            {
                // The redo action connects the concept again with addToRefSurfaces set, which
                // rebuilds the ref surfaces as well.
                NauticusHullUndoRedoService.Service?.AddUndoRedoAction(new PostProcessingUndoRedoAction(false, () => this.ConnectToSurfaceConcept(surfaceConcept, false, true)));
            }
        }

        /// <summary>
        /// Clears the panels connections to the surface concepts located on the panel.
        /// Note! This method clears references between panel and surface concept but does not update RefSurface property..
        /// </summary>
        /// <param name="includeInUndoScope">Wheater the update should be part of the undo scope</param>
        /// <param name="clearRefSurfaces">Optionally clears the ref surfaces as well (Note. Only used by undo is not to be used in any other context, should never be true)</param>
        public void ClearConnectionsToSurfaceConcepts(bool includeInUndoScope = false, bool clearRefSurfaces = false)
        {
            if (includeInUndoScope)
            {
                // Only the first connected concept is captured for undo. If there are several,
                // undo connects just that one again. With none, it captures null.
                SurfaceConceptBase currentConnection = _surfaceConcepts.FirstOrDefault();
                NauticusHullUndoRedoService.Service?.AddUndoRedoAction(new PostProcessingUndoRedoAction(true, () => ConnectToSurfaceConcept(currentConnection, false, true)));
            }
            // Each concept's back link to the panel and its data flow reference are cleared before
            // the set is emptied.
            foreach (var sc in _surfaceConcepts)
            {
                sc.ScantlingsPanel = null;
                DataFlowEntry?.ClearReference(sc);
            }
            _surfaceConcepts.Clear();
            if (clearRefSurfaces)
            {
                RefSurfaces.Clear();
                _trimmedSurfaces.Clear();
            }
            if (includeInUndoScope)
            {
                NauticusHullUndoRedoService.Service?.AddUndoRedoAction(new PostProcessingUndoRedoAction(false, () => ClearConnectionsToSurfaceConcepts(false, true)));
            }
        }

        /// <summary>
        /// Retrieve the panel's normal for the given point.
        /// </summary>
        /// <param name="point">The specified point</param>
        /// <returns>The panel's normal for the specified point</returns>
        public Vector3D GetPanelNormal(Point3D point)
        {
            foreach (var sc in GetSurfaceConceptsOnPanel())
            {
                var normal = sc.Surface.GetSurfaceNormal(point);
                // A zero-length normal is taken to mean the point is not on that surface, so the
                // next concept is tried. When none of them gives a normal, the default vector is
                // returned, which callers must check for.
                if (normal.LengthSquared > 0)
                {
                    return normal;
                }
            }

            return default;
        }

        /// <summary>
        /// Used to determine if a given point is located on the panel, when both panel arrays and panels are scaled with native aspect ratio with no manual scaling this method can replace PointInOrOnTheCondigousSurfaces
        /// </summary>
        /// <param name="point">the point to be checked if it is on the panel</param>
        /// <returns>true if the given point is on the panel</returns>
        public bool IsPointOnPanel(Point3D point)
        {
            foreach (var surface in GetSurfacesToCheckIfPointIsOnPanel())
            {
                // Any single surface that holds the point is enough. When there are no surfaces,
                // the result is false.
                if (surface.IsPointOnSurface(point, true))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
