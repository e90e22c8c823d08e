using OBBEBEX.Sigma.ApplicationCore;

namespace GALDALOR.HydroD.Core
{
  /// <summary>
  /// Class containing constants for feature IDs so they are not hardcoded in code
  /// </summary>
  public static class Features
  {
    /// <summary>
    /// Being const, this text is copied into callers at build time, so changes need them rebuilt.
    /// </summary>
    public const string Wadam = "Wadam";
  }
}
