/*
 * Draws one curve as 3D line models, colored and shown per view case, with error markers where the
 * curve has error information. Each constructor picks the source: a curve concept, which makes the
 * curve user-defined, or a bare curve. It then fixes the Guid returned by GetReference and calls
 * Init for default color, thickness and flags. Generate and GenerateWithErrorInfo first clear old
 * children and set Tag, then share GenerateBase to rebuild view-case values, lines and markers.
 * Visibility is later adjusted by boundary-curve updates, parent-reference checks and view
 * filters.
 */
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry.Graphics.Model
{
    public class GCurve : Primitive3D, IColorCodeToApply, IReferencable<Guid>
    {
        /// <summary>
        /// Geometry that is drawn; every constructor sets it, taking it from the concept in the
        /// concept constructor.
        /// </summary>
        private readonly Curve _curve;
        /// <summary>
        /// Colors.Undefined here means "no own color", so the Color getter falls back to
        /// DisplayOptions.LineColor.
        /// </summary>
        private OBBEBEX.One.Graphics.Color _color;
        /// <summary>
        /// Fixed at construction and returned unchanged by GetReference.
        /// </summary>
        private readonly Guid _id;

        public ICurveConcept CurveConcept { get; }
        public ISurfaceConcept SurfaceConcept { get; }
        public bool IsScantlingsCurve { get; set; }

        /// <summary>
        /// True only for objects built with the concept constructor, since CurveConcept is get-only
        /// and assigned nowhere else.
        /// </summary>
        public bool IsUserDefined
        {
            get { return (CurveConcept != null); }
        }

        public bool IsErrorResult { get; set; }

        /// <summary>
        /// Links the concept and this graphic both ways: the concept gets this object as its
        /// graphics tag, and it is added as a reference. The reference id is copied from the
        /// concept, so both report the same Guid.
        /// </summary>
        public GCurve(IDataFlowTarget target, IGraphicsFactory factory, ICurveConcept curveConcept) : base(target, "GCurve_" + curveConcept.Curve.Name, factory)
        {
            _curve = curveConcept.Curve;
            CurveConcept = curveConcept;

            curveConcept.TagForGraphicsModel = this;
            AddReference(curveConcept);
            _id = curveConcept.GetReference();

            Init();
        }

        /// <summary>
        /// The caller supplies the id, and no concept is set, so the curve counts as not
        /// user-defined.
        /// </summary>
        public GCurve(IDataFlowTarget target, IGraphicsFactory factory, Curve curve, Guid id) : base(target, "GCurve_" + curve.Name, factory)
        {
            _curve = curve;
            _id = id;

            Init();
        }

        /// <summary>
        /// A new Guid on every call means two GCurve objects built for the same curve have
        /// different references.
        /// </summary>
        public GCurve(IDataFlowTarget target, IGraphicsFactory factory, Curve curve) : base(target, "GCurve_" + curve.Name, factory)
        {
            _curve = curve;
            _id = Guid.NewGuid();

            Init();
        }

        /// <summary>
        /// The only constructor that sets SurfaceConcept.
        /// </summary>
        public GCurve(IDataFlowTarget target, IGraphicsFactory factory, Curve curve, ISurfaceConcept surfaceConcept) : base(target, "GCurve_" + curve.Name, factory)
        {
            _curve = curve;
            SurfaceConcept = surfaceConcept;
            _id = Guid.NewGuid();

            Init();
        }

        /// <summary>
        /// Sets defaults shared by all constructors. A curve whose IncludeInGraphics is false is
        /// still made temporarily visible.
        /// </summary>
        private void Init()
        {
            _color = Colors.Undefined;
            LineThickness = null;
            IsScantlingsCurve = false;
            if (!_curve.IncludeInGraphics)
            {
                SetTemporaryVisible(true);
            }
        }

        /// <summary>
        /// Name passed to each line model: the concept's name when there is one, otherwise the
        /// curve's name.
        /// </summary>
        private string GetName()
        {
            if (CurveConcept != null)
            {
                return CurveConcept.Name;
            }
            else
            {
                return _curve?.Name;
            }
        }

        public OBBEBEX.One.Graphics.Color Color
        {
            // Assigning Colors.Undefined restores the display-option default.
            get => (_color == Colors.Undefined) ? DisplayOptions.LineColor : _color;
            set => _color = value;
        }

        /// <summary>
        /// Null until set; passed unchanged to CreateLineModel and to the hover style.
        /// </summary>
        public double? LineThickness { get; set; }

        public override void Generate(ICollection<IViewCase> viewCases)
        {
            // Clearing first keeps a second Generate call from adding a duplicate set of line
            // models.
            Clear();

            // Tag must be set before GenerateBase, because every line model receives it.
            if (CurveConcept != null)
            {
                Tag = CurveConcept;
            }
            else
            {
                Tag = _curve;
            }

            GenerateBase(viewCases);
        }

        public void GenerateWithErrorInfo(ICollection<IViewCase> viewCases, ErrorInfo errorInfo)
        {
            Clear();
            // Error rendering tags the lines with an ErrorEdgeTag that pairs the curve with the
            // error's graphic parent, instead of the concept or curve.
            Tag = new ErrorEdgeTag(_curve, errorInfo.GraphicParent);

            GenerateBase(viewCases);
        }

        private void GenerateBase(ICollection<IViewCase> viewCases)
        {
            // View-case values are built before any child is added. Any exception afterwards is
            // logged, and the children already added stay in place.
            CreateViewCaseValues(viewCases, _factory);

            try
            {
                List<LineGeometry> lineGeometries = GeometryHelper.CreateCurveLineGeometries(_factory, _curve);
                foreach (var lineGeometry in lineGeometries)
                {
                    Add(GeometryHelper.CreateLineModel(_factory, lineGeometry, IsUserDefined, Tag, GetName(), Color, LineThickness));
                }

                if (_curve.ErrorInfoList != null)
                {
                    foreach (ErrorInfo errorInfo in _curve.ErrorInfoList)
                    {
                        // Each error entry is rendered with this curve passed as the parent
                        // graphic.
                        GenerateErrorInfo(_factory, this, viewCases, errorInfo);

                        if (errorInfo.ErrorCurvesForGraphics != null)
                        {
                            foreach (ICurve curve in errorInfo.ErrorCurvesForGraphics)
                            {
                                // Only entries that are Curve instances have intersection
                                // references. Other ICurve implementations are skipped.
                                Curve currentCurve = curve as Curve;
                                if (currentCurve != null)
                                {
                                    foreach (CurvePoint curvePoint in currentCurve.IntersectionReferences)
                                    {
                                        // One orange marker of size 6 per intersection point. It
                                        // is generated here and made unselectable so that clicks
                                        // go to the curve.
                                        GPointErrorInfo pointErrorInfo = new GPointErrorInfo(this, _factory, errorInfo, curvePoint.Point3D, Colors.Orange, 6);
                                        pointErrorInfo.Generate(viewCases);
                                        pointErrorInfo.SetSelectability(false);

                                        Add(pointErrorInfo);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogService.Error(ex);
            }
        }

        /// <summary>
        /// Writes one value per view case, in enumeration order, so index i matches the i-th view
        /// case. Example: a scantlings curve is colored in a Scantlings-category case but hidden in
        /// a Geometry case. A plain curve is hidden in Compartments and colored elsewhere.
        /// </summary>
        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);

            int index = 0;
            foreach (IViewCase viewCase in viewCases)
            {
                if (viewCase.Category == ViewCaseCategoryEnum.Scantlings.ToString())
                {
                    if (IsUserDefined || IsScantlingsCurve)
                    {
                        SetViewCaseValue(index, null, null, Color);
                    }
                    else
                    {
                        SetViewCaseVisible(index, false);
                    }
                }
                else if (IsScantlingsCurve || viewCase.Name == ViewCaseNameEnum.Compartments.ToString())
                {
                    SetViewCaseVisible(index, false);
                }
                else if (IsErrorResult)
                {
                    SetViewCaseVisible(index, false);
                }
                else
                {
                    //Normal Curve use color
                    SetViewCaseValue(index, null, null, Color);
                }
                index++;
            }
        }

        /// <summary>
        /// A request to show is ignored while the parent is hidden. Otherwise visibility changes
        /// only under a GSurface parent and only when it differs from the current state. The result
        /// is always true.
        /// </summary>
        public override bool UpdateBoundaryCurveVisibility(bool isVisible)
        {
            if (isVisible)
            {
                if (Parent.IsVisible == false)
                {
                    return true;
                }
            }

            if (Parent is GSurface && this.IsVisible != isVisible)
            {
                SetVisibility(isVisible);
            }

            return true;
        }

        /// <summary>
        /// Showing also switches to regeneration on view-case change and thickness 5, with one RGB
        /// color for a root cause and another otherwise. Hiding changes only visibility and leaves
        /// that style in place.
        /// </summary>
        protected override void CheckValidParentReferenceAndUpdateChildrenVisible(List<IColorCodeToApply> parentReferences, bool visible, bool rootCause)
        {
            if (_curve == null) { return; }

            if (visible)
            {
                RegenOnViewcaseChanged = true;
                LineThickness = 5;
                if (rootCause)
                {
                    AssignStyleLine(OBBEBEX.One.Graphics.Color.FromRgb(161, 91, 31), 5);
                }
                else
                {
                    AssignStyleLine(OBBEBEX.One.Graphics.Color.FromRgb(31, 131, 161), 5);
                }
            }

            SetVisibility(visible);
        }

        /// <summary>
        /// Only concept-backed curves have a tooltip; all others return an empty string.
        /// </summary>
        public override string GetTooltipText()
        {
            if (CurveConcept != null)
            {
                return "Curve: " + CurveConcept.Name;
            }

            return string.Empty;
        }

        /// <summary>
        /// Non-user-defined curves get no hover feedback.
        /// </summary>
        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            if (IsUserDefined)
            { 
                AssignStandardHoverStyleLine(isMouseOver, isSelected, LineThickness); 
            }
        }

        /// <summary>
        /// Returns true only when something changed. The Curve filter sets visibility and
        /// selectability of user-defined curves. The Stiffener filter sets only the visibility of
        /// scantlings curves. Every other case is passed to the base class.
        /// </summary>
        public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
        {
            if (viewFilterEntry.ItemType == SelectionFilterEnum.Curve && IsUserDefined)
            {
                if (IsVisible == viewFilterEntry.Visible && IsSelectable == viewFilterEntry.Selectable)
                {
                    return false;
                }

                SetVisibility(viewFilterEntry.Visible);
                SetSelectability(viewFilterEntry.Selectable);

                return true;
            }            
            else if (viewFilterEntry.ItemType == SelectionFilterEnum.Stiffener && IsScantlingsCurve)
            {
                if (IsVisible == viewFilterEntry.Visible)
                {
                    return false;
                }

                SetVisibility(viewFilterEntry.Visible);

                return true;
            }

            return base.ApplyViewFilter(viewFilterEntry);
        }

        public Guid GetReference()
        {
            return _id;
        }

        public delegate void GenerateDelegate();
    }
}
