using GALDALOR.Sesam.Commons.Hydro.Analysis;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Sessions;
using GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.IMO.General;
using P = GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Parameters.ParameterSelctor;
using V = GALDALOR.Sesam.Commons.Hydro.StabilityRules.Core.Variables.VariableSelctor;

namespace GALDALOR.Sesam.Commons.Hydro.StabilityRules.Library.IMO;

/// <summary>
/// General rule with no criteria-specific overrides.
/// </summary>
public class IMOGeneralRule : StabilityRule;

/// <summary>
/// Separate rule type with the same base behaviour.
/// </summary>
public class IMOGeneralRule2008 : StabilityRule;
