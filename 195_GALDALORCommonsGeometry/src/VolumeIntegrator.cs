/*
 * Integrates a triangle mesh by pairing each triangle with one reference point and summing signed
 * tetrahedron volumes, first moments, optional mass and inertia, and optional thickness
 * corrections. When a plane is given, each triangle is first clipped by TriangleHelper.PlaneSplit,
 * and the cut segments feed the area, center of area and second moment of the section. Integrate
 * picks one of two paths. The sequential path runs IntegratePart over all triangles. The parallel
 * path splits the triangles into one contiguous range per processor and merges the partial results
 * in AggregateResult. IntegratePart returns raw weighted sums, and both paths divide these by
 * volume and area to give centers.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALDALOR.Sesam.Commons.Geometry.Evaluation
{
    using GALDALOR.Commons.Geometry;
    using OBBEBEX.One.Geometry;
    /// <summary>
    /// Accepts TriangularMesh3D meshes to do integration calculations
    /// </summary>
    public class VolumeIntegrator : IVolumeIntegrator
    {
        /// <summary>
        /// Lazily filled cache for GetBounds; Rect3D.Empty marks it as not yet computed.
        /// </summary>
        private Rect3D bounds = Rect3D.Empty;

        /// <summary>
        /// TriangleTags is indexed by triangle number when triangle results are logged, so it needs
        /// one entry per mesh triangle.
        /// </summary>
        public VolumeIntegrator(Triangulation triangulation, bool parallelize)
            : this(triangulation.Mesh, parallelize)
        {
            this.TriangleTags = triangulation.TriangleTags;
        }

        /// <summary>
        /// With this constructor TriangleTags stays null, and logged triangle results get null
        /// tags.
        /// </summary>
        public VolumeIntegrator(TriangularMesh3D mesh, bool parallelize)
        {
            this.Mesh = mesh;
            this.Parallelize = parallelize;
        }

        public TriangularMesh3D Mesh { get; private set; }
        public bool Parallelize { get; private set; }
        public IList<object> TriangleTags { get; private set; }

        /// <summary>
        /// The mesh bounds are computed on the first call and reused; if the mesh returns Empty
        /// bounds, they are recomputed on every call.
        /// </summary>
        public Rect3D GetBounds()
        {
            if (this.bounds.IsEmpty)
            {
                this.bounds = Mesh.GetBounds();
            }
            return this.bounds;
        }

        /// <summary>
        /// A null plane means the whole mesh is integrated without clipping, with
        /// CenterOfIntegration as the tetrahedron apex.
        /// </summary>
        public VolumeIntegrationResult Integrate(OrientedPlane plane, VolumeIntegrationOptions options)
        {
            if (!this.Parallelize)
            {
                return this.IntegrateSequential(plane, options);
            }
            return this.IntegrateParallel(plane, options);
        }

        private VolumeIntegrationResult IntegrateSequential(OrientedPlane plane, VolumeIntegrationOptions options)
        {
            // TriangleIndices holds three corner indices per triangle, so a 30-entry array gives
            // 10 triangles.
            int triangleCount = this.Mesh.TriangleIndices.Length / 3;
            VolumeIntegrationResult volumeIntegratorResult = IntegratePart(plane, options, 0, triangleCount);

            double area = volumeIntegratorResult.Area;
            double volume = volumeIntegratorResult.Volume;
            // IntegratePart returns the sum of centroid times volume, so dividing by the total
            // volume gives the centroid. For example, volumes 1 and 3 with centroid x of 0 and 4
            // sum to 12, and 12 / 4 gives x = 3. A zero total volume gives Undefined instead of
            // dividing.
            volumeIntegratorResult.CenterOfVolume = volume != 0 ? new Point3D(volumeIntegratorResult.CenterOfVolume.x / volume,
                    volumeIntegratorResult.CenterOfVolume.y / volume,
                    volumeIntegratorResult.CenterOfVolume.z / volume) : Point3D.Undefined;

            volumeIntegratorResult.CenterOfArea = area != 0 ? new Point3D(volumeIntegratorResult.CenterOfArea.x / area,
                    volumeIntegratorResult.CenterOfArea.y / area,
                    volumeIntegratorResult.CenterOfArea.z / area) : Point3D.Undefined;

            return volumeIntegratorResult;
        }

        private VolumeIntegrationResult IntegrateParallel(OrientedPlane plane, VolumeIntegrationOptions options)
        {
            // One part per processor; each task writes only its own slot of partResults.
            int processors = Environment.ProcessorCount;
            VolumeIntegrationResult[] partResults = new VolumeIntegrationResult[processors];

            TriangularMesh3D mesh = this.Mesh;

            int triangleCount = mesh.TriangleCount();
            // The first extraTriangles parts take one extra triangle. For example, 10 triangles on
            // 4 processors gives extra 2 and 2 per part, so the ranges are [0,3), [3,6), [6,8) and
            // [8,10). With fewer triangles than processors, the later parts get empty ranges and
            // add nothing.
            int extraTriangles = triangleCount % processors;
            int trianglesPerPart = triangleCount / processors;

            Parallel.For(0, processors, (i) =>
            {
                int n;
                int firstTriangleInclusive;

                if (i < extraTriangles)
                {
                    n = trianglesPerPart + 1;
                    firstTriangleInclusive = i * n;
                }
                else
                {
                    n = trianglesPerPart;
                    firstTriangleInclusive = i * trianglesPerPart + extraTriangles;
                }

                int lastTriangleExclusive = firstTriangleInclusive + n;
                // Argument checks inside IntegratePart run on the worker threads, so on this path
                // they surface wrapped in the AggregateException thrown by Parallel.For.
                partResults[i] = this.IntegratePart(plane, options, firstTriangleInclusive, lastTriangleExclusive);
            });

            return this.AggregateResult(options, partResults);
        }

        /// <summary>
        /// Sums the raw per-part sums and divides by the totals only once at the end. Dividing each
        /// part first would lose the weighting by each part's volume and area.
        /// </summary>
        private VolumeIntegrationResult AggregateResult(VolumeIntegrationOptions options, VolumeIntegrationResult[] partResults)
        {
            Point3D centerOfVolume = Point3D.Origin;
            Point3D centerOfArea = Point3D.Origin;
            double area = 0;
            double volume = 0;
            double mass = 0;

            double Ix = 0;
            double Iy = 0;
            double Iz = 0;
            double Ixy = 0;
            double Ixz = 0;
            double Iyz = 0;

            double[,] secondMomentOfArea = new double[2, 2];
            double[,] momentOfInertia = new double[3, 3];

            bool calculateSecondMoment = options.CalculateSecondMoment;
            bool calculateMass = options.CalculateMass;
            bool calculateArea = options.CalculateArea;
            bool logTriangleResults = options.LogTriangleResults;
            List<VolumeIntegrationResult.TriangleResult> triangleResult = new List<VolumeIntegrationResult.TriangleResult>();
            Rect3D boundsOfIntegratedVolume = Rect3D.Empty;
            bool calculateBoundsOfIntegratedVolume = options.CalculateBoundsOfIntegratedVolume;
            Rectangle boundsOfPlaneIntersection = Rectangle.Empty;
            bool calculateBoundsOfPlaneIntersection = options.CalculateBoundsOfPlaneIntersection;

            int i = 0;
            for (int le = partResults.Length; i < le; i++)
            {
                VolumeIntegrationResult volumeIntegratorResult = partResults[i];

                double vt = volumeIntegratorResult.Volume;

                // Do the centers in a way that makes use of the relative sizes of the numbers to handle
                // case where coordinate value is exactly zero
                if (!Point3D.IsUndefined(volumeIntegratorResult.CenterOfVolume))
                {
                    centerOfVolume.X = centerOfVolume.X + volumeIntegratorResult.CenterOfVolume.X;
                    centerOfVolume.Y = centerOfVolume.Y + volumeIntegratorResult.CenterOfVolume.Y;
                    centerOfVolume.Z = centerOfVolume.Z + volumeIntegratorResult.CenterOfVolume.Z;
                }
                volume += vt;

                // With CalculateArea off, area stays 0 and centerOfArea stays at Origin rather
                // than Undefined.
                if (calculateArea)
                {
                    double at = volumeIntegratorResult.Area;

                    // Do the centers in a way that makes use of the relative sizes of the numbers to handle
                    // case where coordinate value is exactly zero
                    if (!Point3D.IsUndefined(volumeIntegratorResult.CenterOfArea))
                    {
                        centerOfArea.X = centerOfArea.X + volumeIntegratorResult.CenterOfArea.X;
                        centerOfArea.Y = centerOfArea.Y + volumeIntegratorResult.CenterOfArea.Y;
                        centerOfArea.Z = centerOfArea.Z + volumeIntegratorResult.CenterOfArea.Z;
                    }
                    area += at;
                }

                // Mass is summed whatever the options say; parts that did not compute it
                // contribute 0.
                mass += volumeIntegratorResult.Mass;

                // Only [0,0], [0,1] and [1,1] are summed; [1,0] is mirrored from [0,1] after the
                // loop.
                if (calculateSecondMoment)
                {
                    secondMomentOfArea[0, 0] += volumeIntegratorResult.SecondMomentOfArea[0, 0];
                    secondMomentOfArea[0, 1] += volumeIntegratorResult.SecondMomentOfArea[0, 1];
                    secondMomentOfArea[1, 1] += volumeIntegratorResult.SecondMomentOfArea[1, 1];
                }

                // The inertia values are gathered through the named properties, and the full
                // symmetric matrix is rebuilt from them after the loop.
                if (calculateMass)
                {
                    Ix += volumeIntegratorResult.Ix;
                    Iy += volumeIntegratorResult.Iy;
                    Iz += volumeIntegratorResult.Iz;
                    Ixy += volumeIntegratorResult.Ixy;
                    Ixz += volumeIntegratorResult.Ixz;
                    Iyz += volumeIntegratorResult.Iyz;
                }

                if (logTriangleResults)
                {
                    triangleResult.AddRange(volumeIntegratorResult.TriangleResults);
                }

                if (calculateBoundsOfIntegratedVolume)
                {
                    Rect3D.Union(ref boundsOfIntegratedVolume, volumeIntegratorResult.BoundsOfIntegratedVolume);
                }

                if (calculateBoundsOfPlaneIntersection)
                {
                    Rectangle.Union(ref boundsOfPlaneIntersection, volumeIntegratorResult.BoundsOfPlaneIntersection);
                }
            }

            if (calculateSecondMoment)
            {
                secondMomentOfArea[1, 0] = secondMomentOfArea[0, 1];
            }

            // A zero total volume gives an Undefined center instead of a division by zero.
            Point3D center = volume != 0 ? new Point3D(centerOfVolume.X / volume, centerOfVolume.Y / volume, centerOfVolume.Z / volume) : Point3D.Undefined;

            if (calculateArea)
            {
                if (area == 0)
                {
                    centerOfArea = Point3D.Undefined;
                }
                else
                {
                    centerOfArea.x = centerOfArea.x / area;
                    centerOfArea.y = centerOfArea.y / area;
                    centerOfArea.z = centerOfArea.z / area;
                }
            }

            if (calculateMass)
            {
                momentOfInertia[0, 0] = Ix;
                momentOfInertia[1, 1] = Iy;
                momentOfInertia[2, 2] = Iz;
                momentOfInertia[1, 0] = momentOfInertia[0, 1] = Ixy;
                momentOfInertia[2, 0] = momentOfInertia[0, 2] = Ixz;
                momentOfInertia[2, 1] = momentOfInertia[1, 2] = Iyz;
            }

            // The new result starts from the options' center of integration; the triangle list is
            // added below only when logging is on.
            VolumeIntegrationResult result = new VolumeIntegrationResult(options.CenterOfIntegration)
            {
                Area = area,
                CenterOfVolume = center,
                CenterOfArea = centerOfArea,
                SecondMomentOfArea = secondMomentOfArea,
                Volume = volume,
                MomentOfInertia = momentOfInertia,
                Mass = mass,
                BoundsOfIntegratedVolume =  boundsOfIntegratedVolume,
                BoundsOfPlaneIntersection = boundsOfPlaneIntersection
            };

            if (logTriangleResults)
            {
                result.TriangleResults.AddRange(triangleResult);
            }

            return result;
        }

        /// <summary>
        /// Integrates the triangles in [firstTriangleInclusive, lastTriangleExclusive).
        /// CenterOfVolume and CenterOfArea in its result are unnormalized sums (Σ centroid·volume
        /// and Σ area·centroid), which callers must divide.
        /// </summary>
        private VolumeIntegrationResult IntegratePart(OrientedPlane plane, VolumeIntegrationOptions options, int firstTriangleInclusive, int lastTriangleExclusive)
        {
            if (this.Mesh == null)
            {
                throw new InvalidOperationException("Mesh is not specified.");
            }

            Rect3D boundsOfIntegratedVolume = Rect3D.Empty;
            Rectangle boundsOfPlaneIntersection = Rectangle.Empty;

            // The transform is used only to put points into global coordinates for the two bounds;
            // all integrals use the mesh's own coordinates.
            Matrix3D transform = plane != null ? plane.InputToGlobal : Matrix3D.Identity;
            bool logTriangleResults = options.LogTriangleResults;
            double density = options.Density;

            TriangularMesh3D mesh = this.Mesh;
            Point3D origin = options.CenterOfIntegration;
            bool calculateArea = options.CalculateArea;
            bool calculateSecondMoment = options.CalculateSecondMoment;
            bool calculateMass = options.CalculateMass;
            bool calculateBoundsOfIntegratedVolume = options.CalculateBoundsOfIntegratedVolume;
            bool calculateBoundsOfPlaneIntersection = options.CalculateBoundsOfPlaneIntersection;
            // Thickness correction needs both the option and a NodeThickness array on the mesh.
            bool correctSurfaceThickness = options.CorrectForSurfaceThickness && this.Mesh.NodeThickness != null;

            // These checks depend only on the options, so every part of a parallel run fails the
            // same way.
            if (calculateSecondMoment && Point3D.IsUndefined(options.CenterOfIntegration))
                throw new ArgumentException("Center of moments is not specified. It must be specified in order to calculate second moment of area");

            if (calculateMass && Point3D.IsUndefined(options.CenterOfIntegration))
                throw new ArgumentException("Center of moments is not specified. It must be specified in order to calculate the moment of inertia");

            // Only NaN counts as unspecified; any other density, including 0, is accepted.
            if (calculateMass && double.IsNaN(options.Density))
                throw new ArgumentException("Density is not specified. It must be specified in order to calculate the moment of inertia");

            double area = 0;
            Point3D weightedCenterOfArea = new Point3D(); // Not weighted really, will be in the end, this is weighted with Area: SUM(triangleArea * (x,y,z)) = Area * (xCenter, yCenter, zCenter)

            double[,] secondMomentOfArea = new double[2, 2];
            double[,] momentOfInertia = new double[3, 3];

            Vector3D planeNormal = Vector3D.Undefined;
            Point3D planeOrigin = Point3D.Undefined;
            Point3D planePosition = Point3D.Undefined;
            if (plane != null)
            {
                planeNormal = plane.Normal;
                // Rejects normals whose squared length differs from 1 by more than 1e-12, because
                // the area and projection formulas below assume a unit normal.
                if (Math.Abs(planeNormal.LengthSquared - 1) > 1e-12)
                {
                    throw new ArgumentException("Plane normal is not normalized.");
                }

                var bounds = this.GetBounds();
                // The on-plane tolerance scales with the largest bounding-box side; a mesh 100
                // units across uses 1e-6.
                var maxSize = Math.Max(bounds.SizeX, Math.Max(bounds.SizeY, bounds.SizeZ));

                // If the center of integration lies on the plane, it serves both as the
                // tetrahedron apex and as the reference for the second moment. Otherwise the
                // plane's own position is the apex.
                if (plane.Plane.IsPointInPlane(origin, 1e-8 * maxSize))
                {
                    planePosition = planeOrigin = origin;
                }
                else
                {
                    planePosition = plane.Position;
                    if (calculateSecondMoment)
                    {
                        // Projects the center onto the plane along the normal. For example, normal
                        // (0,0,1), plane position (0,0,5) and center (1,2,0) give a dot product of
                        // 5, so the projection is (1,2,5).
                        planeOrigin = origin + Vector3D.DotProduct(planeNormal, planePosition - origin) * planeNormal;
                    }
                }
            }
            else
            {
                // Without a plane, the center of integration is the apex of every tetrahedron.
                planePosition = origin;
            }

            // Each triangle forms a tetrahedron with this point. For a closed, consistently
            // oriented mesh, the signed volumes sum to the enclosed volume whatever apex is
            // chosen.
            double Ox = planePosition.x;
            double Oy = planePosition.y;
            double Oz = planePosition.z;

            double volume = 0.0;
            double mass = 0.0;
            double Ix = 0.0;
            double Iy = 0.0;
            double Iz = 0.0;
            double Ixy = 0.0;
            double Ixz = 0.0;
            double Iyz = 0.0;

            // Running sums of tetrahedron centroid times signed volume, later divided by the
            // volume.
            double Vxg = 0.0;
            double Vyg = 0.0;
            double Vzg = 0.0;

            // Offset into TriangleIndices of the first corner of the range's first triangle; it
            // advances by 3 per triangle.
            int i = firstTriangleInclusive * 3;
            Point3D[] positions = mesh.Positions;
            int[] indices = mesh.TriangleIndices;
            double[] nodeThickness = mesh.NodeThickness;

            List<VolumeIntegrationResult.TriangleResult> triangleResult = logTriangleResults ? new List<VolumeIntegrationResult.TriangleResult>() : null;
            Point3D[] splitSegments = null;

            // One split context per call, overwritten for each triangle, so parallel parts never
            // share one.
            TriangleHelper.PlaneSplitContext planeSplitCtx = new TriangleHelper.PlaneSplitContext(planeNormal, planePosition);

            for (int trIdx = firstTriangleInclusive; trIdx < lastTriangleExclusive; trIdx++)
            {
                Point3D[] points = null;
                int splitFractions = 0;

                // Keeps the offset of this triangle's first corner before i advances.
                // NodeThickness is read at the same offsets as TriangleIndices, so it holds one
                // value per triangle corner.
                int j = i;

                double thickness1 = 0, thickness2 = 0, thickness3 = 0;
                if (correctSurfaceThickness)
                {
                    thickness1 = nodeThickness[j];
                    thickness2 = nodeThickness[j + 1];
                    thickness3 = nodeThickness[j + 2];
                }

                Point3D p1, p2, p3;

                int nrTriangles;
                if (plane != null)
                {
                    p1 = positions[indices[i++]];
                    p2 = positions[indices[i++]];
                    p3 = positions[indices[i++]];

                    planeSplitCtx.p0x = p1.x;
                    planeSplitCtx.p0y = p1.y;
                    planeSplitCtx.p0z = p1.z;

                    planeSplitCtx.p1x = p2.x;
                    planeSplitCtx.p1y = p2.y;
                    planeSplitCtx.p1z = p2.z;

                    planeSplitCtx.p2x = p3.x;
                    planeSplitCtx.p2y = p3.y;
                    planeSplitCtx.p2z = p3.z;

                    // The split may give several triangles kept on one side of the plane; their
                    // corners come back three per triangle in points.
                    nrTriangles = TriangleHelper.PlaneSplit(planeSplitCtx);
                    var splitResult = planeSplitCtx.Result;

                    if (splitResult.IsTriangleChanged)
                    {
                        points = splitResult.GetSplitTrianglesFast(planeSplitCtx, nrTriangles);
                        // A single clipped triangle replaces the original corners, and its
                        // thicknesses are interpolated from the three original corner values.
                        if (nrTriangles == 1)
                        {
                            p1 = points[0];
                            p2 = points[1];
                            p3 = points[2];

                            if (correctSurfaceThickness)
                            {
                                var thicknessValues = splitResult.GetNodeValues(nodeThickness[j], nodeThickness[j + 1], nodeThickness[j + 2]);
                                thickness1 = thicknessValues[0];
                                thickness2 = thicknessValues[1];
                                thickness3 = thicknessValues[2];
                            }
                        }
                    }

                    // Cut segments are fetched only when area or second moment is wanted;
                    // splitFractions stays 0 otherwise, which also skips the section steps at the
                    // end of the loop.
                    if (calculateArea || calculateSecondMoment)
                    {
                        splitFractions = splitResult.NumberOfSegmentFractions;
                        if (splitFractions > 0)
                        {
                            splitSegments = splitResult.GetSplitSegmentsFast(planeSplitCtx);
                        }
                    }
                }
                else
                {
                    p1 = positions[indices[i++]];
                    p2 = positions[indices[i++]];
                    p3 = positions[indices[i++]];

                    nrTriangles = 1;
                }

                // Without a plane every triangle takes this branch. With a plane, 0 kept triangles
                // run the loop below zero times, so that triangle adds nothing.
                if (nrTriangles == 1)
                {
                    if (calculateBoundsOfIntegratedVolume)
                    {
                        Rect3D.Union(ref boundsOfIntegratedVolume, transform.Transform(p1));
                        Rect3D.Union(ref boundsOfIntegratedVolume, transform.Transform(p2));
                        Rect3D.Union(ref boundsOfIntegratedVolume, transform.Transform(p3));
                    }

                    // Only corners of single-triangle results whose global Z is within 1e-8 of
                    // zero widen the plane-intersection bounds.
                    if (calculateBoundsOfPlaneIntersection)
                    {
                        Point3D p1g = transform.Transform(p1);
                        Point3D p2g = transform.Transform(p2);
                        Point3D p3g = transform.Transform(p3);

                        if (Math.Abs(p1g.Z) < 1e-8)
                        {
                            Rectangle.Union(ref boundsOfPlaneIntersection, new Point(p1g.X, p1g.Y));
                        }

                        if (Math.Abs(p2g.Z) < 1e-8)
                        {
                            Rectangle.Union(ref boundsOfPlaneIntersection, new Point(p2g.X, p2g.Y));
                        }

                        if (Math.Abs(p3g.Z) < 1e-8)
                        {
                            Rectangle.Union(ref boundsOfPlaneIntersection, new Point(p3g.X, p3g.Y));
                        }
                    }

                    // Shifted coordinates for solving order issues, better numeric precision
                    double v1x = p1.x - Ox;
                    double v1y = p1.y - Oy;
                    double v1z = p1.z - Oz;

                    double v2x = p2.x - Ox;
                    double v2y = p2.y - Oy;
                    double v2z = p2.z - Oz;

                    double v3x = p3.x - Ox;
                    double v3y = p3.y - Oy;
                    double v3z = p3.z - Oz;

                    // Signed tetrahedron volume as one sixth of the triple product v1·(v2×v3). For
                    // example, corners (1,0,0), (0,1,0), (0,0,1) with the apex at the origin give
                    // 1/6. Reversing the triangle winding flips the sign.
                    double tVol = (v1z * (v2x * v3y - v2y * v3x) + v1y * (v2z * v3x - v2x * v3z) + v1x * (v2y * v3z - v2z * v3y)) * (1.0 / 6.0);

                    volume += tVol;

                    // A tetrahedron's centroid is the mean of its four vertices: the three corners
                    // plus the apex.
                    double triCenterX = (p1.x + p2.x + p3.x + Ox) * .25;
                    double triCenterY = (p1.y + p2.y + p3.y + Oy) * .25;
                    double triCenterZ = (p1.z + p2.z + p3.z + Oz) * .25;

                    Vxg += triCenterX * tVol;
                    Vyg += triCenterY * tVol;
                    Vzg += triCenterZ * tVol;

                    if (logTriangleResults)
                    {
                        object tag = TriangleTags != null ? TriangleTags[trIdx] : null;
                        Point3D center = new Point3D(triCenterX, triCenterY, triCenterZ);
                        triangleResult.Add(new VolumeIntegrationResult.TriangleResult(p1, p2, p3, center, tag, tVol));
                    }


                    if (calculateMass)
                    {
                        mass += tVol * density;
                        // Inertia contributions are taken about planePosition, which is the plane
                        // position rather than the center of integration when that center is off
                        // the plane.
                        Ix += density * TetrahedronHelper.Ixx(p1, p2, p3, planePosition);
                        Iy += density * TetrahedronHelper.Iyy(p1, p2, p3, planePosition);
                        Iz += density * TetrahedronHelper.Izz(p1, p2, p3, planePosition);
                        Ixy += density * TetrahedronHelper.Ixy(p1, p2, p3, planePosition);
                        Ixz += density * TetrahedronHelper.Ixz(p1, p2, p3, planePosition);
                        Iyz += density * TetrahedronHelper.Iyz(p1, p2, p3, planePosition);
                    }

                    if (correctSurfaceThickness)
                    {
                        // Cross product length is twice the triangle area, so area2 here is twice
                        // the triangle area.
                        Vector3D normalVec = Vector3D.CrossProduct(p2 - p1, p3 - p1);
                        // CorrectOppositeSideOfSurface flips the sign of the thickness volume.
                        int signOfNormal = options.CorrectOppositeSideOfSurface ? -1 : 1;
                        double area2 = signOfNormal * normalVec.Length;
                        normalVec.Normalize();
                        // Adds triangle area times mean corner thickness. For example, area2 = 2
                        // (area 1) with each thickness 0.3 gives (1/6)·2·0.9 = 0.3. This volume is
                        // not added to mass.
                        double deltaVol = (1.0 / 6.0) * area2 * (thickness1 + thickness2 + thickness3);
                        volume += deltaVol;
                        
                        // Another system of calculating moments. Can't add mass here, thus need to do this differently
                        double dSum = thickness1 * thickness1 + thickness2 * thickness2 + thickness3 * thickness3 + thickness1 * thickness2 + thickness1 * thickness3 + thickness2 * thickness3;
                        // Each corner is weighted by twice the sum of all thicknesses with its own
                        // counted twice, so equal thicknesses t give 8t each. dSum scales the
                        // shift along the unit normal.
                        double dDistance1 = 2 * (2 * thickness1 + thickness2 + thickness3);
                        double dDistance2 = 2 * (thickness1 + 2 * thickness2 + thickness3);
                        double dDistance3 = 2 * (thickness1 + thickness2 + 2 * thickness3);
                        double factor = area2 * (1.0 / 48.0);
                        Vxg += (dDistance1 * p1.x + dDistance2 * p2.x + dDistance3 * p3.x + normalVec.x * dSum) * factor;
                        Vyg += (dDistance1 * p1.y + dDistance2 * p2.y + dDistance3 * p3.y + normalVec.y * dSum) * factor;
                        Vzg += (dDistance1 * p1.z + dDistance2 * p2.z + dDistance3 * p3.z + normalVec.z * dSum) * factor;
                    }
                }
                else
                {
                    // k walks points three at a time, one sub-triangle per step; each sub-triangle
                    // is integrated like the single-triangle branch.
                    for (int k = 0, m = 0; m < nrTriangles; m++)
                    {
                        p1 = points[k];
                        p2 = points[k + 1];
                        p3 = points[k + 2];

                        // Here it is simple enough to calculate boundsOfIntegratedVolume. 
                        // In case of integrating with plane, only points inside plane exists in p1, p2 and p3, so no
                        // fancy calculation of intersection points is needed
                        if (calculateBoundsOfIntegratedVolume)
                        {
                            Rect3D.Union(ref boundsOfIntegratedVolume, transform.Transform(p1));
                            Rect3D.Union(ref boundsOfIntegratedVolume, transform.Transform(p2));
                            Rect3D.Union(ref boundsOfIntegratedVolume, transform.Transform(p3));
                        }


                        // Shifted coordinates for solving order issues, better numeric precision
                        double v1x = p1.x - Ox;
                        double v1y = p1.y - Oy;
                        double v1z = p1.z - Oz;

                        double v2x = p2.x - Ox;
                        double v2y = p2.y - Oy;
                        double v2z = p2.z - Oz;

                        double v3x = p3.x - Ox;
                        double v3y = p3.y - Oy;
                        double v3z = p3.z - Oz;

                        double tVol = (v1z * (v2x * v3y - v2y * v3x) + v1y * (v2z * v3x - v2x * v3z) + v1x * (v2y * v3z - v2z * v3y)) * (1.0 / 6.0);
                        volume += tVol;

                        double triCenterx = (p1.x + p2.x + p3.x + Ox) * .25;
                        double triCentery = (p1.y + p2.y + p3.y + Oy) * .25;
                        double triCenterz = (p1.z + p2.z + p3.z + Oz) * .25;

                        if (logTriangleResults)
                        {
                            object tag = TriangleTags != null ? TriangleTags[trIdx] : null;
                            Point3D center = new Point3D(triCenterx, triCentery, triCenterz);
                            triangleResult.Add(new VolumeIntegrationResult.TriangleResult(p1, p2, p3, center, tag, tVol));
                        }

                        Vxg += triCenterx * tVol;
                        Vyg += triCentery * tVol;
                        Vzg += triCenterz * tVol;

                        if (calculateMass)
                        {
                            mass += tVol * density;
                            Ix += density * TetrahedronHelper.Ixx(p1, p2, p3, planePosition);
                            Iy += density * TetrahedronHelper.Iyy(p1, p2, p3, planePosition);
                            Iz += density * TetrahedronHelper.Izz(p1, p2, p3, planePosition);
                            Ixy += density * TetrahedronHelper.Ixy(p1, p2, p3, planePosition);
                            Ixz += density * TetrahedronHelper.Ixz(p1, p2, p3, planePosition);
                            Iyz += density * TetrahedronHelper.Iyz(p1, p2, p3, planePosition);
                        }

                        if (correctSurfaceThickness)
                        {
                            // The interpolated thickness values are laid out like points, so
                            // indices k to k+2 belong to the current sub-triangle.
                            double[] newThickness = planeSplitCtx.Result.GetNodeValues(nodeThickness[j], nodeThickness[j + 1], nodeThickness[j + 2]);
                            thickness1 = newThickness[k];
                            thickness2 = newThickness[k + 1];
                            thickness3 = newThickness[k + 2];

                            Vector3D normalVec = Vector3D.CrossProduct(p2 - p1, p3 - p1);
                            int signOfNormal = options.CorrectOppositeSideOfSurface ? -1 : 1;
                            double area2 = signOfNormal * normalVec.Length;
                            normalVec.Normalize();
                            double deltaVol = (1.0 / 6.0) * area2 * (thickness1 + thickness2 + thickness3);
                            volume += deltaVol;

                            double dSum = thickness1 * thickness1 + thickness2 * thickness2 + thickness3 * thickness3 + thickness1 * thickness2 + thickness1 * thickness3 + thickness2 * thickness3;
                            double dDistance1 = 2 * (2 * thickness1 + thickness2 + thickness3);
                            double dDistance2 = 2 * (thickness1 + 2 * thickness2 + thickness3);
                            double dDistance3 = 2 * (thickness1 + thickness2 + 2 * thickness3);
                            double factor = area2 * (1.0 / 48.0);
                            Vxg += (dDistance1 * p1.x + dDistance2 * p2.x + dDistance3 * p3.x + normalVec.x * dSum) * factor;
                            Vyg += (dDistance1 * p1.y + dDistance2 * p2.y + dDistance3 * p3.y + normalVec.y * dSum) * factor;
                            Vzg += (dDistance1 * p1.z + dDistance2 * p2.z + dDistance3 * p3.z + normalVec.z * dSum) * factor;
                        }
                        k += 3;
                    }
                }

                // Only the first cut segment of a triangle is used. The segment and planePosition
                // span a triangle whose area is projected onto the normal. For example, with the
                // plane position at the origin, normal (0,0,1) and segment (1,0,0)–(0,1,0), the
                // area is 0.5. Summed over the closed cut, these signed areas give the section
                // area.
                if (calculateArea && splitFractions > 0)
                {
                    var vAS = 0.5 * Vector3D.DotProduct(planeNormal, Vector3D.CrossProduct(splitSegments[0] - planePosition, splitSegments[1] - planePosition));

                    area += vAS;

                    // The centroid of that triangle is the mean of its three points; multiplied by
                    // the signed area, it builds the unnormalized center of area.
                    var vASg = new Point3D((Ox + splitSegments[0].x + splitSegments[1].x) * (1.0 / 3.0), (Oy + splitSegments[0].y + splitSegments[1].y) * (1.0 / 3.0), (Oz + splitSegments[0].z + splitSegments[1].z) * (1.0 / 3.0));

                    weightedCenterOfArea.x = weightedCenterOfArea.x + vAS * vASg.x;
                    weightedCenterOfArea.y = weightedCenterOfArea.y + vAS * vASg.y;
                    weightedCenterOfArea.z = weightedCenterOfArea.z + vAS * vASg.z;
                }

                if (calculateSecondMoment && splitFractions > 0)
                {
                    double secondMomentOfAreaX, secondMomentOfAreaXY, secondMomentOfAreaY;
                    // The segment's contribution is measured against planeOrigin, the center of
                    // integration projected onto the plane; [1,0] is filled by symmetry after the
                    // loop.
                    TriangularMesh3DHelper.GetSecondMomentOfAreaTensor(plane, planeOrigin, splitSegments[0], splitSegments[1], out secondMomentOfAreaX, out secondMomentOfAreaXY, out secondMomentOfAreaY);
                    secondMomentOfArea[0, 0] += secondMomentOfAreaX;
                    secondMomentOfArea[0, 1] += secondMomentOfAreaXY;
                    secondMomentOfArea[1, 1] += secondMomentOfAreaY;
                }
            }
            if (calculateSecondMoment)
            {
                secondMomentOfArea[1, 0] = secondMomentOfArea[0, 1];
            }

            if (calculateMass)
            {
                momentOfInertia[0, 0] = Ix;
                momentOfInertia[1, 1] = Iy;
                momentOfInertia[2, 2] = Iz;
                momentOfInertia[1, 0] = momentOfInertia[0, 1] = Ixy;
                momentOfInertia[2, 0] = momentOfInertia[0, 2] = Ixz;
                momentOfInertia[2, 1] = momentOfInertia[1, 2] = Iyz;
            }

            // CenterOfVolume and CenterOfArea carry raw weighted sums here; IntegrateSequential or
            // AggregateResult divides them by volume and area.
            var result = new VolumeIntegrationResult(options.CenterOfIntegration)
            {
                Area = area,
                CenterOfVolume = new Point3D(Vxg, Vyg, Vzg),
                CenterOfArea = weightedCenterOfArea,
                SecondMomentOfArea = secondMomentOfArea,
                Volume = volume,
                MomentOfInertia = momentOfInertia,
                Mass = mass,
                BoundsOfIntegratedVolume = boundsOfIntegratedVolume,
                BoundsOfPlaneIntersection = boundsOfPlaneIntersection
            };

            if (logTriangleResults)
            {
                result.TriangleResults.AddRange(triangleResult);
            }

            return result;
        }
    }
}
