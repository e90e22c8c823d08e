/*
 * Code-behind that hands this view's visualization control to its view model whenever the data
 * context changes, and gives the view keyboard focus when a mouse button is pressed over that
 * control.
 */
using OBBEBEX.One.Graphics.Desktop.Wpf;
using System.Windows;
using System.Windows.Input;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Visualization.Wpf
{
    /// <summary>
    /// Interaction logic for WpfVisualizationView.xaml
    /// </summary>
    public partial class WpfVisualizationView
    {
        public WpfVisualizationView()
        {
            InitializeComponent();
            DataContextChanged += Visualization3DViewDataContextChanged;
            // PreviewMouseDown tunnels, so focus moves here before the control itself handles the
            // press.
            VisualizationControl1.PreviewMouseDown += Viewport3DMouseDown;
            VisualizationControl1.Loaded += (sender, args) => BindRectangleSelection();
        }

        public void BindRectangleSelection()
        {
        }

        private void Viewport3DMouseDown(object sender, MouseButtonEventArgs e)
        {
            Focus();
        }

        private void Visualization3DViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A direct cast: a non-null DataContext of any other type throws, while null is
            // skipped and leaves the earlier view model holding the control.
            WpfVisualizationViewModel viewModel = (WpfVisualizationViewModel)DataContext;
            if (viewModel != null)
            {
                viewModel.VisualizationControl = VisualizationControl1;
            }
        }
    }
}
