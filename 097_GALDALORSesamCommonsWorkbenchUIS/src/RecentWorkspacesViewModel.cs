/*
 * Adds an "open workspace" action to the inherited recent-workspaces view model. The context menu
 * puts that entry first and appends the base entries after it. Opening a workspace asks the
 * workspace service for the current workspace and skips reopening when the selected path is
 * already open. In both cases it then asks the application menu to close.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.PresentationCore;
using GALDALOR.Sesam.Commons.PresentationCore.Actipro;
using ModifierKeys = System.Windows.Input.ModifierKeys;

namespace GALDALOR.Sesam.Commons.Workbench.UI.Shell
{
    public class RecentWorkspacesViewModel : PresentationCore.Actipro.RecentWorkspacesViewModel
    {
        private readonly IPresentationWorkspaceService presentationWorkspaceService;
        private readonly IWorkspaceService workspaceService;

        #region Constructors

        public RecentWorkspacesViewModel(ILocalizationService localizationService, IPresentationWorkspaceService presentationWorkspaceService, IWorkspaceService workspaceService, IRecentWorkspacesService recentWorkspacesService, IEventAggregator eventAggregator)
            : base(localizationService, recentWorkspacesService, eventAggregator)
        {
            this.presentationWorkspaceService = presentationWorkspaceService;
            this.workspaceService = workspaceService;
        }

        #endregion Constructors

        #region Properties

        public ICommand OpenWorkspaceCommand
        {
            get
            {
                // The command is created on first access and cached in the field, so every later
                // get returns the same instance.
                return openWorkspaceCommand ?? (openWorkspaceCommand = new DelegateCommand<RecentWorkspaceItemViewModel>(OpenWorkspace));
            }
        }

        #endregion Properties

        #region Methods

        protected override IList<MenuItemViewModel> CreateContextMenuItems()
        {
            // This parent item only serves as a container; its Items collection becomes the
            // returned list.
            MenuItemViewModel menuItem = new MenuItemViewModel(this, this, null);
            string openWorkspace = LocalizationService.GetString(LocalizationKeys.OpenWorkspace, typeof(RecentWorkspacesViewModel));
            MenuItemViewModel openWorkspaceMenuItem = menuItem.Add(openWorkspace, OpenWorkspaceCommand, Key.None, ModifierKeys.None, false, false, false);
            // The parameter is the item selected when the menu is built, so later selection
            // changes don't reach this entry.
            openWorkspaceMenuItem.CommandParameter = SelectedItem;

            IList<MenuItemViewModel> baseContextMenu = base.CreateContextMenuItems();
            foreach (MenuItemViewModel menuItemViewModel in baseContextMenu)
            {
                menuItem.Items.Add(menuItemViewModel);
            }

            // The open entry comes first, followed by the base entries in their original order.
            return menuItem.Items;
        }

        private void OpenWorkspace(RecentWorkspaceItemViewModel itemViewModel)
        {
            IWorkspace currentWorkspace = workspaceService.GetCurrentWorkspace();
            // The path comparison ignores case, so "C:\A.ws" and "c:\a.ws" count as the same file
            // and Open is skipped.
            if (currentWorkspace == null || !currentWorkspace.GetFileName().Equals(itemViewModel.FullPath, StringComparison.OrdinalIgnoreCase))
            {
                presentationWorkspaceService.Open(itemViewModel.FullPath);
            }

            // This is published whether or not a workspace was opened.
            EventAggregator.Publish(new RequestCloseApplicationMenuMessage());
        }

        #endregion Methods

        #region Private members

        #region Localization Keys

        /// <summary>
        /// The member name serves as the lookup key, resolved together with this class's type.
        /// </summary>
        private enum LocalizationKeys
        {
            OpenWorkspace
        }

        #endregion Localization Keys

        #region Fields

        private ICommand openWorkspaceCommand;

        #endregion Fields

        #endregion Private members
    }
}
