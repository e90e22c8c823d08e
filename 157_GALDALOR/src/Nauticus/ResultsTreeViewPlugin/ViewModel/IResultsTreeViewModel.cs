/*
 * View model contract exposing the results tree, a container name and ribbon commands.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GALDALOR.Nauticus.ResultsTreeViewPlugin.Model;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin.ViewModel
{
  public interface IResultsTreeViewModel
  {
    IResultsTree ResultsTree { get; }
    string ContainerName { get; }

    IEnumerable<ICommand> RibbonCommands { get; }
  }
}
