/*
 * Enumerates three cut-off choices, with NoCutOff as the zero default.
 */
namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel;

public enum CutOff
{
    NoCutOff,
    FirstFloodCutOff,
    SecondZeroCutOff
}
