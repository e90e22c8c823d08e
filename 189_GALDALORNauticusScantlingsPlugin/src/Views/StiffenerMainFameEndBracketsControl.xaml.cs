/*
 * Bracket editing control that tells its view model which top or bottom arm, web or flange field
 * holds keyboard focus. Each GotKeyboardFocus handler sets one matching flag on
 * StiffenerMainFrameEndBracketsViewModel to true, and nothing here sets those flags back to false.
 * The view model comes from DataContext, and the ViewModel setter fills DataContext only while it
 * holds no such view model.
 */
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Nauticus.Scantlings.Plugin.ViewModel;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    public partial class StiffenerMainFameEndBracketsControl : UserControl
    {
        /// <summary>
        /// Returns null when DataContext is unset or of another type.
        /// </summary>
        public StiffenerMainFrameEndBracketsViewModel ViewModel
        {
            get { return DataContext as StiffenerMainFrameEndBracketsViewModel; }
            // Only the first assignment takes effect; once DataContext holds a view model, later
            // values are ignored.
            set { if (ViewModel == null) DataContext = value; }
        }
        public StiffenerMainFameEndBracketsControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The handlers use ViewModel without a null check, so it must be assigned before any field
        /// receives focus.
        /// </summary>
        private void TopArmLb1GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ViewModel.TopArmLb1TextFieldActive = true;
        }

        /// <summary>
        /// TopArmLb1 and TopArmLb are distinct fields, each with its own flag.
        /// </summary>
        private void TopArmLbGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ViewModel.TopArmLbTextFieldActive = true;
        }

        private void TopArmTbGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ViewModel.TopArmTbTextFieldActive = true;
        }

        private void TopWebGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ViewModel.TopWebTextFieldsActive = true;
        }

        private void TopFlangeGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ViewModel.TopFlangeTextFieldsActive = true;
        }

        private void BottomArmLb1GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ViewModel.BottomArmLb1TextFieldActive = true;
        }

        private void BottomArmLbGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ViewModel.BottomArmLbTextFieldActive = true;
        }

        private void BottomArmTbGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ViewModel.BottomArmTbTextFieldActive = true;
        }

        private void BottomWebGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ViewModel.BottomWebTextFieldsActive = true;
        }

        private void BottomFlangeGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            ViewModel.BottomFlangeTextFieldsActive = true;
        }
    }
}
