/*
 * Draws a captioned dimension line over the span from Start to End. A horizontal line sits a
 * margin below the projected bounding box, and a vertical one sits a margin to the right of the
 * parent's waterlines. Prepare must run first: it creates the corner points, a ten-point polyline
 * and a label, and adds both figures to the drawing. UpdateVisual and GetOffset then read those
 * corners, move them sideways in the vertical case, and move the polyline's points to follow. The
 * label depends on this region, so GrLabel calls back into GetOffset to place its text at the
 * middle of the span.
 */
using System.Collections.Generic;
using System.Windows;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using GALDALOR.Commons.SurfaceGeometry;
using DynamicGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;


namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrIceRegion : DimensionLineBase
    {
        private readonly double _end;
        private readonly bool _isHorizontal;
        /// <summary>
        /// Supplies GetWaterLinesMaxX, which sets the X of both corners when the region is
        /// vertical.
        /// </summary>
        private readonly GrDimensionLines _parent;
        private readonly double _start;

        /// <summary>
        /// Start and End are X values for a horizontal region and Y values for a vertical one.
        /// Nothing is drawn until Prepare runs.
        /// </summary>
        public GrIceRegion(GrDimensionLines parent,
            double start,
            double end,
            bool isHorizontal,
            string caption,
            bool isSelected)
        {
            _parent = parent;
            _start = start;
            _end = end;
            _isHorizontal = isHorizontal;
            Caption = caption;
            IsSelected = isSelected;
        }

        public double End
        {
            get { return _end; }
        }

        public bool Horizontal
        {
            get { return _isHorizontal; }
        }

        public double Start
        {
            get { return _start; }
        }

        /// <summary>
        /// Returns early, creating nothing, when there is no drawing or no panel set. Visibility
        /// needs both the drawing's ice-region switch and this region's selection.
        /// </summary>
        public void Prepare(HashSet<Panel> panelsInView,
            BoundingBox boundingBox,
            Projection2D projection2D)
        {
            if (Drawing == null)
                return;
            _panelsInView = panelsInView;
            if (_panelsInView == null)
                return;

            Visible = this.Drawing.IceRegionsVisible && IsSelected;
            // The label is prepared before the line because PrepareLabel creates the corner points
            // that PrepareLine reads.
            _dimensionLabel = PrepareLabel(projection2D, boundingBox);
            PrepareLine(out _dimensionLine);
            _dimensionLine.Visible = Visible;
            drawing.Figures.Add(_dimensionLine);
            // Making this region the label's first dependency routes GrLabel's angle and offset
            // lookups back here.
            _dimensionLabel.Dependencies.Add(this);
            _dimensionLabel.Visible = Visible;
            drawing.Figures.Add(_dimensionLabel);
        }

        /// <summary>
        /// Only a vertical region moves, because its X follows the waterlines. Its corners are
        /// recomputed and its label redrawn. Horizontal corners keep the positions set in
        /// PrepareLabel.
        /// </summary>
        public override void UpdateVisual()
        {
            if (!Horizontal)
            {
                UpdateCornerPoints();
                _dimensionLabel.UpdateVisual();
            }
            double lineLength;
            UpdateLineEnds(_dimensionLine, out lineLength);
        }

        /// <summary>
        /// Also refreshes the corners (vertical only) and the line ends. Horizontal example: with
        /// Start 10 and End 20 the centre is 15, so X is dx + 15 + half the width, and Y is dy
        /// minus half the height minus StandardMargin. In the vertical case the text is turned, so
        /// half the height shifts X past the corner line and half the width shifts Y from the
        /// centre.
        /// </summary>
        internal Point GetOffset(double dx, double dy, double width, double height)
        {
            double halfWidth = ToLogical(width / 2);
            double halfHeight = ToLogical(height / 2);
            var center = (End + Start) / 2;
            Point offset;
            if (Horizontal)
                offset = new Point(dx + center + halfWidth, dy - halfHeight - StandardMargin);
            else
            {
                UpdateCornerPoints();
                offset = new Point(dx + _cornerPoint3DStart.Point2D.X + halfHeight, dy + center + halfWidth);
            }
            double lineLength;
            UpdateLineEnds(_dimensionLine, out lineLength);
            return offset;
        }

        #region Private methods

        /// <summary>
        /// Corner points are created only on the first call, so later Prepare calls keep the first
        /// positions. In a coordinate-plane view, a horizontal region is placed StandardMargin
        /// under the projected minimum Y. A vertical one is placed StandardMargin right of the
        /// waterlines' maximum X.
        /// </summary>
        private GrLabel PrepareLabel(Projection2D projection2D, BoundingBox boundingBox)
        {
            EnumCoordinate coordinate;
            double coordinateValue;
            bool isCoordinatePlane = projection2D.IsCoordinatePlane(out coordinate, out coordinateValue);
            if (isCoordinatePlane == false)
                return PreparePlaneLabel(projection2D, boundingBox);

            if (_cornerPoint3DStart == null)
            {
                if (Horizontal)
                {
                    var min = TrvBulkHelper.ConvertTo2D(boundingBox.MinPoint, projection2D);
                    _cornerPoint3DStart = new CornerPoints { Point2D = new Point(Start, min.Y - StandardMargin) };
                    _cornerPoint3DEnd = new CornerPoints {Point2D = new Point(End, min.Y - StandardMargin)};
                }
                else
                {
                    var max = TrvBulkHelper.ConvertTo2D(boundingBox.MaxPoint, projection2D);
                    _cornerPoint3DStart = new CornerPoints {Point2D = new Point(_parent.GetWaterLinesMaxX() + StandardMargin, Start)};
                    _cornerPoint3DEnd = new CornerPoints {Point2D = new Point(_cornerPoint3DStart.Point2D.X, End)};
                }
            }
            var l = GetFormattedLabel(Caption);
            if (!Horizontal)
            {
                // GrLabel reports an angle of 90 for this region when this flag is set.
                l.DoRotateText = true;
            }   
            return l;
        }

        private void PrepareLine(out GrPolyLine grPolyline)
        {
            var startPoint = new Point2D(_cornerPoint3DStart.Point2D.X, _cornerPoint3DStart.Point2D.Y);
            var endPoint = new Point2D(_cornerPoint3DEnd.Point2D.X, _cornerPoint3DEnd.Point2D.Y);
            var list = PrepareLinePoints(startPoint, endPoint);
            var polyLine = Factory.CreatePolyline(drawing, list);
            grPolyline = new GrPolyLine(polyLine) {Style = GetLineStyle(), IsHitTestVisible = false};
        }

        /// <summary>
        /// Returns ten points in a fixed order that UpdateLineEnds indexes into. Indices 0 to 4
        /// belong to the start corner and 5 to 9 to the end corner. Returns null when either corner
        /// is missing.
        /// </summary>
        private IList<IFigure> PrepareLinePoints(Point2D startPoint, Point2D endPoint)
        {
            if (startPoint == null || endPoint == null)
                return null;

            var list = new List<IFigure>();

            for (var i = 0; i < 4; i++) //build extra lines for LabelPointStart
                list.Add(GetPoint(startPoint, "LabelPointStart_LE" + i));

            list.Add(GetPoint(startPoint, "LabelPointStart"));
            list.Add(GetPoint(endPoint, "LabelPointEnd"));

            for (var i = 0; i < 4; i++)//build extra lines for LabelPointEnd
                list.Add(GetPoint(endPoint, "LabelPointEnd_LE" + i));
            return list;
        }

        /// <summary>
        /// Only X is reset, and both corners share it so the line stays vertical. Y keeps Start and
        /// End.
        /// </summary>
        private void UpdateCornerPoints()
        {
            _cornerPoint3DStart.Point2D.X = _parent.GetWaterLinesMaxX() + StandardMargin;
            _cornerPoint3DEnd.Point2D.X = _cornerPoint3DStart.Point2D.X;
        }

        /// <summary>
        /// Points 1 and 4 sit on the start corner and 5 and 8 on the end corner, so 4 to 5 is the
        /// main line. Points 2 and 3 lie 0.203 along the line and 0.05075 to either side, which
        /// makes 1-2-3-4 a closed triangle; 6 and 7 mirror this at the end. Points 0 and 9 stick
        /// out 0.5075 across the line. For a span from 2 to 7, lineLength is 5.
        /// </summary>
        private void UpdateLineEnds(Polyline leftTopLineH, out double lineLength)
        {
            lineLength = End - Start;
            // The casts expect the dependencies to be GrIPoint2D points in the order
            // PrepareLinePoints built them. A polyline with no dependencies is left untouched.
            if (leftTopLineH.Dependencies.Count > 0)
            {
                ((GrIPoint2D)leftTopLineH.Dependencies[1]).MoveToCore(_cornerPoint3DStart.Point2D);
                ((GrIPoint2D)leftTopLineH.Dependencies[4]).MoveToCore(_cornerPoint3DStart.Point2D);
                ((GrIPoint2D)leftTopLineH.Dependencies[5]).MoveToCore(_cornerPoint3DEnd.Point2D);
                ((GrIPoint2D)leftTopLineH.Dependencies[8]).MoveToCore(_cornerPoint3DEnd.Point2D);
                // Horizontal end ticks go toward larger Y, and vertical ones toward smaller X.
                if (Horizontal)
                {
                    ((GrIPoint2D)leftTopLineH.Dependencies[0]).MoveToCore(new Point(_cornerPoint3DStart.Point2D.X,
                        _cornerPoint3DStart.Point2D.Y + 0.50750));
                    ((GrIPoint2D)leftTopLineH.Dependencies[2]).MoveToCore(new Point(_cornerPoint3DStart.Point2D.X + 0.20300,
                        _cornerPoint3DStart.Point2D.Y + 0.050750));
                    ((GrIPoint2D)leftTopLineH.Dependencies[3]).MoveToCore(new Point(_cornerPoint3DStart.Point2D.X + 0.20300,
                        _cornerPoint3DStart.Point2D.Y - 0.050750));
                    ((GrIPoint2D)leftTopLineH.Dependencies[6]).MoveToCore(new Point(_cornerPoint3DEnd.Point2D.X - 0.20300,
                        _cornerPoint3DEnd.Point2D.Y + 0.050750));
                    ((GrIPoint2D)leftTopLineH.Dependencies[7]).MoveToCore(new Point(_cornerPoint3DEnd.Point2D.X - 0.20300,
                        _cornerPoint3DEnd.Point2D.Y - 0.050750));
                    ((GrIPoint2D)leftTopLineH.Dependencies[9]).MoveToCore(new Point(_cornerPoint3DEnd.Point2D.X,
                        _cornerPoint3DEnd.Point2D.Y + 0.50750));
                }
                else
                {
                    ((GrIPoint2D)leftTopLineH.Dependencies[0]).MoveToCore(new Point(_cornerPoint3DStart.Point2D.X - 0.50750,
                        _cornerPoint3DStart.Point2D.Y));
                    ((GrIPoint2D)leftTopLineH.Dependencies[2]).MoveToCore(new Point(_cornerPoint3DStart.Point2D.X + 0.050750,
                        _cornerPoint3DStart.Point2D.Y + 0.20300));
                    ((GrIPoint2D)leftTopLineH.Dependencies[3]).MoveToCore(new Point(_cornerPoint3DStart.Point2D.X - 0.050750,
                        _cornerPoint3DStart.Point2D.Y + 0.20300));
                    ((GrIPoint2D)leftTopLineH.Dependencies[6]).MoveToCore(new Point(_cornerPoint3DEnd.Point2D.X + 0.050750,
                        _cornerPoint3DEnd.Point2D.Y - 0.20300));
                    ((GrIPoint2D)leftTopLineH.Dependencies[7]).MoveToCore(new Point(_cornerPoint3DEnd.Point2D.X - 0.050750,
                        _cornerPoint3DEnd.Point2D.Y - 0.20300));
                    ((GrIPoint2D)leftTopLineH.Dependencies[9]).MoveToCore(new Point(_cornerPoint3DEnd.Point2D.X - 0.50750,
                        _cornerPoint3DEnd.Point2D.Y));
                }
                leftTopLineH.UpdateVisual();
            }
        }

        #endregion
    }
}
