/*
 * Hosts the drawing-check property panel as a WPF user control and registers it with the plugin
 * container through IUserControl and IControlEntry, with DrawingCheck as the model type. When the
 * control loads, it binds its DataContext to the current DrawingCheck instance, if one exists.
 */
using System.Windows;
using GALDALOR.Commons.Plugin.Container;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.DrawingCheckPlugin.Model;

namespace GALDALOR.Nauticus.Hull.DrawingCheckPlugin.UserControls
{
	/// <summary>
	/// Interaction logic for Properties
	/// </summary>
        public partial class Properties : System.Windows.Controls.UserControl, GALDALOR.Commons.Plugin.Interfaces.IUserControl, GALDALOR.Commons.Plugin.Interfaces.IControlEntry
    {
		public Properties()
		{
			InitializeComponent();
		}

        public PanelViewModeEnum PanelViewMode { get; private set; }

        
		/// <summary>
		/// The entry returns the control itself, so the container gets one object in both roles.
		/// </summary>
		public IUserControl Control => this;

		public System.Type ObjectType => typeof (DrawingCheck);

		private void UserControl_Loaded(object sender, System.Windows.RoutedEventArgs e)
		{
			var instance = DrawingCheck.GetCurrentInstance();
		    // With no current instance, DataContext is left unchanged.
		    if (instance != null)
		    {
		        DataContext = instance;
		    }
		}

        /// <summary>
        /// Explicit interface member that forwards to the WPF Tag property.
        /// </summary>
        object GALDALOR.Commons.Plugin.Interfaces.IUserControl.Tag
        {
            get
            {
                return base.Tag;
            }
        }
    }
}
