namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using OBBEBEX.One.Geometry;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Volume integrator for a set of cylindrical pipes cut by a free surface plane.
    /// </summary>
    public class PipeVolumeIntegrator : IVolumeIntegrator
    {
        /// <summary>
        /// The points.
        /// </summary>
        private readonly List<Point3D> points = new List<Point3D>();

        /// <summary>
        /// The radii.
        /// </summary>
        private readonly List<double> radii = new List<double>();

        /// <summary>
        /// Bounding box for points in pipes and radii
        /// </summary>
        private Rect3D? bounds;

        /// <summary>
        /// Add cylinder pipe to integrator.
        /// </summary>
        /// <param name="axisPoint1">
        /// The first axis point of pipe. 
        /// </param>
        /// <param name="axisPoint2">
        /// The second axis point of pipe. 
        /// </param>
        /// <param name="radius">
        /// Radius of pipe. 
        /// </param>
        public void AddPipe(Point3D axisPoint1, Point3D axisPoint2, double radius)
        {
            // Check input values
            if (axisPoint1 == axisPoint2)
            {
                // Equal axis points give a zero-length axis, so the pipe has no direction and the
                // later divisions by the axis length in the local frame would be undefined.
                throw new ArgumentException("AxisPoint1 and AxisPoint2 are the same.");
            }

            // A zero or negative radius is refused here, so every stored radius is strictly
            // positive, as the cut-circle formulas need.
            if (radius <= 0)
            {
                throw new ArgumentException("Pipe radius is zero or negative.");
            }

            // Points are stored in pairs: pipe i owns points[2i] and points[2i+1] and radii[i].
            // Both lists must grow together, or the i / 2 and i * 2 indexing elsewhere reads the
            // wrong pipe.
            this.points.Add(axisPoint1);
            this.points.Add(axisPoint2);
            this.radii.Add(radius);
            // Adding a pipe invalidates the cached bounds, so the next GetBounds call rebuilds
            // them.
            this.bounds = null;
        }

        /// <summary>
        /// Gets the bounding box of all pipes in data structure.
        /// </summary>
        /// <returns>
        /// The <see cref="Rect3D"/>. 
        /// </returns>
        public Rect3D GetBounds()
        {
            // The box is cached until the next AddPipe. With no pipes the loop does not run and
            // the result stays Rect3D.Empty.
            if (!this.bounds.HasValue)
            {
                var result = Rect3D.Empty;
                var tmp = this.points;
                for (var i = 0; i < tmp.Count; i++)
                {
                    // Two points per pipe, so point i belongs to pipe i / 2. For example, points 4
                    // and 5 both use radii[2].
                    var radius = this.radii[i / 2];
                    // Each axis end is grown by the radius in every direction. This is a box
                    // around two spheres at the ends, which contains the cylinder. For example, an
                    // end at (0,0,0) with radius 1 adds the corners (1,1,1) and (-1,-1,-1).
                    Rect3D.Union(ref result, tmp[i] + new Vector3D(radius, radius, radius));
                    Rect3D.Union(ref result, tmp[i] - new Vector3D(radius, radius, radius));
                }

                this.bounds = result;
            }

            return this.bounds.Value;
        }

        /// <summary>
        /// Volume integration of pipes.
        /// </summary>
        /// <param name="plane">
        /// Plane, which represents free surface. 
        /// </param>
        /// <param name="options">
        /// Options which define how methods should interact with the integrator. E.g. what results should be
        ///     calculated (CalculateMass, CalculateSecondMoment), what center integration will use. If null, default options will be used.
        /// </param>
        /// <returns>
        /// Return data structure object representing result of integration. 
        /// </returns>
        public VolumeIntegrationResult Integrate(OrientedPlane plane, VolumeIntegrationOptions options)
        {
            // A null options argument is replaced by defaults, so the rest of the method can read
            // options without null checks.
            if (options == null)
            {
                options = new VolumeIntegrationOptions();
            }

            // Result
            var result = new VolumeIntegrationResult(options.CenterOfIntegration);
            // The mass option is refused before any work is done. Callers must leave CalculateMass
            // false.
            if (options.CalculateMass)
            {
                throw new NotImplementedException();
            }

            // If plane is null, use a horizontal plane through the top of the bounding box
            if (plane == null)
            {
                // P2 is taken as the top corner of the box, so the horizontal plane passes through
                // its highest point. With no pipes the box is Rect3D.Empty and nothing is
                // integrated.
                plane = new OrientedPlane(this.GetBounds().P2, Vector3D.UnitZ);
            }

            // Create 2D wedge plane
            var wedgePlane = new Plane(plane.Position, plane.Normal);

            // Center
            var center = options.CenterOfIntegration;

            // Calculate for every pipe
            for (var i = 0; i < this.radii.Count; i++)
            {
                // Pipe i reads its axis ends from slots 2i and 2i+1, which matches the order in
                // which AddPipe appends them.
                var axisPoint1 = this.points[i * 2];
                var axisPoint2 = this.points[i * 2 + 1];
                var radius = this.radii[i];
                // Every pipe is computed against the same plane and centre with UnitX as the
                // reference axis, and the partial results are summed into one result.
                var elementResult = Calculate(
                    axisPoint1, axisPoint2, radius, wedgePlane, center, Vector3D.UnitX, options.CalculateSecondMoment);
                result.Add(elementResult);
            }

            return result;
        }

        /// <summary>
        /// Calculation of pipe volume with cutted part. 
        /// </summary>
        /// <param name="axisPoint1">
        /// First axis point of pipe. 
        /// </param>
        /// <param name="axisPoint2">
        /// Second axis point of pipe. 
        /// </param>
        /// <param name="radius">
        /// Pipe radius. 
        /// </param>
        /// <param name="freeSurface">
        /// Free surface coordinate plane. 
        /// </param>
        /// <param name="origin">
        /// Origin point for calculating center. 
        /// </param>
        /// <param name="xVector">
        /// X vector for calculating second area moment.
        /// </param>
        /// <param name="calculateSecondAreaMoment">
        /// If true then the second area moment will be calculated; otherwise - will not be calculated.
        /// </param>
        /// <returns>
        /// Integration result.
        /// </returns>
        private static VolumeIntegrationResult Calculate(
            Point3D axisPoint1, Point3D axisPoint2, double radius, Plane freeSurface, Point3D origin, Vector3D xVector, bool calculateSecondAreaMoment)
        {
            // Result
            var result = new VolumeIntegrationResult(origin);

            // Transform pipe points to coordinate plane, where cutting surface is WozCoordinate plane
            var transform = new PipeCoordinateTransform(axisPoint1, axisPoint2, freeSurface);

            // Initialize free surface with vector and origin
            InitializeFreeSurfaceCoordinate(freeSurface, ref origin, ref xVector);

            // Variables for results
            var volume = 0.0;
            // Centres start at default and are overwritten only in the branches that set them.
            // Branches that set Point3D.Undefined report no centre.
            Point3D centerOfVolume;
            centerOfVolume = default(Point3D);
            var area = 0.0;
            Point3D centerOfArea;
            centerOfArea = default(Point3D);

            // Length of pipe
            var pipeLength = axisPoint1.DistanceTo(axisPoint2);

            // Here will be center of full pipe
            Point3D center;
            center = default(Point3D);

            // Calculations
            var volumeHelper = default(double);
            Point3D volumeCenter;
            volumeCenter = default(Point3D);
            // In the local frame the cutting plane is a coordinate plane through the first
            // projected axis point. Y is the signed height above the plane, and point 1 is the
            // axis end nearer to the plane.
            var transferedPoint1 = transform.TransferredPoint1;
            var transferedPoint2 = transform.TransferredPoint2;
            var x1 = transferedPoint1.X;
            var y1 = transferedPoint1.Y;
            var x2 = transferedPoint2.X;
            var y2 = transferedPoint2.Y;
            // a is the axis angle in the local X-Y plane, and it is used later to rotate
            // wedge-frame centres back into this frame.
            var a = Math.Atan2(y2 - y1, x2 - x1);
            // The names are swapped with respect to the usual convention: cosa is the Y component
            // of the unit axis direction and sina is the X component.
            var cosa = (y2 - y1) / Math.Sqrt(Math.Pow(y2 - y1, 2) + Math.Pow(x2 - x1, 2));
            var sina = (x2 - x1) / Math.Sqrt(Math.Pow(y2 - y1, 2) + Math.Pow(x2 - x1, 2));
            // h1/h2 and h3/h4 are the heights of the rim points at each end, offset by ±radius
            // times the axis component. Their signs decide which case applies: all dry, partly
            // cut, or fully wet.
            var h1 = y1 + radius * sina; 
            var x3 = x1 + radius * cosa; 
            var h2 = y1 - radius * sina; 
            var h3 = y2 + radius * sina; 
            var h4 = y2 - radius * sina;
            var xw1 = 0.0;
            var hw1 = 0.0;
            var xw2 = 0.0;
            var hw2 = 0.0;
            var res = false;
            Point3D wedgeCenter;
            wedgeCenter = default(Point3D);
            // Both rims at the near end lie on or above the plane. Only the case where both are
            // exactly zero yields a waterplane area, a full disc. Any other case here gives zero
            // volume and zero area.
            if (h1 >= 0 && h2 >= 0)
            {
                // This is an exact floating-point comparison, so only heights of exactly zero take
                // this path.
                if (h1 == 0 && h2 == 0)
                {
                    xw1 = 0;
                    hw1 = 2 * radius;
                    xw2 = 0;
                    hw2 = 0;
                    volume = 0;
                    centerOfVolume = Point3D.Undefined;
                    area = Math.PI * Math.Pow(radius, 2);
                    centerOfArea = new Point3D(x1, 0, 0);
                    wedgeCenter = new Point3D { X = x3, Y = h2, Z = 0 };
                    res = true;
                }
                else
                {
                    volume = 0.0;
                    centerOfVolume = Point3D.Undefined;
                    area = 0;
                    centerOfArea = Point3D.Undefined;
                }
            }
            else if (h1 >= 0 && h2 < 0)
            {
                wedgeCenter = new Point3D { X = x3, Y = h2, Z = 0 };
                double x0;                
                if (h4 > 0)
                {
                    // x0 is the distance along the axis from the near end to where the lower rim
                    // line reaches the plane.
                    x0 = Math.Abs(h2 / cosa);
                    xw1 = 0;
                    hw1 = Math.Abs(h2 / sina);
                    xw2 = x0;
                    hw2 = 0;
                    GetWedgeVolumeAndCenter(xw1, hw1, xw2, hw2, radius, ref volumeHelper, ref volumeCenter);
                    GetWedgeFlotationAreaAndCenter(xw1, hw1, xw2, hw2, radius, ref area, ref centerOfArea);
                    volume = volumeHelper;
                    centerOfVolume = GetTransformedCenter(volumeCenter, xw1, wedgeCenter, a);
                    centerOfArea = GetTransformedCenter(centerOfArea, xw1, wedgeCenter, a);
                    res = true;
                }
                else
                {
                    xw1 = 0;
                    hw1 = Math.Abs(h2 / sina);
                    xw2 = pipeLength;
                    // Unlike the other branches, this line divides the absolute value of h4 by
                    // sina, so its sign follows sina and not the absolute value.
                    hw2 = Math.Abs(h4) / sina;
                    GetWedgeVolumeAndCenter(xw1, hw1, xw2, hw2, radius, ref volumeHelper, ref volumeCenter);
                    GetWedgeFlotationAreaAndCenter(xw1, hw1, xw2, hw2, radius, ref area, ref centerOfArea);
                    volumeCenter = GetTransformedCenter(volumeCenter, xw1, wedgeCenter, a);
                    centerOfArea = GetTransformedCenter(centerOfArea, xw1, wedgeCenter, a);
                    volume = volumeHelper;
                    centerOfVolume = volumeCenter;
                    res = true;
                }
            }
            else if (h1 < 0 && h2 < 0)
            {
                // h0 is the axial length over which both rims stay submerged, found by dividing
                // the near-end depth by the axis component cosa.
                var h0 = Math.Abs(h1) / cosa;
                var shape = Math.PI * Math.Pow(radius, 2) * h0;

                // This is the centroid of the fully wet cylinder, halfway along its length h0 from
                // the near end.
                center.X = x1 + 0.5 * h0 * sina;
                center.Y = y1 + 0.5 * h0 * cosa;
                wedgeCenter = new Point3D { X = x3 + h0 * sina, Y = h2 + h0 * cosa, Z = 0 };
                if (h4 > 0)
                {
                    xw1 = 0;
                    hw1 = 2 * radius;
                    xw2 = Math.Abs((h2 - h1) / cosa);
                    hw2 = 0;
                    GetWedgeVolumeAndCenter(xw1, hw1, xw2, hw2, radius, ref volumeHelper, ref volumeCenter);
                    GetWedgeFlotationAreaAndCenter(xw1, hw1, xw2, hw2, radius, ref area, ref centerOfArea);
                    volumeCenter = GetTransformedCenter(volumeCenter, xw1, wedgeCenter, a);
                    centerOfArea = GetTransformedCenter(centerOfArea, xw1, wedgeCenter, a);
                    volume = shape + volumeHelper;
                    // This is the weighted centroid: each part's centre is weighted by its volume.
                    // For example, volumes 2 and 1 with X centres 1 and 4 give (2*1 + 1*4) / 3 =
                    // 2.
                    centerOfVolume.X = (shape * center.X + volumeHelper * volumeCenter.X) / volume;
                    centerOfVolume.Y = (shape * center.Y + volumeHelper * volumeCenter.Y) / volume;
                    res = true;
                }
                else if (h3 > 0 && h4 <= 0)
                {
                    xw1 = 0;
                    hw1 = 2 * radius;
                    xw2 = pipeLength - h0;
                    hw2 = Math.Abs(h4 / sina);
                    GetWedgeVolumeAndCenter(xw1, hw1, xw2, hw2, radius, ref volumeHelper, ref volumeCenter);
                    GetWedgeFlotationAreaAndCenter(xw1, hw1, xw2, hw2, radius, ref area, ref centerOfArea);
                    volumeCenter = GetTransformedCenter(volumeCenter, xw1, wedgeCenter, a);
                    centerOfArea = GetTransformedCenter(centerOfArea, xw1, wedgeCenter, a);
                    volume = shape + volumeHelper;
                    centerOfVolume.X = (shape * center.X + volumeHelper * volumeCenter.X) / volume;
                    centerOfVolume.Y = (shape * center.Y + volumeHelper * volumeCenter.Y) / volume;
                    res = true;
                }
                else
                {
                    // No rim reaches the plane inside the pipe, so the whole cylinder is
                    // submerged. Its centre is at the middle of the axis.
                    volume = Math.PI * radius * radius * pipeLength;
                    centerOfVolume.X = x1 + 0.5 * pipeLength * sina;
                    centerOfVolume.Y = y1 + 0.5 * pipeLength * cosa;

                    area = 0;
                    centerOfArea = Point3D.Undefined;
                    // When the far end lies exactly in the plane, its disc counts as waterplane
                    // area.
                    if (h3 == 0 && h4 == 0)
                    {
                        area = Math.PI * Math.Pow(radius, 2);
                        centerOfArea = new Point3D(x2, y2, 0);
                    }
                }
            }

            result.Volume = volume;

            // An undefined centre is reported as default(Point3D) and not reverse-transformed, so
            // a zero-volume pipe adds no moment to the sum.
            if (!Point3D.IsUndefined(centerOfVolume))
            {
                result.CenterOfVolume = transform.ReverseTransform(centerOfVolume);
            }
            else
            {
                result.CenterOfVolume = default(Point3D);
            }

            result.Area = area;

            if (!Point3D.IsUndefined(centerOfArea))
            {
                result.CenterOfArea = transform.ReverseTransform(centerOfArea);
            }
            else
            {
                result.CenterOfArea = default(Point3D);
            }

            // Second moments are computed only in branches that set res. These are the branches
            // where the wedge bounds xw1, hw1, xw2 and hw2 were filled in.
            if (res)
            {
                if (calculateSecondAreaMoment)
                {
                    CalculateFreeSurfaceAreaSeondMoment(
                xw1, hw1, xw2, hw2, wedgeCenter, a, radius, origin, xVector, freeSurface, transform, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Initialize free surface with new origin and vector, which are projections of given origin and vector
        /// </summary>
        /// <param name="freeSurface">Free surface plane</param>
        /// <param name="origin">Origin point</param>
        /// <param name="xVector">X vector</param>
        private static void InitializeFreeSurfaceCoordinate(Plane freeSurface, ref Point3D origin, ref Vector3D xVector)
        {
            // Both the origin and the reference axis are projected into the plane, so the moments
            // are taken in-plane. An xVector along the normal projects to zero length and is left
            // unnormalised.
            origin = freeSurface.GetProjectedPoint(origin);
            xVector = freeSurface.GetProjectedPoint(origin + xVector) - origin;
            if (xVector.Length > 0)
            {
                xVector.Normalize();
            }
        }

        /// <summary>
        /// Calculates inertia moment for free surface (to calculate the second area moment)
        /// </summary>
        /// <param name="r">Pipe radius</param>
        /// <param name="h">Wedge height</param>
        /// <param name="u1">Lower interval integration bounce</param>
        /// <param name="u2">Upper interval integration bounce</param>
        /// <param name="A1">x multiplier in first line (x,y)</param>
        /// <param name="B1">y multiplier in first line(x,y)</param>
        /// <param name="C1">Constant in line (x,y)</param>
        /// <param name="A2">x multiplier in second line (x,y)</param>
        /// <param name="B2">y multiplier in second line (x,y)</param>
        /// <param name="C2">Constant in l line (x,y)</param>
        /// <returns>Inertia moment for given line</returns>
        private static double SecondMomentFormulas(
            double r, double h, double u1, double u2, double A1, double B1, double C1, double A2, double B2, double C2)
        {
            // a is the chord length of a circle of radius r cut at height h, equal to
            // 2·sqrt(h(2r−h)). For example, r=1 and h=1 give a=2.
            var a = 2 * Math.Sqrt(h * (2 * r - h));
            // This is the closed form of the integral of the product (A1·u+B1·y+C1)(A2·u+B2·y+C2)
            // over a strip of width a along u between u1 and u2. The B1·B2·a³/12 term is the
            // strip's own second moment.
            return (1.0 / 3.0 * a * A1 * A2 * (Math.Pow(u2, 3) - Math.Pow(u1, 3))) + (0.5 * a * ((A1 * C2) + (A2 * C1)) * (Math.Pow(u2, 2) - Math.Pow(u1, 2))) + (((a * C1 * C2) + (1.0 / 12.0 * B1 * B2 * Math.Pow(a, 3))) * (u2 - u1));
        }

        /// <summary>
        /// Calculates inertia moment for dry surface (to calculate the second area moment)
        /// </summary>
        /// <param name="r">Pipe radius</param>
        /// <param name="h1">Lower y-bound</param>
        /// <param name="h2">Upper y-bound</param>
        /// <param name="A1">x multiplier in first line (x,y)</param>
        /// <param name="B1">y multiplier in first line(x,y)</param>
        /// <param name="C1">Constant in line (x,y)</param>
        /// <param name="A2">x multiplier in second line (x,y)</param>
        /// <param name="B2">y multiplier in second line (x,y)</param>
        /// <param name="C2">Constant in second line (x,y)</param>
        /// <param name="Az">z axis multiplier for plane</param>
        /// <param name="Bz">constant for plane</param>
        /// <returns>Inertia moment for given line</returns>
        private static double SecondMomentFormulas(
            double r, double h1, double h2, double A1, double B1, double C1, double A2, double B2, double C2, double Az, double Bz)
        {
            // The four primitives are antiderivatives in z = h − r over a circle of radius a. Asin
            // needs |z| ≤ a, so the heights must lie in [0, 2r].
            Func<double, double, double> primFirst = (z, a) => (z / 8.0) * ((2 * Math.Pow(z, 2)) - Math.Pow(a, 2)) * Math.Sqrt((a - z) * (a + z)) + Math.Pow(a, 4) / 8.0 * Math.Asin(z / a);
            var first = Az * 2 * A1 * A2 * Math.Pow(Az, 2) * (primFirst(h2 - r, r) - primFirst(h1 - r, r));

            Func<double, double, double> primSecond = (z, a) => -(1.0 / 3.0 * Math.Sqrt(Math.Pow((a - z) * (a + z), 3)));
            var second = Az * 2 * ((2 * A1 * A2 * Az * Bz) + (A1 * C2 * Az) + (A2 * C1 * Az)) * (primSecond(h2 - r, r) - primSecond(h1 - r, r));

            Func<double, double, double> primThird = (z, a) => 1.0 / 2.0 * z * Math.Sqrt((a - z) * (a + z)) + 1.0 / 2.0 * Math.Pow(a, 2) * Math.Asin(z / a);
            var z3 = Az * 2 * ((A1 * A2 * Math.Pow(Bz, 2)) + (A1 * C2 * Bz) + (A2 * C1 * Bz) + (C1 * C2)) * (primThird(h2 - r, r) - primThird(h1 - r, r));
            
            Func<double, double, double> primFourth = (z, a) => (z / 8.0) * ((5.0 * Math.Pow(a, 2)) - (2.0 * Math.Pow(z, 2))) * Math.Sqrt((a - z) * (a + z)) + (3.0 / 8.0 * Math.Pow(a, 4)) * Math.Asin(z / a);
            var z4 = Az * 2.0 / 3.0 * B1 * B2 * (primFourth(h2 - r, r) - primFourth(h1 - r, r));

            return first + second + z3 + z4;
        }

        /// <summary>
        /// Calculate the second moment of area relatively each axis of new coordinate systems and 
        /// the product second moment of area relatively both axis
        /// </summary>
        /// <param name="x1">Wedge left bottom coordinate</param>
        /// <param name="h1">Wedge left height</param>
        /// <param name="x2">Wedge right bottom coordinate</param>
        /// <param name="h2">Wedge right height</param>
        /// <param name="originWedge">Placement of the wedge</param>
        /// <param name="alpha">Wedge angle</param>
        /// <param name="radius">Pipe radius</param>
        /// <param name="origin">Pipe axis coordinate system placement</param>
        /// <param name="xVector">X vector of new pipe axis coordinate system</param>
        /// <param name="freeSurface">Free surface of new pipe axis coordinate system</param>
        /// <param name="transform">Transformation for local pipe axis coordinate system to the one which was given</param>
        /// <param name="result">Integration result</param>
        private static void CalculateFreeSurfaceAreaSeondMoment(
            double x1,
            double h1,
            double x2,
            double h2,
            Point3D originWedge,
            double alpha,
            double radius,
            Point3D origin,
            Vector3D xVector,
            Plane freeSurface,
            PipeCoordinateTransform transform,
            VolumeIntegrationResult result)
        {
            // A zero reference axis gives no in-plane frame, so the moments are left unset.
            if (xVector.Length == 0)
            {
                return;
            }

            var first = new Point3D(x1, h1, 0);
            var second = new Point3D(x2, h2, 0);

            // Transform the object from (x,h) to (x,y) new coordinate system
            var firstTransformed = GetTransformedCenter(first, x1, originWedge, alpha);
            var secondTransformed = GetTransformedCenter(second, x1, originWedge, alpha);

            // Reverse transform the object 
            var firstReversed = transform.ReverseTransform(firstTransformed);
            var secondReversed = transform.ReverseTransform(secondTransformed);

            // If both points coincide, there is no line on the free surface
            if (firstReversed.DistanceTo(secondReversed) < 1e-10)
            {
                return;
            }

            var vec = freeSurface.Normal;
            vec.Normalize();
            var nx = xVector;
            nx.Normalize();
            var nz = Vector3D.CrossProduct(freeSurface.Normal, nx);
            nz.Normalize();

            // Rotation matrix into the free surface coordinate system
            var rotMatrix = PipeCoordinateTransform.GetRotationMatrix(xVector, vec);

            // Transform the points into the free surface coordinate system
            var first1 = Vector3D.Multiply(firstReversed - origin, rotMatrix);
            var second2 = Vector3D.Multiply(secondReversed - origin, rotMatrix);

            // Make an object to have the function to work with it, on the plane the line will be strait one
            var firstNew = new Point3D(first1.X, first1.Y, first1.Z);
            var secondNew = new Point3D(second2.X, second2.Y, second2.Z);

            nx.Normalize();
            nz.Normalize();

            // Finding the normal vector for the strait line object on the free surface, W is y component of the line origin on the global coordinate system
            var alpha1 = Math.PI / 2.0 + System.Math.Atan2(secondNew.Y - firstNew.Y, secondNew.X - firstNew.X);
            var v = new Vector(Math.Cos(alpha1), Math.Sin(alpha1));
            // w is always zero here, so each (l − w) term is just the line length l.
            var w = 0.0d;
            var l = secondNew.DistanceTo(firstNew);

            // Constant for integration
            var c1 = (secondNew.X - firstNew.X) / (l - w);
            var q1 = v.X;
            var c2 = firstNew.X - (w / (l - w) * (secondNew.X - firstNew.X));
            var c3 = (secondNew.Y - firstNew.Y) / (l - w);
            var q2 = v.Y;
            var c4 = firstNew.Y - (w / (l - w) * (secondNew.Y - firstNew.Y));

            // A sloped wedge integrates over height with the dry-surface formula. A level wedge,
            // with equal heights, uses the constant-chord strip formula.
            if (Math.Abs(h1 - h2) > 1e-10)
            {
                // Plane z axis multiplier
                var wz0 = 1.0 / Math.Sin(Math.Atan2(h2 - h1, x2 - x1));

                // Plane constant
                var yz0 = ((radius - h1) * wz0) + w;

                // Calculate the moment
                result.SecondMomentOfAreaX = SecondMomentFormulas(radius, h1, h2, c1, q1, c2, c1, q1, c2, wz0, yz0);

                // Calculate the moment
                result.SecondMomentOfAreaY = SecondMomentFormulas(radius, h1, h2, c3, q2, c4, c3, q2, c4, wz0, yz0);

                // Calculate the product moment
                result.SecondMomentOfAreaXY = SecondMomentFormulas(radius, h1, h2, c1, q1, c2, c3, q2, c4, wz0, yz0);
            }
            else
            {
                // X axis moment of inertia
                result.SecondMomentOfAreaX = SecondMomentFormulas(radius, h1, w, l, c1, q1, c2, c1, q1, c2);

                // Y axis moment of inertia
                result.SecondMomentOfAreaY = SecondMomentFormulas(radius, h1, w, l, c3, q2, c4, c3, q2, c4);

                // Product moment of inertia
                result.SecondMomentOfAreaXY = SecondMomentFormulas(radius, h1, w, l, c1, q1, c2, c3, q2, c4);
            }
        }

        /// <summary>
        /// Transform the point of the global coordinate system to the pipe axis coordinate system with given rotation
        /// parameters
        /// </summary>
        /// <param name="center">Point to be transformed</param>
        /// <param name="x1">Length between point(0,0) and point(x1,0)</param>
        /// <param name="originPoint">The point of the origin of local coordinate system</param>
        /// <param name="alpha">Angle of rotation of the local coordinate system</param>
        /// <returns>Center of the wedge in new coordinate system</returns>
        private static Point3D GetTransformedCenter(Point3D center, double x1, Point3D originPoint, double alpha)
        {
            Point3D toReturn;
            toReturn = default(Point3D);
            // The point is first expressed as a polar offset from (x1, 0) and then rotated by
            // alpha about originPoint. For example, with x1=0, alpha=π/2 and the point (1,0), it
            // ends at originPoint + (0,1).
            var beta = Math.Atan2(center.Y, center.X - x1);
            var l = Math.Sqrt(Math.Pow(center.X - x1, 2) + Math.Pow(center.Y, 2));
            toReturn.X = originPoint.X + l * Math.Cos(alpha + beta);
            toReturn.Y = originPoint.Y + l * Math.Sin(alpha + beta);
            toReturn.Z = 0;
            return toReturn;
        }

        /// <summary>
        /// Validates the correctness of cutted circle parameters
        /// </summary>
        /// <param name="h">Height</param>
        /// <param name="r">Radius</param>
        /// <returns>True, if the circle is correct; false, if it is not correct</returns>
        private static bool ValidateCuttedCircle(double h, double r)
        {
            bool ret = true;
            // A valid cut height lies in [0, 2r] with r > 0. Outside this range the area functions
            // return 0.
            if (r <= 0)
            {
                ret = false;
            }
            else if (h < 0)
            {
                ret = false;
            }
            else if (h > (2 * r))
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Gets the square of cutted circle
        /// </summary>
        /// <param name="height">Height of cutted part of the circle</param>
        /// <param name="radius">Radius of the circle</param>
        /// <returns>Square of cutted circle</returns>
        public static double GetCuttedCircleArea(double height, double radius)
        {
            double toReturn = 0;

            if (ValidateCuttedCircle(height, radius))
            {
                double p1 = height - radius;
                double p2 = Math.Pow(radius, 2);
                double p3 = Math.Pow(p1, 2);

                // A height of 2r is the full disc. This also keeps the Acos argument from going
                // past 1.
                if (height >= (2 * radius))
                {
                    toReturn = Math.PI * p2;
                }
                else
                {
                    double p4 = Math.Acos(p1 / radius);
                    // The result is the full disc minus the circular segment above the cut:
                    // r²·acos((h−r)/r) − (h−r)·sqrt(r²−(h−r)²). For example, h=r gives πr²/2.
                    toReturn = (Math.PI * p2) - ((p4 * p2) - (p1 * Math.Sqrt(p2 - p3)));
                }
            }

            return toReturn;
        }

        /// <summary>
        /// Gets the y coordinate of cutted circle square center
        /// </summary>
        /// <param name="height">Height of cutted circle square</param>
        /// <param name="radius">Radius of the circle</param>
        /// <returns>The y coordinate of circle square center</returns>
        public static double GetCutCircleAreaCenter(double height, double radius)
        {
            double area = GetCuttedCircleArea(height, radius);
            
            // Avoid division by zero
            if (area.Equals(0))
            {
                return 0;
            }

            // This is the antiderivative of y times the chord over the circle. Differencing it
            // from the bottom (z = −r) gives the first moment about the bottom of the circle.
            Func<double, double, double> calcHII = (z, a) => (2 * ((-1.0 / 3.0) * Math.Sqrt(Math.Pow(Math.Pow(a, 2) - Math.Pow(z, 2), 3)))) + (a * ((z * Math.Sqrt(Math.Pow(a, 2) - Math.Pow(z, 2))) + (Math.Pow(a, 2) * Math.Asin(z / a))));

            double rightHand = calcHII(height - radius, radius) - calcHII(-radius, radius);

            double result = rightHand / area;

            return result;
        }

        /// <summary>
        /// Calculates volume of wedge of the pipe (wedge - part of the pipe bounded by two heights and length)
        /// </summary>
        /// <param name="x1">Start x coordinate of the wedge</param>
        /// <param name="h1">Wedge height 1</param>
        /// <param name="x2">End x coordinate of the wedge</param>
        /// <param name="h2">Wedge height 2</param>
        /// <param name="r">Pipe radius</param>
        /// <param name="volume">Volume of the wedge</param>
        /// <param name="center">Center of the wedge</param>
        private static void GetWedgeVolumeAndCenter(double x1, double h1, double x2, double h2, double r, ref double volume, ref Point3D center)
        {
            center.Z = 0;

            // Equal end heights mean the section is constant along the length, so the volume is
            // the segment area times the length and the X centre is the midpoint.
            if (AreEqual(h1, h2))
            {
                volume = GetCuttedCircleArea(h1, r) * (x2 - x1);
                center.X = (x1 + x2) / 2;
                center.Y = GetCutCircleAreaCenter(h1, r);
                return;
            }

            volume = WedgeVolume(x1, h1, x2, h2, r);

            // If volume is zero, than the y-center is the middle of wedge heights
            if (AreEqual(volume, 0))
            {
                center.X = (x1 + x2) / 2;
                center.Y = (h1 + h2) / 2;
                return;
            }

            var xIntegral = WedgeVolumeHIntegral(x1, h1, x2, h2, r);

            var yIntegral = WedgeVolumeXIntegral(x1, h1, x2, h2, r, volume);

            // The names are crossed over: the "X" integral gives the centre along the axis and the
            // "H" integral gives the height.
            center.X = yIntegral / volume;
            center.Y = xIntegral / volume;
        }

        /// <summary>
        /// Calculates x-integral for wedge of the pipe
        /// </summary>
        /// <param name="x1">Start x coordinate of the wedge</param>
        /// <param name="h1">Wedge height 1</param>
        /// <param name="x2">End x coordinate of the wedge</param>
        /// <param name="h2">Wedge height 2</param>
        /// <param name="r">Pipe radius</param>
        /// <param name="volume">Volume of the wedge</param>
        /// <returns>X-integral for wedge of the pipe</returns>
        private static double WedgeVolumeXIntegral(double x1, double h1, double x2, double h2, double r, double volume)
        {
            var r2 = Math.Pow(r, 2);
            var h12 = Math.Pow(h1, 2);
            var h22 = Math.Pow(h2, 2);

            Func<double, double, double> calcp1 = (z, a) => -Math.Pow(a, 2) * (((Math.Pow(z, 2) / 2) - (Math.Pow(a, 2) / 4)) * Math.Acos(z / a) - ((z / 4) * (Math.Sqrt((a - z) * (a + z)))));
            var p1 = calcp1(h2 - r, r) - calcp1(h1 - r, r);

            Func<double, double, double> calcp2 = (z, a) => -(Math.Pow(a, 3)) * ((z * Math.Acos(z / a)) - Math.Sqrt((a - z) * (a + z)));
            var p2 = calcp2(h2 - r, r) - calcp2(h1 - r, r);

            Func<double, double, double> calcp3 = (z, a) => (z / 8) * (((2 * Math.Pow(z, 2)) - (Math.Pow(a, 2))) * (Math.Sqrt((a - z) * (a + z)))) + ((Math.Pow(a, 4) / 8) * Math.Asin(z / a));
            var p3 = calcp3(h2 - r, r) - calcp3(h1 - r, r);

            Func<double, double, double> calcp4 = (z, a) => -(a * Math.Sqrt(Math.Pow(((a - z) * (a + z)), 3)) / 3);
            var p4 = calcp4(h2 - r, r) - calcp4(h1 - r, r);

            var p5 = ((Math.PI / 2) * r2) * (h22 - h12);
            // p6 and the last term describe the height as linear in x, with h(x) running from h1
            // to h2 over [x1, x2]. Because of this, h1 == h2 must not reach this code, and callers
            // check it first.
            var p6 = (x2 - x1) * ((p1 + p2 + p3 + p4 + p5) / (h2 - h1));
            var xIntegrali = ((x2 - x1) * (p6 / (h2 - h1))) + (((h2 * x1) - (h1 * x2)) / (h2 - h1) * volume);

            return xIntegrali;
        }

        /// <summary>
        /// Calculates pipe wedge volume
        /// </summary>
        /// <param name="x1">Start x coordinate of the wedge</param>
        /// <param name="h1">Wedge height 1</param>
        /// <param name="x2">End x coordinate of the wedge</param>
        /// <param name="h2">Wedge height 2</param>
        /// <param name="r">Pipe radius</param>
        /// <returns>Wedge volume</returns>
        private static double WedgeVolume(double x1, double h1, double x2, double h2, double r)
        {
            var r2 = Math.Pow(r, 2);
            // half is the full cylinder volume πr²·length. half1 and half2 subtract the dry part,
            // using the mean of the section area over the height range.
            var half = (x2 - x1) * Math.PI * r2;

            Func<double, double, double> calcHalf1 = (z, a) => -Math.Pow(a, 2) * z * Math.Acos(z / a);
            var half1 = (x2 - x1) * ((calcHalf1(h2 - r, r) - calcHalf1(h1 - r, r)) / (h2 - h1));

            Func<double, double, double> calcHalf2 = (h, a) => Math.Pow(a, 2) * Math.Sqrt((2 * h * r) - (h * h)) - (h * ((2 * a) - h) * Math.Sqrt(h * ((2 * a) - h)) / 3);
            var half2 = (x2 - x1) * ((calcHalf2(h2, r) - calcHalf2(h1, r)) / (h2 - h1));
            var alpha = half + half1 + half2;
            return alpha;
        }

        /// <summary>
        /// Calculates h-center integral for wedge of the pipe
        /// </summary>
        /// <param name="x1">Start x coordinate of the wedge</param>
        /// <param name="h1">Wedge height 1</param>
        /// <param name="x2">End x coordinate of the wedge</param>
        /// <param name="h2">Wedge height 2</param>
        /// <param name="r">Pipe radius</param>
        /// <returns>H-center integral</returns>
        private static double WedgeVolumeHIntegral(double x1, double h1, double x2, double h2, double r)
        {
            var r3 = Math.Pow(r, 3);

            Func<double, double, double> calcp1 = (z, a) => z / 8.0 * ((5.0 * Math.Pow(a, 2.0)) - (2.0 * Math.Pow(z, 2.0))) * Math.Sqrt((a - z) * (a + z)) + (3.0 / 8.0 * Math.Pow(a, 4.0)) * Math.Asin(z / a);

            var p1 = -(2.0 / 3.0 * (x2 - x1) * ((calcp1(h2 - r, r) - calcp1(h1 - r, r)) / (h2 - h1)));

            Func<double, double, double> calcp2 = (z, a) => (-1.0 / 3.0 * Math.Sqrt(Math.Pow(((a - z) * (a + z)), 3)));
            var p2 = r * (x2 - x1) * ((calcp2(h2 - r, r) - calcp2(h1 - r, r)) / (h2 - h1));

            Func<double, double, double> calcp3 = (z, a) => z * Math.Asin(z / a) + Math.Sqrt((a - z) * (a + z));

            var p3 = (x2 - x1) * r3 * ((calcp3(h2 - r, r) - calcp3(h1 - r, r)) / (h2 - h1));
            var p4 = ((Math.PI / 2.0) * r3) * (x2 - x1);
            var hIntegral = p1 + p2 + p3 + p4;
            return hIntegral;
        }

        /// <summary>
        /// Returns true, if two values are the same, and false, if they are not equal.
        /// </summary>
        /// <param name="ha">value 1</param>
        /// <param name="hb">value 2</param>
        /// <returns>
        /// Returns true, if two values are the same, and false, if they are not equal.
        /// </returns>
        private static bool AreEqual(double ha, double hb)
        {
            // Values within 1e-10 of each other count as equal, the same tolerance the
            // second-moment code uses to tell a level wedge from a sloped one.
            return Math.Abs(ha - hb) <= 1e-10;
        }

        /// <summary>
        /// Wedge flotation area
        /// </summary>
        /// <param name="x1">Start x coordinate of the wedge</param>
        /// <param name="h1">Wedge height 1</param>
        /// <param name="x2">End x coordinate of the wedge</param>
        /// <param name="h2">Wedge height 2</param>
        /// <param name="r">Pipe radius</param>
        /// <param name="area">Flotation area of pipe wedge</param>
        /// <param name="center">Center of flotation area</param>
        private static void GetWedgeFlotationAreaAndCenter(double x1, double h1, double x2, double h2, double r, ref double area, ref Point3D center)
        {
            if (AreEqual(h1, h2))
            {
                // Flotation area for cylinder over axis
                var length = 2 * Math.Sqrt(Math.Pow(r, 2) - Math.Pow(h1 - r, 2));
                area = length * (x2 - x1);
                // The X centre here is half the length measured from x1's origin and is not
                // shifted by x1. Callers in this file pass x1 = 0.
                center.X = (x2 - x1) / 2;
                center.Y = h1;

                return;
            }

            // Now: h1 <> h2 
            Func<double, double, double> calcFlotation = (z, a) => (z * Math.Sqrt((Math.Pow(a, 2) - Math.Pow(z, 2))) + (Math.Pow(a, 2) * Math.Asin(z / a)));
            // p1 is the slant length per unit of height, which stretches the chord integral over
            // height into an area on the sloped cut.
            var p1 = Math.Sqrt(Math.Pow(h2 - h1, 2) + Math.Pow(x2 - x1, 2)) / (h2 - h1);
            area = p1 * (calcFlotation(h2 - r, r) - calcFlotation(h1 - r, r));

            Func<double, double, double> calcF2 = (z, a) => (-(a + z) * (a - z) * Math.Sqrt((a + z) * (a - z)) / 3.0);
            var p3 = r * area + (2 * p1 * (calcF2(h2 - r, r) - calcF2(h1 - r, r)));
            var p4 = ((x1 * h2) - (x2 * h1)) / (h2 - h1);
            var p5 = (x2 - x1) / (h2 - h1);
            var p6 = (p4 * area) + (p5 * p3);

            // Avoid division by zero
            if (area > 0)
            {
                center.X = p6 / area;
                center.Y = p3 / area;
            }
            else
            {
                center.X = 0;
                center.Y = 0;
            }
        }

        /// <summary>
        /// The pipe coordinate transform.
        /// </summary>
        private class PipeCoordinateTransform
        {
            public Point3D AxisPoint1 { get; private set; }
         
            public Point3D AxisPoint2 { get; private set; }

            public Plane CuttingPlane { get; private set; }
         
            public Point3D TransferredPoint1 { get; private set; }
          
            public Point3D TransferredPoint2 { get; private set; }
         
            public Matrix3D RotationMatrix { get; private set; }
          
            public Vector3D TranslationVector { get; private set; }

            /// <summary>
            /// The inverse is the transpose, which is valid because the matrix holds orthonormal
            /// axes. Only the 3×3 block is copied.
            /// </summary>
            public Matrix3D ReverseRotationMatrix
            {
                get
                {
                    Matrix3D reverse;
                    reverse = default(Matrix3D);
                    reverse.M11 = RotationMatrix.M11;
                    reverse.M12 = RotationMatrix.M21;
                    reverse.M13 = RotationMatrix.M31;
                    reverse.M21 = RotationMatrix.M12;
                    reverse.M22 = RotationMatrix.M22;
                    reverse.M23 = RotationMatrix.M32;
                    reverse.M31 = RotationMatrix.M13;
                    reverse.M32 = RotationMatrix.M23;
                    reverse.M33 = RotationMatrix.M33;

                    return reverse;
                }
            }

            public PipeCoordinateTransform(Point3D point1, Point3D point2, Plane plane)
            {
                AxisPoint1 = point1;
                AxisPoint2 = point2;
                CuttingPlane = plane;
                Initialize();
            }

            /// <summary>
            /// Calculates 3D Rotation matrix from 2 orts: vecX and vecZ.
            ///     Third ort in resulting transform is calculated as: vecY = vecZ x vecX.
            /// </summary>
            /// <param name="vectorX">
            /// Ort axis X in new basis.
            /// </param>
            /// <param name="vectorZ">
            /// Ort axis Z in new basis.
            /// </param>
            /// <returns>
            /// Rotation matrix which puts global system inside local found by given orts in parameters.
            /// </returns>
            public static Matrix3D GetRotationMatrix(Vector3D vectorX, Vector3D vectorZ)
            {
                // Normalize vectors
                vectorX.Normalize();
                // Normalising local copies lets callers pass vectors of any length. A zero vector
                // would give an undefined basis.
                vectorZ.Normalize();

                // VectorYAxis - cross product Z x X
                var vectorYAxis = Vector3D.CrossProduct(vectorZ, vectorX);

                // X, Y, Z axis
                var axisX = new Vector3D(1, 0, 0);
                var axisY = new Vector3D(0, 1, 0);
                var axisZ = new Vector3D(0, 0, 1);

                // Calculate dot products for all combinations
                var xax = Vector3D.DotProduct(vectorX, axisX);
                var xay = Vector3D.DotProduct(vectorX, axisY);
                var xaz = Vector3D.DotProduct(vectorX, axisZ);

                var yax = Vector3D.DotProduct(vectorYAxis, axisX);
                var yay = Vector3D.DotProduct(vectorYAxis, axisY);
                var yaz = Vector3D.DotProduct(vectorYAxis, axisZ);

                var zax = Vector3D.DotProduct(vectorZ, axisX);
                var zay = Vector3D.DotProduct(vectorZ, axisY);
                var zaz = Vector3D.DotProduct(vectorZ, axisZ);

                // Create rotation matrix
                var rotationMatrix = new Matrix3D(xax, yax, zax, 0, xay, yay, zay, 0, xaz, yaz, zaz, 0, 0, 0, 0, 0);
                return rotationMatrix;
            }

            /// <summary>
            /// Transform point from global system to axis coordinate system.
            /// </summary>
            /// <param name="pointOriginal">
            /// Point to be transformed.
            /// </param>
            /// <returns>
            /// Point in local axis coordinate system.
            /// </returns>
            public Point3D Transform(Point3D pointOriginal)
            {
                // A translation is applied before the rotation. ReverseTransform undoes these
                // steps in the opposite order.
                var translated = pointOriginal - this.TranslationVector;
                var translatedVector = new Vector3D(translated.X, translated.Y, translated.Z);
                var transformed = Vector3D.Multiply(translatedVector, this.RotationMatrix);
                return new Point3D(transformed.X, transformed.Y, transformed.Z);
            }

            /// <summary>
            /// Reverse transform of global system.
            /// </summary>
            /// <param name="pointNew">
            /// Point in local axis coordinate system.
            /// </param>
            /// <returns>
            /// Point returned to global space.
            /// </returns>
            public Point3D ReverseTransform(Point3D pointNew)
            {
                var pointNewVector = new Vector3D(pointNew.X, pointNew.Y, pointNew.Z);
                var translatedVector = this.TranslationVector + Vector3D.Multiply(pointNewVector, this.ReverseRotationMatrix);
                return new Point3D(translatedVector.X, translatedVector.Y, translatedVector.Z);
            }

            /// <summary>
            /// Initializes object with 2 points defining axis and plane as cutting surface.
            /// </summary>
            private void Initialize()
            {
                // Sort points so, that first axis point is a point closer to the cutting plane
                this.SwapAxisPoints();

                // General idea is to use projected points as new points of axis, but using same angle (if axis is cutted)
                var axisProjection1 = this.CuttingPlane.GetProjectedPoint(this.AxisPoint1);
                var axisProjection2 = this.CuttingPlane.GetProjectedPoint(this.AxisPoint2);

                var vectorAxis = axisProjection2 - axisProjection1;
                
                // If the projected points are very close to each other, than VectorAxis is close to the dot, 
                // and it will bring numerical errors - might give the same direction as VectorZAxis, and even the point 1 and point2
                // So, if the points are very close to each other, than we find another axis then
                if (axisProjection1.DistanceTo(axisProjection2) < 1e-6)
                {
                    var perpendicular = this.CuttingPlane.Normal;

                    // The shifted vector must not be parallel to the plane normal,
                    // so add the normal's length to one of its zero coordinates
                    if (perpendicular.X == 0)
                    {
                        perpendicular.X = perpendicular.X + perpendicular.Length;
                    }
                    else if (perpendicular.Y == 0)
                    {
                        perpendicular.Y = perpendicular.Y + perpendicular.Length;
                    }
                    else
                    {
                        perpendicular.Z = perpendicular.Z + perpendicular.Length;
                    }
                    
                    // New axis proection
                    vectorAxis = this.CuttingPlane.GetProjectedPoint(this.AxisPoint1 + perpendicular) - axisProjection1;
                }

                vectorAxis.Normalize();
                var vectorZAxis = this.CuttingPlane.Normal;
                // The local Z axis is set to vectorAxis × normal, so the normal becomes the local
                // Y axis. Heights in Calculate are therefore the Y coordinates.
                var vectorYAxis = Vector3D.CrossProduct(vectorAxis, vectorZAxis);
                this.RotationMatrix = GetRotationMatrix(vectorAxis, vectorYAxis);
                this.TranslationVector = new Vector3D(axisProjection1.X, axisProjection1.Y, axisProjection1.Z);
                this.TransferredPoint1 = this.Transform(this.AxisPoint1);
                this.TransferredPoint2 = this.Transform(this.AxisPoint2);
            }

            /// <summary>
            /// Swaps the points accords to distance from them to the cutting plane.
            /// </summary>
            private void SwapAxisPoints()
            {
                double distance1 = 0;
                double distance2 = 0;
                Point3D newPoint;
                
                // These distances decide the order of the points. With equal distances the points
                // keep their given order.
                distance1 = this.CuttingPlane.DistanceTo(this.AxisPoint1);
                distance2 = this.CuttingPlane.DistanceTo(this.AxisPoint2);

                if (distance1 > distance2)
                {
                    newPoint = new Point3D(this.AxisPoint1.X, this.AxisPoint1.Y, this.AxisPoint1.Z);
                    this.AxisPoint1 = this.AxisPoint2;
                    this.AxisPoint2 = newPoint;
                }
            }
        }
    }
}
