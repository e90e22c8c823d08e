/*
 * Creates a cylinder surface whose base curve is a piecewise line through given points lying in a
 * plane normal to one coordinate axis. The PointConcept overload converts its points and delegates
 * to the PointInput overload. That overload validates the plane with IsAxisValid, opens an undo
 * scope with a script line from GetScriptCommand, and builds the inline base curve, projection
 * point, curve points and start/end extents. When the points share no plane and the caller allows
 * it, the projection plane is left undefined and the axis is set explicitly from the first point.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts.UndoRedo;
using GALDALOR.Commons.SurfaceGeometry;
using SurfaceGeometryConcepts;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.SurfaceConcepts.Commands
{
    public static class CreateCylinderCommand
    {
        public static CylinderSurfaceConcept CreatePiecewisePlaneCylinder(
            GeometryPartConceptModel part,
            string name,
            EnumCoordinate baseCurveLocationPlane,
            string startValue,
            string endValue,
            List<PointConcept> points,
            bool buildGeometry = true)
        {
            var input = new List<PointInput>();

            foreach (var point in points)
            {
                input.Add(new PointInput(point));
            }

            return CreatePiecewisePlaneCylinder(
                part,
                name,
                baseCurveLocationPlane,
                startValue,
                endValue,
                input,
                buildGeometry);
        }

        /// <summary>
        /// Returns null without opening an undo scope when the points do not share the chosen
        /// coordinate, unless allowNoProjectionPlane is true and at least one point exists.
        /// </summary>
        public static CylinderSurfaceConcept CreatePiecewisePlaneCylinder(
            GeometryPartConceptModel part,
            string name,
            EnumCoordinate baseCurveLocationPlane,
            string startValue,
            string endValue,
            List<PointInput> points,
            bool buildGeometry = true,
            bool allowNoProjectionPlane = false)
        {
            bool noProjectionPlane = false;
            if (IsAxisValid(points, baseCurveLocationPlane, out double commonCoordinate) == false)
            {
                if (allowNoProjectionPlane is false || points.Count is 0)
                {
                    return null;
                }
                noProjectionPlane = true;
            }

            using GeometryUndoTransactionScope scope = part.BeginGeometryUndoScope(
                GetScriptCommand(part, name, baseCurveLocationPlane, startValue, endValue, points),
                "Create piecewise plane cylinder");

            CylinderSurfaceConcept surface = part.CreateCylinderSurfaceConcept(name);

            using (_ = new InitializationScope())
            {
                surface.CreateInlineBaseCurve();

#pragma warning disable CS0618 // Type or member is obsolete
                surface.BaseCurveInline.ProjectionPlane = noProjectionPlane ? EnumProjection.Undefined : baseCurveLocationPlane.ToCurveLocationPlane();
#pragma warning restore CS0618 // Type or member is obsolete
                // The curve plane is derived from the projection plane just assigned, so both stay
                // consistent, including the undefined case.
                surface.BaseCurveInline.CurvePlane = SProjectionHelper.GetCurvePlaneFromLocation(surface.BaseCurveInline.ProjectionPlane);

                // Using these defaults to mimic behavior for legacy layouts
                surface.BaseCurveInline.DoSortCurvePoints = new BoolParameter(false);
                surface.BaseCurveInline.SideCode = EnumSideCode.Undefined;

                // required when NoProjectionPlane: For this case it's not obvious what the axis should be if several points are on same plane, ie circle in XZ-plane
                if (surface.BaseCurveInline.ProjectionPlane == EnumProjection.Undefined)
                {
                    // Example: start 1 m and end 4 m give an extent of 3 m, so AxisP2 is the first
                    // point shifted 3 m along the chosen coordinate.
                    LengthParameter startValueLength = new LengthParameter(startValue);
                    LengthParameter endValueLength = new LengthParameter(endValue);
                    double axisExtent = endValueLength.ValueInMeter - startValueLength.ValueInMeter;

                    surface.AxisP1 = new Point3DS(points[0].XinMeter, points[0].YinMeter, points[0].ZinMeter);

                    if (baseCurveLocationPlane == EnumCoordinate.X)
                    {
                        surface.AxisP2 = new Point3DS(points[0].XinMeter + axisExtent, points[0].YinMeter, points[0].ZinMeter);
                    }

                    if (baseCurveLocationPlane == EnumCoordinate.Y)
                    {
                        surface.AxisP2 = new Point3DS(points[0].XinMeter, points[0].YinMeter + axisExtent, points[0].ZinMeter);
                    }

                    if (baseCurveLocationPlane == EnumCoordinate.Z)
                    {
                        surface.AxisP2 = new Point3DS(points[0].XinMeter, points[0].YinMeter, points[0].ZinMeter + axisExtent);
                    }
                }

                var projectionPoint = surface.BaseCurveInline.CreateProjectionPointConcept();
                // All three coordinates get the shared value; when no common plane was found it is
                // the -1 that IsAxisValid left in place.
                projectionPoint.X.ValueInMeter = commonCoordinate;
                projectionPoint.Y.ValueInMeter = commonCoordinate;
                projectionPoint.Z.ValueInMeter = commonCoordinate;

                foreach (var pt in points)
                {
                    // One curve point is created per input, in list order, with free in and out
                    // angles.
                    var curvePoint = surface.BaseCurveInline.CreateCurvePointConcept();
                    SurfaceGeometryConceptsCommands.DefinePointConceptFromPointInput(curvePoint, pt);
                    curvePoint.AngleInCode = EnumAngleCode.Free;
                    curvePoint.AngleOutCode = EnumAngleCode.Free;
                }

                // The extents are parsed again from the same strings used for the axis length
                // above.
                surface.MinValue = new LengthParameter(startValue);
                surface.MaxValue = new LengthParameter(endValue);
            }

            if (buildGeometry)
            {
                SurfaceGeometryConceptsCommands.OnSurfaceCreated(surface, true);
            }

            scope.Complete();
            return surface;
        }

        /// <summary>
        /// Only the requested axis is checked; EnumCoordinate.Undefined or an empty list returns
        /// false with value -1. Example: axis X with x values 2.0, 2.0 and 2.0 + a difference below
        /// Tolerance.Snap1D gives true and value 2.0, the first point's coordinate.
        /// </summary>
        private static bool IsAxisValid(IReadOnlyList<PointInput> points, EnumCoordinate axis, out double value)
        {
            value = -1;
            if (points.Count == 0)
            {
                return false;
            }

            if (axis == EnumCoordinate.X && points.All(p => Math.Abs(p.XinMeter - points[0].XinMeter) < SurfaceGeometry.Tolerance.Snap1D))
            {
                value = points[0].XinMeter;
                return true;
            }

            // Y
            if (axis == EnumCoordinate.Y && points.All(p => Math.Abs(p.YinMeter - points[0].YinMeter) < SurfaceGeometry.Tolerance.Snap1D))
            {
                value = points[0].YinMeter;
                return true;
            }

            // Z
            if (axis == EnumCoordinate.Z && points.All(p => Math.Abs(p.ZinMeter - points[0].ZinMeter) < SurfaceGeometry.Tolerance.Snap1D))
            {
                value = points[0].ZinMeter;
                return true;
            }

            return false;
        }

        private static string GetScriptCommand(GeometryPartConceptModel part, string name, EnumCoordinate baseCurveLocationPlane, string startValue, string endValue, List<PointInput> points)
        {
            List<object> args = new List<object> { part, name, baseCurveLocationPlane.ToString(), new LengthParameter(startValue), new LengthParameter(endValue) };
            args.Add(points);
            // The script object name is the part's scriptable name joined to the surface name with
            // an underscore.
            return GeometryScriptCommandsBase.GetScriptCommand("CreatePiecewisePlaneCylinder", part.ScriptableName + "_" + name, args.ToArray());
        }

    }
}
