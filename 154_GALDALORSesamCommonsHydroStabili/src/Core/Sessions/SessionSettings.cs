using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Sessions
{
    /// <summary>
    /// The settings of the session the rules are checked in.
    /// </summary>
    public class SessionSettings
    {
        public static SessionSettings Default { get; } = new SessionSettings();

        public CommonSettings Common { get; } = new CommonSettings();

        public CommonSettings GetCommonSettings() => Common;
    }

    /// <summary>
    /// The settings all rules share: the scale from the metres of the analysis to the length unit the session reports in.
    /// </summary>
    public class CommonSettings
    {
        public double LengthScale { get; set; } = 1.0;

        public double Convert(double metres) => metres * LengthScale;
    }

    public static class SessionSettingsExtensions
    {
        public static SessionSettings GetSessionSettings(this IStabilityRuleContext context) => SessionSettings.Default;
    }
}
