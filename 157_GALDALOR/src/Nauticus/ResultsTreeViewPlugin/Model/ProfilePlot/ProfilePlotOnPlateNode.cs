/*
 * Leaf node of the plate profile-plot results tree. It holds the results facade, the key prefix
 * that leads to this node, and the remaining keys below it. Opening it asks the facade for a table
 * built from those keys and passes the table to the plugin's grid view model.
 */
namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.Model.ProfilePlot
{
  using System.Collections.Generic;
  using System.Windows.Input;
  using GALDALOR.Commons.Plugin.Commands;
  using GALDALOR.Commons.StructuralModel.Model;

  public class ProfilePlotOnPlateNode : ProfilePlotNode
  {
    private readonly ProfilePlotOnPlateResultsFacade _resultsFacade;
    private readonly CompoundKey _keyPrefix;
    private readonly IEnumerable<CompoundKey> _keys;

    public ProfilePlotOnPlateNode(string displayName, ITreeNodeDescriptionProvider treeNodeDescriptionProvider, ProfilePlotOnPlateResultsFacade resultsFacade, CompoundKey keyPrefix, IEnumerable<CompoundKey> keys, params ITreeNode[] children) : base(new ScantlingNodeDescriptor(ScantlingType.Plate, NodeRole.ResultsNode), displayName, treeNodeDescriptionProvider, children)
    {
      _resultsFacade = resultsFacade;
      _keyPrefix = keyPrefix;
      _keys = keys;
      // OpenCommand is get-only, so it has to be assigned here. The table itself is built each
      // time the command runs, not when the node is constructed.
      OpenCommand = new DelegateCommand(OpenAction);
    }

    private void OpenAction()
    {
      ResultsTreeViewPlugin.GridViewModel.OpenResultsTable(_resultsFacade.GetResultsTable(_keyPrefix, _keys), null);
    }

    public override ICommand OpenCommand { get; }
  }
}
