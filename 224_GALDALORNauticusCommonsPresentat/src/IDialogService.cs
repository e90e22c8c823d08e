using System;

namespace GALDALOR.Nauticus.Commons.PresentationCore
{
    /// <summary>
    /// Opens a DialogViewModel in a dialog window.
    /// </summary>
    public interface IDialogService
    {
        TViewModel ShowDialog<TViewModel>(Action<TViewModel> viewModelInitializer = null) where TViewModel : DialogViewModel;
    }
}
