/*
 * Runs an external rule task model to get a stiffener's effective bending span, and keeps two
 * extra values from the same run. The constructor loads the rule client once. Each
 * GetEffectiveSpan call overwrites the values that GetXe_HS1 and GetXe_HS2 return, and both read 0
 * until the first call.
 */
namespace GALDALOR.ShipRules.GALRETO.EffectiveSpan;

using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;

public class EffectiveBendingSpanRuleClient : IEffectiveSpanProvider
{
    public const string RuleProject = "GALRETO_EffectiveSpan.ruleproj";
    public static readonly string RuleBasePath = @"Rulebase\GALRETO";

    private readonly RuleInprocClient _ruleClient;

    private double _xe_HS1;
    private double _xe_HS2;

    public EffectiveBendingSpanRuleClient()
    {
        _ruleClient = RuleCalculationsClientBase.GetRuleInprocClient(
            RuleBasePath,
            201701,
            RuleProject,
            @"Exported\GALRETO_EffectiveSpan_Startup.jsx",
            @"Exported\GALRETO_EffectiveSpan_TaskModel.jsx");
    }

    public double GetEffectiveSpan(MStiffener stiffener, double spacingInMilimeters)
    {
        // The task reads and writes this array by position, so each boxed slot must hold the type
        // that the casts below unbox: doubles in slots 1 to 6.
        object[] parameters = [stiffener, 0d, 0d, 0d, 0d, 0d, 0d, 0, 0, false, false];
        _ruleClient.RunTaskModel("Scripting.CGALRETO_EffectiveSpan_GetBendingSpan", parameters);
        // These values are kept so the getters can report them after the task has run.
        _xe_HS1 = (double)parameters[5];
        _xe_HS2 = (double)parameters[6];
        return (double)parameters[1];
    }

    public double GetXe_HS1()
    {
        return _xe_HS1;
    }
    public double GetXe_HS2()
    {
        return _xe_HS2;
    }
}
