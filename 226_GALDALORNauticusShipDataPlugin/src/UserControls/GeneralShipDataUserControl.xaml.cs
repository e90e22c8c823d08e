/*
 * A panel of general ship data that binds to a ship data view model created with the control and
 * opens modal calculator dialogs whose results are written back into that model. Each button
 * handler opens its dialog through OpenDialogAtCursor and, only when the dialog returns true,
 * copies the dialog's values into the model. The writes are bracketed either by a data flow
 * suspension or by an undo transaction. Load-time rules and multi-user messages from the event
 * aggregator decide whether the deck-openings check box and the data grid can be edited.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using GALDALOR.Commons.DataFlow;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.ShipData.Plugin.Model.Enums;
using GALDALOR.Nauticus.ShipData.Plugin.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;
using OBBEBEX.Sigma.ApplicationCore;
using Application = System.Windows.Application;
using Button = ActiproSoftware.Windows.Controls.Ribbon.Controls.Button;
using UserControl = System.Windows.Controls.UserControl;

namespace GALDALOR.Nauticus.ShipData.Plugin.UserControls
{
    /// <summary>
    /// Interaction logic for GeneralShipDataUserControl.xaml
    /// </summary>
    public partial class GeneralShipDataUserControl : UserControl, IUserControl
    {
        /// <summary>
        /// Created with the control and set as DataContext in the constructor. UserControl_Loaded
        /// reads this field, while the button handlers read whatever DataContext holds when they
        /// run.
        /// </summary>
        private CombinedShipDataViewModel _combinedShipDataViewModel = new();
        /// <summary>
        /// Resolved when the control is constructed, so the service container must already be set
        /// up at that point.
        /// </summary>
        private readonly IUndoRedoService _undoRedoService = ServiceContainer.Current.Resolve<IUndoRedoService>();
        
        public GeneralShipDataUserControl()
        {
            this.InitializeComponent();

            var msgService = ServiceContainer.Current.Resolve<IEventAggregator>();
            // Multi-user messages can switch the data grid on or off at any time after
            // construction, independent of the state set in UserControl_Loaded.
            msgService.Subscribe<MultiUserMessage>(this.MultiUserMessage);

            this.DataContext = _combinedShipDataViewModel;
        }

        private void BtnLengthCalc_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                if (this.OpenDialogAtCursor(out LengthCalculatorWindow LcWindow))
                {
                    if (DataContext is CombinedShipDataViewModel csdvm)
                    {
                        // BeginSuspend and EndSuspend bracket the updates. EndSuspend runs in a
                        // finally block, so the data flow resumes even when an update throws.
                        DataFlowService.Service.BeginSuspend();
                        try
                        {
                            // Setting an empty expression first makes the next assignment differ
                            // from the current value, even when the new length text equals the old
                            // one. The written text is the number plus " m", for example 123.4
                            // becomes "123.4 m".
                            csdvm.CombinedShipData.MainDimensions.Lbp.Expression = "";
                            csdvm.CombinedShipData.MainDimensions.Lbp.Expression = LcWindow.TLbp.ToString() + " m";
                        }
                        finally
                        {
                            DataFlowService.Service.EndSuspend();
                        }

                        // The rule length is written after EndSuspend, so this write happens while
                        // the data flow is running, unlike the Lbp write above.
                        csdvm.CombinedShipData.MainDimensions.L.Expression = "";
                        csdvm.CombinedShipData.MainDimensions.L.Expression = LcWindow.RuleLength.ToString() + " m";
                    }
                }
            }
            catch (Exception exception)
            {
                // Failures are only written to the console, and nothing is shown to the user.
                Console.WriteLine(exception.Message);
            }
        }

        private void BtnCbCalc_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            // There is no try/catch here, so an exception from the dialog or the assignments
            // propagates to the caller after EndSuspend has run.
            if (this.OpenDialogAtCursor(out CbCalculatorWindow CBWindow))
            {
                if (DataContext is CombinedShipDataViewModel csdvm)
                {
                    DataFlowService.Service.BeginSuspend();
                    try
                    {
                        csdvm.CombinedShipData.MainDimensions.Cb = CBWindow.CalcCb;
                        csdvm.CombinedShipData.MainDimensions.Displacement = CBWindow.CalcDisplacement;
                    }
                    finally
                    {
                        DataFlowService.Service.EndSuspend();
                    }
                }
            }
        }

        private void BtnCbHSLCCalc_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            if (this.OpenDialogAtCursor(out CbHSLCCalculatorWindow CBWindow))
            {
                if (DataContext is CombinedShipDataViewModel csdvm)
                {
                    DataFlowService.Service.BeginSuspend();
                    try
                    {
                        csdvm.CombinedShipData.MainDimensions.CbHSLC = CBWindow.CalcCbHSLC;
                        csdvm.CombinedShipData.MainDimensions.DisplacementHSLC = CBWindow.CalcDisplacementHSLC;
                    }
                    finally
                    {
                        DataFlowService.Service.EndSuspend();
                    }
                }
            }
        }

        private void BtnAreaCalc_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                if (this.OpenDialogAtCursor(out AreaFromHullformWindow AreaWindow))
                {
                    if (DataContext is CombinedShipDataViewModel csdvm)
                    {
                        // Grouping the optional writes in one transaction lets them be undone as a
                        // single step. Only the values whose Use flag the dialog set are
                        // overwritten, and the rest keep their current values.
                        _undoRedoService.BeginUndoTransaction(string.Empty, null);

                        if (AreaWindow.UseAdk)
                        {
                            csdvm.CombinedShipData.FlareArea.ProjectedDeckArea = AreaWindow.Adk;
                        }
                        if (AreaWindow.UseAwp)
                        {
                            csdvm.CombinedShipData.FlareArea.AreaOfWaterplane = AreaWindow.Awp;
                        }
                        if (AreaWindow.UseAw)
                        {
                            csdvm.CombinedShipData.FlareArea.AreaOfWaterplaneAtTSC_Aw = AreaWindow.Aw;
                        }
                        if (AreaWindow.UseZf)
                        {
                            // Unlike the three area values, the deck distance is written through
                            // its ValueInMeter property instead of replacing the whole value.
                            csdvm.CombinedShipData.FlareArea.VertDistSummerLoadWLToDeck.ValueInMeter = AreaWindow.Zf;
                        }

                        _undoRedoService.EndUndoTransaction();
                    }
                }
            }
            catch (Exception exception)
            {
                // Cancelling discards whatever writes the transaction had collected before the
                // exception.
                _undoRedoService.CancelUndoTransaction();
                Console.WriteLine(exception.Message);
            }
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Each missing link in the model chain ends the method silently and leaves the
                // control states as they are.
                if (_combinedShipDataViewModel == null)
                    return;
                if (_combinedShipDataViewModel.CombinedShipData == null)
                    return;
                if (_combinedShipDataViewModel.CombinedShipData.ApplicableRules == null)
                    return;

                // The large-deck-openings option is offered for CSR-H, dry cargo except ore and X
                // carriers, no notation, container, RoRo, car carrier and offshore rules. For any
                // other rule set it is disabled and cleared, so a stale checked value cannot
                // remain.
                if (_combinedShipDataViewModel.CombinedShipData.ApplicableRules.IsCsrH ||
                    (_combinedShipDataViewModel.CombinedShipData.ApplicableRules.IsDryCargo &&
                     _combinedShipDataViewModel.CombinedShipData.ApplicableRules.DryCargo != DryCargoNotation.DC_OreCarrier &&
                     _combinedShipDataViewModel.CombinedShipData.ApplicableRules.DryCargo != DryCargoNotation.DC_XCarrier) ||
                    _combinedShipDataViewModel.CombinedShipData.ApplicableRules.IsNoNotation ||
                    _combinedShipDataViewModel.CombinedShipData.ApplicableRules.IsContainerCarrier ||
                    _combinedShipDataViewModel.CombinedShipData.ApplicableRules.IsRoRo ||
                    _combinedShipDataViewModel.CombinedShipData.ApplicableRules.IsCarCarrier ||
                    _combinedShipDataViewModel.CombinedShipData.ApplicableRules.IsObbeBexOffshore)
                {
                    this.chkLargeDeckOpenings.IsEnabled = true;
                }
                else
                {
                    this.chkLargeDeckOpenings.IsEnabled = false;
                    this.chkLargeDeckOpenings.IsChecked = false;
                }


                // The Cwp field is disabled only for the All_OT rule category. UpdateFields is
                // then called with the property name so the binding picks up the change in either
                // case.
                if (_combinedShipDataViewModel.CombinedShipData.MainDimensions.CsisShipData.RuleCategoryEnum == RuleCategories.All_OT)
                {
                    _combinedShipDataViewModel.CombinedShipData.MainDimensions.EnableCwp = false;
                }
                else
                {
                    _combinedShipDataViewModel.CombinedShipData.MainDimensions.EnableCwp = true;
                }
                _combinedShipDataViewModel.CombinedShipData.MainDimensions.UpdateFields(nameof(_combinedShipDataViewModel.CombinedShipData.MainDimensions.EnableCwp));

                // With multi-user enabled the grid is always read-only. With shared ship data it
                // is editable only while the workspace is checked out to the current user.
                // Otherwise its IsEnabled is left unchanged.
                if (PluginStorageService.IsMultiUserEnabled)
                {
                    this.generalShipDataGrid.IsEnabled = false;
                }
                else
                {
                    var workspace = ServiceContainer.Current.Resolve<IWorkspaceService>()
                        .CurrentWorkspace as PluginWorkspace;
                    if (workspace!.UseSharedShipDataAndLibraries)
                    {
                       if (workspace.IsCheckedOutToCurrentUser(out var _))
                        {
                            this.generalShipDataGrid.IsEnabled = true;
                        }
                        else
                        {
                            this.generalShipDataGrid.IsEnabled = false;
                        }
                    }
                }
            }
            catch (Exception e1)
            {
                // Any exception in the checks above, including one from MainDimensions, which is
                // not null-checked, is only logged to the console.
                Console.WriteLine(e1.Message);
            }
        }

        private void MultiUserMessage(MultiUserMessage message)
        {
            // check if the bulletin is for ShipData
            if (message.ItemGroup.Any(item => item is Model.ShipData))
            {
                // Only activation and deactivation change the grid. Other actions, and messages
                // whose item group holds no ShipData, are ignored.
                switch (message.Action)
                {
                    case EnumMultiUserAction.ActivateMultiUser:
                        this.generalShipDataGrid.IsEnabled = false;
                        break;

                    case EnumMultiUserAction.DeactivateMultiUser:
                        this.generalShipDataGrid.IsEnabled = true;
                        break;
                }
            }
        }

        private void BtnTorsionMomentCalc_OnClick(object sender, ExecuteRoutedEventArgs e)
        {
            try
            {
                if (this.OpenDialogAtCursor(out TorsionalMomentCalculator TorsionWindow))
                {
                    if (this.DataContext is CombinedShipDataViewModel csdvm)
                    {
                        // The moment is written with the data flow suspended. EndSuspend runs in
                        // a finally block, so the data flow resumes even when an exception occurs.
                        DataFlowService.Service.BeginSuspend();
                        try
                        {
                            var num = TorsionWindow.ContainersCount;
                            var weight = TorsionWindow.ContainerMass; // mass (tons)

                            // The total mass is the container count times the mass per container,
                            // for example 1000 × 14 = 14000 t.
                            var mass = num * weight;
                            var beam = csdvm.CombinedShipData.MainDimensions.B.ValueInMeter;

                            // The moment is 20 × B × √mass. For B = 32 m and a mass of 14000 t,
                            // √14000 ≈ 118.32, which gives 20 × 32 × 118.32 ≈ 75726.
                            var torsion = 20 * beam * Math.Sqrt(mass);

                            csdvm.CombinedShipData.ApplicableRules.MaxStaticTorsionalMoment =
                                torsion;
                        }
                        finally
                        {
                            DataFlowService.Service.EndSuspend();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception.Message);
            }
        }

        /// <summary>
        /// Opens a modal dialog of type T with its top-left corner at the mouse position and
        /// returns whether the dialog result was true. Callers read the dialog's properties only in
        /// that case.
        /// </summary>
        private Boolean OpenDialogAtCursor<T>(out T window) where T : Window
        {
            // The mouse position is measured relative to the main window and then converted to
            // screen coordinates for the Left and Top properties.
            var pos = Mouse.GetPosition(Application.Current.MainWindow);

            var loc = Application.Current.MainWindow.PointToScreen(pos);
            // An assumed 300×300 size is used to keep the dialog on screen, whatever the real size
            // of T is.
            new WpfScreens().MovePositionInside(ref loc, new Size(300, 300), true); // move window inside screen

            window = Activator.CreateInstance<T>();
            window.Left = loc.X;
            window.Top = loc.Y;
            // Setting the main window as owner keeps the dialog above it while the dialog is
            // shown.
            window.Owner = Application.Current.MainWindow;
            return (bool)window.ShowDialog();
        }
    }
}
