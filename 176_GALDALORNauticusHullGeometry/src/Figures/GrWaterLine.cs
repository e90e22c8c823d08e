/*
 * Draws a horizontal water line marker at a fixed height, with a text label, as a dimension-line
 * figure. Prepare must run first, with a Drawing and a panel set. It decides visibility from the
 * drawing's water-line flags, fixes the start corner, and adds the line and label to the drawing.
 * UpdateVisual, UpdateLabel and GetOffset then use the _dimensionLine, _dimensionLabel and
 * _cornerPoint3DStart that Prepare sets up. Both overloads of UpdateLineEnds work out the line's
 * ends from the start corner and the label width.
 */
using System.Windows.Media;
using DynamicGeometry;
using System;
using System.Collections.Generic;
using GALDALOR.Nauticus.HullGeometry.Figures.Helpers;
using ModelPanel = GALDALOR.Commons.StructuralModel.Model.Panel;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrWaterLine : DimensionLineBase
    {
        private readonly double _height;
        private bool _labelDown;
        /// <summary>
        /// Least label width, before conversion to logical units. A shorter text still gets a line
        /// this long.
        /// </summary>
        private readonly double _minWidth = 250;

        public GrWaterLine(double height, string caption, bool isSelected, bool labelDown, bool isIce, bool isMixed)
        {
            _height = height;
            Caption = caption;
            IsSelected = isSelected;
            _labelDown = labelDown;
            IsIce = isIce;
            IsMixed = isMixed;
        }
        public double Height => _height;

        public bool IsIce { get; set; }

        public bool IsMixed { get; set; }

        public System.Windows.Point GetPosition()
        {
            return _cornerPoint3DStart.Point2D;
        }

        /// <summary>
        /// Returns early, adding nothing, if there is no Drawing or no panel set. A mixed line is
        /// shown when either flag is on, it is selected and it has a non-empty caption. An ice line
        /// needs the ice flag, and a plain line needs the water flag; both must also be selected.
        /// The label is made to depend on this figure before line and label are added to the
        /// drawing.
        /// </summary>
        public void Prepare(HashSet<ModelPanel> panelsInView, GALDALOR.Commons.SurfaceGeometry.BoundingBox boundingBox, GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Projection2D projection2D)
        {
            if (Drawing == null)
                return;

            _panelsInView = panelsInView;
            if (_panelsInView == null)
                return;

            if (IsMixed)
                Visible = (Drawing.IceWaterLinesVisible || Drawing.WaterLinesVisible) && IsSelected && (Caption != string.Empty);
            else if (IsIce)
                Visible = Drawing.IceWaterLinesVisible && IsSelected;
            else
                Visible = Drawing.WaterLinesVisible && IsSelected;

            _dimensionLabel = PrepareLabel(projection2D, boundingBox);

            PrepareLine(out _dimensionLine);
            _dimensionLine.Visible = Visible;
            Drawing.Figures.Add(_dimensionLine);

            _dimensionLabel.Dependencies.Add(this);
            _dimensionLabel.Visible = Visible;
            Drawing.Figures.Add(_dimensionLabel);
        }
        /// <summary>
        /// Replaces the label's runs with copies from a freshly built label for Height, keeping
        /// text, font size and baseline and colouring each run slate gray.
        /// </summary>
        public void UpdateLabel()
        {
            var label = GetLabel(Height);

            _dimensionLabel.TextBlock.Inlines.Clear();
            foreach (var inline in label.TextBlock.Inlines)
            {
                var runCopy = new System.Windows.Documents.Run
                {
                    Text = (inline as System.Windows.Documents.Run).Text,
                    FontSize = inline.FontSize,
                    BaselineAlignment = inline.BaselineAlignment,
                    Foreground = System.Windows.Media.Brushes.SlateGray
                };
                _dimensionLabel.TextBlock.Inlines.Add(runCopy);
            }
        }

        public override void UpdateVisual()
        {
            double lineLength;
            UpdateLineEnds(_dimensionLine, out lineLength);
        }

        /// <summary>
        /// Refreshes the line ends first so lineLength is current. The label point is moved right
        /// by the line length and shifted by half the given height in logical units: up when the
        /// label is not down, down when it is.
        /// </summary>
        internal System.Windows.Point GetOffset(double dx, double dy, double height)
        {
            double lineLength;
            UpdateLineEnds(_dimensionLine, out lineLength);

            var offset = ToLogical(height / 2);
            if (!_labelDown)
                return new System.Windows.Point(dx + lineLength, dy + offset);

            return new System.Windows.Point(dx + lineLength, dy - offset);
        }
        /// <summary>
        /// For a projection that is not a coordinate plane, the plane label path is used instead.
        /// Otherwise the start corner is set only on the first call: at the bounding box's
        /// projected maximum X plus StandardMargin, with Y equal to the water-line height. Later
        /// calls keep that corner.
        /// </summary>
        private GrLabel PrepareLabel(GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Projection2D projection2D, GALDALOR.Commons.SurfaceGeometry.BoundingBox boundingBox)
        {
            GALDALOR.Commons.SurfaceGeometry.EnumCoordinate axis = default;
            double dummy = default;
            if (!projection2D.IsCoordinatePlane(out axis, out dummy))
                return PreparePlaneLabel(projection2D, boundingBox);

            if (_cornerPoint3DStart == null)
            {
                var cornerPoint2DStart = TrvBulkHelper.ConvertTo2D(boundingBox.MaxPoint, projection2D);
                _cornerPoint3DStart = new CornerPoints
                {
                    Point2D = new System.Windows.Point(cornerPoint2DStart.X + StandardMargin, _height)
                };
            }

            return GetLabel(_height);
        }
        /// <summary>
        /// The polyline is not hit-test visible, so clicks pass through it.
        /// </summary>
        private void PrepareLine(out GrPolyLine horzPolyline)
        {
            UpdateLineEnds(out var pLeftRaw, out var pRightRaw);
            var pLeft = new GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D(pLeftRaw.X, pLeftRaw.Y);
            var pRight = new GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D.Point2D(pRightRaw.X, pRightRaw.Y);

            var leftTopLineH = DynamicGeometry.Factory.CreatePolyline(Drawing, new List<IFigure>
            {
                GetPoint(pLeft, "LabelPointLeft"),
                GetPoint(pRight, "LabelPointRight")
            });
            horzPolyline = new GrPolyLine(leftTopLineH) { Style = GetLineStyle(), IsHitTestVisible = false };
        }

        /// <summary>
        /// Since the right end stays at the corner and the left end is moved right, lineLength is
        /// the added width. The first two dependencies are moved only when at least two exist.
        /// </summary>
        private void UpdateLineEnds(Polyline leftTopLineH, out double lineLength)
        {
            UpdateLineEnds(out var pLeft, out var pRight);
            lineLength = pLeft.X - pRight.X;
            if (leftTopLineH.Dependencies.Count > 1)
            {
                (leftTopLineH.Dependencies[0] as GrIPoint2D).MoveToCore(pLeft);
                (leftTopLineH.Dependencies[1] as GrIPoint2D).MoveToCore(pRight);
                leftTopLineH.UpdateVisual();
            }
        }


        /// <summary>
        /// Both ends start at the stored corner, and only leftPoint is moved, to the right by the
        /// logical label width plus 0.406. A text width of 180 is raised to the 250 minimum first.
        /// LineMaxX becomes the moved X when visible, or the corner X minus StandardMargin when
        /// hidden.
        /// </summary>
        private void UpdateLineEnds(out System.Windows.Point leftPoint, out System.Windows.Point rightPoint)
        {
            var cornerPoint2DStart = _cornerPoint3DStart.Point2D;

            var logicalTexWithMargin = ToLogical(Math.Max(GetLabelTextWidth(_minWidth), _minWidth)) + 0.406;

            leftPoint = cornerPoint2DStart;
            rightPoint = cornerPoint2DStart;

            leftPoint.X = leftPoint.X + logicalTexWithMargin;

            if (Visible)
            {
                LineMaxX = leftPoint.X;
            }
            else
            {
                LineMaxX = rightPoint.X - StandardMargin;
            }
        }
    }
}
