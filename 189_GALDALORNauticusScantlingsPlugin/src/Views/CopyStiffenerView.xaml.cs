/*
 * Code-behind for the copy-stiffener dialog content. OK, Cancel, Enter and Escape close the
 * hosting window and record the outcome in Result, while Apply runs the copy without closing.
 * Before Enter acts, every GlobalParameterEditor in the visual tree is first forced to refresh its
 * expression.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for CopyStiffenerView.xaml
    /// </summary>
    public partial class CopyStiffenerView
    {
        /// <summary>
        /// True when the window is closed by OK or Enter and false when closed by Cancel or Escape;
        /// it stays false if the window closes any other way.
        /// </summary>
        public bool Result;

        public CopyStiffenerView()
        {
            InitializeComponent();
        }

        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow(true);
        }

        private void Button_Apply_Click(object sender, RoutedEventArgs e)
        {
            // Does nothing unless the DataContext is a ScantlingsRibbonViewModel with a non-null
            // CopyTrvStiffenerViewModel.
            if (this.DataContext is not ViewModel.ScantlingsRibbonViewModel { ScantlingsRibbonCommands.CopyTrvStiffenerViewModel: { } viewModel })
                return;

            ViewModel.Commands.CopyScantlings(viewModel);
            viewModel.CanOK = false;
        }

        private void CloseWindow(bool result)
        {
            this.Result = result;
            // Closes whatever Window hosts this control; if no window is found, only Result
            // changes.
            Window.GetWindow(this)?.Close();
        }


        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            CloseWindow(false);
        }

        private void UserControl_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Tab and Enter both refresh the editors. Enter then closes with true only when the OK
            // button is enabled, and Escape closes with false.
            if (e.Key == System.Windows.Input.Key.Tab ||
                e.Key == System.Windows.Input.Key.Enter)
            {
                ValidateDataOnKeyDown();
            }

            if (e.Key == System.Windows.Input.Key.Enter)
            {
                if (this.OkButton?.IsEnabled == true)
                {
                    CloseWindow(true);
                }
            }

            if (e.Key == System.Windows.Input.Key.Escape)
            {
                CloseWindow(false);
            }

            base.OnKeyDown(e);
        }

        protected virtual void ValidateDataOnKeyDown()
        {
            foreach (var editor in FindVisualChildren<GlobalParameterEditor>(this))
            {
                editor.ForceRefreshExpression();
            }
        }

        /// <summary>
        /// Finds all the Visual coponent of Dedp podendency
        /// </summary>
        /// <typeparam name="T">The Type of Dependency</typeparam>
        /// <param name="depObj">The depency Object</param>
        /// <returns>child of the item</returns>
        private static IEnumerable<T> FindVisualChildren<T>(DependencyObject? depObj) where T : DependencyObject
        {
            // Walks the tree depth first in child order. A matching element is yielded and its own
            // subtree is still searched, so nested matches are returned as well. A null root
            // yields nothing.
            if (depObj != null)
            {
                for (int i = 0; i < VisualTreeHelper.GetChildrenCount(depObj); i++)
                {
                    DependencyObject child = VisualTreeHelper.GetChild(depObj, i);
                    if (child is T asT)
                    {
                        yield return asT;
                    }

                    foreach (T childOfChild in FindVisualChildren<T>(child))
                    {
                        yield return childOfChild;
                    }
                }
            }
        }
    }
}
