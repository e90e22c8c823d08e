/*
 * Gives fatigue result tree nodes their description text by looking up each node's name in a fixed
 * set of switch cases. The class holds no state, so one instance can serve any node, and repeated
 * calls give the same text.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    /// <summary>
    /// Maps fatigue node names to tooltip text; names must match exactly, including the Greek
    /// symbols.
    /// </summary>
    public class FatigueAssessmentTreeNodeDescriptionProvider : ITreeNodeDescriptionProvider
    {
        /// <summary>
        /// Only node.Name is read. A null node throws before the switch, while a null name matches
        /// no case and reaches the final return.
        /// </summary>
        public string GetDescription(ITreeNode node)
        {
            // Maximum and minimum branches of one condition share a single description.
            switch (node.Name)
            {
                case "Maximum - Filled":
                    return "Fatigue loading condition: Filled";
                case "Minimum - Filled":
                    return "Fatigue loading condition: Filled";
                case "Maximum - Empty":
                    return "Fatigue loading condition: Empty";
                case "Minimum - Empty":
                    return "Fatigue loading condition: Empty";
                
                // Full load and Ballast have no Maximum or Minimum variants here, so each maps to
                // its own condition text.
                case "Full load":
                    return "Fatigue loading condition: Full load";
                case "Ballast":
                    return "Fatigue loading condition: Ballast";
                
                case "P tot":
                    return "Total dynamic pressures";
                // "σ HS1" does not match "Δσ HS1", so each stress name needs its own case.
                case "σ HS1":
                    return "Total dynamic hot spot stresses for hot spot 1 (from global bending, local pressure, and relative displacements, where relevant)";
                
                case "σ HS2":
                    return "Total dynamic hot spot stresses for hot spot 2 (from global bending, local pressure, and relative displacements, where relevant)";
                
                case "Δσ HS1":
                    return "Total dynamic stress ranges for hot spot 1 (from global bending, local pressure, and relative displacements, where relevant)";
                case "Δσ HS2":
                    return "Total dynamic stress ranges for hot spot 2 (from global bending, local pressure, and relative displacements, where relevant)";
                
                // Matching is case-sensitive, so "Fatigue Assessment" with a capital A would get
                // no description.
                case "Fatigue assessment":
                    return "Intermediate fatigue assessment results for stiffeners, depending on loading condition";
                
            }

            // Unknown names give null, meaning no description.
            return null;
        }
    }
}
