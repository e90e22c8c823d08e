/*
 * Hosts the profile table. Import and export commands are forwarded to the ProfileDataViewModel
 * held in DataContext, and row selection is pushed to the attached properties panel. The static
 * StandardPlateSize flag lives here and is read by the area converter, so its value is shared by
 * every instance.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.ProfileEditor.Plugin.ViewModels;


namespace GALDALOR.Nauticus.ProfileEditor.Plugin.UserControls
{
    public partial class ProfileGridView : UserControl, IUserControl
    {
        public static bool StandardPlateSize;

        public ProfileGridView()
        {
            InitializeComponent();
        }

        public ProfileProperties ProfilePropertiesView { get; set; }

        /// <summary>
        /// After the import call, the first row is selected so the properties panel shows the first
        /// profile. Nothing happens when DataContext is not the view model.
        /// </summary>
        public void ImportProfiles(object sender, ExecutedRoutedEventArgs e)
        {
            ProfileDataViewModel model = DataContext as ProfileDataViewModel;
            if (model != null)
            {
                model.ImportProfiles(sender, e);
                if ((ProfileTable.Items != null) && (ProfileTable.Items.Count > 0))
                {
                    ProfileTable.SelectedItem = ProfileTable.Items[0];
                }
            }
        }

        public void ExportProfiles(object sender, ExecutedRoutedEventArgs e)
        {
            ProfileDataViewModel model = DataContext as ProfileDataViewModel;
            if (model != null)
            {
                model.ExportProfiles(sender, e);
            }
        }

        private void ProfileTable_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // An empty or non-profile selection passes null to the panel; when no panel is
            // attached, the change is ignored.
            ProfilePropertiesView?.TriggerUpdateProfile(ProfileTable.SelectedItem as StiffenerProfile);
        }

        #region IUserControl Members

        /// <summary>
        /// Explicit implementation that exposes the WPF Tag through the interface.
        /// </summary>
        object IUserControl.Tag => Tag;

        #endregion
    }
}
