/*
 * Shows the Z position expression of the first deck parameter of a Deck3D as a read-only property
 * grid row, and passes regeneration requests on to that Deck3D.
 */
using System.ComponentModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Commons.PresentationCore.Helpers;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
	public class InnerBottomPropertiesViewModel : ParameterPanelViewModel, IParameterProperties
	{
		private Parameters.Deck3D _deck3D = null;
		private Deck _deck = null;

		[Category("Inner Bottom")]
		[Description("ZPosition")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
		[ReadOnly(true)]
		[DisplayName("Z position")]
		[SortOrder(1)]
		public string ZPositionAft => this._deck?.ZPos.Expression;

		public bool CanRegenerate => true;

		public void RegenerateFromParameters()
		{
			this._deck3D.RegenerateFromParameters();
		}

		public void Set(Parameters.Deck3D deck3D)
		{
			if (deck3D == null)
			{
				return;
			}
			this._deck3D = deck3D;
			// Set expects DeckParameters to hold at least one entry; only index 0 is shown here.
			this._deck = this._deck3D.DeckParameters[0];
			// Raised so the grid reads the getter again for the newly loaded deck.
			this.RaisePropertyChanged("ZPositionAft");
		}
	}
}
