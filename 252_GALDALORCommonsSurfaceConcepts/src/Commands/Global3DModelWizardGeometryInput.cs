/*
 * Holds plain-data inputs for wizard geometry. A UV curve input turns an ordered list of points
 * with segment options into a GeneralPanel whose curve lies on one coordinate plane, and it can
 * also write the same curve as script text. PointInput gives a point either by three length
 * parameters or by reference to a PointConcept; every coordinate read goes to whichever source is
 * set. PointWithSegmentInput carries one U/V node together with the straightness, knuckle and
 * radius settings of the segment that ends at it, and renders them as a script call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using Point3D = OBBEBEX.One.Geometry.Point3D;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    /// <summary>
    /// A cross-section curve cut at one coordinate value. CreateGeneralPanel builds it as geometry,
    /// and GetScriptCommand writes the matching script call.
    /// </summary>
    public class Global3DModel_UVCurveInput // Helper class for Global3DModelOuterShellInput
    {
        /// <summary>
        /// Order matters, because each entry adds the next node and sets the segment that ends at
        /// it.
        /// </summary>
        public List<PointWithSegmentInput> Points { get; } = new List<PointWithSegmentInput>();
        public EnumCoordinate Coordinate { get; set; }

        /// <summary>
        /// The value for the coordinate where the curve is cut, e.g. -15.5 m in AP if Coordinate == CoordinateX
        /// </summary>
        public LengthParameter CoordinateValue { get; set; }

        /// <summary>
        /// Returns null when no panel is built or when building produced no curve.
        /// </summary>
        public Curve? CreateCurve()
        {
            var generalPanel = CreateGeneralPanel();
            return generalPanel?.Curve;
        }

        public GeneralPanel? CreateGeneralPanel()
        {
            // The using declaration keeps the scope open until the method returns, so panel setup,
            // node creation and BuildGeometry all run inside it.
            using var _ = new InitializationScope(true, suspendGlobalRoomsService: false);
            var generalPanel = new GeneralPanel();
            generalPanel.LocationPlane = Coordinate.ToCurveLocationPlane();

            // Only the expression text is copied, so the panel keeps the expression rather than a
            // fixed number.
            generalPanel.LocationPlaneValue.Expression = CoordinateValue.Expression;

            foreach (var point in Points)
            {
                // Each point's settings go to the last node and to the last segment present after
                // the node is added. For the first point there may be no segment yet, which is why
                // the segment is null-checked.
                generalPanel.CreateNode(point.U.Expression, point.V.Expression);
                if (point.IsKnuckle)
            {
                    generalPanel.UVNodes.Last().IsKnuckle.Value = true;
                }
                var lastSegment = generalPanel.UVSegments.LastOrDefault();
                if (lastSegment != null)
                {
                    lastSegment.IsStraight.Value = point.IsStraight;
                    // Only a positive radius is applied; a null or zero radius leaves the
                    // segment's radius as it was.
                    if (point.Radius != null && point.Radius.ValueInMeter > 0)
                    {
                        lastSegment.Radius.ValueInMeter = point.Radius.ValueInMeter;
                    }
                }
            }

            generalPanel.BuildGeometry();

            if (generalPanel.Curve != null)
            {
                // The curve is given a temporary unique name as it may later be used in an IntersectionModifier,
                // and these requires that the curves have a name unique from the other curves
                if (CoordinateValue.Expression.Contains("#"))
                {
                    var name = CoordinateValue.Expression.Trim('#');
                    generalPanel.Curve.Name = "X" + name;
                }
                else
                {
                    generalPanel.Curve.Name = Coordinate.ToString() + CoordinateValue.ValueInMillimeter.ToString("0");
                }

                generalPanel.Curve.IncludeInGraphics = true;
            }
            return generalPanel;
        }

        /// <summary>
        /// For coordinate X this yields CreateXCurve(&lt;value script&gt;, [ followed by one point
        /// call per line, separated by ",\r\n", then ]). An empty point list gives just the opening
        /// and closing brackets around a line break.
        /// </summary>
        public string GetScriptCommand()
        {
            var sb = new StringBuilder();
            sb.Append("Create");
            sb.Append(Coordinate.ToString());
            sb.Append("Curve(");
            sb.Append(CoordinateValue.GetExpressionScript());
            sb.Append(", [\r\n");
            for (int i = 0; i < Points.Count; i++)
            {
                var point = Points[i];
                sb.Append(point.GetScriptCommand());
                if (i < Points.Count - 1)
                {
                    sb.Append(",\r\n");
                }
            }
            sb.Append("])");
            return sb.ToString();
        }
    }

    /// <summary>
    /// When built from a PointConcept the three private fields stay null, and every coordinate,
    /// meter value and text form is taken from the concept instead.
    /// </summary>
    public class PointInput
    {
        private readonly LengthParameter? _x;
        private readonly LengthParameter? _y;
        private readonly LengthParameter? _z;

        /// <summary>
        /// Exactly three comma-separated parts are required, so text with two or four commas is
        /// rejected. Each part, whitespace included, goes unchanged to a LengthParameter.
        /// </summary>
        public PointInput(string txt)
        {
            var parts = txt.Split(',');
            if (parts.Length != 3)
            {
                throw new ArgumentException("Argument for PointInput(string) constructor must be of format \"x,y,z\".");
            }
            _x = new LengthParameter(parts[0]);
            _y = new LengthParameter(parts[1]);
            _z = new LengthParameter(parts[2]);
        }

        public PointInput(string xExpression, string yExpression, string zExpression)
        {
            _x = new LengthParameter(xExpression);
            _y = new LengthParameter(yExpression);
            _z = new LengthParameter(zExpression);
        }

        public PointInput(double xMeter, double yMeter, double zMeter)
        {
            _x = new LengthParameter(xMeter);
            _y = new LengthParameter(yMeter);
            _z = new LengthParameter(zMeter);
        }

        public PointInput(LengthParameter x, LengthParameter y, LengthParameter z)
        {
            _x = x;
            _y = y;
            _z = z;
        }

        public PointInput(Point3D p3D)
        {
            _x = new LengthParameter(p3D.X);
            _y = new LengthParameter(p3D.Y);
            _z = new LengthParameter(p3D.Z);
        }

        public PointInput(PointConcept pointConcept)
        {
            PointConcept = pointConcept;
        }

        public PointConcept? PointConcept { get; }

        public LengthParameter X => PointConcept == null ? _x! : PointConcept.X;
        public LengthParameter Y => PointConcept == null ? _y! : PointConcept.Y;
        public LengthParameter Z => PointConcept == null ? _z! : PointConcept.Z;

        /// <summary>
        /// With a concept, meters come from its evaluated Point; otherwise they come from the
        /// stored parameters' ValueInMeter.
        /// </summary>
        public double XinMeter => PointConcept?.Point.X ?? _x!.ValueInMeter;
        public double YinMeter => PointConcept?.Point.Y ?? _y!.ValueInMeter;
        public double ZinMeter => PointConcept?.Point.Z ?? _z!.ValueInMeter;

        public bool IsSelected { get; set; }

        /// <summary>
        /// A null other point returns double.MaxValue, so it never wins a nearest-distance
        /// comparison. The squared distance is computed in meters.
        /// </summary>
        public double DistanceToSquared(PointInput? otherPoint)
        {
            if (otherPoint == null)
            {
                return double.MaxValue;
            }
            var thisPoint3D = PointConcept?.Point.Point3D ?? new Point3D(XinMeter, YinMeter, ZinMeter);
            var otherPoint3D = otherPoint.PointConcept?.Point.Point3D ?? new Point3D(otherPoint.XinMeter, otherPoint.YinMeter, otherPoint.ZinMeter);
            return GALDALOR.Commons.SurfaceGeometry.Model.Point3DExtensions.DistanceToSquared(thisPoint3D, otherPoint3D);
        }

        /// <summary>
        /// A referenced point is written by its scriptable name; otherwise it is written as
        /// Point(x, y, z) using the expression texts.
        /// </summary>
        public override string ToString()
        {
            if (PointConcept != null)
            {
                return PointConcept.ScriptableName;
            }
            return $"Point({X.Expression}, {Y.Expression}, {Z.Expression})";
        }

        /// <summary>
        /// Coordinates are always included, and a referenced point also gets its scriptable name in
        /// front, e.g. "&lt;name&gt; at (x, y, z)".
        /// </summary>
        public string ToErrorMessageString()
        {
            var coordinates = $"({X.Expression}, {Y.Expression}, {Z.Expression})";
            if (PointConcept != null)
            {
                return PointConcept.ScriptableName + " at " + coordinates;
            }
            return coordinates;
        }

        public static explicit operator PointConcept?(PointInput input) => input.PointConcept;

        /// <summary>
        /// Builds the point from meter values, so any expressions are evaluated at the time of
        /// conversion.
        /// </summary>
        public static explicit operator Point3D(PointInput p) => new Point3D(p.XinMeter, p.YinMeter, p.ZinMeter);

        public static implicit operator PointInput(PointConcept pc) => new PointInput(pc);

        /// <summary>
        /// Goes through the PointObject conversion first and then uses its three coordinates.
        /// </summary>
        public static implicit operator PointInput(CurvePoint pt)
        {
            PointObject point = pt;
            return new PointInput(point.X, point.Y, point.Z);
        }

        public static implicit operator PointInput(Point3D p3D) => new PointInput(p3D);
    }

    /// <summary>
    /// One U/V node of a curve plus the options for the segment that ends at it.
    /// </summary>
    public class PointWithSegmentInput
    {
        public PointWithSegmentInput(
            string uExpression,
            string vExpression,
            bool isStraight = false,
            bool isKnuckle = false)
        {
            U = new LengthParameter(uExpression);
            V = new LengthParameter(vExpression);
            IsStraight = isStraight;
            IsKnuckle = isKnuckle;
        }

        /// <summary>
        /// In the radius form the knuckle flag stays false and straightness is forced off.
        /// </summary>
        public PointWithSegmentInput(
           string uExpression,
           string vExpression,
           LengthParameter radius)
        {
            U = new LengthParameter(uExpression);
            V = new LengthParameter(vExpression);
            Radius = radius;
            IsStraight = false;
        }

        public bool IsStraight { get; }
        public bool IsKnuckle { get; }
        public LengthParameter? Radius { get; }
        public LengthParameter U { get; }
        public LengthParameter V { get; }

        /// <summary>
        /// A straight point is checked first; otherwise a point with a positive radius gets the
        /// radius form.
        /// </summary>
        public string GetScriptCommand()
        {
            // Only the straight and plain forms take the Knuckle prefix; the radius form never
            // does.
            var knuckleText = IsKnuckle ? "Knuckle" : "";
            if (IsStraight)
            {
                return $"Create{knuckleText}PointOnUVCurve_Straight({U.GetExpressionScript()}, {V.GetExpressionScript()})";
            }
            else if (Radius != null && Radius.ValueInMeter > 0)
            {
                return $"CreatePointOnUVCurve_WithRadius({U.GetExpressionScript()}, {V.GetExpressionScript()}, {Radius.GetExpressionScript()})";
            }
            else
            {
                return $"Create{knuckleText}PointOnUVCurve({U.GetExpressionScript()}, {V.GetExpressionScript()})";
            }
        }
    }
}
