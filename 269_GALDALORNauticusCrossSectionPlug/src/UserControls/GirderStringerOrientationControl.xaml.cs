/*
 * Code-behind for a user control that holds no logic of its own; the constructor only loads the
 * XAML layout, so anything the control shows or does is defined in the markup.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Commands;
using GALDALOR.Nauticus.CrossSection.Plugin.ViewModels;

namespace GALDALOR.Nauticus.CrossSection.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for GirderStringerOrientationControl.xaml
    /// </summary>
    public partial class GirderStringerOrientationControl : UserControl
    {
        public GirderStringerOrientationControl()
        {
            InitializeComponent();
        }
    }
}
