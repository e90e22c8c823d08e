/*
 * Lists four wind heeling moment methods, so an unset field defaults to Unspecified.
 */
using GALDALOR.Sesam.Commons.Hydro.Analysis;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

public enum WindHeelingMomentMethods
{
    Unspecified,
    UserDefined,
    ProjectedArea,
    ShapeCoefficient
}
