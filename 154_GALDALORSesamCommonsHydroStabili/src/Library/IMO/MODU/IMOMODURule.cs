using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.IMO.MODU;
using P = GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Parameters.ParameterSelctor;
using V = GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Variables.VariableSelctor;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.IMO.MODU;

/// <summary>
/// MODU damaged rule type.
/// </summary>
public class IMOMODUDamagedRule : StabilityRule
{
    public IMOMODUDamagedRule() => Category = StabilityRuleCategory.Damage;
}

/// <summary>
/// MODU intact rule type.
/// </summary>
public class IMOMODUIntactRule : StabilityRule;
