/*
 * Ribbon user control whose layout and commands live in its XAML. It exposes its FrameworkElement
 * Tag through the explicit IUserControl Tag property.
 */
using System.Windows;
using System.Windows.Controls;

using ActiproSoftware.Windows.Controls.Ribbon;

using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.Hull.WindowCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for WindowRibbon.xaml
    /// </summary>
    public partial class WindowRibbon : UserControl, IUserControl
    {
        public WindowRibbon()
        {
            InitializeComponent();
        }
        object IUserControl.Tag
        {
            get { return Tag; }
        }
    }
}
