/*
 * Supplies a view with a list of recent workspaces, icons, and a context menu for the current
 * selection. The list is loaded from IRecentWorkspacesService at construction and rebuilt from the
 * service whenever a RecentWorkspacesChangedMessage arrives through the event aggregator. Pin
 * toggling and removal are sent back to the service as RecentWorkspaceItem records rather than
 * editing the list directly. SelectedItem drives the context menu, and the menu's commands receive
 * the selected item as their parameter.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class RecentWorkspacesViewModel : ViewModelBase
    {
        protected readonly IEventAggregator EventAggregator;
        protected readonly IRecentWorkspacesService RecentWorkspacesService;

        /// <summary>
        /// Its whole contents are replaced by ReplaceRange on load and on each change message.
        /// </summary>
        private readonly ObservableList<RecentWorkspaceItemViewModel> recentWorkspaces =
            new ObservableList<RecentWorkspaceItemViewModel>();

        private ICommand removeWorkspaceCommand;
        private RecentWorkspaceItemViewModel selectedItem;
        private ICommand togglePinStatusCommand;

        public RecentWorkspacesViewModel(ILocalizationService localizationService,
                                         IRecentWorkspacesService recentWorkspacesService,
                                         IEventAggregator eventAggregator)
            : base(localizationService)
        {
            RecentWorkspacesService = recentWorkspacesService;
            EventAggregator = eventAggregator;
            IEnumerable<RecentWorkspaceItemViewModel> filtered =
                RecentWorkspacesService.GetRecentWorkspaceItems(false)
                                       .Select(x => new RecentWorkspaceItemViewModel(x));
            recentWorkspaces.ReplaceRange(filtered);
            // The subscription is made after the first load, so only later messages trigger a
            // reload.
            eventAggregator.Subscribe<RecentWorkspacesChangedMessage>(HandleRecentWorkspacesChanged);
        }

        //- Properties -------------------------------------------------------------

        public IList<MenuItemViewModel> ContextMenuItems
        {
            // Built on every read so the pin or unpin text follows the current selection;
            // SelectedItem must be set before this is read, and announces it when it changes.
            get { return CreateContextMenuItems(); }
        }

        public virtual ImageSource PinnedIcon
        {
            // The icons are looked up by key in this class's assembly on each read. The properties
            // are virtual so a subclass can supply other images.
            get { return IconProvider.GetIcon(typeof(RecentWorkspacesViewModel).Assembly, "Pinned"); }
        }

        public ObservableCollection<RecentWorkspaceItemViewModel> RecentWorkspaces
        {
            get { return recentWorkspaces; }
        }

        public ICommand RemoveWorkspaceCommand
        {
            get
            {
                // Created on first read and cached, so bindings see the same command instance
                // every time.
                return removeWorkspaceCommand
                       ?? (removeWorkspaceCommand
                           = new DelegateCommand<RecentWorkspaceItemViewModel>(RemoveWorkspace));
            }
        }

        public RecentWorkspaceItemViewModel SelectedItem
        {
            get { return selectedItem; }
            // ContextMenuItems is raised only when SetValue reports a change, because the menu's
            // pin text depends on the selected item.
            set { if (SetValue(ref selectedItem, value, () => SelectedItem)) RaisePropertyChanged(() => ContextMenuItems); }
        }

        public bool ShowSeparator
        {
            get
            {
                // True only when pinned and unpinned entries are both present. Two pinned and one
                // unpinned gives true; an all-pinned or empty list gives false.
                return recentWorkspaces.Any(x => x.IsPinned) && recentWorkspaces.Any(x => !x.IsPinned);
            }
        }

        public ICommand TogglePinStatusCommand
        {
            get
            {
                return togglePinStatusCommand
                       ?? (togglePinStatusCommand
                           = new DelegateCommand<RecentWorkspaceItemViewModel>(TogglePinStatus));
            }
        }

        public virtual ImageSource UnpinnedIcon
        {
            get { return IconProvider.GetIcon(typeof(RecentWorkspacesViewModel).Assembly, "Unpinned"); }
        }

        public virtual ImageSource WorkspaceIcon
        {
            get { return IconProvider.GetIcon(typeof(RecentWorkspacesViewModel).Assembly, "RecentWorkspace"); }
        }

        protected virtual IList<MenuItemViewModel> CreateContextMenuItems()
        {
            // The parent menu item serves as a container; only its Items are returned, with the
            // pin entry first and the remove entry second.
            var list = new MenuItemViewModel(this, this, null);

            // The text follows the item's current state: a pinned item shows the unpin text and an
            // unpinned item the pin text.
            string pinCommandText = LocalizationService.GetString(SelectedItem.IsPinned ? LocalizationKeys.UnpinFromList : LocalizationKeys.PinToList,
                                                                  typeof(RecentWorkspacesViewModel));
            MenuItemViewModel pinCommand = list.Add(pinCommandText, TogglePinStatusCommand, localized: false);
            pinCommand.CommandParameter = SelectedItem;

            string removeCommandText = LocalizationService.GetString(LocalizationKeys.RemoveFromList, typeof(RecentWorkspacesViewModel));
            MenuItemViewModel removeCommand = list.Add(removeCommandText, RemoveWorkspaceCommand, localized: false);
            removeCommand.CommandParameter = SelectedItem;
            return list.Items;
        }

        /// <summary>
        /// Only FullPath, IsPinned and LastOpenedTime are copied; folder and name are not part of
        /// the record sent to the service.
        /// </summary>
        private static RecentWorkspaceItem GetRecentWorkspaceItem(RecentWorkspaceItemViewModel itemViewModel)
        {
            return new RecentWorkspaceItem
            {
                FullPath = itemViewModel.FullPath,
                IsPinned = itemViewModel.IsPinned,
                LastOpenedTime = itemViewModel.LastOpenedTime
            };
        }

        private void HandleRecentWorkspacesChanged(RecentWorkspacesChangedMessage msg)
        {
            // New item view models replace the old ones. ShowSeparator is raised because the mix
            // of pinned and unpinned entries may have changed.
            IEnumerable<RecentWorkspaceItemViewModel> filtered =
                RecentWorkspacesService.GetRecentWorkspaceItems(false)
                                       .Select(x => new RecentWorkspaceItemViewModel(x));
            recentWorkspaces.ReplaceRange(filtered);
            RaisePropertyChanged(() => ShowSeparator);
        }

        private void RemoveWorkspace(RecentWorkspaceItemViewModel itemViewModel)
        {
            // The displayed list is not edited here; it changes only when the service's change
            // message is handled.
            RecentWorkspacesService.RemoveRecentWorkspaceItem(GetRecentWorkspaceItem(itemViewModel));
            SelectedItem = null;
        }

        private void TogglePinStatus(RecentWorkspaceItemViewModel itemViewModel)
        {
            // The flag is flipped on the view model first, so the record sent to the service
            // carries the new state.
            itemViewModel.IsPinned = !itemViewModel.IsPinned;
            RecentWorkspacesService.AddOrUpdateRecentWorkspaceItem(GetRecentWorkspaceItem(itemViewModel));
            SelectedItem = itemViewModel;
        }

        //- Private Types ----------------------------------------------------------

        private enum LocalizationKeys
        {
            UnpinFromList,
            PinToList,
            RemoveFromList
        }
    }
}
