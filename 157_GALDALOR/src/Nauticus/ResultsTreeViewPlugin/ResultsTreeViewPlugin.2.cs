using System.Windows;

namespace GALDALOR.Nauticus.ResultsTreeViewPlugin
{
    /// <summary>
    /// A parameterless delegate signature for notifying that the last active tree changed.
    /// </summary>
    public delegate void LastActiveTreeChangedDelegate();
}
