namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using GALDALOR.Sesam.Commons.ApplicationCore;

    /// <summary>
    /// Base of the docked tool windows; shown or hidden through IsVisible.
    /// </summary>
    public abstract class ToolViewModel : ContentViewModel, IToolViewModel
    {
        protected ToolViewModel(ILocalizationService localizationService)
            : base(localizationService)
        {
        }
    }
}
