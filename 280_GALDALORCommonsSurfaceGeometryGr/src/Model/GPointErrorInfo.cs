/*
 * Marks a location tied to an ErrorInfo with a colored point that is hidden in every view case by
 * default. The caller supplies its own color and size. It follows the same order as GPoint:
 * Generate tags the primitive with the error, sets up view-case values and builds the marker
 * through GPoint.CreatePointModel. UpdateLabels then adds label text beside that marker. The name,
 * label and tooltip all combine the error name with the point, and the tooltip also includes the
 * error description.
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
    public class GPointErrorInfo : Primitive3D
    {
        public const double DefaultSize = 4.0;
        private Color _color;
        private PointModel _pointModel;
        private OBBEBEX.One.Graphics.Model _textModel;

        public ErrorInfo ErrorInfo { get; }

        public Point3D Point3D { get; set; }

        public Color Color
        {
            get 
            {
                // Falls back to the display line color only when the color passed to the
                // constructor is Colors.Undefined.
                return (_color != Colors.Undefined) ? _color : DisplayOptions.LineColor;
            }
            set
            {
                _color = value;
            }

        }

        public Double Size { get; set; }

        /// <summary>
        /// The point's string form is appended to the name, so one ErrorInfo can yield several
        /// distinct markers at different locations.
        /// </summary>
        public GPointErrorInfo(IDataFlowTarget target, IGraphicsFactory factory, ErrorInfo errorInfo, Point3D point3D, Color color, double size) :
            base(target, "GPointErrorInfo_" + errorInfo.Name + point3D.ToString(), factory)
        {
            this.ErrorInfo = errorInfo;
            Point3D = point3D;
            this.Size = size;
            _color = color;
        }
        /// <summary>
        /// Stays null until Generate has built the marker successfully.
        /// </summary>
        public PointModel PointModel
        {
            get
            {
                return _pointModel;
            }
        }
        public override void Generate(ICollection<IViewCase> viewCases)
        {
            this.Tag = this.ErrorInfo;
            
            CreateViewCaseValues(viewCases, _factory);

            try
            {
                // The marker is tagged with the ErrorInfo, so picking it leads back to the error
                // and not to a point concept.
                _pointModel = GPoint.CreatePointModel(Point3D, _factory, Color, Size, this.Tag, this.ErrorInfo.Name + Point3D.ToString());

                Add(_pointModel);
            }
            catch (Exception e1)
            {
                // Errors while building the marker are logged without rethrowing, leaving
                // PointModel null.
                LogService.Error(e1, true, false);
            }
        }

        protected override void CreateViewCaseValues(ICollection<IViewCase> viewCases, IGraphicsFactory factory)
        {
            ResizeViewCaseValues(viewCases.Count);

            int viewCaseIndex = 0;

            foreach (IViewCase viewCase in viewCases)
            {
                // Markers start hidden in every view case and become visible only through later
                // visibility changes, such as a Point view filter.
                SetViewCaseVisible(viewCaseIndex, false);

                SetViewCaseLabel(viewCaseIndex, this.ErrorInfo.Name + Point3D.ToString(), false);

                viewCaseIndex++;
            }
        }

        /// <summary>
        /// An earlier label is hidden rather than removed, and a new text model is added whenever
        /// the current view case has a visible label.
        /// </summary>
        public override void UpdateLabels(int iViewCase)
        {
            // Hide the label model if present
            if (_textModel != null)
            {
                _textModel.IsVisible = false;
            }

            if (_viewCaseValues[iViewCase].Label != null && _viewCaseValues[iViewCase].LabelVisible)
            {
                _textModel = CreateLabelTextModel(_factory,
                    _pointModel,
                    _viewCaseValues[iViewCase].Label);
                Add(_textModel);
            }

        }
        public static OBBEBEX.One.Graphics.Model CreateLabelTextModel(IGraphicsFactory factory, PointModel pointModel, string label)
        {
            var bounds = pointModel.GetBounds();
            var renderDirection = new Vector3D(1, 0, 0);
            var textLocation = new BoundingBox(new List<Point3D> { bounds.P1, bounds.P2 });
            return CreateTextModel(factory, textLocation, renderDirection, label, false, null);
        }

        public override string GetTooltipText()
        {
            var point3D = this.Point3D;
            // Example layout: error name, a line break, the description, a line break, then the
            // coordinates with X replaced by a frame label when one exists.
            return ErrorInfo.Name + "\n" + ErrorInfo.Description + "\n" + GPoint.GetPoint3DLabeltext(point3D, GetFrameNoLabeltext(point3D.X));
        }

        public override void AssignHoverStyle(bool isMouseOver, bool isSelected)
        {
            if (isMouseOver)
            {
                // Hovering doubles the marker size and uses the shared hover color.
                AssignStylePoint(DefaultHoverColor, Size * 2, isSelected);
            }
            else
            {
                AssignStylePoint(Color, Size, isSelected);
            }
        }

        public override bool ApplyViewFilter(ViewFilterEntry viewFilterEntry)
        {
            if (viewFilterEntry.ItemType == SelectionFilterEnum.Point)
            {
                // SetVisibility is called only when the requested visibility differs from the
                // current state, while selectability is always reapplied.
                if (this.IsVisible != viewFilterEntry.Visible)
                {
                    SetVisibility(viewFilterEntry.Visible);
                }

                SetSelectability(viewFilterEntry.Selectable);

                return true;
            }
            return base.ApplyViewFilter(viewFilterEntry);

        }



    }
}
