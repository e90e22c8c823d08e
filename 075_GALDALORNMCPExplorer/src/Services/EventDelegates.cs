/*
 * Declares the delegate signatures for explorer events about projects, tree and calculation
 * selection, and drawings. Each takes a sender and its own event-args type.
 */
namespace GALDALOR.NMCP.Explorer.Services
{
    public delegate void ProjectChangedEventHandler(object sender, ProjectChangedEventArgs e);

    public delegate void ProjectSelectionChangedEventHandler(object sender, ProjectSelectionChangedEventArgs e);

    public delegate void TreeNodeSelectionChangedEventHandler(object sender, TreeNodeSelectionChangedEventArgs e);

    /// <summary>
    /// This is the only delegate here with no sender and no arguments.
    /// </summary>
    public delegate void IconChangedEventHandler();

    public delegate void CalculationSelectionChangedEventHandler(object sender, CalculationSelectionChangedEventArgs e);

    public delegate void DrawingSelectionChangedEventHandler(object sender, DrawingSelectionChangedEventArgs e);

    public delegate void DrawingChangedEventHandler(object sender, DrawingChangedEventArgs e);
}
