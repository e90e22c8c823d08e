using System.ComponentModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Model
{
    /// <summary>
    /// enum to wrap continuity properties of web frames.
    /// </summary>
    public enum ContinuityProperties
    {
        /// <summary>
        /// Continuity is set to continous.
        /// </summary>
        [Description("Continuous")]
        Continuous,

        /// <summary>
        /// Continuity is set to Abutting fwd.
        /// </summary>
        [Description("Abutting fwd")]
        AbuttingFwd,

        /// <summary>
        /// Continuity is set to Abutting aft.
        /// </summary>
        [Description("Abutting aft")]
        AbuttingAft,
        // names the transverse bulkhead plugin (206) uses
        LEFT_WingBkhd,
        OneSide,
        RIGHT_WinglBkhd,
        TBCentered,
    };
}
