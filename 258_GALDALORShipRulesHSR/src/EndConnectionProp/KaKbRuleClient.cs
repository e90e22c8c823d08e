using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Clients;

namespace GALDALOR.ShipRules.HSR.EndConnectionProp
{
    /// <summary>
    /// Projects folder for the .ruleproj:
    /// GALDALOR.ShipRules.Resources\OctopusFile\Rulebase\CSRH\\ByEdition\HSR-51\CalculateCSR-H_2025_01_-_Fatigue\CSRHFatigue.ruleproj   
    /// </summary>
    public class KaKbRuleClient
    {
        public static readonly string RuleBasePath = @"Rulebase\CSRH";
        public const string RuleProject = "CSRHFatigue.ruleproj";

        public double Ka_PointA;
        public double Kb_PointA;
        
        public double Ka_PointB;
        public double Kb_PointB;

        /// <summary>
        /// Client for the rule project (Cpp=Jscript, Slc). I.e., it is client, not server as in IDLDLL.
        /// </summary>
        private readonly RuleInprocClient _ruleClient;

        public KaKbRuleClient(int ruleedition)
        {
            // The rule edition selects which edition's rule project and exported task scripts are
            // loaded.
            _ruleClient = RuleCalculationsClientBase.GetRuleInprocClient(RuleBasePath,
                ruleedition, RuleProject, @"Exported\CalculateCSR-H_Fatigue_Startup.jsx", @"Exported\CalculateCSR-H_Fatigue_TaskModel.jsx");
        }

        /// <summary>
        /// The rule-based calculation of the stress concentration factors Ka and Kb at points A and B of the end connection
        /// </summary>
        public void CalculateEndConnectionProperties(MEndConnection endConnection)

        {
            string taskGetKaKb = "CCSRHFatigue_TaskGetStressConcentrationFactors";
                
            // Slot 0 carries the connection; slots 1 to 4 are placeholders the task overwrites, so
            // their order must match the task signature: Ka and Kb at point A, then at point B.
            var args = new object[] {endConnection, 0.0, 0.0, 0.0, 0.0};

            _ruleClient.RunTaskModel(taskGetKaKb, args);
            
            // The casts assume the task stores boxed doubles back into the array; any other type
            // throws InvalidCastException.
            this.Ka_PointA = (double) args[1];
            this.Kb_PointA = (double) args[2];
            
            this.Ka_PointB = (double) args[3];
            this.Kb_PointB = (double) args[4];
        }
        
        public int GetRuleRevision()
        {
            // Returns 0 when no rule client exists, so 0 means no edition is loaded.
            return _ruleClient == null ? 0 : _ruleClient.RuleEdition;
        }
    }
}
