namespace OBBEBEX.Sigma.ConceptCore.ViewSettings
{
    /// <summary>
    /// How a concept is shown in the views: hidden, shown, or shown while it is being edited.
    /// </summary>
    public enum Visibility
    {
        Hidden,
        Visible,
        EditModeVisible
    }
}
