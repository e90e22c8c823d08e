/*
 * Code-behind for a WPF user control implementing IUserControl, whose one piece of logic is a
 * collection-view filter. The filter shows only rules data elements whose Group falls under
 * top-level sections 1 to 4.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.Model;

namespace GALDALOR.Nauticus.Hull.RulesCalculationsPlugin.UserControls
{
	/// <summary>
	/// Interaction logic for SummaryInputDesignLoadsView.xaml
	/// </summary>
	public partial class SummaryInputDesignLoadsView : UserControl, IUserControl
	{
		public SummaryInputDesignLoadsView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Has the signature of a CollectionViewSource Filter handler, so it runs once per item
		/// whenever the view is filtered.
		/// </summary>
		private void ItemFilter(object sender, FilterEventArgs e)
		{
			RulesDataElement item = e.Item as RulesDataElement;
			e.Accepted = !string.IsNullOrEmpty(item.Group) && (item.Group.StartsWith("1.") || item.Group.StartsWith("2.") || item.Group.StartsWith("3.") || item.Group.StartsWith("4."));
            // Each item starts out rejected and is accepted only if the checks below pass.
            e.Accepted = false;
            // A null or empty Group is rejected.
            if (!string.IsNullOrEmpty(item.Group))
            {
                // Matches the prefix including the dot, so "2.3" passes while "10.1" and "5.2" are
                // rejected.
                if (item.Group.StartsWith("1.") || item.Group.StartsWith("2.") || item.Group.StartsWith("3.") || item.Group.StartsWith("4."))
                {
                    e.Accepted = true;
                }
            }
		}

	}
}
