/*
 * Base tree node definition for profile-plot nodes: it passes the name and child definitions to
 * TreeNodeDefinition and keeps a description provider for derived classes.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Extensions;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
    public abstract class ProfilePlotTreeNodeDefinition : TreeNodeDefinition
    {
        protected readonly ITreeNodeDescriptionProvider DescriptionProvider;

        protected ProfilePlotTreeNodeDefinition(string name, ITreeNodeDescriptionProvider descriptionProvider, params ITreeNodeDefinition[] childrenDefinitions) : base(name, childrenDefinitions)
        {
            DescriptionProvider = descriptionProvider;
        }
    }
}
