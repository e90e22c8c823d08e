/*
 * Hosts a property grid showing a new PointPropertiesViewModel created for each control; the
 * interface Tag returns this control's own Tag.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for PointProperties.xaml
    /// </summary>
    public partial class PointProperties : UserControl, IUserControl
    {
        public PointProperties()
        {
            InitializeComponent();
            propGrid.DataObject = new ViewModels.PointPropertiesViewModel();
        }

        object IUserControl.Tag => this.Tag;
    }
}
