/*
 * Tracks the single selected object in the current workspace, resolves it to a Panel and shows
 * that panel's name and its bending and shear effectiveness in a property grid. The constructor
 * subscribes to selection and workspace messages. SelectionChanged maps the selection to a panel
 * in several ways: a direct Panel, a UV segment's parent panel, a general panel's node surface or
 * a node surface's scantlings panel, with a Panel ancestor as the fallback. SetPanel stores the
 * result and notifies the grid. WorkspaceChanged clears the panel when a workspace is removed,
 * when a part is renamed, or when a deletion leaves the panel without a structural part. The Part
 * override gives the base class the panel's cross-section part.
 */
using System.Windows;
using System.ComponentModel;

using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.ViewModels;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.Plugin.Messages;
using System.Collections.Generic;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Properties of the selected panel
    /// </summary>
    public class ReferenceSurfacePropertiesViewModel : CrossSectionPluginViewModelBase
    {
        private Panel _panel = null;
        /// <summary>
        /// Resolved once in the constructor and read on every selection change.
        /// </summary>
        private readonly IWorkspaceService workspaceService = null;
        #region Constructor
        public ReferenceSurfacePropertiesViewModel()
        {
            var eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            workspaceService = ServiceContainer.Current.Resolve<IWorkspaceService>();

            // Without an event aggregator no messages arrive, so no panel is ever set.
            if (eventAggregator == null) return;

            eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
            eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
        }
        #endregion

        #region Overrides
        protected override Model.CrossSectionPart Part
        {
            get
            {
                // Null when no panel is selected or when the panel's structural part is not a
                // CrossSectionPart.
                return _panel?.StructuralPart as CrossSectionPart;
            }
        }
        #endregion
        #region Event Handlers
        private void WorkspaceChanged(WorkspaceChanged wrkCh)
        {
            // Removal and part renaming clear the panel whichever part was affected.
            if (wrkCh.Action == WorkspaceChangeAction.Removed || wrkCh.Action == WorkspaceChangeAction.PartRenamed)
            {
                SetPanel(null);
            }
            else if (wrkCh.ChangeInfo == ChangeIncidents.Deleted)
            {
                // After a deletion the panel is cleared only if its own structural part has become
                // null.
                if (_panel != null && _panel.StructuralPart == null)
                {
                    SetPanel(null);
                }
            }
        }
        private void SelectionChanged(SelectionChanged selMessage)
        {
            // The selection is read from the workspace's selection context, not from the message.
            var plWorkspace = workspaceService.CurrentWorkspace as PluginWorkspace;
            var selContex = plWorkspace?.SelectionContext;
            if (selContex == null) return;
            // No selection, or more than one selected object, leaves the current panel unchanged.
            if (selContex.SelectedObjects.Count != 1) return;
            var selected = selContex.SelectedObjects[0];
            var panel = selected as Panel;
            var limitPanel = selected as GeneralPanel;
            var uvSegment = selected as UVSegment;
            var nodeSurface = selected as GeneralPanel3DBase;
            // Resolution runs in order, and later steps override the direct Panel cast. Example: a
            // selected UVSegment gives its ParentPanel, then that panel's NodeSurface, then the
            // node surface's scantlings panel.
            if (limitPanel == null && uvSegment != null)
            {
                limitPanel = uvSegment.ParentPanel;
            }
            if (limitPanel != null)
            {
                nodeSurface = limitPanel.NodeSurface;
            }
            if (nodeSurface != null)
            {
                panel = nodeSurface.GetScantlingsPanel();
            }
            // Fallback: the shared helper searches the object and its ancestors for a Panel and
            // writes it to panel.
            if (panel == null)
            {
                IRelationalObject irel = selected as IRelationalObject;
                if (irel != null)
                {
                    ParentControlSubItemViewModelBase.ObjectOrAncestorIsOfType(irel, out panel);
                }
            }
            // A null panel here clears the grid.
            SetPanel(panel);
        }

        private void SetPanel(Panel panel)
        {
            // Reselecting the same panel raises no notifications.
            if (_panel == panel) return;

            _panel = panel;
            // The notification names must match the property names below.
            RaisePropertyChanged("PanelName");
            RaisePropertyChanged("BendingEfficiency");
            RaisePropertyChanged("ShearEfficiency");
        }
        #endregion
        #region Properties
        [System.ComponentModel.Category("General")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description("Panel name")]
        [System.ComponentModel.ReadOnly(false)]
        [System.ComponentModel.DisplayName("Name")]
        public string PanelName
        {
            get
            {
                if (_panel != null) return _panel.Name;
                // Null name when no panel is selected.
                return null;
            }
            set
            {
                if (_panel != null) _panel.Name = value;
            }
        }
        [System.ComponentModel.Category("Effectiveness")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description(
        "Default bending effectiveness in percent. Can be overridden for plate.")]
        [System.ComponentModel.ReadOnly(false)]
        [System.ComponentModel.DisplayName("Bending [%]")]
        public double BendingEfficiency
        {
            get
            {
                if (_panel != null) return _panel.BendingEfficiency;
                // -1 is returned without a panel; it lies outside the 0 to 100 range the setter
                // accepts.
                return -1;
            }
            set
            {
                // Out-of-range input is rejected with a message box and the panel keeps its value.
                // For example, 120 is refused, while 0 and 100 are accepted.
                if (value > 100 || value < 0)
                {
                    MessageBox.Show("A number from 0 to 100 is required.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                // The setter does nothing when no panel is selected.
                if (_panel == null) return;
                _panel.BendingEfficiency = value;
                RaisePropertyChanged("BendingEfficiency");
            }
        }
        [System.ComponentModel.Category("Effectiveness")]
        [System.ComponentModel.DefaultValue("")]
        [System.ComponentModel.Description(
        "Shear effectiveness in percent. Can be overridden for plate.")]
        [System.ComponentModel.ReadOnly(false)]
        [System.ComponentModel.DisplayName("Shear [%]")]
        public double ShearEfficiency
        {
            get
            {
                if (_panel != null) return _panel.ShearEfficiency;
                return -1;
            }
            set
            {
                // The same 0 to 100 check as bending; a rejected value never reaches the panel.
                if (value > 100 || value < 0)
                {
                    MessageBox.Show("A number from 0 to 100 is required.", "Information", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                if (_panel == null) return;
                _panel.ShearEfficiency = value;
                RaisePropertyChanged("ShearEfficiency");
            }
        }
        #endregion

        /// <summary>
        /// Fixed to Collapsed, and no change is ever raised for it.
        /// </summary>
        public Visibility ParametersVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
        }
        public Visibility CrossVisibility
        {
            get
            {
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// False; this view model has no regeneration method of its own.
        /// </summary>
        public bool CanRegenerate { get { return false; } }
        protected override bool IsMatchingSelection(ICollection<IRelationalObject> obj)
        {
            // Matches only when every selected object is or descends from a Panel and none is or
            // descends from a GeneralUVPath.
            return AllObjectOrAncestorIsOfType<Panel>(obj) && !AnyObjectOrAncestorIsOfType<GeneralUVPath>(obj);
        }
    }
}
