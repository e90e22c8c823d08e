/*
 * Exposes the currently selected Section2DLX to a property grid through a Name and a Panels
 * property, both tagged with category and description attributes. The constructor subscribes to
 * selection and workspace events on the event aggregator. Each SelectionChanged either stores the
 * selected section or clears it, and while nothing is stored both getters fall back to an empty
 * name or null panels. When a workspace is created or opened, the instance removes both
 * subscriptions, so from then on it no longer follows the selection.
 */
using System;
using System.ComponentModel;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using QuantityTypes;
using GALDALOR.Nauticus.Commons.PresentationCore;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Commons.StructuralModelConcept;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class ScantlingPropertiesVM
    {

        GALDALOR.Nauticus.Hull.ExportImportHMX.Section2DLX _scantling;
        private IEventAggregator _eventAggregator;
        private SubscriptionToken _selChangedToken;
        private SubscriptionToken _workspaceChangedToken;

        public ScantlingPropertiesVM()
        {

            // If the aggregator cannot be resolved, no subscriptions are made and the tokens stay
            // null, so the properties keep showing their empty defaults.
            _eventAggregator = ServiceContainer.Current.Resolve<IEventAggregator>();
            if (_eventAggregator != null)
            {
                _selChangedToken = _eventAggregator.Subscribe<SelectionChanged>(SelectionChanged);
                _workspaceChangedToken = _eventAggregator.Subscribe<WorkspaceChanged>(WorkspaceChanged);
            }
            
        }

        [Category("Scantling")]
        [DefaultValue("")]
        [Description("Scantling property")]
        public string Name
        {
            get
            {
                if (_scantling != null)
                {
                    return _scantling.IDDATA.NAME;
                }

                else
                    return "";
            }

            set
            {
                if (_scantling != null)
                {
                    // The name is written straight into the stored section's IDDATA, and only when
                    // it differs; with no section stored, the assignment is dropped.
                    if (value != _scantling.IDDATA.NAME)
                    {
                        _scantling.IDDATA.NAME = value;
                    }
                }
            }
        }

        [Category("Scantling\\Points")]
        [DefaultValue("")]
        [Description("Scantling projection values.")]
        [DisplayName("Panels")]
        public GALDALOR.Nauticus.Hull.ExportImportHMX.Section2DLXPANEL[] Panels
        {
            get
            {
                if (_scantling != null)
                {
                    return _scantling.PANEL;
                }

                else
                    return null;
            }

            set
            {

            }
        }

        private void WorkspaceChanged(WorkspaceChanged message)
        {
            // Other workspace actions leave both subscriptions in place.
            if (message.Action == WorkspaceChangeAction.New || message.Action == WorkspaceChangeAction.Opened)
            {
                _eventAggregator.Unsubscribe(_selChangedToken);
                _eventAggregator.Unsubscribe(_workspaceChangedToken);
            }
        }

        public void SelectionChanged(SelectionChanged message)
        {
            // A StructuralPart selection and any other selection that is not a section both clear
            // the stored section; only a Section2DLX replaces it.
            if (message.Selected is StructuralPart)
            {
                _scantling = null;
                return;
            }
            else if (message.Selected is GALDALOR.Nauticus.Hull.ExportImportHMX.Section2DLX)
            {
                GALDALOR.Nauticus.Hull.ExportImportHMX.Section2DLX sl = (GALDALOR.Nauticus.Hull.ExportImportHMX.Section2DLX)message.Selected;
                this._scantling = sl;
            }
            else
            {
                _scantling = null;
            }
            
        }
    }
}
