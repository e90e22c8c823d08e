/*
 * Code-behind for a color picker control whose only logic is loading its XAML layout in the
 * constructor.
 */
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;

namespace GALDALOR.Commons.SurfaceGeometry.UserControls
{
    /// <summary>
    /// Custom ColorPicker control
    /// </summary>
    public partial class CustomColorPickerGallery : UserControl
    {

        public CustomColorPickerGallery()
        {
            InitializeComponent();
        }
    }
}
