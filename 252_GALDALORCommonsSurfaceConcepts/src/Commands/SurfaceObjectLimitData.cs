/*
 * Holds one limit for a surface object, taken from a bounding surface, a bounding curve or a
 * coordinate string, together with a restriction, a plane and optional bounding box, bounding
 * points, offset and extra restrictions. Every consumer checks the sources in the same order:
 * Surface first, then Curve, then Coordinate. CreateSurfaceLimit turns the data into a
 * SurfaceLimitConcept through the plugin definition object. PreComputeLimit builds a plain
 * SurfaceLimit and stores it. Offsets, extra restrictions and precomputed curves are read only
 * when one of these two methods runs, so they must be set first. GetScriptCommand, ToString and
 * Equals follow the same source order.
 */
using GALDALOR.Commons.SurfaceConcepts.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.SurfaceGeometry.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public class SurfaceObjectLimitData : ISurfaceLimit
    {
        /// <summary>
        /// Surface limit with an explicit restriction and plane; Curve and Coordinate stay null, so
        /// every consumer takes the Surface branch.
        /// </summary>
        public SurfaceObjectLimitData(SurfaceConceptBase surf, GeometryRestrictions res, EnumCoordinate plane)
        {
            Surface = surf;
            Restriction = res;
            Plane = plane;
        }

        // bounding surface
        public SurfaceObjectLimitData(SurfaceConceptBase surf)
        {
            Surface = surf;
            // An Undefined restriction makes HasUndefinedRestriction return true, and
            // GetScriptCommand then writes only the surface name.
            Restriction = GeometryRestrictions.Undefined;
            Plane = EnumCoordinate.Undefined;
        }

        // snapping points
        public SurfaceObjectLimitData(SurfaceConceptBase surf, Point3D? start, Point3D? end)
        {
            Surface = surf;
            Restriction = GeometryRestrictions.Undefined;
            Plane = EnumCoordinate.Undefined;
            // BoundingPoints is set only when both points are given; otherwise it stays null, and
            // that null is what CreateSurfaceLimit passes on when no BoundingBox is set.
            if (start.HasValue && end.HasValue)
            {
                BoundingPoints = new BoundingPoints(start.Value, end.Value);
            }
        }

        // bounding curve
        public SurfaceObjectLimitData(CurveConcept curve)
        {
            // Curve-only limit: Surface and Coordinate stay null, so consumers take the Curve
            // branch.
            Curve = curve;
            Restriction = GeometryRestrictions.Undefined;
            Plane = EnumCoordinate.Undefined;
        }

        public SurfaceObjectLimitData(String value, GeometryRestrictions res, EnumCoordinate plane)
        {
            // The coordinate is kept as text and parsed with LengthParameter again each time it is
            // used.
            Coordinate = value;
            Restriction = res;
            Plane = plane;
        }

        public SurfaceConceptBase Surface { get; }
        public CurveConcept Curve { get; }
        /// <summary>
        /// Restriction and Plane change after construction only through SetRestriction.
        /// </summary>
        public GeometryRestrictions Restriction { get; private set; }
        public EnumCoordinate Plane { get; private set; }
        public string Coordinate { get; }

        /// <summary>
        /// Read-only view over the private list; curves are added through
        /// AddPreComputedIntersectionCurve.
        /// </summary>
        public IEnumerable<Curve> PreComputedIntersectionCurves => _preComputedIntersectionCurves;
        /// <summary>
        /// Stays null until PreComputeLimit runs, and it does not follow later changes until
        /// PreComputeLimit is called again.
        /// </summary>
        public SurfaceLimit PreComputedLimitObjet { get; private set; }
        /// <summary>
        /// When set, CreateSurfaceLimit uses it in place of BoundingPoints for surface limits, and
        /// the coordinate branch always passes it.
        /// </summary>
        public BoundingBox BoundingBox { get; set; }


        public BoundingPoints BoundingPoints { get; }
        /// <summary>
        /// Offset and OffsetDirection take effect only for surface limits, and only when the
        /// direction is defined and Offset is non-zero.
        /// </summary>
        public double Offset { get; set; }
        public Vector3D OffsetDirection { get; set; } = Vector3D.Undefined;

        private readonly List<LimitRestriction> _additionalLimitRestrictions = new List<LimitRestriction>();
        private readonly List<Curve> _preComputedIntersectionCurves = new List<Curve>();


        public void SetRestriction(GeometryRestrictions restriction, EnumCoordinate plane)
        {
            Restriction = restriction;
            Plane = plane;
        }

        public void AddAdditionalRestriction(GeometryRestrictions restriction, EnumCoordinate plane)
        {
            // The plane is converted to the intersect-plane form when the restriction is stored,
            // not when it is applied.
            _additionalLimitRestrictions.Add(new LimitRestriction(restriction, plane.ToEnumIntersectPlane()));
        }

        private List<LimitRestriction> GetAdditionalRestrictions()
        {
            // Returns a copy, so the loop in CreateSurfaceLimit works on a snapshot of the list.
            return _additionalLimitRestrictions.ToList();
        }

        public bool HasSurface(out Surface surface)
        {
            // The out value is the concept's geometry, but the result depends only on whether a
            // surface concept is present.
            surface = Surface?.Surface;
            return Surface != null;
        }

        public bool HasSurface(out Surface limitSurface, out Surface intersectionSurface)
        {
            if (HasSurface(out limitSurface))
            {
                // The second surface can differ from the limit surface when the limit is a surface
                // object (see GetSurfaceToIntersect).
                intersectionSurface = GetSurfaceToIntersect();
                return true;
            }
            intersectionSurface = null;
            return false;
        }

        public bool HasCurve(out Curve curve)
        {
            curve = Curve?.Curve;
            // Unlike HasSurface, this tests the curve geometry, so a CurveConcept whose Curve is
            // null gives false.
            return curve != null;
        }

        public bool HasPlane(out EnumCoordinate axis, out double valueInMeter)
        {
            axis = Plane;
            // The coordinate is parsed on every call, whatever the plane; the result depends only
            // on whether Plane is defined.
            valueInMeter = new LengthParameter(Coordinate).ValueInMeter;
            return EnumCoordinate.Undefined != axis;
        }

        //When checking for intersection with a surface with surface objects, we need to use the surface instead..
        private Surface GetSurfaceToIntersect()
        {
            if (Surface == null)
            {
                return null;
            }
            // For a surface object, the owner surface is returned instead of the object's own
            // surface; other concepts return their own surface.
            var owner = Surface as SurfaceObjectConcept;
            if (owner == null)
            {
                return Surface.Surface;
            }
            return owner.SurfaceObject.OwnerSurface;
        }

        /// <summary>
        /// Example: Surface set with Restriction Inside gives false even when Plane is Undefined; a
        /// curve limit with Inside and an Undefined plane gives true.
        /// </summary>
        public bool HasUndefinedRestriction()
        {
            if (Restriction == GeometryRestrictions.Undefined)
            {
                return true;
            }
            if (Surface != null)
            {
                if (Restriction == GeometryRestrictions.Inside || Restriction == GeometryRestrictions.Outside)
                {
                    return false;
                }
            }
            return Plane == EnumCoordinate.Undefined;
        }

        #region Geometry restriction stuff

        public void AddPreComputedIntersectionCurve(Curve curve)
        {
            _preComputedIntersectionCurves.Add(curve);
        }

        /// <summary>
        /// Creates surface limit
        /// </summary>
        /// <param name="surfaceObjectConcept"></param>
        /// <param name="def">Def class containing overloads to create limit objects for plugin</param>
        /// <param name="checkForCircularReference">When enabled, will check for circular reference in surface objects. Useful when recursively going thru surface objects</param>
        /// <returns></returns>
        /// <exception cref="ArgumentException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public SurfaceLimitConcept CreateSurfaceLimit(SurfaceObjectConcept surfaceObjectConcept, OwnerLimitsSurfaceObjectDefinition def, bool checkForCircularReference = true)
        {
            // Both arguments are needed: the object is used for the circular-reference checks and
            // the definition builds the limit.
            if (surfaceObjectConcept == null || def == null)
            {
                throw new InvalidOperationException("Error: Cannot create surface limit. surfaceObjectConcept or def is null");
            }

            SurfaceLimitConcept limit;
            if (Surface != null)
            {
                // Only surface-object bounding surfaces are checked, and only when checking is
                // enabled; any other surface goes straight to the definition.
                if (checkForCircularReference && Surface is SurfaceObjectConcept surfaceObjectBoundingSurface)
                {
                    // check for circular reference
                    if (!surfaceObjectConcept.CanReference(Surface))
                    {
                        // create limit based on bounding surface
                        var ownerSurface = surfaceObjectBoundingSurface.GetOwner();
                        // When the surface object cannot be referenced, its owner surface is tried
                        // in its place.
                        if (!surfaceObjectConcept.CanReference(ownerSurface))
                        {
                            // If the owner cannot be referenced either, no limit is made, and the
                            // offsets and extra restrictions below are skipped.
                            return null;
                        }
                        // A set BoundingBox takes priority over BoundingPoints in each surface
                        // branch.
                        if (BoundingBox != null)
                        {
                            limit = def.CreateSurfaceLimit(ownerSurface, Restriction, Plane.ToEnumIntersectPlane(), BoundingBox);
                        }
                        else
                        {
                            limit = def.CreateSurfaceLimit(ownerSurface, Restriction, Plane.ToEnumIntersectPlane(), BoundingPoints);
                        }

                    }
                    else if (BoundingBox != null)
                    {
                        limit = def.CreateSurfaceLimit(Surface, Restriction, Plane.ToEnumIntersectPlane(), BoundingBox);
                    }
                    else
                    {
                        limit = def.CreateSurfaceLimit(Surface, Restriction, Plane.ToEnumIntersectPlane(), BoundingPoints);
                    }
                }
                else if (BoundingBox != null)
                {
                    limit = def.CreateSurfaceLimit(Surface, Restriction, Plane.ToEnumIntersectPlane(), BoundingBox);
                }
                else
                {
                    limit = def.CreateSurfaceLimit(Surface, Restriction, Plane.ToEnumIntersectPlane(), BoundingPoints);
                }
            }
            else if (Curve != null)
            {
                // Curve limits pass neither BoundingBox nor BoundingPoints.
                limit = def.CreateSurfaceLimit(Curve, Restriction, Plane.ToEnumIntersectPlane());
            }
            else if (Coordinate != null)
            {
                // Coordinate limits pass BoundingBox, which may be null, but never BoundingPoints.
                limit = def.CreateSurfaceLimit(new LengthParameter(Coordinate), Restriction,
                    Plane.ToEnumIntersectPlane(), BoundingBox);
            }
            else
            {
                // Reached only when Surface, Curve and Coordinate are all null.
                throw new ArgumentException("Error: SurfaceObject does not have valid Surface, Curve or Coordinate.");
            }

            // Addings offsets if exist
            if (Surface != null && limit != null && !Vector3D.IsUndefined(OffsetDirection) && Offset != 0)
            {
                limit.Offset = new LengthParameter(Offset);
                limit.OffsetDirection = OffsetDirection;
            }

            foreach (var additionalRestriction in GetAdditionalRestrictions())
            {
                // The null-conditional call skips the extra restrictions if the definition
                // returned null.
                limit?.AddAdditionalRestriction(additionalRestriction.Restriction, additionalRestriction.RestrictionPlane);
            }

            return limit;
        }

        #endregion

        /// <summary>
        /// Generate scripting commmand for surfaceobject limit
        /// </summary>
        /// <returns></returns>
        /// <exception cref="Exception"></exception>
        public string GetScriptCommand()
        {
            // Example: a surface named Deck with Restriction Inside gives
            // "CreateSurfaceLimit(Deck, true)".
            var ss = "CreateSurfaceLimit(";
            if (Surface != null && Restriction == GeometryRestrictions.Inside)
            {
                ss += Surface.ScriptableName + ", true";
            }
            else if (Surface != null && Restriction == GeometryRestrictions.Outside)
            {
                ss += Surface.ScriptableName + ", false";
            }
            else if (Surface != null && Restriction == GeometryRestrictions.Undefined)
            {
                ss += Surface.ScriptableName;
            }
            else if (Surface != null)
            {
                // A surface with a plane-type restriction writes the plane first, then the
                // restriction, then the surface name.
                ss += Plane.GetScriptCommand() + ", " + Restriction.GetScriptCommand() + ", " + Surface.ScriptableName;
            }
            else if (Curve != null)
            {
                ss += Curve.ScriptableName;
            }
            else
            {
                // This branch handles the coordinate case and parses Coordinate, whatever its
                // value.
                ss += Plane.GetScriptCommand() + ", " + Restriction.GetScriptCommand() + ", " +
                      new LengthParameter(Coordinate).GetExpressionScript();
            }
            return ss + ")";
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            // Any exception raised while formatting is written to the console, and its message is
            // returned in place of the text.
            try
            {
                //Do some logic here, instead of dynamic type
                if (Surface != null)
                {
                    sb.Append("SurfaceObjectLimit: ");
                    sb.Append(Surface);
                    sb.Append(" ");
                    sb.Append(Restriction);
                    sb.Append(" ");
                    sb.Append(Plane);
                    sb.Append(" ");
                }
                else if (Curve != null)
                {
                    sb.Append("SurfaceObjectLimit: ");
                    sb.Append(Curve);
                    sb.Append(" ");
                    sb.Append(Restriction);
                    sb.Append(" ");
                    sb.Append(Plane);
                    sb.Append(" ");
                }
                else
                {
                    sb.Append("SurfaceObjectLimit: ");
                    sb.Append(Plane);
                    sb.Append(" ");
                    sb.Append(Restriction);
                    sb.Append(" ");
                    sb.Append(Coordinate);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                return e.Message;
            }
            return sb.ToString();
        }

        public void PreComputeLimit()
        {
            PreComputedLimitObjet = GetLimit();
        }

        private SurfaceLimit GetLimit()
        {
            SurfaceLimit limit;
            if (Surface != null)
            {
                limit = new SurfaceLimit(
                    Surface.Surface, Restriction, Plane.ToEnumIntersectPlane(), "");
                // This path assigns the raw double offset, while CreateSurfaceLimit wraps it in a
                // LengthParameter.
                if (!Vector3D.IsUndefined(OffsetDirection) && Offset != 0)
                {
                    limit.Offset = Offset;
                    limit.OffsetDirection = OffsetDirection;
                }
            }
            else if (Curve != null)
            {
                limit = new SurfaceLimit(
                    Curve.Curve, Restriction, Plane.ToEnumIntersectPlane(), "");
            }
            else
            {
                // Plane limits get the coordinate already converted to meters.
                limit = new SurfaceLimit(
                    Plane.ToEnumIntersectPlane(), new LengthParameter(Coordinate).ValueInMeter, Restriction);
            }
            foreach (var additionalRestriction in _additionalLimitRestrictions)
            {
                limit.AddAdditionalRestriction(additionalRestriction.Restriction, additionalRestriction.RestrictionPlane);
            }

            // Precomputed intersection curves are copied into the new limit, so they must be added
            // before PreComputeLimit.
            limit.IntersectionCurves.AddRange(PreComputedIntersectionCurves);
            return limit;
        }

        public bool Equals(SurfaceObjectLimitData otherData)
        {
            if (otherData == null)
            {
                return false;
            }

            // Reference equality: the class overloads no operator.
            if (this == otherData)
            {
                return true;
            }

            // The surface comparison uses the == operator and ignores Plane; bounding boxes must
            // also match.
            if (Surface != null && Surface == otherData.Surface && Restriction == otherData.Restriction && AreLimitBoundingBoxesEqual(this, otherData))
            {
                return true;
            }

            if (Curve != null && Curve.Equals(otherData.Curve) && Restriction == otherData.Restriction && AreLimitBoundingBoxesEqual(this, otherData))
            {
                return true;
            }

            // Only the coordinate case compares Plane; values are compared in meters within
            // Tolerance.Snap1D.
            return !string.IsNullOrWhiteSpace(Coordinate) &&
                   Restriction == otherData.Restriction &&
                   Plane == otherData.Plane &&
                   Math.Abs(new LengthParameter(Coordinate).ValueInMeter -
                            new LengthParameter(otherData.Coordinate).ValueInMeter) <
                   Tolerance.Snap1D;
        }

        /// <summary>
        /// Two bounding boxes are said to be equal if both are null
        /// </summary>
        /// <param name="limit1"></param>
        /// <param name="limit2"></param>
        /// <returns></returns>
        private static bool AreLimitBoundingBoxesEqual(SurfaceObjectLimitData limit1, SurfaceObjectLimitData limit2)
        {
            if (limit1 == null || limit2 == null) return false;
            // Two null boxes count as equal, one null box as unequal, and otherwise IsEqualTo
            // decides.
            if (limit1.BoundingBox == null && limit2.BoundingBox == null) return true;
            if (limit1.BoundingBox == null && limit2.BoundingBox != null) return false;
            if (limit2.BoundingBox == null && limit1.BoundingBox != null) return false;
            return limit1.BoundingBox != null && limit2.BoundingBox != null && limit1.BoundingBox.IsEqualTo(limit2.BoundingBox);
        }
    }
}
