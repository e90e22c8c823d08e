/*
 * Represents three alternative ways to define a single-skin girder behind one abstract contract:
 * an axis-aligned coordinate plane, four end limits, or a general plane given by a point and a
 * normal. Each definition can write its part of a script call, copy its values into the wizard
 * properties, and build the girder's trace line on a panel. Building the trace line also yields
 * the plane the web lies in and the limit objects at each end. AppendScriptMethodName writes the
 * call's name, while AppendDefinitionScript writes comma-prefixed arguments that follow text
 * already in the builder. Only the coordinate-plane variant reports its web as lying in a
 * coordinate plane and as needing a web orientation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.StructuralModel.Helpers;

public abstract class SingleSkinGirderInputData_Definition
{
    /// <summary>
    /// Each argument is written with a leading ", ", so the builder must already hold the start of
    /// the call.
    /// </summary>
    public abstract void AppendDefinitionScript(StringBuilder builder);

    public abstract void CopyToPropertiesConcept(SingleSkinGirderWizardProperties properties);

    /// <summary>
    /// Produces the curve the girder follows on the panel, the plane its web is built in, and the
    /// two limits that bound it at either end.
    /// </summary>
    internal abstract void CreateTraceLine(Panel panel, WebOrientations webOrientation, out Curve traceLineCurve,
        out PlaneObject intersectionPlane, out StiffenerLimitObject sideLimit1, out StiffenerLimitObject sideLimit2);

    /// <summary>
    /// When this returns false, the out values are only placeholders and carry no meaning.
    /// </summary>
    public abstract bool IsWebInCoordinatePlane(out EnumCoordinate coordinate, out LengthParameter value);

    public abstract bool IsWebOrientationNeeded();

    public abstract void AppendScriptMethodName(StringBuilder builder);
}

/// <summary>
/// A girder lying in the plane where one axis has a fixed value, trimmed by End1 and End2.
/// </summary>
public class SingleSkinGirderInputData_CoordinatePlaneDefinition : SingleSkinGirderInputData_Definition
{
    public EnumCoordinate Coordinate { get; set; }

    public LengthParameter CoordinateValue { get; set; }

    public StiffenerLimitObject End1 { get; set; }

    public StiffenerLimitObject End2 { get; set; }

    public override void AppendDefinitionScript(StringBuilder builder)
    {
        // For an X plane this writes ", EnumCoordinate.X" (type name, dot, member), then the
        // value's expression text rather than its number.
        builder.Append(", " + Coordinate.GetType().Name);
        builder.Append(".");
        builder.Append(Coordinate);
        builder.Append(", " + CoordinateValue.Expression);
        // An absent end is written as the literal null, so the argument count stays the same
        // whether or not limits are set.
        builder.Append(End1 == null ? ", null" : ", " + End1.GetScriptCommand());
        builder.Append(End2 == null ? ", null" : ", " + End2.GetScriptCommand());
    }

    public override void AppendScriptMethodName(StringBuilder builder)
    {
        builder.Append("AddSingleSkinGirderToPlane");
    }

    public override void CopyToPropertiesConcept(SingleSkinGirderWizardProperties properties)
    {
        properties.Coordinate = Coordinate;
        properties.CoordinateValue = CoordinateValue;
        properties.SetEnd1(End1);
        properties.SetEnd2(End2);
    }

    internal override void CreateTraceLine(Panel panel, WebOrientations webOrientation, out Curve traceLineCurve,
        out PlaneObject intersectionPlane, out StiffenerLimitObject sideLimit1, out StiffenerLimitObject sideLimit2)
    {
        // The girder plane is wrapped as a limit object so that its intersection with the panel,
        // bounded by End1 and End2, gives the trace line.
        var skinGirderCoordinateData = new StiffenerLimitObject(Coordinate, CoordinateValue);
        traceLineCurve = skinGirderCoordinateData.GetIntersectionCurve(panel, End1, End2);

        // For a web normal to the panel, the cross product of the panel normal and the curve
        // direction is perpendicular to both; used as the plane normal, it makes the web contain
        // the panel normal and run along the trace line. This reads the first trace-line point, so
        // the intersection must produce a curve with points.
        if (webOrientation == WebOrientations.Normal)
        {
            var point = traceLineCurve.CurvePoints[0];
            var lateralDirection = Vector3D.CrossProduct(panel.GetPanelNormal(point.Point3D), point.DirectionOut);
            intersectionPlane = new PlaneObject(point, lateralDirection);
        }
        else
        {
            // Any other orientation puts the web in the girder's own coordinate plane, with the
            // value converted to meters.
            intersectionPlane = new PlaneObject(Coordinate, CoordinateValue.ValueInMeter);
        }

        // The end limits are passed through unchanged as the side limits.
        sideLimit1 = End1;
        sideLimit2 = End2;
    }

    public override bool IsWebInCoordinatePlane(out EnumCoordinate coordinate, out LengthParameter value)
    {
        coordinate = Coordinate;
        value = CoordinateValue;
        return true;
    }

    /// <summary>
    /// Returns true because CreateTraceLine builds the web either normal to the panel or in the
    /// coordinate plane, depending on the orientation.
    /// </summary>
    public override bool IsWebOrientationNeeded()
    {
        return true;
    }
}

/// <summary>
/// A girder defined by four limits: End11 and End12 bound the first end, and End21 and End22 bound
/// the second. This pairing matches CopyToPropertiesConcept and GetSideLimits.
/// </summary>
public class SingleSkinGirderInputData_TwoPointsDefinition : SingleSkinGirderInputData_Definition
{
    public StiffenerLimitObject End11 { get; set; }

    public StiffenerLimitObject End12 { get; set; }

    public StiffenerLimitObject End21 { get; set; }

    public StiffenerLimitObject End22 { get; set; }

    /// <summary>
    /// Writes only the four limits, in a fixed order with null for missing ones; this definition
    /// has no coordinate arguments.
    /// </summary>
    public override void AppendDefinitionScript(StringBuilder builder)
    {
        builder.Append(End11 == null ? ", null" : ", " + End11.GetScriptCommand());
        builder.Append(End12 == null ? ", null" : ", " + End12.GetScriptCommand());
        builder.Append(End21 == null ? ", null" : ", " + End21.GetScriptCommand());
        builder.Append(End22 == null ? ", null" : ", " + End22.GetScriptCommand());
    }

    public override void AppendScriptMethodName(StringBuilder builder)
    {
        builder.Append("AddSingleSkinGirderByTwoPoints");
    }

    public override void CopyToPropertiesConcept(SingleSkinGirderWizardProperties properties)
    {
        properties.SetEnd1(End11);
        properties.SetEnd1_2(End12);

        properties.SetEnd2(End21);
        properties.SetEnd2_2(End22);
    }

    internal override void CreateTraceLine(Panel panel, WebOrientations webOrientation, out Curve traceLineCurve,
        out PlaneObject intersectionPlane, out StiffenerLimitObject sideLimit1, out StiffenerLimitObject sideLimit2)
    {
        // The helper intersects the four limits with the panel and also returns an offset plane,
        // which is then passed to CreateCurves.
        var curvesWithPoints = CreateScantlingsObjectsIn3DModelHelper.GetTracelinePoints_TwoPoints(panel, End11, End12,
            End21, End22, out var offsetPlane);

        // The side limits must be chosen before the curves are built, because CreateCurves uses
        // them to trim the curves.
        GetSideLimits(curvesWithPoints, out sideLimit1, out sideLimit2);

        var limits = new List<object>
        {
            new object() // single plate to create
        };

        CreateScantlingsObjectsIn3DModelHelper.CreateCurves(panel, limits, curvesWithPoints, sideLimit1, sideLimit2,
            CreateGeneralPlateSeamHelper.OffsetOptions.None, offsetPlane,
            out var traceLineCurv, out var offsetPlanes);

        // Only the first created curve and the first offset plane are used; a null collection
        // gives a null output instead of an exception.
        traceLineCurve = (traceLineCurv is null) ? null : traceLineCurv.FirstOrDefault().Value;
        intersectionPlane = (offsetPlanes is null) ? null : offsetPlanes.FirstOrDefault();
    }

    /// <summary>
    /// For each end, a surface limit is preferred. If exactly one limit of the pair is a surface,
    /// that one is taken; if both are, the first of the pair wins. If neither is, the trim plane
    /// derived from the intersection points is used. For example, End21 a plane and End22 a surface
    /// gives end2 = End22.
    /// </summary>
    private void GetSideLimits(List<CreateScantlingsObjectsIn3DModelHelper.StiffenerLimitObjectIntersection> curvesWithPoints,
        out StiffenerLimitObject end1, out StiffenerLimitObject end2)
    {
        // Only the boolean results of IsSurfaceLimit are used; the surface itself is never read.
        SurfaceConceptBase surface;

        if (End11.IsSurfaceLimit(out surface) && !End12.IsSurfaceLimit(out surface))
        {
            end1 = End11;
        }
        else if (!End11.IsSurfaceLimit(out surface) && End12.IsSurfaceLimit(out surface))
        {
            end1 = End12;
        }
        else if (End11.IsSurfaceLimit(out surface))
        {
            end1 = End11;
        }
        else
        {
            StiffenerLimitObject end2Out;
            // The helper computes trim planes for both ends; only the one for the first end is
            // kept here.
            CreateScantlingsObjectsIn3DModelHelper.GetTrimPlanesFromPoints(curvesWithPoints, out end1, out end2Out);
        }

        if (End21.IsSurfaceLimit(out surface) && !End22.IsSurfaceLimit(out surface))
        {
            end2 = End21;
        }
        else if (!End21.IsSurfaceLimit(out surface) && End22.IsSurfaceLimit(out surface))
        {
            end2 = End22;
        }
        else if (End21.IsSurfaceLimit(out surface))
        {
            end2 = End21;
        }
        else
        {
            StiffenerLimitObject end1Out;
            // The same helper call is used, but only the trim plane for the second end is kept.
            CreateScantlingsObjectsIn3DModelHelper.GetTrimPlanesFromPoints(curvesWithPoints, out end1Out, out end2);
        }
    }

    public override bool IsWebInCoordinatePlane(out EnumCoordinate coordinate, out LengthParameter value)
    {
        // X and null exist only to satisfy the out parameters; the false result tells callers to
        // ignore them.
        coordinate = EnumCoordinate.X;
        value = null;
        return false;
    }

    public override bool IsWebOrientationNeeded()
    {
        return false;
    }
}

/// <summary>
/// A girder lying in an arbitrary plane through (PlanePointX, PlanePointY, PlanePointZ) with the
/// given Normal, trimmed by End1 and End2.
/// </summary>
public class SingleSkinGirderInputData_GeneralPlaneDefinition : SingleSkinGirderInputData_Definition
{
    public LengthParameter PlanePointX { get; set; }

    public LengthParameter PlanePointY { get; set; }

    public LengthParameter PlanePointZ { get; set; }

    public Vector3D Normal { get; set; }

    public StiffenerLimitObject End1 { get; set; }

    public StiffenerLimitObject End2 { get; set; }

    /// <summary>
    /// Writes nothing, so this definition contributes no script arguments.
    /// </summary>
    public override void AppendDefinitionScript(StringBuilder builder)
    {
    }

    /// <summary>
    /// Writes no method name either, so this definition produces no script call of its own.
    /// </summary>
    public override void AppendScriptMethodName(StringBuilder builder)
    {
    }

    /// <summary>
    /// Only the end limits reach the properties; the plane point and normal are not copied.
    /// </summary>
    public override void CopyToPropertiesConcept(SingleSkinGirderWizardProperties properties)
    {
        properties.SetEnd1(End1);
        properties.SetEnd2(End2);
    }

    internal override void CreateTraceLine(Panel panel, WebOrientations webOrientation, out Curve traceLineCurve,
        out PlaneObject intersectionPlane, out StiffenerLimitObject sideLimit1, out StiffenerLimitObject sideLimit2)
    {
        // The same plane serves as the web plane that is returned and, wrapped as a limit, as the
        // plane that cuts the panel to form the trace line.
        intersectionPlane = new PlaneObject(GetPlanePoint(), Normal);
        var skinGirderCoordinateData = new StiffenerLimitObject(intersectionPlane);

        traceLineCurve = skinGirderCoordinateData.GetIntersectionCurve(panel, End1, End2);

        sideLimit1 = End1;
        sideLimit2 = End2;
    }

    private PointObject GetPlanePoint()
    {
        // Each coordinate is converted to meters, matching the unit used for coordinate planes
        // elsewhere.
        return new PointObject(PlanePointX.ValueInMeter, PlanePointY.ValueInMeter, PlanePointZ.ValueInMeter);
    }

    public override bool IsWebInCoordinatePlane(out EnumCoordinate coordinate, out LengthParameter value)
    {
        coordinate = EnumCoordinate.X;
        value = null;
        return false;
    }

    /// <summary>
    /// No orientation choice is needed, because Normal already fixes the web plane.
    /// </summary>
    public override bool IsWebOrientationNeeded()
    {
        return false;
    }
}
