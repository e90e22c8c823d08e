/*
 * Code-behind for a user control that, on each size change, lays out its ToolBar horizontally when
 * wider than tall and vertically when taller than wide.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    ///     Interaction logic for SelectionAndViewControl.xaml
    /// </summary>
    public partial class SelectionAndViewControl : UserControl
    {
        public SelectionAndViewControl()
        {
            InitializeComponent();
        }
        private void SelectionAndViewControl_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Width > e.NewSize.Height && ToolBar.Orientation == Orientation.Vertical)
            {
                ToolBar.Orientation = Orientation.Horizontal;
            }

            // A square size matches neither check and keeps the current orientation, so going from
            // 400 by 200 to 300 by 300 stays horizontal.
            if (e.NewSize.Width < e.NewSize.Height && ToolBar.Orientation == Orientation.Horizontal)
            {
                ToolBar.Orientation = Orientation.Vertical;
            }
        }
    }
}
