using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry.Model;



namespace GALDALOR.Commons.SurfaceGeometry
{
    [Serializable]
   
    public class PlaneObject : Surface
    {
        readonly object simplePlaneLock = new object();

        public EnumPlaneType PlaneType { get; set; }

        public EnumIntersectPlane Axis { get; set; }

        private PointObject _p1;
        public PointObject P1
        {
            get { return _p1; }
            set { _p1 = value; }
        }

        private PointObject _p2;
        public PointObject P2
        {
            get { return _p2; }
            set { _p2 = value; }
        }

        private PointObject _p3;
        public PointObject P3
        {
            get { return _p3; }
            set { _p3 = value; }
        }

        public Vector3DS Normal { get; set; }

        public double Value { get; set; }

        public EnumIntersectAsign IntersectAsign { get; set; }

        private ProjectionPlane _plane;

        public ProjectionPlane Plane
        {
            get
            {
                // The lock makes the lazy build happen once under concurrent reads.
                // SetPlaneAfterOpenFile and Prepare write _plane without taking the lock.
                lock (simplePlaneLock)
                {
                    if (_plane == null)
                    {
                        // GetPlane calls SetP1P2P3, so the first read of Plane can overwrite
                        // P1..P3 and throw on an invalid plane.
                        _plane = new ProjectionPlane(GetPlane());
                    }

                    return _plane;
                }
            }
        }

        public void SetPlaneAfterOpenFile(ProjectionPlane plane)
        {
            _plane = plane;
        }

        private Curve _boundaryCurve;

        public Curve BoundaryCurve
        {
            get { return _boundaryCurve; }
            set { _boundaryCurve = value; }
        }



        public Point3DS? MinPoint { private get; set; }
        public Point3DS? MaxPoint { private get; set; }


        public Point3DS? GetMinPoint()
        {
            return this.MinPoint;
        }

        public Point3DS? GetMaxPoint()
        {
            return this.MaxPoint;
        }

        public PlaneObject()
        {

        }

        public PlaneObject(PlaneObject planeObj)
        {
            this.BoundaryCurve = planeObj.BoundaryCurve;
            this.PlaneType = planeObj.PlaneType;
            this.P1 = planeObj.P1;
            this.P2 = planeObj.P2;
            this.P3 = planeObj.P3;
            this.Axis = planeObj.Axis;
            this.Value = planeObj.Value;
            // The normal is copied only for point-normal planes, so for other kinds a stale normal
            // cannot override the normal computed from the points. Points and curve are shared
            // references, not copies.
            if (planeObj.PlaneType == EnumPlaneType.PointNormal)
            {
                this.Normal = planeObj.Normal;
            }
        }

        //Construct PlaneObject from Face
        public PlaneObject(Face face)
        {
            if (face == null)
                return;

            Name = face.Name + "plane";
            var curve = new Curve
            {
                Name = face.Name + "RestrictedPlaneBoundaryCurve",
                CurvePlane = EnumProjection.XYZ,
                ProjectionPlane = EnumProjection.XYZ,
                DoSortCurvePoints = false
            };

            if (face.CoEdges.Count > 0)
            {
                for (int i = 0; i < face.CoEdges.Count; i++)
                {
                    SCoEdge coEdge = face.CoEdges[i];
                    CurvePoint cpToAdd;
                    AddStartCurvePointToBoundaryCurve(coEdge, curve, i == 0, out cpToAdd);

                    // A straight edge gets a zero direction marked Free at both ends, so tangents
                    // taken from the edge's curve do not constrain the boundary.
                    bool straightCurveSegmentEdge =
                        coEdge.Edge.IsEdgeStraight(); //Fixed edge direction problem when edge is straight.
                    if (straightCurveSegmentEdge)
                    {
                        cpToAdd.DirectionOut = new Vector3DS();
                        cpToAdd.AngleOutCode = EnumAngleCode.Free;
                    }
                    else
                    {
                        CurvePoint curvePointEdgeStart = coEdge.GetStartPoint();
                        if (curvePointEdgeStart != null)
                        {
                            var direction = coEdge.Reversed
                                ? curvePointEdgeStart.DirectionIn
                                : curvePointEdgeStart.DirectionOut;
                            // For a reversed coedge, the opposite-side direction is taken and then
                            // negated, so the tangent follows the loop rather than the edge.
                            if (coEdge.Reversed) direction = new Vector3DS(-direction.X, -direction.Y, -direction.Z);
                            cpToAdd.DirectionOut = direction;
                            cpToAdd.AngleOutCode = EnumAngleCode.Free;
                        }

                        var geometryPointsForEdge = new List<CurvePoint>();
                        // The interior points of the edge are added between the start and end
                        // points of each coedge, which keeps the boundary in loop order.
                        coEdge.GetGeometry(geometryPointsForEdge, skipEndPoints: false);
                        curve.AddCurvePoints(geometryPointsForEdge);
                    }

                    CurvePoint cpToAddAtEnd;
                    // The last coedge's end point takes the first point's incoming settings, so
                    // the loop closes with matching continuity.
                    AddEndCurvePointToBoundaryCurve(coEdge, curve, i == face.CoEdges.Count - 1, out cpToAddAtEnd);

                    //Restrict last line segment normal to the precending curve direction  
                    if (straightCurveSegmentEdge)
                    {
                        cpToAddAtEnd.DirectionIn = new Vector3DS();
                        cpToAddAtEnd.AngleInCode = EnumAngleCode.Free;
                    }
                    else
                    {
                        CurvePoint curvePointEdgeEnd = coEdge.GetEndPoint();
                        if (curvePointEdgeEnd != null)
                        {
                            var direction = coEdge.Reversed
                                ? curvePointEdgeEnd.DirectionOut
                                : curvePointEdgeEnd.DirectionIn;
                            if (coEdge.Reversed) direction = new Vector3DS(-direction.X, -direction.Y, -direction.Z);
                            cpToAddAtEnd.DirectionIn = direction;
                            cpToAddAtEnd.AngleInCode = EnumAngleCode.Free;
                        }
                    }


                }
            }
            else
            {
                if (face.Geometry is SurfaceTrimmedPatch trimmedPatch)
                {
                    List<Point3D> boundaryCurve = trimmedPatch.GetBoundaryCurve();
                    if (boundaryCurve.Count > 0)
                    {
                        foreach (Point3D point3D in boundaryCurve)
                        {
                            var curvePoint = new CurvePoint(point3D)
                            {
                                AngleInCode = EnumAngleCode.Free,
                                AngleOutCode = EnumAngleCode.Free
                            };
                            curve.AddCurvePoint(curvePoint);
                        }
                    }
                    else
                    {
                        this.PlaneType = EnumPlaneType.PointNormal;
                        // A trimmed patch with no boundary points becomes an unbounded
                        // point-normal plane taken at the middle of its parameter range. It
                        // returns early, without a face, a boundary or a cached plane.
                        this.Normal = (Vector3DS)((trimmedPatch)).GetNormal(face.Geometry.UMid, face.Geometry.VMid);
                        this.SetP1(((trimmedPatch)).GetPoint3D(face.Geometry.UMid, face.Geometry.VMid));
                        return;
                    }


                }
            }

            if (this.Faces.Count == 0)
            {
                this.Faces.Add(face);
            }

            curve.CreateCurveSegments();
            this.BoundaryCurve = curve;
            this.PlaneType = EnumPlaneType.ClosedPlaneCurve;
            // The plane is built from the points sampled off the boundary, and every boundary
            // point is then projected onto it. Segments are created again afterwards, because
            // projection moves the points that the first segments were built from.
            this._plane = new ProjectionPlane(GetPlane());
            // Each projection touches only its own point, which allows the parallel loop.
            Parallel.ForEach(curve.CurvePoints, (cp) => { _plane.Project(cp); });
            curve.CreateCurveSegments();
        }


        /// <summary>
        /// Adds a CurvePoint to the CoEdge.Start point to the specified boundary curve based on the CoEdge direction and whether the current CoEdge is the first one.
        /// Currently a CoEdge's start and end points do not have any direction information (we rely on a CoEdge's Reverse flag for this information at meshing time). Therefore this method gives "direction information" to the start and end
        /// points of the CoEdges so that we don't have to do this when tracing out the boundary curves.
        /// </summary>
        /// <param name="coEdge"></param>
        /// <param name="bCur"></param>
        /// <param name="isFirstCoEdge"></param>
        /// <param name="cp">The added curve point. (If a curve point wasn't added, this will equal null.)</param>
        private void AddStartCurvePointToBoundaryCurve(SCoEdge coEdge, Curve bCur, bool isFirstCoEdge, out CurvePoint cp)
        {
            CurvePoint curvePointEdgeStart = (coEdge.Start.GetTolerantVertexReferences()
                    .FirstOrDefault(vr => vr.CurveReference.Curve == coEdge.Edge.Curve))
                ?.Point;

            cp = null;
            if (curvePointEdgeStart != null)
            {
                if (isFirstCoEdge) //first curve point - need to create a new one
                {
                    cp = new CurvePoint(curvePointEdgeStart);
                    if (coEdge.Reversed)
                    {
                        cp.SwapDirectionsInOut();
                    }

                    bCur.AddCurvePoint(cp);
                }
                else //Not first CurvePoint, so the direction wasn't already set in the end point - copy end point settings into previous curve point
                {
                    // The end point of the previous coedge is reused instead of adding a
                    // duplicate, so each joint between coedges appears only once in the curve.
                    cp = bCur.CurvePoints[bCur.CurvePoints.Count - 1];
                    if (coEdge.Reversed)
                    {
                        curvePointEdgeStart = new CurvePoint(curvePointEdgeStart);
                        curvePointEdgeStart.SwapDirectionsInOut();
                    }

                    //Update the direction of the previous curvepoint according to the direction of the start point of the current coEdge.
                    cp.AngleOutCode = curvePointEdgeStart.AngleOutCode;
                    cp.AngleOut = curvePointEdgeStart.AngleOut;
                    cp.DirectionOut = curvePointEdgeStart.DirectionOut;

                    //For points initially defined by a curve, we know that the boundary is made up of a number of 
                    //edges, but that CoEdges along an edge do not have tangents set. However we now know the directions
                    //of the edges (mentioned in the code above) and can use this to set up code for the CoEdges/curvepoints
                    //E.g. Layered surface: we know each edge is restricted, but doesn't have its tangent set.
                    //     The edge that is joined to the adjacent edge forms the join to 2x points with angle out and angle in = G0.
                    //     We have the directions above and then we can distinguish this case from a line segment and then mark them as free. This would be quite a common scenario - and is silly to require tangents when the curve is already composed of discrete edges. (also saves maintenance alignment)
                    if ((cp.AngleInCode == EnumAngleCode.G0 || cp.AngleOutCode == EnumAngleCode.G0) &&
                        cp.DirectionOut.LengthSquared > 0 && (cp.DirectionIn.LengthSquared > 0 ||
                                                              cp.AngleInCode == EnumAngleCode.Free) && (
                            cp.AngleInCode == EnumAngleCode.Free ||
                            Vector3D.AngleBetween((Vector3D)cp.DirectionIn, (Vector3D)cp.DirectionOut) > 0.0001))
                    {
                        if (cp.AngleInCode == EnumAngleCode.G0)
                        {
                            cp.AngleInCode = EnumAngleCode.Free;
                        }

                        if (cp.AngleOutCode == EnumAngleCode.G0)
                        {
                            cp.AngleOutCode = EnumAngleCode.Free;
                        }
                    }
                }
            }
            else
            {
                //Fix the start point of the first edge
                if (isFirstCoEdge)
                {
                    // With no matching vertex reference, a bare point marked Free is added only
                    // for the first coedge. Later coedges rely on the previous end point.
                    cp = new CurvePoint(coEdge.GetStartPoint().Point3D)
                    {
                        AngleInCode = EnumAngleCode.Free,
                        AngleOutCode = EnumAngleCode.Free
                    };
                    bCur.AddCurvePoint(cp);
                }
            }
        }

        /// <summary>
        /// Adds a CurvePoint to the CoEdge.End point to the specified boundary curve based on the CoEdge direction and whether it is the last CoEdge. 
        /// NB: Start the sequence at the first point from the first edge rather than the last point from the second to the last edge because there are generally more edges than points in real models and if we started with the last point we would typically have points added to curves #1 to last-1 and then we would add a point to curve #0 last.
        /// This would mean we would only have a point at mid-span halfway through the loop rather than at the break between the first edge and the last edge..
        /// Currently a CoEdge's start and end points do not have any direction information (we rely on a CoEdge's Reverse flag for this information at meshing time). Therefore this method gives "direction information" to the start and end
        /// points of the CoEdges so that we don't have to do this when tracing out the boundary curves.
        /// </summary>
        /// <param name="coEdge"></param>
        /// <param name="curve"></param>
        /// <param name="isLastCoEdge"></param>
        /// <param name="cp">The added curve point. (If a curve point wasn't added, this will equal null.)</param>
        private void AddEndCurvePointToBoundaryCurve(SCoEdge coEdge, Curve curve, bool isLastCoEdge, out CurvePoint cp)
        {
            CurvePoint curvePointEdgeEnd = (coEdge.End.GetTolerantVertexReferences()
                    .FirstOrDefault(vr => vr.CurveReference.Curve == coEdge.Edge.Curve))
                ?.Point;
            cp = null;

            if (curvePointEdgeEnd != null)
            {
                if (isLastCoEdge) //Last coedge (and therefore last CP) on loop. We add this cp to Curve[0] and the "start" cp has already been created!
                {
                    CurvePoint cpStart = curve.CurvePoints[0]; //The start CP already contains direction information

                    cp = new CurvePoint(curvePointEdgeEnd);
                    if (coEdge.Reversed)
                    {
                        cp.SwapDirectionsInOut();
                    }


                    // The closing point's outgoing code copies the start point's incoming code,
                    // and its outgoing direction copies its own incoming direction. This makes the
                    // joint at the loop's seam consistent.
                    cp.AngleOutCode = cpStart.AngleInCode;
                    cp.AngleOut = cp.AngleIn;
                    cp.DirectionOut = cp.DirectionIn;

                    //For points initially defined by a curve, we know that the boundary is made up of a number of 
                    //edges, but that CoEdges along an edge do not have tangents set. However we now know the directions
                    //of the edges (mentioned in the code above) and can use this to set up code for the CoEdges/curvepoints
                    if (cp.AngleInCode == EnumAngleCode.G0 || cp.AngleOutCode == EnumAngleCode.G0)
                    {
                        if (cp.DirectionOut.LengthSquared > 0 && cp.DirectionIn.LengthSquared > 0 && Vector3D.AngleBetween((Vector3D)cp.DirectionIn, (Vector3D)cp.DirectionOut) > 0.0001)
                        {
                            if (cp.AngleInCode == EnumAngleCode.G0)
                            {
                                cp.AngleInCode = EnumAngleCode.Free;
                            }
                            if (cp.AngleOutCode == EnumAngleCode.G0)
                            {
                                cp.AngleOutCode = EnumAngleCode.Free;
                            }
                        }
                    }

                    curve.AddCurvePoint(cp);
                }
                else
                {
                    cp = new CurvePoint(curvePointEdgeEnd);
                    if (coEdge.Reversed)
                    {
                        cp.SwapDirectionsInOut();
                    }

                    curve.AddCurvePoint(cp);
                }
            }
            else
            {
                //Fix the end point of the other edge
                cp = new CurvePoint(coEdge.GetEndPoint().Point3D)
                {
                    AngleInCode = EnumAngleCode.Free,
                    AngleOutCode = EnumAngleCode.Free
                };
                curve.AddCurvePoint(cp);
            }
        }


        /// <summary>
        /// Create PlaneObject from IntersectPlane enumeration
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="value"></param>
        public PlaneObject(EnumIntersectPlane axis, double value)
        {
            PlaneType = EnumPlaneType.IntersectAxis;
            Axis = axis;
            Value = value;
        }

        public PlaneObject(EnumCoordinate axis, double value)
        {
            PlaneType = EnumPlaneType.IntersectAxis;
            Axis = axis.ToEnumIntersectPlane();
            Value = value;
        }

        public PlaneObject(Point3D p1, Point3D p2, Point3D p3)
        {
            PlaneType = EnumPlaneType.ThreePoint;
            P1 = new PointObject(p1);
            P2 = new PointObject(p2);
            P3 = new PointObject(p3);
        }

        public PlaneObject(PointObject p1, PointObject p2, PointObject p3)
        {
            PlaneType = EnumPlaneType.ThreePoint;
            P1 = p1;
            P2 = p2;
            P3 = p3;
        }

        public PlaneObject(PointObject point, Vector3D normal)
        {
            PlaneType = EnumPlaneType.PointNormal;
            P1 = point;
            Normal = (Vector3DS)normal;
        }

        public override BoundingBox GetBoundingBox()
        {
            BoundingBox boundingBox = new BoundingBox();
            boundingBox.Reset();

            // A boundary curve sets the box exactly. Without one, the box comes from the
            // referenced curves. With neither, a fixed ±1000 extent is used, flattened to the
            // plane's coordinate when the plane is aligned to an axis.
            if (BoundaryCurve != null)
            {
                foreach (CurvePoint curvePoint in BoundaryCurve.CurvePoints)
                {
                    boundingBox.Update(curvePoint.X, curvePoint.Y, curvePoint.Z, curvePoint.X, curvePoint.Y,
                        curvePoint.Z);
                }

                return boundingBox;
            }

            if (CurveReferences.Count > 0)
            {
                foreach (CurveReference curveReference in CurveReferences)
                {
                    foreach (CurvePoint curvePoint in curveReference.Curve.CurvePoints)
                    {
                        boundingBox.Update(curvePoint.X, curvePoint.Y, curvePoint.Z, curvePoint.X, curvePoint.Y,
                            curvePoint.Z);
                    }
                }
            }
            else
            {
                if (HasConstantCoordinateValue(out EnumIntersectPlane axis, out double value))
                {
                    switch (axis)
                    {
                        case EnumIntersectPlane.X:
                            boundingBox.SetBoundingBox(value, -1000, -1000,
                                value, 1000, 1000);
                            break;
                        case EnumIntersectPlane.Y:
                            boundingBox.SetBoundingBox(-1000, value, -1000,
                                1000, value, 1000);
                            break;
                        case EnumIntersectPlane.Z:
                            boundingBox.SetBoundingBox(-1000, -1000, value,
                                1000, 1000, value);
                            break;
                        default:
                            boundingBox.SetBoundingBox(-1000, -1000, -1000,
                                1000, 1000, 1000);
                            break;
                    }
                }
                else
                {
                    boundingBox.SetBoundingBox(-1000, -1000, -1000,
                        1000, 1000, 1000);
                }
            }

            return boundingBox;
        }

        public void SetP1(Point3D p)
        {
            P1 = (PointObject)p;
        }

        public void SetP2(Point3D p)
        {
            P2 = (PointObject)p;
        }

        public void SetP3(Point3D p)
        {
            P3 = (PointObject)p;
        }

        public PointObject ConvertToPoint(List<double> listOfPointsForAPlane)
        {
            if (listOfPointsForAPlane == null)
            {
                return null;
            }

            PointObject point = new PointObject();
            // Three values read as a full XYZ point. For planes parallel to an axis, two values
            // fill the coordinates off that axis and the axis coordinate is set to 0.
            if (PlaneType == EnumPlaneType.ThreePoint && listOfPointsForAPlane.Count >= 3)
            {
                point.X = listOfPointsForAPlane[0];
                point.Y = listOfPointsForAPlane[1];
                point.Z = listOfPointsForAPlane[2];
                return point;
            }

            if ((PlaneType == EnumPlaneType.ParallelAxisPointAngle ||
                 PlaneType == EnumPlaneType.ParallelAxisTwoPoints) && listOfPointsForAPlane.Count >= 2)
            {
                switch (Axis)
                {
                    case EnumIntersectPlane.X:
                        point.X = 0;
                        point.Y = listOfPointsForAPlane[0];
                        point.Z = listOfPointsForAPlane[1];
                        break;
                    case EnumIntersectPlane.Y:
                        point.X = listOfPointsForAPlane[0];
                        point.Y = 0;
                        point.Z = listOfPointsForAPlane[1];
                        break;
                    case EnumIntersectPlane.Z:
                        point.X = listOfPointsForAPlane[0];
                        point.Y = listOfPointsForAPlane[1];
                        point.Z = 0;
                        break;
                    default:
                        return null;
                }

                return point;
            }

            return null;
        }

        public void SetPoint3D(int index, List<double> doubleList)
        {
            SetPoint3D(index, ConvertToPoint(doubleList));
        }

        public void SetPoint3D(int index, PointObject point)
        {
            switch (index)
            {
                case 0:
                    P1 = point;
                    break;
                case 1:
                    P2 = point;
                    break;
                case 2:
                    P3 = point;
                    break;
            }
        }

        public void SetPoint3DFromCurve(Curve curve)
        {
            if (curve == null)
            {
                return;
            }

            // Using three separate parameter values gives three distinct points on a closed
            // boundary, unless the curve is degenerate.
            P1 = curve.CreateCurvePointAtT(0);
            P2 = curve.CreateCurvePointAtT(0.3);
            P3 = curve.CreateCurvePointAtT(0.6);
        }

        public Vector3D GetNormal()
        {
            // An explicit normal takes priority. After it come the axis unit vectors, and then the
            // cross product of the three points. With any point missing, the result is the zero
            // vector.
            if (this.Normal.LengthSquared > Tolerance.SnapSquared)
            {
                return (Vector3D)this.Normal;
            }

            else if (this.PlaneType == EnumPlaneType.IntersectAxis)
            {
                switch (this.Axis)
                {
                    case EnumIntersectPlane.X:
                        return new Vector3D(1, 0, 0);
                    case EnumIntersectPlane.Y:
                        return new Vector3D(0, 1, 0);
                    case EnumIntersectPlane.Z:
                        return new Vector3D(0, 0, 1);
                }
            }

            Vector3DS normal = new Vector3DS();
            if (P1 == null || P2 == null || P3 == null)
            {
                return (Vector3D)normal;
            }


            var vec1 = P2.Point3D - P1.Point3D;
            var vec2 = P3.Point3D - P1.Point3D;

            // The direction of the normal follows the order of the points: swapping P2 and P3
            // flips its sign.
            normal = (Vector3DS)Vector3D.CrossProduct(vec1, vec2);
            normal.Normalize();
            return (Vector3D)normal;
        }

        public bool IsPointInPlane(PointObject point, double tolerance)
        {
            return this.Plane.IsPointInPlane(point, tolerance);
        }

        public bool IsPointInPlane(Point3D point, double tolerance)
        {
            return this.Plane.IsPointInPlane(point, tolerance);
        }

        public bool HasConstantCoordinateValue()
        {
            return this.HasConstantCoordinateValue(out _, out _);
        }

        public bool HasConstantCoordinateValue(out EnumIntersectPlane axis)
        {
            return this.HasConstantCoordinateValue(out axis, out _);
        }

        public bool HasConstantCoordinateValue(out EnumIntersectPlane axis, out double value)
        {
            axis = EnumIntersectPlane.Undefined;
            value = 0;
            if (this.PlaneType == EnumPlaneType.IntersectAxis)
            {
                axis = this.Axis;
                value = this.Value;
                return true;
            }

            if (this.P1 == null)
            {
                return false;
            }

            // A plane not of axis type still counts as aligned to an axis when its normal is
            // parallel to one, and the constant value is then read from P1.
            var normal = this.GetNormal();
            if (Vector3DHelper.AreVectorsParallel(normal, new Vector3D(1, 0, 0)))
            {
                axis = EnumIntersectPlane.X;
                value = this.P1.X;
                return true;
            }

            if (Vector3DHelper.AreVectorsParallel(normal, new Vector3D(0, 1, 0)))
            {
                axis = EnumIntersectPlane.Y;
                value = this.P1.Y;
                return true;
            }

            if (Vector3DHelper.AreVectorsParallel(normal, new Vector3D(0, 0, 1)))
            {
                axis = EnumIntersectPlane.Z;
                value = this.P1.Z;
                return true;
            }

            return false;
        }

        public bool IsSamePlaneAs(PlaneObject plane)
        {
            if (plane == null)
            {
                return false;
            }

            if (this.PlaneType == EnumPlaneType.IntersectAxis && plane.PlaneType == EnumPlaneType.IntersectAxis)
            {
                return this.Axis == plane.Axis && Math.Abs(this.Value - plane.Value) < Tolerance.Snap;
            }

            if (plane.PlaneType == EnumPlaneType.IntersectAxis && this.PlaneType == EnumPlaneType.ThreePoint)
            {
                // A three-point plane is the same as an axis plane when all three of its points
                // lie on it.
                return plane.IsPointInPlane(this.P1.Point3D, Tolerance.Snap) &&
                       plane.IsPointInPlane(this.P2.Point3D, Tolerance.Snap) &&
                       plane.IsPointInPlane(this.P3.Point3D, Tolerance.Snap);
            }

            if (plane.PlaneType == EnumPlaneType.IntersectAxis)
            {
                return Vector3DHelper.AreVectorsParallel(this.GetNormal(), plane.GetNormal()) &&
                       plane.IsPointInPlane(this.P1.Point3D, Tolerance.Snap);
            }

            if (plane.PlaneType == EnumPlaneType.ThreePoint)
            {
                return this.IsPointInPlane(plane.P1.Point3D, Tolerance.Snap) &&
                       this.IsPointInPlane(plane.P2.Point3D, Tolerance.Snap) &&
                       this.IsPointInPlane(plane.P3.Point3D, Tolerance.Snap);
            }

            // The general case needs parallel normals and one shared point. Both planes must have
            // P1 set.
            return Vector3DHelper.AreVectorsParallel(this.GetNormal(), plane.GetNormal()) &&
                   this.IsPointInPlane(plane.P1.Point3D, Tolerance.Snap);
        }

        public bool IsParallelTo(PlaneObject otherPlane)
        {
            if (otherPlane == null)
            {
                return false;
            }

            if (this.PlaneType == EnumPlaneType.IntersectAxis && otherPlane.PlaneType == EnumPlaneType.IntersectAxis)
            {
                // Two axis planes are parallel exactly when they share an axis; their values do
                // not matter.
                return this.Axis == otherPlane.Axis;
            }

            return Vector3DHelper.AreVectorsParallel(this.GetNormal(), otherPlane.GetNormal());
        }

        public bool IsPointWithinBoundary(Point3D p3D, double tol)
        {
            //If the plane is not using a curve check whether the point is within containing coordinates 
            if (!this.MinPoint.HasValue && !this.MaxPoint.HasValue && this.IsUnboundedPlane())
            {
                return true;
            }

            if (!this.MinPoint.HasValue && this.MaxPoint.HasValue && p3D.X <= this.MaxPoint.Value.X &&
                p3D.Y <= this.MaxPoint.Value.Y && p3D.Z <= this.MaxPoint.Value.Z)
            {
                return true;
            }

            if (this.MinPoint.HasValue && !this.MaxPoint.HasValue && p3D.X >= this.MinPoint.Value.X &&
                p3D.Y >= this.MinPoint.Value.Y && p3D.Z >= this.MinPoint.Value.Z)
            {
                return true;
            }

            if (this.MinPoint.HasValue && this.MaxPoint.HasValue && p3D.X >= this.MinPoint.Value.X &&
                p3D.Y >= this.MinPoint.Value.Y && p3D.Z >= this.MinPoint.Value.Z && p3D.X <= this.MaxPoint.Value.X &&
                p3D.Y <= this.MaxPoint.Value.Y && p3D.Z <= this.MaxPoint.Value.Z)
            {
                return true;
            }

            //Check if the point is within a curve boundary, if one exits
            if (this.BoundaryCurve != null && this.BoundaryCurve.BoundingBox.Includes(p3D) &&
                this.IsPointWithinBoundaryCurve(p3D, tol))
            {
                return true;
            }

            return false;
        }

        private bool IsPointWithinBoundaryCurve(Point3D p3D, double tol)
        {
            // A point within snap distance of P1 is accepted at once. This also keeps the ray
            // direction from being a zero vector when the point coincides with the centroid's
            // start.
            if ((this.P1.Point3D - p3D).LengthSquared < Tolerance.SnapSquared)
            {
                return true;
            }

            var testPoint = new CurvePoint(p3D);
            this.Plane.Project(testPoint);

            // A point lying on the boundary curve counts as inside, before the ray test runs.
            if (this.BoundaryCurve.IsCurvePointOnCurve(testPoint, tol))
            {
                return true;
            }

            // The ray is aimed from the test point at the centroid of P1..P3 and stretched to
            // length 100000, so its end lies far beyond any boundary of ordinary size. P1..P3 must
            // already be set; Prepare and GetPlane set them.
            Vector3DS vectorToPlane = (Vector3DS)(
                new Point3D((this.P1.X + this.P2.X + this.P3.X) / 3,
                    (this.P1.Y + this.P2.Y + this.P3.Y) / 3, (this.P1.Z + this.P2.Z + this.P3.Z) / 3) - p3D);
            vectorToPlane.Normalize();
            vectorToPlane *= 100000;

            var a = new CurvePoint(p3D + (Vector3D)vectorToPlane);
            this.Plane.Project(a);

            Curve curve = Curve.CreateCurveCurvedSegments(new List<CurvePoint> { testPoint, a });

            Vector3D lineDir = a.Point3D - testPoint.Point3D;

            // A point on a convex boundary should have an odd number of intersections with the boundary curve (two crossings)
            // However it is possible for a boundary curve to intersect itself at a point as a crossing and at other instances only touch the curve.
            // We need to make sure that intersections that only touch the boundary do not count
            List<CurvePoint> nrOfIntersections = curve
                .IntersectCurveCurve(this.BoundaryCurve, useProjectionCurve: false, 100, -1, Tolerance.Intersect, tol, false, true).Where(i =>
                    this.IsCurveCrossingLineAtIntersectionPoint(i, this.BoundaryCurve, lineDir)).ToList();

            //Check that the curve is_just_ touching the surface by checking the curve is as least 10% of the surface width
            //if the curve touches there will be two intersections which are the same point - we only have to count one of them.
            if (nrOfIntersections.Count == 2 &&
                this.BoundaryCurve.BoundingBox.MaxPoint.DistanceToSquared(this.BoundaryCurve.BoundingBox.MinPoint) > 10000 &&
                nrOfIntersections[0].DistanceToSquared(nrOfIntersections[1]) < 1e-05)
            {
                return true;
            }

            // Standard ray parity: an odd number of real crossings means the point lies inside the
            // boundary. Zero crossings means it lies outside.
            if (nrOfIntersections.Count > 0 && (nrOfIntersections.Count % 2) != 0)
                return true;
            else
                return false;
        }

        //Determine if the boundarycurve (plane curve) is "officially" crossing the line created by testPoint and plane curve (but not converging with line at cross point or just crossing at one of the tips of the curve)
        //This function check the orientation of the curve before and after the intersection point with the line.
        //The orientation is considered OK if 
        //1. The before and after directions are not parallell with the line 
        //2. Cross product of the line and the before and after directions are opposite. 
        //*   |  
        //*   .-------      => ^-----
        //*   |
        //The point is considered outside if the orientation after the intersection is in the same direction on both sides of the curve (and the bounding box has width)
        //*   |
        //*   .------       => No good
        //*   |
        //lineDir - a vector on the plane going from the point to be determined -towards the boundary curve (ray) - 
        private bool IsCurveCrossingLineAtIntersectionPoint(CurvePoint intersectionPoint, Curve curve, Vector3D lineDirection)
        {
            if (intersectionPoint == null || curve == null)
            {
                return false;
            }

           // edirX lies in the plane and is perpendicular to the ray. If the ray is nearly
           // parallel to the normal, there is no usable side direction, so the hit is rejected.
           var edirX = Vector3D.CrossProduct(lineDirection, this.GetNormal());

           if (edirX.LengthSquared < (Tolerance.Snap))
           {
               return false;
           }

            //Find the start and end direction of the curve relative to the lineDirection (Best be sure that the trace is from a-b_
            Vector3D dirBefore;
            Vector3D dirAfter;
            curve.GetDirectionVectors(intersectionPoint,out dirBefore, out dirAfter);
                
                //Prevent division by zero and make sure that tangent on one side of the boundary curve is not 
                //parallel with the curve (skip it if it is)
                var direction1 = Vector3D.DotProduct(-dirBefore, edirX);
                
                // A tangent almost along the ray gives no clear side, so the hit is left out
                // rather than being counted.
                if (Math.Abs(direction1) < Tolerance.Intersect)
                {
                    return false;
                }
                
                var direction2 = Vector3D.DotProduct(dirAfter, edirX);
                
                if (Math.Abs(direction2) < Tolerance.Intersect)
                {
                    return false;
                }
                
                //The point is considered outside if the directions are the same on both sides of the curve
                //Returning false if they are
                return direction1 * direction2 < 0;
            }

        public bool IsPointWithinBoundary(Point3D p)
        {
            return this.IsPointWithinBoundary(p, Tolerance.Snap);
        }

        public void SetP1P2P3()
        {
            if (this.PlaneType == EnumPlaneType.IntersectAxis)
            {
                switch (this.Axis)
                {
                    case EnumIntersectPlane.X:
                        this.P1 = new PointObject(this.Value, 0, 0);
                        this.P2 = new PointObject(this.Value, 0, 10);
                        this.P3 = new PointObject(this.Value, 10, 0);
                        break;
                    case EnumIntersectPlane.Y:
                        this.P1 = new PointObject(0, this.Value, 0);
                        this.P2 = new PointObject(0, this.Value, 10);
                        this.P3 = new PointObject(10, this.Value, 0);
                        break;
                    case EnumIntersectPlane.Z:
                        this.P1 = new PointObject(0, 0, this.Value);
                        this.P2 = new PointObject(0, 10, this.Value);
                        this.P3 = new PointObject(10, 0, this.Value);
                        break;
                }
            }
            else if (this.PlaneType == EnumPlaneType.ParallelAxisTwoPoints && this.P1 != null && this.P2 != null)
            {
                switch (this.Axis)
                {
                    case EnumIntersectPlane.X:
                        // P3 is offset from P2 only along Axis, to coordinate 50, so the plane
                        // contains a line parallel to that axis. If P2 already sits at 50 on that
                        // axis, P3 equals P2.
                        this.P3 = new PointObject(50, this.P2.Y, this.P2.Z);
                        break;
                    case EnumIntersectPlane.Y:
                        this.P3 = new PointObject(this.P2.X, 50, this.P2.Z);
                        break;
                    case EnumIntersectPlane.Z:
                        this.P3 = new PointObject(this.P2.X, this.P2.Y, 50);
                        break;
                }
            }
            else if (this.PlaneType == EnumPlaneType.ParallelAxisPointAngle && this.P1 != null)
            {
                // Value is treated as an angle in degrees and turned into radians. P2 is then
                // placed at distance 1 from P1 in that direction, within the plane perpendicular
                // to Axis, and the coordinate along Axis is set to 0.
                double d = (this.Value * 3.1415926535897931) / 180;
                double cosAngle = Math.Cos(d);
                double sinAngle = Math.Sin(d);
                switch (this.Axis)
                {
                    case EnumIntersectPlane.X:
                        this.P2 = new PointObject(0, this.P1.Y + cosAngle, this.P1.Z + sinAngle);
                        this.P3 = new PointObject(50, this.P2.Y, this.P2.Z);
                        break;
                    case EnumIntersectPlane.Y:
                        this.P2 = new PointObject(this.P1.X + cosAngle, 0, this.P1.Z + sinAngle);
                        this.P3 = new PointObject(this.P2.X, 50, this.P2.Z);
                        break;
                    case EnumIntersectPlane.Z:
                        this.P2 = new PointObject(this.P1.X + cosAngle, this.P1.Y + sinAngle, 0);
                        this.P3 = new PointObject(this.P2.X, this.P2.Y, 50);
                        break;
                }
            }
            else if (this.PlaneType == EnumPlaneType.PointNormal && this.P1 != null)
            {
                if (this.Normal.LengthSquared > Tolerance.SnapSquared)
                {
                    Plane plane = new Plane(this.P1.Point3D, (Vector3D)this.Normal);
                    // The seed offsets are taken along the axes where the normal's component is
                    // smallest, so that projecting them onto the plane keeps them well apart and
                    // non-collinear.
                    if (Math.Abs(plane.A) > Math.Abs(plane.B) && Math.Abs(plane.A) > Math.Abs(plane.C))
                    {
                        this.P2 = new PointObject(plane.GetProjectedPoint(new Point3D(this.P1.X, this.P1.Y + 50, this.P1.Z)));
                        this.P3 = new PointObject(plane.GetProjectedPoint(new Point3D(this.P1.X, this.P1.Y + 50, this.P1.Z + 50)));
                    }
                    else if(Math.Abs(plane.B)>Math.Abs(plane.C))
                    {
                        this.P2 = new PointObject(plane.GetProjectedPoint(new Point3D(this.P1.X + 50, this.P1.Y, this.P1.Z)));
                        this.P3 = new PointObject(plane.GetProjectedPoint(new Point3D(this.P1.X + 50, this.P1.Y, this.P1.Z + 50)));
                    }
                    else
                    {
                        this.P2 = new PointObject(plane.GetProjectedPoint(new Point3D(this.P1.X + 50, this.P1.Y, this.P1.Z)));
                        this.P3 = new PointObject(plane.GetProjectedPoint(new Point3D(this.P1.X + 50, this.P1.Y + 50, this.P1.Z)));
                    }
                }
            }

            // For a closed-curve plane, the defining points are sampled from the boundary at t=0,
            // 0.3 and 0.6. This needs a non-null BoundaryCurve, and otherwise leaves the points
            // unchanged.
            if (this.PlaneType == EnumPlaneType.ClosedPlaneCurve)
            {
                this.SetPoint3DFromCurve(this.BoundaryCurve);
            }
        }

        public Plane GetPlane()
        {
            // GetPlane writes P1..P3 through SetP1P2P3 as a side effect, so reading the plane can
            // change those points.
            SetP1P2P3();
            var plane = new Plane();
            if (this.PlaneType == EnumPlaneType.IntersectAxis)
            {
                var pointOnPlane = SProjectionHelper.GetPointOnPlane(this.Axis, this.Value);
                var normal = SProjectionHelper.GetNormal(this.Axis);

                plane = new Plane(pointOnPlane, normal);
            }
            else if (this.PlaneType == EnumPlaneType.ParallelAxisTwoPoints)
            {

                plane = new Plane(this.P1.Point3D, this.P2.Point3D, this.P3.Point3D);
            }
            else if (this.PlaneType == EnumPlaneType.ParallelAxisPointAngle)
            {

                plane = new Plane(this.P1.Point3D, this.P2.Point3D, this.P3.Point3D);
            }
            else if (this.PlaneType == EnumPlaneType.PointNormal && this.P1 != null && this.Normal.LengthSquared > Tolerance.SnapSquared)
            {
                
                plane = new Plane(this.P1.Point3D, (Vector3D)this.Normal);
            }
            else if (this.P1 != null && P2 != null)
            {
                // With no P3, P2 is used as a normal vector taken from its coordinates, not as a
                // point on the plane.
                if (P3 != null)
                    plane = new Plane(this.P1.Point3D, this.P2.Point3D, this.P3.Point3D);
                else
                {
                    plane = new Plane(this.P1.Point3D, Vector3DHelper.Vector3D(P2.Point3D));
                }
            }
            else
            {
                // A plane of the PointNormal kind with a zero normal and no P2 ends up here and
                // throws.
                throw new Exception("Not a Valid plane!");
            }

            return plane;
        }

        public override Surface CreateCopy(GeometryPart part, string name, TransformationInfo transInfo)
        {
            var copy = new PlaneObject { Name = name, GeometryPart = part };
            if (part != null)
            {
                part.Surfaces.Add(copy);
            }


            if (this.BoundaryCurve != null)
            {
                copy.BoundaryCurve = this.BoundaryCurve.CreateCopy(transInfo);
            }

            copy.Axis = this.Axis;
            copy.PlaneType = this.PlaneType;
            // Value is transformed as a coordinate along Axis, so the copy of an axis plane
            // follows the transformation. P1..P3 are transformed as points.
            copy.Value = transInfo.TransformCoordinate(this.Value, this.Axis);

            if (this.P1 != null)
            {
                copy.P1 = new PointObject(transInfo.TransformPoint(this.P1.Point3D));
            }

            if (this.P2 != null)
            {
                copy.P2 = new PointObject(transInfo.TransformPoint(this.P2.Point3D));
            }

            if (this.P3 != null)
            {
                copy.P3 = new PointObject(transInfo.TransformPoint(this.P3.Point3D));
            }

            copy.CopyFrom(this, transInfo);
            return copy;
        }

        public override void Prepare()
        {
      
            // References, faces and edges are rebuilt from scratch below. Clearing them first
            // stops the boundary curves from piling up on repeated calls.
            CurveReferences.Clear();
            Faces.Clear();
            Edges.Clear();

            // Resetting the cached plane makes the Plane getter rebuild it from the refreshed
            // P1..P3.
            this._plane = null;
            SetP1P2P3();
            if (this.BoundaryCurve == null)
            {
                if (P1 == null || P2 == null || P3 == null)
                {
                    return;
                }

                Vector3D v1;
                Vector3D v2;

                if (!Get2VectorsIn3PointPlane(out v1, out v2))
                {
                    return;
                }
                // With no boundary, a large quadrilateral is built about P1, reaching 1000 times
                // each direction vector. Its four straight curves are what give the mesh something
                // to work with.
                var p11 = P1.Point3D - v1 * 1000;
                var p12 = P1.Point3D + v1 * 1000;

                // Gram-Schmidt step: subtracting v2's component along v1 leaves v2t perpendicular
                // to v1. For example, v1=(1,0,0) and v2=(0.6,0.8,0) give v2t=(0,0.8,0). The four
                // corners then make a parallelogram centred on P1.
                var dt = Vector3D.DotProduct(v1, v2) / Vector3D.DotProduct(v1, v1);
                var v2t = v2 - dt * v1;            
                var p21 = P1.Point3D - v2t * 1000;
                var p22 = P1.Point3D + v2t * 1000;
                // Each edge ends where the next one starts, p11→p21→p12→p22→p11, so the four
                // curves form a closed loop.
                var lineList = new List<List<CurvePoint>>
                {
                        new List<CurvePoint>{new CurvePoint(p11), new CurvePoint(p21)},
                    new List<CurvePoint>{new CurvePoint(p21), new CurvePoint(p12)},
                    new List<CurvePoint>{new CurvePoint(p12), new CurvePoint(p22)},
                    new List<CurvePoint>{new CurvePoint(p22), new CurvePoint(p11)}
                };
                for (var i = 0; i < 4; i++)
                {
                    var curve = new Curve();
                    curve.Name = this.Name + "_boundaryCurve" + i.ToString();
                    Curve.CreateCurveStraightSegments(curve, lineList[i]);
                    this.AddCurve(curve);
                    
                }
                
                // The auto-built boundary gets a coarser 4x4 mesh. A real boundary curve gets
                // 16x16.
                this.PrepareSurfaceMesh(4, 4);

                foreach (var cr in this.CurveReferences)
                {
                    cr.Curve.IsAutoGenerated = true;
                    cr.Curve.IncludeInGraphics = false;
                }
                
            }
            else
            {
                this.CurveReferences.Add(new CurveReference() {Curve = this.BoundaryCurve, Surface = this});
                this.BoundaryCurve.IncludeInGraphics = false;
                this.PrepareSurfaceMesh(16, 16);
            }
        }
        

        private bool Get2VectorsIn3PointPlane(out Vector3D v1, out Vector3D v2)
        {
            if (P1 == null || P2 == null || P3 == null)
            {
                v1 = Vector3D.Null;
                v2 = Vector3D.Null;
                return false;
            }
                

            var a = (Vector3DS)(P2.Point3D - P1.Point3D);
            a.Normalize();

            // The vectors are normalized so that their dot product is the cosine of the angle
            // between them.
            var b = (Vector3DS)(P3.Point3D - P2.Point3D);
            b.Normalize();

            v1 = (Vector3D)a;
            v2 = (Vector3D)b;            
            
            var scalarProduct = Math.Abs(Vector3D.DotProduct(new Vector3D(a.X, a.Y, a.Z), new Vector3D(b.X, b.Y, b.Z)));
            // A pair is accepted at once when |cos| is below 0.25, roughly more than 75° apart.
            // Otherwise the most nearly perpendicular of the three edge pairs is chosen. The
            // method returns true even when all three pairs are nearly parallel.
            if (scalarProduct < 0.25)
            {
                return true;
            }
            
            var c = (Vector3DS)(P3.Point3D - P1.Point3D);
            c.Normalize();
                
            var scalarProduct2 = Math.Abs(Vector3D.DotProduct(new Vector3D(a.X, a.Y, a.Z), new Vector3D(c.X, c.Y, c.Z)));
            if (scalarProduct2 < scalarProduct)
            {
                v1 = (Vector3D)a;
                v2 = (Vector3D)c;
                scalarProduct = scalarProduct2;
            }

            if (scalarProduct < 0.25)
            {
                return true;
            }
                
            var scalarProduct3 = Math.Abs(Vector3D.DotProduct(new Vector3D(b.X, b.Y, b.Z), new Vector3D(c.X, c.Y, c.Z)));
            if (scalarProduct3 < scalarProduct)
            {
                v1 = (Vector3D)b;
                v2 = (Vector3D)c;
            }
            
            
            return true;
        }

        //Calculates the squared distance of a point from a plane. Returns a negative value if the point is on the "wrong" side of the plane with respect to the plane's normal vector.
        //http://stackoverflow.com/questions/5255806/how-to-calculate-distance-between-a-point-and-a-plane
        public static double DistanceSquaredFromPlaneSigned(Plane plane, Point3D point)
        {
            double helper = plane.A * point.X + plane.B * point.Y + plane.C * point.Z + plane.D;
            // Squares the signed distance while keeping its sign: helper*|helper| / |n|^2. With
            // n=(0,0,2), D=-2 and the point at z=3, helper=4, giving 16/4=4, the square of the
            // distance 2. Positive means the side the normal points to.
            return (helper * Math.Abs(helper)) / (plane.A * plane.A + plane.B * plane.B + plane.C * plane.C);
        }

        //Calculates the squared distance of a point from a plane. Returns a negative value if the point is on the "wrong" side of the plane with respect to the plane's normal vector.
        //http://stackoverflow.com/questions/5255806/how-to-calculate-distance-between-a-point-and-a-plane
        public double DistanceSquaredFromPlaneSigned(Point3D point)
        {
            return this.Plane.DistanceSquaredFromPlaneSigned(point);
        }


        public double DistanceToSquared(Point3D point)
        {
            return this.Plane.DistanceToSquared(point);
        }

        public double DistanceToSquared(PointObject point)
        {
            return this.Plane.DistanceToSquared(point);
        }

        /// <summary>
        /// Determine whether p1 and p2 are on opposite sides of the plane.
        /// Will also return true if p1 and p2 are very close to the plane tolerance-wise. In this way, it can include points on the plane too.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <param name="tolerance">Maximum squared distance between points and plane to be included.</param>
        /// <returns></returns>
        public bool IsCrossingPlane(Point3D p1, Point3D p2, double tolerance)
        {
            var dist1 = this.DistanceSquaredFromPlaneSigned(p1);
            var dist2 = this.DistanceSquaredFromPlaneSigned(p2);

            // Both inputs are signed squares, so the product is negative when the points lie on
            // opposite sides. The tolerance is compared against that product of squared distances,
            // not against a distance, so small values include points lying on or near the plane.
            return dist1 * dist2 < tolerance;
        }

        public static bool IsCrossingPlane(Plane plane, Point3D p1, Point3D p2, bool isPlanePrincipalPlane)
        {
            var dist1 = PlaneObject.DistanceSquaredFromPlaneSigned(plane, p1);
            var dist2 = PlaneObject.DistanceSquaredFromPlaneSigned(plane, p2);
            var distTol = Tolerance.SnapSquared;
            if (isPlanePrincipalPlane)
            {
                // Principal planes use the squared one-dimensional snap tolerance, because the
                // signed distances being compared are squared.
                distTol = Tolerance.Snap1D*Tolerance.Snap1D;
            }

            // Only a strict crossing counts: each point must be more than distTol away on its own
            // side. A point lying within tolerance of the plane never counts as crossing here.
            return (dist1 < -distTol && dist2 > distTol) || (dist2 < -distTol && dist1 > distTol);
        }

        public bool IsCrossingPlane(Point3D p1, Point3D p2, bool isPlanePrincipalPlane)
        {
            var dist1 = this.DistanceSquaredFromPlaneSigned(p1);
            var dist2 = this.DistanceSquaredFromPlaneSigned(p2);
            var distTol = Tolerance.SnapSquared;
            if (isPlanePrincipalPlane)
            {
                distTol = Tolerance.Snap1D * Tolerance.Snap1D;
            }

            return (dist1 < -distTol && dist2 > distTol) || (dist2 < -distTol && dist1 > distTol);
        }

        public static bool IsTouchingOrCrossingPlane(Plane plane, Point3D p1, Point3D p2, bool isPlanePrincipalPlane = false)
        {
            var dist1 = PlaneObject.DistanceSquaredFromPlaneSigned(plane, p1);
            var dist2 = PlaneObject.DistanceSquaredFromPlaneSigned(plane, p2);
            var distTol = Tolerance.SnapSquared;
            if (isPlanePrincipalPlane)
            {
                distTol = Tolerance.Snap1D * Tolerance.Snap1D;
            }

            // When one end lies within tolerance of the plane and the other is clearly off it, the
            // segment touches the plane. When both ends lie within tolerance, none of the three
            // tests returns true.
            if (dist1 > -distTol && dist1 < distTol)
            {
                if (dist2 < -distTol || dist2 > distTol)
                {
                    return true;
                }
            }

            if (dist2 > -distTol && dist2 < distTol)
            {
                if (dist1 < -distTol || dist1 > distTol)
                {
                    return true;
                }
            }

            // This is the same strict test as IsCrossingPlane, applied after the touching cases
            // above.
            return (dist1 > distTol && dist2 < -distTol) || (dist1 < -distTol && dist2 > distTol);
        }

        public bool IsTouchingOrCrossingPlane(Point3D p1, Point3D p2, bool isPlanePrincipalPlane = false)
        {
            var dist1 = this.DistanceSquaredFromPlaneSigned(p1);
            var dist2 = this.DistanceSquaredFromPlaneSigned(p2);
            var distTol = Tolerance.SnapSquared;
            if (isPlanePrincipalPlane)
            {
                distTol = Tolerance.Snap1D * Tolerance.Snap1D;
            }

            if (dist1 > -distTol && dist1 < distTol)
            {
                if (dist2 < -distTol || dist2 > distTol)
                {
                    return true;
                }
            }

            if (dist2 > -distTol && dist2 < distTol)
            {
                if (dist1 < -distTol || dist1 > distTol)
                {
                    return true;
                }
            }

            return (dist1 > distTol && dist2 < -distTol) || (dist1 < -distTol && dist2 > distTol);
        }


        public Point3D ProjectPoint(Point3D point)
        {
            this.Plane.Project(ref point);
            return point;
        }

        public override bool IsUnboundedPlane()
        {
            return this.BoundaryCurve == null;
        }

        protected override List<Curve> GetIntersectionCurvesTypeSpecific(Surface intersectionSurface)
        {
            return new List<Curve>();
        }

        public override bool IsAtStarBoardSide(bool allowSomeFacesInCentreLine = false)
        {
            // Bounded planes, and planes not of the three-point kind, use the general test in the
            // base class.
            if (this.PlaneType != EnumPlaneType.ThreePoint || this.BoundaryCurve != null)
            {
                return base.IsAtStarBoardSide(allowSomeFacesInCentreLine);
            }

            bool result;
            // A three-point plane with no boundary is on the starboard side only when at least one
            // point lies clearly at negative Y and none lies above the snap tolerance.
            if (this.P1.Y < -Tolerance.Snap1D || this.P2.Y < -Tolerance.Snap1D || this.P3.Y < -Tolerance.Snap1D)
            {
                result = this.P1.Y < Tolerance.Snap1D && this.P2.Y < Tolerance.Snap1D && this.P3.Y < Tolerance.Snap1D;
            }
            else
            {
                result = false;
            }

            return result;
        }

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(this.Name))
            {
                return this.Name;
            }

            if (this.Axis != EnumIntersectPlane.Undefined)
            {
                return "PlaneObject " + this.Axis + "=" + this.Value;
            }

            return base.ToString();
        }
    }
}
