using System.Windows.Controls;
using GALDALOR.Commons.Plugin.Interfaces;

namespace GALDALOR.Nauticus.CompAndLoads.Plugin.UserControls
{
    public partial class CompAndLoadsRibbon : UserControl, IUserControl
	{
		//Constructors

		/// <summary>
        /// Initializes a new instance of the CompAndLoadsRibbon class
		/// </summary>
		public CompAndLoadsRibbon()
		{
			// Builds the empty Actipro Ribbon named CompartmentsRibbon; without this, that field
			// stays null.
			this.InitializeComponent();
		}

        public void Connect(int connectionId, object target)
        {
        }

    }

}
