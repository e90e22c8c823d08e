/*
 * Holds options for a rule calculator, partly exposed through IPcRuleCalculatorSettings. The two
 * selected-scenario properties work with the UseAllLoadScenarios and UseAllHSLCLoadScenarios
 * flags: assigning a scenario turns its flag off, and reading a scenario while its flag is on
 * throws.
 */
using OBBEBEX.ShipRules.PanelCalcComponent;
using GALDALOR.Nauticus.Hull.Model;
using System;

namespace GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;

public class PrRuleCalculatorSettings : IPcRuleCalculatorSettings
{
    public bool UseRuleCalculatorSettings = false;

    public bool CalculateIceClass = false;

    public bool UsePolarClassStoredPlateNetReqThickness = false;

    public double PolarClassPlateNetReqThickness { get; set; }

    public bool IsHullExtendedAboveFreeboardDeck_IsOverridden = false;

    public bool IsHullExtendedAboveFreeboardDeck_Overridden = false;

    public double HighestZposAboveFreeboardDeck { get; set; }

    public double YAtShellSideAtLCPZ { get; set; }

    /// <summary>
    /// Both flags start true, so reading this before any assignment throws; setting it first clears
    /// UseAllLoadScenarios, and the stored value is then returned.
    /// </summary>
    public CSRHLoadScenarioEnum SelectedLoadScenario
    {
        get
        {
            if (!UseAllLoadScenarios)
                return _selectedLoadScenario;
            else
                throw new Exception("No selected load scenario available.");
        }

        set
        {
            UseAllLoadScenarios = false;
            _selectedLoadScenario = value;
        }
    }
     private CSRHLoadScenarioEnum _selectedLoadScenario = CSRHLoadScenarioEnum.Harbour_S;

    /// <summary>
    /// Same rule as SelectedLoadScenario but tied to UseAllHSLCLoadScenarios; assigning Baseline
    /// still clears the flag.
    /// </summary>
    public HSLCLoadScenarioEnum SelectedHSLCLoadScenario
    {
        get
        {
            if (!UseAllHSLCLoadScenarios)
                return _selectedHSLCLoadScenario;
            else
                throw new Exception("No selected load scenario available.");
        }

        set
        {
            UseAllHSLCLoadScenarios = false;
            _selectedHSLCLoadScenario = value;
        }
    }
     private HSLCLoadScenarioEnum _selectedHSLCLoadScenario = HSLCLoadScenarioEnum.Baseline;

    public bool UseAllLoadScenarios = true;

    public bool UseAllHSLCLoadScenarios = true;


    #region IPcRuleCalculatorSettings Members

    /// <summary>
    /// These explicit interface members only read the public fields, so code holding the interface
    /// can read but not change them.
    /// </summary>
    bool IPcRuleCalculatorSettings.UseRuleCalculatorSettings
    {
        get
        {
            return this.UseRuleCalculatorSettings;
        }
    }

    bool IPcRuleCalculatorSettings.UseAllLoadScenarios
    {
        get
        {
            return this.UseAllLoadScenarios;
        }
    }

    public double Sloshing_BreadthOfStringerGirder { get; set; }

    #endregion
}
