namespace GALDALOR.Belvara.Commons.Workbench.UI
{
    /// <summary>
    /// Which kind of item a selection picks: concepts, elements or points.
    /// </summary>
    public enum SelectionMode
    {
        ConceptSelection,
        ElementSelection,
        PointSelection
    }
}
