/*
 * Holds one named design load set as a plain settable record, plus List<T> subclasses for it and
 * for each rule-set enum it uses. The constructor fills every property except HSLCLoadScenario and
 * RUNAVLoadScenario. Those two keep their enum default, the zero value, until they are set
 * afterwards. No member checks or links values, so any combination of enum values is stored as
 * given.
 */
using System.Collections.Generic;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.Nauticus.Hull.Model
{
    /// <summary>
    /// Each of these list classes only fixes the element type of List&lt;T&gt; and adds no members.
    /// Code can name a concrete list type, and it behaves exactly like the generic list.
    /// </summary>
    public class ListCSRHLoadScenarioEnum :List<CSRHLoadScenarioEnum>
    {
    }

    public class ListHSLCLoadScenarioEnum : List<HSLCLoadScenarioEnum>
    {
    }

    public class ListRUNAVLoadScenarioEnum : List<RUNAVLoadScenarioEnum>
    {
    }

    public class ListCSRHLoadCaseEnum : List<CSRHLoadCaseEnum>
    {
    }

    public class ListHSLCLoadCaseEnum : List<HSLCLoadCaseEnum>
    {
    }

    public class ListRUNAVLoadCaseEnum : List<RUNAVLoadCaseEnum>
    {
    }

    public class ListCSRHSagHogEnum : List<CSRHSagHogEnum>
    {
    }

    public class ListHSLCSagHogCreHolEnum : List<HSLCSagHogCreHolEnum>
    {
    }

    public class ListRUNAVSagHogCreHolEnum : List<RUNAVSagHogCreHolEnum>
    {
    }

    public class ListCSRHPosNegSWSFEnum : List<CSRHPosNegSWSFEnum>
    {
    }

    public class ListHSLCPosNegSWSFEnum : List<HSLCPosNegSWSFEnum>
    {
    }

    public class DesignLoadSetPSM
    {
        /// <summary>
        /// Name is stored as passed, including null or empty. Nothing checks that the load scenario
        /// agrees with the sag/hog or pressure choices.
        /// </summary>
        public DesignLoadSetPSM(string name, CSRHSagHogEnum stillWaterBendingMoment, LoadingTypeEnum loadingConditionType,
                                CSRHLoadScenarioEnum loadScenario,
                                MaxLoadComponentEnum maximizeLoadComponent, ApplicablePressureEnum pressureTypeP1,
                                ApplicablePressureEnum pressureTypeP2, DeltaPCalculationEnum deltaPCalculation,
                                bool unitDeckLoadApplicable)
        {
            Name = name;
            StillWaterBendingMoment = stillWaterBendingMoment;
            LoadingConditionType = loadingConditionType;
            LoadScenario = loadScenario;
            MaximizeLoadComponent = maximizeLoadComponent;
            PressureTypeP1 = pressureTypeP1;
            PressureTypeP2 = pressureTypeP2;
            DeltaPCalculation = deltaPCalculation;
            UnitDeckLoadApplicable = unitDeckLoadApplicable;
        }

        public string Name { get; set; }
        public LoadingTypeEnum LoadingConditionType { get; set; }
        public CSRHLoadScenarioEnum LoadScenario { get; set; }
        public HSLCLoadScenarioEnum HSLCLoadScenario { get; set; }
        public RUNAVLoadScenarioEnum RUNAVLoadScenario { get; set; }
        public MaxLoadComponentEnum MaximizeLoadComponent { get; set; }
        public ApplicablePressureEnum PressureTypeP1 { get; set; }
        public ApplicablePressureEnum PressureTypeP2 { get; set; }
        public DeltaPCalculationEnum DeltaPCalculation { get; set; }
        public bool UnitDeckLoadApplicable { get; set; }

        /// <summary>
        /// Set only through the constructor's stillWaterBendingMoment argument or through this
        /// setter.
        /// </summary>
        public CSRHSagHogEnum StillWaterBendingMoment { get; set; }
    }

    public class ListDesignLoadSetPSM : List<DesignLoadSetPSM>
    {
    }
}
