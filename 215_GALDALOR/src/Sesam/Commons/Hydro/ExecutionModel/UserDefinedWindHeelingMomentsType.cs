/*
 * Names three kinds of user-defined wind heeling moments, with Azimuth as the zero default.
 */
using GALDALOR.Sesam.Commons.Hydro.Analysis;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

public enum UserDefinedWindHeelingMomentsType
{
    Azimuth,
    WaterlineZ,
    HeelAngle
}
