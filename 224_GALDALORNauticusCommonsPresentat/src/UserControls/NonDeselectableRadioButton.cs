using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Commons.PresentationCore.UserControls
{
    public class NonDeselectableRadioButton : RadioButton
    {
        /// <summary>
        /// Only clicking is blocked; grouping or code can still uncheck the button.
        /// </summary>
        protected override void OnClick()
        {
            // Don't allow radiobutton state to be toggled off by user clicking.
            if (IsChecked == true) return;

            base.OnClick();
        }
    }
}
