/*
 * Hosts a modal dialog in which the user fills a grid of frame and value rows against a working
 * copy of the view model's selected curve, then pushes each row into the curve through
 * AddCurveValue. The constructor copies the selected curve's descriptive fields into _copyCurve,
 * binds the grid to a collection view over the copy's value list and fills the text boxes. The Add
 * button walks the copy's rows, passing each frame and user value through the view model before
 * calling AddFromExcel. It closes the dialog with a true result when the last call succeeds. Clear
 * and Delete edit only the list shown in the grid.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.ViewModels;
using GALDALOR.Nauticus.LongitudinalStrength.Plugin.Utils.CurveValue;
using DataBinding = System.Windows.Data.Binding;
using GALDALOR.Nauticus.Commons.PresentationCore.UserControls;

namespace GALDALOR.Nauticus.LongitudinalStrength.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for ImportDialog.xaml
    /// </summary>
    
    public partial class ImportDialog
    {
        /// <summary>
        /// Built once from the view model in the constructor; the Add button calls it once per grid
        /// row.
        /// </summary>
        private readonly AddCurveValue _addCurveValue;
        private readonly CurveViewModel _curveViewModel;
        /// <summary>
        /// Working copy whose value list feeds the grid; it stays null when the view model has no
        /// selected curve.
        /// </summary>
        private Curve _copyCurve;
        /// <summary>
        /// Wraps the copy's value list so the grid binds to a view rather than the list itself; the
        /// Clear handler swaps its Source.
        /// </summary>
        private readonly System.Windows.Data.CollectionViewSource _clViewSourceCurveValues = new System.Windows.Data.CollectionViewSource();
        public ImportDialog(CurveViewModel curveViewModel)
        {
            InitializeComponent();
            _curveViewModel = curveViewModel;

            try
            {
                // Parents the dialog to the application's main window.
                Owner = Application.Current.MainWindow;
                _addCurveValue = new AddCurveValue(_curveViewModel);
                if (curveViewModel.SelectedCurve != null)
                {
                    _copyCurve = new Curve();
                    _copyCurve.SetNewCMomentAndShearForceCurveValues(_curveViewModel.SelectedCurve.CMomentAndShearForceCurves);
                    _copyCurve.C_OID = _curveViewModel.SelectedCurve.C_OID; 
                    _copyCurve.CurveValues = new RelationalList<CurveValue>(_curveViewModel.SelectedCurve, "CurveValues", true);
                    
                    _copyCurve.MAllowRuleCurve = _curveViewModel.SelectedCurve.MAllowRuleCurve;
                    _copyCurve.MAllowUserCurve = _curveViewModel.SelectedCurve.MAllowUserCurve;
                    _copyCurve.MBendingOrShear = _curveViewModel.SelectedCurve.MBendingOrShear;
                    
                    _copyCurve.MStillWaterOrWave = _curveViewModel.SelectedCurve.MStillWaterOrWave;
                    _copyCurve.MShipType = _curveViewModel.SelectedCurve.MShipType;
                    _copyCurve.MDescription = _curveViewModel.SelectedCurve.MDescription;
                    _copyCurve.MCondition = _curveViewModel.SelectedCurve.MCondition;
                    _copyCurve.MCurveType = _curveViewModel.SelectedCurve.MCurveType;
                    var s = new Curve();
                    // This replaces the list assigned a few lines above, so the grid starts from
                    // the list built here over a fresh Curve rather than from the selected curve's
                    // values.
                    _copyCurve.CurveValues = new RelationalList<CurveValue>(new Curve(), "CurveValues", true);

                    
                    // The grid binds to the view over this list, so rows edited in the grid land
                    // in the copy's list.
                    _clViewSourceCurveValues.Source = _copyCurve.CurveValues;
                    DataGrid1.ItemsSource = CurvesValuesView;

                    txtDescription.Text = _curveViewModel.SelectedCurve.MDescription;
                    txtBend.Text = _curveViewModel.SelectedCurve.MBendingOrShear;
                    txtStillOrWave.Text = _curveViewModel.SelectedCurve.MStillWaterOrWave;
                    txtShipType.Text = _curveViewModel.SelectedCurve.MShipType;
                    txtCurveType.Text = _curveViewModel.SelectedCurve.MCurveType;
                    txtHogOrSag.Text = _curveViewModel.SelectedCurve.MHogOrSag;

                    // The label follows the first true flag in this order; bending and
                    // other/moment share the same text, and if no flag is set the label keeps its
                    // XAML text.
                    if (_curveViewModel.IsBending)
                    {
                        txtBHogOrSag.Text = "Hog or sag:";
                    }
                    else if (_curveViewModel.IsShear)
                    {
                        txtBHogOrSag.Text = "Pos or neg:";
                    }
                    else if (_curveViewModel.IsBiMoments)
                    {
                        txtBHogOrSag.Text = "Load case:";
                    }
                    else if (_curveViewModel.IsOther || _curveViewModel.IsMoment)
                    {
                        txtBHogOrSag.Text = "Hog or sag:";
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure during setup is only written to the console, so the dialog still
                // opens, possibly with an empty grid.
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// Exposes the working copy to callers; the setter replaces the field but does not rebind
        /// the grid.
        /// </summary>
        public Curve CopyCurve
        {
            get { return _copyCurve; }
            set { _copyCurve = value; }

        }

        /// <summary>
        /// Both properties return the same view over the copy's value list.
        /// </summary>
        public ICollectionView CurveValues => _clViewSourceCurveValues.View;
        public ICollectionView CurvesValuesView => _clViewSourceCurveValues.View;


        /// <summary>
        /// For each row the frame and value go through the view model's XFrIn and UserValueIn
        /// before AddFromExcel is called. success keeps only the last row's result, so an empty
        /// grid or a failing last row leaves the dialog open.
        /// </summary>
        private void btnAddToCurve_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var success = false; 
                if (_curveViewModel.SelectedCurve != null)
                {
                    foreach (var c in _copyCurve.CurveValues)
                    {
                        // An empty frame is sent as "0".
                        _curveViewModel.XFrIn = (string.IsNullOrEmpty(c.MFrame) ? "0": c.MFrame);
                        // A null user value prints as an empty string and is replaced with 0 here.
                        var nullable = (c.MValueByUser.ToString() == "" ? 0 : c.MValueByUser);
                        if (nullable.HasValue)
                        {
                            double. TryParse(c.MValueByUser.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out double newValueStr);
                            _curveViewModel.UserValueIn = nullable.Value;
                        }
                        success = _addCurveValue.AddFromExcel();
                    }
                    if (success)
                    { 
                        // Setting DialogResult closes the modal dialog and hands true back to
                        // ShowDialog.
                        DialogResult = true;
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($@"Exception in: {MethodBase.GetCurrentMethod()} => {ex.Message}");
            }
        }
        

        private void DataGrid1_OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            try
            {
                if (e.EditAction != DataGridEditAction.Commit) return; // we get this events also in the begining of editing
                if (string.IsNullOrEmpty(e.EditingElement.ToString()))
                {
                    return; // if we press tab, the TextBox will be empty 
                }

                // Only TextBox editors are handled; other editor types end here.
                if (e.EditingElement is not TextBox editingTextBox) return;

                var columnHeader = e.Column.Header;

                // After a value in the "User Value" column is committed, the selected index is set
                // to the item count, which is one past the last row index.
                if(Equals(columnHeader, "User Value"))
                {
                    DataGrid1.SelectedIndex = DataGrid1.Items.Count;
                }

            }
            catch (Exception ex)
            {
            Console.WriteLine($@"Exception in: {MethodBase.GetCurrentMethod()} => {ex.Message}");
            }
        }

        private void BtnClear_OnClick(object sender, RoutedEventArgs e)
        {
            if (DataGrid1.Items.Count > 0)
            {
                // When the only row is the new-item placeholder, there are no values to clear.
                if (DataGrid1.Items[0] != CollectionView.NewItemPlaceholder)
                {
                    // The grid and view source are detached before the list is cleared. The view
                    // source is then pointed at the same list again and the grid is rebound to its
                    // refreshed view.
                    DataGrid1.ItemsSource = null;

                    _clViewSourceCurveValues.Source = null;
                    
                    //Clear list in code and reload collectionview
                    _copyCurve.CurveValues.Clear();
                    _clViewSourceCurveValues.Source = _copyCurve.CurveValues;
                    DataGrid1.ItemsSource = _clViewSourceCurveValues.View;
                }
            }
        }

        private void DataGrid1_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Delete)
                {
                    // The new-item placeholder row is not a CurveValue, so pressing Delete on it
                    // does nothing here.
                    if (DataGrid1.SelectedItem is not CurveValue curveValue) return;

                    // Removes the row from the copy's list that feeds the grid.
                    _copyCurve.CurveValues.Remove(curveValue);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
