/*
 * Grid control for the support points of a heavy unit load. Its view model property and its
 * DataContext always hold the same object once set, so bindings follow the view model that is
 * assigned. Finishing an edit in the equipment size column asks that view model to recompute the
 * equipment points.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Service;
using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;
using GALDALOR.Nauticus.Hull.FEAPlugin.ViewModels;

namespace GALDALOR.Nauticus.Hull.FEAPlugin.UserControls
{
    /// <summary>
    /// Interaction logic for HeavyUnitLoadSupportPointsControl.xaml
    /// </summary>
    public partial class HeavyUnitLoadSupportPointsControl : UserControl
    {
        /// <summary>
        /// Backing field of SupportPointsViewModel; the setter also makes it the DataContext.
        /// </summary>
        private HeavyUnitLoadSupportPointsViewModel _supportPointsViewModel;

        public HeavyUnitLoadSupportPointsControl()
        {
            this.InitializeComponent();
        }

        public HeavyUnitLoadSupportPointsViewModel SupportPointsViewModel
        {
            get
            {
                return this._supportPointsViewModel;
            }
            set
            {
                // Errors while assigning are logged, not thrown; the field may already hold the
                // new value when this happens.
                try
                {
                    this._supportPointsViewModel = value;
                    this.DataContext = _supportPointsViewModel;
                }
                catch (Exception ex)
                {
                    LogService.Error(ex, true, false);
                }
            }
        }

        private void HeavyUnitLoadSupportPointsControl_OnLoaded(object sender, RoutedEventArgs e)
        {

        }

        private void SupportPoints_BeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {

        }

        /// <summary>
        /// Needs DataContext to be a HeavyUnitLoadSupportPointsViewModel; the cast fails for any
        /// other object.
        /// </summary>
        private void EquipmentSize_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            ((HeavyUnitLoadSupportPointsViewModel)this.DataContext).UpdateEquipmentPoints();
        }
    }
}
