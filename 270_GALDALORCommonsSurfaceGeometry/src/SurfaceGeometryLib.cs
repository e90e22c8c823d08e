/*
 * Defines the kinds of surface transformation, limit comparison and face shape. The values are
 * explicit: EnumLimitAsign and FaceType use 0 for None and Undefined.
 * EnumSurfaceTransformationType has no member at 0, so its default value matches no named member.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    public enum EnumSurfaceTransformationType
    {
        Translation = 1,
        Reflection = 2,
        Rotation = 3,
        Undefined = 4
    }

    #region "EnumLimitAsign"

    public enum EnumLimitAsign
    {
        None = 0,
        Equal = 1,
        LessThan = 2,
        GreaterThan = 3,
        Inside = 4,
        Outside = 5
    }

    #endregion

    #region "Enumerator FaceType"

    public enum FaceType
    {
        Undefined = 0,

        ThreeEdges = 1,

        FourEdges = 2,

        TwoEdgesOneCurveSegment = 3,

        ThreeEdgesOneCurveSegment = 4,

        SixPlusEdges = 5

    }

    #endregion

}
