/*
 * Tracks whether a panel assignment may take effect, using a three-state status that gates the
 * Panel setter and sends each accepted non-null panel to one of two callbacks. The status starts
 * at Undef, so early assignments go to OnPanelSetInactive. OnLoaded moves it to No, which blocks
 * assignments until SetPanelCommand sets Yes. A panel accepted while the status is Yes goes to
 * OnPanelSet, and the status drops back to No, so each button press admits one panel. PanelName
 * and its tooltip show the first surface concept on the panel, or else the panel itself.
 */
using System;
using System.Linq;
using GALDALOR.Commons.Plugin.Commands;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.StructuralModel.Model;

namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class SetPanelViewModel : Observable
    {
        /// <summary>
        /// Undef is the field's default value, so a new instance accepts panels but routes them to
        /// OnPanelSetInactive.
        /// </summary>
        public enum CanSetPanelStatus
        {
            Undef,
            Yes,
            No
        };

        // ReSharper disable once InconsistentNaming
        private Panel _panel;

        public DelegateCommand SetPanelCommand { get; }
        private CanSetPanelStatus _canSetPanelStatus;

        public Action<Panel> OnPanelSet { get; set; }
        public Action<Panel> OnPanelSetInactive { get; set; }

        /// <summary>
        /// While the status is No, assignments are ignored entirely and raise no change
        /// notifications. A null panel is stored and announced, but triggers neither callback.
        /// </summary>
        public Panel Panel
        {
            get { return _panel; }
            set
            {
                if (CanSetPanel)
                {
                    _panel = value;

                    if (_panel != null)
                    {
                        if (ShouldSetPanelInactive)
                        {
                            OnPanelSetInactive(value);
                        }
                        else
                        {
                            OnPanelSet(value);
                            // Moves Yes back to No, so later assignments are ignored until the
                            // command runs again.
                            ResetCanSetPanel();
                        }
                    }
                    RaisePropertyChanged(nameof(Panel));
                    RaisePropertyChanged(nameof(PanelName));
                    RaisePropertyChanged(nameof(PanelNameTooltip));
                }
            }
        }

        public string PanelName
        {
            get
            {
                if (_panel == null)
                {
                    return "no panel selected";
                }

                // Prefers the name of the first surface concept on the panel and falls back to the
                // panel's own name when there is none.
                var surfaceConcept = _panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
                return surfaceConcept != null ? surfaceConcept.Name : _panel.Name;
            }
        }

        public string PanelNameTooltip
        {
            get
            {
                if (_panel == null)
                {
                    return "";
                }

                var surfaceConcept = _panel.GetSurfaceConceptsOnPanel().FirstOrDefault();
                return surfaceConcept != null ? surfaceConcept.ScriptableName : _panel.ScriptableName;
            }
        }

        public SetPanelViewModel()
        {
            // The command can always execute, and its only effect is to set the status to Yes.
            SetPanelCommand = new DelegateCommand(DoCanSetPanel, () => true);
        }

        public bool CanSetPanel => _canSetPanelStatus == CanSetPanelStatus.Undef || _canSetPanelStatus == CanSetPanelStatus.Yes;

        public bool ShouldSetPanelInactive => _canSetPanelStatus == CanSetPanelStatus.Undef;

        public string SetPanelButtonText
        {
            get
            {
                var retVal = "Set panel";
                if (_canSetPanelStatus == CanSetPanelStatus.Yes)
                {
                    retVal += " active";
                }

                return retVal;
            }
        }

        /// <summary>
        /// Sets the status to No, so CanSetPanel becomes false and the Panel setter ignores
        /// assignments until DoCanSetPanel runs.
        /// </summary>
        internal void EnableCanSetPanel()
        {
            _canSetPanelStatus = CanSetPanelStatus.No;
            RaisePropertyChanged(nameof(SetPanelButtonText));
        }

        /// <summary>
        /// Returns to Undef, where assignments are accepted again but routed to OnPanelSetInactive.
        /// No change notification is raised here.
        /// </summary>
        internal void DisableCanSetPanel()
        {
            _canSetPanelStatus = CanSetPanelStatus.Undef;
        }

        public void DoCanSetPanel()
        {
            _canSetPanelStatus = CanSetPanelStatus.Yes;
            RaisePropertyChanged(nameof(SetPanelButtonText));
        }

        public void ResetCanSetPanel()
        {
            if (_canSetPanelStatus != CanSetPanelStatus.Undef)
            {
                _canSetPanelStatus = CanSetPanelStatus.No;
                RaisePropertyChanged(nameof(SetPanelButtonText));
            }
        }
        
        /// <summary>
        /// On load the view model enters the No state, so a panel is only taken after the button is
        /// pressed.
        /// </summary>
        public void OnLoaded()
        {
            EnableCanSetPanel();
        }
    }
}
