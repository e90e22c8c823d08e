/*
 * Exposes to a view the import-results tree, a container name and the commands shown on the
 * ribbon.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GALDALOR.Nauticus.ImportResultsTreeViewPlugin.Model;

namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin.ViewModel
{
    public interface IImportResultsTreeViewModel
    {
        IImportResultsTree ImportResultsTree { get; }
        string ContainerName { get; }
        IEnumerable<ICommand> RibbonCommands { get; }
    }
}
