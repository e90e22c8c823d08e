using System.Windows;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Picks the geometry part to add to the 3D model (AddGeometryTo3DModelViewModel).
    /// </summary>
    public partial class AddGeometryTo3DModelView : Window
    {
        public AddGeometryTo3DModelView()
        {
            InitializeComponent();
        }

        private void OkButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
