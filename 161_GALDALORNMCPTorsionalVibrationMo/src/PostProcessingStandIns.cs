namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
    using GALDALOR.NMCP.TorsionalVibration.Model.FindWorstMisfiring;

    /// <summary>
    /// Stand-in: the barred speed range search after a steady-state run stands in no part; it computes nothing.
    /// </summary>
    public class FindBarredSpeedRangeHandler
    {
        public FindBarredSpeedRangeHandler(string resultFolder, ITvcModel model, OperatingMode operatingMode, LoadCase loadCase, CriteriaResult criteriaResult)
        {
        }

        public string GetBarredSpeedRangeSetting()
        {
            return "Barred speed range search: not computed (no solver in this build).";
        }
    }

    /// <summary>
    /// Stand-in: the angle-based text results stand in no part; nothing is computed.
    /// </summary>
    public class AngleBasedResultHandler
    {
        public AngleBasedResultHandler(string resultFolder, OperatingMode operatingMode, LoadCase loadCase)
        {
        }

        public string CreateTextResults()
        {
            return "Angle-based results: not computed (no solver in this build).";
        }
    }

    /// <summary>
    /// Stand-in: the gas-mode steady-state run of a mixed-fuel calculation stands in no part; nothing is computed.
    /// </summary>
    public class MixedFuelModeCalculationHandler
    {
        public MixedFuelModeCalculationHandler(string resultFolder, ITvcModel model, OperatingMode operatingMode, LoadCase loadCase)
        {
        }

        public string PerformSteadyStateCalculationUsingGasMode()
        {
            return "Mixed fuel calculation: not computed (no solver in this build).";
        }
    }
}

namespace GALDALOR.NMCP.TorsionalVibration.Model.FindWorstMisfiring
{
    using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;

    /// <summary>
    /// Stand-in: the acceptance criteria summary of a load case stands in no part; nothing is computed.
    /// </summary>
    public class CriteriaResult
    {
        public CriteriaResult(OperatingMode operatingMode, LoadCase loadCase, DieselEngine dieselEngine)
        {
        }

        public string UpdateCriteriaResult()
        {
            return "Criteria result: not computed (no solver in this build).";
        }
    }

    /// <summary>
    /// Stand-in: the worst misfiring search stands in no part; nothing is computed.
    /// </summary>
    public class FindWorstMisfiringHandler
    {
        private const string NotComputed = "Worst misfiring search: not computed (no solver in this build).";

        public FindWorstMisfiringHandler(string resultFolder, ITvcModel model, OperatingMode operatingMode, LoadCase loadCase, CriteriaResult criteriaResult)
        {
        }

        public string CalculateAllMisfiringCylinders()
        {
            return NotComputed;
        }

        public string FindWorstMisfiringCylinderWithHighestResponse()
        {
            return NotComputed;
        }

        public string FindWorstMisfiringResult()
        {
            return NotComputed;
        }
    }
}
