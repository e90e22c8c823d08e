/*
 * How a main frame's web height is obtained; Undefined is the default.
 */
namespace GALDALOR.Commons.StructuralModel.Model
{
    public enum MainFrameWebHeightOptions
    {
        Undefined,
        CalculateFromGeometry,
        UserOverrideValueUsed
    }
}
