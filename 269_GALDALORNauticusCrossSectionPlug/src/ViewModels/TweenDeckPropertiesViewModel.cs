/*
 * Shows one Z position expression for a Deck3D whose first two deck parameter records serve as aft
 * and forward. Reading returns the aft value. Writing copies the same expression to both records,
 * so both ends get the same Z.
 */
using System.ComponentModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Commons.PresentationCore.Helpers;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
	public class TweenDeckPropertiesViewModel : ParameterPanelViewModel, IParameterProperties
	{
		private Parameters.Deck3D _deck3D = null;
		private Parameters.Deck _deck = null;
		private Parameters.Deck _deckFwd = null;

		[Category("Tween Deck")]
		[Description("ZPosition")]
		[DisplayName("Z position")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
		[ReadOnly(true)]
		[SortOrder(1)]
		public string ZPositionAft
		{
			get
			{
				return this._deck?.ZPos.Expression;
			}
			// Example: writing "5.0" sets ZPos.Expression to "5.0" on both the aft and the forward
			// deck; a record that is null is skipped.
			set
			{
				if (this._deck != null)
				{
					this._deck.ZPos.Expression = value;
				}
				if (this._deckFwd != null)
				{
					this._deckFwd.ZPos.Expression = value;
					return;
				}
			}
		}

		public bool CanRegenerate => true;

		public void RegenerateFromParameters()
		{
			this._deck3D.RegenerateFromParameters();
		}

		public void Set(Parameters.Deck3D deck3D)
		{
			if (deck3D == null)
			{
				// A null Deck3D is ignored, and the earlier decks stay loaded.
				return;
			}
			this._deck3D = deck3D;
			this._deck = this._deck3D.DeckParameters[0];
			// Set expects DeckParameters to hold at least two entries.
			this._deckFwd = this._deck3D.DeckParameters[1];
			this.RaisePropertyChanged("ZPositionAft");
		}
	}
}
