namespace GALDALOR.Commons.Plugin.Messages
{
    using GALDALOR.Commons.Plugin.Interfaces;

    /// <summary>
    /// Carries the content provider for the FEA panel; its public setter lets the provider be
    /// swapped after construction.
    /// </summary>
    public class FEAPanelContentProviderChanged
    {
        public FEAPanelContentProviderChanged(IFEAPanelContentProvider contentProvider)
        {
            this.ContentProvider = contentProvider;
        }

        public IFEAPanelContentProvider ContentProvider { get; set; }
    }
}
