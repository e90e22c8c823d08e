using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.RuleInterface;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot;

/// <summary>
/// A strengthAssessment version of ITreeNodeDescriptionProvider, that returns the tooltip based on what kind of node it is
/// </summary>
public class StrengthAssessmentTreeNodeDescriptionProvider : ITreeNodeDescriptionProvider
{
    /// <summary>
    /// Gets the tooltip of a node in the tree based on what kind of node it is
    /// </summary>
    /// <param name="node">The node that we are requesting a tooltip for</param>
    /// <returns>The description of the node that we got from the node tree structure</returns>
    public string GetDescription(ITreeNode node)
    {
        // A node named "P" means different things under each design load set, so its tooltip is
        // chosen by the parent's name and a "P" under any other parent gets none.
        if (node.Name == "P")
        {
            // The null-conditional lets a root "P" node with no parent fall through to the default
            // case instead of throwing.
            switch (node.Parent?.Name)
            {
                case "SEA":
                    return "Sea pressure, Design load sets SEA";
                case "WB":
                    return "Water ballast pressures, Design load sets WB";
                case "SLH":
                    return "Sloshing and impact pressures in tanks";
                case "UDL":
                    return "Uniform distributed loads, Design load sets UDL";
                case "INT":
                    return "Minimum internal tank pressures, Design load sets INT";
                case "TK":
                    return "Tank pressures, Design load sets TK";
                case "BC":
                    return "Bulk pressures, Design load sets BC";
                case "FD":
                    return "Flooded watertight boundaries, Design load sets FD";
                case "WL":
                    return "Wheel loads, Design load sets WL";
                case "OT":
                    return "Cargo oil tank pressures, Design load set OT";
                case "DL":
                    return "Distributed loads, Design load set DL";
                default:
                    // Returning here means a "P" node never reaches the name-based switch below,
                    // even if a loading condition were also named "P".
                    return null;
            }
        }

        // Names are matched exactly and case-sensitively, so a node must carry these display names
        // verbatim to get a tooltip.
        switch (node.Name)
        {
            case "Full load":
                return "Prescriptive loading condition: Full load";
            case "Full load - flooding":
                return "Prescriptive loading condition: Full load - flooding";
            case "Ballast":
                return "Prescriptive loading condition: Ballast";
            case "Partial load":
                return "Prescriptive loading condition: Partial load";
            case "σ_hg":
                return "Hull girder longitudinal stresses";
            case "τ_hg":
                return "Hull girder shear stresses";
            case "Strength assessment":
                return "Intermediate strength assessment results for plate EPPs, depending on loading condition";
        }

        // Null tells the caller there is no tooltip for this node.
        return null;
    }
}

/// <summary>
/// TreeNodeDescriptionProvider for strengthAssessment that can be used if you want to use a simple Dictionary for defining node descriptions.
/// If you want to make a more complex TreeNodeDescriptionProvider, we recommend deriving from ITreeNodeDescriptionProvider instead.
/// </summary>
public class TreeNodeDescription : ITreeNodeDescriptionProvider
{
    /// <summary>
    /// The caller's dictionary is held by reference, so entries it adds or removes later change the
    /// descriptions returned.
    /// </summary>
    private readonly Dictionary<string, string> _descriptions;

    /// <summary>
    /// Creates a TreeNodeDescriptionProvider with the given dictionary as lookup for the description of the given node
    /// </summary>
    /// <param name="descriptions">Have node names as key and the node desription as value</param>
    public TreeNodeDescription(Dictionary<string, string> descriptions)
    {
        _descriptions = descriptions;
    }

    /// <summary>
    /// Gets the desription of a node in the tree
    /// </summary>
    /// <param name="node">The node that we are requesting a description for</param>
    /// <returns>The description of the node that we got from the node tree structure in our dictionary</returns>
    public string GetDescription(ITreeNode node)
    {
        // A name that is not in the dictionary leaves description as null, so unknown nodes get no
        // tooltip rather than an exception.
        _descriptions.TryGetValue(node.Name, out var description);
        return description;
    }
}
