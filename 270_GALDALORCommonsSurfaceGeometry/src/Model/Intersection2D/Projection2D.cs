namespace GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;

using System;
using System.Linq;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using System.Text.Json.Serialization;
using OBBEBEX.One.Geometry;
using System.Collections.Generic;

/// <summary>
/// Represent a plane in a geometry used for measurement creation. Local x, y, and z refers to this projection plane.
/// The origin of the plane is the same as the global origin but the plane could be transformed relatively to the global origin.
/// To support projection of mass points onto the plane, a global origin is needed. Inside a section the sections global
/// origin is used, otherwise it is the geometry global origin.
/// </summary>
[Serializable]
public class Projection2D : IProjection2D
{
    /// <summary>
    /// Holds the "Pos" value read from JSON until the "Type" setter runs, because the plane can
    /// only be built once the projection type is known.
    /// </summary>
    [NonSerialized] private double _pendingPosition;
    [NonSerialized] private Matrix3DS _worldToLocal = Matrix3DS.Identity;
    [NonSerialized] private Matrix3DS _localToWorld = Matrix3DS.Identity;
    [NonSerialized] private Point3D _globalOrigin;
    [NonSerialized] private Plane _plane;
    private EnumProjection _projection;

    /// <summary>
    /// One point in the global coordinate system that on the infinite plane.
    /// </summary>
    [JsonIgnore]
    public Point3DS P1 { get; set; }

    /// <summary>
    /// One point in the global coordinate system that on the infinite plane.
    /// </summary>
    [JsonIgnore]
    public Point3DS P2 { get; set; }

    /// <summary>
    /// One point in the global coordinate system that on the infinite plane.
    /// </summary>
    [JsonIgnore]
    public Point3DS P3 { get; set; }

    /// <summary>
    /// Degenerate representation of an infinite X, Y, or Z plane. It outputs the X, Y, or Z coordinate of the P1 point if the projection is defined.
    /// </summary>
    [JsonPropertyName("Pos")]
    public double PositionJson
    {
        get
        {
            if (_projection.IsX())
                return P1.X;
            if (_projection.IsY())
                return P1.Y;
            // For plane projections and undefined ones the serialized position is always 0.0,
            // since the plane is then described by points rather than one axis value.
            return _projection.IsZ() ? P1.Z : 0.0;
        }
        set
        {
            // Only stores the value; if "Type" is read before "Pos", the pending position is still
            // zero when the plane is built.
            _pendingPosition = value;
        }
    }

    /// <summary>
    /// The offset of the projection local coordinate system relative to the global origin.
    /// </summary>
    [JsonIgnore]
    public Point3D GlobalOrigin => _globalOrigin;

    /// <summary>
    /// Plane that is intersecting the surface in 3 dimensions.
    /// </summary>
    [JsonIgnore]
    public Plane Plane
    {
        get => _plane;
        set => _plane = value;
    }

    /// <summary>
    /// Transformation matrix from world coordinate to local coordinate space. The location of the origin is not included in the matrix.
    /// </summary>
    [JsonIgnore]
    public Matrix3DS WorldToLocal
    {
        get => _worldToLocal;
        set => _worldToLocal = value;
    }

    /// <summary>
    /// Transformation matrix from local coordinate to world coordinate space. The location of the origin is not included in the matrix.
    /// </summary>
    [JsonIgnore]
    public Matrix3DS LocalToWorld
    {
        get => _localToWorld;
        set => _localToWorld = value;
    }

    /// <summary>
    /// Normalized normal of the infinite plane.
    /// </summary>
    [JsonIgnore]
    public Vector3DS Normal { get; private set; }

    /// <summary>
    /// Type of the projection.
    /// </summary>
    [JsonIgnore]
    public EnumProjection Projection => _projection;

    /// <summary>
    /// Type of the projection. Used when serializing.
    /// </summary>
    [JsonPropertyName("Type")]
    public EnumProjection ProjectionJson
    {
        get => _projection;
        set
        {
            _projection = value;
            // A zero position with an undefined type is treated as an empty projection and leaves
            // the plane and matrices untouched.
            if (_pendingPosition == 0.0 && value == EnumProjection.Undefined)
                return;

            // Rebuilding the plane here means the serialized form only needs the type and one
            // coordinate for X, Y and Z planes.
            if (value.IsX())
                SetXProjection(_pendingPosition);
            else if (value.IsY())
                SetYProjection(_pendingPosition);
            else if (value.IsZ())
                SetZProjection(_pendingPosition);
        }
    }

    /// <summary>
    /// Set a X, Y, or Z projection for the model with a plane with the following vectors: u (0, 1, 0), v (0, 0, 1), and w (1, 0, 0).
    /// </summary>
    /// <param name="projection">The new projection.</param>
    /// <param name="projPoint">Point in the projection plane.</param>
    public void SetProjection(EnumProjection projection, Point3D projPoint)
    {
        _projection = projection;

        // Only the matching coordinate of projPoint is kept, so SetProjection(X, (3, 7, 9)) gives
        // the plane x = 3 through (3, 0, 0).
        if (projection.ToEnumCoordinate() == EnumCoordinate.X)
        {
            // The X and Z normals point along the negative axis while the Y normal is positive;
            // changing a sign flips the derived U and V axes and the local coordinates.
            var normal = new Vector3D(-1, 0, 0);
            var projPointX = new Point3D(projPoint.X, 0, 0);
            SetProjection(projPointX, normal);
        }
        else if (projection.ToEnumCoordinate() == EnumCoordinate.Y)
        {
            var normal = new Vector3D(0, 1, 0);
            var projPointY = new Point3D(0, projPoint.Y, 0);
            SetProjection(projPointY, normal);
        }
        else if (projection.ToEnumCoordinate() == EnumCoordinate.Z)
        {
            var normal = new Vector3D(0, 0, -1);
            var projPointZ = new Point3D(0, 0, projPoint.Z);
            SetProjection(projPointZ, normal);
        }
    }

    /// <summary>
    /// Set a X, Y, or Z projection for the model with a plane with the following vectors: u (0, 1, 0), v (0, 0, 1), and w (1, 0, 0).
    /// </summary>
    /// <param name="projection">The new projection.</param>
    /// <param name="value">value to be projected.</param>
    public void SetProjection(EnumProjection projection, double value)
    {
        // The value is copied into all three coordinates so whichever axis the projection picks
        // reads it.
        SetProjection(projection, new Point3D(value, value, value));
    }

    /// <summary>
    /// Set a X, Y, or Z projection for the model with a plane with the following vectors: u (0, 1, 0), v (0, 0, 1), and w (1, 0, 0).
    /// </summary>
    /// <param name="coordinate">The new coordinate projection.</param>
    /// <param name="value">value to be projected.</param>
    public void SetProjection(EnumCoordinate coordinate, double value)
    {
        EnumProjection enumProjection = GetProjection(coordinate);
        SetProjection(enumProjection, new Point3D(value, value, value));
    }

    private static EnumProjection GetProjection(EnumCoordinate coordinate)
    {
        switch (coordinate)
        {
            case EnumCoordinate.Undefined:
                return EnumProjection.Undefined;
            case EnumCoordinate.X:
                return EnumProjection.X;
            case EnumCoordinate.Y:
                return EnumProjection.Y;
            case EnumCoordinate.Z:
                return EnumProjection.Z;
            default:
                // Any coordinate outside the four listed values is rejected rather than mapped to
                // Undefined.
                throw new ArgumentOutOfRangeException(nameof(coordinate), coordinate, null);
        }
    }

    /// <summary>
    /// Set a plane projection using a point and a vector to define a plane.
    /// </summary>
    /// <param name="p0">Point in the plane</param>
    /// <param name="n">normal of the plane</param>
    /// <param name="globalOrigin">Optional global origin for the plane.</param>
    public void SetProjection(Point3D p0, Vector3D n, Point3D globalOrigin = default)
    {
        // The plane must be set before the axes, because SetProjectionAxes reads _plane.Normal.
        SetPlane(p0, n);
        SetProjectionAxes(globalOrigin);
    }

    /// <summary>
    /// Set a plane projection using a point and a vector to define a plane.
    /// </summary>
    /// <param name="p0">Point in the plane</param>
    /// <param name="n">normal of the plane</param>
    /// <param name="globalOrigin">Optional global origin for the plane.</param>
    /// <param name="approximateUAxis">
    /// Optional direction to help orient inferred projection U axis. When provided,
    /// the inferred U is made more compatible with this axis to reduce arbitrary sign flips
    /// across otherwise equivalent peer planes.
    /// </param>
    public void SetProjection(Point3D p0, Vector3D n, Point3D globalOrigin, Vector3D? approximateUAxis)
    {
        SetPlane(p0, n);
        SetProjectionAxes(globalOrigin, approximateUAxis);
    }

    /// <summary>
    /// Set a plane projection using three points on a plane.
    /// </summary>
    /// <param name="p0">Point in the plane</param>
    /// <param name="p1">Point in the plane</param>
    /// <param name="p2">Point in the plane</param>
    public void SetProjection(Point3D p0, Point3D p1, Point3D p2)
    {
        SetPlane(p0, p1, p2);
        SetProjectionAxes();
    }

    /// <summary>
    /// Set projection for a geometry with a local coordinate system using only direction vectors from the global coordiante system.
    /// </summary>
    /// <param name="uDirection">Vector that points in the same direction as the local x-axis.</param>
    /// <param name="vDirection">Vector that points in the same direction as the local y-axis.</param>
    /// <param name="wDirection">Vector that points in the same direction as the local z-axis.</param>
    /// <param name="localOrigin">Location of the localOrigin.</param>
    public void SetProjection(Vector3D uDirection, Vector3D vDirection, Vector3D wDirection,
        Point3D localOrigin = default)
    {
        // The three vectors form the local-to-world rotation; the plane is then derived from
        // transformed points.
        var transformation = new Matrix3DS(uDirection, vDirection, wDirection);
        SetProjection(transformation, localOrigin);
    }

    /// <summary>
    /// Set projection for a geometry with a local coordinate system using only direction vectors from the global coordiante system.
    /// </summary>
    /// <param name="uDirection">Vector that points in the same direction as the local x-axis.</param>
    /// <param name="vDirection">Vector that points in the same direction as the local y-axis.</param>
    /// <param name="localOrigin">Location of the localOrigin.</param>
    public void SetProjection(Vector3D uDirection, Vector3D vDirection, Point3D localOrigin = default)
    {
        var transformation = new Matrix3DS(uDirection, vDirection);
        // The matrix set here is replaced by SetProjectionAxes below, which derives U and V from
        // the plane normal instead of keeping uDirection and vDirection.
        SetTransformationMatrix(transformation, localOrigin);

        // Normal is u × v, so u = (1, 0, 0) and v = (0, 1, 0) give the normal (0, 0, 1).
        Vector3DS normal = Vector3D.CrossProduct(uDirection, vDirection);
        normal.Normalize();
        SetPlane(localOrigin, normal);

        SetProjectionAxes(localOrigin);
    }

    /// <summary>
    /// Set projection for a geometry with a local coordinate system using only direction vectors from the global coordiante system.
    /// </summary>
    /// <param name="transformation">Transformation from local to global space.</param>
    /// <param name="localOrigin">Location of the localOrigin.</param>
    public void SetProjection(Matrix3DS transformation, Point3D localOrigin = default)
    {
        SetTransformationMatrix(transformation, localOrigin);

        //There is no support for plane normal in the transformation matrix so we use points and then create a plane.
        var globalPoint1 = new Point3D(0, 0, 0);
        // Three non-collinear points on the local z = 0 plane; once transformed they span the
        // global plane, since the matrix cannot carry a normal directly.
        var globalPoint2 = new Point3D(10, 0, 0);
        var globalPoint3 = new Point3D(10, 10, 0);

        // Point must be transformed.
        Point3D localPoint1 = LocalToWorld.Transform(globalPoint1);
        Point3D localPoint2 = LocalToWorld.Transform(globalPoint2);
        Point3D localPoint3 = LocalToWorld.Transform(globalPoint3);

        SetPlane(localPoint1, localPoint2, localPoint3);
    }

    private void SetTransformationMatrix(Matrix3DS matrix, Point3DS localOrigin)
    {
        _localToWorld = matrix;

        // The origin goes into the offset terms so that Transform also translates points, not only
        // rotates them.
        _localToWorld.OffsetX = localOrigin.X;
        _localToWorld.OffsetY = localOrigin.Y;
        _localToWorld.OffsetZ = localOrigin.Z;

        // WorldToLocal is kept as the exact inverse of LocalToWorld, so both matrices must be
        // replaced together.
        _worldToLocal = _localToWorld.Inverse();
    }

    private void SetProjectionAxes(Point3D globalOrigin = default, Vector3D? approximateUAxis = null)
    {
        _globalOrigin = globalOrigin;

        // With a zero-length normal the axes cannot be derived, so the previous matrices are kept
        // and only the global origin changes.
        if (_plane.Normal.Length <= Tolerance.Snap)
            return;

        //Origo for the local (projection) coordinate system.
        Point3D origin = _plane.GetProjectedPoint(globalOrigin);

        // Project some random point not in the same line as the plane normal.
        var globalPoint = new Vector3D(0, 1, 0);
        // Uses the Y unit vector unless |Normal.X| is smaller than |Normal.Y| or |Normal.Z|, then
        // the X unit vector; the chosen vector stays far enough from the normal that its
        // projection onto the plane is not close to zero.
        if (Math.Abs(_plane.Normal.X) < Math.Abs(_plane.Normal.Y)
            || Math.Abs(_plane.Normal.X) < Math.Abs(_plane.Normal.Z))
            globalPoint = new Vector3D(1, 0, 0);

        var globalUPoint = globalOrigin + globalPoint;
        var U = (Vector3DS)(_plane.GetProjectedPoint(globalUPoint) - origin);
        // Projection only fixes the U line, not its sign; the flipped copy allows choosing the
        // sign closest to the hint.
        var flippedU = U * -1;
        if (approximateUAxis != null)
        {
            // Prefer the direction closest to the approximate U axis.
            if (Vector3D.AngleBetween(U, approximateUAxis.Value) >
                Vector3D.AngleBetween(flippedU, approximateUAxis.Value))
            {
                U = flippedU;
            }
        }

        U.Normalize();

        // Guards against a projected U of zero length, whose normalization gives NaN; in that case
        // the old matrices are kept.
        if (U.Length <= Tolerance.Snap || double.IsNaN(U.Length))
            return;

        // V = U × normal, so V lies in the plane and is perpendicular to U; swapping the operands
        // mirrors the local v-axis.
        var V = (Vector3DS)Vector3D.CrossProduct(U, _plane.Normal);
        V.Normalize();

        if (V.Length <= Tolerance.Snap || double.IsNaN(V.Length))
            return;
        _localToWorld = new Matrix3DS(U, V);

        var offset = new Vector3D(origin.X, origin.Y, origin.Z);
        _localToWorld.OffsetX = offset.X;
        _localToWorld.OffsetY = offset.Y;
        _localToWorld.OffsetZ = offset.Z;

        // Built from the same U, V and offset and then inverted, so WorldToLocal maps global
        // points to local (u, v, w) relative to the projected origin.
        _worldToLocal = new Matrix3DS(U, V);
        _worldToLocal.OffsetX = offset.X;
        _worldToLocal.OffsetY = offset.Y;
        _worldToLocal.OffsetZ = offset.Z;
        _worldToLocal.Invert();
    }

    /// <summary>
    /// Transformed vector in local coordinate space that is pointing towards the positive local u-direction.
    /// </summary>
    /// <returns>Vector pointing towards the positive local u-direction.</returns>
    public Vector3D GetUAxisVector()
    {
        // The first matrix row holds U because the matrix is built as new Matrix3DS(U, V).
        return new Vector3D(_localToWorld.M11, _localToWorld.M12, _localToWorld.M13);
    }

    /// <summary>
    /// Transformed vector in local coordinate space that is pointing towards the positive local v-direction.
    /// </summary>
    /// <returns>Vector pointing towards the positive local v-direction.</returns>
    public Vector3D GetVAxisVector()
    {
        return new Vector3D(_localToWorld.M21, _localToWorld.M22, _localToWorld.M23);
    }

    /// <summary>
    /// Try to find a name for axis u. If no X, Y, or Z direction is found return the u-axis.
    /// </summary>
    /// <returns></returns>
    public string GetUAxisName()
    {
        // Falls back to "U" when the axis is not parallel to a global axis within
        // Tolerance.Snap1D.
        return TryGetCoordinateAxisU(out EnumCoordinate coordinateAxis) ? coordinateAxis.ToString() : "U";
    }

    /// <summary>
    /// Try to find a name for axis V. If no X, Y, or Z direction is found return the V-axis.
    /// </summary>
    /// <returns></returns>
    public string GetVAxisName()
    {
        return TryGetCoordinateAxisV(out EnumCoordinate coordinateAxis) ? coordinateAxis.ToString() : "V";
    }

    /// <summary>
    /// Try to find a coordinate that is in the same direction as axis U.
    /// </summary>
    /// <returns></returns>
    public bool TryGetCoordinateAxisU(out EnumCoordinate axis)
    {
        axis = EnumCoordinate.Undefined;
        if (TryGetCoordinateAxisFromVector(GetUAxisVector(), out EnumCoordinate value))
            axis = value;
        return axis != EnumCoordinate.Undefined;
    }

    /// <summary>
    /// Try to find a coordinate that is in the same direction as axis V.
    /// </summary>
    /// <returns></returns>
    public bool TryGetCoordinateAxisV(out EnumCoordinate axis)
    {
        axis = EnumCoordinate.Undefined;
        if (TryGetCoordinateAxisFromVector(GetVAxisVector(), out EnumCoordinate value))
            axis = value;
        return axis != EnumCoordinate.Undefined;
    }

    private static bool TryGetCoordinateAxisFromVector(Vector3D vector, out EnumCoordinate axis)
    {
        axis = EnumCoordinate.Undefined;
        // The sign is ignored, so both (-1, 0, 0) and (1, 0, 0) map to X.
        if (Math.Abs(vector.X) > Tolerance.Snap1D && Math.Abs(vector.Y) < Tolerance.Snap1D && Math.Abs(vector.Z) < Tolerance.Snap1D)
            axis = EnumCoordinate.X;
        else if (Math.Abs(vector.Y) > Tolerance.Snap1D && Math.Abs(vector.X) < Tolerance.Snap1D && Math.Abs(vector.Z) < Tolerance.Snap1D)
            axis = EnumCoordinate.Y;
        else if (Math.Abs(vector.Z) > Tolerance.Snap1D && Math.Abs(vector.X) < Tolerance.Snap1D && Math.Abs(vector.Y) < Tolerance.Snap1D)
            axis = EnumCoordinate.Z;

        return axis != EnumCoordinate.Undefined;
    }

    private void SetPlane(Point3D p0, Vector3D n)
    {
        //used for serialization.
        P1 = p0;
        // P1 stores the original point for serialization and GetPlaneObject, while P2 and P3 are
        // left as they were.
        _plane = new Plane(p0, n);
        Normal = _plane.Normal.Normalized();
        // The type is inferred only when it is undefined, so an explicit X, Y or Z type set
        // earlier stays as it is.
        if (_projection == EnumProjection.Undefined)
            SetProjectionFromPlane();
    }

    private void SetPlane(Point3D p0, Point3D p1, Point3D p2)
    {
        //Used for serialization.
        P1 = p0;
        P2 = p1;
        P3 = p2;

        // For axis-aligned types, the three points only supply a coordinate of p0; p1 and p2 are
        // stored but do not change the plane.
        if (_projection == EnumProjection.X || _projection == EnumProjection.YZ
                                            || _projection == EnumProjection.ZY)
        {
            var normal = SProjectionHelper.GetNormal(EnumIntersectPlane.X);
            var point = SProjectionHelper.GetPointOnPlane(EnumIntersectPlane.X, p0.X);
            _plane = new Plane(point, normal);
        }
        else if (_projection == EnumProjection.Y || _projection == EnumProjection.XZ)
        {
            var normal = SProjectionHelper.GetNormal(EnumIntersectPlane.Y);
            var point = SProjectionHelper.GetPointOnPlane(EnumIntersectPlane.Y, p0.Y);
            _plane = new Plane(point, normal);
        }
        else if (_projection == EnumProjection.Z || _projection == EnumProjection.XY)
        {
            var normal = SProjectionHelper.GetNormal(EnumIntersectPlane.Z);
            var point = SProjectionHelper.GetPointOnPlane(EnumIntersectPlane.Z, p0.Z);
            _plane = new Plane(point, normal);
        }
        else
        {
            // Only for a non-axis-aligned or undefined type does the plane pass through all three
            // points, and its type is then inferred from the normal.
            _plane = new Plane(p0, p1, p2);
            SetProjectionFromPlane();
        }

        Normal = _plane.Normal.Normalized();
    }
    

    /// <summary>
    /// Return an object that is representing the plane.
    /// </summary>
    /// <returns></returns>
    public PlaneObject GetPlaneObject()
    {
        // Axis projections are serialized as one axis value taken from P1, so P1 has to hold the
        // plane position.
        if (Projection.ToEnumCoordinate() == EnumCoordinate.X)
            return new PlaneObject(EnumIntersectPlane.X, P1.X);
        if (Projection.ToEnumCoordinate() == EnumCoordinate.Y)
            return new PlaneObject(EnumIntersectPlane.Y, P1.Y);
        if (Projection.ToEnumCoordinate() == EnumCoordinate.Z)
            return new PlaneObject(EnumIntersectPlane.Z, P1.Z);

        var plane = new PlaneObject();
        // The three-point form is used only when the normal is near zero, and then P2 and P3 must
        // have been set.
        if (Normal.LengthSquared > Tolerance.SnapSquared)
        {
            plane.PlaneType = EnumPlaneType.PointNormal;
            plane.Normal = Normal;
            plane.P1 = new PointObject(P1);
        }
        else
        {
            plane.PlaneType = EnumPlaneType.ThreePoint;
            plane.P1 = new PointObject(P1);
            plane.P2 = new PointObject(P2);
            plane.P3 = new PointObject(P3);
        }

        return plane;
    }

    /// <summary>
    /// Check if the projection is defined as a x, y or z projection.
    /// </summary>
    /// <param name="coordinate">Set to X, Y or Z coordinate if projection is a coordinate plane.</param>
    /// <param name="valueInMeter">Meter position in the global x, y or z coordinate system.</param>
    /// <returns></returns>
    public bool IsCoordinatePlane(out EnumCoordinate coordinate, out double valueInMeter)
    {
        coordinate = Projection.ToEnumCoordinate();
        // When the projection is not a coordinate plane, the value reads the Undefined coordinate
        // of P1, so callers should check the return value first.
        valueInMeter = P1.GetCoordinate(coordinate);
        return coordinate != EnumCoordinate.Undefined;
    }

    /// <summary>
    /// Check if the line segment is crossing the plane or if the line is in the plane.
    /// A line where one point is outside a plane, and the other is in the plane is counted as crossing the plane.
    /// </summary>
    public bool IsCrossingPlane(Point3D p1, Point3D p2)
    {
        // Axis-aligned types pass true, the fast axis-aligned check; all other planes use the
        // general check.
        if (_projection == EnumProjection.X || _projection == EnumProjection.YZ || _projection == EnumProjection.ZY)
            return PlaneObject.IsCrossingPlane(_plane, p1, p2, true);
        if (_projection == EnumProjection.Y || _projection == EnumProjection.XZ)
            return PlaneObject.IsCrossingPlane(_plane, p1, p2, true);
        if (_projection == EnumProjection.Z || _projection == EnumProjection.XY)
            return PlaneObject.IsCrossingPlane(_plane, p1, p2, true);

        // Check for a plane with normal pointing towards X, Y, or Z direction, if no normal then do a slower but accurate check.
        return PlaneObject.IsCrossingPlane(_plane, p1, p2, false);
    }

    /// <summary>
    /// Check if the line segment is touching or crossing the plane.
    /// </summary>
    public bool IsTouchingOrCrossingPlane(Point3D p1, Point3D p2)
    {
        if (_projection == EnumProjection.X || _projection == EnumProjection.YZ || _projection == EnumProjection.ZY)
            return PlaneObject.IsTouchingOrCrossingPlane(_plane, p1, p2, true);
        if (_projection == EnumProjection.Y || _projection == EnumProjection.XZ)
            return PlaneObject.IsTouchingOrCrossingPlane(_plane, p1, p2, true);
        if (_projection == EnumProjection.Z || _projection == EnumProjection.XY)
            return PlaneObject.IsTouchingOrCrossingPlane(_plane, p1, p2, true);

        return PlaneObject.IsTouchingOrCrossingPlane(_plane, p1, p2, false);
    }

    private void SetProjectionFromPlane()
    {
        // An axis-aligned normal gets the two-letter type of the plane it spans, for example the
        // normal (1, 0, 0) gives YZ, which the X/YZ/ZY checks elsewhere treat as an X plane.
        if (Math.Abs(Normal.X) > Tolerance.Snap1D && Math.Abs(Normal.Y) < Tolerance.Snap1D &&
            Math.Abs(Normal.Z) < Tolerance.Snap1D)
        {
            _projection = EnumProjection.YZ;
        }
        else if (Math.Abs(Normal.X) < Tolerance.Snap1D && Math.Abs(Normal.Y) > Tolerance.Snap1D &&
                 Math.Abs(Normal.Z) < Tolerance.Snap1D)
        {
            _projection = EnumProjection.XZ;
        }
        else if (Math.Abs(Normal.X) < Tolerance.Snap1D && Math.Abs(Normal.Y) < Tolerance.Snap1D &&
                 Math.Abs(Normal.Z) > Tolerance.Snap1D)
        {
            _projection = EnumProjection.XY;
        }
        else
        {
            // Anything tilted beyond Snap1D on two axes is a general plane.
            _projection = EnumProjection.Plane;
        }
    }

    /// <summary>
    /// Set the projection to be an uZ plane with normal along X-coordinate.
    /// </summary>
    /// <param name="xPositionInMeters">Position in x-direction.</param>
    public void SetXProjection(double xPositionInMeters)
    {
        SetProjection(EnumProjection.X, new Point3D(xPositionInMeters, 0, 0));
    }

    /// <summary>
    /// Set the projection to be an uZ plane with normal along Y-coordinate.
    /// </summary>
    /// <param name="yPositionInMeters">Position in Y-direction.</param>
    public void SetYProjection(double yPositionInMeters)
    {
        SetProjection(EnumProjection.Y, new Point3D(0, yPositionInMeters, 0));
    }

    /// <summary>
    /// Set the projection to be an uY plane with normal along Z-coordinate.
    /// </summary>
    /// <param name="zPositionInMeters">Position in Z-direction.</param>
    public void SetZProjection(double zPositionInMeters)
    {
        SetProjection(EnumProjection.Z, new Point3D(0, 0, zPositionInMeters));
    }

    /// <summary>
    /// Check if the projection has the same normal, position point, and projection as another projection.
    /// </summary>
    public bool PlaneEquals(Projection2D projection2D)
    {
        if (projection2D == null) return false;
        if (ReferenceEquals(projection2D, this)) return true;

        // Equality compares the serialized plane descriptions, so two projections built in
        // different ways are equal when they describe the same plane.
        return GetPlaneObject().IsSamePlaneAs(projection2D.GetPlaneObject());
    }

    /// <summary>
    /// Check if this projection is included in the collection projections.
    /// Also check the plane equality.
    /// </summary>
    public bool IsInCollection(IEnumerable<Projection2D> collectionItems)
    {
        return collectionItems is not null && collectionItems.Any(PlaneEquals);
    }

    /// <summary>
    /// Create a copy of this projectio2D that have the same vectors as this projection2D but in another geometry.
    /// </summary>
    /// <returns></returns>
    public Projection2D CreateCopy(TransformationInfo transInfo)
    {
        var projection = new Projection2D();

        // A zero-length normal means the plane came from three points, so the points themselves
        // are transformed into the other geometry.
        if (_plane.Normal.Length <= Tolerance.Snap)
        {
            var p1 = transInfo.TransformPoint(P1);
            var p2 = transInfo.TransformPoint(P2);
            var p3 = transInfo.TransformPoint(P3);
            projection.SetProjection(p1, p2, p3);
        }
        else
        {
            var normal = _plane.Normal;
            var pos = _plane.Position;
            var newPos = transInfo.TransformPoint(pos);
            var newNormal = transInfo.TransformRelativeVector(normal);

            // The normal is transformed as a relative vector, so translation does not affect it;
            // the global origin is passed on unchanged and is not transformed.
            projection.SetProjection(newPos, newNormal, GlobalOrigin);
        }

        return projection;
    }
}
