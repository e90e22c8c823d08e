/*
 * Plugin user control that shows editor properties in a property grid supplied from outside, and
 * exposes its WPF Tag through the plugin interface.
 */
using ActiproSoftware.Windows.Controls.Grids;
using DynamicGeometry;
using GALDALOR.Commons.Plugin.Interfaces;
using System.Windows.Controls;

namespace GALDALOR.Nauticus.Scantlings.Plugin.Views
{
    /// <summary>
    /// Interaction logic for EditorPropertiesView.xaml
    /// </summary>
    public partial class EditorPropertiesView : IUserControl
    {
        public EditorPropertiesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Replaces whatever the scroll viewer held, so each call drops the previously set grid.
        /// </summary>
        internal void AddExternaUI(PropertyGrid propGrid)
        {
            scrollViewer.Content = propGrid;
        }

        object IUserControl.Tag => Tag;
    }
}
