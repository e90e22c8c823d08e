/*
 * Presents four expressions of a top wing tank as grouped, read-only property grid rows. Two rows
 * cover the vertical part: distance from the centre line and height. Two cover the horizontal tank
 * bottom: height above baseline and breadth. Set stores the 3D tank and takes its first
 * TopWingTank parameter record, which every property reads and writes through. It then raises
 * change notices for all four names so the grid refreshes. Regeneration is passed on to the stored
 * 3D tank.
 */
using System.ComponentModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Helpers;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using GALDALOR.Nauticus.Commons.PresentationCore.Helpers;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
	public class TopWingTankPropertiesView : ParameterPanelViewModel, IParameterProperties
	{
		/// <summary>
		/// The 3D object that RegenerateFromParameters works on; it is replaced on each non-null
		/// Set.
		/// </summary>
		private TopWingTank3D topWingTank3D;

		/// <summary>
		/// Parameter record at index 0 of the tank's TopWingTankParameters. It is null until Set
		/// runs; until then the getters return null and the setters drop the value.
		/// </summary>
		private TopWingTank topWingTank;

		/// <summary>
		/// Gets or sets the DistToCentreLine string property.
		/// </summary>
		[Category("Top Wing Tank\\Vertical Part")]
		[Description("Distance to centre line")]
		[DisplayName("Distance from CL")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
		[ReadOnly(true)]
		public string DistToCentreLine
		{
			get
			{
				return this.topWingTank?.DistToCentreLine.Expression;
			}
			// Writes go straight into the parameter expression; this setter itself raises no
			// change notice and does not regenerate the tank.
			set
			{
				if (this.topWingTank == null)
				{
					return;
				}
				else
				{
					this.topWingTank.DistToCentreLine.Expression = value;
					return;
				}
			}
		}

		/// <summary>
		/// Gets or sets the HeightVerticalPart string property.
		/// </summary>
		[Category("Top Wing Tank\\Vertical Part")]
		[Description("Height vertical part")]
		[DisplayName("Height vertical part")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
		[ReadOnly(true)]
		public string HeightVerticalPart
		{
			get
			{
				return this.topWingTank?.HeightVerticalPart.Expression;
			}
			set
			{
				if (this.topWingTank == null)
				{
					return;
				}
				else
				{
					this.topWingTank.HeightVerticalPart.Expression = value;
					return;
				}
			}
		}

		/// <summary>
		/// Gets or sets the HeightAboveBaseLine string property.
		/// </summary>
		[Category("Top Wing Tank\\Horizontal Part (Tank Bottom)")]
		[Description("Height above baseline")]
		[DisplayName("Height above BL")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
		[ReadOnly(true)]
		[SortOrder(1)]
		public string HeightAboveBaseLine
		{
			get
			{
				return this.topWingTank?.HeightAboveBaseLine.Expression;
			}
			set
			{
				if (this.topWingTank == null)
				{
					return;
				}
				else
				{
					this.topWingTank.HeightAboveBaseLine.Expression = value;
					return;
				}
			}
		}

		/// <summary>
		/// Gets or sets the BreadthTankBottom string property.
		/// </summary>
		[Category("Top Wing Tank\\Horizontal Part (Tank Bottom)")]
		[Description("Breadth of tank bottom")]
		[DisplayName("Breadth tank bottom")]
		[Editor(typeof(ExpressionPropertyEditor), typeof(ActiproSoftware.Windows.Controls.Grids.PropertyEditors.PropertyEditor))]
		[ReadOnly(true)]
		[SortOrder(2)]
		public string BreadthTankBottom
		{
			get
			{
				return this.topWingTank?.BreadthTankBottom.Expression;
			}
			set
			{
				if (this.topWingTank == null)
				{
					return;
				}
				else
				{
					this.topWingTank.BreadthTankBottom.Expression = value;
					return;
				}
			}
		}

		public bool CanRegenerate => true;

		public void RegenerateFromParameters()
		{
			this.topWingTank3D.RegenerateFromParameters();
		}

		public void Set(TopWingTank3D tpWingTank)
		{
			// A null tank is ignored, and the earlier tank and record stay in use.
			if (tpWingTank == null)
			{
				return;
			}
			this.topWingTank3D = tpWingTank;
			// Set expects TopWingTankParameters to hold at least one entry; only index 0 is used.
			this.topWingTank = this.topWingTank3D.TopWingTankParameters[0];
			// All four names are raised because every property now reads from a different record.
			this.RaisePropertyChanged("DistToCentreLine");
			this.RaisePropertyChanged("HeightVerticalPart");
			this.RaisePropertyChanged("HeightAboveBaseLine");
			this.RaisePropertyChanged("BreadthTankBottom");
		}
	}
}
