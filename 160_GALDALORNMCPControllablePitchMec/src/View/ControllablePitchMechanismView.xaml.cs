/*
 * Code-behind for the controllable pitch mechanism window: it forwards button clicks, tab changes
 * and focus events to the view model taken from DataContext. Calculate and tab selection set which
 * page mode is active (optional input or result) before calling Vm.Calculate, and the window then
 * opens the warnings or results tab depending on DataModel.ErrorCollection. Print compares an XML
 * clone of the current model with the snapshot saved after the last calculation, and prints only
 * if that snapshot exists and is unchanged, unless errors are shown and the user confirms. The
 * focus handlers pick the photo for the selected input sub-tab and record the focused input's tag
 * in Model.CurrentTag.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ControllablePitchMechanism.Model;
using GALDALOR.NMCP.ControllablePitchMechanism.ViewModel;

namespace GALDALOR.NMCP.ControllablePitchMechanism.View
{
    /// <summary>
    /// Interaction logic for ControllablePitchMechanismView.xaml
    /// </summary>
    public partial class ControllablePitchMechanismView
    {
        #region fields

        /// <summary>
        /// Filled lazily by Vm from DataContext; stays null until DataContext holds a
        /// ControllablePitchMechanismViewModel.
        /// </summary>
        private ControllablePitchMechanismViewModel _vm;

        #endregion

        #region Properties

        public ControllablePitchMechanismViewModel Vm
        {
            // When the cast fails, null is returned and nothing is cached, so the next access
            // tries again. Once a view model is cached, later DataContext changes are not picked
            // up.
            get { return _vm ?? (_vm = DataContext as ControllablePitchMechanismViewModel); }
        }

        #endregion

        #region constructor
        public ControllablePitchMechanismView()
        {
            InitializeComponent();
        }
        #endregion

        #region buttons click events

        /// <summary>
        /// Calculates the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void ButtonCalculate_Click(object sender, RoutedEventArgs e)
        {
            // Every handler returns early until DataContext provides the view model.
            if (Vm == null) return;

            // Calculate runs synchronously on the UI thread, so the wait cursor and disabled hit
            // testing block further clicks until it returns.
            Cursor = Cursors.Wait;
            IsHitTestVisible = false;

            // Both page switches are reset to false before this calculation, unlike tab selection,
            // which turns one of them on.
            Vm.ClearDoc();
            Vm.SwitchToOptionalInputTabPage(false);
            Vm.SwitchToResultTabPage(false);

            Vm.Calculate();
            // A non-empty shared ErrorCollection after Calculate sends the user to the warnings
            // tab; with no errors the results tab is selected.
            tabControl1.SelectedItem = DataModel.ErrorCollection.Count != 0? tabWarning:tabResults;

            IsHitTestVisible = true;
            Cursor = Cursors.Arrow;
            // A full collection, then pending finalizers, then a second collection, so objects
            // released by those finalizers are reclaimed as well.
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }

        /// <summary>
        /// Handles the SelectionChanged event of the TabControl1 control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Controls.SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void tabControl1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only the first newly selected item counts; it is null when nothing was added or the
            // item is not a TabItem.
            var selectTab = e.AddedItems.Count > 0 ? e.AddedItems[0] as TabItem : null;
            if (Vm == null) return;
            // Opening the optional input tab turns on optional-input mode, turns off result mode
            // and recalculates so the page shows current values.
            if(selectTab != null && Equals(selectTab, tabOpInput))
            {
                Vm.SwitchToOptionalInputTabPage(true);
                Vm.SwitchToResultTabPage(false);
                Vm.Calculate();
            }

            // Any of the three output tabs turns on result mode and recalculates, so intermediate
            // results, results and warnings reflect the current input.
            if (selectTab != null && (Equals(selectTab, tabIntermediateResults) || Equals(selectTab, tabResults) || Equals(selectTab, tabWarning)))
            {
                Vm.SwitchToOptionalInputTabPage(false);
                Vm.SwitchToResultTabPage(true);
                Vm.Calculate();
            }
        }

        private void ButtonPrint_Click(object sender, RoutedEventArgs e)
        {
            if (Vm == null) return;
            
            // Snapshot of the current model, made by an XML serializer clone, to compare with the
            // snapshot saved after the last calculation.
            Vm.Model.ModelSavedBeforeSwitchToPrint = ObjectXMLSerializer<DataModel>.Clone(Vm.Model);
            
            // The changed flag is set before the null check below, so it is updated even when no
            // calculation has been saved yet.
            Vm.Model.IsDataModelChanged = ControllablePitchMechanismUtilities.VerifyIfDataModelIsChanged(Vm.Model.ModelSavedAfterCalculation,Vm.Model.ModelSavedBeforeSwitchToPrint);

            // No snapshot after calculation means nothing has been calculated, so printing stops
            // with a warning.
            if (Vm.Model.ModelSavedAfterCalculation == null)
            {
                MessageBox.Show("No data is available, please calculate first", "Note", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            // Without errors, print requires the input to be unchanged since the last calculation;
            // with errors, a Yes answer prints whatever IsDataModelChanged says.
            if (!Vm.Output.ShowError)
            {
                if(Vm.Model.IsDataModelChanged)
                {
                    MessageBox.Show("No data is available, please calculate first", "Note", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
                Vm.Print();
            }
            else
            {
                var result = MessageBox.Show("There are calculation errors, do you still want to print the results?", "Note", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                if (result == MessageBoxResult.Yes)
                {
                    Vm.Print();
                }
            }
        }

        /// <summary>
        /// Gets the focus.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void standardInputTabGotFocus(object sender, RoutedEventArgs e)
        {
            // The photo shown in photoStackSI is keyed by the selected standard-input sub-tab's
            // name; a name not listed here leaves the photo unchanged.
            var selectTab = StandardInputContentTab.SelectedItem as TabItem;
            if (selectTab == null) return;
            if (selectTab.Name.Equals("tabGeneral", StringComparison.CurrentCultureIgnoreCase))
                photoStackSI.ShowCurrentPagePhoto("tabGeneral");
            else if (selectTab.Name.Equals("tabServo", StringComparison.CurrentCultureIgnoreCase))
                photoStackSI.ShowCurrentPagePhoto("tabServo");
            else if (selectTab.Name.Equals("tabServoCylinder"))
                photoStackSI.ShowCurrentPagePhoto("tabServoCylinder");
            else if (selectTab.Name.Equals("tabBladeBoltShearPin", StringComparison.CurrentCultureIgnoreCase))
                photoStackSI.ShowCurrentPagePhoto("tabBladeBoltShearPin");
            else if (selectTab.Name.Equals("tabBladeCarrier", StringComparison.CurrentCultureIgnoreCase))
                photoStackSI.ShowCurrentPagePhoto("tabBladeCarrier");
            else if (selectTab.Name.Equals("tabCrankPin", StringComparison.CurrentCultureIgnoreCase))
                photoStackSI.ShowCurrentPagePhoto("tabCrankPin");
            else if (selectTab.Name.Equals("tabGuideBlock", StringComparison.CurrentCultureIgnoreCase))
                photoStackSI.ShowCurrentPagePhoto("tabGuideBlock");
            else if (selectTab.Name.Equals("tabPpRodSleeve"))
            {
                // The push-pull rod tab has its own nested tab control, so its photo is keyed by
                // the inner selected tab instead of the outer one.
                var pushPullSelectTab = PushPullRodContentTab.SelectedItem as TabItem;
                if (pushPullSelectTab == null) return;
                if (pushPullSelectTab.Name.Equals("tabPpMain", StringComparison.CurrentCultureIgnoreCase))
                    photoStackSI.ShowCurrentPagePhoto("tabPpMain");
                else if (pushPullSelectTab.Name.Equals("tabPpBoltedFlange", StringComparison.CurrentCultureIgnoreCase))
                    photoStackSI.ShowCurrentPagePhoto("tabPpBoltedFlange");

            }
            else if (selectTab.Name.Equals("tabIceClassInput"))
                photoStackSI.ShowCurrentPagePhoto("tabIceClassInput");
        }

        /// <summary>
        /// Gets the focus.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.Windows.RoutedEventArgs"/> instance containing the event data.</param>
        private void optionalInputTabGotFocus(object sender, RoutedEventArgs e)
        {
            // Same lookup for the optional input sub-tabs, shown in photoStackOI; unlisted names
            // change nothing.
            var selectTab = OptionalInputContentTab.SelectedItem as TabItem;
            if (selectTab == null) return;
            if (selectTab.Name.Equals("tabOpGeneral", StringComparison.CurrentCultureIgnoreCase))
                photoStackOI.ShowCurrentPagePhoto("tabOpGeneral");
            else if (selectTab.Name.Equals("tabOpPropellerBlade", StringComparison.CurrentCultureIgnoreCase))
                photoStackOI.ShowCurrentPagePhoto("tabOpPropellerBlade");
            else if (selectTab.Name.Equals("tabOpBladeBolt", StringComparison.CurrentCultureIgnoreCase))
                photoStackOI.ShowCurrentPagePhoto("tabOpBladeBolt");
            else if (selectTab.Name.Equals("tabOpBlc", StringComparison.CurrentCultureIgnoreCase))
                photoStackOI.ShowCurrentPagePhoto("tabOpBlc");
            else if (selectTab.Name.Equals("tabOpCrp", StringComparison.CurrentCultureIgnoreCase))
                photoStackOI.ShowCurrentPagePhoto("tabOpCrp");
            else if (selectTab.Name.Equals("tabOpRw", StringComparison.CurrentCultureIgnoreCase))
                photoStackOI.ShowCurrentPagePhoto("tabOpRw");
            else if (selectTab.Name.Equals("tabOpPp", StringComparison.CurrentCultureIgnoreCase))
                photoStackOI.ShowCurrentPagePhoto("tabOpPp");
        }
        #endregion

        #region LostFocus events
        /// <summary>
        /// Records which input last took focus by checking whether the text of
        /// OriginalSource.ToString() contains the full type name of NumberTextBox, CheckBox or
        /// ComboBox.
        /// </summary>
        private void HandleFocus(object sender, RoutedEventArgs e)
        {
            if (Vm == null) return;

            if (e.OriginalSource.ToString().Contains(typeof(NumberTextBox).ToString()) ||
                e.OriginalSource.ToString().Contains(typeof(CheckBox).ToString()) ||
                e.OriginalSource.ToString().Contains(typeof(ComboBox).ToString()))
            {
                // The tag comes from e.Source rather than the inner control; Field is tested
                // first, then Content, then CheckBox, and the first matching type wins.
                if(e.Source is Field)
                {
                    Vm.Model.CurrentTag = (e.Source as Field).Tag.ToString();
                }
                else if(e.Source is Content)
                {
                    Vm.Model.CurrentTag = (e.Source as Content).Tag.ToString();
                }
                else if(e.Source is CheckBox)
                {
                    Vm.Model.CurrentTag = (e.Source as CheckBox).Tag.ToString();
                }
            }
            else
            {
                // Focus on any other element stores this fixed marker instead of a tag.
                Vm.Model.CurrentTag = "NotFocusOnNumberTextBox";
            }
        }
        #endregion

        #region Check if the Combinator is selected at All Modes Enter Pressure
        /// <summary>
        /// The combinator warning appears only when _enterTool is false and OnlyCombinator is true;
        /// in every other case checking the box shows nothing.
        /// </summary>
        private void Combinator_Checked(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Vm == null) return;

            if (Vm.Model._enterTool == false)
            {
                if (Vm.Model.OnlyCombinator == true)
                {
                    MessageBox.Show("Note: Due to combinator-mode, the maximum operational servo force pressure has been reduced with 20%");
                }
            }
        }
        #endregion
    }
}
