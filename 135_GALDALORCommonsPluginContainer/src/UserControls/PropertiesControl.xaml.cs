/*
 * Shows a property editor for the current workspace selection by listening to SelectionChanged and
 * WorkspaceChanged messages. On each selection change it works out the selection's type. It keeps
 * the displayed editor when that editor's Tag holds the same type; otherwise it asks
 * ComponentsHelper for a new UserControl and tags it with the type. Content is cleared when the
 * selection is empty or has no type, when no editor exists for the type, or when the workspace is
 * cleared or its model removed.
 */
using System.Linq;
using System.Windows;
using System.Xaml;
using System.Windows.Controls;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.Plugin.Container.Helpers;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Helpers;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Commons.Plugin.Container.UserControls {
  /// <summary>
  /// Interaction logic for PropertiesControl.xaml
  /// </summary>

    public partial class PropertiesControl
    {

        /// <summary>
        /// Stays null when no service container exists, which makes workspace and selectionContext
        /// null, so every selection change clears the content.
        /// </summary>
        private readonly IWorkspaceService workspaceService;

        private PluginWorkspace workspace => workspaceService?.CurrentWorkspace as PluginWorkspace;

        private SelectionContext selectionContext => workspace?.SelectionContext;
        

        public PropertiesControl() {
     
            InitializeComponent();
            if (ServiceContainer.Current == null) return;
            var eventAgg = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (eventAgg != null) {
                eventAgg.Subscribe<SelectionChanged>(SelectionChanged);
                eventAgg.Subscribe<WorkspaceChanged>(WorkspaceChanged);
            }
            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();
        }

        private void SelectionChanged(SelectionChanged selectionChanged) {

        // Passing this check guarantees that workspace.SelectionContext below is non-null.
        if (selectionContext == null || !selectionContext.SelectedObjects.Any()) {
            SetContentNull();
            return;
        }
        var type = SelectionHelper.GetTypeInSelection(workspace.SelectionContext);
        if (type == null) {
            SetContentNull();
            return;
        }
        // check if content is current. Not need if equal types.
        var uc = Content as UserControl;
        // The displayed editor already matches this type, so the existing instance is kept rather
        // than replaced.
        if (uc?.Tag != null && (System.Type)uc.Tag == type) {
        }
        else {
          if (ComponentsHelper.GetPropertyControl(type) is UserControl propControl) {
            propControl.Tag = type;
            Content = propControl;
          }
          else {
            SetContentNull();
          }
        }

      }

      private void SetContentNull() =>  Content = null;

      private void WorkspaceChanged(WorkspaceChanged workspaceChanged) {
        // here we recieve event when workspace cleared
        if (workspaceChanged.Action == WorkspaceChangeAction.Clear) {
          Content = null;
        }
        // for instance, when removed hull, we will not recieve event SelectionChanged until next selection changed.
        if (workspaceChanged.Action == WorkspaceChangeAction.ChildrenRemoved &&
            workspaceChanged.ChangeInfo == ChangeIncidents.ModelCleared &&
            workspaceChanged.ItemsRemoved != null && workspaceChanged.ItemsRemoved.Any()) {
          Content = null;
        }

      }
  }

}
