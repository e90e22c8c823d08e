/*
 * Holds a ship's load-related state and hands out rule-specific load calculators built on that
 * ship. Each calculator property creates a new instance on every access, so no calculator state is
 * kept between reads. The current condition starts as Undefined, while the current loading
 * condition and external warnings stay null until callers set them. LongitudinalWashBhd stores a y
 * position and a height from the baseline.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.ShipRules.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    [RuleInterfaceVisible("Loads", "object", false, "Loads")]
    public class Loads
    {
        Ship _ship;
        LoadingTypeEnum _currentCondition;
        /// <summary>
        /// Set by callers and not derived from _currentCondition; the two are not kept in step
        /// here.
        /// </summary>
        LoadingCondition _currentLoadingCondition;
        List<KeyValuePair<string, string>> _externalWarnings;

        public Loads(Ship ship)
        {
            _ship = ship;
            _currentCondition = LoadingTypeEnum.Undefined;
        }

        /// <summary>
        /// A new object on each read means two reads never share cached results.
        /// </summary>
        public CSRHFatigueLoads CSRHFatigue => new CSRHFatigueLoads(_ship);

        public CSRHPrescriptiveLoads CSRHPrescriptive => new CSRHPrescriptiveLoads(_ship);
        
        public DNVRV5FatigueLoads DNVRV5Fatigue => new DNVRV5FatigueLoads(_ship);

        public DNVRV5PrescriptiveLoads DNVRV5Prescriptive => new DNVRV5PrescriptiveLoads(_ship);

        public HSLCPrescriptiveLoads HSLCPrescriptive => new HSLCPrescriptiveLoads(_ship);

        public RUNAVPrescriptiveLoads RUNAVPrescriptive => new RUNAVPrescriptiveLoads(_ship);

        public LoadingTypeEnum CurrentCondition { get => _currentCondition; set => _currentCondition = value; }

        public LoadingCondition CurrentLoadingCondition { get => _currentLoadingCondition; set => _currentLoadingCondition = value; }

        public List<KeyValuePair<string, string>> ExternalWarnings { get => _externalWarnings; set => _externalWarnings = value; }
    }
    public class LongitudinalWashBhd
    {
        public LongitudinalWashBhd(double yPos, double heightFromBL)
        {
            YPos = yPos;
            HeightFromBL = heightFromBL;
        }
        public double YPos { get; set; }
        public double HeightFromBL { get; set; }
    }
}
