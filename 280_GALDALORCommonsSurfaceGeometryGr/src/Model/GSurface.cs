/*
 * Builds the drawable children of one Surface (face meshes, boundary curves, error graphics and a
 * text label) and later switches them on or off for view cases, view filters and error
 * highlighting. Generate clears the model, fills one view-case value per view case, then calls
 * GenerateGeometryFromFaces. That method either meshes each face directly or, when the surface has
 * an import error, hands the whole job to GenerateWithImportErrors. Both paths grow _boundingBox
 * and collect face centre points into _averageNormal, and UpdateLabels places its text from those
 * two fields, so labels depend on Generate having run first. The id returned by GetReference is
 * fixed in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Graphics.ViewCases;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using Vector3D = OBBEBEX.One.Geometry.Vector3D;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.Model
{
    /// <summary>
    /// Represent graphical equivalent of a surface
    /// </summary>
    public class GSurface : Primitive3D, IColorCodeToApply, IReferencable<Guid>
    {
        /// <summary>
        /// The surface actually drawn, which may be one split part of the concept's surface rather
        /// than the concept's own surface; both constructors read its Name in the base call, so it
        /// must not be null.
        /// </summary>
        private readonly Surface _surface;
        /// <summary>
        /// The first constructor leaves LimitConcept null and the second leaves SurfaceConcept
        /// null, so later code chooses between SurfaceTag and LimitSurfaceTag, and between the two
        /// tooltip forms, by checking which of these is set.
        /// </summary>
        public ISurfaceConcept SurfaceConcept;
        public ISurfaceLimitConcept LimitConcept;

        /// <summary>
        /// Flag to be set to true in graph SuperSurface.Draw() if the part is cut
        /// at the centre line.
        /// Difference between a geometry and surfaces is that geometry is cut at
        /// centre-line immediately during inspect,whereas surfaces are cut only
        /// when the surface is drawn in the graph.
        /// The geometry which got cut is indicated by Mirror flag.
        /// </summary>
        internal bool IsCutAtCentreLine { get; private set; }

        /// <summary>
        /// When the drawn surface is the same object as concept.Surface, the concept's Id is reused
        /// so references to the concept and to this graphic match; a split part, or a null concept
        /// (concept?.Surface is then null), gets a fresh Guid.
        /// </summary>
        public GSurface(IDataFlowTarget target, IGraphicsFactory factory, Surface surface, ISurfaceConcept concept) :
            base(target, "GSurface_" + surface.Name, factory)
        {
            SurfaceConcept = concept;
            LimitConcept = null;
            _surface = surface;
            // Starts empty and is reset so the Update calls made while meshing faces grow it from
            // the first face onward.
            _boundingBox = new BoundingBox();
            _boundingBox.Reset();
            // if surface and original surface in concept the the ident from the SurfaceConcept is OK, if not we need a new one
            _id = surface == concept?.Surface ? concept.Id : Guid.NewGuid();
        }

        /// <summary>
        /// Variant for limit surfaces: the id always comes from the limit concept, so concept must
        /// not be null here.
        /// </summary>
        public GSurface(IDataFlowTarget target, IGraphicsFactory factory, Surface surface, ISurfaceLimitConcept concept) :
            base(target, "GSurface_" + surface.Name, factory)
        {
            LimitConcept = concept;
            SurfaceConcept = null;
            _surface = surface;
            _boundingBox = new BoundingBox();
            _boundingBox.Reset();
            _id = concept.Id;
        }

        /// <summary>
        /// Helper method used by GCombinedGeometry.
        /// Find surfaces that are part of a combined surface and ensure that the graphic_
        /// is generated in the combined surface graphic instead of per subsurface.
        /// This is because visualization only shows quad patches that are inside a combined surface
        /// and triangle patches for the surfaces are drawn on top of the combined shape patches
        /// (this is because the model used for the combined graphics is created with two model3s draw with alpha to create double sided graphics)
        /// </summary>
        /// <param name="others">IList of SurfaceConceptos that are part of a combined shape, if null or empty the standalone graphics will be drawn</param>
        /// <returns>True if graphic should 'redirect' to combined shape graphic</returns>
        public override bool IsPartOfCombined(out IList<object> others)
        {
            // The out parameter is set to null first so it is assigned even when SurfaceConcept is
            // null; the null-conditional call then yields null and the comparison with true turns
            // that into false.
            others = null;
            return SurfaceConcept?.IsPartOfCombined(out others) == true;
        }

        /// <summary>
        /// Genterate graphical presentaions (aka Vertexes and triangles) for all faces in this surface
        /// </summary>
        public override void Generate(ICollection<IViewCase> viewCases)
        {
            // Clear comes first because every later step only adds children. View-case values are
            // then built before meshing, since CreateFaceMesh receives _viewCaseValues.
            Clear();
            CreateViewCaseValues(viewCases, _factory);
            GenerateGeometryFromFaces(_surface, SurfaceConcept, viewCases);

            // Boundary curves are skipped in exactly one case: the surface has an import error and
            // is not included in graphics. Example: no error gives curves; error with
            // IncludeInGraphics true also gives curves.
            if (!_surface.HasImportError() || _surface.IncludeInGraphics)
            {
                GeometryHelper.CreateSurfaceBoundaryCurvesGraphics(this, _factory, viewCases, Colors.Undefined, SurfaceConcept);
            }
                
        }

        /// <summary>
        /// An import error takes priority whatever the concept is. Without an error and with no
        /// SurfaceConcept (a limit-concept GSurface), no face meshes are made here, and only the
        /// boundary curves from Generate appear.
        /// </summary>
        private void GenerateGeometryFromFaces(
            Surface surface,
            ISurfaceConcept concept,
            ICollection<IViewCase> viewCases)
        {
            if (surface.HasImportError())
            {
                GenerateWithImportErrors(surface, concept, LimitConcept, viewCases);
            }
            else if (concept != null)
            {
                // Filled with the centre points each CreateFaceMesh call writes into its own list;
                // the combined list is averaged into _averageNormal.
                var averageCenterPoints = new List<Vector3D>();
                foreach (var face in surface.Faces)
                {
                    // Face-level error markers are drawn even on a surface with no import error,
                    // before the face mesh itself.
                    if (face.ErrorInfoList != null)
                    {
                        foreach (var errorInfo in face.ErrorInfoList)
                        {
                            GenerateErrorInfo(_factory, this, viewCases, errorInfo);
                        }
                    }

                    // Each face widens the box that UpdateLabels later uses to position the label.
                    _boundingBox.Update(face.BoundingBox);
                    var distanceCenterPoints = new List<Vector3D>();
                    var faceMesh = GeometryHelper.CreateFaceMesh(this, new SurfaceTag(face, concept), _viewCaseValues, viewCases, _factory, distanceCenterPoints);
                    averageCenterPoints.AddRange(distanceCenterPoints);
                    Add(faceMesh);
                }

                // Stored for UpdateLabels, which passes it with the bounding box to
                // CreateTextModel.
                _averageNormal = GetNormalAverage(averageCenterPoints);

                // set visibility and tooltip
                Tag = new SurfaceTag(null, concept);
            }
        }

        /// <summary>
        /// Two passes. The first draws edge-error curves reached through the surface's own error
        /// list. The second walks every face: a face whose errors carry an error surface is
        /// replaced by that error surface's faces; any other face is meshed only when the surface
        /// is included in graphics.
        /// </summary>
        private void GenerateWithImportErrors(
            Surface surface,
            ISurfaceConcept concept,
            ISurfaceLimitConcept limitConcept,
            ICollection<IViewCase> viewCases)
        {
            // Errors can point at edges through RelatedObjects; only Edge objects with their own
            // error lists produce curves.
            if (surface != null && surface.ErrorInfoList != null)
            {
                foreach (var errorInfo in surface.ErrorInfoList)
                {
                    if (errorInfo.RelatedObjects != null)
                    {
                        foreach (var obj in errorInfo.RelatedObjects)
                        {
                            if (obj is Edge edge && edge.ErrorInfoList != null)
                            {
                                foreach (var errorInfoEdge in edge.ErrorInfoList)
                                {
                                    // HaveEdgeErrorGraphicsAlready skips an edge whose
                                    // GraphicParent already has an ErrorEdgeTag curve among the
                                    // children, so an edge reached from several errors, or from
                                    // both passes, is drawn once.
                                    if (errorInfoEdge.ErrorCurvesForGraphics != null &&
                                        errorInfoEdge.GraphicParent != null &&
                                        !HaveEdgeErrorGraphicsAlready(errorInfoEdge.GraphicParent))
                                    {
                                        GeometryHelper.CreateErrorCurvesGraphics(this, errorInfoEdge,
                                            errorInfoEdge.ErrorCurvesForGraphics, _factory, viewCases,
                                            Colors.Undefined, errorInfoEdge.Guid());
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Collects centre points from error faces and ordinary faces alike, so the label
            // normal reflects whatever was actually meshed.
            var averageCenterPoints = new List<Vector3D>();

            foreach (var face in surface.Faces)
            {
                // Set when this face was replaced by error-surface faces; the face itself is then
                // not meshed in the branch further down.
                var errorInfoBool = false;

                if (face.ErrorInfoList != null)
                {
                    foreach (var errorInfo in face.ErrorInfoList)
                    {
                        GenerateErrorInfo(_factory, this, viewCases, errorInfo);

                        //Generate Error Faces
                        if (errorInfo.ErrorSurfaceForGraphics != null &&
                            ((Surface)errorInfo.ErrorSurfaceForGraphics).Faces.Count > 0)
                        {
                            // A surface excluded from graphics is still shown temporarily when it
                            // carries error faces, so the import problem stays visible.
                            if (!surface.IncludeInGraphics)
                            {
                                // Generate as temporary visible because of import issue if not include in graphics
                                SetTemporaryVisible(true);
                            }

                            errorInfoBool = true;
                            var distanceCenterPoints = new List<Vector3D>();
                            foreach (var errorSurface in ((Surface)errorInfo.ErrorSurfaceForGraphics).Faces)
                            {
                                // The box grows by the error faces, not by the original face they
                                // stand in for.
                                _boundingBox.Update(errorSurface.BoundingBox);
                                // The tag follows whichever concept this GSurface was built with;
                                // the same choice repeats wherever faces are meshed below.
                                if (concept != null)
                                {
                                    var errorFaceMesh =
                                        GeometryHelper.CreateFaceMesh(
                                            this,
                                            new SurfaceTag(errorSurface, concept), 
                                            _viewCaseValues, 
                                            viewCases,
                                            _factory,
                                            distanceCenterPoints);
                                    Add(errorFaceMesh);
                                }
                                else 
                                {
                                    var errorFaceMesh =
                                        GeometryHelper.CreateFaceMesh(
                                            this,
                                            new LimitSurfaceTag(errorSurface, limitConcept), 
                                            _viewCaseValues,
                                            viewCases,
                                            _factory,
                                            distanceCenterPoints);
                                    Add(errorFaceMesh);
                                }
                            }

                            // The error faces' centre points join the average only after all faces
                            // of that error surface are meshed.
                            averageCenterPoints.AddRange(distanceCenterPoints);

                            // Update view case values for graphics
                            CreateViewCaseValues(_surface, viewCases, _factory);
                        }

                        // GFace for Graph
                        if (errorInfo.GraphicParent != null)
                        {
                            // One GFace per error that has a GraphicParent, identified by the
                            // error's Guid.
                            var face2 = new GFace(null, _factory, face, errorInfo.Guid());
                            Add(face2);
                            // A face with a RefFace generates normally; without one it is drawn
                            // from the error info as an outline of the edge behind the error.
                            if (face.RefFace != null)
                            {
                                face2.Generate(viewCases);
                            }
                            // To draw a red wire frame around the edge that created this error.
                            else
                            {
                                face2.GenerateWithErrorInfo(viewCases, errorInfo);
                            }

                            // Same edge-curve step as the first pass; the duplicate check sees
                            // curves added there because they are already children.
                            if (errorInfo.RelatedObjects != null)
                            {
                                foreach (var obj in errorInfo.RelatedObjects)
                                {
                                    if (obj is Edge edge && edge.ErrorInfoList != null)
                                    {
                                        foreach (var errorInfoEdge in edge.ErrorInfoList)
                                        {
                                            if (errorInfoEdge.ErrorCurvesForGraphics != null &&
                                                errorInfoEdge.GraphicParent != null &&
                                                !HaveEdgeErrorGraphicsAlready(errorInfoEdge.GraphicParent))
                                            {
                                                GeometryHelper.CreateErrorCurvesGraphics(this, errorInfoEdge,
                                                    errorInfoEdge.ErrorCurvesForGraphics, _factory, viewCases,
                                                    Colors.Undefined, errorInfoEdge.Guid());
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // SurfaceErrorInfo
                        if (errorInfo.ErrorCurvesForGraphics != null)
                        {
                            // Curve-type errors on a face are drawn whether or not the error also
                            // supplied an error surface.
                            GeometryHelper.CreateSurfaceErrorCurvesGraphics(this, errorInfo,
                                errorInfo.ErrorCurvesForGraphics, _factory, viewCases, Colors.Undefined, concept);
                        }
                    }

                    // No ErrorInfo
                    if (!errorInfoBool)
                    {
                        // A face whose errors supplied no error surface is treated like an
                        // error-free face: meshed only when the surface is included in graphics.
                        if (surface.IncludeInGraphics)
                        {
                            _boundingBox.Update(face.BoundingBox);
                            var distanceCenterPoints = new List<Vector3D>();
                            if (concept != null)
                            {
                                var faceMesh = GeometryHelper.CreateFaceMesh(this, new SurfaceTag(face, concept), _viewCaseValues, viewCases, _factory, distanceCenterPoints);
                                Add(faceMesh);
                            }
                            else 
                            {
                                var faceMesh = GeometryHelper.CreateFaceMesh(this, new LimitSurfaceTag(face, limitConcept), _viewCaseValues, viewCases, _factory, distanceCenterPoints);
                                Add(faceMesh);
                            }

                            averageCenterPoints.AddRange(distanceCenterPoints);
                        }
                    }
                }
                else if (surface.IncludeInGraphics)
                {
                    _boundingBox.Update(face.BoundingBox);
                    var distanceCenterPoints = new List<Vector3D>();
                    if (concept != null)
                    {
                        var faceMesh = GeometryHelper.CreateFaceMesh(this, new SurfaceTag(face, concept), _viewCaseValues, viewCases, _factory, distanceCenterPoints);
                        Add(faceMesh);
                    }
                    else 
                    {
                        var faceMesh = GeometryHelper.CreateFaceMesh(this, new LimitSurfaceTag(face, limitConcept), _viewCaseValues, viewCases, _factory, distanceCenterPoints);
                        Add(faceMesh);
                    }

                    averageCenterPoints.AddRange(distanceCenterPoints);
                }
            }

            // Computed once after all faces, from every collected centre point.
            _averageNormal = GetNormalAverage(averageCenterPoints);

            // Concept-backed surfaces get a SurfaceTag with no owning face; limit surfaces are
            // tagged with the limit concept itself.
            if (concept != null)
            {
                Tag = new SurfaceTag(null, concept);
            }
            else 
            {
                Tag = LimitConcept;
            }
        }

        /// <summary>
        /// Linear scan of the children; true as soon as any GCurve carries an ErrorEdgeTag whose
        /// Parent is the given edge parent.
        /// </summary>
        private bool HaveEdgeErrorGraphicsAlready(IGraphicModelProvider edgeGraphicParent)
        {
            foreach (var child in Children)
            {
                if (child is GCurve curve)
                {
                    if (curve.Tag is ErrorEdgeTag edgeTag && edgeTag.Parent == edgeGraphicParent)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Acts only on surfaces with an import error. parentReferences are reduced to the concepts
        /// of GSurface parents. When visible is true, only errors whose ParentSurfaceConcept is
        /// among those parents are collected; when false, every error with a parent is collected.
        /// Example: parents {A}, errors e1 (parent A) and e2 (parent B), visible true: e1's faces
        /// and curves are shown and all other error children are hidden. With visible false, e1's
        /// and e2's children are hidden and the rest are left alone.
        /// </summary>
        protected override void CheckValidParentReferenceAndUpdateChildrenVisible(List<IColorCodeToApply> parentReferences, bool visible, bool rootCause)
        {
            if (_surface == null)
            {
                return;
            }

            if (!_surface.HasImportError())
            {
                return;
            }

            // A surface not in temporary-visible mode is made visible here; the per-child work
            // below mostly applies only when TemporaryVisible is set.
            if (!TemporaryVisible)
            {
                SetVisibility(true);
            }

            var parentSurfaces = new List<ISurfaceConcept>();
            foreach (var parentReference in parentReferences)
            {
                if (parentReference is GSurface surface &&
                    surface.Tag is SurfaceTag tag)
                {
                    parentSurfaces.Add(tag.Parent);
                }
            }

            // When this surface is itself one of the parents, its own error graphics are hidden
            // instead of shown.
            if (visible && parentSurfaces.Contains(SurfaceConcept))
            {
                visible = false;
            }

            var errorFaces = new List<Face>();
            var errorEdges = new List<Curve>();
            foreach (var face in _surface.Faces)
            {
                if (face.ErrorInfoList != null)
                {
                    // Errors without a ParentSurfaceConcept are never collected, so their graphics
                    // are never changed here.
                    foreach (var errorInfo in face.ErrorInfoList.Where(e => e.ParentSurfaceConcept != null
                                                                            && (!visible || parentSurfaces.Contains(e.ParentSurfaceConcept))))
                    {
                        if (errorInfo.ErrorSurfaceForGraphics != null &&
                            errorInfo.ErrorSurfaceForGraphics is Surface)
                        {
                            errorFaces.AddRange(((Surface) errorInfo.ErrorSurfaceForGraphics).Faces);
                        }

                        if (errorInfo.ErrorCurvesForGraphics != null)
                        {
                            foreach (var curve in errorInfo.ErrorCurvesForGraphics)
                            {
                                // Each entry is cast to Curve, so ErrorCurvesForGraphics must hold
                                // only Curve objects here.
                                errorEdges.Add((Curve) curve);
                            }

                        }
                    }
                }

            }

            // Becomes true only when at least one mesh child matched an error face; only then does
            // this surface's own visibility follow visible.
            var updateGSurface = false;
            foreach (var model in Children)
            {
                // The three mesh tag types are handled alike: matches take visible, and
                // non-matches are hidden only when showing.
                if (model.Tag is SurfaceTag surfaceTag)
                {
                    if (TemporaryVisible)
                    {
                        if (errorFaces.Contains(surfaceTag.Owner))
                        {
                            model.IsVisible = visible;
                            updateGSurface = true;
                        }
                        else if (visible)
                        {
                            model.IsVisible = false;
                        }
                    }
                }
                else if (model.Tag is LimitSurfaceTag limitTag)
                {
                    if (TemporaryVisible)
                    {
                        if (errorFaces.Contains(limitTag.Owner))
                        {
                            model.IsVisible = visible;
                            updateGSurface = true;
                        }
                        else if (visible)
                        {
                            model.IsVisible = false;
                        }
                    }
                }
                else if (model.Tag is ErrorFaceTag errFaceTag)
                {
                    if (TemporaryVisible)
                    {
                        if (errorFaces.Contains(errFaceTag.Owner))
                        {
                            model.IsVisible = visible;
                            updateGSurface = true;
                        }
                        else if (visible)
                        {
                            model.IsVisible = false;
                        }
                    }
                }
                else if (model is GCurve gCurve &&
                         gCurve.Tag is ErrorEdgeTag tag)
                {
                    // Error-edge curves follow this surface's TemporaryVisible flag.
                    if (!TemporaryVisible)
                    {
                        continue;
                    }

                    if (errorEdges.Contains(tag.Owner))
                    {
                        gCurve.SetVisibility(visible);
                        // rootCause only picks between two line colours; the width is 5 in both
                        // cases.
                        if (rootCause)
                        {
                            gCurve.AssignStyleLine(Color.FromRgb(161, 91, 31), 5);
                        }
                        else
                        {
                            gCurve.AssignStyleLine(Color.FromRgb(31, 131, 161), 5);
                        }
                    }
                    else if (visible)
                    {
                        gCurve.SetVisibility(false);
                    }
                }
                else if (model is GCurve gCurve1 &&
                                  gCurve1.Tag is Curve curve1)
                {
                    // Curves tagged with a plain Curve follow their own TemporaryVisible flag, not
                    // this surface's.
                    if (!gCurve1.TemporaryVisible)
                    {
                        continue;
                    }

                    if (errorEdges.Contains(curve1))
                    {
                        gCurve1.SetVisibility(visible);
                        if (rootCause)
                        {
                            gCurve1.AssignStyleLine(Color.FromRgb(161, 91, 31), 5);
                        }
                        else
                        {
                            gCurve1.AssignStyleLine(Color.FromRgb(31, 131, 161), 5);
                        }

                    }
                    else if (visible)
                    {
                        gCurve1.SetVisibility(false);
                    }
                }
            }

            if (updateGSurface)
            {
                IsVisible = visible;
            }
        }

        public override void UpdateLabels(int iViewCase)
        {
            // _viewCaseValues is indexed by the view case's position, so iViewCase must lie within
            // the count set in CreateViewCaseValues. A hidden label is only switched off, not
            // removed.
            if (!_viewCaseValues[iViewCase].LabelVisible)
            {
                if (_textModel != null && _textModel.IsVisible)
                {
                    _textModel.IsVisible = false;
                }

                return;
            }

            // The previous label is removed before a new one is built, so at most one text model
            // stays attached.
            if (_textModel != null)
            {
                Remove(_textModel);
            }
            // Falls back to the surface's function type when the view case gives no label text.
            var text = _surface.FunctionType.ToString();
            if (_viewCaseValues[iViewCase].Label != null)
            {
                text = _viewCaseValues[iViewCase].Label;
            }

            // Placed from the box and normal computed during face generation.
            _textModel = CreateTextModel(_factory, _boundingBox, _averageNormal, text);

            Add(_textModel);
        }

        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            CreateViewCaseValues(_surface, viewCases, factory);
        }

        /// <summary>
        /// Resizes to one slot per view case and fills slots in enumeration order. In the Geometry
        /// category only the case named Geometry that is a ViewCasePalette is filled, coloured by
        /// the surface's function types; other Geometry-category slots are left as resized. Every
        /// non-Geometry case gets white with light grey and is hidden.
        /// </summary>
        protected void CreateViewCaseValues(Surface surface, ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);
            var i = 0;
            foreach (var viewCase in viewCases)
            {
                if (viewCase.Category == "Geometry")
                {
                    if (viewCase.Name == "Geometry" && viewCase is ViewCasePalette)
                    {
                        ColorMaterial defaultColor = new ColorMaterial(_factory)
                        {
                            Color = GeometryHelper.GetDefaultColor(surface.FunctionType, surface.FunctionTypeLevel2)
                        };
                        SetViewCaseValue(i, defaultColor, defaultColor, Colors.DarkCyan);

                        // Temporary-visible surfaces stay hidden in the Geometry palette case.
                        if (TemporaryVisible)
                        {
                            // NB! This is needed
                            SetViewCaseVisible(i, false);
                        }
                    }
                        
                }
                else
                {
                    ColorMaterial defaultColor = new ColorMaterial(_factory) { Color = Colors.White };
                    SetViewCaseValue(i, defaultColor, defaultColor, Colors.LightGray);

                    // NB! This is needed
                    SetViewCaseVisible(i, false);
                }

                i++;
            }
        }

        public override bool UpdateBoundaryCurveVisibility(bool isVisible)
        {
            // Showing curves on a hidden surface is ignored; true is returned on every path.
            if (isVisible && !IsVisible)
            {
                return true;
            }

            foreach (var model in Children)
            {
                if ((model is GCurve))
                {
                    if (model.IsVisible != isVisible)
                    {
                        model.IsVisible = isVisible;
                    }
                }
            }

            return true;
        }
        public override string GetTooltipText()
        {
            //On mouse over -> use external name in a tooltip :
            if (SurfaceConcept == null)
            {
                // Limit surfaces have no SurfaceConcept, so the drawn surface's own name and box
                // are shown.
                return _surface.Name + "\n" + GetBoundingBoxTooltip(_surface.BoundingBox);
            }
            // For a split part this box is the concept's whole surface, not the part being drawn.
            return SurfaceConcept.Name + "\n" + GetBoundingBoxTooltip(SurfaceConcept.Surface.BoundingBox);
        }


        /// <summary>
        /// Modify graphic representation of surface when hovering mouse over surface or when a surface
        /// is selected.
        /// </summary>
        /// <param name="isMouseOver">Mouse over surface</param>
        /// <param name="isSelected">Surface is selected</param>
        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            AssignStandardHoverStyleMesh(isMouseOver, isSelected);
        }
        public override void EnableAdditionalPickableModels(bool enable)
        {
            EnableAdditionalPickableCurvesAndEdges(enable);
        }

        /// <summary>
        /// Returns true only when something changed; a filter that already matches the current
        /// state returns false.
        /// </summary>
        public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
        {
            if (viewFilterEntry.ItemType == SelectionFilterEnum.Limits)        // Special case SURFACESLIMITES
            {
                if (IsVisible == viewFilterEntry.Visible && IsSelectable == viewFilterEntry.Selectable)
                    return false;

                SetVisibility(viewFilterEntry.Visible);
                SetSelectability(viewFilterEntry.Selectable);
                return true;
            }
            // For inner panels only selectability is changed; visibility is left as is.
            if (viewFilterEntry.ItemType == SelectionFilterEnum.INNERPANEL)        // Special case INNERPANEL
            {
                if (IsSelectable == viewFilterEntry.Selectable)
                    return false;

                SetSelectability(viewFilterEntry.Selectable);
                return true;
            }
            return base.ApplyViewFilter(viewFilterEntry);
        }

        /// <summary>
        /// Set if the GSurface can be picked.
        /// Opposite of that, EnableAdditionalPickableModels() makes all children (not themselves!) pickable.
        /// Used by Toggle Selectability command.
        /// <param name="isSelectable">Set or unset isSelectable flag.</param>
        /// </summary>
        public override void SetSelectability(bool isSelectable)
        {
            SetSelectabilityExcludeLineModels(isSelectable);    // Child lines are never actual graphic, thus never pickable.
        }
        /// <summary>
        /// Returns the surface passed to the constructor, which may be a split part.
        /// </summary>
        public Surface GetSurface()
        {
            return _surface;
        }

        public delegate void GenerateDelegate();
        /// <summary>
        /// The current label model, rebuilt by each UpdateLabels call that has a visible label.
        /// </summary>
        private OBBEBEX.One.Graphics.Model _textModel;
        /// <summary>
        /// Fixed at construction and returned by GetReference.
        /// </summary>
        private readonly Guid _id;

        public Guid GetReference()
        {
            return this._id;
        }

        /// <summary>
        /// Union of all meshed face boxes; reset only in the constructors.
        /// </summary>
        private readonly BoundingBox _boundingBox;
        /// <summary>
        /// Average computed by GetNormalAverage from face centre points; used as the label's
        /// orientation input.
        /// </summary>
        private Vector3D _averageNormal;
    }
}
