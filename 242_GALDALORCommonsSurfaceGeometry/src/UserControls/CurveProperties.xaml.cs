/*
 * Loads its XAML and gives the property grid propGridNy a new CurvePropertiesView to edit; Tag is
 * exposed through IUserControl.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.ViewModels;
using System.Windows.Controls;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Interaction logic for CurveProperties.xaml
    /// </summary>
    public partial class CurveProperties : UserControl, IUserControl
    {

        public CurveProperties()
        {
            InitializeComponent();
            propGridNy.DataObject = new CurvePropertiesView();
        }

        object IUserControl.Tag => base.Tag;
    }
}
