/*
 * Code-behind for the iterate view, acting on an IterateEPPViewModel DataContext; both handlers do
 * nothing when the DataContext is another type. One handler opens a filtered profile list near the
 * mouse and writes the chosen profile back to the view model. The other copies the view model's
 * fields into an IterateSingleMember request, publishes IterateSaveOpenLeafMessage, and then runs
 * either transverse bulkhead or cross-section jobs, depending on the workspace's current item.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.Messages;
using GALDALOR.Nauticus.CrossSectionAnalysesPlugin.ViewModel;
using GALDALOR.Nauticus.Scantlings.Plugin.Views;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.RuleCalculations;
using GALDALOR.Commons.Plugin.Interfaces;
using OBBEBEX.ShipRules.PanelCalcComponent;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Nauticus.CrossSectionAnalysesPlugin.View
{
    public partial class IterateEPP : UserControl
    {
        public IterateEPP()
        {
            InitializeComponent();
        }
        private void ButtonFilteredProfiles_Click(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as IterateEPPViewModel;
            if (vm != null)
            {
                // Find position and size for dialog
                var pos = Mouse.GetPosition(Application.Current.MainWindow);
                var posOnScreen = Application.Current.MainWindow.PointToScreen(pos);
                WpfScreen wpfScreen = WpfScreen.GetScreenFrom(posOnScreen);

                // The dialog's left edge sits 300 units left of the cursor, clamped at 0: a cursor
                // at X=900 gives 600, while X=200 gives 0.
                var left = posOnScreen.X >= 300 ? posOnScreen.X - 300 : 0;
                var top = posOnScreen.Y + 10;

                // The dialog is taken as 500 high. If it would run past the screen bottom it is
                // moved up: with a bottom of 1080 and top=700, 700+500 > 1080, so top becomes 580.
                if (top + 500 > wpfScreen.DeviceBounds.Bottom)
                    top = wpfScreen.DeviceBounds.Bottom - 500;


                var dlg = new FileredProfileListDialog
                {
                    Owner = Application.Current.MainWindow,
                    Background = Application.Current.MainWindow.Background,
                    WindowStartupLocation = WindowStartupLocation.Manual,
                    Top = top,
                    Left = left,
                    List = vm.ProfileShortList,
                    SelectedItem = vm.SelectedProfile
                };

                // Only a true result updates the selection; a cancelled or closed dialog keeps the
                // previous profile.
                if (dlg.ShowDialog() == true)
                    vm.SelectedProfile = dlg.SelectedItem;
            }
        }

        private void OnCalc(object sender, RoutedEventArgs e)
        {
            var vm = DataContext as IterateEPPViewModel;
            if (vm == null)
                return;
            var ise = new OBBEBEX.ShipRules.PanelCalcComponent.IterateSingleMember
            {
                Panel = vm.PanelId,
                PanelScriptId = vm.PanelScriptId,
                Plate = vm.PlateId,
                ElementScriptId = vm.StiffenerScriptId,
                ElementId = vm.EPPId,
                YieldStress = vm.YieldStress,
                ShortSide = vm.ShortSide,
                LongSide = vm.LongSide,
                EffectiveBendingSpan = vm.BendingSpan,
                EffectiveShearSpan = vm.ShearSpan,
                Profile = vm.SelectedProfile,
                IterateEPP = vm.IsEPP,
                IterateStiffener = vm.IsStiffener,
                IterateTrvStiffener = vm.IsTrvStiffener
            };

            var ea = ServiceContainer.Current.Resolve<IEventAggregator>();
            // The save message is published before any job is started.
            ea.Publish(new IterateSaveOpenLeafMessage());
            // The as cast yields null when the provider is another type, and the ?. calls below
            // then run nothing.
            var ci = ServiceContainer.Current.Resolve<IRunAnalysesCommandProvider>() as RuleCalculationsInprocService;

            var pws = PluginWorkspace.CurrentInstance();
            ITransverseBulkheadPart tbp;
            // A transverse bulkhead part is checked first, and the cross-section check runs only
            // when the current item is not one. If it is neither, no job runs.
            if ((tbp = pws.CurrentItem as ITransverseBulkheadPart) != null)
                ci?.RunTransverseBulkheadAnalysesJobs(tbp, ise);
            else if (pws.CurrentItemIsCrossSectionCalculation(out var csp))
                ci?.RunCrossSectionAnalysesJobs(csp, ise);
        }
    }
}
