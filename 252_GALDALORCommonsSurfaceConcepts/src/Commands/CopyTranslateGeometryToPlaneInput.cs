/*
 * Describes moving or copying surfaces onto a coordinate plane at a given location, with optional
 * in-plane offsets DeltaU and DeltaV. CreateTransformationInfo checks three cases in order. First,
 * it builds a vector translation when either delta exceeds the snap tolerance. Next, it translates
 * by the difference between the new and previous locations when a previous location exists.
 * Otherwise, it moves to the new location. GetCopyTranslateScriptCommand maps the coordinate to a
 * plane-name suffix and passes the location and both deltas to the shared command builder.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceGeometry;

namespace GALDALOR.Commons.SurfaceConcepts.Commands;

public class CopyTranslateGeometryToPlaneInput : CopyTranslateGeometryInput
{
    public EnumCoordinate NewLocationCoordinate { get; set; }

    public LengthParameter NewLocationValue { get; set; }

    public LengthParameter PreviousLocationValue { get; set; }

    public LengthParameter DeltaU { get; set; }

    public LengthParameter DeltaV { get; set; }

    public override TransformationInfo CreateTransformationInfo()
    {
        // The deltas take priority over the location values: DeltaU 0.5 m with DeltaV null gives u
        // = 0.5 and v = 0.
        if (IsDeltaUVDefined(out var deltaU, out var deltaV))
        {
            return new TransformationInfo()
            {
                TransformationVector = CreateVector(deltaU, deltaV),
                Modification = EnumTransformationType.Translation
            };
        }

        // Example: new location 3.0 m and previous location 1.0 m give a TransformationValue of
        // 2.0 m along the plane's axis.
        if (PreviousLocationValue != null)
            return new TransformationInfo()
            {
                Axis = NewLocationCoordinate.ToEnumIntersectPlane(),
                TransformationValue = NewLocationValue.ValueInMeter - PreviousLocationValue.ValueInMeter,
                Modification = EnumTransformationType.Translation
            };

        return new TransformationInfo()
        {
            Axis = NewLocationCoordinate.ToEnumIntersectPlane(),
            TransformationValue = NewLocationValue.ValueInMeter,
            Modification = EnumTransformationType.MoveTo
        };
    }

    /// <summary>
    /// Uses the location difference as the component along the chosen coordinate when both
    /// locations are set, and 0 otherwise; the helper combines it with u and v.
    /// </summary>
    private Vector3D CreateVector(double u, double v)
    {
        if (NewLocationValue != null && PreviousLocationValue != null)
        {
            double offset = NewLocationValue.ValueInMeter - PreviousLocationValue.ValueInMeter;
            return Vector3DHelper.NewVector3DFromUV(NewLocationCoordinate, offset, u, v);
        }

        return Vector3DHelper.NewVector3DFromUV(NewLocationCoordinate, 0, u, v);
    }

    public override string GetCopyTranslateScriptCommand(IReadOnlyCollection<SurfaceConceptBase> surfaces)
    {
        string to;
        // Each coordinate maps to the plane perpendicular to it (X to YZ, and so on), and the
        // result is appended to "CopyGeometry" to form the command name.
        switch (NewLocationCoordinate)
        {
            case EnumCoordinate.X:
                to = "ToYZPlane";
                break;
            case EnumCoordinate.Y:
                to = "ToXZPlane";
                break;
            case EnumCoordinate.Z:
                to = "ToXYPlane";
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        return GeometryScriptCommandsBase.GetScriptCommand("CopyGeometry" + to, null, surfaces, NewLocationValue, DeltaU,
            DeltaV);
    }

    /// <summary>
    /// A delta counts only when it is non-null and its absolute value in meters exceeds
    /// Tolerance.Snap1D. An output whose delta doesn't count stays 0. The method returns true if at
    /// least one delta counts.
    /// </summary>
    private bool IsDeltaUVDefined(out double u, out double v)
    {
        u = 0;
        v = 0;
        var ret = false;
        if ((DeltaU != null) && (Math.Abs(DeltaU.ValueInMeter) > Tolerance.Snap1D))
        {
            ret = true;
            u = DeltaU.ValueInMeter;
        }

        if ((DeltaV != null) && (Math.Abs(DeltaV.ValueInMeter) > Tolerance.Snap1D))
        {
            ret = true;
            v = DeltaV.ValueInMeter;
        }

        return ret;
    }
}
