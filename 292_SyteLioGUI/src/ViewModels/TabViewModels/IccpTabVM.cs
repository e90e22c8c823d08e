/*
 * Backs the ICCP Zones tab: it builds zone and analysis-control view models from the data store,
 * creates its view with itself as DataContext and exposes a command that adds a zone. On "New
 * Model Loaded" both view models are rebuilt so they wrap the new model's data.
 * UnsubscibeFromMessageBus removes the handler the constructor registers.
 */
using System;
using System.Windows.Input;
using SyteLio.GUI.DataAccess;
using SyteLio.GUI.Utilities.ViewModel;
using SyteLio.GUI.Properties;
using SyteLio.GUI.Logging;
using FrazerNash.Utilities.Wpf.Commands;
using SyteLio.GUI.Utilities.Messaging;
using System.Windows.Controls;
using SyteLio.GUI.Views;

namespace SyteLio.GUI.ViewModels.TabViewModels
{
    class IccpTabVM : TabViewModelBase
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(IccpTabVM));

        #region Properties

        public UserControl Template { get; set; }

        private IccpZonesVM iccpZonesVM;
        public IccpZonesVM IccpZonesVM { get { return iccpZonesVM; } }

        private AnalysisControlVM parameters;
        public AnalysisControlVM Parameters { get { return parameters; } }

        #endregion

        #region Commands

        public ICommand AddIccpZoneCommand { get; set; }

        #endregion

        #region Constructor

        public IccpTabVM()
            : base("ICCP Zones")
        {
            Initialise();

            Template = new IccpTabView()
            {
                DataContext = this
            };

            // The command parameter is ignored; a zone is always added to the current IccpZonesVM.
            this.AddIccpZoneCommand = new RelayCommand(o => { AddIccpZone(); });

            MessageBus.Instance.Subscribe<MessageBusMsgArgs>(ProcessMessage);
        }

        public void UnsubscibeFromMessageBus()
        {
            // Without this call ProcessMessage stays subscribed and keeps rebuilding on model
            // loads.
            MessageBus.Instance.Unsubscribe<MessageBusMsgArgs>(ProcessMessage);
        }

        #endregion

        #region Methods

        #region Commands

        private void AddIccpZone()
        {
            this.IccpZonesVM.AddIccpZone();
            // The instance itself is unchanged; the notification prompts bindings on it to re-read
            // after the addition.
            OnPropertyChanged(() => IccpZonesVM);
        }

        #endregion

        public void Initialise()
        {
            // Both read the current DataStore.Instance data, so calling this after a load points
            // the tab at the new model.
            iccpZonesVM = new IccpZonesVM(DataStore.Instance.IccpZoneData);
            parameters = new AnalysisControlVM(DataStore.Instance.ControlData);

            OnPropertyChanged(() => IccpZonesVM);
            OnPropertyChanged(() => Parameters);
        }

        #endregion

        #region Message Bus

        private void ProcessMessage(MessageBusMsgArgs msgArgs)
        {
            if (msgArgs.messageName == "New Model Loaded")
            {
                this.Initialise();
            }
        }

        #endregion
    }
}
