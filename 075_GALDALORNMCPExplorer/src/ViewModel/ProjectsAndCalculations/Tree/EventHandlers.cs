/*
 * Declares the tree's node-change callback, which receives only the event arguments and no sender.
 */
namespace GALDALOR.NMCP.Explorer.ViewModel.ProjectsAndCalculations.Tree
{
    public delegate void NodeChangedEventHandler(NodeChangedEventArgs e);
}
