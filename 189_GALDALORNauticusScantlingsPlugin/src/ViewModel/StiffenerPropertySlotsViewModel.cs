/*
 * Shows and edits the aft and forward slot ids of the stiffeners currently selected in a
 * StiffenerPropertyViewModel, and opens a modal slot picker dialog. Both ids are kept in one
 * distribution string per stiffener: the first parsed id is aft and the last is forward. Each
 * setter writes every selected stiffener inside one undo transaction, raises change for both slot
 * properties and publishes a model modification through the owning view model. The dialog lists
 * the slots of the workspace's ship data, can unlock shared ship data so slots can be added, and
 * on OK assigns the chosen id through the same setters.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.Ribbon.Controls;
using StackPanel = System.Windows.Controls.StackPanel;
using Button = System.Windows.Controls.Button;
using EnumMultiUserAction = GALDALOR.Commons.Plugin.Messages.EnumMultiUserAction;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.Hull.CommonModels;
using GALDALOR.Nauticus.Libraries.Plugin.UserControls;
using GALDALOR.Nauticus.Libraries.Plugin.ViewModels;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class StiffenerPropertySlotsViewModel : Observable
    {
        private readonly StiffenerPropertyViewModel _stiffenerPropertyViewModel;
        private readonly IWorkspaceService _workspaceService;
        private readonly IUndoRedoService _undoRedoService;
        /// <summary>
        /// Taken from the global service container when the instance is built, not passed in like
        /// the other services.
        /// </summary>
        private readonly IEventAggregator _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();

        public StiffenerPropertySlotsViewModel(StiffenerPropertyViewModel stiffenerPropertyViewModel
            , IWorkspaceService workspaceService
            , IUndoRedoService undoRedoService)
        {
            _stiffenerPropertyViewModel = stiffenerPropertyViewModel;
            _workspaceService = workspaceService;
            _undoRedoService = undoRedoService;
            // The command is enabled only while a workspace service was supplied; its parameter
            // says which end, "Aft" or "Fwd", the dialog edits.
            OpenEditSlotsWindowCommand = new RelayCommand(OpenEditSlotsWindow, CanOpenEditSlotsWindow);
        }

        public ICommand OpenEditSlotsWindowCommand { get; }
        
        /// <summary>
        /// Read from the static Slots list on every get, so raising change for this property after
        /// the dialog makes bindings pick up slots added there.
        /// </summary>
        public List<KeyValuePair<int, string>> SlotsList
        {
            get { return Slots.SlotsSelectionList; }
        }

        /// <summary>
        /// Null means no stiffener is selected or the selected stiffeners disagree; -1 means the
        /// stiffener has no slot.
        /// </summary>
        public int? SlotAft
        {
            get
            {
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count == 0) return null;
                else if (_stiffenerPropertyViewModel.SelectedStiffeners.Count == 1) return GetAftSlot(_stiffenerPropertyViewModel.SelectedStiffeners[0]);

                else
                {
                    int slot = GetAftSlot(_stiffenerPropertyViewModel.SelectedStiffeners[0]);
                    // Example: aft ids 4, 4, 6 across three stiffeners give null, so a mixed
                    // selection shows no value.
                    if (_stiffenerPropertyViewModel.SelectedStiffeners.Any(s => GetAftSlot(s) != slot))  return null;

                    return slot;
                }
            }

            set
            {
                if (value == null) return;

                // One transaction groups the edits to all selected stiffeners, so a single undo
                // reverts the whole batch.
                _undoRedoService.BeginUndoTransaction(string.Empty);

                foreach (var ssfnr in _stiffenerPropertyViewModel.SelectedStiffeners)
                {
                    SetAftSlot(ssfnr, (int)value);
                }
                _undoRedoService.EndUndoTransaction();
                // Both properties are raised because SetAftSlot also fills the forward id when a
                // stiffener had none.
                RaisePropertyChanged(nameof(SlotAft));
                RaisePropertyChanged(nameof(SlotFwd));
                _stiffenerPropertyViewModel.PublishModelModified();
            }
        }

        /// <summary>
        /// False both for a mixed selection and for a stiffener without slots.
        /// </summary>
        public bool HasSlotAft => SlotAft != null && SlotAft != -1;

        

        public int? SlotFwd
        {
            get
            {
                // Same rules as SlotAft; an empty selection falls through to the final null.
                if (_stiffenerPropertyViewModel.SelectedStiffeners.Count == 1) return GetFwdSlot(_stiffenerPropertyViewModel.SelectedStiffeners[0]);
                else if (_stiffenerPropertyViewModel.SelectedStiffeners.Count > 1)
                {
                    int slot = GetFwdSlot(_stiffenerPropertyViewModel.SelectedStiffeners[0]);
                    if (_stiffenerPropertyViewModel.SelectedStiffeners.Any(s => GetFwdSlot(s) != slot)) return null;
                    return slot;
                }
                return null;
            }

            set
            {
                if (value == null) return;

                _undoRedoService.BeginUndoTransaction(string.Empty);

                foreach (var ssfnr in _stiffenerPropertyViewModel.SelectedStiffeners)
                {
                    SetFwdSlot(ssfnr, (int)value);
                }
                _undoRedoService.EndUndoTransaction();
                // Raises SlotAft too, since SetFwdSlot fills the aft id when a stiffener had none.
                RaisePropertyChanged(nameof(SlotFwd));
                RaisePropertyChanged(nameof(SlotAft));
                _stiffenerPropertyViewModel.PublishModelModified();
            }
        }

        public bool HasSlotFwd => SlotFwd != null && SlotFwd != -1;

        

       

        /// <summary>
        /// Parses the distribution string and takes its first id; an empty result gives -1.
        /// </summary>
        private static int GetAftSlot(Stiffener stiffener)
        {
            var ids = EndConnectionDistribution.GetEndConIdArray(stiffener.Connections.Value.SlotsAndLugsDistributionString);
            return ids.Count <= 0 ? -1 : ids.First();
        }

        private void CrossSecionChanged()
        {
            Stiffener stiffener = _stiffenerPropertyViewModel.SelectedStiffeners[0];
            if (stiffener != null)
            {
                CrossSectionPart pa = stiffener.Panel.StructuralPart as CrossSectionPart;
                _eventAggregator.Publish(new CrossSectionChanged(CrossSectionChangeAction.Updated, CrossSectionChangeMode.Update, pa));
            }
        }

        private static int GetFwdSlot(Stiffener stiffener)
        {
            var ids = EndConnectionDistribution.GetEndConIdArray(stiffener.Connections.Value.SlotsAndLugsDistributionString);
            // With a single id, first and last are the same, so aft and forward both report it.
            return ids.Count <= 0 ? -1 : ids.Last();
        }

        /// <summary>
        /// Keeps the existing forward id; when there is none, the new id is used for both ends,
        /// e.g. an empty string set to aft 5 becomes "5".
        /// </summary>
        private void SetAftSlot(Stiffener stiffener, int aftId)
        {
            int fwd = GetFwdSlot(stiffener);
            SetSlots(stiffener, aftId, (fwd < 0 ? aftId : fwd));
        }

        /// <summary>
        /// Keeps the existing aft id, or uses the new id for both ends when the stiffener has none.
        /// </summary>
        private void SetFwdSlot(Stiffener stiffener, int fwdId)
        {
            int aft = GetAftSlot(stiffener);
            SetSlots(stiffener, (aft < 0 ? fwdId : aft), fwdId);
        }

        /// <summary>
        /// A negative id on either end clears the string; equal ids are stored once, e.g. (7, 7)
        /// gives "7", while (3, 7) gives "3 7".
        /// </summary>
        private void SetSlots(Stiffener stiffener, int aftId, int fwdId)
        {
            if (aftId < 0 || fwdId < 0)
            {
                stiffener.Connections.Value.SlotsAndLugsDistributionString = string.Empty;
            }
            else
            {
                stiffener.Connections.Value.SlotsAndLugsDistributionString = aftId == fwdId ? aftId.ToString(CultureInfo.InvariantCulture) : aftId + " " + fwdId;
            }
        }

        private bool CanOpenEditSlotsWindow(object parameter)
        {
            return _workspaceService != null;
        }

        /// <summary>
        /// Static, so the filter typed in the dialog is kept across openings and across every
        /// instance of this view model.
        /// </summary>
        public static string SlotFilterString { get; set; }

        /// <summary>
        /// Open the Edit Slots dialog.
        /// </summary>
        /// <param name="parameter">When called from the Aft property, it is "Aft". For the Fwd property, it is "Fwd". </param>
        public void OpenEditSlotsWindow(object parameter)
        {
            var workspace = (PluginWorkspace)_workspaceService?.CurrentWorkspace;
            var shipDataPlugin = workspace?.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
            // The first ShipData child of the current workspace supplies the slots; without it or
            // its end connections no dialog opens.
            if (shipDataPlugin?.EndConnections == null) return;

            var canAddSlot = true;
            var workspacex = _workspaceService.CurrentWorkspace as PluginWorkspace;

            // With shared ship data, slots may be added only while the ship data is checked out to
            // the current user.
            if (workspacex.UseSharedShipDataAndLibraries)
            {
                if (!workspacex.IsCheckedOutToCurrentUser(shipDataPlugin, out string userId))
                    canAddSlot = false;
            }

            var ctrl = new SlotsControl(null);
            var vm = new SlotsViewModel();
            ctrl.DataContext = vm;
            // Loads the ship data's slots into the dialog's view model, then restores the saved
            // filter.
            vm.SelectionChanged(new SelectionChanged { Selected = shipDataPlugin.Slots });
            ctrl.ShowFilter();
            vm.Slots.Filter = SlotFilterString;
            Thickness margin = new Thickness(0, 3, 10, 5);

            Window win = new Window { WindowStyle = WindowStyle.ToolWindow, Height = 600, Width = 800, Owner = Application.Current.MainWindow, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            win.Owner = Application.Current.MainWindow;

            StackPanel wrapperPanel = new StackPanel { HorizontalAlignment = HorizontalAlignment.Right, Orientation = Orientation.Horizontal };
            // The button row is docked to the bottom; the control is added as the last child and
            // takes the remaining space.
            DockPanel mainpanel = new DockPanel();

            DockPanel.SetDock(wrapperPanel, Dock.Bottom);

            var btnCancel = new Button() { Content = "Cancel", IsCancel = true, Width = 100, Margin = margin };
            // IsCancel also lets Escape close the dialog, which leaves the result not true.
            btnCancel.Click += delegate (object c, RoutedEventArgs e) { win.Close(); return; };

            var btnOk = new Button() { Content = "OK", Width = 100, Margin = margin };
            // Setting DialogResult on a window shown with ShowDialog closes it and makes
            // ShowDialog return true.
            btnOk.Click += delegate (object c, RoutedEventArgs e) { win.DialogResult = true; return; };

            var btnAdd = new Button() { Content = "Add", Width = 100, Margin = margin, IsEnabled = canAddSlot };
            // Passes the click to the control's own add handler; the button stays disabled until
            // adding is allowed.
            btnAdd.Click += delegate (object c, RoutedEventArgs e) { ctrl.BtnAdd_OnClick(this, null); return; };

            if (!canAddSlot)
            {
                var btnUnlock = new Button() { Content = "Unlock shared data", Margin = margin, ToolTip = "Unlock shared ship data to enable modification of shear connections." };
                btnUnlock.Click += delegate (object c, RoutedEventArgs e)
                {
                    string msg;
                    // Unlocking stops with a message when the workspace refuses it, or when the
                    // ship data is not among the items that were unlocked.
                    if (!workspacex.CanUnlockSharedShipData(out msg))
                    {
                        MessageBox.Show(win, $"Can't edit shear connections.\n{msg}", "Shared ship data");
                        return;
                    }
                    List<IWorkspaceItem> unlocked = workspacex.UnlockSharedShipData();
                    if (!unlocked.Contains(shipDataPlugin))
                    {
                        MessageBox.Show(win, $"Could not unlock shear connections.", "Shared ship data");
                        return;
                    }
                    // After a successful unlock the control becomes editable and Add is enabled
                    // without reopening the dialog.
                    ctrl.SetReadOnly(false);
                    btnUnlock.IsEnabled = false;
                    btnAdd.IsEnabled = true;
                    // Tells other listeners which items are now checked out.
                    ServiceContainer.Current.Resolve<IEventAggregator>().Publish(new MultiUserMessage() { Action = EnumMultiUserAction.CheckedOut, ItemGroup = unlocked });
                };
                wrapperPanel.Children.Add(btnUnlock);
            }

            mainpanel.Children.Add(wrapperPanel);
            mainpanel.Children.Add(ctrl);

            wrapperPanel.Children.Add(btnAdd);

            wrapperPanel.Children.Add(btnOk);
            wrapperPanel.Children.Add(btnCancel);


            win.Content = mainpanel;

            // Preselects the current id of the edited end; a mixed selection gives null and
            // preselects nothing.
            if (parameter as string == "Aft")
            {
                var id = SlotAft;
                if (id != null) ctrl.SelectedIdOnLoaded = (int) id;
            }
            else if (parameter as string == "Fwd")
            {
                var id = SlotFwd;
                if (id != null) ctrl.SelectedIdOnLoaded = (int) id;
            }

            bool? res = win.ShowDialog();

            // The filter and the slot list are refreshed whatever the dialog result, because slots
            // may have been added before Cancel.
            SlotFilterString = vm.Slots.Filter;
            RaisePropertyChanged(nameof(SlotsList));

            if (res == true)
            {
                int? id = ctrl.GetSelected();

                if (id != null)
                {
                    // Assigns through the property setter, so the change gets its undo
                    // transaction, change notifications and model publication.
                    if (parameter as string == "Aft") SlotAft = id;
                    else if (parameter as string == "Fwd") SlotFwd = id;
                }
            }
        }
    }
}
