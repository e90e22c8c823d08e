namespace GALDALOR.Belvara.Commons.Workbench.UI
{
    /// <summary>
    /// Selects whether the property view shows inputs or results.
    /// </summary>
    public enum PropertyViewType
    {
        PropertiesView,
        ResultsView
    }
}
