/*
 * Code-behind for a PSM rule calculation grid bound to a ReqCalcPSMViewModel. When that view model
 * becomes the DataContext, the tanker column and a length warning are shown or hidden from its
 * ship data, and the show-all check box later sets the visibility of the optional columns. The
 * current grid item is passed to the view model, an info icon opens or closes a separate info
 * window, and compartment combo boxes are filled from the view model as in the grillage view.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View {
    /// <summary>
    /// Interaction logic for CalcPSM.xaml
    /// </summary>
    public partial class CalcPSM : UserControl
    {
            /// <summary>
            /// The info window opened from the icon; null or not visible means a click should open
            /// a new one.
            /// </summary>
            private InfoPSM _info;

            public CalcPSM()
            {
                this.InitializeComponent();
            }

            /// <summary>
            /// Reapplies the column and warning visibility each time a ReqCalcPSMViewModel becomes the
            /// DataContext. Any other context leaves them unchanged.
            /// </summary>
            private void Grid_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
            {
                //----- Turn off Tanker columns if ship is not a tanker -----
            if ((e.NewValue is ReqCalcPSMViewModel vm))
            {
                tankConfigurationColumn.Visibility = vm.IsTanker ? Visibility.Visible : Visibility.Collapsed;

                bool isO5M_Warning=false;

                // Editions numbered 202301 and up test ShipLll with >= 150; older ones test ShipL
                // with > 150, so a bulk carrier exactly 150 long gets the warning only under the
                // newer rule.
                if (vm.RuleEdition >= 202301)
                {
                    isO5M_Warning = vm.ShipLll >= 150 && vm.IsBulkCarrier;
                }
                else
                {
                    isO5M_Warning = vm.ShipL > 150 && vm.IsBulkCarrier;
                }

                show15mWarning.Visibility = isO5M_Warning ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            /// <summary>
            /// Does nothing while the box is indeterminate or before a ReqCalcPSMViewModel is bound.
            /// </summary>
            private void showAllCol_Click(object sender, RoutedEventArgs e)
            {
                // IsChecked is null when the box is indeterminate, and the visibility cannot be
                // derived then.
                if ((showAllCol.IsChecked == null) || !(DataContext is ReqCalcPSMViewModel))
                {
                    return;
                }

                var toggle = showAllCol.IsChecked.Value ? Visibility.Visible : Visibility.Collapsed;
                // The first nine optional columns are shown only when the box is checked and the
                // ship is not a tanker; the last two follow the box alone.
                var toggletk = showAllCol.IsChecked.Value && !(DataContext as ReqCalcPSMViewModel).IsTanker ? Visibility.Visible : Visibility.Collapsed;

            opt9.Visibility =
                opt8.Visibility =
                opt7.Visibility =
                opt6.Visibility =
                opt5.Visibility =
                opt4.Visibility =
                opt3.Visibility =
                opt2.Visibility =
                opt1.Visibility = toggletk;

                opt11.Visibility = 
                opt10.Visibility = toggle;

            }


            private void ButtonCSData_Click(object sender, RoutedEventArgs e)
            {
            }


            private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
            {
            // Same guard as in the grillage view: an invalid cell or another context leaves
            // CurrentCalc unchanged.
            if (this.dataGrid1.CurrentCell.IsValid && DataContext is ReqCalcPSMViewModel)
                {
                var vm = (DataContext as ReqCalcPSMViewModel);
                vm.CurrentCalc = this.dataGrid1.CurrentCell.Item;
                }
            }

            private void dataGrid1_PasteEnding(object sender, DataGridRowClipboardEventArgs e)
            {
            }

            /// <summary>
            /// Shows window with information about selected DataRow.
            /// </summary>
            /// <param name="sender">Info icon</param>
            /// <param name="e">EventArgs</param>
            private void Image_MouseDown(object sender, MouseButtonEventArgs e)
            {
            // A window the user has closed is no longer visible, so the next click creates a new
            // one instead of trying to close the old one.
            if (this._info == null || this._info.IsVisible == false)
            {
                this._info = new InfoPSM();
                this._info.Show();
            }
            else
            {
                this._info.Close();
                this._info = null;
            }
        }

            /// <summary>
            /// Handle OpenDropdown event to refresh CompIDs
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void CompComboBox_DropDownOpened(object sender, EventArgs e)
            {
                ComboBox combo = sender as ComboBox;
                var vm = (DataContext as ReqCalcPSMViewModel);

                object preSelected = combo.SelectionBoxItem;

                combo.Items.Clear();
                DataRowView drv = combo.DataContext as DataRowView;
                if (drv != null)
                {
                    // The raw mXPosMM value is passed as an object without a cast, unlike the
                    // grillage view, which passes a computed double midpoint.
                    object startRefPos = drv.Row["mXPosMM"];

                    List<CompInfo> compInfos = vm.GetCompartments(startRefPos);
                    foreach (CompInfo cmp in compInfos)
                    {
                        combo.Items.Add(cmp);
                    }
                    // See if we can preserve the current selection
                    if (preSelected is CompInfo)
                    {
                        // The list holds new items, so the old choice is matched by OID; with no
                        // match, the box stays unselected.
                        int i = compInfos.FindIndex(cmp => cmp.OID.Equals(((CompInfo)preSelected).OID));
                        if (i >= 0)
                        {
                            combo.SelectedIndex = i;
                        }
                    }
                }
            }

            private void CompComboBox_Initialized(object sender, EventArgs e)
            {
                ComboBox combo = sender as ComboBox;
                var vm = (DataContext as ReqCalcPSMViewModel);
                combo.Items.Clear();
                // Gives the box items before its first opening; DropDownOpened rebuilds them from
                // the row's position.
                foreach (CompInfo cmp in vm.GetCompartments(null))
                {
                    combo.Items.Add(cmp);
                }
            }
        }
}
