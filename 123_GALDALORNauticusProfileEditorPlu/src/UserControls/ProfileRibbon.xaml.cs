/*
 * Ribbon user control for the profile editor. It only loads its XAML layout and exposes its own
 * Tag through the plugin IUserControl interface, with no state or event handling of its own.
 */
namespace GALDALOR.Nauticus.ProfileEditor.Plugin.UserControls
{
	using ActiproSoftware.Windows.Controls.Ribbon;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using System.Windows.Threading;
	
  using GALDALOR.Commons.Plugin.Service;
 


     

	/// <summary>
 /// Interaction logic for ProfileRibbon.xaml
 /// </summary>
 public partial class ProfileRibbon : GALDALOR.Commons.Plugin.Interfaces.IUserControl
 {
		
		/// <summary>
		/// Constructor
		/// </summary>
		public ProfileRibbon()
		{
			this.InitializeComponent();
		}

     #region IUserControl Members
     object GALDALOR.Commons.Plugin.Interfaces.IUserControl.Tag
     {
         get { return this.Tag; }
     }
     #endregion
 }
}
