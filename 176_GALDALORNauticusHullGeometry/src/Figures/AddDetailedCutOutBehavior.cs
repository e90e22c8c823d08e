/*
 * Shows a live preview of an opening cut-out that follows the mouse over the hull drawing, and
 * reports clicked positions on panels. MouseMove and MouseWheel redraw the preview through
 * UpdateGraphic, using the template, reference point, rotation and U/V offset last passed to the
 * four setter methods at the end. The setters only store values, so a change shows at the next
 * mouse move or wheel. MouseMove also keeps a single highlighted figure in _currentMouseOver.
 * MouseDown reads that figure for snapping before it raises OnItemSelected with the position and
 * the panel that was hit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using DynamicGeometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using Rect = System.Windows.Rect;
using Polygon = System.Windows.Shapes.Polygon;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    /// <summary>
    /// A drag behaviour whose snapping can be switched off while Control is held; see
    /// IsSnappingTemporarilyDisabled.
    /// </summary>
    public class AddDetailedCutOutBehavior : CommonDragger
    {
        #region Fields

        /// <summary>
        /// Outline of the opening, rebuilt by each UpdateGraphic and removed by RemoveGraphic.
        /// </summary>
        private Path _cutOutPath;
        /// <summary>
        /// Bounding rectangle drawn around the outline with the same transform group.
        /// </summary>
        private Polygon _polygon;
        /// <summary>
        /// Small filled square that marks the chosen reference point.
        /// </summary>
        private Polygon _polygonRef;
        /// <summary>
        /// Figure currently highlighted under the cursor; Highlight keeps its Selected flag true
        /// while it is held here.
        /// </summary>
        private IFigure _currentMouseOver;

        /// <summary>
        /// Opening to preview; while it is null UpdateGraphic draws nothing.
        /// </summary>
        private OpeningTemplate _selectedOpeningEntry;
        private OpeningReferencePointTypes _openingReferencePointType;
        /// <summary>
        /// Rotation angle, used as RotateTransform.Angle, which WPF reads in degrees.
        /// </summary>
        private double _rotation;
        /// <summary>
        /// U offset in metres from OffsetChanged, added to the cursor X before hit testing and
        /// drawing.
        /// </summary>
        private double _u;
        /// <summary>
        /// V offset in metres, added to the cursor Y in the same way.
        /// </summary>
        private double _v;

        /// <summary>
        /// Raised from MouseDown with the clicked position scaled by 1000 and the panel found,
        /// which may be null.
        /// </summary>
        public event CutOutSelectedHandler OnItemSelected;

        #endregion

        public override void MouseWheel(object sender, MouseWheelEventArgs e)
        {
            base.MouseWheel(sender, e);
            // Redraws the preview at the cursor once the base wheel handling is done.
            if (Drawing != null)
            {
                var currentCoordinates = Coordinates(e);
                UpdateGraphic(currentCoordinates);
            }
        }

        public override void MouseDown(object sender, MouseButtonEventArgs e)
        {
            var currentCoordinates = Coordinates(e);
            // The offset point is used only for the panel hit test; the reported position is built
            // from the unshifted cursor.
            var point = new Point(currentCoordinates.X + _u, currentCoordinates.Y + _v);

            IFigure figure;
            // check for panel hit
            var panel = GetPanelHitTest(point, out figure);
            // Nothing is reported when no figure lies under the offset point.
            if (figure != null)
            {
                var grUVNode = figure as GrUVNode;
                if (grUVNode != null)
                {
                    // A node whose parent's snappable ancestor is a plate seam reports that seam's
                    // panel instead of the one from the hit test.
                    var grUVSelection = GetUvNodeFromSelection(grUVNode);
                    var grUvPlateSeam = grUVSelection.ParentPanel.SnappableAncestor as PlateSeam;
                    if (grUvPlateSeam != null)
                    {
                        panel = grUvPlateSeam.Panel;
                    }
                }

                // if we clicked on something but we've already got something under the cursor, use it instead
                if (_currentMouseOver != null && _currentMouseOver.Selected)
                {
                    var stiff = _currentMouseOver as GrTrvPlateStiffener;
                    if (stiff != null)
                    {
                        // SnapTo takes the coordinates by ref, so the reported position becomes
                        // the snapped point on the stiffener or seam.
                        stiff.SnapTo(ref currentCoordinates, false, false, Settings.Instance.SnapTolerance);
                    }
                    else
                    {
                        var seam = _currentMouseOver as GrPlateSeam;
                        if (seam != null)
                        {
                            seam.SnapTo(ref currentCoordinates, false, false, Settings.Instance.SnapTolerance);
                        }
                        else
                        {
                            // A highlighted node gives its own exact X and Y with no tolerance
                            // check.
                            var node = _currentMouseOver as GrUVNode;
                            if (node != null)
                            {
                                currentCoordinates.X = node.X;
                                currentCoordinates.Y = node.Y;
                            }
                        }
                    }
                }

                if (OnItemSelected != null)
                {
                    // Multiplying by 1000 puts U and V in the same unit that UpdateGraphic
                    // compares the template's mWidth and mHeight against.
                    OnItemSelected(new ClickData() { U = currentCoordinates.X * 1000, V = currentCoordinates.Y * 1000 },
                        panel);
                }
            }

            // Marked handled even when nothing was hit, so the click never reaches later handlers.
            e.Handled = true;
        }

        /// <summary>
        /// Any exception during hover is written to the console, and the drawing then falls back to
        /// its default behaviour, which ends this preview.
        /// </summary>
        public override void MouseMove(object sender, MouseEventArgs e)
        {
            try
            {
                base.MouseMove(sender, e);
                Point currentCoordinates = Coordinates(e);
                // Highlight runs first so the highlighted figure matches the cursor before the
                // preview is redrawn.
                Highlight(currentCoordinates);
                UpdateGraphic(currentCoordinates);
            }
            catch (Exception ex)
            {
                Console.WriteLine(@"Failure occurs on mouse move event: " + ex.Message);
                Drawing.SetDefaultBehavior();
            }
        }

        /// <summary>
        /// Move the mouse over object to see if there are anything to highlight
        /// </summary>
        /// <param name="coordinates"></param>
        private void Highlight(Point coordinates)
        {
            // Hit tests the raw cursor without the U/V offset, over nodes, UV segments, stiffener
            // elements, 2D stiffeners and plate seams.
            var gridUVNodeRight = Drawing.Figures.HitTest(coordinates, figure =>
                figure is GrUVNode
                || figure is IGrUVSegment
                || figure is TrvPlateStiffenerElement
                || figure is GrStiffener2D
                || figure is GrPlateSeam);

            if (gridUVNodeRight != null)
            {
                // Returning early when the same figure is hit avoids toggling its Selected flag on
                // every move.
                if (gridUVNodeRight == _currentMouseOver)
                {
                    return;
                }
                // The previous figure is deselected before the new one is selected, so at most one
                // figure stays selected by this behaviour.
                if (_currentMouseOver != null)
                {
                    _currentMouseOver.Selected = false;
                }
                _currentMouseOver = gridUVNodeRight;
                _currentMouseOver.Selected = true;
            }
            else if (_currentMouseOver != null)
            {
                _currentMouseOver.Selected = false;
                _currentMouseOver = null;
            }

            // The grid line check runs only when no figure was hit.
            if (gridUVNodeRight == null)
            {
                var gridLine = Drawing.CoordinateGrid.GridLines.GridLineUnderPoint(coordinates).FirstOrDefault();
                if (gridLine != null)
                {
                    Drawing.CoordinateGrid.GridLines.GetSnapToGridPosition(coordinates, GridSnapFilter.UseXAndY);
                }
            }
        }

        /// <summary>
        /// Priority is node, then transverse plate, then surface scantlings, and each kind is
        /// tested only if its selection filter is selectable. Nodes must also be visible to count.
        /// selectedFigure is null whenever null is returned.
        /// </summary>
        private Panel GetPanelHitTest(Point point, out IFigure selectedFigure)
        {

            IFigure figureT = Workspace.FilterContext.Get(SelectionFilterEnum.TrvBulkPlate).Selectable
                ? Drawing.Figures.HitTest<GrTrvPlate>(point)
                : null;

            // figureU has the static type GrUVNode, so GetPanel(figureU) binds to the GrUVNode
            // overload. figureT is typed IFigure and goes through the IFigure overload, which
            // dispatches by type.
            var figureU = Workspace.FilterContext.Get(SelectionFilterEnum.Node).Selectable
                ? Drawing.Figures.HitTest(point, figure => figure is GrUVNode && figure.Visible) as GrUVNode
                : null;

            IFigure figureS = Workspace.FilterContext.Get(SelectionFilterEnum.TrvSurfaceScantlings).Selectable
                ? Drawing.Figures.HitTest<GrTrvSurfaceScantlings>(point)
                : null;

            selectedFigure = null;
            if (figureU != null)
            {
                selectedFigure = figureU;
                return GetPanel(figureU);
            }

            if (figureT != null)
            {
                selectedFigure = figureT;
                return GetPanel(figureT);
            }

            if (figureS != null)
            {
                // Scantlings give the panel of their parent surface. The cast with as yields null
                // when that panel is not a Panel.
                var figure = figureS as GrTrvSurfaceScantlings;
                if (figure != null)
                {
                    selectedFigure = figureS;
                    return figure.ParentSurface.ScantlingsPanel as Panel;
                }
            }

            return null;
        }

        /// <summary>
        /// Snapping is off while Control is held or while the base flag forces it off.
        /// </summary>
        protected override bool IsSnappingTemporarilyDisabled => _forceDisableSnapping || (Keyboard.Modifiers & ModifierKeys.Control) != 0;

        /// <summary>
        /// Removes the three preview shapes from the canvas; the stored template and settings stay.
        /// </summary>
        public void CleanUp()
        {
            RemoveGraphic();
        }

        private static Panel GetPanel(GrTrvPlate trvPlate)
        {
            return trvPlate.TrvPlate.Plate.Panel;
        }

        /// <summary>
        /// A seam ancestor is checked before a stiffener ancestor; any other ancestor gives null.
        /// </summary>
        private static Panel GetPanel(GrUVNode grUVNode)
        {
            var uvSelection = GetUvNodeFromSelection(grUVNode);
            var grUvPlateSeam = uvSelection.ParentPanel.SnappableAncestor as PlateSeam;
            if (grUvPlateSeam != null)
            {
                return grUvPlateSeam.Panel;
            }
            var grUVStiffener = uvSelection.ParentPanel.SnappableAncestor as Stiffener;
            if (grUVStiffener != null)
            {
                return grUVStiffener.Panel;
            }
            return null;
        }

        /// <summary>
        /// Overload resolution is static, so this entry point covers callers holding only an
        /// IFigure; any other figure type gives null.
        /// </summary>
        private static Panel GetPanel(IFigure figure)
        {
            if (figure == null)
            {
                return null;
            }
            if (figure is GrTrvPlate grTrvPlate)
            {
                return GetPanel(grTrvPlate);
            }
            if (figure is GrUVNode grUVNode)
            {
                return GetPanel(grUVNode);
            }
            return null;
        }

        /// <summary>
        /// Returns null for a null figure instead of throwing.
        /// </summary>
        private static UVNode GetUvNodeFromSelection(GrUVNode grNode)
        {
            return grNode?.Node;
        }

        /// <summary>
        /// Removes the current shapes by reference; the fields keep their old instances until
        /// UpdateGraphic replaces them.
        /// </summary>
        private void RemoveGraphic()
        {
            if (Drawing == null)
                return;

            if (_cutOutPath != null)
                Drawing.Canvas.Children.Remove(_cutOutPath);

            if (_polygon != null)
                Drawing.Canvas.Children.Remove(_polygon);

            if (_polygonRef != null)
                Drawing.Canvas.Children.Remove(_polygonRef);
        }

        /// <summary>
        /// We have 2 element to draw, CutoutPath and a Polygon around the path 
        /// </summary>
        /// <param name="currentCoordinates"></param>
        private void UpdateGraphic(Point currentCoordinates)
        {
            if (Drawing == null || _selectedOpeningEntry == null)
            {
                return;
            }

            // The old shapes are removed before new ones are built, so only one preview is on the
            // canvas at a time.
            RemoveGraphic();

            // The template path is requested inside a 100 by 100 reference box, the same box the
            // reference coordinates below refer to.
            double refPointWidth = 100;
            double refPointHeight = 100;

            var data = _selectedOpeningEntry.GetGraphicsPathDataStorage(1, refPointHeight, refPointWidth);

            _cutOutPath = new Path()
            {
                Stroke = Brushes.Brown,
                StrokeThickness = 4,
                Data = Geometry.Parse(data),
            };

            var point = new Point(currentCoordinates.X + _u, currentCoordinates.Y + _v);

            Rect physicalBounds = _cutOutPath.Data.Bounds;
            // Only the size of the path bounds is kept, placed at the origin. This rectangle is
            // what UpdateBoundingBoxPoygon outlines.
            Rect logicalBounds = new Rect(physicalBounds.Size);
            Rect logicalSize = Drawing.CoordinateSystem.ToLogical(logicalBounds);

            // Example: a path 0.5 logical units wide gives logWidth 500. An mWidth of 1000 then
            // gives widthRatio 2, which scales the drawing to the template's real width.
            var logHeight = logicalSize.Height * 1000;
            var logWidth = logicalSize.Width * 1000;

            var haWidth = _selectedOpeningEntry.mWidth.GetValueOrDefault();
            var haHeight = _selectedOpeningEntry.mHeight.GetValueOrDefault();

            double widthRatio = haWidth / logWidth;
            double heightRatio = haHeight / logHeight;

            var transform = new TransformGroup();

            // ---> 1. Reference point
            double x = 0;
            double y = 0;
            // Picks the reference point in the 100-unit box. The Left and Right cases use 12.5 and
            // 87.5 rather than 0 and 100, which matches the bounding rectangle edges after its
            // horizontal shift. Values not listed keep (0, 0).
            switch (_openingReferencePointType)
            {
                default:
                    break;
                case OpeningReferencePointTypes.Center:
                    x = 50;
                    y = 50;
                    break;
                case OpeningReferencePointTypes.BottomLeft:
                    x = 12.5;
                    y = 100;
                    break;
                case OpeningReferencePointTypes.BottomRight:
                    x = 87.5;
                    y = 100;
                    break;
                case OpeningReferencePointTypes.BottomCenter:
                    x = 50;
                    y = 100;
                    break;
                case OpeningReferencePointTypes.TopLeft:
                    x = 12.5;
                    y = 0;
                    break;
                case OpeningReferencePointTypes.TopRight:
                    x = 87.5;
                    y = 0;
                    break;
                case OpeningReferencePointTypes.TopCenter:
                    x = 50;
                    y = 0;
                    break;
            }

            // 2. Rotation
            var rotateTransform = new RotateTransform()
            {
                Angle = _rotation,
                CenterX = x * widthRatio,
                CenterY = y * heightRatio
            };
            // The order is scale, then rotate, then translate. Rotating before the scale would
            // skew the shape when the two ratios differ, so the centre is given in scaled units.

            var scaleTransform = new ScaleTransform()
            {
                ScaleX = widthRatio,
                ScaleY = heightRatio,
            };
            // TransformGroup applies its children in the order they are added: scale, then rotate,
            // then the translation added below.
            transform.Children.Add(scaleTransform);
            transform.Children.Add(rotateTransform);

            // The offset cursor is converted to physical canvas coordinates, and the shifts below
            // are applied in that space.
            var logicalPoint = Drawing.CoordinateSystem.ToPhysical(point);

            // Size of the scaled 100-unit reference box.
            double haWidth100 = refPointWidth * widthRatio;
            double haHeight100 = refPointHeight * heightRatio;

            double refPointWidthRealDimensions = logicalBounds.Width * widthRatio;
            // Half of the gap between the scaled box and the scaled path width. Example: path
            // width 75 and widthRatio 2 give (200 − 150) / 2 = 25.
            double padding = (haWidth100 - refPointWidthRealDimensions) / 2;

            // The translation is in scaled units, so each shift moves the chosen reference point
            // onto the cursor. E.g. widthRatio 2 makes haWidth100 200, and Center shifts X by
            // 100: the scaled centre (50, 50).
            switch (_openingReferencePointType)
            {
                default:
                    break;
                case OpeningReferencePointTypes.Center:
                    logicalPoint.X -= haWidth100 / 2;
                    logicalPoint.Y -= haHeight100 / 2;
                    break;
                case OpeningReferencePointTypes.BottomLeft:
                    logicalPoint.X -= padding; 
                    logicalPoint.Y -= haHeight100;
                    break;
                case OpeningReferencePointTypes.BottomRight:
                    logicalPoint.X -= (haWidth100 - padding);
                    logicalPoint.Y -= haHeight100;
                    break;
                case OpeningReferencePointTypes.BottomCenter:
                    logicalPoint.X -= haWidth100 / 2;
                    logicalPoint.Y -= haHeight100;
                    break;
                case OpeningReferencePointTypes.TopLeft:
                    logicalPoint.X -= padding;
                    break;
                case OpeningReferencePointTypes.TopRight:
                    logicalPoint.X -= (haWidth100 - padding);
                    break;
                case OpeningReferencePointTypes.TopCenter:
                    logicalPoint.X -= haWidth100 / 2;
                    break;
            }

            var translateTransform = new TranslateTransform
            {
                X = logicalPoint.X,
                Y = logicalPoint.Y,
            };
            transform.Children.Add(translateTransform);

            // The path is drawn in its own units and placed only by this transform; its Data is
            // left unchanged.
            _cutOutPath.RenderTransform = transform;

            Drawing.Canvas.Children.Add(_cutOutPath);

            // The rectangle and marker reuse this same transform group, so they move and rotate
            // with the outline.
            UpdateBoundingBoxPoygon(logicalBounds, transform);
        }

        /// <summary>
        /// Builds the rectangle from the untransformed path size and lets the shared transform
        /// place it.
        /// </summary>
        private void UpdateBoundingBoxPoygon(Rect rectPhysical, TransformGroup transformGroup)
        {
            // Shifts the rectangle right by half the height-minus-width gap. Example: width 75 and
            // height 100 give 12.5, so the rectangle spans X 12.5 to 87.5, matching the reference
            // X values used in UpdateGraphic.
            var padding = (rectPhysical.Height - rectPhysical.Width) / 2;

            var rectPhysicalBackup = new Rect()
            {
                X = rectPhysical.X + padding,
                Y = rectPhysical.Y,
                Width = rectPhysical.Width,
                Height = rectPhysical.Height
            };

            _polygon = new Polygon()
            {
                Stroke = Brushes.SandyBrown,
                StrokeThickness = 1
            };

            _polygon.Points.Add(rectPhysicalBackup.TopLeft);
            _polygon.Points.Add(rectPhysicalBackup.TopRight);
            _polygon.Points.Add(rectPhysicalBackup.BottomRight);
            _polygon.Points.Add(rectPhysicalBackup.BottomLeft);

            _polygon.RenderTransform = transformGroup;

            Drawing.Canvas.Children.Add(_polygon);

            // Cases not listed leave the marker at (0, 0).
            Point position = new Point();

            switch (_openingReferencePointType)
            {
                default:
                    break;
                case OpeningReferencePointTypes.Center:
                    position.X = rectPhysicalBackup.Left + (rectPhysicalBackup.Right - rectPhysicalBackup.Left) / 2;
                    position.Y = rectPhysicalBackup.Top + (rectPhysicalBackup.Bottom - rectPhysicalBackup.Top) / 2;
                    break;
                case OpeningReferencePointTypes.BottomLeft:
                    position = rectPhysicalBackup.BottomLeft;
                    break;
                case OpeningReferencePointTypes.BottomRight:
                    position = rectPhysicalBackup.BottomRight;
                    break;
                case OpeningReferencePointTypes.BottomCenter:
                    position.X = rectPhysicalBackup.Left + (rectPhysicalBackup.Right - rectPhysicalBackup.Left) / 2;
                    position.Y = rectPhysicalBackup.Bottom;
                    break;
                case OpeningReferencePointTypes.TopLeft:
                    position = rectPhysicalBackup.TopLeft;
                    break;
                case OpeningReferencePointTypes.TopRight:
                    position = rectPhysicalBackup.TopRight;
                    break;
                case OpeningReferencePointTypes.TopCenter:
                    position.X = rectPhysicalBackup.Left + (rectPhysicalBackup.Right - rectPhysicalBackup.Left) / 2;
                    position.Y = rectPhysicalBackup.Top;
                    break;
            }

            _polygonRef = new Polygon()
            {
                Stroke = Brushes.SandyBrown,
                StrokeThickness = 1,
                Fill = Brushes.SandyBrown
            };

            // Half-size of the marker square, derived from the path size before scaling. Example:
            // width 75 and height 100 give sqrt(175) / 10 ≈ 1.32, and the transform then scales it
            // with the outline.
            var factor = Math.Sqrt(rectPhysical.Width + rectPhysical.Height) / 10;

            _polygonRef.Points.Add(new Point(position.X + factor, position.Y + factor));
            _polygonRef.Points.Add(new Point(position.X - factor, position.Y + factor));
            _polygonRef.Points.Add(new Point(position.X - factor, position.Y - factor));
            _polygonRef.Points.Add(new Point(position.X + factor, position.Y - factor));

            _polygonRef.RenderTransform = transformGroup;

            Drawing.Canvas.Children.Add(_polygonRef);
        }

        /// <summary>
        /// Stores the template only; nothing redraws until the next mouse move or wheel.
        /// </summary>
        public void CutOutChanged(OpeningTemplate selectedOpeningEntry)
        {
            _selectedOpeningEntry = selectedOpeningEntry;
        }

        public void RefPointChanged(OpeningReferencePointTypes openingReferencePointTypes)
        {
            _openingReferencePointType = openingReferencePointTypes;
        }

        public void RotationChanged(double rotation)
        {
            _rotation = rotation;
        }

        /// <summary>
        /// Both offsets are read in metres, the unit of the cursor coordinates they are added to.
        /// </summary>
        public void OffsetChanged(LengthParameter uOffset, LengthParameter vOffset)
        {
            _u = uOffset.ValueInMeter;
            _v = vOffset.ValueInMeter;
        }
    }
}
