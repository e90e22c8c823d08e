/*
 * Code-behind for a grillage calculation grid that connects user actions to a GrillagePSMViewModel
 * taken from the DataContext. Changes to the current cell, pastes, edits of selected columns and
 * closing of the compartment list flag the view model for a refresh. Each compartment, design load
 * set and result case combo box is rebuilt from the view model when it opens, keeping the previous
 * choice when it is still offered. Around a paste, star-sized columns are switched to pixel units
 * and switched back afterwards, using state shared by the two paste handlers. The 3D-Beam import
 * and export buttons run a dialog, show a wait cursor while the view model works and report any
 * exception in a message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.RuleCalculator.ViewModel;
using Microsoft.Win32;

namespace GALDALOR.Nauticus.Hull.RuleCalculator.View {
    
    
    /// <summary>
    /// Interaction logic for CalcGrillagePSM.xaml
    /// </summary>
    public partial class CalcGrillagePSM : UserControl
        {
            private const int _idxFirstColCoordinates = 1;   // First col of coordinates in the input grid
            private const int _idxLastColCoordinates = 10;   // Last  col of coordinates in the input grid


            public CalcGrillagePSM()
        {
                this.InitializeComponent();
            }

            /// <summary>
            /// Ignores invalid cells and other DataContext types, so the view model's current row
            /// is only replaced by a real grid item.
            /// </summary>
            private void dataGrid1_CurrentCellChanged(object sender, EventArgs e)
            {
                if (this.dataGridInput.CurrentCell.IsValid && DataContext is GrillagePSMViewModel)
                {
                var vm = (DataContext as GrillagePSMViewModel);
                vm.CurrentCalc = this.dataGridInput.CurrentCell.Item;
                }
            }

            /// <summary>
            /// Holds the columns that PasteStarting changed from star to pixel, so PasteEnding
            /// restores exactly those; PasteStarting must run first for each paste.
            /// </summary>
            private List<DataGridColumn> _tmpModlist = new();
            private void dataGrid1_PasteEnding(object sender, DataGridRowClipboardEventArgs e)
            {
                foreach (var v in _tmpModlist)
                {
                    // Skips a column whose width is already star again, so its width is not
                    // rebuilt a second time.
                    if (!v.Width.IsStar)
                    {
                        // Only the unit changes and the number is kept, so a column that was 2*
                        // before the paste is 2* again afterwards.
                        v.Width = new DataGridLength(v.Width.Value, DataGridLengthUnitType.Star);
                    }
                }
                var vm = (DataContext as GrillagePSMViewModel);
                // Pasted values bypass the cell edit handler, so the refresh is requested here.
                vm.RefreshNeeded = true;
            }

            private void dataGrid1_PasteStarting(object sender, DataGridRowClipboardEventArgs e)
            {
                // Clearing first keeps columns recorded by an earlier paste from being touched
                // again.
                _tmpModlist.Clear();
                foreach (DataGridColumn dr in this.dataGridInput.Columns)
                {
                    if (dr.Width.IsStar)
                    {
                        dr.Width = new DataGridLength(dr.Width.Value, DataGridLengthUnitType.Pixel);
                        _tmpModlist.Add(dr);
                    }
                }
            }

            private void dataGridInput_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
            {
            // Only these bound fields, matched by SortMemberPath, force a row commit and a
            // refresh; edits in other columns wait for the normal commit.
            if ((e.Column.SortMemberPath== "mYield_1")||
                (e.Column.SortMemberPath== "mYield_2") ||
                (e.Column.SortMemberPath == "mCorrAddFlange_2") ||
                (e.Column.SortMemberPath == "mBucklingPanelLength") ||
                (e.Column.SortMemberPath == "mBucklingPanelBreadth") ||
                (e.Column.SortMemberPath == "mFlong") ||
                (e.Column.SortMemberPath == "mDistributedDeckLoad") ||
                (e.Column.SortMemberPath == "mConcentratedDeckLoad")||
                (e.Column.SortMemberPath == "mLoadBreadth")
                )
                {
                var vm = (DataContext as GrillagePSMViewModel);
                // CommitEdit raises CellEditEnding again, which re-enters this handler; the flag
                // makes the nested call skip the commit and only set RefreshNeeded, so it cannot
                // loop.
                if (!vm.IsManualEditCommit)
                    {
                    vm.IsManualEditCommit = true;
                        DataGrid dataGrid = sender as DataGrid;
                        // Commits the whole row so the edited value reaches the bound row before
                        // the view model refreshes.
                        dataGrid.CommitEdit(DataGridEditingUnit.Row, true);
                    vm.IsManualEditCommit = false;
                    }
                vm.RefreshNeeded = true;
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
                var vm = (DataContext as GrillagePSMViewModel);

                // Read before Items.Clear, which would otherwise lose the shown selection.
                object preSelected = combo.SelectionBoxItem;

                combo.Items.Clear();
                DataRowView drv = combo.DataContext as DataRowView;
                if (drv != null)
                {
                // The reference position is the midpoint of the row's mX1 and mX2, for example
                // 10.0 and 14.0 give 12.0; the casts throw if either value is not a boxed double.
                double startRefPos = ((double)drv.Row["mX1"] + (double)drv.Row["mX2"]) / 2;

                List<CompInfo> compInfos = vm.GetCompartments(startRefPos);
                foreach (CompInfo cmp in compInfos)
                    {
                        combo.Items.Add(cmp);
                    }
                // See if we can preserve the current selection
                if (preSelected is CompInfo)
                    {
                        // The list holds new items, so the old choice is found by OID rather than
                        // by reference; if no item matches, nothing is selected.
                        int i = compInfos.FindIndex(cmp => cmp.OID.Equals(((CompInfo)preSelected).OID));
                        if (i >= 0)
                        {
                            combo.SelectedIndex = i;
                        }
                    }
                }
        }

            /// <summary>
            /// Fills the box before its first opening, passing null instead of a row position;
            /// DropDownOpened later replaces these items for the row.
            /// </summary>
            private void CompComboBox_Initialized(object sender, EventArgs e)
            {
                ComboBox combo = sender as ComboBox;
                var vm = (DataContext as GrillagePSMViewModel);
                combo.Items.Clear();
                foreach (CompInfo cmp in vm.GetCompartments(null))
                {
                    combo.Items.Add(cmp);
                }
            }

            private void CompComboBox_DropDownClosed(object sender, EventArgs e)
            {
            var vm = (DataContext as GrillagePSMViewModel);
            // Set on every close, whether or not the selection changed.
            vm.RefreshNeeded = true;
            }

            private void DesignLoadSetComboBox_DropDownOpened(object sender, EventArgs e)
            {
                ComboBox combo = sender as ComboBox;

                //---- Get Currently Selected Item -----
                object preSelected = combo.SelectionBoxItem;

            //---- Get Input Items from view model ----
            var vm = (DataContext as GrillagePSMViewModel);
            combo.Items.Clear();
            foreach (string s in vm.GetDesignLoadSets())
            {
                // Key and value are both the set name; KeyValuePair compares by its fields, so
                // IndexOf below finds the earlier choice among the new pairs.
                combo.Items.Add(new KeyValuePair<string, string>(s, s));
            }
            // See if we can preserve the current selection
            int i = combo.Items.IndexOf(preSelected);
                if (i >= 0)
                {
                    combo.SelectedIndex = i;
                }
            }


            private void ResultCaseComboBox_DropDownOpened(object sender, EventArgs e)
            {
                ComboBox combo = sender as ComboBox;

                //---- Get Currently Selected Item -----
                object preSelected = combo.SelectionBoxItem;

            //---- Get Input Items from view model ----
            var vm = (DataContext as GrillagePSMViewModel);
            combo.Items.Clear();
            // Built the same way as the design load sets, so IndexOf can match the earlier case by
            // its name.
            foreach (string s in vm.GetResultCases())
            {
                combo.Items.Add(new KeyValuePair<string, string>(s, s));
            }
            // See if we can preserve the current selection
            int i = combo.Items.IndexOf(preSelected);
                if (i >= 0)
                {
                    combo.SelectedIndex = i;
                }
            }

            private void ButtonImport3DBeam_Click(object sender, RoutedEventArgs e)
            {
            // Kept so the cursor can be restored after the import or after an exception.
            Cursor oldCursor= System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                var vm = (DataContext as GrillagePSMViewModel);
                var importDialog = new Import3DBeamXML(vm.PosLev1List, vm.StiffeningList);
                // The dialog binds to itself, and its properties are read back once it returns
                // true.
                importDialog.DataContext = importDialog;
                importDialog.VesselId = vm.VesselId;
                importDialog.Stiffening = vm.Stiffening;
                if (importDialog.ShowDialog() == true)
                {
                    System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                    // The dialog's Position is cast to MEnumLevel1 before it is passed to the view
                    // model.
                    vm.Import3DBeamXML(importDialog.FileName, (MEnumLevel1)(importDialog.Position), importDialog.Stiffening, null);
                    System.Windows.Input.Mouse.OverrideCursor = oldCursor;
                }
            }
            catch (Exception exc)
            {
                // Restores the cursor before the message box, since an exception thrown during the
                // import skips the restore above.
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
                MessageBox.Show(exc.Message);
            }

        }

            /// <summary>
            /// Shows the export dialog and writes the 3D-Beam XML file.
            /// </summary>
            /// <param name="sender"></param>
            /// <param name="e"></param>
            private void ButtonExport3DBeam_Click(object sender, RoutedEventArgs e)
        {
            Cursor oldCursor = System.Windows.Input.Mouse.OverrideCursor;
            try
            {
                var vm = (DataContext as GrillagePSMViewModel);
                // The export dialog gets a table built by the view model, and its LCTable is
                // passed back to the export after the user confirms.
                var exportDialog = new Export3DBeamXML(vm.CreateTemporaryDataTableForLCData());
                exportDialog.DataContext = exportDialog;
                exportDialog.VesselId = vm.VesselId;
                if (exportDialog.ShowDialog() == true)
                {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
                vm.Export3DBeamXML(exportDialog.FileName, exportDialog.LCTable, null);
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
                }
            }
            catch (Exception exc)
            {
                // Same restore as in the import handler, so a failed export does not leave the
                // wait cursor set.
                System.Windows.Input.Mouse.OverrideCursor = oldCursor;
                MessageBox.Show(exc.Message);
            }
        }

            private void ButtonImportStresses_Click(object sender, RoutedEventArgs e)
            {

            try
            {
                var vm = (DataContext as GrillagePSMViewModel);
                OpenFileDialog openDialog = new OpenFileDialog();
                openDialog.DefaultExt = ".xml";
                openDialog.Filter = "XML Files (*.xml)|*.xml";

                // The dialog starts in the vessel's 3D-Beam folder only when a vessel id is set
                // and that folder exists; otherwise it keeps its default folder.
                if (vm.VesselId != "")
                {
                    string dir = Path.Combine(HullPath.VesselDir(vm.VesselId), "3D-Beam");
                    if (Directory.Exists(dir))
                    {
                        openDialog.InitialDirectory = dir;
                    }
                }

                if (openDialog.ShowDialog() == true)
                {
                    // Unlike the 3D-Beam import, no wait cursor is shown while the response file
                    // is read.
                    vm.Import3DBeamResponseXML(openDialog.FileName);
                }

            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
            }

            private void openSPBT_Click(object sender, RoutedEventArgs e)
            {
                var row = this.GetRow(e);
                // Clicks whose source is not bound to a grid row are ignored.
                if (row == null)
                {
                    return;
                }

            var vm = DataContext as GrillagePSMViewModel;
            if (vm != null)
            {
                vm.OpenPanelBucklingTool(row);
            }
            }

            /// <summary>
            /// Walks from the event source to its DataContext; returns null when the source is not
            /// a FrameworkElement or is not bound to a DataRowView.
            /// </summary>
            private System.Data.DataRow? GetRow(RoutedEventArgs e)    // Get datarow based on event's source.
            {
                var textBox = e.Source as FrameworkElement;
                if (textBox == null)
                {
                    return null;
                }

                var dataRowView = textBox.DataContext as DataRowView;
                if (dataRowView == null)
                {
                    return null;
                }

                var dataRow = dataRowView.Row;
                return dataRow;
            }

        }
}
