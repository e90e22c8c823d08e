namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Asks for the length the end nodes are moved by (the value dialog, over a MoveEndNodesViewModel); Result tells
    /// whether it was accepted.
    /// </summary>
    public class MoveEndNodesView : SetValueView
    {
    }
}
