/*
 * Dialog for choosing a profile type with the help of an embedded control. The chosen type is kept
 * in SelectedProfileType, whose setter also passes it to the control. Select copies the control's
 * choice back before closing, while Close sets -1 so the caller can tell the dialog was dismissed.
 */
using System;
using System.Reflection;
using System.Windows;
using GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel;
using LogManagerWrapper = GALDALOR.Nauticus.Hull.ProfileWindows.ViewModel.LogManagerWrapper;

namespace GALDALOR.Nauticus.Hull.ProfileWindows
{
    /// <summary>
    /// Form for selection of profile type
    /// </summary>
    public partial class DimensionHelpForm : Window
    {
        private static readonly log4net.ILog Log = LogManagerWrapper.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private int mSelectedProfileType;
        public int SelectedProfileType
        {
            get { return mSelectedProfileType; }
            set { mSelectedProfileType = value;
                DimHelpControl.SelectedProfileType = value;
            }
        }

        public DimensionHelpForm()
        {
            // Init componentes
            InitializeComponent();
            // Passes the field's default of 0 to the control; unlike the other constructor, this
            // one does not log.
            DimHelpControl.SelectedProfileType = SelectedProfileType;
        }

        public DimensionHelpForm(int selectedIndex)
        {
            Log.InfoFormat("---------------------- Starting DimensionHelpForm ---------------------");
            Log.InfoFormat(DateTime.Now.ToString("f"));
            // Init componentes
            InitializeComponent();
            // Goes through the setter after InitializeComponent, so the control exists to receive
            // the value.
            this.SelectedProfileType = selectedIndex;
        }

        private void btnSelect_Click(object sender, RoutedEventArgs e)
        {
            SelectedProfileType = DimHelpControl.SelectedProfileType;
            Close();
        }
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            SelectedProfileType = -1;
            Close();
        }
    }
}
