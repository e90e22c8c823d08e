/*
 * Contract for a powered component. It holds rated MCR power and speed, the power setting,
 * percentage and actual power, and a custom power-speed curve kept as raw bytes, a path and lists
 * of speeds and powers. RpmRatio and ActualPower are read-only.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    public interface IPowered
    {
        string Name { get; set; }
        RateOfEnergy PowerMCR { get; set; }
        RotationalSpeed SpeedMCR { get; set; }
        double RpmRatio { get;  }
        double PowerSetting { get; set; }
        Percentage PowerPercentage { get; set; }
        RateOfEnergy ActualPower { get; }
        byte[] PowerSpeedCurveData { get; set; }
        string PowerSpeedCurvePath { get; set; }
        List<double> Speeds { get; set; }
        List<double> Powers { get; set; }
        bool IsCustomLoad { get; set; }
        double LimitedPower { get; set; }
        List<double> PitchRatios { get; set; }
        List<List<double>> EntrainedWaters { get; set; }
    }
}
