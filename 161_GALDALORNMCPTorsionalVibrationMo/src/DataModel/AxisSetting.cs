using System;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Serialized scale setting for one chart axis of the global chart settings (the successor of
    /// AxisXSetting, with a label format); applied only when UseSpecifiedSetting is true.
    /// </summary>
    [Serializable]
    public class AxisSetting
    {
        public bool UseSpecifiedSetting { get; set; }

        public double Maximum { get; set; }

        public double Minimum { get; set; }

        public double Step { get; set; }

        public int Decimals { get; set; }

        /// <summary>Label format: "Number" or "Scientific".</summary>
        public string Format { get; set; }
    }
}
