/*
 * Turns the vector shapes of a PDF canvas into hidden free points joined by polylines that can be
 * edited and drawn in the 2D hull view. The constructor builds every child figure from the canvas
 * elements and hands the list to the coordinate grid's vector lines. Each pixel position goes
 * through the image mapping and is divided by 1000 before it becomes a point. Two locked corner
 * points are kept in Dependencies. Canvas, redraw and existence calls are passed on to the
 * children.
 */
#nullable disable

using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Shapes;
using GALDALOR.Commons.PDFLibraryAll.Helper;
using GALDALOR.Nauticus.ImageMapper;
using DynamicGeometry;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
    public class GrVectorImage2D : FigureBase
    {
        /// <summary>
        /// Source of the shape elements; its Width and Height also give the corner positions used
        /// by UpdatePosByMapping.
        /// </summary>
        private readonly PDFCanvas _pdfCanvas;
        /// <summary>
        /// Converts canvas pixels to model coordinates; every GetPoint call reads it through
        /// PixToModelMeter.
        /// </summary>
        private ImageMapping _mapping;

        public CollectionWithEvents<IFigure> Children { get; private set; }


        /// <summary>
        /// Create runs before the list is registered with the grid, so the grid receives the
        /// children already built.
        /// </summary>
        public GrVectorImage2D(DynamicGeometry.Drawing draw,
                               PDFCanvas pdfCanvas,
                               ImageMapping mapping,
                               bool withSnapping)
        {
            drawing = draw;
            _pdfCanvas = pdfCanvas;
            _mapping = mapping;
            Children = Create();

            drawing.CoordinateGrid.VectorLines.AddChildrenList(Children);
        }

        /// <summary>
        /// The type checks run in a fixed order and each element matches at most one branch. A Path
        /// can give several polylines while every other shape gives exactly one; any other element
        /// is logged and skipped. The corner points are refreshed once all shapes are converted,
        /// and their result is not used here.
        /// </summary>
        private CollectionWithEvents<IFigure> Create()
        {
            var figureList = new CollectionWithEvents<IFigure>();
            foreach (var item in _pdfCanvas.UIElementList)
            {
                if (item is System.Windows.Shapes.Polyline polyline)
                {
                    figureList.Add(AddFigure(polyline));
                    continue;
                }

                if (item is System.Windows.Shapes.Polygon polygon)
                {
                    figureList.Add(AddFigure(polygon));
                    continue;
                }

                if (item is System.Windows.Shapes.Line line)
                {
                    figureList.Add(AddFigure(line));
                    continue;
                }

                if (item is System.Windows.Shapes.Path path)
                {
                    figureList.AddRange(AddFigure(path));
                    continue;
                }

                if (item is System.Windows.Shapes.Rectangle rectangle)
                {
                    figureList.Add(AddFigure(rectangle));
                    continue;
                }

                GALDALOR.Commons.Plugin.Service.LogService.InfoMessage("Vector Image", "Element (" + item.GetType() + ") of shapes not implemented for 2d view.", true, false);
            }

            UpdatePosByMapping();
            return figureList;
        }

        /// <summary>
        /// Maps the canvas corners (0, Height) and (Width, 0) to model space. If any coordinate
        /// falls outside ±99999999.9, Dependencies is left as it is and false is returned.
        /// Otherwise both points are scaled by 0.001. The first call adds two locked, hidden
        /// FreePoints. Later calls move those same two points, so Dependencies never grows past
        /// them.
        /// </summary>
        private bool UpdatePosByMapping()
        {
            if (_mapping != null)
            {
                var pointPixlel = _mapping.PixToModel(new Point(0, _pdfCanvas.Height));
                var pointModel = _mapping.PixToModel(new Point(_pdfCanvas.Width, 0));
                if (pointPixlel.X < 99999999.9 &&
                    pointPixlel.X > -99999999.9 &&
                    pointPixlel.Y < 99999999.9 &&
                    pointPixlel.Y > -99999999.9 &&
                    pointModel.X < 99999999.9 &&
                    pointModel.X > -99999999.9 &&
                    pointModel.Y < 99999999.9 &&
                    pointModel.Y > -99999999.9)
                {
                    pointPixlel = pointPixlel.Scale(0.001);
                    pointModel = pointModel.Scale(0.001);
                    var plane = _mapping.Plane;

                    if (Dependencies.Count < 2)
                    {
                        Dependencies.Add(new FreePoint { Coordinates = pointPixlel, Locked = true, Visible = false });
                        Dependencies.Add(new FreePoint { Coordinates = pointModel, Locked = true, Visible = false });
                    }
                    else
                    {
                        (Dependencies[0] as FreePoint).MoveTo(pointPixlel);
                        (Dependencies[0] as FreePoint).Locked = true;
                        (Dependencies[0] as FreePoint).Visible = false;
                        (Dependencies[1] as FreePoint).MoveTo(pointModel);
                        (Dependencies[1] as FreePoint).Locked = true;
                        (Dependencies[1] as FreePoint).Visible = false;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Every child built by this class comes from CreatePolyline and is a VectorBasedPolyline,
        /// so in practice this reaches all children. The type check skips anything else added to
        /// Children.
        /// </summary>
        internal void SetOpacity(double newOpacity)
        {
            foreach (var figure in Children)
            {
                if (figure is VectorBasedPolyline)
                {
                    (figure as VectorBasedPolyline).Shape.Opacity = newOpacity;
                }
            }
        }

        /// <summary>
        /// Flattening turns curves into line and polyline segments, so those two cases cover most
        /// paths. prevPoint carries the end of the previous segment forward, which lets each new
        /// polyline start where the last one ended. A LineSegment gives its own two-point polyline.
        /// A PolyLineSegment gives one polyline from prevPoint through all its points. For any
        /// other segment type an error is logged and prevPoint is not moved.
        /// </summary>
        private IFigure[] AddFigure(System.Windows.Shapes.Path path)
        {
            var flattenedPath = path.Data.GetFlattenedPathGeometry();
            var pathFigures = new System.Collections.Generic.List<IFigure>();
            foreach (var pathFigure in flattenedPath.Figures)
            {
                var prevPoint = pathFigure.StartPoint;
                foreach (var pathSegments in pathFigure.Segments)
                {
                    if (pathSegments is LineSegment segment)
                    {
                        var pointList = new System.Collections.Generic.List<IFigure>();
                        var segmentPoint = segment.Point;
                        pointList.Add(GetPoint(prevPoint));
                        pointList.Add(GetPoint(segmentPoint));
                        pathFigures.Add(CreatePolyline(drawing, pointList));
                        prevPoint = segmentPoint;
                    }
                    else if (pathSegments is PolyLineSegment polyLineSegment)
                    {
                        var pointList = new System.Collections.Generic.List<IFigure>
                        {
                            GetPoint(prevPoint)
                        };
                        foreach (var point in polyLineSegment.Points)
                        {
                            pointList.Add(GetPoint(point));
                            prevPoint = point;
                        }

                        pathFigures.Add(CreatePolyline(drawing, pointList));
                    }
                    else
                    {
                        GALDALOR.Commons.Plugin.Service.LogService.Error("Segement (" + pathSegments.GetType() + ") in path shape not implemented in 2d view.", true, false);
                    }
                }
            }

            // Copies the collected polylines into the array form that Create passes to AddRange.
            var figures = new IFigure[pathFigures.Count];
            for (int i = 0; i < pathFigures.Count; i++)
            {
                figures[i] = pathFigures[i];
            }

            return figures;
        }

        private VectorBasedPolyline CreatePolyline(DynamicGeometry.Drawing drawing, IList<IFigure> pointList)
        {
            var polyline = CreateVectorBasedPolyline(drawing, pointList);
            polyline.Style = GetDefaultStyle();
            return polyline;
        }

        private static VectorBasedPolyline CreateVectorBasedPolyline(DynamicGeometry.Drawing drawing, IList<IFigure> figureList)
        {
            var polyline = new VectorBasedPolyline
            {
                Drawing = drawing,
                Dependencies = figureList
            };
            // The opacity setting is a percentage, so a stored 40 becomes 0.4.
            polyline.Shape.Opacity = HullGeometry.Properties.Settings.Default.BitmapOpacity / 100.0;
            return polyline;
        }

        /// <summary>
        /// Clearing the dash array of the returned style makes the lines draw solid; if the style
        /// has no dash array it is returned as it is.
        /// </summary>
        private static LineStyle GetDefaultStyle()
        {
            var lineStyle = Styles.StyleCache.GetLineStyle(1, System.Windows.Media.Colors.Goldenrod);
            var dashArray = lineStyle.StrokeDashArray;
            if (dashArray == null) return lineStyle;

            dashArray.Clear();
            return lineStyle;
        }


        /// <summary>
        /// The points are unlocked so they can be moved, and hidden so that only the connecting
        /// polyline is drawn.
        /// </summary>
        private FreePoint GetPoint(double x, double y)
        {
            return new FreePoint
                   {
                       Coordinates = PixToModelMeter(new Point(x, y)),
                       Locked = false,
                       Visible = false
                   };
        }

        private FreePoint GetPoint(Point point)
        {
            return new FreePoint
                   {
                       Coordinates = PixToModelMeter(point),
                       Locked = false,
                       Visible = false
                   };
        }

        /// <summary>
        /// Divides both mapped coordinates by 1000, so a mapped (2500, -800) becomes (2.5, -0.8).
        /// </summary>
        private Point PixToModelMeter(Point point)
        {
            var pointMm = _mapping.PixToModel(point);
            pointMm.X = pointMm.X / 1000.0;
            pointMm.Y = pointMm.Y / 1000.0;
            return pointMm;
        }

        /// <summary>
        /// Gives one two-point polyline from (X1, Y1) to (X2, Y2).
        /// </summary>
        private IFigure AddFigure(System.Windows.Shapes.Line line)
        {
            var pointList = new System.Collections.Generic.List<IFigure>()
                      {
                          GetPoint(line.X1, line.Y1),
                          GetPoint(line.X2, line.Y2)
                      };

            return CreatePolyline(drawing, pointList);
        }

        /// <summary>
        /// The closed flag repeats the first vertex at the end, so the outline closes.
        /// </summary>
        private IFigure AddFigure(System.Windows.Shapes.Polygon polygon)
        {
            var pointList = GetPointList(polygon.Points, true);
            return CreatePolyline(drawing, pointList);
        }

        private IFigure AddFigure(System.Windows.Shapes.Polyline polyline)
        {
            var pointList = GetPointList(polyline.Points);
            return CreatePolyline(drawing, pointList);
        }

        /// <summary>
        /// Builds the outline from the rectangle's Width and Height, starting at (0, 0) and
        /// returning to it, which gives five points for four edges.
        /// </summary>
        private IFigure AddFigure(System.Windows.Shapes.Rectangle rectangle)
        {
            var pointList = new System.Collections.Generic.List<IFigure>()
                      {
                          GetPoint(0, 0),
                          GetPoint(0, rectangle.Height),
                          GetPoint(rectangle.Width, rectangle.Height),
                          GetPoint(rectangle.Width, 0),
                          GetPoint(0, 0),
                      };
            return CreatePolyline(drawing, pointList);
        }

        /// <summary>
        /// With closed set, points A, B, C give A, B, C, A. An empty collection with closed set
        /// would make First() throw.
        /// </summary>
        private IList<IFigure> GetPointList(PointCollection points, bool closed = false)
        {
            var list = new System.Collections.Generic.List<IFigure>();
            foreach (var point in points)
            {
                list.Add(GetPoint(point.X, point.Y));
            }

            if (closed)
            {
                list.Add(GetPoint(points.First())); 
            }

            return list;
        }

        /// <summary>
        /// Shows the wait cursor while every child is attached, and clears it once the base class
        /// has been attached too.
        /// </summary>
        public override void OnAddingToCanvas(Canvas canvas)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            foreach (IFigure figure in this.Children)
                figure.OnAddingToCanvas(canvas);
            base.OnAddingToCanvas(canvas);

            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Mirrors OnAddingToCanvas: the children are detached first, then the base.
        /// </summary>
        public override void OnRemovingFromCanvas(Canvas leavingContainer)
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;

            foreach (IFigure figure in Children)
                figure.OnRemovingFromCanvas(leavingContainer);
            base.OnRemovingFromCanvas(leavingContainer);

            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Always returns null, so the group itself is never picked. IsMouseOver tests the vertices
        /// of the child polylines instead.
        /// </summary>
        public override IFigure HitTest(Point point)
        {
            return null;
        }

        public override void ApplyStyle()
        {
            Children.ForEach(f => f.ApplyStyle());
        }

        /// <summary>
        /// Children whose Exists is false are skipped.
        /// </summary>
        public override void Recalculate()
        {
            foreach (var figure in Children)
            {
                if (figure.Exists)
                {
                    figure.Recalculate();
                }
            }
        }

        /// <summary>
        /// An invisible group updates none of its children.
        /// </summary>
        public override void UpdateVisual()
        {
            if (!Visible)
            {
                return;
            }

            foreach (var figure in Children)
            {
                if (figure.Exists)
                {
                    figure.UpdateVisual();
                }
            }
        }

        /// <summary>
        /// Updates its own existence first, then the existence of each child.
        /// </summary>
        public override void UpdateExistence()
        {
            base.UpdateExistence();
            foreach (var figure in Children)
            {
                figure.UpdateExistence();
            }
        }

        /// <summary>
        /// Returns the first DynamicGeometry.Polyline child that has a vertex hit at logicalPoint,
        /// or null. GetPoint never sets Drawing on the points it creates, so each vertex is given
        /// the polyline's Drawing before its hit test.
        /// </summary>
        public IFigure IsMouseOver(Point logicalPoint)
        {
            foreach (var grFigure in Children)
            {
                if (grFigure is DynamicGeometry.Polyline)
                {
                    var polyline = (DynamicGeometry.Polyline)grFigure;
                    foreach (var grPoint in polyline.Vertices)
                    {
                        grPoint.Drawing = polyline.Drawing;
                        if (grPoint.HitTest(logicalPoint) != null)
                        {
                            return polyline;
                        }
                    }
                }
            }

            return null;
        }
    }
}
