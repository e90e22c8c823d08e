using System;
using System.Collections.Generic;
using System.ComponentModel;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    /// <summary>
    /// Barred speed range setting of a load case: the method (description of
    /// BarredSpeedMethodEnum), the margin used by the recommended method, and up to three manually
    /// given ranges (NumOfBSR is a description of NumOfSpeedRangesEnum). The speeds refer to the
    /// diesel engine named in DieselEngineInfo.
    /// </summary>
    [Serializable]
    public class BSRSetting
    {
        public string DieselEngineInfo { get; set; }

        public string BSRMethod { get; set; } = EnumHelper.Description(BarredSpeedMethodEnum.None);

        public double BSRMargin { get; set; }

        public string NumOfBSR { get; set; } = EnumHelper.Description(NumOfSpeedRangesEnum.One);

        public BarredSpeedRange BSR1 { get; set; } = new BarredSpeedRange();

        public BarredSpeedRange BSR2 { get; set; } = new BarredSpeedRange();

        public BarredSpeedRange BSR3 { get; set; } = new BarredSpeedRange();
    }

    /// <summary>
    /// One barred speed range, and the speed ratio of its engine to the reference speed.
    /// </summary>
    [Serializable]
    public class BarredSpeedRange
    {
        public RotationalSpeed MinBarredSpeed { get; set; } = new RotationalSpeed();

        public RotationalSpeed MaxBarredSpeed { get; set; } = new RotationalSpeed();

        public double RpmRatio { get; set; } = 1;
    }

    /// <summary>
    /// Barred speed ranges found by the calculation of a load case, one summary text each.
    /// </summary>
    [Serializable]
    public class BSRResult
    {
        public List<string> BSRSummary { get; set; } = new List<string>();
    }

    public enum NumOfSpeedRangesEnum
    {
        [Description("1")]
        One,
        [Description("2")]
        Two,
        [Description("3")]
        Three
    }
}
