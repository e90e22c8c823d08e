using GALDALOR.Nauticus.Hull.Analysis;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.Element;
using GALDALOR.Nauticus.Hull.PrescriptiveCalc.SectModCalc;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Hull.RuleLibrary;
using GALDALOR.Nauticus.Hull.RuleLibrary.FatigueCheck.CalculationReport;
using GALDALOR.Nauticus.Hull.RuleLibrary.FatigueCheck.Dblbottom;
using GALDALOR.Nauticus.Hull.RuleLibrary.FatigueCheck.DoubleSide;
using GALDALOR.Nauticus.Hull.RuleLibrary.FatigueCheck.ShipCheckParameter;
using GALDALOR.Nauticus.Hull.RuleLibrary.FatigueCheck.ShipInformation;
using GALDALOR.Nauticus.Hull.RuleLibrary.FatigueCheck.StructureDetails;
using GALDALOR.Nauticus.Hull.RuleLibrary.FatigueCheck.TriHull;
using GALDALOR.Nauticus.Hull.RuleLibrary.ULSCheck.CalculationReport;
using GALDALOR.Nauticus.Hull.RuleLibrary.ULSCheck.ConfigFile;
using GALDALOR.Nauticus.Hull.RuleLibrary.ULSCheck.Dblbottom;
using GALDALOR.Nauticus.Hull.RuleLibrary.ULSCheck.DoubleSide;
using GALDALOR.Nauticus.Hull.RuleLibrary.ULSCheck.ShipCheckParameter;
using GALDALOR.Nauticus.Hull.RuleLibrary.ULSCheck.ShipInformation;
using GALDALOR.Nauticus.Hull.RuleLibrary.ULSCheck.StructureDetails;
using GALDALOR.Nauticus.Hull.RuleLibrary.ULSCheck.TriHull;
using GALDALOR.Nauticus.Hull.RuleLibrary.VBA;
using GALDALOR.Nauticus.Hull.ULSCheck;
using log4net;
using StiffenersLibrary;
using static PressCalcDS;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.Model
{
    public partial class CommonRuleCalc
    {
    }
}
