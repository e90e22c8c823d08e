/*
 * Exposes the deck camber height and camber knuckle expressions of a top-deck panel in a property
 * grid. The panel comes either from Set or from a selection message. Both paths pick the first
 * StrengthDeck among the panel's parameters and then raise change notices so the grid reads both
 * values again. The getters return null and the setters drop values until a StrengthDeck has been
 * found. RegenerateFromParameters acts on the panel stored last.
 */
using System.ComponentModel;
using System.Linq;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Commons.PresentationCore.Helpers;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
	public class TopDeckPropertiesViewModel : ParameterPanelViewModel, IParameterProperties
	{
		private GeneralPanel3DBase topDeck3D = null;

		/// <summary>
		/// First StrengthDeck of the current panel, or null when the panel has none; every getter
		/// and setter reads through it.
		/// </summary>
		private StrengthDeck outerShellStart = null;

		[Category("Top deck\\Deck camber")]
		[Description("Height of deck camber")]
		[DisplayName("Height")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
		[ReadOnly(true)]
		public string DeckCamberAft
		{
			get
			{
				return this.outerShellStart?.DeckCamber.Expression;
			}
			set
			{
				// With no StrengthDeck loaded, a written value is dropped rather than stored.
				if (this.outerShellStart == null)
				{
					return;
				}
				else
				{
					this.outerShellStart.DeckCamber.Expression = value;
					return;
				}
			}
		}

		[Category("Top deck\\Deck camber")]
		[Description("Y value of deck camber knuckle")]
		[DisplayName("Y knuckle")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
		[ReadOnly(true)]
		public string DeckCamberKnuckleAft
		{
			get
			{
				return this.outerShellStart?.DeckCamberKnuckle.Expression;
			}
			set
			{
				if (this.outerShellStart == null)
				{
					return;
				}
				else
				{
					this.outerShellStart.DeckCamberKnuckle.Expression = value;
					return;
				}
			}
		}

		public bool CanRegenerate => true;

		public void RegenerateFromParameters()
		{
			this.topDeck3D.RegenerateFromParameters();
		}

		public void SelectionChanged(SelectionChanged selMessage)
		{
			// A selection of any other type leaves the current panel and its values untouched.
			if (!(selMessage.Selected is GeneralPanel3DBase topDeck))
			{
				return;
			}
			this.topDeck3D = topDeck;
			this.outerShellStart = this.topDeck3D.Parameters.OfType<StrengthDeck>().FirstOrDefault<StrengthDeck>();
			// A panel without a StrengthDeck is still kept for regeneration; the change is
			// raised and the getters return null.
			this.RaisePropertyChanged("PanelName");
			this.RaisePropertyChanged("DeckCamberAft");
			this.RaisePropertyChanged("DeckCamberKnuckleAft");
		}

		public void Set(GeneralPanel3DBase tpDeck)
		{
			// A null panel is ignored, so the previously set panel stays in place.
			if (tpDeck == null)
			{
				return;
			}
			this.topDeck3D = tpDeck;
			this.outerShellStart = this.topDeck3D.Parameters.OfType<StrengthDeck>().FirstOrDefault<StrengthDeck>();
			this.RaisePropertyChanged("DeckCamberAft");
			this.RaisePropertyChanged("DeckCamberKnuckleAft");
		}
	}
}
