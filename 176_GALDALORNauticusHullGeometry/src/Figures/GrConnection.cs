using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Nauticus.HullGeometry.Styles;
using DynamicGeometry;
using Vector = System.Windows.Vector;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// A shape representing the graphical information of a stiffener connection. Brackets and Penetrations(ends).
    /// </summary>
    
    public class GrConnection : CompositeFigure, IModel2D, IResultDisplay, IColorCodeDisplay, IHoverDisplay, IReferencable<Guid>
    {
        private GALDALOR.Commons.StructuralModel.TrvPlateStiffener2DIntersect _trvPlateStiffener;
        public GALDALOR.Commons.StructuralModel.StiffenerConnectionConcept StiffenerConnectionConcept { get; }
        public GALDALOR.Commons.StructuralModel.Model.Stiffener Stiffener;
        private System.Windows.Point _connectionPoint;

        protected Color DefaultColor
        {
            get
            {
                if (this.StiffenerConnectionConcept.IsTerminated)
                {
                    return Color.FromRgb(0, 0x94, 0xC8);
                }
                else if (this.StiffenerConnectionConcept.IsPenetration)
                {
                    return Color.FromRgb(0xA3, 0x80, 0);
                }
                
                return Color.FromRgb(67, 42, 158);
            }
        }


        protected double DefaultStrokeWidth = StyleCache.ConnectionCacheStyle.StrokeWidth;
        readonly LineStyle _defaultStyle = StyleCache.ConnectionCacheStyle;
        private Color _restoreHoverColor;
        private double _restoreHoverStrokeWidth;

        public System.Windows.Point ConnectionPoint { get { return this._connectionPoint; } }
        public Projection2D Projection2D { get { return this._projection2D; } }
        private Projection2D _projection2D;
        private int _count;
        private BoundingBox _boundingBox = new BoundingBox();

        public GrConnection(DynamicGeometry.Drawing draw, GALDALOR.Commons.StructuralModel.TrvPlateStiffener2DIntersect trvPlateStiffener, GALDALOR.Commons.StructuralModel.StiffenerConnectionConcept connectionConcept, Projection2D projection2D, bool start)
        {
            _trvPlateStiffener = trvPlateStiffener;
            this.Stiffener = trvPlateStiffener.Stiffener;
            drawing = draw;

            // Draws connections above figures with a lower Z index.
            ZIndex = 57;

            StiffenerConnectionConcept = connectionConcept;
            _projection2D = projection2D;

            // The connection point must be computed before PrepareShape, which places the marker
            // around it.
            _connectionPoint = TrvBulkHelper.ConvertTo2D(StiffenerConnectionConcept.LogicalPosition, _projection2D);

            Style = this._defaultStyle;

            // Hover restores these values, so they start as the default colour and the style's
            // stroke width.
            this._restoreHoverColor = this.DefaultColor;
            this._restoreHoverStrokeWidth = this._defaultStyle.StrokeWidth;

            _count = this.Stiffener.StiffenerConnectionConcepts.Count;

            PrepareShape(start);
            
            Visible = true;
        }

        /// <summary>
        /// Returns a value representing specified % of the HullBreadth in View Units
        /// or a default Value
        /// </summary>
        /// <param name="percentage">0.0 ~ 1.0</param>
        /// <returns></returns>
        protected double GetHullBreadthPercentage(double percentage)
        {
            // since this can also rdesent a plate stiffener, we have to use the parentpanel to get the breadth, since
            // the stiffener isn'r really an intersection item
            var parentPanel = this._trvPlateStiffener.ParentPanel as GALDALOR.Commons.StructuralModel.Model.Panel;
            if (parentPanel != null && 
                parentPanel.StructuralPart is GALDALOR.Nauticus.CrossSection.Plugin.Model.CrossSectionPart breadthcsp &&
                breadthcsp.HullBreadth.ValueInMeter > 0 )
            {
                return breadthcsp.HullBreadth.ValueInMeter * percentage;
            }

            // Falls back to a fixed 0.4 when no cross-section part with a positive hull breadth is
            // found.
            return 0.4d; // "width in Meters" at original zoom, for now
        }

        private void PrepareShape(bool start)
        {
            // Calcuate Stiffener's Endpoints using TriangleStartPos, TriangleStartDir, then Rotate 90 to get our base line
            var arrowHalfBaseSize = GetHullBreadthPercentage(GrTrvPlateStiffener.ArrowSizeFactor);
            // The marker is four times longer than it is wide.
            var connectorArrowBaseHalfSize = arrowHalfBaseSize / 4;

            // Convert World Points to 2D LOCAL coordinates
            var point1 = this._projection2D.WorldToLocal.Transform(this.StiffenerConnectionConcept.ParentStiffener.Path.StartPoint);
            var spPoint2D = new System.Windows.Point(point1.X, point1.Y);

            var point2 = this._projection2D.WorldToLocal.Transform(this.StiffenerConnectionConcept.ParentStiffener.Path.EndPoint);
            var epPoint2D = new System.Windows.Point(point2.X, point2.Y);

            var triangleDirection = epPoint2D - spPoint2D;
            var stiffenerLength = triangleDirection.Length;
            triangleDirection.Normalize();
            // Turns the stiffener direction by 90 degrees to get the marker's across direction.
            var triRa = Rotate(triangleDirection, 90); // Rotate 90 is actually clockwise

            // Caps the half-length at a quarter of what is left of the stiffener after the
            // marker's width, so markers stay inside short stiffeners; a stiffener of 1 with
            // half-width 0.05 caps it at 0.225.
            arrowHalfBaseSize = System.Math.Min((stiffenerLength - 2 * connectorArrowBaseHalfSize) / 4, arrowHalfBaseSize);

            var halfLength = triangleDirection * arrowHalfBaseSize;
            var halfWidth = triRa * connectorArrowBaseHalfSize;

            var bottomRight = ConnectionPoint + (halfLength + halfWidth);
            var bottomLeft = ConnectionPoint + (halfLength - halfWidth);
            var topLeft = ConnectionPoint + (-halfLength - halfWidth);
            var topRight = ConnectionPoint + (-halfLength + halfWidth);

            // If terminated, move whole bracket outwards a little for visibility
            if (this.StiffenerConnectionConcept.IsTerminated)
            {
                // Terminated connections are pushed 1.1 half-lengths along the stiffener, toward
                // the inside at the start and reversed at the end, so both end markers do not
                // overlap the end points.
                var offset = (triangleDirection * arrowHalfBaseSize) * 1.1;
                if (false == start)
                {
                    offset = -offset;
                }

                bottomRight += offset;
                bottomLeft += offset;
                topLeft += offset;
                topRight += offset;
            }

            var pointCollection = new PointCollection();
            pointCollection.Add(bottomRight);
            pointCollection.Add(bottomLeft);
            pointCollection.Add(topLeft);
            pointCollection.Add(topRight);
            // The first corner is repeated to close the rectangle outline.
            pointCollection.Add(bottomRight);

            this._boundingBox.Reset();
            // The box is stored in the Y/Z plane with X fixed at 0, matching the 2D X and Y of the
            // marker.
            this._boundingBox.Update(new Point3D(0, bottomRight.X, bottomRight.Y));
            this._boundingBox.Update(new Point3D(0, bottomLeft.X, bottomLeft.Y));
            this._boundingBox.Update(new Point3D(0, topLeft.X, topLeft.Y));
            this._boundingBox.Update(new Point3D(0, topRight.X, topRight.Y));
            this._boundingBox.Update(new Point3D(0, bottomRight.X, bottomRight.Y));

            var pointList = TrvBulkHelper.GetPointList(pointCollection, false);
            if (pointList.Count > 0)
            {
                var polyLine = Factory.CreatePolyline(drawing, pointList);
                polyLine.Style = this.GetStyle(DefaultColor, DefaultStrokeWidth);
                this.Children.Add(polyLine);
            }
        }

        // Implemented like a Blackbox, from Stackoverflow, but is a generalized and proper use of Matrices in .NET, so should be ok
        static Vector Rotate(Vector vector, double degrees)
        {
            double angle = System.Math.PI * degrees / 180.0D; // rotate 90 degrees

            // Insted of performing proper Rotation Vector = Matrix X Vector, where Matrix is the matrix
            // representing our chosen rotation angle, we are simply doing the end result directly on the
            // simulated x,y vectors here, by hand, as if the above Matrix was already applied.
            return new Vector(
                    (float)(vector.X * System.Math.Cos(angle) - vector.Y * System.Math.Sin(angle)),
                    (float)(vector.X * System.Math.Sin(angle) + vector.Y * System.Math.Cos(angle)) 
                );
        }

        /// <summary>
        /// Gets a simple 2D LineStyle Object
        /// </summary>
        /// <param name="elementColor"></param>
        /// <param name="strokeWidth"></param>
        /// <returns></returns>
        protected LineStyle GetStyle(Color elementColor, double strokeWidth)
        {
            return new LineStyle() { Name = "ConnectionBracket", Color = elementColor, StrokeWidth = strokeWidth };
        }

        public void AddToFigureList(List<IFigure> figures)
        {
            figures.Add(this);
        }

        #region DynamicGeometry overloads

        public override IFigure HitTest(System.Windows.Point point, Predicate<IFigure> filter)
        {
            // Only children passing the filter are tested; a hit on any of them reports the whole
            // connection.
            if (!this.Children.Where(f => filter(f)).Select(item => item.HitTest(point)).Any(found => (found != null)))
            {
                return null;
            }
            return this;
        }

        private void ApplyStyle(IFigureStyle style)
        {
            // Apply style to every child of Composite
            foreach (IFigure f in this.Children)
            {
                if (f.Style != style)
                    f.Style = style;
            }

            ApplyStyle();
        }

        public override bool Visible
        {
            get
            {
                return base.Visible;
            }

            set
            {
                base.Visible = value;

                foreach (IFigure f in this.Children)
                {
                    f.Visible = value;
                }
            }
        }

        #endregion DynamicGeometry overloads

        #region HoverDisplay and ColorCodeDisplay overloads

        internal string GetTooltip()
        {
            return this.StiffenerConnectionConcept.ToolTipInfo();
        }

        /// <summary>
        /// Gets or sets the string representing the tooltip that will be popped up on mouse hover
        /// </summary>
        public string ToolTipInfo { get; set; }

        public void AssignHoverStyle(bool isMouseOver) // On hovering 
        {
            var path = this;

            // Hover only swaps the colour; the stroke width kept by the last AssignStyle is reused
            // so colour coding survives hover.
            var color = isMouseOver ? Colors.Magenta : this._restoreHoverColor;
            var strokeWidth = this._restoreHoverStrokeWidth;

            path.Style = this.GetStyle(color, strokeWidth);
            path.ApplyStyle(path.Style);
        }

        /// <summary>
        /// Assigns Color to the menu element 
        /// </summary>
        /// <param name="elementColor"></param>
        /// <param name="incrementStrokeWidth"></param>
        public void AssignStyle(Color elementColor, double? incrementStrokeWidth = null) // When Color-Coding Feature is used.
        {
            var strokeWidth = this._defaultStyle.StrokeWidth;
            if (incrementStrokeWidth != null)
            {
                // The increment is added to the default width, not to the current one, so repeated
                // calls do not grow the stroke.
                strokeWidth += (double)incrementStrokeWidth;
            }

            // The colour code is remembered so ending a hover returns to it rather than the
            // default colour.
            this._restoreHoverColor = elementColor;
            this._restoreHoverStrokeWidth = strokeWidth;

            var style = this.GetStyle(this._restoreHoverColor, this._restoreHoverStrokeWidth);

            this.ApplyStyle(style);
        }

        /// <summary>
        /// Gets the original Color of the figure.
        /// </summary>
        public Color GetElementColor()
        {
            // Returns transparent when no child exists, otherwise the first child's line colour.
            return (this.Children == null || this.Children.Count == 0) ? Colors.Transparent : this.Children.First().Style is LineStyle ls ? ls.Color : this._defaultStyle.Color;
        }

        /// <summary>
        /// Gets the description for the the tooltip that will popup
        /// </summary>
        /// <returns>The tooltip that will be popped up on mouse hover</returns>
        public string GetElementInfo()
        {
            var elementInfo = this.StiffenerConnectionConcept.ParentStiffener?.ParentGroup?.ParentPanel?.Name ?? string.Empty;
            if (elementInfo != string.Empty)
            {
                // A newline is added only when a panel name exists, so missing panels produce an
                // empty string.
                elementInfo += "\n";
            }
            return elementInfo;
        }

        /// <summary>
        /// Gets the reference ID of this figure associated to this plate
        /// </summary>
        /// <returns>The reference ID of this figure</returns>
        public Guid GetReference()
        {
            return this.StiffenerConnectionConcept.Id;
        }

        #endregion HoverDisplay and ColorCodeDisplay overloads

        public override string ToString()
        {            
            string conn = "Connection ";
            if (!this.StiffenerConnectionConcept.IsPenetration)
            {
                conn += "bracket";
            }
            else
            {
                conn += "penetration";
            }
            // The name is followed by the number of connection concepts on the stiffener, counted
            // at construction.
            return conn + $"{this.StiffenerConnectionConcept.Name}/{this._count}"; 
        }

        #region calculation helper

        public BoundingBox GetBoundingBox()
        {
            return this._boundingBox;
        }

        #endregion
    }
}
