/*
 * Root of the rulebase XML file; VesselName and FrameNumber are filled in by RuleReferenceHelper
 * after loading, not when the file is written.
 */
using System.Collections.Generic;

namespace GALDALOR.ShipRules.Common.Model.RulebaseReport.SerializableRules
{
    public class SerializableRulebases
    {
        public string ProjectName { get; set; }
        public string VesselName { get; set; }
        public string FrameNumber { get; set; }
        public List<SerializableRulebase> Rulebases { get; set; }
        public string GlobalRevisionName { get; set; }
    }
}
