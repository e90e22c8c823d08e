/*
 * WPF user control whose content is declared in XAML and loaded by its constructor.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.TransverseBulkhead.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for PropertiesView.xaml
    /// </summary>
    public partial class PropertiesView : UserControl
    {
        public PropertiesView()
        {
            // Named XAML elements stay null until this call completes.
            InitializeComponent();
        }
    }
}
