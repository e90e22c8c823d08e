/*
 * Backs the Geometry tab: it builds its view with itself as DataContext, holds a sections view
 * model and a coating calculator, and lists the data store's materials. Message-bus handling
 * rebuilds the sections on a new model and re-notifies the material list when materials change.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SyteLio.GUI.DataAccess;
using SyteLio.GUI.Utilities.ViewModel;
using SyteLio.GUI.Properties;
using SyteLio.GUI.Logging;
using SyteLio.GUI.Model.Materials;
using SyteLio.GUI.Utilities.Messaging;
using System.Windows.Controls;
using SyteLio.GUI.Views;

namespace SyteLio.GUI.ViewModels.TabViewModels
{
    class GeometryTabVM : TabViewModelBase
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(GeometryTabVM));

        #region Properties

        public UserControl Template { get; set; }

        private SectionsVM sectionsVM;
        public SectionsVM SectionsVM { get { return sectionsVM; } }

        public CoatingCalculator CoatingCalculator { get; set; }

        public List<Material> Materials
        {
            // A new list is built on every read, so a Materials notification gives bindings a
            // fresh snapshot of the store.
            get { return DataStore.Instance.Materials.Values.ToList(); }
        }

        #endregion

        #region Constructor

        public GeometryTabVM()
            : base("Geometry")
        {
            // Runs before the view is created so SectionsVM is already set when the view binds.
            Initialise();

            Template = new GeometryTabView()
            {
                DataContext = this,
            };

            this.CoatingCalculator = new CoatingCalculator();

            MessageBus.Instance.Subscribe<MessageBusMsgArgs>(ProcessMessage);
        }


        public void Initialise()
        {
            sectionsVM = new SectionsVM();

            OnPropertyChanged(() => SectionsVM);
            OnPropertyChanged(() => Materials);
        }

        #endregion

        #region Methods

        private void ProcessMessage(MessageBusMsgArgs msgArgs)
        {
            // Message names are matched as exact strings, and the two checks are independent.
            if (msgArgs.messageName == "New Model Loaded")
            {
                this.Initialise();
            }
            if (msgArgs.messageName == "Model Materials Changed")
            {
                OnPropertyChanged(() => Materials);
            }
        }

        #endregion
    }
}
