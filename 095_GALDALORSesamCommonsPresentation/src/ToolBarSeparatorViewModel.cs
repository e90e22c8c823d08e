namespace GALDALOR.Sesam.Commons.PresentationCore
{
    /// <summary>
    /// Provides the ModelView for a toolbar separator in the MVVM pattern.
    /// </summary>
    public class ToolBarSeparatorViewModel : ToolBarItemViewModel
    {
    }
}
