namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Fuel tuning of a dual-fuel engine for one operating mode.
    /// </summary>
    public class EngineTuningModeSetting
    {
        public FrequencyDomainTuningMode FrequencyDomain { get; set; } = new FrequencyDomainTuningMode();
    }

    /// <summary>
    /// Tuning used by the frequency-domain calculation.
    /// </summary>
    public class FrequencyDomainTuningMode
    {
        public string TuningMode { get; set; }

        public bool ExcludeMisfiring { get; set; }
    }
}
