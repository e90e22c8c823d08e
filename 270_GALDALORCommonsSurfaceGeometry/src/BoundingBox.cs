using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// Represents a bounding box defined by minimum and maximum points.
    /// The bounding box defines a 3D region that encompasses geometry by spanning from the minimum point to the maximum point
    /// along the X, Y, and Z axes.
    /// </summary>
    [Serializable]
    public class BoundingBox : IBoundingBox
    {
        /// <summary>
        /// The six extrema are kept as raw doubles so that Reset can hold infinities, which Point3D
        /// is never built from; the Min/Max getters hide that state.
        /// </summary>
        private double _minX;
        private double _minY;
        private double _minZ;
        private double _maxX;
        private double _maxY;
        private double _maxZ;

        /// <summary>
        /// Gets or sets the minimum point (lower-left-front corner) of the bounding box.
        /// </summary>
        public Point3D MinPoint
        {
            get
            {
                // A reset box with no points added reports the default point here instead of
                // infinities, so callers cannot tell an empty box from one at the origin through
                // this property.
                if (double.IsInfinity(_minX) || double.IsInfinity(_minY) || double.IsInfinity(_minZ))
                {
                    return default(Point3D);
                }
                return new Point3D(_minX, _minY, _minZ);
            }
            set
            {
                _minX = value.X;
                _minY = value.Y;
                _minZ = value.Z;
            }
        }

        /// <summary>
        /// Gets or sets the maximum point (upper-right-back corner) of the bounding box.
        /// </summary>
        public Point3D MaxPoint
        {
            get
            {
                if (double.IsInfinity(_maxX) || double.IsInfinity(_maxY) || double.IsInfinity(_maxZ))
                {
                    return default(Point3D);
                }
                return new Point3D(_maxX, _maxY, _maxZ);
            }
            set
            {
                _maxX = value.X;
                _maxY = value.Y;
                _maxZ = value.Z;
            }
        }

        /// <summary>
        /// Gets the volume of this bounding box.
        /// </summary>
        public double Volume
        {
            get
            {
                // On a reset box this is +inf minus -inf per axis, so the result is negative
                // infinity rather than zero; callers should check IsValid first.
                double width = _maxX - _minX;
                double height = _maxY - _minY;
                double depth = _maxZ - _minZ;
                return width * height * depth;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="BoundingBox"/> class with all extrema defaulted.
        /// </summary>
        public BoundingBox()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BoundingBox"/> class with the specified points.
        /// </summary>
        /// <param name="points">A collection of <see cref="Point3D"/> points to include in the bounding box.</param>
        public BoundingBox(IEnumerable<Point3D> points)
        {
            // Reset before the loop is needed: the fields default to 0, and growing from 0 would
            // drag the origin into every box.
            Reset();
            // An empty sequence leaves the box in its reset state, which IsValid reports as false.
            foreach (var point in points)
            {
                Update(point.X, point.Y, point.Z);
            }
        }


        /// <summary>
        /// Sets the extrema for the bounding box directly via custom encoding.
        /// </summary>
        /// <param name="fMinX">Minimum x-coordinate of the bounding box.</param>
        /// <param name="fMinY">Minimum y-coordinate of the bounding box.</param>
        /// <param name="fMinZ">Minimum z-coordinate of the bounding box.</param>
        /// <param name="fMaxX">Maximum x-coordinate of the bounding box.</param>
        /// <param name="fMaxY">Maximum y-coordinate of the bounding box.</param>
        /// <param name="fMaxZ">Maximum z-coordinate of the bounding box.</param>
        public void SetBoundingBox(double fMinX, double fMinY, double fMinZ, double fMaxX, double fMaxY, double fMaxZ)
        {
            _minX = fMinX;
            _minY = fMinY;
            _minZ = fMinZ;
            _maxX = fMaxX;
            _maxY = fMaxY;
            _maxZ = fMaxZ;
        }

        /// <summary>
        /// Resets the bounding box for a new calculation. To be used with <see cref="Update(double,double,double)"/>.
        /// </summary>
        public void Reset()
        {
            // Min starts at +infinity and max at -infinity so the first Update call always
            // replaces every extremum.
            SetBoundingBox(double.PositiveInfinity, double.PositiveInfinity, double.PositiveInfinity,
                double.NegativeInfinity, double.NegativeInfinity, double.NegativeInfinity);
        }

        /// <summary>
        /// Updates the stored minima and maxima for this bounding box using tolerances provided as input. Will leave the existing values,
        /// unless one of the input extrema is further out.
        /// </summary>
        /// <param name="fMinX">The minimum x-coordinate.</param>
        /// <param name="fMinY">The minimum y-coordinate.</param>
        /// <param name="fMinZ">The minimum z-coordinate.</param>
        /// <param name="fMaxX">The maximum x-coordinate.</param>
        /// <param name="fMaxY">The maximum y-coordinate.</param>
        /// <param name="fMaxZ">The maximum z-coordinate.</param>
        public void Update(double fMinX, double fMinY, double fMinZ, double fMaxX, double fMaxY, double fMaxZ)
        {
            // Each bound only moves outward, so calling this with a smaller box never shrinks the
            // current one.
            if (fMinX < _minX)
            {
                _minX = fMinX;
            }
            if (fMinY < _minY)
            {
                _minY = fMinY;
            }
            if (fMinZ < _minZ)
            {
                _minZ = fMinZ;
            }
            if (fMaxX > _maxX)
            {
                _maxX = fMaxX;
            }
            if (fMaxY > _maxY)
            {
                _maxY = fMaxY;
            }
            if (fMaxZ > _maxZ)
            {
                _maxZ = fMaxZ;
            }
        }

        /// <summary>
        /// Updates the bounding box limits.
        /// </summary>
        /// <param name="fX">The input coordinate x.</param>
        /// <param name="fY">The input coordinate y.</param>
        /// <param name="fZ">The input coordinate z.</param>
        public void Update(double fX, double fY, double fZ)
        {
            if (fX < _minX)
            {
                _minX = fX;
            }
            if (fY < _minY)
            {
                _minY = fY;
            }
            if (fZ < _minZ)
            {
                _minZ = fZ;
            }
            if (fX > _maxX)
            {
                _maxX = fX;
            }
            if (fY > _maxY)
            {
                _maxY = fY;
            }
            if (fZ > _maxZ)
            {
                _maxZ = fZ;
            }
        }

        /// <summary>
        /// Updates the X direction extrema.
        /// </summary>
        /// <param name="xExtrema">The input X extrema.</param>
        public void UpdateX(Tuple<double, double> xExtrema)
        {
            // Item1 is taken as the low end and Item2 as the high end; they are not swapped if
            // passed reversed.
            if (xExtrema.Item1 < _minX)
            {
                _minX = xExtrema.Item1;
            }
            if (xExtrema.Item2 > _maxX)
            {
                _maxX = xExtrema.Item2;
            }
        }

        /// <summary>
        /// Updates the Y direction extrema.
        /// </summary>
        /// <param name="yExtrema">The input Y extrema.</param>
        public void UpdateY(Tuple<double, double> yExtrema)
        {
            if (yExtrema.Item1 < _minY)
            {
                _minY = yExtrema.Item1;
            }
            if (yExtrema.Item2 > _maxY)
            {
                _maxY = yExtrema.Item2;
            }
        }

        /// <summary>
        /// Updates the Z direction extrema.
        /// </summary>
        /// <param name="zExtrema">The input Z extrema.</param>
        public void UpdateZ(Tuple<double, double> zExtrema)
        {
            if (zExtrema.Item1 < _minZ)
            {
                _minZ = zExtrema.Item1;
            }
            if (zExtrema.Item2 > _maxZ)
            {
                _maxZ = zExtrema.Item2;
            }
        }

        /// <summary>
        /// Updates the current minima and maxima from a given point.
        /// <para>Use this value iteratively to update a bounding box.</para>
        /// </summary>
        /// <param name="fX">The x-coordinate.</param>
        /// <param name="fY">The y-coordinate.</param>
        /// <param name="fZ">The z-coordinate.</param>
        /// <param name="affectedDirections">The affected directions.</param>
        /// <returns>True if some of the inputs are outside of the bounding box - thus expanding the bounding box</returns>
        public bool Update(double fX, double fY, double fZ, out List<int> affectedDirections)
        {
            // Direction codes are 1 and 2 for min and max X, 3 and 4 for Y, 5 and 6 for Z, added
            // in min-first order.
            bool changed = false;
            affectedDirections = new List<int>();

            if (fX < _minX)
            {
                _minX = fX;
                affectedDirections.Add(1);
                changed = true;
            }
            if (fY < _minY)
            {
                _minY = fY;
                affectedDirections.Add(3);
                changed = true;
            }
            if (fZ < _minZ)
            {
                _minZ = fZ;
                affectedDirections.Add(5);
                changed = true;
            }
            // Not an else-if: on a reset box one point passes both tests, so a first point yields
            // codes 1, 3, 5, 2, 4, 6.
            if (fX > _maxX)
            {
                _maxX = fX;
                affectedDirections.Add(2);
                changed = true;
            }
            if (fY > _maxY)
            {
                _maxY = fY;
                affectedDirections.Add(4);
                changed = true;
            }
            if (fZ > _maxZ)
            {
                _maxZ = fZ;
                affectedDirections.Add(6);
                changed = true;
            }

            return changed;
        }

        /// <summary>
        /// Update bounding box from the point
        /// </summary>
        /// <param name="point"></param>
        public void Update(Point3D point)
        {
            Update(point.X, point.Y, point.Z);
        }

        /// <summary>
        /// Updates the current minima and maxima from a given point.
        /// <para>Use this value iteratively to update a bounding box.</para>
        /// </summary>
        /// <param name="point">The input coordinate.</param>
        /// <param name="affectedDirections"></param>
        /// <returns>True if some of the inputs are outside of the bounding box - thus expanding the bounding box</returns>
        public bool Update(Point3D point, out List<int> affectedDirections)
        {
            return Update(point.X, point.Y, point.Z, out affectedDirections);
        }

        /// <summary>
        /// Updates the current minima and maxima from the inputs, if there are smaller or larger values
        /// </summary>
        /// <param name="boundingBox"></param>
        public void Update(IBoundingBox boundingBox)
        {
            if (boundingBox == null)
            {
                return;
            }

            Point3D bb1MinPoint = boundingBox.MinPoint;
            Point3D bb1MaxPoint = boundingBox.MaxPoint;

            // skip empty (default) bb:
            if (Math.Abs(bb1MinPoint.X) < Tolerance.Snap1D
                && Math.Abs(bb1MinPoint.Y) < Tolerance.Snap1D
                && Math.Abs(bb1MinPoint.Z) < Tolerance.Snap1D
                && Math.Abs(bb1MaxPoint.X) < Tolerance.Snap1D
                && Math.Abs(bb1MaxPoint.Y) < Tolerance.Snap1D
                && Math.Abs(bb1MaxPoint.Z) < Tolerance.Snap1D)
            {
                return;
            }

            // Min and Max are taken per axis so a box given with its corners swapped still grows
            // this box correctly.
            Update(
              Math.Min(bb1MinPoint.X, bb1MaxPoint.X),
              Math.Min(bb1MinPoint.Y, bb1MaxPoint.Y),
              Math.Min(bb1MinPoint.Z, bb1MaxPoint.Z),
              Math.Max(bb1MinPoint.X, bb1MaxPoint.X),
              Math.Max(bb1MinPoint.Y, bb1MaxPoint.Y),
              Math.Max(bb1MinPoint.Z, bb1MaxPoint.Z)
              );
        }


        /// <summary>
        /// Creates an independent copy of the bounding box
        /// </summary>
        /// <returns></returns>
        public BoundingBox CreateCopy()
        {
            // Copying through the point constructor reorders the corners, but a reset source
            // becomes a box at the origin because MinPoint and MaxPoint return default.
            return new BoundingBox(new[] { MinPoint, MaxPoint });
        }

        /// <summary>
        /// Creates an independent, TRANSFORMED copy of the bounding box
        /// </summary>
        /// <param name="transInfo">given transform </param>
        /// <returns></returns>
        public BoundingBox CreateCopy(TransformationInfo transInfo)
        {
            // Both corners are transformed and the copy re-sorted per axis; under a rotation the
            // result spans only those two corners, not all eight.
            return new BoundingBox(new[] { transInfo.TransformPoint(MinPoint), transInfo.TransformPoint(MaxPoint) });
        }

        /// <summary>
        /// gets the centre of a bounding box
        /// </summary>
        /// <returns>The bounding box centre point - average of the bounding box minCoord and maxCoord.</returns>
        public Point3D GetCentre()
        {
            // Example: min (0, 2, 4) and max (10, 6, 8) give centre (5, 4, 6).
            return new Point3D((MaxPoint.X + MinPoint.X) / 2.0, (MaxPoint.Y + MinPoint.Y) / 2.0, (MaxPoint.Z + MinPoint.Z) / 2.0);
        }

        /// <summary>
        /// Checks whether this bounding box overlaps or touches the given bounding box.
        /// Returns true if the two bounding boxes have a nonempty intersection or if they are edge to edge.
        /// This method considers that being within <paramref name="tolerance"/> from one coordinate is equivalent to be equal to it,
        /// and thus two bounding boxes whose points are within a distance of tolerance from overlapping or touching will return true.
        /// </summary>
        /// <param name="bb"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool IsOverlappingOrTouching(BoundingBox bb)
        {
            return IsOverlappingOrTouching(bb, Tolerance.Snap);
        }

        public bool IsOverlappingOrTouching(BoundingBox bb, double tolerance)
        {
            // Separation on any one axis is enough to rule out contact; the tolerance widens the
            // other box by that amount on each side.
            if ((_maxX < bb._minX - tolerance) || (_maxY < bb._minY - tolerance) || (_maxZ < bb._minZ - tolerance))
            {
                return false; // bounding boxes do not touch or overlap
            }
            if ((_minX > bb._maxX + tolerance) || (_minY > bb._maxY + tolerance) || (_minZ > bb._maxZ + tolerance))
            {
                return false; // bounding boxes do not touch or overlap
            }
            return true;
        }

        /// <summary>
        /// Checks whether this bounding box overlaps or touches the given bounding box.
        /// Returns true if the two bounding boxes have a nonempty intersection or if they are edge to edge.
        /// </summary>
        /// <param name="bb"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool IsOverlappingOrTouching(IBoundingBox bb, double tolerance)
        {
            if ((_maxX < bb.MinPoint.X - tolerance) || (_maxY < bb.MinPoint.Y - tolerance) || (_maxZ < bb.MinPoint.Z - tolerance))
            {
                return false; // bounding boxes do not touch or overlap
            }
            if ((_minX > bb.MaxPoint.X + tolerance) || (_minY > bb.MaxPoint.Y + tolerance) || (_minZ > bb.MaxPoint.Z + tolerance))
            {
                return false; // bounding boxes do not touch or overlap
            }
            return true;
        }

        /// <summary>
        /// Accepts two bounding boxes that are touching and returns the points
        /// at which they are connected for use in creating curves for connections
        /// </summary>
        /// <param name="bb"></param>
        /// <param name="connectedPoints"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool IsTouching(BoundingBox bb, out List<Tuple<EnumCoordinate, double>> connectedPoints, double tolerance)
        {
            connectedPoints = new List<Tuple<EnumCoordinate, double>>();
            // The overlap check comes first, so boxes apart by more than the tolerance report no
            // contact even if a face coordinate matches.
            if (!IsOverlappingOrTouching(bb, tolerance))
            {
                return false;
            }

            //Check each direction for matches

            //X
            if (!IsInSameXPlane(bb, tolerance))
            {
                double coordinate = 0;
                EnumCoordinate side = EnumCoordinate.Undefined;
                if (Math.Abs(_maxX - bb._minX) < tolerance)
                {
                    coordinate = _maxX;
                    side = EnumCoordinate.X;
                }
                // When both faces match within tolerance, this later test wins and the min
                // coordinate is reported.
                if (Math.Abs(_minX - bb._maxX) < tolerance)
                {
                    coordinate = _minX;
                    side = EnumCoordinate.X;
                }
                if (side != EnumCoordinate.Undefined)
                {
                    connectedPoints.Add(new Tuple<EnumCoordinate, double>(side, coordinate));
                }
            }

            //Y
            if (!IsInSameYPlane(bb, tolerance))
            {
                double coordinate = 0;
                EnumCoordinate side = EnumCoordinate.Undefined;
                if (Math.Abs(_maxY - bb._minY) < tolerance)
                {
                    coordinate = _maxY;
                    side = EnumCoordinate.Y;
                }
                if (Math.Abs(_minY - bb._maxY) < tolerance)
                {
                    coordinate = _minY;
                    side = EnumCoordinate.Y;
                }
                if (side != EnumCoordinate.Undefined)
                {
                    connectedPoints.Add(new Tuple<EnumCoordinate, double>(side, coordinate));
                }
            }

            //Z
            if (!IsInSameZPlane(bb, tolerance))
            {
                double coordinate = 0;
                EnumCoordinate side = EnumCoordinate.Undefined;
                if (Math.Abs(_maxZ - bb._minZ) < tolerance)
                {
                    coordinate = _maxZ;
                    side = EnumCoordinate.Z;
                }
                if (Math.Abs(_minZ - bb._maxZ) < tolerance)
                {
                    coordinate = _minZ;
                    side = EnumCoordinate.Z;
                }
                if (side != EnumCoordinate.Undefined)
                {
                    connectedPoints.Add(new Tuple<EnumCoordinate, double>(side, coordinate));
                }
            }

            if (connectedPoints.Count > 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Wrapper to accept in a curve representing complete connection and check the start and end points
        /// to see which side of the bounding box they match
        /// </summary>
        /// <param name="curve"></param>
        /// <param name="connectedPoints"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool IsTouching(Curve curve, out List<Tuple<EnumCoordinate, double>> connectedPoints, double tolerance)
        {
            connectedPoints = new List<Tuple<EnumCoordinate, double>>();
            // Only the first and last curve points are checked; each end adds at most one entry,
            // so the list holds zero, one or two items.
            if (IsPointOnBoundary(curve.CurvePoints.First().Point3D, tolerance, out var coordinate, out var side))
            {
                connectedPoints.Add(new Tuple<EnumCoordinate, double>(side, coordinate));
            }

            if (IsPointOnBoundary(curve.CurvePoints.Last().Point3D, tolerance, out coordinate, out side))
            {
                connectedPoints.Add(new Tuple<EnumCoordinate, double>(side, coordinate));
            }

            return connectedPoints.Count > 0;
        }

        /// <summary>
        /// Checks whether this bounding box overlaps the given bounding box.
        /// Returns true if the two bounding boxes have a nonempty intersection.
        /// Unlike <see cref="IsOverlappingOrTouching"/>, edge-to-edge bounding boxes will not be considered overlapping.
        /// </summary>
        /// <param name="bb"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool IsOverlapping(BoundingBox bb, double tolerance)
        {
            // The tolerance is subtracted here, the reverse of IsOverlappingOrTouching, so boxes
            // must overlap by more than the tolerance. Faces that only touch return false.
            if (!IsInSameXPlane(bb, tolerance))
            {
                if ((_maxX < bb._minX + tolerance) || (_minX > bb._maxX - tolerance))
                {
                    return false;
                }
            }


            if (!IsInSameYPlane(bb, tolerance))
            {
                if ((_maxY < bb._minY + tolerance) || (_minY > bb._maxY - tolerance))
                {
                    return false;
                }
            }


            if (!IsInSameZPlane(bb, tolerance))
            {
                if ((_maxZ < bb._minZ + tolerance) || (_minZ > bb._maxZ - tolerance))
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsInSameXPlane(BoundingBox bb, double tolerance)
        {
            // True only if both boxes are flat along X within tolerance and lie in the same X
            // plane; two flat boxes in different planes return false.
            return (Math.Abs(_minX - _maxX) < tolerance) && (Math.Abs(bb._minX - bb._maxX) < tolerance) && (Math.Abs(_minX - bb._minX) < tolerance);
        }

        private bool IsInSameYPlane(BoundingBox bb, double tolerance)
        {
            return (Math.Abs(_minY - _maxY) < tolerance) && (Math.Abs(bb._minY - bb._maxY) < tolerance) && (Math.Abs(_minY - bb._minY) < tolerance);
        }

        private bool IsInSameZPlane(BoundingBox bb, double tolerance)
        {
            return (Math.Abs(_minZ - _maxZ) < tolerance) && (Math.Abs(bb._minZ - bb._maxZ) < tolerance) && (Math.Abs(_minZ - bb._minZ) < tolerance);
        }

        /// <summary>
        /// Returns true if bounding box includes point (with tolerance check)
        /// </summary>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool Includes(Point3D point)
        {
            return Includes(point, Tolerance.Snap);
        }

        public bool Includes(Point3D point, double tolerance)
        {
            // Each face is pushed out by the tolerance, so a point up to that far outside still
            // counts as included.
            if ((_maxX < point.X - tolerance) || (_maxY < point.Y - tolerance) || (_maxZ < point.Z - tolerance))
            {
                return false;
            }
            if ((_minX > point.X + tolerance) || (_minY > point.Y + tolerance) || (_minZ > point.Z + tolerance))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Is in same plane with tolerance, may be z = 0 plane, or x = 0 plane, or y = 0 plane.
        /// </summary>
        /// <returns></returns>
        public bool IsInSamePlane(BoundingBox bb, double tolerance)
        {
            // Each test needs this box to be flat along two axes, which is a line, and matched to
            // the other box on those two axes; the other box is not checked for flatness.
            if (Math.Abs(_minY - _maxY) < tolerance && Math.Abs(_minZ - _maxZ) < tolerance && Math.Abs(_minY - bb._minY) < tolerance && Math.Abs(_minZ - bb._minZ) < tolerance )
            {
                return true;
            }
            if (Math.Abs(_minX - _maxX) < tolerance && Math.Abs(_minZ - _maxZ) < tolerance && Math.Abs(_minX - bb._minX) < tolerance && Math.Abs(_minZ - bb._minZ) < tolerance)
            {
                return true;
            }
            if (Math.Abs(_minX - _maxX) < tolerance && Math.Abs(_minY - _maxY) < tolerance && Math.Abs(_minX - bb._minX) < tolerance && Math.Abs(_minY - bb._minY) < tolerance)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true if given POINT is somewhere on the surface of the bg, with the given tolerance, and bg is not zero sized,
        /// i.e. it defines a single point
        /// </summary>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public bool IsPointOnBoundary(Point3D point, double tolerance)
        {
            if (!Includes(point, tolerance))
            {
                return false;
            }
            // An axis where the box is no wider than the tolerance is skipped, so a flat box does
            // not report every point in its plane as on the boundary.
            if ((_maxX - _minX) > tolerance)
            {
                if (Math.Abs(point.X - _minX) < tolerance || Math.Abs(point.X - _maxX) < tolerance)
                {
                    return true;
                }
            }
            if ((_maxY - _minY) > tolerance)
            {
                if (Math.Abs(point.Y - _minY) < tolerance || Math.Abs(point.Y - _maxY) < tolerance)
                {
                    return true;
                }
            }

            if ((_maxZ - _minZ) > tolerance)
            {
                if (Math.Abs(point.Z - _minZ) < tolerance || Math.Abs(point.Z - _maxZ) < tolerance)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true if given POINT is somewhere on the surface of the bg, with the given tolerance, and bg is not zero sized,
        /// i.e. it defines a single point
        /// </summary>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <param name="coordinate">this gives the equal coordinate that is found on the boundary</param>
        /// <param name="side">this defines which side of the boundary that is found</param>
        /// <returns></returns>
        public bool IsPointOnBoundary(Point3D point, double tolerance, out double coordinate, out EnumCoordinate side)
        {
            coordinate = 0;
            side = EnumCoordinate.Undefined;
            if (!Includes(point, tolerance))
            {
                return false;
            }
            // Unlike the overload above, the first axis wider than SnapTolerant decides the result
            // on its own: if the point is not on that axis's faces, false is returned without
            // checking Y or Z.
            if ((_maxX - _minX) >= Tolerance.SnapTolerant)
            {
                if (Math.Abs(point.X - _minX) < tolerance)
                {
                    coordinate = _minX;
                    side = EnumCoordinate.X;
                    return true;
                }
                if (Math.Abs(point.X - _maxX) < tolerance)
                {
                    coordinate = _maxX;
                    side = EnumCoordinate.X;
                    return true;
                }
                return false;
            }

            if ((_maxY - _minY) >= Tolerance.SnapTolerant)
            {
                if (Math.Abs(point.Y - _minY) < tolerance)
                {
                    coordinate = _minY;
                    side = EnumCoordinate.Y;
                    return true;
                }
                if (Math.Abs(point.Y - _maxY) < tolerance)
                {
                    coordinate = _maxY;
                    side = EnumCoordinate.Y;
                    return true;
                }
                return false;
            }
            if ((_maxZ - _minZ) >= Tolerance.SnapTolerant)
            {
                if (Math.Abs(point.Z - _minZ) < tolerance)
                {
                    coordinate = _minZ;
                    side = EnumCoordinate.Z;
                    return true;
                }
                if (Math.Abs(point.Z - _maxZ) < tolerance)
                {
                    coordinate = _maxZ;
                    side = EnumCoordinate.Z;
                    return true;
                }

                return false;
            }

            return false;
        }



        /// <summary>
        /// The amount the bounding boxes overlap does not consider where the overlap is, or in which direction.
        /// </summary>
        /// <param name="bb"></param>
        /// <returns>a value for the amount of overlap between two bounding boxes that may be comparable between other boxes</returns>
        public double CalcOverlappingValue(IBoundingBox bb)
        {
            // Per axis the overlap is the smaller max minus the larger min; a gap gives a negative
            // term, so disjoint boxes can still sum to a positive value if they overlap enough on
            // other axes.
            double maxX = Math.Min(_maxX, bb.MaxPoint.X);
            double minX = Math.Max(_minX, bb.MinPoint.X);
            double overlapX = maxX - minX;

            double maxY = Math.Min(_maxY, bb.MaxPoint.Y);
            double minY = Math.Max(_minY, bb.MinPoint.Y);
            double overlapY = maxY - minY;

            double maxZ = Math.Min(_maxZ, bb.MaxPoint.Z);
            double minZ = Math.Max(_minZ, bb.MinPoint.Z);
            double overlapZ = maxZ - minZ;
            // Example: overlaps of 2, 3 and -1 sum to 4. This is a sum of lengths, not a volume.
            return overlapX + overlapY + overlapZ;
        }

        /// <summary>
        /// Computes a heuristic measure of overlap between this and another bounding box.
        /// This is not necessarily a numerically precise measure of the geometric overlap
        /// between the boxes, but it rewards and punishes similar things as such a measure would;
        /// it ranges from 0 -> 100 where 0 corresponds to no overlap, and 100 corresponds to perfect overlap -
        /// ie, identical bounding boxes. Intermediate values correspond to varying degrees of overlap as judged by
        /// this heuristic.
        /// </summary>
        /// <returns></returns>
        public double GetRelativeBoxOverlap(IBoundingBox otherBox, EnumCoordinate coordinateToIgnore = EnumCoordinate.Undefined)
        {
            if (otherBox == null)
            {
                return 0;
            }

            // An ignored axis counts as full overlap (1), so it does not lower the product.
            double overlapX = coordinateToIgnore == EnumCoordinate.X ? 1 : GetRelativeCoordinateIntervalOverlap(_minX, _maxX, otherBox.MinPoint.X, otherBox.MaxPoint.X);
            double overlapY = coordinateToIgnore == EnumCoordinate.Y ? 1 : GetRelativeCoordinateIntervalOverlap(_minY, _maxY, otherBox.MinPoint.Y, otherBox.MaxPoint.Y);
            double overlapZ = coordinateToIgnore == EnumCoordinate.Z ? 1 : GetRelativeCoordinateIntervalOverlap(_minZ, _maxZ, otherBox.MinPoint.Z, otherBox.MaxPoint.Z);

            double volumeRatio = overlapX * overlapY * overlapZ;
            // Example: ratios of 0.5, 1 and 0.8 give 0.4, returned as 40.
            return volumeRatio * 100;
        }

        private static double GetRelativeCoordinateIntervalOverlap(double s1, double e1, double s2, double e2)
        {
            var minS1 = Math.Min(s1, e1);
            var maxS1 = Math.Max(s1, e1);
            var minS2 = Math.Min(s2, e2);
            var maxS2 = Math.Max(s2, e2);

            // Dividing by the longer interval means a short interval inside a long one scores
            // below 1. Example: [0,2] within [0,4] gives 2/4 = 0.5.
            var maxLength = Math.Max(maxS1 - minS1, maxS2 - minS2);
            if (maxLength < Tolerance.Snap1D)
            {
                // When both intervals are points, they count as fully overlapping only if they
                // coincide within Snap1D, which avoids dividing by a near-zero length.
                return Math.Abs(minS1 - minS2) < Tolerance.Snap1D ? 1 : 0;
            }

            var minS = Math.Min(minS1, minS2);
            var maxS = Math.Max(maxS1, maxS2);

            // Sum of both lengths minus the total span is the shared length; it is clamped at 0
            // for disjoint intervals.
            return Math.Max((maxS1 - minS1) + (maxS2 - minS2) - (maxS - minS), 0) / maxLength;
        }
        /// <summary>
        /// Includes does not work in the case that we are comparing two points. I.e. When this is a point, bb is a point and 
        /// bb is on this point. The limit by tolerance is not the correct application of the method, then.
        /// The result may therefore be true if these bbs with minimal size are not comparable, that is if tolerance exceeds the size of the bb.
        /// This is in conformity with expectation for other cases.
        /// </summary>
        /// <param name="bb"></param>
        /// <returns></returns>
        public bool Includes(BoundingBox bb)
        {
            // Two point-thin intervals along an axis are compared for equality, since the strict
            // test below could never pass.
            if (Math.Abs(bb._maxX - bb._minX) < Tolerance.Snap1D && Math.Abs(_maxX - _minX) < Tolerance.Snap1D)
            {
                if (Math.Abs(bb._maxX - _maxX) > Tolerance.Snap1D)
                {
                    return false;
                }
            }
            else if (bb._maxX > _maxX - Tolerance.Snap1D || bb._minX < _minX + Tolerance.Snap1D)
            {
                return false;
            }

            if (Math.Abs(bb._maxY - bb._minY) < Tolerance.Snap1D && Math.Abs(_maxY - _minY) < Tolerance.Snap1D)
            {
                if (Math.Abs(bb._maxY - _maxY) > Tolerance.Snap1D)
                {
                    return false;
                }
            }
            else if (bb._maxY > _maxY - Tolerance.Snap1D || bb._minY < _minY + Tolerance.Snap1D)
            {
                return false;
            }
            if (Math.Abs(bb._maxZ - bb._minZ) < Tolerance.Snap1D && Math.Abs(_maxZ - _minZ) < Tolerance.Snap1D)
            {
                if (Math.Abs(bb._maxZ - _maxZ) > Tolerance.Snap1D)
                {
                    return false;
                }
            }
            else if (bb._maxZ > _maxZ - Tolerance.Snap1D || bb._minZ < _minZ + Tolerance.Snap1D)
            {
                return false;
            }

            return true;
        }
               
        /// <summary>
        /// Unlike Includes, the tolerance loosens the test, so bb may reach up to the tolerance
        /// past each face and equal boxes count as included.
        /// </summary>
        public bool IncludesGentle(IBoundingBox bb, double tolerance = 1e-05)
        {
            if (Math.Abs(bb.MaxPoint.X - bb.MinPoint.X) < tolerance && Math.Abs(_maxX - _minX) < tolerance)
            {
                if (Math.Abs(bb.MaxPoint.X - _maxX) > tolerance)
                {
                    return false;
                }
            }
            else if (bb.MaxPoint.X > _maxX + tolerance || bb.MinPoint.X < _minX - tolerance)
            {
                return false;
            }

            if (Math.Abs(bb.MaxPoint.Y - bb.MinPoint.Y) < tolerance && Math.Abs(_maxY - _minY) < tolerance)
            {
                if (Math.Abs(bb.MaxPoint.Y - _maxY) > tolerance)
                {
                    return false;
                }
            }
            else if (bb.MaxPoint.Y > _maxY + tolerance || bb.MinPoint.Y < _minY - tolerance)
            {
                return false;
            }
            if (Math.Abs(bb.MaxPoint.Z - bb.MinPoint.Z) < tolerance && Math.Abs(_maxZ - _minZ) < tolerance)
            {
                if (Math.Abs(bb.MaxPoint.Z - _maxZ) > tolerance)
                {
                    return false;
                }
            }
            else if (bb.MaxPoint.Z > _maxZ + tolerance || bb.MinPoint.Z < _minZ - tolerance)
            {
                return false;
            }

            return true;
        }
        public bool IncludesGentle(BoundingBox bb, double tolerance = 1e-05)
        {
            if (Math.Abs(bb._maxX - bb._minX) < tolerance && Math.Abs(_maxX - _minX) < tolerance)
            {
                if (Math.Abs(bb._maxX - _maxX) > tolerance)
                {
                    return false;
                }
            }
            else if (bb._maxX > _maxX + tolerance || bb._minX < _minX - tolerance)
            {
                return false;
            }

            if (Math.Abs(bb._maxY - bb._minY) < tolerance && Math.Abs(_maxY - _minY) < tolerance)
            {
                if (Math.Abs(bb._maxY - _maxY) > tolerance)
                {
                    return false;
                }
            }
            else if (bb._maxY > _maxY + tolerance || bb._minY < _minY - tolerance)
            {
                return false;
            }
            if (Math.Abs(bb._maxZ - bb._minZ) < tolerance && Math.Abs(_maxZ - _minZ) < tolerance)
            {
                if (Math.Abs(bb._maxZ - _maxZ) > tolerance)
                {
                    return false;
                }
            }
            else if (bb._maxZ > _maxZ + tolerance || bb._minZ < _minZ - tolerance)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// This function tries to find the orientation of a surface based on the bounding box,
        /// by finding the smallest extent along the three axes.
        /// </summary>
        /// <returns> The orientation of the surface based on extents in the coordinate system. Can be used to obtain a surface mapping </returns>
        public EnumProjection GetGeometryOrientation()
        {
            double xExtent = MaxPoint.X - MinPoint.X;
            double yExtent = MaxPoint.Y - MinPoint.Y;
            double zExtent = MaxPoint.Z - MinPoint.Z;
            // Strict less-than: when two extents tie for smallest, none of these checks matches
            // and the result falls to the default below.
            if (xExtent < yExtent && xExtent < zExtent)
            {
                return EnumProjection.X;
            }
            if (yExtent < xExtent && yExtent < zExtent)
            {
                return EnumProjection.Y;
            }
            if (zExtent < xExtent && zExtent < yExtent)
            {
                return EnumProjection.Z;
            }

            // by default hull geom is served in Y axis, hence false preference here:
            return EnumProjection.Y;
        }

        /// <summary>
        /// Returns true if the extremities of the current bounding box are the same as in given box on a per-element basis.
        /// To be used instead of an equality operation.
        /// </summary>
        /// <param name="otherBB">Other BoundingBox to compare extremities with.</param>
        /// <param name="tolerancePerCoordinate">Length tolerance applied per coordinate axis when comparing points.</param>
        /// <returns>True if <see cref="MinPoint"/> and <see cref="MaxPoint"/> are equal in both boxes.</returns>
        public bool IsEqualTo(BoundingBox otherBB, double? tolerancePerCoordinate = null)
        {
            // A missing tolerance falls back to Snap1D; comparisons use greater-than, so a
            // difference equal to the tolerance still counts as equal.
            if (tolerancePerCoordinate == null)
            {
                tolerancePerCoordinate = Tolerance.Snap1D;
            }

            if (Math.Abs(_minX - otherBB._minX) > tolerancePerCoordinate ||
                Math.Abs(_minY - otherBB._minY) > tolerancePerCoordinate ||
                Math.Abs(_minZ - otherBB._minZ) > tolerancePerCoordinate)
            {
                return false;
            }

            if (Math.Abs(_maxX - otherBB._maxX) > tolerancePerCoordinate ||
                Math.Abs(_maxY - otherBB._maxY) > tolerancePerCoordinate ||
                Math.Abs(_maxZ - otherBB._maxZ) > tolerancePerCoordinate)
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            return "Bb[" + MinPoint.ToString() + "]["  + MaxPoint.ToString() + "]";
        }

        public bool IsValid
        {
            get
            {
                // Any infinite minimum fails, including positive infinity, which is what Reset
                // leaves behind.
                if (double.IsInfinity(_minX) || double.IsInfinity(_minY) || double.IsInfinity(_minZ))
                {
                    return false;
                }
                if (double.IsNegativeInfinity(_maxX) || double.IsNegativeInfinity(_maxY) || double.IsNegativeInfinity(_maxZ))
                {
                    return false;
                }

                // A box whose both corners lie at the origin is treated as invalid, the same empty
                // state Update skips.
                if ((MinPoint - new Point3D(0, 0, 0)).LengthSquared < Tolerance.Default && (MaxPoint - new Point3D(0, 0, 0)).LengthSquared < Tolerance.Default)
                {
                    return false;
                }
                // Min may exceed max by up to Tolerance.Default and still count as valid.
                if (MaxPoint.X < MinPoint.X - Tolerance.Default)
                {
                    return false;
                }
                if (MaxPoint.Y < MinPoint.Y - Tolerance.Default)
                {
                    return false;
                }
                if (MaxPoint.Z < MinPoint.Z - Tolerance.Default)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Expands a bounding box with domain as given as input delta.
        /// </summary>
        /// <param name="delta"></param>
        /// <returns></returns>
        public BoundingBox Expand(double delta)
        {
            return Expand(delta, delta, delta);
        }

        /// <summary>
        /// Expands a bounding box with domain as given as input delta.
        /// </summary>
        /// <param name="dX"></param>
        /// <param name="dY"></param>
        /// <param name="dZ"></param>
        /// <returns></returns>
        public BoundingBox Expand(double dX, double dY, double dZ)
        {
            // Returns a new box and leaves this one unchanged; a negative delta shrinks it and can
            // produce min above max.
            var expanded = new BoundingBox();
            expanded.SetBoundingBox(_minX - dX, _minY - dY, _minZ - dZ, _maxX + dX, _maxY + dY, _maxZ + dZ);
            return expanded;
        }
    }
}
