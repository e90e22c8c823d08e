/*
 * Shows one plate seam as a composite figure: a polyline between the seam's start and end points
 * and a seam symbol, both children of this figure. The endpoints come from the seam's 3D path and
 * are projected into 2D by the intersection's projection. Update rebuilds the children in place,
 * removing the figure from the drawing and adding it back. Styling and hover write one cached line
 * style to every child and the symbol. A properties snapshot taken at build time lets callers
 * detect when the seam model has changed since the graphics were made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Nauticus.HullGeometry.Styles;
using DynamicGeometry;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public sealed class GrPlateSeam : SnappableCompositeFigure,
        IModel2D,
        IResultDisplay,
        IColorCodeDisplay,
        IHoverDisplay,
        IReferencable<Guid>
    {
        /// <summary>
        /// Snapshot of the seam taken in the constructor and in Update; IsGraphicsModelOutOfDate
        /// compares it with the current seam.
        /// </summary>
        private PlateSeamModelProperties _plateSeamProperties;
        public TrvPlateSeam2DIntersect TrvPlateSeam2DIntersect { get; set; }
        private Vector _vector;
        private GrSeamsSymbol _seamSymbol;
        private readonly LineStyle _defaultStyle = StyleCache.SeamCacheStyle;
        /// <summary>
        /// The colour and width restored when hover ends, updated by AssignStyle.
        /// </summary>
        private Color _restoreHoverColor;
        private double _restoreHoverStrokeWidth;

        public GrPlateSeam(Drawing draw, TrvPlateSeam2DIntersect trvPlateSeam2DIntersect)
        {
            TrvPlateSeam2DIntersect = trvPlateSeam2DIntersect;
            _plateSeamProperties = new PlateSeamModelProperties(trvPlateSeam2DIntersect.Seam);
            drawing = draw;
            ZIndex = 55;
            Style = _defaultStyle;
            _restoreHoverColor = _defaultStyle.Color;
            _restoreHoverStrokeWidth = _defaultStyle.StrokeWidth;
            PrepareShape();
            PrepareLabel();
        }

        public void Update(TrvPlateSeam2DIntersect trvPlateSeam2DIntersect)
        {
            if (trvPlateSeam2DIntersect != null)
            {
                TrvPlateSeam2DIntersect = trvPlateSeam2DIntersect;
            }

            // Selection is read before the children are cleared, then given to the new children at
            // the end.
            bool isSelected = Selected || Children.Any(c => c.Selected);
            // The figure is taken out of the drawing during the rebuild and added back once its
            // new children exist.
            Actions.RemoveMany(Drawing, new List<IFigure> { this });
            Children.Clear();

            // With a null argument the seam already held is kept, and properties are built
            // from that kept seam.
            _plateSeamProperties = new PlateSeamModelProperties(TrvPlateSeam2DIntersect.Seam);
            ZIndex = 55;
            Style = _defaultStyle;
            PrepareShape();
            PrepareLabel();

            Actions.AddMany(drawing, new List<IFigure> { this });
            foreach (IFigure child in Children)
            {
                child.Visible = Visible;
                child.Selected = isSelected;
            }
        }

        public Point StartPoint => ((Point3DS)TrvPlateSeam2DIntersect.Seam.Path.StartPoint).ConvertTo2D(TrvPlateSeam2DIntersect.Projection2D);

        public Point EndPoint => ((Point3DS)TrvPlateSeam2DIntersect.Seam.Path.EndPoint).ConvertTo2D(TrvPlateSeam2DIntersect.Projection2D);

        public Vector GetDirection()
        {
            return EndPoint - StartPoint;
        }

        /// <summary>
        /// Angle of _vector in degrees, from -180 to 180.
        /// </summary>
        private double Angle => Math.Atan2(_vector.Y, _vector.X) * 180 / Math.PI;

        private void PrepareShape()
        {
            PointCollection points = new PointCollection();
            points.Add(StartPoint);
            points.Add(EndPoint);

            // The vector runs from end to start and is negated when its angle exceeds 90 degrees
            // either way, so it never points left. Example: start (0,0), end (1,0) gives (-1,0) at
            // 180 degrees, which is flipped to (1,0).
            _vector = StartPoint - EndPoint;
            if (Math.Abs(Angle) > 90)
            {
                _vector.X = -_vector.X;
                _vector.Y = -_vector.Y;
            }

            var pointList = TrvBulkHelper.GetPointList(points, false).ToList();
            // A polyline child is added only when the helper returns points; the symbol is added
            // either way.
            if (pointList.Count > 0)
            {
                Polyline line = Factory.CreatePolyline(drawing, pointList);
                line.Style = Style;
                Children.Add(line);
            }
            PrepareSymbol();
        }

        public void UpdateSymbolVisibility(bool visible)
        {
            _seamSymbol.Visible = visible;
        }

        private void PrepareSymbol()
        {
            _seamSymbol = new GrSeamsSymbol(this, StartPoint, EndPoint, 0.1, 0.1, Style, Drawing);
            Children.Add(_seamSymbol);
        }

        private static void PrepareLabel()
        {
        }

        internal string GetTooltip()
        {
            string tip = TrvPlateSeam2DIntersect.Seam.Name;

            Panel panel = TrvPlateSeam2DIntersect.Seam.Panel;
            if (panel != null)
            {
                tip += ("\n" + panel.Name);
            }

            tip += TooltipCreationHelper.GetLengthTooltip(TrvPlateSeam2DIntersect.Seam);
            tip += TooltipCreationHelper.GetStartAndEndNodeTooltip(TrvPlateSeam2DIntersect.Seam, TrvPlateSeam2DIntersect.Projection2D);
            
            return tip;
        }

        /// <summary>
        /// Only children whose style differs are reassigned. The symbol gets the style through its
        /// own method, then the base ApplyStyle runs.
        /// </summary>
        private void ApplyStyle(IFigureStyle style)
        {
            foreach (var child in Children)
            {
                if (child.Style != style)
                {
                    child.Style = style;
                }
            }

            _seamSymbol.UpdateStyle(style);
            ApplyStyle();
        }

        public void AddToFigureList(List<IFigure> figures)
        {
            figures.Add(this);
        }

        public string ToolTipInfo { get; set; }

        public void AssignHoverStyle(bool isMouseOver)
        {
            // Hover always uses magenta; the stroke width stays the saved width in both states.
            Color color = isMouseOver ? Colors.Magenta : _restoreHoverColor;
            double strokeWidth = _restoreHoverStrokeWidth;

            Style = StyleCache.GetLineStyle(strokeWidth, color);
            ApplyStyle(Style);
        }

        /// <summary>
        /// A hit on any child that passes the filter selects the whole seam. Because Select is
        /// lazy, Any stops hit testing at the first child that matches.
        /// </summary>
        public override IFigure HitTest(Point point, Predicate<IFigure> filter)
        {
            var any = Children
                .Where(f => filter(f))
                .Select(item => item.HitTest(point))
                .Any(found => found != null);
            return any ? this : null;
        }

        /// <summary>
        /// Width is the default seam width plus the optional increment; both colour and width are
        /// saved for hover restore.
        /// </summary>
        public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null)
        {
            double strokeWidth = _defaultStyle.StrokeWidth;
            if (incrementStrokeWidth != null)
            {
                strokeWidth += (double)incrementStrokeWidth;
            }

            _restoreHoverColor = elementColor;
            _restoreHoverStrokeWidth = strokeWidth;

            LineStyle style = StyleCache.GetLineStyle(_restoreHoverStrokeWidth, _restoreHoverColor);
            ApplyStyle(style);
        }

        /// <summary>
        /// Colour comes from the first child, which is the polyline whenever one was created. With
        /// no children it is transparent.
        /// </summary>
        public Color GetElementColor()
        {
            if (Children == null || Children.Count == 0)
            {
                return Colors.Transparent;
            }

            return (Children.First().Style as LineStyle)?.Color ?? _defaultStyle.Color;
        }

        public string GetElementInfo()
        {
            // A panel name gets a trailing newline; when any link in the chain is null the result
            // is empty.
            string panelName = TrvPlateSeam2DIntersect.Seam?.ParentGroup?.ParentPanel?.Name ?? string.Empty;
            if (panelName != string.Empty)
            {
                panelName += "\n";
            }
            return panelName;
        }

        public Guid GetReference()
        {
            return TrvPlateSeam2DIntersect.Seam.Id;
        }

        internal bool IsGraphicsModelOutOfDate()
        {
            // True once the seam's current properties no longer equal the snapshot taken at the
            // last build.
            return !_plateSeamProperties.Equals(new PlateSeamModelProperties(TrvPlateSeam2DIntersect.Seam));
        }

        public override string ToString()
        {
            PlateSeam model = TrvPlateSeam2DIntersect?.Seam;
            StructuralPartModel scantlingsModel = model?.ParentPart;
            if (model == null || scantlingsModel == null)
            {
                return "Seam";
            }

            // Seams in a global model are named by ScriptableName, others by Name.
            if (model.ParentPart.IsGlobalModel)
            {
                return model.ScriptableName;
            }
            else
            {
                return model.Name;
            }
        }
    }
}
