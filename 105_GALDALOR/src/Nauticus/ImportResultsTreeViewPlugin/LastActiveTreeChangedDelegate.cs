/*
 * Callback signature that takes no arguments and returns nothing.
 */
namespace GALDALOR.Nauticus.ImportResultsTreeViewPlugin;

public delegate void LastActiveTreeChangedDelegate();
