/*
 * Links an external load combination and load case to an internal load id, with a scale factor.
 */
namespace GALDALOR.Sesam.Converters.SNS.NastranToSesam;

public struct LoadCombIdStruct
{
    public int ExternalLoadCombId;
    public int ExternalLoadCaseId;
    /// <summary>
    /// Nullable, so it may hold no temperature load case id.
    /// </summary>
    public int? TempretureLoadCaseId;

    public int InternalLoadId;
    public double ScaleFactor; 
}
