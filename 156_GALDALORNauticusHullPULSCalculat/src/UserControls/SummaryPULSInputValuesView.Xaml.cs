/*
 * User control that shows PULS input values, keeping only items marked Applicable, and that shows
 * its Tag through IUserControl.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.Model;
using System.Windows.Controls;
using System.Windows.Data;

namespace GALDALOR.Nauticus.Hull.PULSCalculationsPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for SummaryPULSInputValuesView.xaml
    /// </summary>
    public partial class SummaryPULSInputValuesView : UserControl, IUserControl
    {
        public SummaryPULSInputValuesView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Has the FilterEventHandler signature used by CollectionViewSource. Setting Accepted to
        /// false hides the item from the view but leaves it in the source.
        /// </summary>
        private void ItemFilter(object sender, FilterEventArgs e)
        {
            PULSDataElement element = e.Item as PULSDataElement;

            e.Accepted = element.Applicable;
        }


        #region IUserControl Members
        object IUserControl.Tag
        {
            get
            {
                return Tag;
            }
        }

        #endregion
    }
}
