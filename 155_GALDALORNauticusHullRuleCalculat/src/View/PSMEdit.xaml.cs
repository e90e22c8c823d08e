/*
 * Lets the user pick a stiffener profile from an embedded profile list and hands that profile's
 * section properties back to the caller. The window is built around a ReqCalcPSMViewModel, which
 * becomes its DataContext; that view model receives the window on each DataContext change and
 * again when OK is pressed. On load the list preselects ProfileId and is flagged as running from
 * the PSM tab, and closing clears the flag. After a true DialogResult the public properties hold
 * the picked profile's id, name and dimensions.
 */
using System.Windows;
using System.Windows.Controls;
using GALDALOR.Nauticus.Hull.ProfileWindows.UserControls;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;
using GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View
{
    /// <summary>
    /// Interaction logic for PSMEdit.xaml
    /// </summary>
    public partial class PSMEdit : Window
    {
        public PSMEdit(ReqCalcPSMViewModel reqCalcPSMViewModel)
        {
            InitializeComponent();
            this.DataContext = reqCalcPSMViewModel;
        }

        /// <summary>
        /// Serves as input and output: the caller sets it to the profile to preselect, and OK
        /// overwrites it with the picked profile's id.
        /// </summary>
        public int ProfileId { get; set; }
        public string ProfileName { get; set; }

        /// <summary>
        /// Filled only by okButton_Click, and only when the active profile has calculation results;
        /// otherwise they keep whatever values they held before.
        /// </summary>
        public double ProfileSectionModulusAtBottomInCentimeter3 { get; set; }
        public double ProfileShearAreaInSquareCentimeter { get; set; }

        public double ProfilePlateWidthInMillimeter { get; set; }
        public double ProfilePlateThicknessInMillimeter { get; set; }
        public double ProfileNetFlangeWidthInMillimeter { get; set; }
        public double ProfileNetFlangeThicknessInMillimeter { get; set; }
        public double ProfileNetWebThicknessInMillimeter { get; set; }
        public bool ProfileIsBulb { get; set; }
        public double ProfileEquivBulbFlangeThickness { get; set; }
        public double ProfileEquivBulbFlangeWidth { get; set; }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Any DataContext that is not a ReqCalcPSMViewModel is ignored, including the null
            // passed when the context is cleared.
            ReqCalcPSMViewModel vm = DataContext as ReqCalcPSMViewModel;
            if (vm != null)
                vm.OnEditFile(this);

        }

        private void okButton_Click(object sender, RoutedEventArgs e)
        {
            if (profList.ViewModel.ActiveProfile != null)
            {
                this.ProfileId = profList.ViewModel.ActiveProfile.Id;
                this.ProfileName = profList.ViewModel.ActiveProfile.Name;
                // The bounds test pairs with the one-based lookup below: with ProfileId 3 the list
                // needs at least three entries, and index 2 is read.
                if (profList.ViewModel.ProfileObjects != null && profList.ViewModel.ProfileObjects.Count >= this.ProfileId)
                {
                    // profile id is '1' based, there is no id '0'
                    StiffenerProfile pProfile = profList.ViewModel.ProfileObjects[this.ProfileId - 1];
                    if (pProfile != null && pProfile.ResultsFromCalculation != null)
                    {
                        // Results are held in SI units and converted here: cubic metres times
                        // 1,000,000 gives cubic centimetres, so 0.00025 becomes 250; square metres
                        // times 10,000 gives square centimetres.
                        this.ProfileSectionModulusAtBottomInCentimeter3 = pProfile.ResultsFromCalculation.WyBotInMeter3 * 1000000.0;
                        this.ProfileShearAreaInSquareCentimeter = pProfile.ResultsFromCalculation.ShearAreaZInMeter2 * 10000.0;

                        this.ProfilePlateWidthInMillimeter = pProfile.PlateEffectiveWidthInMilliMeter;
                        this.ProfilePlateThicknessInMillimeter = pProfile.PlateBruttoThicknessInMilliMeter;
                        this.ProfileNetFlangeWidthInMillimeter = pProfile.NetFlangeWidthInMilliMeter;
                        this.ProfileNetFlangeThicknessInMillimeter = pProfile.NetFlangeThicknessInMilliMeter;
                        this.ProfileNetWebThicknessInMillimeter = pProfile.NetWebThicknessInMilliMeter;
                        // Only bulb profiles carry equivalent flange dimensions; for every other
                        // category they are reset to zero so bulb values from an earlier pick do
                        // not linger.
                        if (pProfile.Category == ProfileCategory.BulbsCategory)
                        {
                            this.ProfileIsBulb = true;
                            this.ProfileEquivBulbFlangeThickness = pProfile.ResultsFromCalculation.EquivFlangeThickInMillimeter;
                            this.ProfileEquivBulbFlangeWidth = pProfile.ResultsFromCalculation.EquivFlangeWidthInMillimeter;
                        }
                        else
                        {
                            this.ProfileIsBulb = false;
                            this.ProfileEquivBulbFlangeThickness = 0.0;
                            this.ProfileEquivBulbFlangeWidth = 0.0;
                        }

                    }
                }
            }
            // The view model is told even when no profile was active, in which case the properties
            // still hold their earlier values.
            ReqCalcPSMViewModel vm = DataContext as ReqCalcPSMViewModel;
            if (vm != null)
                vm.OnEditComplete(this);

            DialogResult = true;
        }

        private void cancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            if (profList != null && profList.ViewModel != null)
            {
                // The default ProfileId of 0 passes this test; only a negative id skips
                // preselection.
                if (ProfileId > -1)
                    profList.ViewModel.SetCurrentIdNo(ProfileId);
                
                // Update [S01] since this is run from RC PSM Tab.
                profList.ViewModel.IsRunningFromRCPSMTab = true;
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Pairs with Window_Loaded so the flag is cleared however the dialog closes: OK,
            // Cancel or the close box.
            if (profList != null && profList.ViewModel != null)
            {
                // Release [S01] since this is done from RC PSM Tab.
                profList.ViewModel.IsRunningFromRCPSMTab = false;
            }
        }
    }
}
