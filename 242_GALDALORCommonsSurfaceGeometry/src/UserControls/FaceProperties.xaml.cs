/*
 * Loads its XAML and gives the property grid propGrid a new FacePropertiesViewModel to edit; Tag
 * is exposed through IUserControl.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for FaceProperties.xaml
    /// </summary>
    public partial class FaceProperties : UserControl, IUserControl
    {
        public FaceProperties()
        {
            InitializeComponent();
            propGrid.DataObject = new FacePropertiesViewModel();
        }

        object IUserControl.Tag => base.Tag;
    }
}
