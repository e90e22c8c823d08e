/*
 * Draws one cutout intersection as a closed polyline figure in a 2D drawing and adds hover
 * highlighting, snapping, hit testing and panel membership checks. A non-projected cutout is drawn
 * as a thin rectangle around the segment from its start node to its end node. The rectangle's
 * half-width is a shared pixel breadth turned into drawing units, so Recalculate rebuilds the
 * corners when the view scale changes. A projected cutout is drawn from its boundary curve points
 * mapped into the projection's local plane. The constructor and Update build the polyline's point
 * dependencies, and HitTest checks the bounding box stored during that work before testing the
 * children.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DynamicGeometry;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Nauticus.HullGeometry.Figures
{
	public class GrCutOut2D : CompositeFigure, GALDALOR.Commons.Plugin.Interfaces.IModel2D, IHoverDisplay, ISnapableFigure
	{
		/// <summary>
		/// Snapshot of the cutout taken at the last build; IsGraphicsModelOutOfDate compares a
		/// fresh snapshot against it.
		/// </summary>
		private CutOutProperties _cutOutProperties;
		private static readonly LineStyle DefaultLineStyle = new LineStyle
		{
			StrokeWidth = 1,
			Color = Colors.Blue
		};
		public CutOut2DIntersect CutOut { get; private set; }


		private Point _startPoint;
		private Point _endPoint;
		/// <summary>
		/// Unit vector perpendicular to start-to-end, set in PreparePolylineItemsLongitudinal;
		/// Point1 to Point4 read it, so that method must run before any of them.
		/// </summary>
		private Vector2D _perpendicularNormalized;

		/// <summary>
		/// Rectangle bounds widened by HitTolerance; only the longitudinal path sets them.
		/// </summary>
		private double _minX;
		private double _minY;
		private double _maxX;
		private double _maxY;
		private const double HitTolerance = 0.05;


		/// <summary>
		/// we have to expose this property because the PolyLine giving us problems while hit
		/// test and polyline accept the style "IShapeStyle" therefore giving our CutOutIntersect2D
		/// class to "IPropertyStyle" and "IEntity3DStyle" make no luck for solving problem while hit test.
		/// </summary>
		public static double CutoutBreadthInPixels { get; set; }

		public GrCutOut2D(Drawing drawing, CutOut2DIntersect cutout)
		{
			CutOut = cutout;
			_cutOutProperties = new CutOutProperties(CutOut);
			if (this.CutOut.CutOut is GeneralCutOut)
			{
				// GeneralCutOut figures get a fixed ZIndex of 55, and other cutouts keep the
				// default.
				ZIndex = 55;
			}

			this.drawing = drawing;

			// The start and end points are read before the polyline is built, because the
			// rectangle corners come from them.
			if (!cutout.IsProjected())
			{
				_startPoint = new Point
				{
					X = cutout.StartNode.X,
					Y = cutout.StartNode.Y
				};
				_endPoint = new Point
				{
					X = cutout.EndNode.X,
					Y = cutout.EndNode.Y
				};
			}

            Polyline p = Factory.CreatePolyline(drawing, PreparePolylineItems());
			p.Style = GetLineStyle();
			Children.Add(p);
		}

		/// <summary>
		/// A null cutout is stored and the polyline is left untouched. A non-projected cutout
		/// missing either node returns after the dependencies were cleared, so the polyline is left
		/// without points.
		/// </summary>
		public void Update(CutOut2DIntersect cutout)
		{
			CutOut = cutout;
			if (cutout == null)
			{
				return;
			}
			_cutOutProperties = new CutOutProperties(CutOut);
			var polyline = Children[0] as Polyline;
			// Cleared first so the rebuilt points replace the old ones instead of being appended
			// to them.
			polyline?.Dependencies.Clear();

			if (!cutout.IsProjected())
			{
				if (cutout.StartNode == null || cutout.EndNode == null)
				{
					return;
				}
			}

			if (!cutout.IsProjected())
			{
				_startPoint = new Point
				{
					X = cutout.StartNode.X,
					Y = cutout.StartNode.Y
				};
				_endPoint = new Point
				{
					X = cutout.EndNode.X,
					Y = cutout.EndNode.Y
				};
			}

			if (polyline != null)
			{
				polyline.Dependencies.AddRange(PreparePolylineItems());
			}
			UpdateVisual();
		}

        private List<IFigure> PreparePolylineItems()
		{
			if (CutOut.IsProjected())
			{
				return PreparePolylineItemsProjected();
			}

			return PreparePolylineItemsLongitudinal();
		}

		private List<IFigure> PreparePolylineItemsLongitudinal()
		{

			List<IFigure> result = new List<IFigure>();

			Vector2D v = new Vector2D
			{
				X = _endPoint.X - _startPoint.X,
				Y = _endPoint.Y - _startPoint.Y
			};
			// Example: start (0,0) and end (3,4) give length 5, a direction of (0.6,0.8) and a
			// perpendicular of (-0.8,0.6).
			var length = System.Math.Sqrt(v.X * v.X + v.Y * v.Y);

			var v2 = new Vector2D
			{
				X = v.X / length,
				Y = v.Y / length
			};

			_perpendicularNormalized = new Vector2D
				{
					X = v2.Y * -1,
					Y = v2.X
				};

			// The order 1,2,4,3,1 walks around the rectangle: Point2 and Point4 lie on the same
			// side (+perpendicular), so the edges don't cross. Repeating Point1 closes the
			// outline, giving the five points UpdatePolylinePoints expects.
			result.Add(Factory.CreateFreePoint(drawing, Point1()));
			result.Add(Factory.CreateFreePoint(drawing, Point2()));
			result.Add(Factory.CreateFreePoint(drawing, Point4()));
			result.Add(Factory.CreateFreePoint(drawing, Point3()));
			result.Add(Factory.CreateFreePoint(drawing, Point1()));

			UpdateBoundingBox(Point1(), Point2(), Point3(), Point4(), HitTolerance);
			//bounding box for hittest has been updated

			return result;
		}

		/// <summary>
		/// With no projection the list is empty. A GeneralCutOut whose path is a CurvePath uses its
		/// boundary curve points directly; any other cutout uses a simplified point list from
		/// GetCurvePointsFromCurve.
		/// </summary>
		private List<IFigure> PreparePolylineItemsProjected()
		{
			var result = new List<IFigure>();

			Projection2D projection;
			if (!CutOut.IsProjected(out projection))
			{
				return result;
			}

			var generalCutOut = CutOut.CutOut as GeneralCutOut;
			IEnumerable<OBBEBEX.One.Geometry.Point3D> points;
			if (generalCutOut == null || !(generalCutOut.Path is CurvePath))
			{
				var simpleCutoutLine = GetCurvePointsFromCurve(CutOut.CutOut.InternalBoundary);
				points = simpleCutoutLine; 
			}
			else
			{
				points = CutOut.CutOut.InternalBoundary.CurvePoints.Select(cp => cp.Point3D);
			}
		
			//Consider the projection and the points
			foreach (var pt in points)
			{
				// Each world point is mapped into the projection's local frame, and only its X and
				// Y are kept for the 2D drawing.
				Point3D lpt = projection.WorldToLocal.Transform(pt);
				result.Add(Factory.CreateFreePoint(drawing, new Point(lpt.X, lpt.Y)));
			}
			return result;
		}

		/// <summary>
		/// Returns an empty list when the curve is null or has fewer than two points. Otherwise it
		/// starts at the first point and adds points segment by segment. A straight segment adds
		/// only its end point. A curved segment with more than 8 interior points adds them plus its
		/// end point; one with fewer is sampled with GetPointList3D(10, false) instead.
		/// </summary>
		private static List<Point3D> GetCurvePointsFromCurve(Curve curve)
		{
			if (curve == null || curve.CurvePoints.Count < 2)
			{
				return new List<Point3D>();
			}

			var cp = new List<Point3D>
			{
				curve.CurvePoints[0].Point3D
			};

			//Curve does not have straight lines. Look for the line segments to get straight lines.
			foreach (var cs in curve.Segments)
			{
				if (cs.IsSegmentStraight(false))
				{
					cp.Add(cs.EndPoint.Point3D);
				}
				else
				{
					var curvePoints = cs.GetCurvePointsOnSegmentExcludingEndPoints();
					if (curvePoints.Count > 8)
					{
						cp.AddRange(curvePoints.Select(b => b.Point3D));
						cp.Add(cs.EndPoint.Point3D);
					}
					else
					{
						cp.AddRange(cs.GetPointList3D(10, false));
					}
				}
			}

			return cp;
		}

		/// <summary>
		/// A fresh copy per figure, so the hover changes in AssignHoverStyle alter only this
		/// figure's style and not the shared default.
		/// </summary>
		private static LineStyle GetLineStyle()
		{
			return new LineStyle
			{
				StrokeWidth = DefaultLineStyle.StrokeWidth,
				Color = DefaultLineStyle.Color
			};
		}

		/// <summary>
		/// Point1 and Point2 sit at the start point, one breadth to either side; Point3 and Point4
		/// do the same at the end point. With breadth 0.1 in the example above, Point1 is
		/// (0.08,-0.06).
		/// </summary>
		private Point Point1()
		{
			return new Point
			{
				X = _startPoint.X - _perpendicularNormalized.X * GetCutoutBreadthInMeter(),
				Y = _startPoint.Y - _perpendicularNormalized.Y * GetCutoutBreadthInMeter()
			};
		}

		private Point Point2()
		{
			return new Point
			{
				X = _startPoint.X + _perpendicularNormalized.X * GetCutoutBreadthInMeter(),
				Y = _startPoint.Y + _perpendicularNormalized.Y * GetCutoutBreadthInMeter()
			};
		}

		private Point Point3()
		{
			return new Point
			{
				X = _endPoint.X - _perpendicularNormalized.X * GetCutoutBreadthInMeter(),
				Y = _endPoint.Y - _perpendicularNormalized.Y * GetCutoutBreadthInMeter()
			};
		}

		private Point Point4()
		{
			return new Point
			{
				X = _endPoint.X + _perpendicularNormalized.X * GetCutoutBreadthInMeter(),
				Y = _endPoint.Y + _perpendicularNormalized.Y * GetCutoutBreadthInMeter()
			};
		}


		/// <summary>
		/// Turns the pixel breadth into logical units with the current coordinate system, so the
		/// rectangle keeps the same screen width at any zoom.
		/// </summary>
		private double GetCutoutBreadthInMeter()
		{
			return (drawing.CoordinateSystem.ToLogical(CutoutBreadthInPixels));
		}

		private void UpdatePolylinePoints()
		{
			var polyline = Children.FirstOrDefault() as Polyline;
			var vp = polyline?.Dependencies.OfType<FreePoint>().ToList();

			// Only a five-point rectangle is moved; projected outlines keep the points they were
			// built with.
			if (vp?.Count != 5 || CutOut.IsProjected())
				return;

			// Same order as when the points were built, so the outline stays closed and uncrossed.
			vp[0].MoveTo(Point1());
			vp[1].MoveTo(Point2());
			vp[2].MoveTo(Point4());
			vp[3].MoveTo(Point3());
			vp[4].MoveTo(Point1());

			UpdateBoundingBox(Point1(), Point2(), Point3(), Point4(), HitTolerance);
		}

		/// <summary>
		/// A point inside the stored bounding box is a hit at once. Otherwise each child passing
		/// the filter is tested, and any child hit returns this figure rather than the child.
		/// </summary>
		public override IFigure HitTest(Point point, System.Predicate<IFigure> filter)
		{
			//Hit test has to be really fast, as it is called too often
			if ((point.X >= _minX) && (point.X <= _maxX) && (point.Y >= _minY) && (point.Y <= _maxY))
			{
				return this;
			}
			IFigure ret = null;
			foreach (var f in Children.Where(f => filter.Invoke(f)))
			{
				IFigure hit = f.HitTest(point);
				if (hit != null)
				{
					if ((ret == null || ret.ZIndex <= hit.ZIndex))
					{
						ret = this;
					}
				}
			}
			return (ret);
		}

		private void UpdateBoundingBox(Point p1, Point p2, Point p3, Point p4, double tolerance)
		{
			// Example: corners with X in [0.92, 1.08] and tolerance 0.05 give _minX 0.87 and _maxX
			// 1.13.
			_minX = System.Math.Min(System.Math.Min(System.Math.Min(p1.X, p2.X), p3.X), p4.X) - tolerance;
			_maxX = System.Math.Max(System.Math.Max(System.Math.Max(p1.X, p2.X), p3.X), p4.X) + tolerance;
			_minY = System.Math.Min(System.Math.Min(System.Math.Min(p1.Y, p2.Y), p3.Y), p4.Y) - tolerance;
			_maxY = System.Math.Max(System.Math.Max(System.Math.Max(p1.Y, p2.Y), p3.Y), p4.Y) + tolerance;
		}

		public override void Recalculate()
		{
			UpdatePolylinePoints();
			base.Recalculate();
		}

		public override string ToString()
		{
			return "CutOut - " + CutOut?.CutOut?.Parent?.Name;
		}
		/// <summary>
		/// On hover the stroke grows by 3 and takes the inverted default colour; otherwise both
		/// return to the defaults.
		/// </summary>
		public void AssignHoverStyle(bool isMouseOver)
		{
			foreach (var par in Children)
			{
				var polyline = par as Polyline;

				var lineStyle = polyline?.Style as LineStyle;
				if (lineStyle != null)
				{
					if (isMouseOver)
					{
						lineStyle.StrokeWidth = DefaultLineStyle.StrokeWidth + 3;
						lineStyle.Color = DefaultLineStyle.Color.InvertColor();
					}
					else
					{
						lineStyle.StrokeWidth = DefaultLineStyle.StrokeWidth;
						lineStyle.Color = DefaultLineStyle.Color;
					}
				}
			}
		}

		public double DistanceTo(Point point)
		{
			double minDistance = 0;
			foreach (var par in Children)
			{
				var poly = par as Polyline;
				if (poly != null)
				{
					// The nearest point is found by parameter on the polyline, then measured to
					// the query point; with no polyline child the result is 0.
					var mingetNearestParam = poly.GetNearestParameterFromPoint(point);
					minDistance = Math.Abs(poly.GetPointFromParameter(mingetNearestParam).Distance(point));
				}
			}
			return minDistance;
		}

		public bool SnapTo(ref Point point, bool fixedX, bool fixedY)
		{
			// Only GeneralCutOut figures snap, using the global snap tolerance.
			if (CutOut.CutOut is GeneralCutOut)
				return (SnapTo(ref point, Settings.Instance.SnapTolerance));
			return false;
		}

		bool SnapTo(ref Point point, double tolerance)
		{
			Point oriPoint = point;
			// Finds the nearest point on each polyline; the closest one wins.
			var nearPointList = Children.OfType<Polyline>().Select(line => line.GetPointFromParameter( line.GetNearestParameterFromPoint(oriPoint))).ToList();

			if (nearPointList.Count <= 0)
				return (false);

			var nearPoint = nearPointList.GetObjectWithMinValue(b => Math.Abs(b.Distance(oriPoint)));

			// The point is moved only when strictly within tolerance, and the figure is
			// highlighted to show the snap.
			if (System.Math.Abs(nearPoint.Distance(oriPoint)) < tolerance)
			{
				point.X = nearPoint.X;
				point.Y = nearPoint.Y;
				AssignHoverStyle(true);
				return (true);
			}

			return (false);
		}

		public void ClearSnapIndicator()
		{
			AssignHoverStyle(false);
		}

		public double GetAngle(Point point)
		{
			return 0.0;
		}

		public bool IsSimplified()
		{
			// Also true when there is no projection, whatever the cutout type.
			return (CutOut.CutOut is SimplifiedCutout) || (CutOut.Projection == null);
		}

		public bool IsGraphicsModelOutOfDate(CutOut2DIntersect cutOut)
		{
			// A projected cutout always counts as out of date; otherwise it is out of date when
			// its properties differ from the stored snapshot.
			if (cutOut.IsProjected() || !_cutOutProperties.Equals((new CutOutProperties(cutOut))))
			{
				return (true);
			}

			return (false);
		}

	    public bool BelongsToPanel(Panel panel)
	    {
	        if (panel == null || CutOut?.CutOut == null) return false;
            if (CutOut.CutOut.Panel == panel) return true; // The cutout is assigned in the plate (straight forward situation!)
            // Also true when another cutout on the panel refers to this cutout through its global
            // model reference.
            return CutOut.CutOut.GetReferrers().OfType<CutOut>().Any(b => b.GlobalModelReference.Value == CutOut.CutOut && b.Panel == panel); // A cutout on the panel refers to this cutout through its global model reference
	    }
    }
}
