/*
 * Describes one geometric limit: a surface, one or more intersection curves, or an axis-parallel
 * plane at a coordinate Value, paired with a GeometryRestrictions condition and a
 * RestrictionPlane. Every constructor ends in Initialize or SetLimitFromAxisAndValue, which fill
 * Surface, Value, Restriction, RestrictionPlane and CombinedSurface, and all later point tests
 * read only these fields plus IntersectionCurves. The point tests branch on Restriction first:
 * Inside and Outside use the tangent plane of the limit surface, LeftSide and RightSide use the
 * turning sense against a single limit curve, and LessThan or GreaterThan compare one coordinate.
 * For Inside, Outside and side tests, the caller's curve, or a temporary straight segment from the
 * test point to its nearest limit point, is sampled a short parameter step away from the limit
 * point to find which side the test point lies on. Equality, naming and ToString read the same
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceGeometry
{
    /// <summary>
    /// XmlSerializer writes the public fields and settable properties; members marked XmlIgnore
    /// (HasOffset, ExternalReference and backedUpErrorResultCurves) are not written.
    /// </summary>
    [Serializable]
    public class SurfaceLimit : ISurfaceLimit, ILimit, ISurfaceLimitBase, IComparableLimit
    {
        /// <summary>
        /// Starts as Vector3D.Undefined, which HasOffset treats as no offset until a real direction
        /// is assigned.
        /// </summary>
        public Vector3D OffsetDirection { get; set; } = Vector3D.Undefined;

        /// <summary>
        /// The combined surface the surface the limit is based on. This represents the unrestricted hull.
        /// </summary>
        public Surface CombinedSurface;

        /// <summary>
        /// This field relates to all the fillers and compartments 
        /// that have limits with the same plane and same ID.
        /// <value>0 means no direct relation</value>
        /// </summary>
        public int LimitGroupId;

        /// <summary>
        /// Every constructor overwrites this initial instance: with the given surface, with a
        /// prepared PlaneObject, or with null for a curve limit. A null Surface is what HasCurve,
        /// IsCurveLimit and Equals use to recognise a curve-only limit.
        /// </summary>
        public Surface Surface = new Surface();

        /// <summary>
        /// The surface the limit is based on. The reason it has a surface in the first place is that compound curves can have different bounding boxes although they represent the same geometry.
        /// </summary>
        public Surface UnTransformedCombinedSubSurface { get; set; }

        /// <summary>
        /// The plane to be restricted to. The plane is orthogonal to the given axis.
        /// E.g. if the restriction plane is EnumIntersectPlane.X, the plane is the X=0 plane.
        /// </summary>
        public EnumIntersectPlane RestrictionPlane = EnumIntersectPlane.Y;

        /// <summary>
        ///  The curve the limit is based on.
        ///  May contain more than one curve if the limit represents an open volume, such as the difference between hull and wall.
        /// </summary>
        public List<Curve> IntersectionCurves = new List<Curve>();

        /// <summary>
        /// displayname of the limit
        /// </summary>
        public string Name = " ";

        /// <summary>
        /// Intersection faces of limit
        /// </summary>
        public List<Face> IntersectionFaces = new List<Face>();

        /// <summary>
        /// Bounding box of the limit surface
        /// </summary>
        public BoundingBox BoundingBox { get; set; }

        /// <summary>
        /// All bounding points of the area defined by all limits
        /// </summary>
        public Model.BoundingPoints BoundingPoints { get; set; }

        /// <summary>
        /// Read only together with OffsetDirection; a value within Snap1D of zero counts as no
        /// offset in HasOffset.
        /// </summary>
        public double Offset { get; set; }

        [XmlIgnore]
        public bool HasOffset
        {
            get
            {
                // Three conditions must all hold: a surface exists, the direction is defined, and
                // the direction length exceeds Snap1D, compared squared to avoid a square root.
                // Only then does the offset size decide. Example: direction (0,0,1) with Offset 0
                // gives false, and Offset 0.5 gives true when Snap1D is below 0.5.
                if (Surface != null && !Vector3D.IsUndefined(OffsetDirection))
                {
                    if (OffsetDirection.LengthSquared > Tolerance.Snap1D * Tolerance.Snap1D)
                    {
                        return Math.Abs(Offset) > Tolerance.Snap1D;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Extra restriction and plane pairs kept next to the main Restriction; they can be passed
        /// one at a time to the IsPointWithinOrOnLimitPoint overload that takes a LimitRestriction.
        /// </summary>
        public List<LimitRestriction> AdditionalRestrictions = new List<LimitRestriction>();

        [XmlIgnore]
        public ExternalReference ExternalReference { get; set; }

        /// <summary>
        /// Copy (clone) constructor
        /// </summary>
        public SurfaceLimit(SurfaceLimit limit) : this (limit.Surface, limit.Restriction, limit.RestrictionPlane, limit.Name, limit.CombinedSurface)
        {
            // The chained constructor has already copied Surface, Restriction, RestrictionPlane,
            // Name and CombinedSurface by reference. Value is restored only when the source
            // surface is a PlaneObject with a constant coordinate on the same plane.
            // IntersectionCurves, IntersectionFaces, bounding data, ExternalReference and
            // backed-up curves are not carried over.
            LimitGroupId = limit.LimitGroupId;
            Offset = limit.Offset;
            OffsetDirection = limit.OffsetDirection;

            // Each entry is rebuilt through AddAdditionalRestriction, so the copy holds new
            // LimitRestriction objects in its own list instead of sharing the source list.
            foreach (var lr in limit.AdditionalRestrictions)
            {
                AddAdditionalRestriction(lr.Restriction, lr.RestrictionPlane);
            }
        }

        public void AddAdditionalRestriction(GeometryRestrictions restriction, EnumIntersectPlane plane)
        {
            AdditionalRestrictions.Add(new LimitRestriction(restriction, plane));
        }

        /// <summary>
        /// Converts the coordinate axis before storing, so AdditionalRestrictions holds only
        /// EnumIntersectPlane values whichever overload is used.
        /// </summary>
        public void AddAdditionalRestriction(GeometryRestrictions restriction, EnumCoordinate plane)
        {
            AdditionalRestrictions.Add(new LimitRestriction(restriction, plane.ToEnumIntersectPlane()));
        }

        /// <summary>
        /// Backed up result from curve restriction. 
        /// Will contain the curves that resulted from intersection of a curve restriction, 
        /// if the results intersected by the curve restriction contains an error.
        /// E.g.: When cutting a vertical plane with a horizontal plane, starting outside a geometry, and ending below the geometry, 
        /// the result would normally be 2 curves. But in certain cases only 1 curve is returned, containing a lot of error, 
        /// among those brushing the geometry. Since it is still a legal curve restriction, we do not want to lose the returned curve. 
        /// As long as it does not touch the geometry in other ways than brushing it, we also do not want to delete it.
        /// To keep track of this, we back it up here, in the hope we will make use of it in later restrictions.
        /// </summary>
        [XmlIgnore]
        public List<Curve> backedUpErrorResultCurves = new List<Curve>();

        /// <summary>
        /// Create SurfaceLimit from given surface
        /// </summary>
        /// <param name="sur">Surface</param>
        /// <param name="res">Restriction</param>
        /// <param name="plane">Intersecting plane</param>
        /// <param name="combinedSurface">The combined surface the surface the limit is based on. The surface is also regenerated and then stored in this surface</param>
        public SurfaceLimit(Surface sur, GeometryRestrictions res, EnumIntersectPlane plane, Surface combinedSurface = null)
        {
            // sur.Name is read before Initialize runs, so a null surface throws
            // NullReferenceException here, while the named overload accepts null. Example: a
            // surface named "Deck" gives the limit name "Deck_Limit".
            Initialize(sur, res, plane, sur.Name + "_Limit", combinedSurface);
        }

        /// <summary>
        /// Create SurfaceLimit from given surface
        /// </summary>
        /// <param name="sur">Surface</param>
        /// <param name="res">Restriction</param>
        /// <param name="plane">Intersecting plane</param>
        /// <param name="name">Name of limit</param>
        /// <param name="combinedSurface">The combined surface the surface the limit is based on. The surface is also regenerated and then stored in this surface</param>
        public SurfaceLimit(Surface sur, GeometryRestrictions res, EnumIntersectPlane plane, string name, Surface combinedSurface = null)
        {
            Initialize(sur, res, plane, name, combinedSurface);
        }

        /// <summary>
        /// Create SurfaceLimit from given curve
        /// </summary>
        /// <param name="cur">Curve</param>
        /// <param name="res">Restriction</param>
        /// <param name="plane">Intersecting plane</param>
        /// <param name="name">Name of limit</param>
        public SurfaceLimit(Curve cur, GeometryRestrictions res, EnumIntersectPlane plane, string name)
        {
            // Builds a curve-only limit: the curve becomes the single entry of IntersectionCurves
            // and Surface is set to null.
            Initialize(cur, res, plane, name);
        }

        private void Initialize(Surface sur, GeometryRestrictions res, EnumIntersectPlane plane, string name, Surface combinedSurface)
        {
            // A plane surface that reports a constant coordinate on the same axis as the
            // restriction plane also sets Value, which enables the coordinate comparisons in
            // IsPointWithinOrOnLimit and IsCoordinatePlaneLimit. Example: a Z = 3 plane with plane
            // Z gives Value 3, while the same plane with plane X leaves Value null.
            PlaneObject po = sur as PlaneObject;
            if (po != null)
            {
                if (po.HasConstantCoordinateValue(out EnumIntersectPlane intersectPlane, out double value))
                {
                    if (intersectPlane == plane)
                        Value = value;
                }
            }

            Surface = sur;
            Name = name;
            Restriction = res;
            RestrictionPlane = plane;
            CombinedSurface = combinedSurface;
        }

        /// <summary>
        /// Create SurfaceLimit from given curve
        /// </summary>
        /// <param name="cur">Curve</param>
        /// <param name="res">Restriction</param>
        /// <param name="plane">Intersecting plane</param>
        /// <param name="name">Name of limit</param>
        private void Initialize(Curve cur, GeometryRestrictions res, EnumIntersectPlane plane, string name)
        {
            // The field initializer created an empty Surface, so it is cleared here explicitly;
            // without this the limit would not count as a curve limit in HasCurve, IsCurveLimit or
            // Equals.
            IntersectionCurves.Add(cur);
            Surface = null;
            Name = name;
            Restriction = res;
            RestrictionPlane = plane;
            CombinedSurface = null;
        }

        /// <summary>
        /// Create SurfaceLimit 
        /// </summary>
        /// <param name="limitPlaneAxis">Axis of axis-parallel restriction plane (X,Y or Z direction)</param>
        /// <param name="limitPlaneValue">Index value of geometry left/right or below any of the limit axis</param>
        /// <param name="limitRestriction">Condition of limit</param>
        public SurfaceLimit(EnumIntersectPlane limitPlaneAxis, double limitPlaneValue, GeometryRestrictions limitRestriction)
        {
            // The generated name joins the axis, the condition and the value. Example: X, 2.5 and
            // LessThan give "limitPlaneXlt2.5".
            SetLimitFromAxisAndValue(limitPlaneAxis, limitPlaneValue, limitRestriction, "limitPlane" + GetPlaneName(limitPlaneAxis, limitPlaneValue, limitRestriction));
        }

        /// <summary>
        /// Create SurfaceLimit
        /// </summary>
        /// <param name="limitPlaneAxis">Axis of axis-parallel restriction plane (X,Y or Z direction)</param>
        /// <param name="limitPlaneValue">Index value of geometry left/right or below any of the limit axis</param>
        /// <param name="limitRestriction">Condition of limit</param>
        /// <param name="name">Name of plane</param>
        public SurfaceLimit(EnumIntersectPlane limitPlaneAxis, double limitPlaneValue, GeometryRestrictions limitRestriction, string name)
        {
            SetLimitFromAxisAndValue(limitPlaneAxis, limitPlaneValue, limitRestriction, name);
        }

        #region Restrictions

        /// <summary>
        /// Restriction on single surface, usually limit surface/reference surface
        /// </summary>
        public GeometryRestrictions Restriction;

        /// <summary>
        /// Value to restriction plane/surface
        /// </summary>
        public double? Value;

        #endregion
        /// <summary>
        /// Check if the restriction is undefined
        /// </summary>
        public bool HasUndefinedRestriction()
        {
            // Checked in order. An Undefined restriction is always undefined. A surface with
            // Inside or Outside is defined whatever the plane. Every other case depends only on
            // RestrictionPlane. Example: a curve limit with LessThan and an Undefined plane counts
            // as undefined, so IsCurveLimit returns true.
            if (Restriction == GeometryRestrictions.Undefined)
            {
                return true;
            }
            if (Surface != null)
            {
                if (Restriction == GeometryRestrictions.Inside ||
                    Restriction == GeometryRestrictions.Outside)
                {
                    return false;
                }
            }

            return RestrictionPlane == EnumIntersectPlane.Undefined;
        }

        public bool IsPlaneLimit(out PlaneObject plane)
        {
            plane = null;
            // The stored surface wins when it is a plane. Otherwise a new PlaneObject is built
            // from RestrictionPlane and Value on every call and is not stored on the limit.
            PlaneObject pl = Surface as PlaneObject;

            if (pl != null)
            {
                plane = pl;
            }

            else if (Value != null)
            {
                plane = new PlaneObject(RestrictionPlane.ToEnumCoordinate(), Value.Value);
            }

            return plane != null;
        }

        public bool IsCoordinatePlaneLimit(out EnumCoordinate axis, out double value)
        {
            // True whenever Value is set, even if RestrictionPlane is Undefined. When false, the
            // out values are Undefined and -1.
            if (Value.HasValue)
            {
                axis = RestrictionPlane.ToEnumCoordinate();
                value = Value.Value;
                return true;
            }

            axis = EnumCoordinate.Undefined;
            value = -1;
            return false;
        }

        public bool HasSurface(out Surface surface)
        {
            // Reports only whether a surface is present; it says nothing about the restriction
            // kind.
            surface = Surface;
            return Surface != null;
        }

        public bool HasSurface(out Surface limitSurface, out Surface intersectionSurface)
        {
            if (HasSurface(out limitSurface))
            {
                // The second surface comes from GetSurfaceToIntersect, so for a SurfaceObject it
                // is the owner surface rather than the limit surface itself.
                intersectionSurface = GetSurfaceToIntersect();
                return true;
            }

            intersectionSurface = null;
            return false;
        }

        public bool HasCurve(out Curve curve)
        {
            var lsurf = IntersectionCurves.FirstOrDefault();
            curve = lsurf;
            // True for a first curve with no surface, and also for any limit with an Undefined
            // RestrictionPlane. In that second case the out curve can still be null when
            // IntersectionCurves is empty.
            return (curve != null && Surface == null) || RestrictionPlane == EnumIntersectPlane.Undefined;
        }

        public bool HasPlane(out EnumCoordinate axis, out double valueInMeter)
        {
            // The return value depends only on the axis. A true result does not guarantee a value,
            // because valueInMeter falls back to -1 when Value is null.
            axis = RestrictionPlane.ToEnumCoordinate();

            if (Value.HasValue)
            {
                valueInMeter = Value.Value;
            }
            else
            {
                valueInMeter = -1;
            }

            return axis != EnumCoordinate.Undefined;
        }

        private Surface GetSurfaceToIntersect()
        {
            if (Surface == null) return null;
            // For a SurfaceObject, intersection and normal lookups use its owner surface instead
            // of the sub-surface.
            SurfaceObject so = Surface as SurfaceObject;
            if (so != null) return so.OwnerSurface;
            return Surface;
        }

        internal bool IsCurveLimit()
        {
            // Needs both a null Surface and an undefined restriction as judged by
            // HasUndefinedRestriction.
            return Surface == null && HasUndefinedRestriction();
        }

        /// <summary>
        /// Set-up all member variables
        /// </summary>
        /// <param name="limitPlaneAxis">Axis of axis-parallel restriction plane (X,Y or Z direction)</param>
        /// <param name="limitPlaneValue">Index value of geometry left/right or below any of the limit axis</param>
        /// <param name="limitRestriction">Condition of limit</param>
        /// <param name="name">Name of plane</param>
        private void SetLimitFromAxisAndValue(EnumIntersectPlane limitPlaneAxis, double limitPlaneValue, GeometryRestrictions limitRestriction, string name)
        {
            // Prepare runs before the plane is stored. Value is set to the same coordinate, so
            // coordinate tests work without touching the surface.
            var pl = new PlaneObject(limitPlaneAxis, limitPlaneValue) { Name = name };
            pl.Prepare(); //create surface
            Value = limitPlaneValue;
            Surface = pl;
            Name = pl.Name;
            Restriction = limitRestriction;
            RestrictionPlane = limitPlaneAxis;
            CombinedSurface = null;
        }

        public void SetRestriction(GeometryRestrictions restriction, EnumCoordinate plane = EnumCoordinate.Undefined)
        {
            // The plane argument is always converted and written, even when it is left at its
            // default, so a call that passes only a restriction also replaces RestrictionPlane.
            Restriction = restriction;
            RestrictionPlane = plane.ToEnumIntersectPlane();
        }

        /// <summary>
        /// Get plane name. Append evaluater to name for limit plane
        /// </summary>
        /// <param name="axis">Axis of axis parallel restriction plane (X,Y or Z direction)</param>
        /// <param name="limitValue">Index value of geometry left/right or below any of the limit axis</param>
        /// <param name="condition">Condition of limit</param>
        /// <returns>Name of plane</returns>
        private static string GetPlaneName(EnumIntersectPlane axis, double limitValue, GeometryRestrictions condition)
        {
            // Only the X, Y and Z axes and the LessThan and GreaterThan conditions add text; any
            // other value adds nothing. The value is formatted with the invariant culture, so the
            // decimal point does not depend on locale. Example: Z, GreaterThan and -1.5 give
            // "Zgt-1.5".
            string plString = "";

            if (axis == EnumIntersectPlane.X)
            {
                plString = "X";
            }
            else if (axis == EnumIntersectPlane.Y)
            {
                plString = "Y";
            }
            else if (axis == EnumIntersectPlane.Z)
            {
                plString = "Z";
            }

            if (condition == GeometryRestrictions.LessThan)
            {
                plString += "lt" + limitValue.ToString(CultureInfo.InvariantCulture);
            }
            else if (condition == GeometryRestrictions.GreaterThan)
            {
                plString += "gt" + limitValue.ToString(CultureInfo.InvariantCulture);
            }

            return plString;
        }

        public bool IsPointWithinLimit(CurvePoint p)
        {
            // The result stays true for any case no branch handles, such as a Projection plane or
            // an Undefined plane with no curves.
            var restIn = true;

            if (Restriction == GeometryRestrictions.Inside)
            {
                // Inside requires the point to be strictly inside for every intersection curve; a
                // point on a curve fails.
                restIn = IsCurvePointInsideLimit(p);
            }
            else if (Restriction == GeometryRestrictions.Outside)
            {
                // Outside is the negation of inside-or-on, so a point lying on the limit is
                // neither within an Inside limit nor within an Outside limit.
                restIn = IsCurvePointOutsideLimit(p);
            }
            else if (Restriction == GeometryRestrictions.LeftSide ||
                     Restriction == GeometryRestrictions.RightSide)
            {
                // Side tests need exactly one intersection curve; otherwise the helper returns
                // false.
                restIn = IsCurvePointOnRightOrLeftSideOrOnLimit(p);
            }
            else
            {
                // The X, Y and Z branches index IntersectionCurves[0], so a LessThan or
                // GreaterThan limit needs at least one curve with points.
                switch (RestrictionPlane)
                {
                    case EnumIntersectPlane.X:
                        restIn = IsVertexInsideXLimit(p, Restriction);
                        break;
                    case EnumIntersectPlane.Y:
                        restIn = IsVertexInsideYLimit(p, Restriction);
                        break;
                    case EnumIntersectPlane.Z:
                        restIn = IsVertexInsideZLimit(p, Restriction);
                        break;

                    case EnumIntersectPlane.Undefined:
                        {
                            if (IntersectionCurves != null && IntersectionCurves.Count > 0)
                            {
                                // With an Undefined plane and curves present, a point counts as
                                // within when it does not lie on any limit curve.
                                restIn = !IsPointOnLimitCurve(p);
                            }
                            break;
                        }
                }
            }

            return restIn;
        }

        public bool IsPointWithinOrOnLimit(CurvePoint point)
        {
            // Points on the limit are accepted here. For a plain coordinate limit the comparison
            // uses the stored Value with a Snap1D margin instead of intersecting curves.
            bool restIn = true;

            if (Restriction == GeometryRestrictions.Inside)
            {
                restIn = IsCurvePointInsideOrOnLimit(point);
            }
            else if (Restriction == GeometryRestrictions.Outside)
            {
                // Negating strict inside makes points on the limit count as within an Outside
                // limit.
                restIn = !IsCurvePointInsideLimit(point);
            }
            else
            {
                if (Value != null)
                {
                    switch (RestrictionPlane)
                    {
                        // With no usable axis, the result stays true.
                        case EnumIntersectPlane.Undefined:
                        case EnumIntersectPlane.Projection:
                            break;
                        case EnumIntersectPlane.X:
                            restIn = IsValueInsideOrOnLimit(point.X, Value.Value, Restriction);
                            break;
                        case EnumIntersectPlane.Y:
                            restIn = IsValueInsideOrOnLimit(point.Y, Value.Value, Restriction);
                            break;
                        case EnumIntersectPlane.Z:
                            restIn = IsValueInsideOrOnLimit(point.Z, Value.Value, Restriction);
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Without a Value, this falls back to the strict test, or to lying on one of
                    // the limit curves within Tolerance.Snap.
                    restIn = IsPointWithinLimit(point) || IsPointOnLimitCurve(point);
                }
            }

            return restIn;
        }

        /// <summary>
        /// The caller supplies the curve that carries the test point and the matching point on the
        /// limit, so no nearest-point search is made. Axis cases compare against that limit point's
        /// coordinate and exclude equality.
        /// </summary>
        public bool IsPointWithinLimitPoint(CurvePoint cpTest, Curve curveWithTestPoint, CurvePoint cpLimit)
        {
            if (Restriction == GeometryRestrictions.Inside)
            {
                return IsCurvePointInsideLimit(cpTest, curveWithTestPoint, cpLimit, out bool _);
            }

            if (Restriction == GeometryRestrictions.Outside)
            {
                return IsCurvePointOutsideLimit(cpTest, curveWithTestPoint, cpLimit);
            }

            if (Restriction == GeometryRestrictions.RightSide ||
                Restriction == GeometryRestrictions.LeftSide)
            {
                return IsCurvePointOnRightOrLeftSideOfLimit(cpTest, curveWithTestPoint, cpLimit);
            }

            switch (RestrictionPlane)
            {
                case EnumIntersectPlane.X:
                    return IsValueInsideLimit(cpTest.X, cpLimit.X, Restriction);

                case EnumIntersectPlane.Y:
                    return IsValueInsideLimit(cpTest.Y, cpLimit.Y, Restriction);

                case EnumIntersectPlane.Z:
                    return IsValueInsideLimit(cpTest.Z, cpLimit.Z, Restriction);

                case EnumIntersectPlane.Undefined:
                case EnumIntersectPlane.Projection:

                default:
                    return false;
            }
        }

        /// <summary>
        /// Side and axis checks use the passed restriction, for example one of
        /// AdditionalRestrictions. Inside and Outside still use this limit's surface and
        /// intersection curves.
        /// </summary>
        public bool IsPointWithinOrOnLimitPoint(CurvePoint cpTest, Curve curveWithTestPoint, CurvePoint cpLimit,
            LimitRestriction restriction)
        {
            if (restriction.Restriction == GeometryRestrictions.Inside)
            {
                return IsCurvePointInsideOrOnLimit(cpTest, curveWithTestPoint, cpLimit);
            }

            if (restriction.Restriction == GeometryRestrictions.Outside)
            {
                return IsCurvePointOutsideOrOnLimit(cpTest, curveWithTestPoint, cpLimit);
            }

            if (restriction.Restriction == GeometryRestrictions.RightSide ||
                restriction.Restriction == GeometryRestrictions.LeftSide)
            {
                // A test point within snap distance of the limit point counts as on the limit and
                // is accepted, because the strict side test rejects such points.
                return IsCurvePointOnRightOrLeftSideOfLimit(cpTest, curveWithTestPoint, cpLimit, restriction.Restriction, restriction.RestrictionPlane) ||
                       cpLimit != null && cpLimit.DistanceToSquared(cpTest) < Tolerance.SnapSquared;
            }

            switch (restriction.RestrictionPlane)
            {
                case EnumIntersectPlane.X:
                    return IsValueInsideOrOnLimit(cpTest.X, cpLimit.X, restriction.Restriction);

                case EnumIntersectPlane.Y:
                    return IsValueInsideOrOnLimit(cpTest.Y, cpLimit.Y, restriction.Restriction);

                case EnumIntersectPlane.Z:
                    return IsValueInsideOrOnLimit(cpTest.Z, cpLimit.Z, restriction.Restriction);

                case EnumIntersectPlane.Undefined:
                case EnumIntersectPlane.Projection:

                default:
                    return false;
            }
        }

        /// <summary>
        /// Same dispatch as the overload above, but driven by this limit's own Restriction and
        /// RestrictionPlane.
        /// </summary>
        public bool IsPointWithinOrOnLimitPoint(CurvePoint cpTest, Curve curveWithTestPoint, CurvePoint cpLimit)
        {
            if (Restriction == GeometryRestrictions.Inside)
            {
                return IsCurvePointInsideOrOnLimit(cpTest, curveWithTestPoint, cpLimit);
            }

            if (Restriction == GeometryRestrictions.Outside)
            {
                return IsCurvePointOutsideOrOnLimit(cpTest, curveWithTestPoint, cpLimit);
            }

            if (Restriction == GeometryRestrictions.RightSide ||
                Restriction == GeometryRestrictions.LeftSide)
            {
                return IsCurvePointOnRightOrLeftSideOrOnLimit(cpTest, curveWithTestPoint, cpLimit);
            }

            switch (RestrictionPlane)
            {
                case EnumIntersectPlane.X:
                    return IsValueInsideOrOnLimit(cpTest.X, cpLimit.X, Restriction);

                case EnumIntersectPlane.Y:
                    return IsValueInsideOrOnLimit(cpTest.Y, cpLimit.Y, Restriction);

                case EnumIntersectPlane.Z:
                    return IsValueInsideOrOnLimit(cpTest.Z, cpLimit.Z, Restriction);

                case EnumIntersectPlane.Undefined:
                case EnumIntersectPlane.Projection:

                default:
                    return false;
            }
        }

        public bool IsPointWithinOrOnLimitPoint(CurvePoint cpTest, Curve intersectionCurve)
        {
            // A point within snap distance of the given curve is accepted at once. Otherwise a
            // straight two-point segment to the nearest curve point acts as the test curve, and
            // the three-argument overload decides.
            var nearestPointOnCurve = new CurvePoint(intersectionCurve.NearestPointOnCurve(cpTest.Point3D));
            if (nearestPointOnCurve.DistanceToSquared(cpTest) < Tolerance.SnapSquared)
            {
                return true;
            }

            var tempcurve =
                            Curve.CreateCurveStraightSegments(new List<CurvePoint>
                                                                {
                                                                    cpTest,
                                                                    nearestPointOnCurve
                                                                });
            if (!IsPointWithinOrOnLimitPoint(cpTest, tempcurve, nearestPointOnCurve))
            {
                return false;
            }

            return true;
        }

        private bool IsPointOnLimitCurve(CurvePoint testPoint)
        {
            // Returns on the first curve that holds the point within Tolerance.Snap; the parameter
            // and index outputs are discarded.
            if (IntersectionCurves == null) return false;
            foreach (var ic in IntersectionCurves)
            {
                int i1;
                int i2;
                double t1;
                if (ic.ICurvePointOnCurve(testPoint, out t1, out i1, out i2, Tolerance.Snap))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsCurvePointInsideLimit(CurvePoint testPoint)
        {
            bool onLimit;
            return IsCurvePointInsideLimit(testPoint, out onLimit);
        }

        private static bool IsValueInsideLimit(double testValue, double compareValue, GeometryRestrictions limitCondition)
        {
            // Strict comparison, and only LessThan and GreaterThan can yield true; every other
            // condition returns false. Example: 1.0 against 1.0 with LessThan gives false.
            bool res = false;

            switch (limitCondition)
            {
                case GeometryRestrictions.LessThan:
                    {
                        if (testValue < compareValue) res = true;
                        break;
                    }
                case GeometryRestrictions.GreaterThan:
                    {
                        if (testValue > compareValue) res = true;
                        break;
                    }
            }

            return res;
        }

        private static bool IsValueInsideOrOnLimit(double testValue, double compareValue, GeometryRestrictions limitCondition)
        {
            // Widens the strict comparison by Snap1D, so values on the limit pass. Example: with
            // Snap1D = 0.001, a test value of 1.0005 against 1.0 with LessThan passes, because
            // 1.0005 < 1.001.
            bool res = false;

            switch (limitCondition)
            {
                case GeometryRestrictions.LessThan:
                    {
                        if (testValue < compareValue + Tolerance.Snap1D) res = true;
                        break;
                    }
                case GeometryRestrictions.GreaterThan:
                    {
                        if (testValue > compareValue - Tolerance.Snap1D) res = true;
                        break;
                    }
            }

            return res;
        }

        private bool IsCurvePointInsideLimit(CurvePoint testPoint, out bool onLimit)
        {
            //test if the testpoint is inside any of the limit curves. 
            //if the testpoint is inside all limit curves it returns true
            //if the testpoint is outside any of the limit curves it returns false
            onLimit = false;
            // An empty IntersectionCurves list leaves the loop unentered, so the method returns
            // true. A point near any curve stops the loop with onLimit set.
            foreach (var limitCurve in IntersectionCurves)
            {
                var nearestPointOnCurve = new CurvePoint(limitCurve.NearestPointOnCurve(testPoint.Point3D));
                if (nearestPointOnCurve.DistanceToSquared(testPoint) < Tolerance.SnapSquared)
                {
                    onLimit = true;
                    return false;
                }

                var tempcurve =
                                Curve.CreateCurveStraightSegments(new List<CurvePoint>
                                                                    {
                                                                        testPoint,
                                                                        nearestPointOnCurve
                                                                    });
                bool onLimit1;
                // Each curve gets its own straight segment from the test point to its nearest
                // point. The onLimit result of that inner test is ignored here.
                if (!IsCurvePointInsideLimit(testPoint, tempcurve, nearestPointOnCurve, out onLimit1))
                {
                    return false;
                }
            }

            return true;
        }

        private bool IsCurvePointInsideOrOnLimit(CurvePoint testPoint)
        {
            bool onLimit;
            // onLimit is true only when the point lies within snap distance of one of the limit
            // curves.
            var res = IsCurvePointInsideLimit(testPoint, out onLimit);

            return res || onLimit;
        }

        private bool IsCurvePointInsideLimit(CurvePoint testPoint, Curve curveWithTestPoint, PointObject pointOnLimit, out bool onLimit)
        {
            onLimit = false;
            //if the point is too close to the limit, we return false as the fillet point would likely be inside the limitsurface.
            if (pointOnLimit.DistanceToSquared(testPoint) < Tolerance.SnapSquared)
            {
                return false;
            }

            //find test point
            double tTestPoint;
            // A test point that cannot be placed on its own curve is treated as not inside.
            if (!curveWithTestPoint.TryGetRelativeTAtPoint(testPoint, out tTestPoint))
            {
                return false;
            }

            //restrict to limitsurface
            Surface intersectionSurface = GetSurfaceToIntersect();
            // A curve-only limit has no surface to take a normal from, so any point that passed
            // the distance check counts as inside.
            if (intersectionSurface == null)
            {
                return true;
            }

            //find normal in point
            var normalInPoint = intersectionSurface.GetSurfaceNormal(pointOnLimit.Point3D);

            //find parameter at limit
            double tLimitPoint;
            // tLimitPoint is the limit point's relative parameter on the test curve, so the two
            // parameters can be compared to see which side of the limit the test point lies on.
            curveWithTestPoint.NearestPointOnCurve(pointOnLimit.Point3D, Tolerance.Snap, out tLimitPoint);

            // test presented from rendering infinite loop error
            // check if parameter at limit is already at end of the curve
            // this has probably a discrepancy issue >x.xxxxxEy
            if (Math.Abs(tLimitPoint) < Tolerance.Intersect && Math.Abs(tTestPoint) < Tolerance.Intersect)
            {
                return true;
            }

            if (Math.Abs(tLimitPoint - 1.0) < Tolerance.Intersect && Math.Abs(tTestPoint - 1.0) < Tolerance.Intersect)
            {
                return true;
            }
            //end

            //Create plane with normal
            if (tLimitPoint > 0 && tLimitPoint > tTestPoint)
            {
                var plane = new Plane(pointOnLimit.Point3D, normalInPoint);
                //find point on test curve before fillet
                var pointInBeginning =
                    curveWithTestPoint.GetPointAtT(Math.Max(tLimitPoint - 0.1, 0));

                var distanceBetween = plane.DistanceTo(pointInBeginning);
                if (Math.Abs(distanceBetween) < Tolerance.Snap)
                {
                    onLimit = true;
                }

                return distanceBetween < -Tolerance.Snap;
            }

            // Mirror case: the limit point comes before the test point, so the sample is taken 0.1
            // after it, clamped at 1, with the same sign rule.
            if (tLimitPoint < 1 && tLimitPoint < tTestPoint)
            {
                var plane = new Plane(pointOnLimit.Point3D, normalInPoint);

                //find point on test curve after fillet
                var pointInEnd =
                    curveWithTestPoint.GetPointAtT(Math.Min(tLimitPoint + 0.1, 1));

                var distanceBetween = plane.DistanceTo(pointInEnd);
                if (Math.Abs(distanceBetween) < Tolerance.Snap)
                {
                    onLimit = true;
                }

                return distanceBetween < -Tolerance.Snap;
            }

            // Equal parameters, or a limit point at parameter 0 or 1 that skipped the branches
            // above, give false.
            return false;
        }

        private bool IsCurvePointInsideOrOnLimit(CurvePoint testPoint, Curve curveWithTestPoint, PointObject pointOnLimit)
        {
            bool onLimit;
            var res = IsCurvePointInsideLimit(testPoint, curveWithTestPoint, pointOnLimit, out onLimit);
            // Accepts a strict inside result, a sample lying on the tangent plane, or a test point
            // within snap distance of the limit point.
            return res || onLimit || pointOnLimit != null && pointOnLimit.DistanceToSquared(testPoint) < Tolerance.SnapSquared;
        }

        public bool IsCurvePointOutsideLimit(CurvePoint pointOnFace)
        {
            // Public form of the Outside test: any point inside the limit or on it counts as not
            // outside.
            return !IsCurvePointInsideOrOnLimit(pointOnFace);
        }

        private bool IsCurvePointOutsideLimit(CurvePoint testPoint, Curve curveWithTestPoint, PointObject pointOnLimit)
        {
            return !IsCurvePointInsideOrOnLimit(testPoint, curveWithTestPoint, pointOnLimit);
        }

        /// <summary>
        /// Strict inside returns false for points on the limit, so negating it counts points on the
        /// limit as outside-or-on.
        /// </summary>
        private bool IsCurvePointOutsideOrOnLimit(CurvePoint testPoint, Curve curveWithTestPoint, PointObject pointOnLimit)
        {
            bool onLimit;
            return !IsCurvePointInsideLimit(testPoint, curveWithTestPoint, pointOnLimit, out onLimit);
        }

        private bool IsCurvePointOnRightOrLeftSideOrOnLimit(CurvePoint testPoint)
        {
            // Side restrictions are only defined against a single limit curve; zero or several
            // curves return false.
            if (IntersectionCurves != null && IntersectionCurves.Count == 1)
            {
                var nearestPointOnCurve = new CurvePoint(IntersectionCurves[0].NearestPointOnCurve(testPoint.Point3D));
                var tempcurve =
                                Curve.CreateCurveStraightSegments(new List<CurvePoint>
                                                                    {
                                                                        testPoint,
                                                                        nearestPointOnCurve
                                                                    });
                var restIn = IsCurvePointOnRightOrLeftSideOrOnLimit(testPoint, tempcurve, nearestPointOnCurve);

                return restIn;
            }

            return false;
        }

        private bool IsCurvePointOnRightOrLeftSideOfLimit(CurvePoint testPoint, Curve curveWithTestPoint, PointObject pointOnLimit)
        {
            return IsCurvePointOnRightOrLeftSideOfLimit(testPoint, curveWithTestPoint, pointOnLimit, Restriction, RestrictionPlane);
        }

        private bool IsCurvePointOnRightOrLeftSideOfLimit(CurvePoint testPoint, Curve curveWithTestPoint, PointObject pointOnLimit,
            GeometryRestrictions sideRestriction, EnumIntersectPlane sidePlane)
        {
            if (pointOnLimit == null)
            {
                // Unlike the other helpers, this one throws on a missing limit point instead of
                // returning false.
                throw new ArgumentNullException(nameof(pointOnLimit));
            }

            if (IntersectionCurves == null || IntersectionCurves.Count != 1)
            {
                return false;
            }

            var limitCurve = IntersectionCurves[0];
            // A test point on the limit point has no usable sample vector, so the strict side test
            // rejects it; the OrOn variants accept it separately.
            if (pointOnLimit.DistanceToSquared(testPoint) < Tolerance.SnapSquared)
            {
                return false;
            }

            //find parameter along curve we test from, 
            double tTestPoint;
            if (!curveWithTestPoint.TryGetRelativeTAtPoint(testPoint, out tTestPoint))
            {
                return false;
            }
            // The limit curve's direction at the limit point is the reference for the turning
            // sense.
            Vector3DS dirVector = limitCurve.GetDirectionVector(pointOnLimit.Point3D);

            double tLimitPoint;
            curveWithTestPoint.NearestPointOnCurve(pointOnLimit.Point3D, Tolerance.Snap, out tLimitPoint);

            // test presented from rendering infinite loop error
            // check if parameter at limit is already at end of the curve
            // this has probably a discrepancy issue >x.xxxxxEy
            if (Math.Abs(tLimitPoint) < Tolerance.Intersect && Math.Abs(tTestPoint) < Tolerance.Intersect)
            {
                return true;
            }

            if (Math.Abs(tLimitPoint - 1.0) < Tolerance.Intersect && Math.Abs(tTestPoint - 1.0) < Tolerance.Intersect)
            {
                return true;
            }
            //end

            Vector3D? pointVector = null;
            // Both branches build a vector from the limit point to a sample 0.1 in parameter
            // toward the test point's side. When neither branch applies, pointVector stays null
            // and both side checks return false.
            if (tLimitPoint > 0 && tLimitPoint > tTestPoint)
            {
                //find point on test curve before fillet
                var pointInBeginning =
                    curveWithTestPoint.GetPointAtT(Math.Max(tLimitPoint - 0.1, 0));
                pointVector = new Vector3D(pointInBeginning.X - pointOnLimit.X, pointInBeginning.Y - pointOnLimit.Y,
                                                   pointInBeginning.Z - pointOnLimit.Z);
            }

            if (tLimitPoint < 1 && tLimitPoint < tTestPoint)
            {
                //find point on test curve after fillet
                var pointInEnd = curveWithTestPoint.GetPointAtT(Math.Min(tLimitPoint + 0.1, 1));

                pointVector = new Vector3D(pointInEnd.X - pointOnLimit.X, pointInEnd.Y - pointOnLimit.Y, pointInEnd.Z - pointOnLimit.Z);
            }

            if (pointVector.HasValue)
            {
                var angle = Vector3D.AngleBetween((Vector3D)dirVector, pointVector.Value);
                // The comparisons with 180 and 360 treat the angle as degrees. When the sample
                // vector is almost parallel or antiparallel to the limit direction, the turning
                // sense cannot be decided. For a curved limit, the direction is therefore taken
                // again at a point 0.1 further along the limit curve, or 0.1 back when the
                // parameter is 0.9 or more, to get a direction with a clearer angle.
                if (angle < Tolerance.Snap || Math.Abs(180 - angle) < Tolerance.Snap || Math.Abs(360 - angle) < Tolerance.Snap)
                {
                    double tLimitCurvePoint;
                    if(!limitCurve.IsStraight(true) && limitCurve.TryGetRelativeTAtPoint(pointOnLimit.Point3D, out tLimitCurvePoint))
                    {
                        if (tLimitCurvePoint < 0.9)
                        {
                            var limitCurvePoint = limitCurve.GetPointAtT(tLimitCurvePoint + 0.1);
                            dirVector = limitCurve.GetDirectionVector(limitCurvePoint);
                        }
                        else
                        {
                            var limitCurvePoint = limitCurve.GetPointAtT(tLimitCurvePoint - 0.1);
                            dirVector = limitCurve.GetDirectionVector(limitCurvePoint);
                        }
                        
                    }
                }
                
            }

            if (sideRestriction == GeometryRestrictions.RightSide)
            {
                // The side comes from the turning sense between the limit direction and the sample
                // vector, seen in the given plane. Without a sample vector the answer is
                // always false.
                return pointVector.HasValue && Vector3DHelper.DoTheVectorsTurnClockwise((Vector3D)dirVector,
                           pointVector.Value, sidePlane.ToEnumCoordinate());
            }

            if (sideRestriction == GeometryRestrictions.LeftSide)
            {
                // LeftSide is the negation of the clockwise test, still requiring a sample vector.
                return pointVector.HasValue && !Vector3DHelper.DoTheVectorsTurnClockwise((Vector3D)dirVector,
                           pointVector.Value, sidePlane.ToEnumCoordinate());
            }
            return false;
        }

        private bool IsCurvePointOnRightOrLeftSideOrOnLimit(CurvePoint testPoint, Curve curveWithTestPoint,
            PointObject pointOnLimit)
        {
            // Adds the same snap-distance acceptance of the limit point that the strict side test
            // rejects.
            if (IsCurvePointOnRightOrLeftSideOfLimit(testPoint, curveWithTestPoint, pointOnLimit))
            {
                return true;
            }

            return pointOnLimit != null && pointOnLimit.DistanceToSquared(testPoint) < Tolerance.SnapSquared;
        }

        private bool IsVertexInsideXLimit(CurvePoint pointOnFace, GeometryRestrictions restriction)
        {
            var curve = IntersectionCurves[0];
            // The limit curve is cut across whichever of Z or Y its endpoints spread over more, so
            // the cut is not taken along a near-constant coordinate. The crossing point's X is
            // then compared with the test point's X. Example: endpoints (0,0,0) and (0,1,5) spread
            // 5 in Z against 1 in Y, so the curve is cut at the test point's Z.
            if (Math.Abs(curve.CurvePoints[0].Z - curve.CurvePoints[curve.CurvePoints.Count - 1].Z) > Math.Abs(curve.CurvePoints[0].Y - curve.CurvePoints[curve.CurvePoints.Count - 1].Y))
            {
                var cp = curve.Intersect(curve.Segments, EnumIntersectPlane.Z, EnumIntersectAsign.Eqal, pointOnFace.Z,
                                            null, true,
                                            EnumProjectToPlane.ProjectionPlane);
                if (cp != null)
                {
                    return IsValueInsideLimit(pointOnFace.X, cp.X, restriction);
                }
            }
            else
            {
                var cp = curve.Intersect(curve.Segments, EnumIntersectPlane.Y, EnumIntersectAsign.Eqal, pointOnFace.Y,
                                            null, true,
                                            EnumProjectToPlane.ProjectionPlane);
                if (cp != null)
                {
                    return IsValueInsideLimit(pointOnFace.X, cp.X, restriction);
                }
            }

            // When the cut finds no crossing, the test falls back to comparing against every point
            // of the curve.
            return IsVertexWithinLimitBoundaryBox(pointOnFace, EnumIntersectPlane.X, restriction);
        }

        private bool IsVertexInsideYLimit(CurvePoint pointOnFace, GeometryRestrictions restriction)
        {
            // Only the first intersection curve takes part in the Y test.
            return IsVertexInsideYLimitCurve(pointOnFace, restriction, IntersectionCurves[0]);
        }

        private bool IsVertexInsideYLimitCurve(CurvePoint pointOnFace, GeometryRestrictions restriction, Curve curve)
        {
            var p = pointOnFace;
            // Same scheme as the X test, choosing between Z and X by endpoint spread and comparing
            // Y values at the crossing.
            if (Math.Abs(curve.CurvePoints[0].Z - curve.CurvePoints[curve.CurvePoints.Count - 1].Z) > Math.Abs(curve.CurvePoints[0].X - curve.CurvePoints[curve.CurvePoints.Count - 1].X))
            {
                var vp = curve.Intersect(curve.Segments, EnumIntersectPlane.Z, EnumIntersectAsign.Eqal, p.Z, null,
                                         true,
                                            EnumProjectToPlane.ProjectionPlane);
                if (vp != null)
                {
                    return IsValueInsideLimit(p.Y, vp.Y, restriction);
                }
            }
            else
            {
                var vp = curve.Intersect(curve.Segments, EnumIntersectPlane.X, EnumIntersectAsign.Eqal, p.X, null,
                                         true,
                                            EnumProjectToPlane.ProjectionPlane);
                if (vp != null)
                {
                    return IsValueInsideLimit(p.Y, vp.Y, restriction);
                }
            }

            return IsVertexWithinLimitBoundaryBox(p, EnumIntersectPlane.Y, restriction);
        }

        private bool IsVertexInsideZLimit(CurvePoint pointOnFace, GeometryRestrictions restriction)
        {
            var p = pointOnFace;
            var curve = IntersectionCurves[0];
            // Chooses between X and Y by endpoint spread and compares Z at the crossing, with the
            // same fallback.
            if (Math.Abs(curve.CurvePoints[0].X - curve.CurvePoints[curve.CurvePoints.Count - 1].X) > Math.Abs(curve.CurvePoints[0].Y - curve.CurvePoints[curve.CurvePoints.Count - 1].Y))
            {
                var cp = curve.Intersect(curve.Segments, EnumIntersectPlane.X, EnumIntersectAsign.Eqal, p.X, null,
                                         true,
                                            EnumProjectToPlane.ProjectionPlane);
                if (cp != null)
                {
                    return IsValueInsideLimit(p.Z, cp.Z, restriction);
                }
            }
            else
            {
                var cp = curve.Intersect(curve.Segments, EnumIntersectPlane.Y, EnumIntersectAsign.Eqal, p.Y, null,
                                         true,
                                            EnumProjectToPlane.ProjectionPlane);
                if (cp != null)
                {
                    return IsValueInsideLimit(p.Z, cp.Z, restriction);
                }
            }

            return IsVertexWithinLimitBoundaryBox(p, EnumIntersectPlane.Z, restriction);
        }

        private bool IsVertexWithinLimitBoundaryBox(CurvePoint cpTest, EnumIntersectPlane axis, GeometryRestrictions limitCondition)
        {
            // Every point of the first curve must pass the strict comparison, so the test point
            // must lie beyond the whole curve on that axis; an empty point list gives true.
            // Example: LessThan on X with curve X values 2 and 3 accepts X = 1 and rejects X =
            // 2.5. An axis outside X, Y and Z fails at the first point.
            foreach (var cp in IntersectionCurves[0].CurvePoints)
            {
                var res = false;
                switch (axis)
                {
                    case EnumIntersectPlane.X:
                        res = IsValueInsideLimit(cpTest.X, cp.X, limitCondition);
                        break;
                    case EnumIntersectPlane.Y:
                        res = IsValueInsideLimit(cpTest.Y, cp.Y, limitCondition);
                        break;
                    case EnumIntersectPlane.Z:
                        res = IsValueInsideLimit(cpTest.Z, cp.Z, limitCondition);
                        break;
                }

                if (res == false) return false;
            }

            return true;
        }

        public static bool AreLimitOpposite(SurfaceLimit limit1, SurfaceLimit limit2)
        {
            // Only the plane and the LessThan/GreaterThan pairing are compared; the values are
            // ignored, so limits at X < 1 and X > 5 count as opposite.
            if (limit1.RestrictionPlane != limit2.RestrictionPlane)
            {
                return false;
            }

            if (limit1.Restriction == GeometryRestrictions.GreaterThan &&
                limit2.Restriction == GeometryRestrictions.LessThan)
            {
                return true;
            }

            if (limit2.Restriction == GeometryRestrictions.GreaterThan &&
                limit1.Restriction == GeometryRestrictions.LessThan)
            {
                return true;
            }

            return false;
        }

        public bool Equals(SurfaceLimit otherLimit)
        {
            // Restriction and plane must match before any geometry is compared.
            if (Restriction != otherLimit.Restriction || RestrictionPlane != otherLimit.RestrictionPlane)
            {
                return false;
            }

            if (Surface == null && otherLimit.Surface == null && Value == null && otherLimit.Value == null)
            {
                // For pure curve limits, every curve here must have an equal curve in the other
                // limit. The check runs one way only, so the other limit may hold extra curves.
                if (IntersectionCurves.Count > 0 && otherLimit.IntersectionCurves.Count > 0)
                {
                    return IntersectionCurves.TrueForAll(c => otherLimit.IntersectionCurves.Any(c2 => c2.IsEqualTo(c)));
                }
            }

            // Otherwise the limits need the same Surface reference, or both Values within Snap1D,
            // and equal bounding boxes. Curve limits with an empty curve list also reach this
            // line.
            return (Surface == otherLimit.Surface || Value != null && otherLimit.Value != null && Math.Abs(Value.Value - otherLimit.Value.Value) < Tolerance.Snap1D) && this.IsBoundingBoxEqual(otherLimit);
        }

        /// <summary>
        /// Get a description of the limit properties
        /// </summary>
        /// <returns></returns>
        public string GetLimitNameString()
        {
            // The cases are tried in order, so a coordinate limit is described by plane,
            // restriction and value before any surface name is used. Example: plane Z, LessThan
            // and Value 3 give "Z LessThan 3", with the value formatted in the current culture.
            if (Restriction != GeometryRestrictions.Undefined && RestrictionPlane != EnumIntersectPlane.Undefined && Value != null)
            {
                return RestrictionPlane.ToString() + " " + Restriction + " " + Value.Value;
            }
            if (RestrictionPlane != EnumIntersectPlane.Undefined && Value != null)
            {
                return RestrictionPlane.ToString() + " " + Value.Value;
            }
            if (Surface != null && Restriction == GeometryRestrictions.Undefined)
            {
                return Surface.Name;
            }
            if (Surface != null && RestrictionPlane == EnumIntersectPlane.Undefined)
            {
                return Restriction + " " + Surface.Name;
            }
            if (Surface != null)
            {
                return RestrictionPlane.ToString() + " " + Restriction + " " + Surface.Name;
            }
            if (IntersectionCurves.Count > 0)
            {
                return "Limit curve: " + IntersectionCurves[0].Name;
            }
            // object.ToString yields the type name when nothing describes the limit.
            return base.ToString();
        }

        public override string ToString()
        {
            try
            {
                // The curve count is appended. Example: "Z LessThan 3 - Curves: 0". Any exception
                // while building the text falls back to the type name.
                var name = GetLimitNameString();
                if (IntersectionCurves != null)
                {
                    name += " - Curves: " + IntersectionCurves.Count;
                }
                return name;
            }
            catch
            {
                return base.ToString();
            }
        }

        public string GetName()
        {
            // Returns the stored display name, which can differ from the descriptive text built by
            // GetLimitNameString.
            return Name;
        }
    }
}
