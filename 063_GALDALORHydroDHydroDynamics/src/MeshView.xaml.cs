/*
 * WPF code-behind for a user control that builds its XAML-defined content when constructed and
 * then listens for its Loaded event.
 */
using System.Windows;
using System.Windows.Controls;


namespace GALDALOR.HydroD.HydroDynamics
{
    /// <summary>
    /// Interaction logic for MeshView.xaml
    /// </summary>
    public partial class MeshView : UserControl
    {
        public MeshView()
        {
            InitializeComponent();
            // WPF raises Loaded once the control has been laid out and rendered in the element
            // tree.
            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
        }

    }
}
