/*
 * Callbacks a profile-selection view model calls on its hosting parent.
 */
namespace GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel
{
    public interface IProfileSelectionParent
    {
        void OnOkButtonPressed();
        void OnCancelButtonPressed(); 
        void OnInputDimensionChanged();
    }
}
