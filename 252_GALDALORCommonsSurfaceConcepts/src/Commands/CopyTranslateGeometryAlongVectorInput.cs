/*
 * Describes a copy or move of surfaces by a fixed 3D vector and turns it into a script command
 * string and into translation info. GetCopyTranslateScriptCommand passes the three vector
 * components to the shared command builder. CreateTransformationInfo tags the translation with the
 * plane derived from the vector's largest component. The axis constructor builds a vector with
 * only one nonzero component and sets Copy.
 */
using System;
using System.Collections.Generic;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.SurfaceGeometry;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts.Commands;

public class CopyTranslateGeometryAlongVectorInput : CopyTranslateGeometryInput
{
    public Vector3D TranslationVector { get; set; }

    public override string GetCopyTranslateScriptCommand(IReadOnlyCollection<SurfaceConceptBase> surfaces)
    {
        return GeometryScriptCommandsBase.GetScriptCommand("CopyGeometry", null, surfaces, TranslationVector.X,
                    TranslationVector.Y, TranslationVector.Z);
    }

    public override TransformationInfo CreateTransformationInfo()
    {
        return new TransformationInfo
        {
            Axis = Vector3DHelper.GetBiggestComponent(TranslationVector).ToEnumIntersectPlane(),
            TransformationVector = TranslationVector,
            Modification = EnumTransformationType.Translation
        };
    }

    public CopyTranslateGeometryAlongVectorInput() { }

    /// <summary>
    /// Builds a vector along a single axis: for example, axis Y with delta 2.5 gives (0, 2.5, 0).
    /// Any other enum value throws ArgumentOutOfRangeException.
    /// </summary>
    public CopyTranslateGeometryAlongVectorInput(EnumCoordinate axis, double delta)
    {
        // Only this constructor sets Copy; the parameterless one leaves it at its default of
        // false.
        Copy = true;
        switch (axis)
        {
            case EnumCoordinate.X:
                TranslationVector = new Vector3D(delta, 0, 0);
                break;
            case EnumCoordinate.Y:
                TranslationVector = new Vector3D(0, delta, 0);
                break;
            case EnumCoordinate.Z:
                TranslationVector = new Vector3D(0, 0, delta);
                break;
            default:
                throw new ArgumentOutOfRangeException(nameof(axis), axis, null);
        }
    }
}
