/*
 * Carries licence state as plain get/set properties, and nothing here validates or derives any
 * value.
 */
namespace GALDALOR.NMCP.Common.Win
{
  internal class LicenceInfo
  {
    internal bool HasLicense { get; set; }

    internal long DayLeft { get; set; }

    internal string DaysLeftWarning { get; set; }

    internal string FlexLMmessage { get; set; }

    internal long Handle { get; set; }
  }
}
