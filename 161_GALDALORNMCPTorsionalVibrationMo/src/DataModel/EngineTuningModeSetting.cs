namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Fuel tuning of a dual-fuel engine for one operating mode.
    /// </summary>
    public class EngineTuningModeSetting
    {
        public FrequencyDomainTuningMode FrequencyDomain { get; set; } = new FrequencyDomainTuningMode();

        public TimeDomainTuningMode TimeDomain { get; set; } = new TimeDomainTuningMode();
    }

    /// <summary>
    /// Tuning used by the frequency-domain calculation.
    /// </summary>
    public class FrequencyDomainTuningMode
    {
        public string TuningMode { get; set; }

        public bool ExcludeMisfiring { get; set; }

        /// <summary>Tuning mode of the misfiring cylinders when they are counted apart (ExcludeMisfiring).</summary>
        public string TuningModeMisfiring { get; set; }

        public MixedFuelMode MixedFuelMode { get; set; } = new MixedFuelMode();
    }

    /// <summary>
    /// Tuning used by the time-domain calculation.
    /// </summary>
    public class TimeDomainTuningMode
    {
        public string TuningMode { get; set; }
    }

    /// <summary>
    /// Mixed fuel mode: the full speed range, or up to two rpm ranges (range 2 only with range 1).
    /// </summary>
    public class MixedFuelMode
    {
        public bool IsFullSpeedRange { get; set; } = true;

        public bool EnableSubSet1 { get; set; }

        public SubSet SubSet1 { get; set; } = new SubSet();

        public bool EnableSubSet2 { get; set; }

        public SubSet SubSet2 { get; set; } = new SubSet();
    }

    public class SubSet
    {
        public double MinRpm { get; set; }

        public double MaxRpm { get; set; }
    }
}
