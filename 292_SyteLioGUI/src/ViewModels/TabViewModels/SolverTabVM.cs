/*
 * Backs the Solver tab: it builds analysis-control and environment view models from the data store
 * and creates its view with itself as DataContext. A new model load rebuilds both, while
 * "Environment Changed" replaces only the environment view model.
 */
using System;
using SyteLio.GUI.DataAccess;
using SyteLio.GUI.Utilities.ViewModel;
using SyteLio.GUI.Properties;
using SyteLio.GUI.Logging;
using FrazerNash.Utilities.Wpf.Commands;
using SyteLio.GUI.Utilities.Messaging;
using System.Windows.Controls;
using SyteLio.GUI.Views;
using SyteLio.GUI.ViewModels.Environment;

namespace SyteLio.GUI.ViewModels.TabViewModels
{
    class SolverTabVM : TabViewModelBase
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(SolverTabVM));


        #region Properties
        public UserControl Template { get; set; }

        private AnalysisControlVM parameters;
        public AnalysisControlVM Parameters { get { return parameters; } }

        private EnvironmentVM environment;
        public EnvironmentVM Environment { get { return environment; } }

        #endregion

        #region Constructor

        public SolverTabVM()
            : base("Solver")
        {
            // Runs before the view is created so Parameters and Environment are set when the view
            // binds.
            Initialise();

            Template = new SolverTabView()
            {
                DataContext = this
            };

            MessageBus.Instance.Subscribe<MessageBusMsgArgs>(ProcessMessage);
        }

        #endregion

        #region Methods

        public void Initialise()
        {
            // A separate instance from the one IccpTabVM builds over the same ControlData.
            parameters = new AnalysisControlVM(DataStore.Instance.ControlData);
            environment = new EnvironmentVM(DataStore.Instance.Environment);

            OnPropertyChanged(() => Parameters);
            OnPropertyChanged(() => Environment);
        }

        private void ProcessMessage(MessageBusMsgArgs msgArgs)
        {
            if (msgArgs.messageName == "New Model Loaded")
            {
                Initialise();
            }

            // Only the environment is replaced here; the existing Parameters instance is kept.
            if (msgArgs.messageName == "Environment Changed")
            {
                this.environment = new EnvironmentVM(DataStore.Instance.Environment);
                OnPropertyChanged(() => Environment);
            }
        }

        #endregion
    }
}
