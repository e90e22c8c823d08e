using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.SurfaceGeometry.Helpers;
using GALDALOR.Commons.SurfaceGeometry.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// class Spline3D represents a Spline surface in three dimensions
    /// </summary>
    [System.Serializable]
    public class Spline3D
    {
        private readonly Spline2D sTX = new Spline2D();
        private readonly Spline2D sTY = new Spline2D();
        private readonly Spline2D sTZ = new Spline2D();
        private readonly Spline2D nTX = new Spline2D();
        private readonly Spline2D nTY = new Spline2D();
        private readonly Spline2D nTZ = new Spline2D();
        public EnumSplineType SplineType = EnumSplineType.Cubic;
        public bool BValid;
        public EnumEllipseType EllipseType;
        private double b;
        private double phi;
        private double cosPhi;
        private double sinPhi;
        private double[] t;
        public double Length;
        public bool IsDegenerated;
        public Vector3DS DirectionDegenerated;
        private Point3DS _posDegenerated;

        public Vector3D? StartVector { get; private set; }

        public Vector3D? EndVector { get; private set; }

        public EnumProjection  Projection { get; set; } = EnumProjection.XYZ;

        #region Special "ellipse" variables
        /// <summary>Ellipse: a = half axis in x- and y-directon</summary>.
        private double a = -1;
        /// <summary>Center point for ellipse arc</summary>
        private Point3DS centre = new Point3DS(0, 0, 0);
        #endregion

        #region Public methods

        #region Misc helper methods

        /// <summary>
        /// Does this spline have a linear definition in all spatial dimensions.
        /// </summary>
        /// <returns>True if spline is straight, else false</returns>
        public bool IsStraight()
        {
            // The curve is straight only if every coordinate spline is straight. A single curved
            // coordinate makes the whole curve non-straight.
            if (sTX?.IsStraight() ?? false)
            {
                if (sTY?.IsStraight() ?? false)
                {
                    if (sTZ?.IsStraight() ?? false)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        #endregion

        #region Create methods
        /// <summary>
        /// Create a spline for a polyline. The polyline should have at least 1 vertex
        /// </summary>
        /// <param name="xyz"> list of 3D Points</param>
        /// <param name="nxyz"> list of 3D normal vectors</param>
        /// <param name="startVector"> starting direction vector</param>
        /// <param name="endVector"> ending direction vector</param>
        public void Create(IList<Point3D> xyz, List<Vector3D> nxyz, Vector3D? startVector, Vector3D? endVector)
        {
            Create(xyz, nxyz, startVector, endVector, EnumSplineType.Cubic, EnumEllipseType.Undefined);
        }

        /// <summary>
        /// Create a spline for a polyline. The polyline should have at least 1 vertex
        /// </summary>
        /// <param name="xyz"> list of 3D Points</param>
        /// <param name="nxyz"> list of 3D normal vectors</param>
        /// <param name="startVector"> starting direction vector</param>
        /// <param name="endVector"> ending direction vector</param>
        /// <param name="type">Cubic or linear spline</param>
        public void Create(IList<Point3D> xyz, List<Vector3D> nxyz, Vector3D startVector, Vector3D endVector, EnumSplineType type)
        {
            Vector3D? startVector2 = startVector;
            Vector3D? endVector2 = endVector;

            // A vector shorter than 0.1 (squared length < 0.01) is treated as absent. For example,
            // (0.05, 0.05, 0) has squared length 0.005 and is dropped, so that end uses the
            // default end condition.
            if (startVector.LengthSquared < 0.01)
            {
                startVector2 = null;
            }
            if (endVector.LengthSquared < 0.01)
            {
                endVector2 = null;
            }
            Create(xyz, nxyz, startVector2, endVector2, type, EnumEllipseType.Undefined);
        }

        /// <summary>
        /// Create an arc spline for a polyline with 2 points. 
        /// The polyline should have at least 1 vertex
        /// </summary>
        /// <param name="xyz"> list of 3D Points</param>
        /// <param name="nxyz"> list of 3D normal vectors</param>
        /// <param name="startVector"> starting direction vector</param>
        /// <param name="endVector"> ending direction vector</param>
        /// <param name="splineType">SplineType.Cuspline or linear spline </param>
        /// <param name="r">radius</param>
        /// <param name="c">centre</param>
        /// <param name="ellipseType">arc in XY, YZ or XZ-plane</param>
        public void Create(IList<Point3D> xyz, List<Vector3D> nxyz, Vector3D? startVector, Vector3D? endVector, EnumSplineType splineType, double r, Point3D c, EnumEllipseType ellipseType)
        {
            // The radius and centre must be stored before the shared Create runs. Create2DCircle
            // skips constructing the centre only when a is already positive.
            a = r;
            centre = (Point3DS)c;
            Create(xyz, nxyz, startVector, endVector, splineType, ellipseType);
        }

        /// <summary>
        /// Create a spline for a polyline. The polyline should have at least 1 vertex
        /// </summary>
        /// <param name="xyz"> list of 3D Points</param>
        /// <param name="nxyz"> list of 3D normal vectors</param>
        /// <param name="startVector"> starting direction vector</param>
        /// <param name="endVector"> ending direction vector</param>
        /// <param name="type">Cuspline or linear spline</param>
        /// <param name="ellipseType"> for arc spline </param>
        public void Create(IList<Point3D> xyz, List<Vector3D> nxyz, Vector3D? startVector, Vector3D? endVector, EnumSplineType type, EnumEllipseType ellipseType)
        {
            // Fewer than two points cannot define a spline. The method returns without setting
            // BValid.
            if (xyz.Count <= 1)
            {
                return;
            }

            for (var i = 1; i < xyz.Count; i++)
            {
                if (Point3D.IsUndefined(xyz[i]))
                    return;
            }

            // The type and end vectors are stored before setup because SetUp and the arc builders
            // read the fields, not only the arguments.
            SplineType = type;
            EllipseType = ellipseType;
            StartVector = startVector;
            EndVector = endVector;

            // A failure in parameterisation or setup leaves BValid unset. Exceptions from setup
            // are logged, not rethrown.
            try
            {
                //Create parameterizing vector
                if (!Parametrize(xyz, EnumSplineParametrization.ChordLength))
                {
                    return;
                }

                //calculate now
                SetUp(xyz, nxyz, startVector, endVector);
            }
            catch (Exception ex)
            {
                LogService.Error("Not able to create spline", ex);
                return;
            }

            // BValid is set only after parameterisation and setup both succeed. The coordinate
            // getters return 0 while it is false.
            BValid = true;
        }

        /// <summary>
        /// Get plane from EllipseType
        /// </summary>
        /// <param name="type">EllipseType we want to get plane from</param>
        /// <returns>Enum plane we want, else Undefined for invlid input</returns>
        private static EnumCoordinate GetPlaneFromEllipseType(EnumEllipseType type)
        {
            // The returned axis is the one normal to the arc plane. For example, an XY arc maps to
            // Z, and that coordinate is excluded from the circle/ellipse evaluation.
            switch (type)
            {
                case EnumEllipseType.EllipseArcXY:
                case EnumEllipseType.CircleArcXY:
                    return EnumCoordinate.Z;
                case EnumEllipseType.EllipseArcXZ:
                case EnumEllipseType.CircleArcXZ:
                    return EnumCoordinate.Y;
                case EnumEllipseType.EllipseArcYZ:
                case EnumEllipseType.CircleArcYZ:
                    return EnumCoordinate.X;
                default:
                    return EnumCoordinate.Undefined;
            }
        }

        /// <summary>
        /// Create a spline for ellipse - 2 points
        /// </summary>
        /// <param name="startVector"> starting direction vector</param>
        /// <param name="endVector"> ending direction vector</param>
        /// <param name="x"> x vertices</param>
        /// <param name="y"> y vertices</param>
        /// <param name="z"> z vertices</param>
        private void Create2DEllipse(Vector3DS startVector, Vector3DS endVector, double[] x, double[] y, double[] z)
        {
            EnumCoordinate plane = GetPlaneFromEllipseType(EllipseType);

            if (plane == EnumCoordinate.Undefined)
            {
                throw new Exception("Failed to create ellipse arc!");
            }

            // Project start and end point to the plane we work in
            Point3DS p1 = new Point3DS(x[0], y[0], z[0]);
            Point3DS p2 = new Point3DS(x[1], y[1], z[1]);
            p1 = p1.ProjectToPlane(plane);
            p2 = p2.ProjectToPlane(plane);

            // NX start and end vector to the plane we work in
            startVector = Vector3DHelper.SetInactiveComponentZero(startVector, plane);
            // phi is the angle of the reversed end vector in the plane. Its cosine and sine rotate
            // the ellipse axes in CreateEllipseSplines.
            phi = Vector3DHelper.Angle2D((-1.0 * endVector), plane);
            cosPhi = Math.Cos(phi);
            sinPhi = Math.Sin(phi);
            a = 0;
            b = 0;
            this.centre = default(Point3DS);

            // The centre is where the lines along the end and start vectors cross in the working
            // plane. If they do not cross, for example when they are parallel, an exception is
            // thrown and Create logs it.
            if (!Poly3D.IntersectTwoLinesInSamePlane(p1, p2, endVector, startVector, out this.centre))
            {
                throw new Exception("Failed to create ellipse arc!");
            }
            //ellipse a = p1 to centre and b = p2 to centre
            Vector3D a_v = (p1 - centre); // vector from startpoint to centre
            Vector3D b_v = (p2 - centre);
            a = a_v.Length;
            b = b_v.Length;

            var traverseClockwise = ShouldTraverseClockwise(p1, p2, startVector, endVector, plane);

            // An ellipse arc is parameterised by angle over a quarter turn, so t runs from 0 to
            // π/2 regardless of the semi-axes.
            Length = Math.PI / 2.0;
            t[1] = Length;
            CreateEllipseSplines(plane, x, y, z, traverseClockwise);
        }

        /// <summary>
        /// Create a spline for circle - 2 points
        /// </summary>
        /// <param name="startVector"> starting direction vector</param>
        /// <param name="x"> x vertices</param>
        /// <param name="y"> y vertices</param>
        /// <param name="z"> z vertices</param>
        private void Create2DCircle(Vector3DS startVector, double[] x, double[] y, double[] z)
        {
            EnumCoordinate plane = GetPlaneFromEllipseType(EllipseType);

            if (plane == EnumCoordinate.Undefined)
            {
                throw new Exception("Failed to create circle arc!");
            }

            // Project start and end point to the plane we work in
            Point3DS p1 = new Point3DS(x[0], y[0], z[0]);
            Point3DS p2 = new Point3DS(x[1], y[1], z[1]);
            p1 = p1.ProjectToPlane(plane);
            p2 = p2.ProjectToPlane(plane);

            // A positive a means the caller gave the radius and centre through the arc overload,
            // and they are used as given. Otherwise the centre is constructed from the two points
            // and the start tangent.
            if (a <= 0) //a == r given in polyline
            {
                // NX start and end vector to the plane we work in
                var ev = p2 - p1;
                startVector = Vector3DHelper.SetInactiveComponentZero(startVector, plane);
                Vector3DHelper.ProjectVector2D(startVector, ev, plane, out Vector3DS fv, out bool g);
                Point3DS midP = 0.5 * ev + p1;
                Vector3D tempv = -1.0 * fv + midP - midP;
                Vector3DS dv = Vector3DHelper.GetOrthogonalVectorIn2DPlane(startVector, plane);

                if (!Poly3D.IntersectTwoLinesInSamePlane(p1, midP, dv, tempv, out centre))
                {
                    throw new Exception("Failed to create circle arc!");
                }

                //distance from centre to first point
                var v1 = centre - p1;
                a = v1.Length;
                var v2 = centre - p2;
                var v2Length = v2.Length;
                // Both end points must lie on the same circle within Tolerance.Intersect.
                // Otherwise the construction is rejected with an exception.
                if (Math.Abs(a - v2Length) > Tolerance.Intersect)
                {
                    throw new Exception("Failed to create circle arc!");
                }
            }

            var phi1 = Vector3DHelper.Angle2D(p1 - centre, plane);
            // AngleBetween returns degrees, so the value is converted to radians. t then runs in
            // arc length: radius 2 and a quarter turn give Length = 2·π/2 ≈ 3.14.
            var phi2 = Vector3DHelper.AngleBetween(p2 - centre, p1 - centre, plane) * Math.PI / 180.0;
            // Circle and ellipse arcs index x[1] and t[1], so the polyline must have exactly two
            // points.
            t[0] = 0;
            Length = a * phi2; //t[0],t[1]
            t[1] = Length;
            bool traverseClockwise = ShouldTraverseClockwise(p1, p2, plane);
            CreateCircleSplines(plane, x, y, z, traverseClockwise, phi1);
        }

        /// <summary>
        /// Create circle splines of x, y, z using parameter function along plane axis
        /// </summary>
        /// <param name="plane"> XYZ axis</param>
        /// <param name="x"> x vertices</param>
        /// <param name="y"> y vertices</param>
        /// <param name="z"> z vertices</param>
        /// <param name="traverseClockwise"> traverse by clockwise</param>
        /// <param name="angleStart"> start angle of circle</param>
        private void CreateCircleSplines(EnumCoordinate plane, double[] x, double[] y, double[] z, bool traverseClockwise, double angleStart)
        {
            // The coordinate normal to the arc plane is fitted as an ordinary free cubic through
            // its two values. The two in-plane coordinates follow cos and sin about the centre.
            switch (plane)
            {
                case EnumCoordinate.X:
                    //x=0 t
                    sTX.Create(t.Length, t, x, EnumEndCondition.Free, 0.0, EnumEndCondition.Free, 0.0, EnumSplineType.Cubic);
                    sTY.CreateCircle(t.Length, t, y, centre.Y, 1.0, 0.0, a, a, "cos", traverseClockwise, angleStart);
                    sTZ.CreateCircle(t.Length, t, z, centre.Z, 1.0, 0.0, a, a, "sin", traverseClockwise, angleStart);
                    break;
                case EnumCoordinate.Y:
                    //y=0 t
                    sTX.CreateCircle(t.Length, t, x, centre.X, 1.0, 0.0, a, a, "cos", traverseClockwise, angleStart);
                    sTY.Create(t.Length, t, y, EnumEndCondition.Free, 0.0, EnumEndCondition.Free, 0.0, EnumSplineType.Cubic);
                    sTZ.CreateCircle(t.Length, t, z, centre.Z, 1.0, 0.0, a, a, "sin", traverseClockwise, angleStart);
                    break;
                case EnumCoordinate.Z:
                    //z=0 t
                    sTX.CreateCircle(t.Length, t, x, centre.X, 1.0, 0.0, a, a, "cos", traverseClockwise, angleStart);
                    sTY.CreateCircle(t.Length, t, y, centre.Y, 1.0, 0.0, a, a, "sin", traverseClockwise, angleStart);
                    sTZ.Create(t.Length, t, z, EnumEndCondition.Free, 0.0, EnumEndCondition.Free, 0.0, EnumSplineType.Cubic);
                    break;
            }
        }

        /// <summary>
        /// Create ellipse splines of x, y, z using parameter function along plane axis
        /// </summary>
        /// <param name="plane"> XYZ axis</param>
        /// <param name="x"> x vertices</param>
        /// <param name="y"> y vertices</param>
        /// <param name="z"> z vertices</param>
        /// <param name="traverseClockwise">true if traverse by clockwise</param>
        private void CreateEllipseSplines(EnumCoordinate plane, double[] x, double[] y, double[] z, bool traverseClockwise)
        {
            switch (plane)
            {
                case EnumCoordinate.X:
                    //x=0 t
                    sTX.Create(t.Length, t, x, EnumEndCondition.Free, 0.0, EnumEndCondition.Free, 0.0, EnumSplineType.Cubic);
                    sTY.CreateEllipse(t.Length, t, y, centre.Y, cosPhi, sinPhi, a, b, "cos", traverseClockwise, 0);
                    sTZ.CreateEllipse(t.Length, t, z, centre.Z, cosPhi, sinPhi, a, b, "sin", traverseClockwise, 0);
                    break;
                case EnumCoordinate.Y:
                    //y=0 t
                    sTX.CreateEllipse(t.Length, t, x, centre.X, cosPhi, sinPhi, a, b, "cos", traverseClockwise, 0);
                    sTY.Create(t.Length, t, y, EnumEndCondition.Free, 0.0, EnumEndCondition.Free, 0.0, EnumSplineType.Cubic);
                    sTZ.CreateEllipse(t.Length, t, z, centre.Z, cosPhi, sinPhi, a, b, "sin", traverseClockwise, 0);
                    break;
                case EnumCoordinate.Z:
                    //z=0 t
                    sTX.CreateEllipse(t.Length, t, x, centre.X, cosPhi, sinPhi, a, b, "cos", traverseClockwise, 0);
                    sTY.CreateEllipse(t.Length, t, y, centre.Y, cosPhi, sinPhi, a, b, "sin", traverseClockwise, 0);
                    sTZ.Create(t.Length, t, z, EnumEndCondition.Free, 0.0, EnumEndCondition.Free, 0.0, EnumSplineType.Cubic);
                    break;
            }
        }

        /// <summary>
        /// Create a spline (arc length parameterised)
        /// </summary>
        /// <param name="tList"> List of parameter values</param>
        /// <param name="xyz"> polyline of points</param>
        /// <param name="nxyz"> polyline of normal vectors</param>
        /// <param name="startVector"> starting direction</param>
        /// <param name="endVector">ending direction</param>
        /// <param name="type">  cuspline or linear spline </param>
        /// <param name="ellipseType"> type of ellipse</param>
        public void CreateArcLengthParametrized(List<double> tList, List<Point3D> xyz, List<Vector3D> nxyz, Vector3D? startVector, Vector3D? endVector,
            EnumSplineType type, EnumEllipseType ellipseType)
        {
            // Unlike Create, this method does not check for undefined points, and it reports
            // exceptions to the console instead of the log.
            if (xyz.Count <= 1)
            {
                return;
            }

            SplineType = type;
            EllipseType = ellipseType;

            try
            {
                //Create parameterizing vector
                if (!Parametrize(xyz, EnumSplineParametrization.Custom, tList))
                {
                    return;
                }

                //calculate now
                SetUp(xyz, nxyz, startVector, endVector);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return;
            }
            BValid = true;
        }
        #endregion //Create methods

        #region Parametrization and spatial placement methods

        /// <summary>
        /// Compute a parameterization of the spline.
        /// </summary>
        /// <param name="xyz"> polyline - list of points</param>
        /// <param name="parameterizationType"> method used to compute parameterization. Chord length, uniform or custom for arc length</param>
        /// <param name="tList">null if created using (ChordLength, Uniform)  and not null if created using custom for arc length </param>
        /// <returns>true if successfully completed, false in case of an error.</returns>
        private bool Parametrize(IList<Point3D> xyz, EnumSplineParametrization parameterizationType, List<double> tList = null)
        {
            Length = 0;
            switch (parameterizationType)
            {
                //chord length parameterization
                case EnumSplineParametrization.ChordLength:
                    // With chord-length parameterisation, t[i] is the running polyline length. For
                    // example, points (0,0,0), (3,4,0) and (3,4,12) give t = 0, 5, 18 and Length =
                    // 18.
                    t = new double[xyz.Count];
                    t[0] = 0;
                    for (var i = 1; i < xyz.Count; i++)
                    {
                        var dx = xyz[i].X - xyz[i - 1].X;
                        var dy = xyz[i].Y - xyz[i - 1].Y;
                        var dz = xyz[i].Z - xyz[i - 1].Z;
                        var dist = Math.Sqrt(dx * dx + dy * dy + dz * dz);
                        // Consecutive points closer than 1e-7 abort parameterisation. A zero
                        // interval would make h = 0, and the spline system divides by h.
                        if (dist < 1.0e-7)
                        {
                            return false;
                        }
                        Length += dist;
                        t[i] = Length;
                    }
                    break;

                //uniform parameterization
                case EnumSplineParametrization.Uniform:
                    t = new double[xyz.Count];
                    t[0] = 0;
                    for (var i = 1; i < xyz.Count; i++)
                    {
                        t[i] = Length;
                        Length++;
                    }
                    break;

                //custum: chordlength is parameterization, used for arc length parameterized curves
                case EnumSplineParametrization.Custom:
                    // Custom parameterisation takes t straight from tList. tList must have at
                    // least as many entries as xyz, and Length becomes its last entry.
                    if (tList == null)
                    {
                        return false;
                    }
                    t = new double[tList.Count];
                    for (int i = 0; i < xyz.Count; i++)
                    {
                        t[i] = tList[i];
                    }
                    Length = tList[tList.Count - 1];
                    break;
                default:
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Setting up spline for points and directive vectors
        /// </summary>
        /// <param name="xyz">points in 3D</param>
        /// <param name="nxyz">list of normal vectors</param>
        /// <param name="startVector"> starting direction vector</param>
        /// <param name="endVector"> ending direction vector</param>
        private void SetUp(IList<Point3D> xyz, List<Vector3D> nxyz, Vector3D? startVector, Vector3D? endVector)
        {
            //x-, y- and z coordinate
            double[] x = new double[xyz.Count];
            double[] nx = null;

            double[] y = new double[xyz.Count];
            double[] ny = null;

            double[] z = new double[xyz.Count];
            double[] nz = null;

            // Normal arrays are allocated only when normals are supplied. Knots beyond the end of
            // a shorter normal list keep a zero normal.
            if (nxyz != null && nxyz.Count > 0)
            {
                nx = new double[xyz.Count];
                ny = new double[xyz.Count];
                nz = new double[xyz.Count];
            }

            for (var i = 0; i < xyz.Count; i++)
            {
                x[i] = xyz[i].X;
                y[i] = xyz[i].Y;
                z[i] = xyz[i].Z;
                if (nx != null && i < nxyz.Count)
                {
                    nx[i] = nxyz[i].X;
                    ny[i] = nxyz[i].Y;
                    nz[i] = nxyz[i].Z;
                }
            }

            if (EllipseType == EnumEllipseType.EllipseArcXY || EllipseType == EnumEllipseType.EllipseArcXZ || EllipseType == EnumEllipseType.EllipseArcYZ)
            {
                Create2DEllipse((Vector3DS)startVector.GetValueOrDefault(), (Vector3DS)endVector.GetValueOrDefault(), x, y, z);
            }
            else if (EllipseType == EnumEllipseType.CircleArcXY || EllipseType == EnumEllipseType.CircleArcXZ || EllipseType == EnumEllipseType.CircleArcYZ)
            {
                Create2DCircle((Vector3DS)startVector.GetValueOrDefault(), x, y, z);
            }
            else
            {
                //initializing
                EnumEndCondition ecs = EnumEndCondition.Free;
                if (SplineType == EnumSplineType.Cubic)
                {
                    ecs = EnumEndCondition.SecondDerivative;
                }

                double vXs = startVector == null ? 0.0 : startVector.Value.X;
                double vYs = startVector == null ? 0.0 : startVector.Value.Y;
                double vZs = startVector == null ? 0.0 : startVector.Value.Z;
                if (startVector != null)
                {
                    ecs = EnumEndCondition.FirstDerivative;
                }

                EnumEndCondition ecf = EnumEndCondition.Free;
                if (SplineType == EnumSplineType.Cubic)
                {
                    ecf = EnumEndCondition.SecondDerivative;
                }

                double vXf = endVector == null ? 0.0 : endVector.Value.X;
                double vYf = endVector == null ? 0.0 : endVector.Value.Y;
                double vZf = endVector == null ? 0.0 : endVector.Value.Z;
                if (endVector != null)
                {
                    ecf = EnumEndCondition.FirstDerivative;
                }

                // With a tangent on a cubic spline and a 2D projection, the two projected
                // coordinates are solved together so the tangent direction couples them. The third
                // coordinate is fitted independently with its own component.
                if (SplineType == EnumSplineType.Cubic && ((ecs == EnumEndCondition.FirstDerivative) || (ecf == EnumEndCondition.FirstDerivative)))
                {
                    if (Projection == EnumProjection.XY || Projection == EnumProjection.YX)
                    {
                        Create2D(x, y, ecs, vXs, vYs, ecf, vXf, vYf, sTX, sTY);
                        sTZ.Create(t.Length, t, z, ecs, vZs, ecf, vZf, SplineType);
                    }
                    else if (Projection == EnumProjection.XZ || Projection == EnumProjection.ZX)
                    {
                        Create2D(x, z, ecs, vXs, vZs, ecf, vXf, vZf, sTX, sTZ);
                        sTY.Create(t.Length, t, y, ecs, vYs, ecf, vYf, SplineType);
                    }
                    else if (Projection == EnumProjection.YZ || Projection == EnumProjection.ZY)
                    {
                        Create2D(y, z, ecs, vYs, vZs, ecf, vYf, vZf, sTY, sTZ);
                        sTX.Create(t.Length, t, x, ecs, vXs, ecf, vXf, SplineType);
                    }
                    else
                    {
                        sTX.Create(t.Length, t, x, ecs, vXs, ecf, vXf, SplineType);
                        sTY.Create(t.Length, t, y, ecs, vYs, ecf, vYf, SplineType);
                        sTZ.Create(t.Length, t, z, ecs, vZs, ecf, vZf, SplineType);
                    }
                }
                else
                {
                    sTX.Create(t.Length, t, x, ecs, vXs, ecf, vXf, SplineType);
                    sTY.Create(t.Length, t, y, ecs, vYs, ecf, vYf, SplineType);
                    sTZ.Create(t.Length, t, z, ecs, vZs, ecf, vZf, SplineType);
                }
            }

            //create normal splines
            if (nxyz != null && nxyz.Count > 0)
            {
                nTX?.Create(t.Length, t, nx, EnumEndCondition.Free, 0.0, EnumEndCondition.Free, 0.0, SplineType);
                nTY?.Create(t.Length, t, ny, EnumEndCondition.Free, 0.0, EnumEndCondition.Free, 0.0, SplineType);
                nTZ?.Create(t.Length, t, nz, EnumEndCondition.Free, 0.0, EnumEndCondition.Free, 0.0, SplineType);
            }
        }

        /// <summary>
        /// Check if spline segment should be traversed clockwise
        /// </summary>
        /// <param name="pStart"> start vertec</param>
        /// <param name="pEnd">end vertec</param>
        /// <param name="startVector"> start vector</param>
        /// <param name="endVector">end vector</param>
        /// <param name="location">XY/YZ/XZ coordinate position</param>
        /// <returns></returns>
        private bool ShouldTraverseClockwise(Point3DS pStart, Point3DS pEnd, Vector3DS startVector, Vector3DS endVector, EnumCoordinate location)
        {
            // The start tangent takes precedence and the end tangent is the fallback. If neither
            // is longer than the snap tolerance, the result is counterclockwise.
            if (startVector.LengthSquared > Tolerance.SnapSquared)
            {
                return ShouldTraverseClockwise(pStart, startVector, location);
            }

            if (endVector.LengthSquared > Tolerance.SnapSquared)
            {
                return ShouldTraverseClockwiseBasedOnEndVector(pEnd, endVector, location);
            }

            return false;
        }

        /// <summary>
        /// Should spline segment traversed clockwise (example: angle going from 90 to 180 will result in angle 90 degree clockwise. Angle going from 90 to 0 will result in 90 degree counter clockwise) 
        /// </summary>
        /// <param name="pStart"> start vertec</param>
        /// <param name="startVector">start vector</param>
        /// <param name="location">XY/YZ/XZ coordinate position</param>
        /// <returns></returns>
        private bool ShouldTraverseClockwise(Point3DS pStart, Vector3DS startVector, EnumCoordinate location)
        {
            // beta is the angle of a point nudged along the start tangent. Comparing it with the
            // start angle alfa gives the turning sense.
            var alfa = Vector3DHelper.Angle2D(pStart - centre, location);
            var beta = Vector3DHelper.Angle2D(pStart - centre + startVector, location);

            // These two checks handle tangents that cross the 0/2π seam. Moving from the fourth
            // quadrant into the first is counterclockwise, and the reverse move is clockwise.
            // Plain comparison of the angles would get both cases wrong.
            if (beta <= Math.PI / 2 && beta >= 0 && alfa <= 2 * Math.PI && alfa >= 3 * Math.PI / 2)
            {
                return false;
            }

            if (alfa <= Math.PI / 2 && alfa >= 0 && beta <= 2 * Math.PI && beta >= 3 * Math.PI / 2)
            {
                return true;
            }

            if (beta < alfa)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Should spline segment traversed clockwise (example: angle going from 90 to 180 will result in angle 90 degree clockwise. Angle going from 90 to 0 will result in 90 degree counter clockwise)  
        /// </summary>
        /// <param name="pStart">start vertec</param>
        /// <param name="pEnd">end vertec</param>
        /// <param name="location">XY/YZ/XZ coordinate position</param>
        /// <returns></returns>
        private bool ShouldTraverseClockwise(Point3DS pStart, Point3DS pEnd, EnumCoordinate location)
        {
            // The arc direction is taken from the end-angle minus start-angle difference around
            // the centre. A difference in (0, π] means counterclockwise and a difference in (-π,
            // 0) means clockwise.
            var alfa = Vector3DHelper.Angle2D(pStart - centre, location);
            var beta = Vector3DHelper.Angle2D(pEnd - centre, location);

            if ((beta - alfa) > 0 && (beta - alfa) <= Math.PI)
            {
                return false;
            }

            if ((beta - alfa) < 0 && (beta - alfa) > -Math.PI)
            {
                return true;
            }

            // A difference above π means the short way round crosses the 0/2π seam, so the arc is
            // clockwise. For example, alfa = 0.1 and beta = 6.0 give 5.9. A difference of -π or
            // less returns false.
            if ((beta - alfa) > Math.PI)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Check if spline should traverse clockwise based on its endVector 
        /// </summary>
        /// <param name="pEnd"> end vertec</param>
        /// <param name="endVector"> end vector</param>
        /// <param name="location">XY/YZ/XZ coordinate position</param>
        /// <returns></returns>
        private bool ShouldTraverseClockwiseBasedOnEndVector(Point3DS pEnd, Vector3DS endVector, EnumCoordinate location)
        {
            // The end vector points forward along the curve, so stepping back from the end point
            // gives the earlier position alfa. The comparison then matches the start-vector
            // version.
            var alfa = Vector3DHelper.Angle2D(pEnd - centre - endVector, location); //endvector is back
            var beta = Vector3DHelper.Angle2D(pEnd - centre, location);

            if (beta <= Math.PI / 2 && beta >= 0 && alfa <= 2 * Math.PI && alfa >= 3 * Math.PI / 2)
            {
                return false;
            }

            if (alfa <= Math.PI / 2 && alfa >= 0 && beta <= 2 * Math.PI && beta >= 3 * Math.PI / 2)
            {
                return true;
            }

            if (beta < alfa)
            {
                return true;
            }

            return false;
        }

        #endregion

        // Solve the equation Ax=b using the simplified Gaussian Elimination
        private static void SolvePentadiagonal(int n, double[] A, double[] b, double[] x)
        {
            // The matrix is stored as five bands of length n. Band k starts at k*n and band 2 is
            // the diagonal. There is no pivoting, so a zero pivot gives infinities or NaN. A and b
            // are modified in place, and n must be at least 2.
            int offset1 = n;
            int offset2 = 2 * n;
            int offset3 = 3 * n;
            int offset4 = 4 * n;
            double s;

            for (int i = 1; i < n - 1; i++)
            {
                s = A[offset1 + i] / A[offset2 + i - 1];

                A[offset2 + i] = A[offset2 + i] - s * A[offset3 + i - 1];
                A[offset3 + i] = A[offset3 + i] - s * A[offset4 + i - 1];
                b[i] = b[i] - s * b[i - 1];

                // The second elimination in each step removes the entry two columns left of the
                // diagonal, held in band 0 of row i+1.
                s = A[i + 1] / A[offset2 + i - 1];

                A[offset1 + i + 1] = A[offset1 + i + 1] - s * A[offset3 + i - 1];
                A[offset2 + i + 1] = A[offset2 + i + 1] - s * A[offset4 + i - 1];
                b[i + 1] = b[i + 1] - s * b[i - 1];
            }

            s = A[offset1 + n - 1] / A[offset2 + n - 2];
            A[offset2 + n - 1] = A[offset2 + n - 1] - s * A[offset3 + n - 2];

            x[n - 1] = (b[n - 1] - s * b[n - 2]) / A[offset2 + n - 1];
            x[n - 2] = (b[n - 2] - A[offset3 + n - 2] * x[n - 1]) / A[offset2 + n - 2];

            for (int i = n - 3; 0 <= i; i--)
            {
                x[i] = (b[i] - A[offset3 + i] * x[i + 1] - A[offset4 + i] * x[i + 2]) / A[offset2 + i];
            }
        }

        // Solve the equation Ax=b using the simplified Gaussian Elimination
        private static void SolveSeptaDiagonal(int n, double[] A, double[] b, double[] x)
        {
            int offset1 = n;
            int offset2 = 2 * n;
            int offset3 = 3 * n;
            int offset4 = 4 * n;
            int offset5 = 5 * n;
            int offset6 = 6 * n;
            double s;

            // The matrix is stored as seven bands of length n. Band k starts at offset k*n and
            // band 3 is the diagonal. Elimination runs without pivoting, so every diagonal pivot
            // must stay non-zero. n must be at least 4 for the fixed tail steps below to index
            // valid rows.
            for (int i = 1; i < n - 2; i++)
            {
                // Each step clears the three entries below the pivot in column i-1, namely bands
                // 2, 1 and 0 of rows i, i+1 and i+2. It updates the right-hand side b in place, so
                // A and b are both overwritten.
                s = A[offset2 + i] / A[offset3 + i - 1];

                A[offset3 + i] = A[offset3 + i] - s * A[offset4 + i - 1];
                A[offset4 + i] = A[offset4 + i] - s * A[offset5 + i - 1];
                A[offset5 + i] = A[offset5 + i] - s * A[offset6 + i - 1];
                b[i] = b[i] - s * b[i - 1];

                s = A[offset1 + i + 1] / A[offset3 + i - 1];

                A[offset2 + i + 1] = A[offset2 + i + 1] - s * A[offset4 + i - 1];
                A[offset3 + i + 1] = A[offset3 + i + 1] - s * A[offset5 + i - 1];
                A[offset4 + i + 1] = A[offset4 + i + 1] - s * A[offset6 + i - 1];
                b[i + 1] = b[i + 1] - s * b[i - 1];

                s = A[i + 2] / A[offset3 + i - 1];

                A[offset1 + i + 2] = A[offset1 + i + 2] - s * A[offset4 + i - 1];
                A[offset2 + i + 2] = A[offset2 + i + 2] - s * A[offset5 + i - 1];
                A[offset3 + i + 2] = A[offset3 + i + 2] - s * A[offset6 + i - 1];
                b[i + 2] = b[i + 2] - s * b[i - 1];
            }
            // The last rows are eliminated outside the loop because there are fewer than three
            // rows left below the pivot.
            s = A[offset2 + n - 2] / A[offset3 + n - 3];
            A[offset3 + n - 2] = A[offset3 + n - 2] - s * A[offset4 + n - 3];
            A[offset4 + n - 2] = A[offset4 + n - 2] - s * A[offset5 + n - 3];
            b[n - 2] = b[n - 2] - s * b[n - 3];

            s = A[offset1 + n - 1] / A[offset3 + n - 3];
            A[offset2 + n - 1] = A[offset2 + n - 1] - s * A[offset4 + n - 3];
            A[offset3 + n - 1] = A[offset3 + n - 1] - s * A[offset5 + n - 3];
            b[n - 1] = b[n - 1] - s * b[n - 3];

            s = A[offset2 + n - 1] / A[offset3 + n - 2];
            A[offset3 + n - 1] = A[offset3 + n - 1] - s * A[offset4 + n - 2];
            b[n - 1] = b[n - 1] - s * b[n - 2];

            // Back substitution starts at the last unknown and uses up to three upper-band
            // neighbours per row.
            x[n - 1] = b[n - 1] / A[offset3 + n - 1];
            x[n - 2] = (b[n - 2] - A[offset4 + n - 2] * x[n - 1]) / A[offset3 + n - 2];
            x[n - 3] = (b[n - 3] - A[offset4 + n - 3] * x[n - 2] - A[offset5 + n - 3] * x[n - 1]) / A[offset3 + n - 3];

            for (int i = n - 4; 0 <= i; i--)
            {
                x[i] = (b[i] - A[offset4 + i] * x[i + 1] - A[offset5 + i] * x[i + 2] - A[offset6 + i] * x[i + 3]) / A[offset3 + i];
            }
        }

        #region 3D spline creation methods

        /// <summary>
        /// Creates a 3D cubic spline or linear spline used the given end conditions.  Default is Cubic.
        /// </summary>
        /// <param name="x">X-coordinates for selected points.</param>
        /// <param name="y">Y-coordinates for selected points.</param>
        /// <param name="z">Z-coordinates for selected points.</param>
        /// <param name="startCondition">End condition (FirstDerivative, SecondDerivative or Free) at spline start</param>
        /// <param name="startX">First derivative in X-direction at spline start</param>
        /// <param name="startY">First derivative in Y-direction at spline start</param>
        /// <param name="startZ">First derivative in Z-direction at spline start</param>
        /// <param name="endCondition">End condition (FirstDerivative, SecondDerivative or Free) at spline end</param>
        /// <param name="endX">First derivative in X-direction at spline end</param>
        /// <param name="endY">First derivative in Y-direction at spline end</param>
        /// <param name="endZ">First derivative in Z-direction at spline end</param>
        /// 
        public void Create3D(double[] x, double[] y, double[] z, EnumEndCondition startCondition, double startX, double startY, double startZ, EnumEndCondition endCondition, double endX, double endY, double endZ)
        {
            var len = x.Length;
            // The method returns silently if the x, y and z lengths differ from each other or from
            // t. The splines are then left unchanged.
            if ((len != y.Length) || (len != z.Length) || (len != t.Length))
            {
                return;
            }

            var n = len * 3;
            double[] A = new double[n * 7];
            double[] b = new double[n];
            double[] h = new double[len - 1];
            double[] d = new double[n];
            var ziu = n * 1;
            var ziuu = n * 2;
            var zuu = n * 3;
            var zuuu = n * 4;
            var zuuuu = n * 5;
            var zuuuuu = n * 6;

            for (var i = 0; i < len - 1; i++)
            {
                h[i] = t[i + 1] - t[i];
            }

            //calculate first row
            if (startCondition == EnumEndCondition.FirstDerivative)
            {
                // Create3D solves for the second derivatives of x, y and z at every knot in one
                // coupled system. The unknowns are interleaved as x0, y0, z0, x1, y1, z1 and so
                // on, so n = 3 * len. A prescribed start direction ties the three components of
                // row 0 to each other. This branch runs only if at least one raw component exceeds
                // 0.1 in absolute value; below that the start behaves as a zero second-derivative
                // end.
                if ((Math.Abs(startX) > 0.1) || (Math.Abs(startY) > 0.1) || (Math.Abs(startZ) > 0.1))
                {
                    // The direction is normalised first, so only its direction constrains the
                    // curve and its magnitude has no effect. For example, (3, 4, 0) becomes (0.6,
                    // 0.8, 0).
                    double startLen = Math.Sqrt((startX * startX) + (startY * startY) + (startZ * startZ));
                    startX /= startLen;
                    startY /= startLen;
                    startZ /= startLen;

                    // dh0 is the length of the first chord projected onto the unit start
                    // direction. The right-hand side below keeps only the part of the chord
                    // perpendicular to that direction, scaled by 6 / h0².
                    double dh0 = (x[1] - x[0]) * startX + (y[1] - y[0]) * startY + (z[1] - z[0]) * startZ;

                    d[0] = (6.0 * (x[1] - x[0] - dh0 * startX)) / (h[0] * h[0]);
                    d[1] = (6.0 * (y[1] - y[0] - dh0 * startY)) / (h[0] * h[0]);
                    d[2] = (6.0 * (z[1] - z[0] - dh0 * startZ)) / (h[0] * h[0]);

                    A[zuu] = 0.5 * (4.0 - startX * startX);
                    A[zuuu] = -0.5 * startY * startX;
                    A[zuuuu] = -0.5 * startZ * startX;
                    A[zuuuuu] = 1.0 - startX * startX;
                    // A1, A2 and A3 are coefficients that fall outside the seven bands the solver
                    // stores. The Gauss steps below eliminate them so that the first three rows
                    // fit the banded layout.
                    var A1 = -startY * startX;
                    var A2 = -startZ * startX;

                    A[ziuu + 1] = -0.5 * startX * startY;
                    A[zuu + 1] = 0.5 * (4.0 - startY * startY);
                    A[zuuu + 1] = -0.5 * startZ * startY;
                    A[zuuuu + 1] = -startX * startY;
                    A[zuuuuu + 1] = 1.0 - startY * startY;
                    var A3 = -startZ * startY;

                    A[ziu + 2] = -0.5 * startX * startZ;
                    A[ziuu + 2] = -0.5 * startY * startZ;
                    A[zuu + 2] = 0.5 * (4.0 - startZ * startZ);
                    A[zuuu + 2] = -startX * startZ;
                    A[zuuuu + 2] = -startY * startZ;
                    A[zuuuuu + 2] = 1.0 - startZ * startZ;

                    //step 3 (gauss reduction of 1st row)	
                    if (Math.Abs(A[zuuuuu + 2]) > 1.0E-10)
                    {
                        var factor = A3 / A[zuuuuu + 2];
                        A[ziuu + 1] -= A[ziu + 2] * factor;
                        A[zuu + 1] -= A[ziuu + 2] * factor;
                        A[zuuu + 1] -= A[zuu + 2] * factor;
                        A[zuuuu + 1] -= A[zuuu + 2] * factor;
                        A[zuuuuu + 1] -= A[zuuuu + 2] * factor;
                        d[1] -= d[2] * factor;

                        factor = A2 / A[zuuuuu + 2];
                        A[zuu] -= A[ziu + 2] * factor;
                        A[zuuu] -= A[ziuu + 2] * factor;
                        A[zuuuu] -= A[zuu + 2] * factor;
                        A[zuuuuu] -= A[zuuu + 2] * factor;
                        A1 -= A[zuuuu + 2] * factor;
                        d[0] -= d[2] * factor;
                    }

                    if (Math.Abs(A[zuuuuu + 1]) > 1.0E-10)
                    {
                        var factor = A1 / A[zuuuuu + 1];
                        A[zuu] -= A[ziuu + 1] * factor;
                        A[zuuu] -= A[zuu + 1] * factor;
                        A[zuuuu] -= A[zuuu + 1] * factor;
                        A[zuuuuu] -= A[zuuuu + 1] * factor;
                        d[0] -= d[1] * factor;
                    }
                }
                else
                {
                    d[0] = 0.0; //x-startvalue = 0
                    d[1] = 0.0; //y-startvalue = 0
                    d[2] = 0.0; //z-startvalue = 0
                    A[zuu] = 1.0; //A=1;
                    A[zuu + 1] = 1.0;
                    A[zuu + 2] = 1.0;
                }
            }
            else
            {
                d[0] = 0.0; //x-startvalue = 0
                d[1] = 0.0; //y-startvalue = 0
                d[2] = 0.0; //z-startvalue = 0
                A[zuu] = 1.0; //A=1;
                A[zuu + 1] = 1.0;
                A[zuu + 2] = 1.0;
            }

            // Interior rows follow the standard cubic spline relation h[i-1]/6·M[i-1] +
            // (t[i+1]-t[i-1])/3·M[i] + h[i]/6·M[i+1] = slope difference. The same coefficients are
            // used for all three coordinates.
            for (var i = 1; i < len - 1; i++)
            {
                var offset = i * 3;
                d[offset] = ((x[i + 1] - x[i]) / h[i]) - ((x[i] - x[i - 1]) / h[i - 1]);
                d[offset + 1] = ((y[i + 1] - y[i]) / h[i]) - ((y[i] - y[i - 1]) / h[i - 1]);
                d[offset + 2] = ((z[i + 1] - z[i]) / h[i]) - ((z[i] - z[i - 1]) / h[i - 1]);
                // Band 0 holds the entry three columns left of the diagonal, which is where the
                // same coordinate at the previous knot sits in the interleaved order. Band zuu
                // (3·n) is the diagonal, and band zuuuuu (6·n) is three columns to the right.
                A[offset] = A[offset + 1] = A[offset + 2] = h[i - 1] / 6.0;
                A[zuu + offset] = A[zuu + offset + 1] = A[zuu + offset + 2] = (t[i + 1] - t[i - 1]) / 3.0;
                A[zuuuuu + offset] = A[zuuuuu + offset + 1] = A[zuuuuu + offset + 2] = h[i] / 6.0;
            }

            //calculate next-to-last row
            if (endCondition == EnumEndCondition.FirstDerivative)
            {
                // The end direction mirrors the start handling: it is normalised, and components
                // of 0.1 or less fall back to a zero second derivative. The last three rows are
                // reduced so they stay inside the band.
                if ((Math.Abs(endX) > 0.1) || (Math.Abs(endY) > 0.1) || (Math.Abs(endZ) > 0.1))
                {
                    double endLen = Math.Sqrt((endX * endX) + (endY * endY) + (endZ * endZ));
                    endX /= endLen;
                    endY /= endLen;
                    endZ /= endLen;

                    A[n - 3] = 1.0 - endX * endX;
                    A[ziu + n - 3] = -endY * endX;
                    A[ziuu + n - 3] = -endZ * endX;
                    A[zuu + n - 3] = 0.5 * (4.0 - endX * endX);
                    A[zuuu + n - 3] = -0.5 * endY * endX;
                    A[zuuuu + n - 3] = -0.5 * endZ * endX;
                    var B1 = -endX * endY;

                    A[n - 2] = 1.0 - endY * endY;
                    A[ziu + n - 2] = -endZ * endY;
                    A[ziuu + n - 2] = -0.5 * endX * endY;
                    A[zuu + n - 2] = 0.5 * (4.0 - endY * endY);
                    A[zuuu + n - 2] = -0.5 * endZ * endY;
                    var B2 = -endX * endZ;
                    var B3 = -endY * endZ;

                    A[n - 1] = 1.0 - endZ * endZ;
                    A[ziu + n - 1] = -0.5 * endX * endZ;
                    A[ziuu + n - 1] = -0.5 * endY * endZ;
                    A[zuu + n - 1] = 0.5 * (4.0 - endZ * endZ);

                    double dhH1 = (x[len - 1] - x[len - 2]) * endX + (y[len - 1] - y[len - 2]) * endY + (z[len - 1] - z[len - 2]) * endZ;

                    d[n - 3] = 6.0 * (x[len - 2] - x[len - 1] + dhH1 * endX) / (h[len - 2] * h[len - 2]);
                    d[n - 2] = 6.0 * (y[len - 2] - y[len - 1] + dhH1 * endY) / (h[len - 2] * h[len - 2]);
                    d[n - 1] = 6.0 * (z[len - 2] - z[len - 1] + dhH1 * endZ) / (h[len - 2] * h[len - 2]);

                    //step 3 (gauss reduction of 1st column row 2)	 	 
                    var B1A = B1 / A[n - 3];

                    if (Math.Abs(A[n - 3]) > 1.0E-10)
                    {
                        A[n - 2] -= A[ziu + n - 3] * B1A;
                        A[ziu + n - 2] -= A[ziuu + n - 3] * B1A;
                        A[ziuu + n - 2] -= A[zuu + n - 3] * B1A;
                        A[zuu + n - 2] -= A[zuuu + n - 3] * B1A;
                        A[zuuu + n - 2] -= A[zuuuu + n - 3] * B1A;
                        d[n - 2] -= d[n - 3] * B1A;

                        B1A = B2 / A[n - 3];
                        B3 -= A[ziu + n - 3] * B1A;
                        A[n - 1] -= A[ziuu + n - 3] * B1A;
                        A[ziu + n - 1] -= A[zuu + n - 3] * B1A;
                        A[ziuu + n - 1] -= A[zuuu + n - 3] * B1A;
                        A[zuu + n - 1] -= A[zuuuu + n - 3] * B1A;
                        d[n - 1] -= d[n - 3] * B1A;
                    }

                    if (Math.Abs(A[n - 2]) > 1.0E-10)
                    {
                        var B3A = B3 / A[n - 2];
                        A[n - 1] -= A[ziu + n - 2] * B3A;
                        A[ziu + n - 1] -= A[ziuu + n - 2] * B3A;
                        A[ziuu + n - 1] -= A[zuu + n - 2] * B3A;
                        A[zuu + n - 1] -= A[zuuu + n - 2] * B3A;
                        d[n - 1] -= d[n - 2] * B3A;
                    }
                }
                else
                {
                    d[n - 3] = 0.0;
                    d[n - 2] = 0.0;
                    d[n - 1] = 0.0;
                    A[zuu + n - 3] = 1.0;
                    A[zuu + n - 2] = 1.0;
                    A[zuu + n - 1] = 1.0;
                }
            }
            else
            {
                d[n - 3] = 0.0;
                d[n - 2] = 0.0;
                d[n - 1] = 0.0;
                A[zuu + n - 3] = 1.0;
                A[zuu + n - 2] = 1.0;
                A[zuu + n - 1] = 1.0;
            }

            // Solve the septadiagonal system
            SolveSeptaDiagonal(n, A, d, b);

            var yy2 = new double[len];
            var uy2 = new double[len];
            var zy2 = new double[len];
            for (var i = 0; i < len; i++)
            {
                yy2[i] = b[i * 3];
                uy2[i] = b[i * 3 + 1];
                zy2[i] = b[i * 3 + 2];
            }

            // Setting up spline
            sTX.SetCubic(len, t, x, yy2);
            sTY.SetCubic(len, t, y, uy2);
            sTZ.SetCubic(len, t, z, zy2);
        }

        /// <summary>
        /// Creates a planar spline.
        /// </summary>
        /// <param name="x">X-coordinates for selected points.</param>
        /// <param name="y">Y-coordinates for selected points.</param>
        /// <param name="startCondition">End condition (FirstDerivative, SecondDerivative or Free) at spline start</param>
        /// <param name="startX">First derivative in X-direction at spline start</param>
        /// <param name="startY">First derivative in Y-direction at spline start</param>
        /// <param name="endCondition">End condition (FirstDerivative, SecondDerivative or Free) at spline end</param>
        /// <param name="endX">First derivative in X-direction at spline end</param>
        /// <param name="endY">First derivative in Y-direction at spline end</param>
        /// <param name="splineX">Spline X</param>
        /// <param name="splineY">Spline Y</param>
        public void Create2D(double[] x, double[] y, EnumEndCondition startCondition, double startX, double startY, EnumEndCondition endCondition, double endX, double endY, Spline2D splineX, Spline2D splineY)
        {
            var len = x.Length;
            // The method returns silently if the array lengths disagree with t. The target splines
            // are then left unchanged.
            if ((len != y.Length) || (len != t.Length))
            {
                return;
            }

            // Create2D couples two coordinates by interleaving them as x0, y0, x1, y1 and so on,
            // so n = 2 * len. The neighbouring knot of the same coordinate therefore lies two
            // columns away, which makes the matrix pentadiagonal.
            var n = len * 2;
            double[] h = new double[len - 1];
            double[] d = new double[n];
            double[] A = new double[n * 5];
            double[] b = new double[n];

            // Band 0 (ziu) is two columns left of the diagonal, band 2 (zuu) is the diagonal, and
            // band 4 (ziuuu) is two columns right.
            var ziu = 0;       //zero rows in matrix A as offset
            var uiu = n;       //Number n rows in matrix A
            var zuu = n * 2;   //Diagonal elements
            var ziuu = n * 3;  //Upper elements
            var ziuuu = n * 4;

            for (var i = 0; i < len - 1; i++)
            {
                h[i] = t[i + 1] - t[i];
            }

            //calculate first row
            if (startCondition == EnumEndCondition.FirstDerivative)
            {
                // Only a start direction with a component above 0.1 is imposed, and it is
                // normalised so that only its direction matters. Otherwise the start row requests
                // a zero second derivative.
                if ((Math.Abs(startX) > 0.1) || (Math.Abs(startY) > 0.1))
                {
                    double startLen = Math.Sqrt((startX * startX) + (startY * startY));
                    startX /= startLen;
                    startY /= startLen;

                    double dh0 = (x[1] - x[0]) * startX + (y[1] - y[0]) * startY;
                    d[0] = (6.0 * ((x[1] - x[0]) - dh0 * startX)) / (h[0] * h[0]);
                    d[1] = (6.0 * ((y[1] - y[0]) - dh0 * startY)) / (h[0] * h[0]);

                    A[zuu] = 0.5 * (4.0 - startX * startX);
                    A[ziuu] = -0.5 * startY * startX;
                    A[ziuuu] = 1.0 - startX * startX;
                    // A1 lies outside the five bands, so the reduction below removes it using row
                    // 1 before the system is solved.
                    var A1 = -startY * startX;

                    A[uiu + 1] = -0.5 * startX * startY;
                    A[zuu + 1] = 0.5 * (4.0 - startY * startY);
                    A[ziuu + 1] = -startX * startY;
                    A[ziuuu + 1] = 1.0 - startY * startY;

                    //gauss reduction of 1st row
                    if (Math.Abs(A[ziuuu + 1]) > 1.0E-10)
                    {
                        var factor = A1 / A[ziuuu + 1];
                        A[zuu] -= A[uiu + 1] * factor;
                        A[ziuu] -= A[zuu + 1] * factor;
                        A[ziuuu] -= A[ziuu + 1] * factor;
                        d[0] -= d[1] * factor;
                    }
                }
                else
                {
                    d[0] = 0.0;
                    d[1] = 0.0;
                    A[zuu] = 1.0;
                    A[zuu + 1] = 1.0;
                }
            }
            else
            {
                d[0] = 0.0;
                d[1] = 0.0;
                A[zuu] = 1.0;
                A[zuu + 1] = 1.0;
            }

            for (var i = 1; i < len - 1; i++)
            {
                var offSet = i * 2;
                // The interior rows are the cubic spline relation multiplied by 6. This is the
                // same system as in Create3D, scaled differently.
                d[offSet] = ((x[i + 1] - x[i]) / h[i] - (x[i] - x[i - 1]) / h[i - 1]) * 6.0;
                d[offSet + 1] = ((y[i + 1] - y[i]) / h[i] - (y[i] - y[i - 1]) / h[i - 1]) * 6.0;
                A[ziu + offSet] = A[ziu + offSet + 1] = h[i - 1];
                A[zuu + offSet] = A[zuu + offSet + 1] = (t[i + 1] - t[i - 1]) * 2.0;
                A[ziuuu + offSet] = A[ziuuu + offSet + 1] = h[i];
            }

            //calulate second-last row	
            if (endCondition == EnumEndCondition.FirstDerivative)
            {
                // The end direction is handled like the start direction: below the 0.1 threshold,
                // the end row requests a zero second derivative.
                if ((Math.Abs(endX) > 0.1) || (Math.Abs(endY) > 0.1))
                {
                    double endLen = Math.Sqrt((endX * endX) + (endY * endY));
                    endX /= endLen;
                    endY /= endLen;

                    double dhH1 = (x[len - 1] - x[len - 2]) * endX + (y[len - 1] - y[len - 2]) * endY;

                    d[n - 2] = (6.0 * (x[len - 1] - x[len - 2] - dhH1 * endX)) / (h[len - 2] * h[len - 2]);
                    d[n - 1] = (6.0 * (y[len - 1] - y[len - 2] - dhH1 * endY)) / (h[len - 2] * h[len - 2]);

                    A[ziu + n - 2] = endX * endX - 1.0;
                    A[uiu + n - 2] = endY * endX;
                    A[zuu + n - 2] = endX * endX / 2.0 - 2.0;
                    A[ziuu + n - 2] = 0.5 * endY * endX;
                    // B1 couples the last x row to the y row outside the band. It is eliminated
                    // with the last x row as pivot when that pivot is not near zero.
                    var B1 = endX * endY;

                    A[ziu + n - 1] = endY * endY - 1.0;
                    A[uiu + n - 1] = 0.5 * endX * endY;
                    A[zuu + n - 1] = endY * endY / 2.0 - 2.0;

                    if (Math.Abs(A[ziu + n - 2]) > 1.0E-10)
                    {
                        var B1A = B1 / A[ziu + n - 2];
                        A[ziu + n - 1] -= A[uiu + n - 2] * B1A;
                        A[uiu + n - 1] -= A[zuu + n - 2] * B1A;
                        A[zuu + n - 1] -= A[ziuu + n - 2] * B1A;
                        d[n - 1] -= d[n - 2] * B1A;
                    }
                }
                else
                {
                    d[n - 2] = 0.0;
                    d[n - 1] = 0.0;
                    A[zuu + n - 2] = 1.0;
                    A[zuu + n - 1] = 1.0;
                }
            }
            else
            {
                d[n - 2] = 0.0;
                d[n - 1] = 0.0;
                A[zuu + n - 2] = 1.0;
                A[zuu + n - 1] = 1.0;
            }

            // Solve the pentadiagonal system
            SolvePentadiagonal(n, A, d, b);

            var yy2 = new double[len];
            var uy2 = new double[len];

            // The solver output is split back into separate second-derivative arrays for each
            // coordinate. Even indices hold the first coordinate and odd indices hold the second.
            for (var i = 0; i < len; i++)
            {
                yy2[i] = b[i * 2];
                uy2[i] = b[i * 2 + 1];
            }

            // Setting up spline
            splineX.SetCubic(len, t, x, yy2);
            splineY.SetCubic(len, t, y, uy2);
        }

        /// <summary>
        /// Creates a degenerated spline.
        /// </summary>
        /// <param name="pos">The position.</param>
        /// <param name="directionVector">The direction vector.</param>
        public void CreateDegenerated(Point3D pos, Vector3D directionVector)
        {
            // The flag is set before the try block. A failed copy of the direction or position
            // still leaves the spline degenerated, but not valid.
            IsDegenerated = true;

            try
            {
                DirectionDegenerated = (Vector3DS)directionVector;
                _posDegenerated.X = pos.X;
                _posDegenerated.Y = pos.Y;
                _posDegenerated.Z = pos.Z;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return;
            }
            BValid = true;
        }
        #endregion

        #region Spline evaluation methods

        /// <summary>
        /// Returns the spline parameter value t at the specified knot index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>parameter</returns>
        public double GetT(int index)
        {
            // The method returns -1 for an index outside the knot range or before any
            // parameterisation.
            if (index < 0 || t == null || index >= t.Length)
            {
                return -1;
            }

            return t[index];
        }

        /// <summary>
        /// Gets the point3 d.
        /// </summary>
        /// <param name="tVal">The t value.</param>
        /// <returns>Point3D</returns>
        public Point3D GetPoint3D(double tVal)
        {
            var tInterval = Spline.FindTVal(tVal, t);

            return new Point3D(GetX(tVal, tInterval), GetY(tVal, tInterval), GetZ(tVal, tInterval));
        }

        /// <summary>
        /// Returns the x-coordinate of the point determined by t.
        /// </summary>
        /// <param name="tVal">The t-value.</param>
        /// <param name="tInterval">The interval of tVal.</param>
        /// <returns>X-value</returns>
        public double GetX(double tVal, int? tInterval = null)
        {
            // A degenerated spline returns its fixed position for every t.
            if (IsDegenerated)
                return _posDegenerated.X;
            // The method returns 0 while the spline is not valid, so a caller cannot tell that
            // case from a real coordinate of 0.
            return BValid ? sTX.GetY(tVal, tInterval) : 0;
        }

        /// <summary>
        /// Returns the y-coordinate of the point determined by t.
        /// </summary>
        /// <param name="tVal">The t-value.</param>
        /// <param name="tInterval">The interval of tVal.</param>
        /// <returns>Y-value</returns>
        public double GetY(double tVal, int? tInterval = null)
        {
            if (IsDegenerated)
                return _posDegenerated.Y;
            return BValid ? sTY.GetY(tVal, tInterval) : 0;
        }

        /// <summary>
        /// Returns the z-coordinate of the point determined by t.
        /// </summary>
        /// <param name="tVal">The t-value.</param>
        /// <param name="tInterval">The interval of tVal.</param>
        /// <returns>Z-value</returns>
        public double GetZ(double tVal, int? tInterval = null)
        {
            if (IsDegenerated)
                return _posDegenerated.Z;
            return BValid ? sTZ.GetY(tVal, tInterval) : 0;
        }

        /// <summary>
        /// Gets the normalized normal vector at the specified t value.
        /// </summary>
        /// <param name="tVal">The t value.</param>
        /// <returns>Vector3D</returns>
        public Vector3D GetN(double tVal)
        {
            var tInterval = Spline.FindTVal(tVal, t);

            return new Vector3D(GetNX(tVal, tInterval), GetNY(tVal, tInterval), GetNZ(tVal, tInterval));
        }

        /// <summary>
        /// Returns the x-coordinate of the normal vector determined by t.
        /// </summary>
        /// <param name="tVal">The t-value.</param>
        /// <param name="tInterval">The interval of tVal.</param>
        /// <returns></returns>
        public double GetNX(double tVal, int? tInterval = null)
        {
            // A degenerated spline returns its fixed direction as the normal for every t.
            if (IsDegenerated)
                return DirectionDegenerated.X;
            // A normal component is 0 whenever no normal spline was built.
            return BValid && nTX.IsValid ? nTX.GetY(tVal, tInterval) : 0;
        }

        /// <summary>
        /// Returns the y-coordinate of the vector determined by t.
        /// </summary>
        /// <param name="tVal">The t-value.</param>
        /// <param name="tInterval">The interval of tVal.</param>
        /// <returns></returns>
        public double GetNY(double tVal, int? tInterval = null)
        {
            if (IsDegenerated)
                return DirectionDegenerated.Y;
            return BValid && nTY.IsValid ? nTY.GetY(tVal, tInterval) : 0;
        }

        /// <summary>
        /// Returns the z-coordinate of the vector determined by t.
        /// </summary>
        /// <param name="tVal">The t-value.</param>
        /// <param name="tInterval">The interval of tVal.</param>
        /// <returns></returns>
        public double GetNZ(double tVal, int? tInterval = null)
        {
            if (IsDegenerated)
                return DirectionDegenerated.Z;
            return BValid && nTZ.IsValid ? nTZ.GetY(tVal, tInterval) : 0;
        }

        /// <summary>
        /// Returns the direction vector at the point determined by t.
        /// </summary>
        /// <param name="tVal">The t-value</param>
        /// <returns>Vector3D</returns>
        public Vector3D GetDirectionVector(double tVal)
        {
            // A degenerated spline has a fixed direction that is independent of t.
            if (IsDegenerated)
            {
                return (Vector3D)DirectionDegenerated;
            }

            //Check for validty
            if (!BValid)
            {
                return new Vector3D(0, 0, 0);
            }

            //Get interval which contains tVal. As default in x-component.
            var tInterval = Spline.FindTVal(tVal, t);

            // The knot interval is found once and shared by all three coordinate splines, so all
            // three must share the same t.
            var xTx = sTX.GetFirstDerivative(tVal, tInterval);
            var xTy = sTY.GetFirstDerivative(tVal, tInterval);
            var xTz = sTZ.GetFirstDerivative(tVal, tInterval);

            var xT = new Vector3D(xTx, xTy, xTz);

            // Ellipse splines are parameterised by angle, so their derivative grows with the axis
            // lengths. Dividing by the larger semi-axis scales it back. For example, with a = 3
            // and b = 2 the derivative is divided by 3.
            if (EllipseType == EnumEllipseType.EllipseArcXY || EllipseType == EnumEllipseType.EllipseArcXZ || EllipseType == EnumEllipseType.EllipseArcYZ)
            {
                var v = Math.Max(a, b);
                xT /= v;
            }
            return xT;
        }

        /// <summary>
        /// Returns the direction vector at the point determined by t.
        /// </summary>
        /// <param name="tVal">The t-value</param>
        /// <returns>Vector3D</returns>
        public Vector3D GetDirectionVectorNotNormalized(double tVal)
        {
            if (IsDegenerated)
            {
                return (Vector3D)DirectionDegenerated;
            }

            //Check for validty
            if (!BValid)
            {
                return new Vector3D(0, 0, 0);
            }

            //Get interval which contains tVal. As default in x-component.
            var tInterval = Spline.FindTVal(tVal, t);

            // This is the raw derivative with respect to t and no ellipse scaling is applied. Arc
            // length uses it as the curve speed.
            var xTx = sTX.GetFirstDerivative(tVal, tInterval);
            var xTy = sTY.GetFirstDerivative(tVal, tInterval);
            var xTz = sTZ.GetFirstDerivative(tVal, tInterval);

            var xT = new Vector3D(xTx, xTy, xTz);

            return xT;
        }

        /// <summary>
        /// Returns the point3 d and direction vector.
        /// </summary>
        /// <param name="tVal">The t-value</param>
        /// <param name="p">return point3D</param>
        /// <param name="v">return Vector3D</param>
        public void GetPointAndDirectionVector(double tVal, out Point3D p, out Vector3D v)
        {
            p = default;
            v = default;

            //Check for validty
            if (IsDegenerated || !BValid)
            {
                return;
            }

            double px = 0.0, py = 0.0, pz = 0.0;
            double vx = 0.0, vy = 0.0, vz = 0.0;

            //Get interval which contains tVal. As default in x-component.
            var tInterval = Spline.FindTVal(tVal, t);

            sTX.GetDerivatives(tVal, ref px, ref vx, tInterval);
            sTY.GetDerivatives(tVal, ref py, ref vy, tInterval);
            sTZ.GetDerivatives(tVal, ref pz, ref vz, tInterval);
            // GetDerivatives gives the first derivative in px, py, pz; the point comes from GetY.
            p = new Point3D(sTX.GetY(tVal, tInterval), sTY.GetY(tVal, tInterval), sTZ.GetY(tVal, tInterval));
            v = new Vector3D(px, py, pz);

            if (EllipseType == EnumEllipseType.EllipseArcXY || EllipseType == EnumEllipseType.EllipseArcXZ || EllipseType == EnumEllipseType.EllipseArcYZ)
            {
                var normalizedV = Math.Max(a, b);
                v /= normalizedV;
            }
        }

        /// <summary>
        /// Checks if the given spline parameter is inside a given plane 
        /// </summary>
        /// <param name="plane">The axis determining which end conditions to use</param>
        /// <param name="value">The value.</param>
        /// <param name="tStart">Start parameter value .</param>
        /// <param name="tEnd">End parameter value.</param>
        /// <param name="tVal">The t-value calculated.</param>
        /// <returns>True if successful</returns>
        public bool IntersectPlane(EnumIntersectPlane plane, double value, double tStart, double tEnd, out double tVal)
        {
            // tVal is -1 when the plane value is not X, Y or Z.
            tVal = -1;
            var ret = false;

            switch (plane)
            {
                case EnumIntersectPlane.X:
                    ret = sTX.IntersectPlane(value, tStart, tEnd, out tVal);
                    break;

                case EnumIntersectPlane.Y:
                    ret = sTY.IntersectPlane(value, tStart, tEnd, out tVal);
                    break;

                case EnumIntersectPlane.Z:
                    ret = sTZ.IntersectPlane(value, tStart, tEnd, out tVal);
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Checks if the given spline parameter is inside a given plane 
        /// </summary>
        /// <param name="plane">The axis determining which end conditions to use</param>
        /// <param name="value">The value.</param>
        /// <param name="tVal">The t-value calculated.</param>
        /// <returns>True if successful</returns>
        public bool IntersectPlane(EnumIntersectPlane plane, double value, out double tVal)
        {
            // The default range covers the whole parameter interval from 0 to Length.
            return IntersectPlane(plane, value, 0, Length, out tVal);
        }

        public bool IntersectPlane(EnumIntersectPlane plane, double value, ref List<IntersectEntry> tList)
        {
            return IntersectPlane(plane, value, 0, Length, ref tList);
        }

        public bool IntersectPlane(EnumIntersectPlane plane, double value, double tStart, double tEnd, ref List<IntersectEntry> tList)
        {
            var ret = false;
            List<double> tValsList;
            switch (plane)
            {
                case EnumIntersectPlane.X:
                    ret = sTX.IntersectPlane(value, tStart, tEnd, out tValsList);
                    break;

                case EnumIntersectPlane.Y:
                    ret = sTY.IntersectPlane(value, tStart, tEnd, out tValsList);
                    break;

                case EnumIntersectPlane.Z:
                    ret = sTZ.IntersectPlane(value, tStart, tEnd, out tValsList);
                    break;

                default:
                    tValsList = new List<double>();
                    break;
            }

            // Results are appended to the caller's list without clearing it, so repeated calls
            // accumulate intersection entries.
            tList.AddRange(tValsList.Select(t_local => new IntersectEntry(t_local, this)));
            return ret;
        }

        /// <summary>
        /// Checks if the given spline parameter is inside a given plane 
        /// </summary>
        /// <param name="plane">The axis determining which end conditions to use</param>
        /// <param name="value">The value.</param>
        /// <param name="intersectionPoints"></param>
        /// <returns>True if successful</returns>
        public bool IntersectPlane(EnumIntersectPlane plane, double value, out List<Tuple<double, Point3D>> intersectionPoints)
        {
            return IntersectPlane(plane, value, 0, Length, out intersectionPoints);
        }

        /// <summary>
        /// Checks if the given spline parameter is inside a given plane 
        /// </summary>
        /// <param name="plane">The axis determining which end conditions to use</param>
        /// <param name="value">The value.</param>
        /// <param name="tStart">The t-valus start- .</param>
        /// <param name="tEnd">The t-valus end.</param>
        /// <param name="intersectionPoints">return the found tVal and the corresponding point</param>
        /// <returns>True if successful</returns>
        public bool IntersectPlane(EnumIntersectPlane plane, double value, double tStart, double tEnd, out List<Tuple<double, Point3D>> intersectionPoints)
        {
            intersectionPoints = new List<Tuple<double, Point3D>>();
            var ret = false;
            List<double> tVals;
            switch (plane)
            {
                case EnumIntersectPlane.X:
                    ret = sTX.IntersectPlane(value, tStart, tEnd, out tVals);
                    foreach (var tVal in tVals)
                    {
                        var tInterval = Spline.FindTVal(tVal, t);
                        // The coordinate being intersected is set to the plane value exactly, not
                        // evaluated, so it carries no spline round-off.
                        Point3D p = new Point3D(value, GetY(tVal, tInterval), GetZ(tVal, tInterval));
                        intersectionPoints.Add(new Tuple<double, Point3D>(tVal, p));
                    }

                    break;

                case EnumIntersectPlane.Y:
                    ret = sTY.IntersectPlane(value, tStart, tEnd, out tVals);
                    foreach (var tVal in tVals)
                    {
                        var tInterval = Spline.FindTVal(tVal, t);
                        Point3D p = new Point3D(GetX(tVal, tInterval), value, GetZ(tVal, tInterval));
                        intersectionPoints.Add(new Tuple<double, Point3D>(tVal, p));
                    }

                    break;

                case EnumIntersectPlane.Z:
                    ret = sTZ.IntersectPlane(value, tStart, tEnd, out tVals);
                    foreach (var tVal in tVals)
                    {
                        var tInterval = Spline.FindTVal(tVal, t);
                        Point3D p = new Point3D(GetX(tVal, tInterval), GetY(tVal, tInterval), value);
                        intersectionPoints.Add(new Tuple<double, Point3D>(tVal, p));
                    }

                    break;
            }

            return ret;
        }

        /// <summary>
        /// Gets the arc length in local coordinates from a point given by relative position in global coordinates 
        /// </summary>
        /// <param name="s">length to be measured</param>
        /// <returns>length</returns>
        public double GetLength(double s)
        {
            // Arc length is the integral of the speed |dP/dt| from t = 0 to s. With chord-length
            // parameterisation it is close to, but not exactly, s.
            return ArcLengthHelper.GetArcLength(0, s, x => GetDirectionVectorNotNormalized(x).Length);
        }

        /// <summary>
        /// Gets the arc length in local coordinates from a point given by relative position in global coordinates 
        /// </summary>
        /// <param name="s">length to be measured</param>
        /// <returns>length</returns>
        public double GetLengthRelative(double s)
        {
            // Relative input is scaled by the last knot value. For example, 0.5 on a curve with
            // tmax = 18 measures the length up to t = 9.
            var max = t.Last();
            s *= max;
            return GetLength(s);
        }

        /// <summary>
        /// Get the parameter value corresponding to the arc length
        /// </summary>
        /// <param name="len"> length</param>
        /// <returns>tvalue</returns>
        public double GetParameterForLength(double len)
        {
            // NaN input is logged and mapped to 0 instead of entering the iteration.
            if (double.IsNaN(len))
            {
                LogService.Error($"{System.Reflection.MethodBase.GetCurrentMethod()}=> Input is NaN");
                return 0;
            }

            var tmin = t.First();
            var tmax = t.Last();
            var lenmax = GetLength(tmax);
            // The first guess assumes length grows linearly with t. For example, tmin = 0, tmax =
            // 10, total length 20 and len = 5 give tpar = 2.5.
            var tpar = tmin + len * (tmax - tmin) / lenmax;

            var tmin_ = tmin;
            var tmax_ = tmax;

            // This loop is Newton iteration on length(t) - len, using the curve speed as the
            // derivative. It stops once the error is below 1e-6. If that does not happen within 25
            // iterations, the last estimate is returned.
            for (var i = 0; i < 25; i++)
            {
                var lenfunc = GetLength(tpar) - len;
                if (Math.Abs(lenfunc) < 0.000001)
                    return tpar;

                var df = GetDirectionVectorNotNormalized(tpar).Length;
                var tparNew = tpar - lenfunc / df;

                bool bUpdate;
                // Each step narrows a bracket around the root. When bUpdate is true, the bracket
                // midpoint replaces the Newton step.
                if (lenfunc > 0)
                {
                    tmax_ = tpar;
                    bUpdate = tmin_ + tparNew >= 0;
                }
                else
                {
                    tmin_ = tpar;
                    bUpdate = tparNew - tmax_ >= 0;
                }
                if (bUpdate)
                {
                    tpar = (tmax_ + tmin_) * 0.5;
                }
                else
                {
                    tpar = tparNew;
                }
            }
            return tpar;
        }

        /// <summary>
        /// Get the parameter value corresponding to the length given as relative
        /// </summary>
        /// <param name="len"> length</param>
        /// <returns>tvalue</returns>
        public double GetParameterForLengthRelative(double len)
        {
            // The relative length is scaled by the last knot value t.Last(), not by the measured
            // arc length.
            var max = t.Last();
            len *= max;
            return GetParameterForLength(len);
        }

        /// <summary>
        /// Check if the given point is on the simple convex spline. This is a simple function which is working for curves that intersects a given coordinate at maximum 2 times. 
        /// </summary>
        /// <param name="p">The point to be checked if on Spline or Not .</param>
        /// <param name="tVal">The t-value return parameter value when found.</param>
        /// <param name="verificationFunction">predicate function representing a metric</param>
        /// <returns>True if successful</returns>
        public bool IsPointOnSpline(Point3D p, out double tVal, Func<double, bool> verificationFunction)
        {
            return IsPointOnSplineIterative(p, 0, Length, out tVal, verificationFunction);
        }

        /// <summary>
        /// Check if the given point is on the simple convex spline. This is a simple function which is working for curves that intersects a given coordinate at maximum 2 times. 
        /// </summary>
        /// <param name="p">The point to be checked if on Spline or Not .t-valus start</param>
        /// <param name="tStart"></param>
        /// <param name="tEnd">The t-valus end.</param>
        /// <param name="tVal">The t-value return parameter value when found.</param>
        ///  /// <param name="verificationFunction">predicate function representing a metric</param>
        /// <returns>True if successful</returns>
        public bool IsPointOnSpline(Point3D p, double tStart, double tEnd, out double tVal, Func<double, bool> verificationFunction)
        {
            return IsPointOnSplineIterative(p, tStart, tEnd, out tVal, verificationFunction);
        }

        /// <summary>
        /// Check if the given point is on the simple convex spline. This is a simple function which is working for curves that intersects a given coordinate at maximum 2 times. 
        /// </summary>
        /// <param name="p">The point to be checked if on Spline or Not .t-valus start</param>
        /// <param name="tStart"></param>
        /// <param name="tEnd">The t-valus end.</param>
        /// <param name="tVal">The t-value return parameter value when found.</param>
        ///  /// <param name="tolerance">The tolerance</param>
        /// <returns>True if successful</returns>
        public bool IsPointOnSpline(Point3D p, double tStart, double tEnd, out double tVal, double tolerance)
        {
            // The squared distance is compared with the squared tolerance to avoid a square root.
            // For example, a tolerance of 0.01 accepts a squared distance below 1e-4.
            return IsPointOnSplineIterative(p, tStart, tEnd, out tVal, x => GetPoint3D(x).DistanceToSquared(p) < tolerance * tolerance);
        }

        private bool IsPointOnSplineIterative(Point3D p, double tStart, double tEnd, out double tVal, Func<double, bool> verificationFunction)
        {
            tVal = -1;

            // Axes are tried in order, and the first axis whose plane crossing passes the
            // predicate wins. Only the axes of the current projection are used.
            foreach (var axis in GetActiveCoodinates())
            {
                if (IsCurvePointOnCurveIterative(p, axis, tStart, tEnd, verificationFunction, out tVal))
                    return true;
            }

            return false;
        }

        private bool IsCurvePointOnCurveIterative(Point3D p, EnumCoordinate axis, double tStart, double tEnd, Func<double, bool> verificationFunction, out double tPoint)
        {
            // The curve is cut with the axis plane through the point's coordinate on that axis.
            // Each crossing is then checked with the caller's predicate.
            var value = GetCoordinate(p, axis);
            var intersectionList = new List<IntersectEntry>();
            tPoint = -1;

            if (IntersectPlane(axis.ToEnumIntersectPlane(), value, tStart, tEnd, ref intersectionList))
            {
                foreach (var intersect in intersectionList)
                {
                    if (verificationFunction(intersect.t))
                    {
                        tPoint = intersect.t;
                        return true;
                    }
                }
            }

            return false;
        }

        private IEnumerable<EnumCoordinate> GetActiveCoodinates()
        {
            switch (Projection)
            {
                case EnumProjection.XY:
                case EnumProjection.YX:
                    return new List<EnumCoordinate> { EnumCoordinate.X, EnumCoordinate.Y };

                case EnumProjection.XZ:
                case EnumProjection.ZX:
                    return new List<EnumCoordinate> { EnumCoordinate.X, EnumCoordinate.Z };

                case EnumProjection.YZ:
                case EnumProjection.ZY:
                    return new List<EnumCoordinate> { EnumCoordinate.Y, EnumCoordinate.Z };

                case EnumProjection.XYZ:
                    return new List<EnumCoordinate> { EnumCoordinate.X, EnumCoordinate.Y, EnumCoordinate.Z };
            }

            // An unrecognised projection yields no axes, so IsPointOnSpline returns false.
            return new List<EnumCoordinate>();
        }

        public double GetCoordinate(Point3D p, EnumCoordinate axis)
        {
            switch (axis)
            {
                case EnumCoordinate.X:
                    return p.X;

                case EnumCoordinate.Y:
                    return p.Y;

                case EnumCoordinate.Z:
                    return p.Z;
            }
            // The method returns -1 for any axis other than X, Y or Z.
            return -1;
        }

        /// <summary>
        /// Get bounding box of spline segment
        /// </summary>
        /// <returns></returns>
        public BoundingBox GetBoundingBox()
        {
            // The box starts from the extreme values stored for each coordinate spline. A curved
            // cubic can overshoot between knots, so interior extrema are added below. A straight
            // spline cannot overshoot, so they are skipped for it.
            BoundingBox box = new BoundingBox
            {
                MaxPoint = new Point3D(sTX.MaxDefinitionValue(), sTY.MaxDefinitionValue(), sTZ.MaxDefinitionValue()),
                MinPoint = new Point3D(sTX.MinDefinitionValue(), sTY.MinDefinitionValue(), sTZ.MinDefinitionValue())
            };

            if (!IsStraight())
            {
                var tList = GetPointsOfExtrema();
                foreach (double tVal in tList)
                {
                    var point = GetPoint3D(tVal);
                    box.Update(point.X, point.Y, point.Z);
                }
            }

            return box;
        }

        /// <summary>
        /// Get bounding box of spline segment bounded by point
        /// </summary>
        /// <param name="tStart"> start point</param>
        /// <param name="tEnd">end point</param>
        /// <returns></returns>
        public BoundingBox GetBoundingBox(double tStart, double tEnd)
        {
            BoundingBox box = new BoundingBox
            {
                MaxPoint = new Point3D(sTX.MaxDefinitionValue(tStart, tEnd), sTY.MaxDefinitionValue(tStart, tEnd), sTZ.MaxDefinitionValue(tStart, tEnd)),
                MinPoint = new Point3D(sTX.MinDefinitionValue(tStart, tEnd), sTY.MinDefinitionValue(tStart, tEnd), sTZ.MinDefinitionValue(tStart, tEnd))
            };

            if (!IsStraight())
            {
                var tList = GetPointsOfExtrema(tStart, tEnd);
                foreach (double tVal in tList)
                {
                    var point = GetPoint3D(tVal);
                    box.Update(point.X, point.Y, point.Z);
                }
            }

            return box;
        }

        /// <summary>
        /// Returns a tuple of x extrema.
        /// </summary>
        /// <returns></returns>
        public Tuple<double, double> GetXExtrema()
        {
            double xMax = sTX.MaxDefinitionValue();
            double xMin = sTX.MinDefinitionValue();

            // Only curved coordinates can have an interior extremum outside their defined values.
            if (!sTX.IsStraight())
            {
                var tList = Spline2D.GetExtrema(sTX);
                foreach (double tVal in tList)
                {
                    var tInterval = Spline.FindTVal(tVal, t);
                    double x = GetX(tVal, tInterval);

                    if (x < xMin)
                    {
                        xMin = x;
                    }

                    if (x > xMax)
                    {
                        xMax = x;
                    }
                }
            }

            return new Tuple<double, double>(xMin, xMax);
        }

        /// <summary>
        /// Returns a tuple of y extrema.
        /// </summary>
        /// <returns></returns>
        public Tuple<double, double> GetYExtrema()
        {
            double yMax = sTY.MaxDefinitionValue();
            double yMin = sTY.MinDefinitionValue();

            if (!sTY.IsStraight())
            {
                var tList = Spline2D.GetExtrema(sTY);
                foreach (double tVal in tList)
                {
                    var tInterval = Spline.FindTVal(tVal, t);
                    double y = GetY(tVal, tInterval);

                    if (y < yMin)
                    {
                        yMin = y;
                    }

                    if (y > yMax)
                    {
                        yMax = y;
                    }
                }
            }

            return new Tuple<double, double>(yMin, yMax);
        }

        /// <summary>
        /// Returns a tuple of z extrema.
        /// </summary>
        /// <returns></returns>
        public Tuple<double, double> GetZExtrema()
        {
            double zMax = sTZ.MaxDefinitionValue();
            double zMin = sTZ.MinDefinitionValue();

            if (!sTZ.IsStraight())
            {
                var tList = Spline2D.GetExtrema(sTZ);
                foreach (double tVal in tList)
                {
                    var tInterval = Spline.FindTVal(tVal, t);
                    double z = GetZ(tVal, tInterval);

                    if (z < zMin)
                    {
                        zMin = z;
                    }

                    if (z > zMax)
                    {
                        zMax = z;
                    }
                }
            }

            return new Tuple<double, double>(zMin, zMax);
        }

        /// <summary>
        /// Returns list of 3D points corresponding to the maximum and minimum point for the coordinate evaluated. Note that Component should be defined as one of the already existing components X/Y/Z Enum. Note that the function returns empty list for a spline that is data in one plane.
        /// </summary>
        /// <param name="component">The comoponent to be considered. X/Y/Z</param>
        /// <returns></returns>
        public List<Point3D> GetPointsOfInternalExtrema(EnumCoordinate component)
        {
            // The method returns an empty list for any component other than X, Y or Z, and for a
            // straight coordinate.
            Spline2D spline = GetSpline2D(component);

            if (spline == null)
            {
                return new List<Point3D>();
            }

            if (spline.IsStraight())
            {
                return new List<Point3D>();
            }
            else
            {
                List<double> tList = Spline2D.GetExtrema(spline);
                List<Point3D> extrema = new List<Point3D>();
                foreach (double tVal in tList)
                {
                    int tInterval = Spline.FindTVal(tVal, t);
                    double x = GetX(tVal, tInterval);
                    double y = GetY(tVal, tInterval);
                    double z = GetZ(tVal, tInterval);
                    extrema.Add(new Point3D(x, y, z));
                }

                return extrema;
            }
        }

        private Spline2D GetSpline2D(EnumCoordinate component)
        {
            switch (component)
            {
                case EnumCoordinate.X:
                    return sTX;

                case EnumCoordinate.Y:
                    return sTY;

                case EnumCoordinate.Z:
                    return sTZ;
            }
            return null;
        }

        /// <summary>
        /// Create a copy of the spline using inforamtion from the original
        /// </summary>
        /// <param name="transInfo"></param>
        /// <returns></returns>
        public Spline3D CreateCopy(TransformationInfo transInfo)
        {
            var cse = new Spline3D
            {
                Projection = Projection,
                SplineType = SplineType,
                Length = Length,
                BValid = BValid,
                EllipseType = EllipseType,
                IsDegenerated = IsDegenerated,
                centre = transInfo.TransformPoint(centre),
                cosPhi = cosPhi,
                sinPhi = sinPhi,
                phi = phi,
                a = a,
                b = b,
                DirectionDegenerated = DirectionDegenerated,
                _posDegenerated = transInfo.TransformPoint(_posDegenerated),
                StartVector = StartVector,
                EndVector = EndVector
            };
            // The coordinate and normal splines are copied with the transformation and ellipse
            // type. Each copy is told which axis it represents.
            cse.CopySpline2DsFrom(this, transInfo);
            if (t != null)
            {
                // The knot array is copied into a new array so the copy and the source never share
                // it.
                cse.t = new double[t.Length];
                for (int i = 0; i < t.Length; i++)
                {
                    cse.t[i] = t[i];
                }
            }

            return cse;
        }

        /// <summary>
        /// Copies spline definitions from another Spline3D object.
        /// </summary>
        /// <param name="splineToCopy">The object to copy from.</param>
        /// <param name="transInfo"></param>
        public void CopySpline2DsFrom(Spline3D splineToCopy, TransformationInfo transInfo)
        {
            // spline of normal vectors
            nTX.CopyFrom(splineToCopy.nTX, transInfo, EnumIntersectPlane.X, splineToCopy.EllipseType);
            nTY.CopyFrom(splineToCopy.nTY, transInfo, EnumIntersectPlane.Y, splineToCopy.EllipseType);
            nTZ.CopyFrom(splineToCopy.nTZ, transInfo, EnumIntersectPlane.Z, splineToCopy.EllipseType);
            // spline of vertices
            sTX.CopyFrom(splineToCopy.sTX, transInfo, EnumIntersectPlane.X, splineToCopy.EllipseType);
            sTY.CopyFrom(splineToCopy.sTY, transInfo, EnumIntersectPlane.Y, splineToCopy.EllipseType);
            sTZ.CopyFrom(splineToCopy.sTZ, transInfo, EnumIntersectPlane.Z, splineToCopy.EllipseType);
        }

        /// <summary>
        /// returns a list of t-values corrosponding to maximum and minimum point for the x,y,z-spline
        /// Returns empty list if this spline is data in one plane.
        /// </summary>
        /// <returns></returns>
        internal List<double> GetPointsOfExtrema()
        {
            // All three coordinate splines contribute t values where some coordinate reaches an
            // extremum.
            return Spline2D.GetPointsOfExtrema(new[] { sTX, sTY, sTZ });
        }

        /// <summary>
        /// Get t valuses in the list ordered according to tStart and tEnd. Return empty list if this spline data is one plane
        /// </summary>
        /// <param name="tStart">start</param>
        /// <param name="tEnd">end</param>
        /// <returns></returns>
        internal List<double> GetPointsOfExtrema(double tStart, double tEnd)
        {
            return Spline2D.GetPointsOfExtrema(new[] { sTX, sTY, sTZ }, tStart, tEnd);
        }
        #endregion
        #endregion
    }
}
