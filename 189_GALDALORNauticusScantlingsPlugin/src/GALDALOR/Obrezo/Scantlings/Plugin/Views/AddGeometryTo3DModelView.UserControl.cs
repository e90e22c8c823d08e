/*
 * Code-behind for a validation window that adds geometry to the 3D model, exposing btnOK as its OK
 * button.
 */
using System.Windows.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using ActiproSoftware.Windows.Controls.Ribbon.Controls.Primitives;
using GALDALOR.Obrezo.Commons.PresentationCore.UserControls;
using GALDALOR.Obrezo.Scantlings.Plugin.ViewModel;


namespace GALDALOR.Obrezo.Scantlings.Plugin.Views
{
	/// <summary>
	/// Interaction logic for AddGeometryTo3DModelView.xaml
	/// </summary>
	public partial class AddGeometryTo3DModelView : DataValidationWindow
	{
		public AddGeometryTo3DModelView()
		{
			this.InitializeComponent();
		}

		protected override ActiproSoftware.Windows.Controls.Ribbon.Controls.Button OkButton => this.btnOK;

		private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (DataContext is AddGeometryTo3DModelViewModel vm)
			{
				// OK is enabled only while the view model has a selected geometry part; other data
				// context types leave the button as it is.
				this.OkButton.IsEnabled = vm.SelectedGeometryPart != null;
			}
		}
	}
}
