/*
 * Draws one named point concept as a pickable point marker with an optional text label, a tooltip
 * and a hover style. Generate must run first. It tags the primitive with the concept, builds
 * per-view-case visibility and labels, and creates the point model. UpdateLabels then places
 * labels next to that point model. The static helpers CreatePointModel, CreateLabelTextModel and
 * GetPoint3DLabeltext are public, and GPointErrorInfo reuses them. The constructor links the
 * concept back to this primitive through TagForGraphicsModel.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.DataFlow;

using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using OBBEBEX.One.Graphics;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;


namespace GALDALOR.Commons.SurfaceGeometry.Graphics.Model
{
    public class GPoint : Primitive3D
    {
        public const double DefaultSize = 4.0;
        private Color _color;
        private PointModel _pointModel;
        private OBBEBEX.One.Graphics.Model _textModel;

        public IPointConcept PointConcept { get; }
        public IGraphicsFactory Factory { get; }

        public Color Color
        {
            get 
            {
                // When no explicit color has been set, the point follows the current display line
                // color, so a change to that option also changes the point.
                return (_color != Colors.Undefined) ? _color : DisplayOptions.LineColor;
            }
            set
            {
                _color = value;
            }

        }

        public Double Size { get; set; }

        /// <summary>
        /// The base name is "GPoint_" plus the concept name, so two concepts with the same name
        /// give the same primitive name.
        /// </summary>
        public GPoint(IDataFlowTarget target, IGraphicsFactory factory, IPointConcept pointConcept) :
            base(target, "GPoint_" + pointConcept.Name, factory)
        {
            PointConcept = pointConcept;
            pointConcept.TagForGraphicsModel = this;
            Factory = factory;
            this.Size = DefaultSize;
            
        }

        
        public override void Generate(ICollection<IViewCase> viewCases)
        {
            this.Tag = PointConcept;

            CreateViewCaseValues(viewCases, _factory);

            try
            {
                // A failure here is only logged and not rethrown, so _pointModel stays null and
                // nothing is added for this point.
                _pointModel = CreatePointModel(PointConcept.Point.Point3D, _factory, Color, Size, this.Tag, PointConcept.Name);
                
                Add(_pointModel);
            }
            catch (Exception e1)
            {
                LogService.Error(e1, true, false);
            }
        }

        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);

            int viewCaseIndex = 0;

            foreach (IViewCase viewCase in viewCases)
            {
                // The point is hidden only in view cases named exactly "Compartments" or
                // "Scantlings"; every other view case shows it.
                SetViewCaseVisible(viewCaseIndex, viewCase.Name != "Compartments" && viewCase.Name != "Scantlings");
                SetViewCaseLabel(viewCaseIndex, PointConcept.Name, false);

                viewCaseIndex++;
            }
        }
        
        public override void UpdateLabels(int iViewCase)
        {
            // Hide the label model if present
            if (_textModel != null)
            {
                _textModel.IsVisible = false;
            }

            // An earlier label model is only hidden, not removed. Each call that shows a label
            // adds a fresh text model built from the current view case's label.
            if (_viewCaseValues[iViewCase].Label != null && _viewCaseValues[iViewCase].LabelVisible)
            {
                _textModel = CreateLabelTextModel(_factory,
                                                    _pointModel,
                                                    _viewCaseValues[iViewCase].Label);
                Add(_textModel);
            }

        }

        /// <summary>
        /// BeginInit and EndInit bracket the property assignments. The geometry holds just the
        /// single given point, and the tag lets a picked model be traced back to its source object.
        /// </summary>
        public static PointModel CreatePointModel(Point3D point, IGraphicsFactory factory, Color color, double size = DefaultSize , object tag = null, string name = "")
        {
            var pointGeometryBuilder = new PointGeometryBuilder();
            pointGeometryBuilder.Add(point);
            var pointModel = new PointModel(factory);
            pointModel.BeginInit();
            pointModel.Color = color;
            pointModel.Size = size;
            pointModel.Geometry = pointGeometryBuilder.ToPointGeometry(factory);
            pointModel.Tag = tag;
            pointModel.Name = name;
            pointModel.EndInit();
            return pointModel;
        }

        public static OBBEBEX.One.Graphics.Model CreateLabelTextModel(IGraphicsFactory factory, PointModel pointModel, string label)
        {
            // The label's location box spans the point model's own bounds, and the text runs along
            // +X. This places the label at the marker rather than at any absolute offset.
            var bounds = pointModel.GetBounds();
            var renderDirection = new Vector3D(1, 0, 0);
            var textLocation = new BoundingBox(new List<Point3D> { bounds.P1, bounds.P2 });
            return CreateTextModel(factory, textLocation, renderDirection, label, false, null);
        }

        public static string GetPoint3DLabeltext(Point3D point, string frameNo)
        {

            // With a frame label such as "F12", X is replaced by it and the result reads "F12, <Y>
            // mm, <Z> mm". Without one, all three coordinates are given in mm.
            if (!string.IsNullOrEmpty(frameNo))
            {
                return frameNo + ", " + GetDoubleValueLabeltext(point.Y) +
                                    " mm, " + GetDoubleValueLabeltext(point.Z) + " mm";
            }

            return GetDoubleValueLabeltext(point.X) + " mm, " + GetDoubleValueLabeltext(point.Y) +
                                " mm, " + GetDoubleValueLabeltext(point.Z) + " mm";
        }

        public override string GetTooltipText()
        {
            var point3D = this.PointConcept.Point.Point3D;
            // The frame label is derived from the X coordinate, so the tooltip shows the name, a
            // line break, and then the frame-based position when a frame label exists.
            return PointConcept.Name + "\n" + GetPoint3DLabeltext(point3D, GetFrameNoLabeltext(point3D.X));
        }

        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            if (isMouseOver)
            {
                // While hovered, the marker switches to the hover color at twice its size, so the
                // default 4.0 becomes 8.0. Otherwise it returns to its own color and size.
                AssignStylePoint(DefaultHoverColor, Size * 2, isSelected);
            }
            else
            {
                AssignStylePoint(Color, Size, isSelected);
            }
        }

        public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
        {
            // Only Point filter entries are handled here, setting both visibility and
            // selectability and reporting the entry as handled; any other type goes to the base
            // class.
            if (viewFilterEntry.ItemType == SelectionFilterEnum.Point)
            {
                SetVisibility(viewFilterEntry.Visible);
                SetSelectability(viewFilterEntry.Selectable);

                return true;
            }
            return base.ApplyViewFilter(viewFilterEntry);

        }

    }
}
