/*
 * Dialog that derives deck and waterplane areas from the hull form of the workspace's first
 * ShipData and shows them through bindings to its own properties. The constructor sets the
 * reference positions ZAdk, X02AftOfFP and XAftForeCastleDeck. GetFromHullForm then asks the
 * waterline area helper for Adk, Awp and Aw, computes Zf, and raises change notifications for
 * those four values. Edits to the position fields rerun that calculation. OK and Cancel close the
 * dialog through DialogResult, and exceptions are caught and written to the console.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using Math = System.Math;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for AreaFromHullformWindow.xaml
    /// </summary>
    public partial class AreaFromHullformWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        private readonly Model.ShipData _shipData;
        private readonly IWorkspaceService _workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        private readonly IGlobalGeometryAndRoomsService _globalGeometryAndRoomService = ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>();

        public DelegateCommand CreateOkCommand { get; set; }
        public DelegateCommand GetFromHullFormCommand { get; set; }
        public double X02AftOfFP { get; set; }

        public double ZAdk { get; set; }
        public double XAftForeCastleDeck { get; set; }
        public double Adk { get; set; }
        public bool UseAdk { get; set; } = true;
        public double Awp { get; set; }
        public bool UseAwp { get; set; } = true;
        public double Zf { get; set; }
        public bool UseZf { get; set; } = true;
        public double Aw { get; set; }
        public bool UseAw { get; set; } = true;

        public AreaFromHullformWindow()
        {
            try
            {
                // Only the first ShipData child is used; if there is none, the fields keep their
                // defaults and no areas are computed.
                _shipData =
                    (_workspaceService.CurrentWorkspace as PluginWorkspace).Children.OfType<ShipData.Plugin.Model.ShipData>().FirstOrDefault();

                InitializeComponent();

                DataContext = this;

                CreateOkCommand = new DelegateCommand(CreateOk, CanCreateOk);
                GetFromHullFormCommand = new DelegateCommand(GetFromHullForm, CanGetFromHullForm);
                if (_shipData != null)
                {
                    var waterlineAreaHelper = _globalGeometryAndRoomService.GetWaterlineAreaHelper();
                    // ZAdk is the highest hull Z at x equal to Lbp, and it is the reference height
                    // later used for Adk and Zf.
                    ZAdk = waterlineAreaHelper.GetMaxZAtXPos( _shipData.MainDimensions.Lbp.ValueInMeter);
                    // X02AftOfFP is Lbp minus 20 percent of L; for Lbp 200 m and L 190 m it is 200
                    // - 38 = 162 m.
                    X02AftOfFP = _shipData.MainDimensions.Lbp.ValueInMeter - _shipData.MainDimensions.L.ValueInMeter * 0.2;
                    var minXAtZPos = waterlineAreaHelper.GetMinXAtZPos(ZAdk);
                    // The larger of X02AftOfFP and the smallest hull x at height ZAdk is taken;
                    // with 162 and a hull minimum of 170 the result is 170.
                    XAftForeCastleDeck = Math.Max(X02AftOfFP, minXAtZPos);
                    // Called only after the three positions are set, because GetFromHullForm reads
                    // ZAdk and XAftForeCastleDeck.
                    GetFromHullForm();
                }

            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private bool CanCreateOk()
        {
            try
            {
                // Always returns true, so the OK command is never disabled.
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        private void CreateOk()
        {
            // Setting DialogResult closes a window shown with ShowDialog and makes ShowDialog
            // return true.
            DialogResult = true;
        }

        private void GetFromHullForm()
        {
            try
            {
                var waterlineAreaHelper = _globalGeometryAndRoomService.GetWaterlineAreaHelper();

                // X02AftOfFP is recomputed from the ship data on every call, but ZAdk and
                // XAftForeCastleDeck are used as they currently stand, so edited values feed into
                // Adk.
                X02AftOfFP = _shipData.MainDimensions.Lbp.ValueInMeter - _shipData.MainDimensions.L.ValueInMeter * 0.2;
                Adk = waterlineAreaHelper.GetUpperDeckWaterlineArea(X02AftOfFP, _shipData.MainDimensions.D.ValueInMeter, XAftForeCastleDeck, ZAdk);
                Awp = waterlineAreaHelper.GetWaterlineAreaForwardOf(X02AftOfFP, _shipData.MainDimensions.T.ValueInMeter);
                Aw = waterlineAreaHelper.GetWaterlineArea(_shipData.MainDimensions.T.ValueInMeter);
                // Zf is the height of ZAdk above the draught T; with ZAdk 25 m and T 12 m it is 13
                // m.
                Zf = ZAdk - _shipData.MainDimensions.T.ValueInMeter;

                // Only these four properties raise PropertyChanged; the position properties are
                // plain auto-properties and send no notification from here.
                NotifyPropertyChanged(nameof(Adk));
                NotifyPropertyChanged(nameof(Awp));
                NotifyPropertyChanged(nameof(Zf));
                NotifyPropertyChanged(nameof(Aw));
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
            }
        }

        private bool CanGetFromHullForm()
        {
            try
            {
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public void NotifyPropertyChanged(string propName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propName));
        }

        private void BtnCancel_OnClick(object sender, ActiproSoftware.Windows.Controls.Ribbon.Controls.ExecuteRoutedEventArgs e)
        {
            try
            {
                DialogResult = false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void EditXAdk_OnValueChangedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                // Recalculates all four areas from the current position values whenever the X
                // field reports a change.
                GetFromHullForm();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private void EditZAdk_OnValueChangedHandler(object sender, RoutedEventArgs e)
        {
            try
            {
                GetFromHullForm();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }
    }
}
