/*
 * Draws one surface's 2D intersection in the drawing as a group of child figures, and rebuilds
 * that group when the model changes. The constructor only stores the intersection, projection and
 * drawing. Subclass constructors then call PrepareShape, which builds the child polygons, and
 * PrepareLabel. PrepareShape records a timestamp and the surface name, and
 * IsGraphicsModelOutOfDate later compares the model against them. Update swaps in new intersection
 * data and rebuilds the children in place. It keeps the figure's identity, its selection and its
 * visibility.
 */
using System;
using System.Windows.Media;
using System.Windows.Shapes;
using OBBEBEX.Sigma.ApplicationCore;
using System.Linq;
using System.Collections.Generic;
using DynamicGeometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;

namespace GALDALOR.Nauticus.HullGeometry.Figures {
    // Represents a Surface in the GraphicalDrawing

    public class GrTrvSurface : TrvElement, IReferencable<Guid> {
        #region private members

        /// <summary>
        /// Resolved once per instance when the figure is constructed.
        /// </summary>
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        /// <summary>
        /// A new Guid is made for each instance, so two figures for the same surface still have
        /// different references.
        /// </summary>
        private readonly Guid _guid;
        protected Color DefaultColor;
        private DateTime _graphicsLastLoaded;
        private string _parentsurfaceName;

        #endregion

        #region Constructors

        public GrTrvSurface(Drawing draw, TrvSurface2DIntersect trvSurface,
            Projection2D projection2D) {
            _guid = Guid.NewGuid();
            TrvSurface = trvSurface;
            Projection2D = projection2D;
            drawing = draw;
            ZIndex = 51;
        }

        #endregion

        #region Public Members

        public override string DefaultLabelContent {
            get;
            set;
        }

        protected override string StyleName => "TrvSurfaceStyle";

        private PluginWorkspace Workspace => _workspaceService.CurrentWorkspace as PluginWorkspace;

        public TrvSurface2DIntersect TrvSurface {
            get;
            private set;
        }

        /// <summary>
        /// Compares by reference the WPF shape of each child polygon with the given shape. Children
        /// that are not DynamicGeometry.Polygon are skipped.
        /// </summary>
        public bool IsPolygonEqualTo(System.Windows.Shapes.Polygon polygonUndermouse) {
            foreach (var f in Children)
            {
                var c = f as DynamicGeometry.Polygon;
                System.Windows.Shapes.Polygon pg = c?.Shape;
                if ((pg != null) && (pg == polygonUndermouse)) return true;
            }
            return false;
        }

        public SurfaceConceptBase ParentSurface => TrvSurface?.ParentSurface;

        /// <summary>
        /// Returns an empty string when there is no intersection or no parent surface. The label,
        /// ToString and the stale-name check all rely on this.
        /// </summary>
        public string GetName()
        {
            return ParentSurface?.Name ?? string.Empty;
        }

        public override string ToString()
        {
            return GetName();
        }

        public string GetTooltip()
        {
            return null;
        }
        #endregion

        #region Protected Members

        /// <summary>
        /// Subclasses call this first and then add their child shapes. The stored time and name are
        /// the baseline that IsGraphicsModelOutOfDate compares against.
        /// </summary>
        protected virtual void PrepareShape() {
            _graphicsLastLoaded = DateTime.Now;
            _parentsurfaceName = GetName();
        }

        /// <summary>
        /// Must run after PrepareShape. It places the label at the projected centre and adds the
        /// label to the drawing separately from this figure.
        /// </summary>
        protected void PrepareLabel() {
            _center = GetCentrePoint();
            PrepareLabelForText(GetName());

            Drawing.Figures.Add(_label);
        }

        /// <summary>
        /// Takes the centre of the parent surface's 3D bounding box and projects it to 2D with the
        /// intersection's projection.
        /// </summary>
        private System.Windows.Point GetCentrePoint() {
            return TrvBulkHelper.ConvertTo2D((Point3DS)TrvSurface?.ParentSurface?.GetBoundingBox().GetCentre(), TrvSurface.Projection2D);
        }

        #endregion

        #region IReferencable

        public override string GetDefaultTooltip() {
            return TrvSurface.ParentSurface.GetTooltipContent4Face(TrvSurface.ParentSurface, TrvSurface.Face);
        }

        public Guid GetReference() {
            return _guid;
        }

        #endregion

        #region Updates

        /// <summary>
        /// The figure is stale when the parent surface changed after the last PrepareShape, or when
        /// the surface was renamed since then. Either case returns true.
        /// </summary>
        public bool IsGraphicsModelOutOfDate (TrvSurface2DIntersect trvSurface2DIntersect)
        {
            if (TrvSurface.ParentSurface.LastModified > _graphicsLastLoaded
                || _parentsurfaceName != GetName())
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// A null argument keeps the current intersection and only rebuilds the graphics.
        /// </summary>
        public void Update(TrvSurface2DIntersect trvSurface2DIntersect) {
            if (trvSurface2DIntersect != null) {
                TrvSurface = trvSurface2DIntersect;
            }

            // Selection is captured before the children are cleared. It counts as selected if the
            // figure or any old child was selected.
            var oldSelected = Selected || Children.Any(c => c.Selected);

            // The figure is removed from the drawing and added back around the rebuild.
            // PrepareShape is virtual, so the subclass creates the new child shapes here.
            Actions.RemoveMany(Drawing, new List<IFigure> { this });
            Children.Clear();
            PrepareShape();
            Actions.AddMany(drawing, new List<IFigure> { this });


            // Only the new children exist at this point, so each one gets the figure's visibility
            // and the captured selection.
            foreach (var trvElement in Children) {
                trvElement.Visible = Visible;
                trvElement.Selected = oldSelected;
            }
        }

        /// <summary>
        /// Builds one style from the colour and gives that same style to every child.
        /// </summary>
        protected override void AssignStyleForColorTypeSpecific(Color elementColor,
            double? incrementStrokeWidth = null) {
            TrvShapeStyle style = GetStyle(elementColor);

            foreach (var figure in Children) {
                figure.Style = style;
            }
        }

        #endregion

        /// <summary>
        /// Only children that pass the filter and are polygons are tested. The surface itself is
        /// returned when any of them is hit; otherwise the result is null.
        /// </summary>
        public override IFigure HitTest(System.Windows.Point point, Predicate<IFigure> filter) {
            if (!Children.Where(f => filter(f) && f is DynamicGeometry.Polygon).Select(item => item.HitTest(point))
                .Any(found => found != null))
                return null;
            return this;
        }
    }
}
