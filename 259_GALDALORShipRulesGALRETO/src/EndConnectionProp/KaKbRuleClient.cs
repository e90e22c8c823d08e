/*
 * Wraps a fatigue rule task model that computes stress concentration factors for an end
 * connection. The rule edition chosen at construction selects the rule client.
 */
namespace GALDALOR.ShipRules.GALRETO.EndConnectionProp;

using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;

public class KaKbRuleClient
{
    public const string RuleProject = "GALRETO_Fatigue.ruleproj";
    public static readonly string RuleBasePath = @"Rulebase\GALRETO";

    /// <summary>
    /// These public fields hold the results of the latest CalculateEndConnectionProperties call.
    /// They stay 0 until that call is made.
    /// </summary>
    public double Ka_PointA;
    public double Kb_PointA;
    public double Ka_PointB;
    public double Kb_PointB;

    private readonly RuleInprocClient _ruleClient;

    public KaKbRuleClient(int ruleedition)
    {
        _ruleClient = RuleCalculationsClientBase.GetRuleInprocClient(
            RuleBasePath,
            ruleedition,
            RuleProject,
            @"Exported\CalculateGALRETO_Fatigue_Startup.jsx",
            @"Exported\CalculateGALRETO_Fatigue_TaskModel.jsx");
    }

    public void CalculateEndConnectionProperties(MEndConnection endConnection)
    {
        // The task writes its four outputs back into slots 1 to 4 of this array, which must start
        // as boxed doubles for the casts below to work.
        object[] parameters = [endConnection, 0d, 0d, 0d, 0d];
        _ruleClient.RunTaskModel("CGALRETO_Fatigue_TaskGetStressConcentrationFactors", parameters);
        Ka_PointA = (double)parameters[1];
        Kb_PointA = (double)parameters[2];
        Ka_PointB = (double)parameters[3];
        Kb_PointB = (double)parameters[4];
    }

    public int GetRuleRevision()
    {
        // Returns 0 if no client was obtained.
        return _ruleClient?.RuleEdition ?? 0;
    }
}
