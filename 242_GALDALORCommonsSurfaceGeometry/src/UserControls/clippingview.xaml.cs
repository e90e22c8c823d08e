/*
 * Forwards the actions of a clipping view to the ClippingViewModel held in DataContext: a reset
 * button, numbered memory slots 1 to 9, and general add and clear commands. Digit keys and slot
 * buttons share one rule: Ctrl alone stores, Shift alone clears, and anything else recalls. The
 * slot number comes from the key code, the button text or a menu item tag. Each handler that uses
 * the view model does nothing when DataContext is not a ClippingViewModel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for ClippingView.xaml
    /// </summary>
    public partial class ClippingView
    {
        private PluginWorkspace _workspace;

        string[] mem = new string[9];

        public ClippingView()
        {
            InitializeComponent();
        }

        private void Reset_Click(object sender, RoutedEventArgs e)
        {
            var clippingViewModel = DataContext as ClippingViewModel;
            clippingViewModel?.DoReset();
        }

        /// <summary>
        /// Keys typed into a TextBox are left alone so digits can be edited there. Otherwise only
        /// the main-row digit keys 1–9 are handled; numeric keypad keys are not.
        /// </summary>
        private void UserControl_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.OriginalSource is TextBox)
            {
                // let key-strokes propagate to the text-box for editing
                return;
            }

            var clippingViewModel = DataContext as ClippingViewModel;
            if (clippingViewModel == null)
            {
                return;
            }

            switch (e.Key)
            {
                case Key.D1:
                case Key.D2:
                case Key.D3:
                case Key.D4:
                case Key.D5:
                case Key.D6:
                case Key.D7:
                case Key.D8:
                case Key.D9:
                    // Modifiers are compared exactly, so Ctrl+Shift with a digit is neither a
                    // store nor a clear and falls through to recall.
                    if (Keyboard.Modifiers == ModifierKeys.Control)
                    {
                        // Key.D0 to Key.D9 are consecutive enum values, so subtracting Key.D0
                        // yields the slot number: Key.D3 gives 3.
                        clippingViewModel.MemSet(e.Key - Key.D0);
                    }

                    else if (Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        clippingViewModel.MemClear(e.Key - Key.D0);
                    }

                    else
                    {
                        clippingViewModel.MemRecall(e.Key - Key.D0);

                    }
                    // Marking the event handled stops it from routing further once a digit key has
                    // been acted on.
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Reads the slot number from the button's text content; a button whose content is not a
        /// numeric string does nothing.
        /// </summary>
        private void mem_Click(object sender, RoutedEventArgs e)
        {
            var clippingViewModel = DataContext as ClippingViewModel;
            var button = sender as Button;
            if (button != null)
            {
                var tag = button.Content as String;
                int intTag;
                if (tag != null && int.TryParse(tag, out intTag))
                {
                    if (clippingViewModel != null)
                    {
                        if (Keyboard.Modifiers == (ModifierKeys.Control))
                            clippingViewModel.MemSet(intTag);

                        else if (Keyboard.Modifiers == (ModifierKeys.Shift))
                            clippingViewModel.MemClear(intTag);

                        else
                            clippingViewModel.MemRecall(intTag);
                    }
                }
            }
        }

        /// <summary>
        /// Passes -1 instead of a slot number from 1 to 9; how that is treated is decided by
        /// MemClear.
        /// </summary>
        private void mem_ClickClear(object sender, RoutedEventArgs e)
        {
            ClippingViewModel clippingViewModel = DataContext as ClippingViewModel;
            clippingViewModel?.MemClear(-1);
        }


        /// <summary>
        /// Passes -1 instead of a slot number from 1 to 9; how that is treated is decided by
        /// MemSet.
        /// </summary>
        private void mem_ClickAdd(object sender, RoutedEventArgs e)
        {
            ClippingViewModel clippingViewModel = DataContext as ClippingViewModel;
            clippingViewModel?.MemSet(-1);
        }

        /// <summary>
        /// Shows the shortcut help in a message box owned by the application's main window.
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show(Application.Current.MainWindow, "Use numeric keys on keyboard like this:\n\n Ctrl + <1-9>:\tStore current view\n Shift + <1-9>:\tClear memory position \n   <1-9>:    \tRestore view\n\nNB. Clipping window must be active/focused in order to use keyboard shortcuts.\n\nYou can also use context menu on text 'Memory' and location 1-9. Memory will be save together with model."
                ,"Info about saving clip views",MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Unlike mem_Click, reads the slot from the menu item's Tag rather than its content, and
        /// only ever clears, whatever modifier keys are held.
        /// </summary>
        private void mem_ClickClear2(object sender, RoutedEventArgs e)
        {
            var clippingViewModel = DataContext as ClippingViewModel;
            var menu = sender as MenuItem;
            if (menu != null)
            {
                var tag = menu.Tag as String;
                int intTag;
                if (tag != null && int.TryParse(tag, out intTag))
                {
                    if (clippingViewModel != null)
                            clippingViewModel.MemClear(intTag);
                }
            }
        }
    }
}
