using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using GALDALOR.Sesam.Commons.ApplicationCore;
using QuantityTypes;
using GALDALOR.Commons.ModelCore;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Sesam.Commons.Quantities;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// This class implements WorkspaceBase concept.
    /// </summary>
    /// <seealso cref="GALDALOR.Sesam.Commons.ConceptCore.Folder" />
    /// <seealso cref="GALDALOR.Sesam.Commons.ConceptCore.IWorkspace" />
    public abstract class WorkspaceBase : Folder, IWorkspace, IConcept, IWorkspaceObject, IRelationalObject, IModifiableObject, IInputOutputFileProvider, IArchiveFileProvider
    {
        private enum LocalizationKeys
        {
            CreatedWorkspace,
            SavedWorkspace
        }
        IApplicationConstants applicationConstants;
        bool areServicesInitialized;
        IBackgroundWorkerService backgroundWorkerService;
        IChangeNotificationService changeNotificationService;
        IEventAggregator eventAggregator;
        IMessageBoxService messageBoxService;
        IOpenFileDialogService openFileDialogService;
        IJournalService journalService;
        IJsonSerializer jsonSerializer;
        ISaveFileDialogService saveFileDialogService;
        ILocalizationService localizationService;
        IPlotExportService plotExportService;
        IVisualizationService visualizationService;
        IPreferencesService preferencesService;
        IApplicationPreferences applicationPreferences;
        IScriptBuilder scriptBuilder;
        IScriptingService scriptingService;
        ILicenseService licenseService;
        ITaskExecutionService taskExecutionService;
        IUndoRedoService undoRedoService;
        IWorkspaceService workspaceService;
        IObjectFactory objectFactory;
        IRenderingService renderingService;
        private IExceptionService exceptionService;
        private IContainerFacade containerFacade;
        private IUnitProvider unitProvider;
        private string fileName;
        private ObservableCollection<WorkspaceHistoryItem> history;
        private bool isModified;
        private DateTime created;
        private DateTime? lastModified;
        private string createdBy;
        private string lastModifiedBy;
        private string savedInVersion;
        private double? showScientificNotationGreaterThanOrEqualTo;
        private double? showScientificNotationLessThan;
        private int? numberOfDigits;
        private List<WorkspaceVariable> variables;
        private readonly Dictionary<string, List<string>> specialUnits = new Dictionary<string, List<string>>();

        ///<inheritdoc/>
        protected WorkspaceBase()
            : base()
        {
            // The unit provider must exist before any unit property is set, because every unit
            // setter calls TrySetDisplayUnit on it.
            SetUnitProvider();
            // Only these four units get defaults here, and services are not yet initialized, so
            // nothing is derived from them. Other units stay null until they are loaded, set from
            // a file, or set by the user.
            FrequencyUnit = "rad/s";
            MassLengthUnit = "kg*m";
            MassMomentOfInertiaUnit = "kg*m^2";
            WaveSpectralDensityUnit = "m^2*s";
            // Default number format: scientific notation at or above 1e5 and below 0.1, with 5
            // digits. Nothing is published yet because services are not initialized.
            SetNumberFormat(1e5, 0.1, 5);
        }

        /// <summary>
        /// Checks whether the specified file can be dropped on the workspace.
        /// </summary>
        /// <param name="filename">Path of the file.</param>
        /// <returns><c>true</c> if the file can be dropped, <c>false</c> otherwise.</returns>
        public abstract bool CanDropFile(string filename);

        /// <summary>
        /// Drops the specified file on the workspace.
        /// </summary>
        /// <param name="filename">Path of the file.</param>
        public abstract void DropFile(string filename);

        /// <summary>
        /// Exports the workspace as a template.
        /// </summary>
        public abstract void ExportAsTemplate();

        #region Concept Overrides

        /// <summary>
        /// This checks whether the concept is initialized or not.
        /// </summary>
        /// <returns>
        /// Returns <c>true</c> if the concept is initialized and <c>false</c> otherwise.
        /// </returns>
        public override bool AreServicesInitialized()
        {
            // Stays false until InitializeWorkspace has verified and assigned every service.
            return areServicesInitialized;
        }

        #endregion

        #region Workspace Implementation

        /// <summary>
        /// Gets the container facade service.
        /// </summary>
        /// <returns>The container facade service.</returns>
        IContainerFacade IWorkspace.GetContainerFacade()
        {
            return containerFacade;
        }

        /// <summary>
        /// Gets the event aggregator.
        /// </summary>
        /// <returns>The event aggregator.</returns>
        IEventAggregator IWorkspace.GetEventAggregator()
        {
            return eventAggregator;
        }

        /// <summary>
        /// Gets the journal service.
        /// </summary>
        /// <returns>The Journal service.</returns>
        IJournalService IWorkspace.GetJournalService()
        {
            return journalService;
        }

        /// <summary>
        /// Gets the script builder.
        /// </summary>
        /// <returns>The script builder service.</returns>
        IScriptBuilder IWorkspace.GetScriptBuilder()
        {
            return scriptBuilder;
        }

        /// <summary>
        /// Gets the scripting service.
        /// </summary>
        /// <returns>The scripting service.</returns>
        IScriptingService IWorkspace.GetScriptingService()
        {
            return scriptingService;
        }

        /// <summary>
        /// Gets the undo redo service.
        /// </summary>
        /// <returns>The undo redo service.</returns>
        IUndoRedoService IWorkspace.GetUndoRedoService()
        {
            return undoRedoService;
        }

        /// <summary>
        /// Gets the exception service.
        /// </summary>
        /// <returns>The exception service.</returns>
        IExceptionService IWorkspace.GetExceptionService()
        {
            return exceptionService;
        }

        #endregion

        #region Folder Implementation

        /// <summary>
        /// Gets the change notification service.
        /// </summary>
        /// <returns>The change notification service.</returns>
        protected override IChangeNotificationService GetChangeNotificationService()
        {
            return changeNotificationService;
        }

        /// <summary>
        /// Gets the background worker service.
        /// </summary>
        /// <returns>The background worker service.</returns>
        protected override IBackgroundWorkerService GetBackgroundWorkerService()
        {
            return backgroundWorkerService;
        }

        /// <summary>
        /// Gets the license service.
        /// </summary>
        /// <returns>The license service.</returns>
        public ILicenseService GetLicenseService()
        {
            return licenseService;
        }

        /// <summary>
        /// Gets the event aggregator.
        /// </summary>
        /// <returns>The event aggregator.</returns>
        protected override IEventAggregator GetEventAggregator()
        {
            return eventAggregator;
        }

        /// <summary>
        /// Gets the message box service.
        /// </summary>
        /// <returns>The message box service.</returns>
        protected override IMessageBoxService GetMessageBoxService()
        {
            return messageBoxService;
        }

        /// <summary>
        /// Gets the open file dialog service.
        /// </summary>
        /// <returns>The open file dialog service.</returns>
        protected override IOpenFileDialogService GetOpenFileDialogService()
        {
            return openFileDialogService;
        }

        /// <summary>
        /// Gets the journal service.
        /// </summary>
        /// <returns>The journal service.</returns>
        protected override IJournalService GetJournalService()
        {
            return journalService;
        }

        /// <summary>
        /// Gets the JSON serializer.
        /// </summary>
        /// <returns>The JSON serializer.</returns>
        protected override IJsonSerializer GetJsonSerializer()
        {
            return jsonSerializer;
        }

        /// <summary>
        /// Gets the save file dialog service.
        /// </summary>
        /// <returns>The save file dialog service.</returns>
        protected override ISaveFileDialogService GetSaveFileDialogService()
        {
            return saveFileDialogService;
        }

        /// <summary>
        /// Gets the localization service.
        /// </summary>
        /// <returns>The localization service.</returns>
        protected override ILocalizationService GetLocalizationService()
        {
            return localizationService;
        }

        /// <summary>
        /// Gets the plot export service.
        /// </summary>
        /// <returns>The plot export service.</returns>
        protected override IPlotExportService GetPlotExportService()
        {
            return plotExportService;
        }

        /// <summary>
        /// Gets the visualization service.
        /// </summary>
        /// <returns>The visualization service.</returns>
        protected override IVisualizationService GetVisualizationService()
        {
            return visualizationService;
        }

        /// <summary>
        /// Gets the preferences service.
        /// </summary>
        /// <returns>The preferences service.</returns>
        public override IPreferencesService GetPreferencesService()
        {
            return preferencesService;
        }

        /// <summary>
        /// Gets the application preferences.
        /// </summary>
        /// <returns>The application preferences.</returns>
        protected override IApplicationPreferences GetApplicationPreferences()
        {
            return applicationPreferences;
        }

        /// <summary>
        /// Gets the application constants.
        /// </summary>
        /// <returns>The application constants.</returns>
        public override IApplicationConstants GetApplicationConstants()
        {
            return applicationConstants;
        }

        /// <summary>
        /// Gets the script builder.
        /// </summary>
        /// <returns>The script builder.</returns>
        protected override IScriptBuilder GetScriptBuilder()
        {
            return scriptBuilder;
        }

        /// <summary>
        /// Gets the scripting service.
        /// </summary>
        /// <returns>The scripting service.</returns>
        protected override IScriptingService GetScriptingService()
        {
            return scriptingService;
        }

        /// <summary>
        /// Gets the task execution service.
        /// </summary>
        /// <returns>The task execution service.</returns>
        public override ITaskExecutionService GetTaskExecutionService()
        {
            return taskExecutionService;
        }

        /// <summary>
        /// Gets the undo redo service.
        /// </summary>
        /// <returns>The undo redo service.</returns>
        protected override IUndoRedoService GetUndoRedoService()
        {
            return undoRedoService;
        }

        /// <summary>
        /// Gets the workspace service.
        /// </summary>
        /// <returns>The workspace service.</returns>
        public override IWorkspaceService GetWorkspaceService()
        {
            return workspaceService;
        }


        /// <summary>
        /// Gets the object factory.
        /// </summary>
        /// <returns>The object factory.</returns>
        public override IObjectFactory GetObjectFactory()
        {
            return objectFactory;
        }

        /// <summary>
        /// Gets the rendering service.
        /// </summary>
        /// <returns>The rendering service.</returns>
        protected override IRenderingService GetRenderingService()
        {
            return renderingService;
        }

        #endregion

        #region IWorkspace Implementation

        /// <summary>
        /// Gets or sets the created date time
        /// </summary>
        [DataMember]
        public DateTime Created
        {
            get
            {
                return created;
            }
            // The equality check avoids raising PropertyChanged for a value that is already set.
            set
            {
                //in case the value is equal
                if (created == value)
                    return;

                created = value;
                RaisePropertyChanged("Created");
            }
        }

        /// <summary>
        /// Gets or sets the last modified date time
        /// </summary>
        [DataMember]
        public DateTime? LastModified
        {
            get
            {
                return lastModified;
            }
            set
            {
                //in case the value is equal
                if (lastModified == value)
                    return;

                lastModified = value;
                RaisePropertyChanged("LastModified");
            }
        }

        /// <summary>
        /// Gets or sets the user created
        /// </summary>
        [DataMember]
        public string CreatedBy
        {
            get
            {
                return createdBy;
            }
            set
            {
                //in case the value is equal
                if (createdBy == value)
                    return;

                createdBy = value;
                RaisePropertyChanged("CreatedBy");
            }
        }

        /// <summary>
        /// Gets or sets the last user modified
        /// </summary>
        [DataMember]
        public string LastModifiedBy
        {
            get
            {
                return lastModifiedBy;
            }
            set
            {
                //in case the value is equal
                if (lastModifiedBy == value)
                    return;

                lastModifiedBy = value;
                RaisePropertyChanged("LastModifiedBy");
            }
        }

        /// <summary>
        /// Gets or sets the saved in version
        /// </summary>
        [DataMember]
        public string SavedInVersion
        {
            get
            {
                return savedInVersion;
            }
            set
            {
                //in case the value is equal
                if (savedInVersion == value)
                    return;

                savedInVersion = value;
                RaisePropertyChanged("SavedInVersion");
            }
        }

        /// <summary>
        /// Gets the history of the workspace.
        /// </summary>
        [DataMember]
        public ObservableCollection<WorkspaceHistoryItem> History
        {
            get
            {
                // Created lazily so a deserialized workspace without a stored history still
                // returns an empty collection.
                return history ?? (history = new ObservableCollection<WorkspaceHistoryItem>());
            }
        }

        /// <summary>
        /// Gets or sets the workspace variables.
        /// </summary>
        [DataMember]
        [Scriptable(false, true)]
        public List<WorkspaceVariable> Variables
        {
            // Lazily created. There is no setter, so callers change the returned list in place.
            get { return variables ?? (variables = new List<WorkspaceVariable>()); }
        }

        /// <summary>
        /// Gets or sets the value above which numbers will be shown in scientific notation
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [Required]
        [GreaterThanZero]
        [GreaterThanValueOf("ShowScientificNotationLessThan")]
        public double? ShowScientificNotationGreaterThanOrEqualTo
        {
            get
            {
                return showScientificNotationGreaterThanOrEqualTo;
            }
            set
            {
                // Publishes only when SetValue reports an actual change.
                if (SetValue(ref showScientificNotationGreaterThanOrEqualTo, value))
                    PublishNumberFormatChanged();
            }
        }

        /// <summary>
        /// Gets or sets the value below which numbers will be shown in scientific notation
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [Required]
        [GreaterThanZero]
        public double? ShowScientificNotationLessThan
        {
            get
            {
                return showScientificNotationLessThan;
            }
            set
            {
                if (SetValue(ref showScientificNotationLessThan, value))
                {
                    PublishNumberFormatChanged();
                    // The upper bound's validation compares it against this value, so its error
                    // state must be refreshed when this value changes.
                    RaisePropertyChanged("ShowScientificNotationGreaterThanOrEqualTo");
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of digits in variable. Number formatting is applied based on this option.
        /// </summary>
        [Required]
        [DataMember]
        [Scriptable(true, true)]
        [Range(1, 15)]
        public int? NumberOfDigits
        {
            get
            {
                return numberOfDigits;
            }
            set
            {
                if (SetValue(ref numberOfDigits, value))
                    PublishNumberFormatChanged();
            }
        }

        bool IModifiableObject.IsModified
        {
            get
            {
                return isModified;
            }
            set
            {
                //in case the services are not initialized or the values are the same return
                if (!AreServicesInitialized() || isModified == value)
                    return;

                isModified = value;
                // Every modified-state change (true or false) is broadcast as a Modified workspace
                // change.
                eventAggregator.Publish(new WorkspaceChangedMessage(WorkspaceChangeAction.Modified, this));
            }
        }

        /// <summary>
        /// Returns the configured CSV culture
        /// </summary>
        /// <returns></returns>
        public Culture CsvCulture
        {
            get
            {
                // Read from preferences on every access, so a preference change takes effect
                // without reloading the workspace. The default is Culture.Local.
                return preferencesService.Get(PreferenceKeys.CsvCultureLocal, Culture.Local);
            }
        }

        /// <summary>
        /// Filepath of the startup directory of the workspace solution
        /// </summary>
        public string StartupDirectory
        {
            get;
            set;
        }

        /// <summary>
        /// This method gets a value indicating whether a concept of type 'childType' can be added.
        /// </summary>
        /// <param name="childType">Concept type.</param>
        /// <param name="throwException">Throw an exception if it's not possible to add.</param>
        /// <param name="includeMultiplicityCheck">Include multiplicity check.</param>
        /// <returns>A value indicating whether a concept of type 'childType' can be added.</returns>
        public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
        {
            // Only filtering folder types may be added directly under the workspace.
            // throwException and includeMultiplicityCheck are ignored, and a disallowed type
            // returns false without throwing.
            if (CompositeConcept.FilteringFolderType.IsAssignableFrom(childType))
                return true;
            return false;
        }

        /// <summary>
        /// Verifies if the current concept can be deleted.
        /// </summary>
        /// <returns></returns>
        public override bool CanDelete()
        {
            //Not allowed to delete workspace
            return false;
        }

        /// <summary>
        /// Verifies if the current concept can be renamed.
        /// </summary>
        /// <returns></returns>
        public override bool CanRename()
        {
            //Not allowed to rename workspace
            return false;
        }

        /// <summary>
        /// Gets the first parent that can hold the specified concept type
        /// </summary>
        /// <param name="type">The concept type to check for</param>
        /// <returns></returns>
        public CompositeConcept FirstValidParent(Type type)
        {
            // Searches the workspace's own descendants and returns the first composite that
            // accepts the type. When none does, the workspace itself is returned, even if it
            // cannot hold that type.
            var parentConcept = (CompositeConcept)this.GetDescendants(false).FirstOrDefault(d => d is CompositeConcept && ((CompositeConcept)d).CanAdd(type));

            if (parentConcept != null)
                return parentConcept;

            return this;
        }

        /// <summary>
        /// Gets the absolute path of the provided path based on the startup directory.
        /// </summary>
        /// <param name="path">Path to be converted. Can be an absolute or a relative path.</param>
        /// <returns>Absolute path of the provided path based on the startup directory.</returns>
        public string GetAbsolutePath(string path)
        {
            // When no startup directory has been set, the workspace's own physical path is used as
            // the base for relative paths.
            return PathUtilities.GetAbsolutePath(StartupDirectory ?? GetPhysicalPath(), path);
        }

        /// <summary>
        /// Gets the input files to archive.
        /// </summary>
        /// <returns>The input files to archive.</returns>
        public IEnumerable<string> GetArchiveFiles()
        {
            // The workspace file comes first. It is null if the workspace has never been given a
            // file name.
            yield return GetFileName();

            // The dependencies file is resolved relative to the startup directory and is listed
            // whether or not it exists.
            yield return GetAbsolutePath("dependencies.json");
        }

        /// <summary>
        /// Gets the directory name of the file that has this workspace.
        /// </summary>
        /// <returns></returns>
        public string GetDirectoryName()
        {
            // Requires a file name. With none set, the null is passed on to Path.GetDirectoryName.
            return Path.GetDirectoryName(GetFileName());
        }

        /// <summary>
        /// Returns the file name for this workspace
        /// </summary>
        /// <returns>The workspace file path, if the workspace has one.</returns>
        public string GetFileName()
        {
            return fileName;
        }

        /// <summary>
        /// Gets the paths of input files of this workspace, if any.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetInputFiles()
        {
            // The workspace itself has no input files.
            yield break;
        }

        /// <summary>
        /// Gets the paths of output files of this workspace, if any.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetOutputFiles()
        {
            // The workspace itself has no output files.
            yield break;
        }

        /// <summary>
        /// Fetches unit provider for current workspace.
        /// </summary>
        /// <returns>Returns unit provider for current workspace.</returns>
        public IUnitProvider GetUnitProvider()
        {
            return unitProvider;
        }

        /// <summary>
        /// Gets a sorted list of units for the specified quantity based on current units preference. 
        /// </summary>
        /// <param name="unitType">The quantity/unit type.</param>
        /// <returns>a sorted list of unit names.</returns>
        public IEnumerable<string> GetUnits(Type unitType)
        {
            // Returns only the unit names. The provider's table also holds the unit values.
            return unitProvider.GetUnits(unitType).Keys;
        }

        /// <summary>
        /// Initializes a workspace with services required
        /// </summary>
        /// <param name="serviceConfiguration">Service configuration required to execute a workspace.</param>
        void IWorkspace.InitializeWorkspace(WorkspaceServiceConfiguration serviceConfiguration)
        {
            // All services are checked before any field is assigned, so a missing service throws
            // and leaves the workspace uninitialized rather than partly wired.
            VerifyService(serviceConfiguration.ContainerFacade);
            VerifyService(serviceConfiguration.LocalizationService);
            VerifyService(serviceConfiguration.JsonSerializer);
            VerifyService(serviceConfiguration.SaveFileDialogService);
            VerifyService(serviceConfiguration.PreferencesService);
            VerifyService(serviceConfiguration.ApplicationPreferences);
            VerifyService(serviceConfiguration.ApplicationConstants);
            VerifyService(serviceConfiguration.TaskExecutionService);
            VerifyService(serviceConfiguration.EventAggregator);
            VerifyService(serviceConfiguration.MessageBoxService);
            VerifyService(serviceConfiguration.OpenFileDialogService);
            VerifyService(serviceConfiguration.JournalService);
            VerifyService(serviceConfiguration.UndoRedoService);
            VerifyService(serviceConfiguration.ScriptBuilder);
            VerifyService(serviceConfiguration.ScriptingService);
            VerifyService(serviceConfiguration.BackgroundWorkerService);
            VerifyService(serviceConfiguration.WorkspaceService);
            VerifyService(serviceConfiguration.ObjectFactory);
            VerifyService(serviceConfiguration.ChangeNotificationService);
            VerifyService(serviceConfiguration.ExceptionService);
            VerifyService(serviceConfiguration.LicenseService);

            containerFacade = serviceConfiguration.ContainerFacade;
            localizationService = serviceConfiguration.LocalizationService;
            jsonSerializer = serviceConfiguration.JsonSerializer;
            saveFileDialogService = serviceConfiguration.SaveFileDialogService;
            preferencesService = serviceConfiguration.PreferencesService;
            applicationPreferences = serviceConfiguration.ApplicationPreferences;
            applicationConstants = serviceConfiguration.ApplicationConstants;
            taskExecutionService = serviceConfiguration.TaskExecutionService;
            eventAggregator = serviceConfiguration.EventAggregator;
            messageBoxService = serviceConfiguration.MessageBoxService;
            openFileDialogService = serviceConfiguration.OpenFileDialogService;
            journalService = serviceConfiguration.JournalService;
            undoRedoService = serviceConfiguration.UndoRedoService;
            scriptBuilder = serviceConfiguration.ScriptBuilder;
            scriptingService = serviceConfiguration.ScriptingService;
            backgroundWorkerService = serviceConfiguration.BackgroundWorkerService;
            workspaceService = serviceConfiguration.WorkspaceService;
            objectFactory = serviceConfiguration.ObjectFactory;
            changeNotificationService = serviceConfiguration.ChangeNotificationService;
            exceptionService = serviceConfiguration.ExceptionService;
            licenseService = serviceConfiguration.LicenseService;

            // This cast throws InvalidCastException unless the configuration is the
            // concept-specific subtype. That happens after the common services above have already
            // been assigned.
            ConceptWorkspaceServiceConfiguration serviceConfig = (ConceptWorkspaceServiceConfiguration)serviceConfiguration;
            VerifyService(serviceConfig.PlotExportService);
            VerifyService(serviceConfig.VisualizationService);
            VerifyService(serviceConfig.RenderingService);
            plotExportService = serviceConfig.PlotExportService;
            visualizationService = serviceConfig.VisualizationService;
            renderingService = serviceConfig.RenderingService;

            // Setting this flag enables modified tracking, number-format messages and unit
            // derivation. It is set only after every service field is filled.
            areServicesInitialized = true;

            // The subscription is made once services exist, so that deleted concepts can be
            // cleaned out of every descendant's references.
            this.Subscribe<ConceptDeletedMessage>(OnConceptDeleted);
        }

        /// <summary>
        /// Initializes the template concept.
        /// </summary>
        public void InitializeTemplate()
        {
            // A new template starts its own history. Previous modification data and history
            // entries are dropped, and a single "created" entry is added.
            Created = DateTime.Now;
            CreatedBy = Environment.UserName;
            LastModified = null;
            LastModifiedBy = null;
            History.Clear();
            WorkspaceHistoryItem historyItem = new WorkspaceHistoryItem();
            historyItem.Initialize(this.GetLocalizedString<WorkspaceBase>(LocalizationKeys.CreatedWorkspace));
            History.Add(historyItem);
        }

        /// <summary>
        /// Initializes and set units for the work space using the file consisting of all input units.
        /// </summary>
        public void SetInputUnits(string inputUnitFile)
        {
            // Each line is "Type;Unit" with optional further fields, which are ignored. Lines with
            // fewer than two fields, or with an unknown type name, are skipped.
            using (StreamReader reader = new StreamReader(inputUnitFile))
            {
                string line;
                // The unit text is taken as written, including any surrounding spaces.
                while ((line = reader.ReadLine()) != null)
                {
                    string[] words = line.Split(';');
                    if (words.Length >= 2)
                    {
                        string unitType = words[0];
                        string inputUnit = words[1];
                        // Names must match exactly, including case. Assignments run in file order,
                        // so a line for Length or Mass placed after explicit derived units
                        // re-derives and overwrites them once services are initialized.
                        switch (unitType)
                        {
                            case "Length":
                                LengthUnit = inputUnit;
                                break;
                            case "Mass":
                                MassUnit = inputUnit;
                                break;
                            case "Time":
                                TimeUnit = inputUnit;
                                break;
                            case "Force":
                                ForceUnit = inputUnit;
                                break;
                            case "Angle":
                                AngleUnit = inputUnit;
                                break;
                            case "Acceleration":
                                AccelerationUnit = inputUnit;
                                break;
                            case "Density":
                                DensityUnit = inputUnit;
                                break;
                            case "Velocity":
                                VelocityUnit = inputUnit;
                                break;
                            case "Area":
                                AreaUnit = inputUnit;
                                break;
                            case "Volume":
                                VolumeUnit = inputUnit;
                                break;
                            case "KinematicViscosity":
                                KinematicViscosityUnit = inputUnit;
                                break;
                            case "Fraction":
                                FractionUnit = inputUnit;
                                break;
                            case "LengthAngle":
                                LengthAngleUnit = inputUnit;
                                break;
                            case "MomentAngle":
                                MomentAngleUnit = inputUnit;
                                break;
                            case "Moment":
                                MomentUnit = inputUnit;
                                break;
                            case "Pressure":
                                PressureUnit = inputUnit;
                                break;
                            case "Frequency":
                                FrequencyUnit = inputUnit;
                                break;
                            case "MassLength":
                                MassLengthUnit = inputUnit;
                                break;
                            case "MassMomentOfInertia":
                                MassMomentOfInertiaUnit = inputUnit;
                                break;
                            case "WaveSpectralDensity":
                                WaveSpectralDensityUnit = inputUnit;
                                break;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Initializes the settings from preferences service.
        /// </summary>
        public void InitializeFromPreferences(IPreferencesService thePreferenceService)
        {
            // Missing preferences fall back to the same values the constructor uses: 1e5, 0.1 and
            // 5 digits.
            SetNumberFormat(
                thePreferenceService.Get(PreferenceKeys.ShowScientificNotationGreaterThanOrEqualTo, 1e5),
                thePreferenceService.Get(PreferenceKeys.ShowScientificNotationLessThan, 0.1),
                thePreferenceService.Get(PreferenceKeys.NumberOfDigits, 5));
        }

        /// <summary>
        /// Infers default display unit for specified quantity
        /// </summary>
        /// <param name="type">Quantity type.</param>
        /// <returns>Default display unit if specified type is quantity, otherwise <c>null</c>.</returns>
        public string GetDisplayUnit(Type type)
        {
            // Returns null for non-quantity types instead of asking the provider.
            if (!typeof(IQuantity).IsAssignableFrom(type))
            {
                return null;
            }
            return GetUnitProvider().GetDisplayUnit(type);
        }
        #endregion

        #region IRelationalObject Implementation

        /// <summary>
        /// Called before serialization. This method is called by Serializer before serializing this object.
        /// </summary>
        void IRelationalObject.OnSerializing()
        {
            // Runs on every save. It stamps the version, user and time and appends a "saved"
            // history entry, so the history grows by one entry per save.
            SavedInVersion = ApplicationUtilities.GetApplicationVersion().ToString();
            LastModifiedBy = Environment.UserName;
            LastModified = DateTime.Now;
            WorkspaceHistoryItem historyItem = new WorkspaceHistoryItem();
            historyItem.Initialize(this.GetLocalizedString<WorkspaceBase>(LocalizationKeys.SavedWorkspace));
            History.Add(historyItem);
        }

        #endregion

        void IWorkspace.SetFileName(string newFileName)
        {
            fileName = newFileName;
            // Relative paths resolve against the location of the new file from now on.
            StartupDirectory = GetPhysicalPath();
            // The backing field is written directly, so a new file name clears the modified state
            // without publishing a change message.
            isModified = false;
        }

        IConcept IWorkspace.Find(Predicate<IConcept> predicate)
        {
            // Delegates to the inherited search, exposed under the explicit interface member.
            return Find(predicate);
        }

        #region Helpers

        /// <summary>
        /// Verifies if the service is registered on the IWorkspace.
        /// </summary>
        /// <typeparam name="T">Type of service</typeparam>
        /// <param name="service">Service instance</param>
        private static void VerifyService<T>(T service)
        {
            // The exception names the declared service type, which says which configuration entry
            // was null.
            if (service == null)
                throw new InvalidOperationException($"{typeof(T)} is not specified.");
        }
        /// <summary>
        /// Constructs acceleration unit using length unit
        /// </summary>
        /// <param name="length">Length unit</param>
        /// <returns>Acceleration unit</returns>
        private static string GetAccelerationUnit(string length)
        {
            return $"{length}/s^2";
        }
        /// <summary>
        /// Construct density unit using length and mass unit
        /// </summary>
        /// <param name="mass">Mass unit</param>
        /// <param name="length">Length unit</param>
        /// <returns>Density unit</returns>
        private static string GetDensityUnit(string mass, string length)
        {
            return $"{mass}/{length}^3";
        }
        /// <summary>
        /// Constructs velocity unit using length unit
        /// </summary>
        /// <param name="length">Length unit</param>
        /// <returns>Velocity unit</returns>
        private static string GetVelocityUnit(string length)
        {
            return $"{length}/s";
        }
        /// <summary>
        /// Constructs area unit using length unit
        /// </summary>
        /// <param name="length">Length unit</param>
        /// <returns>Area unit</returns>
        private static string GetAreaUnit(string length)
        {
            return $"{length}^2";
        }
        /// <summary>
        /// Constructs volume unit using length unit
        /// </summary>
        /// <param name="length">Length unit</param>
        /// <returns>Volume unit</returns>
        private static string GetVolumeUnit(string length)
        {
            return $"{length}^3";
        }
        /// <summary>
        /// Constructs kinematic viscosity unit using length unit
        /// </summary>
        /// <param name="length">Length unit</param>
        /// <returns>Kinematic viscosity unit</returns>
        private static string GetKinematicViscosityUnit(string length)
        {
            return $"{length}^2/s";
        }
        /// <summary>
        /// Constructs torque unit using force and length unit
        /// </summary>
        /// <param name="force">Force unit</param>
        /// <param name="length">Length unit</param>
        /// <returns>Moment unit</returns>
        private static string GetTorqueUnit(string force, string length)
        {
            return $"{force}*{length}";
        }
        /// <summary>
        /// Constructs the mass*length unit using mass and length unit
        /// </summary>
        /// <param name="mass">Mass unit</param>
        /// <param name="length">Length unit</param>
        /// <returns>Mass*length unit</returns>
        private static string GetMassLengthUnit(string mass, string length)
        {
            return $"{mass}*{length}";
        }
        /// <summary>
        /// Constructs wave spectral density unit using length unit
        /// </summary>
        /// <param name="length">Length unit</param>
        /// <returns>Wave spectral density unit</returns>
        private static string GetWaveSpectralDensityUnit(string length)
        {
            return $"{length}^2*s";
        }
        /// <summary>
        /// Constructs the mass moment of inertia unit using mass and length unit
        /// </summary>
        /// <param name="mass">Mass unit</param>
        /// <param name="length">Length unit</param>
        /// <returns>Mass moment of inertia unit</returns>
        private static string GetMassMomentOfInertiaUnit(string mass, string length)
        {
            return $"{mass}*{length}^2";
        }
        /// <summary>
        /// Constructs the length*angle unit using length unit
        /// </summary>
        /// <param name="length">Length unit</param>
        /// <returns>Length*angle unit</returns>
        private static string GetLengthAngleUnit(string length)
        {
            return $"{length}*rad";
        }
        /// <summary>
        /// Constructs the moment*angle unit
        /// </summary>
        /// <param name="force">Force unit</param>
        /// <param name="length">Length unit</param>
        /// <returns>Moment*angle unit</returns>
        private static string GetMomentAngleUnit(string force, string length)
        {
            return $"{force}*{length}*rad";
        }
        /// <summary>
        /// Constructs the pressure unit using force and length
        /// </summary>
        /// <param name="force">Force unit</param>
        /// <param name="length">Length unit</param>
        /// <returns>Pressure unit</returns>
        private static string GetPressureUnit(string force, string length)
        {
            // Composed strings that match a named unit are renamed, because only the named forms
            // ("Pa", "kPa", "MPa") are registered for pressure. Example: "N" and "mm" give
            // "N/mm^2", which becomes "MPa".
            string pressureUnit = $"{force}/{length}^2";
            switch (pressureUnit)
            {
                case "N/m^2":
                    pressureUnit = "Pa";
                    break;
                case "kN/m^2":
                    pressureUnit = "kPa";
                    break;
                case "N/mm^2":
                // Both combinations equal 1e6 Pa, so both map to "MPa".
                case "MN/m^2":
                    pressureUnit = "MPa";
                    break;
            }
            return pressureUnit;
        }
        /// <summary>
        /// Constructs the stiffness unit using force and length
        /// </summary>
        /// <param name="force">Force unit</param>
        /// <param name="length">Length unit</param>
        /// <returns>Stiffness unit</returns>
        private static string GetStiffnessUnit(string force, string length)
        {
            return $"{force}/{length}";
        }
        /// <summary>
        /// Constructs the force*time*length unit using force, time and length unit
        /// </summary>
        /// <param name="force">Force unit</param>
        /// <param name="length">Length unit</param>
        /// <param name="time">Time unit</param>
        /// <returns>Force*time*length</returns>
        private static string GetForceTimeLengthUnit(string force, string length, string time)
        {
            return $"{force}*{time}*{length}";
        }
        /// <summary>
        /// Constructs the force*time/length unit using force, time and length unit
        /// </summary>
        /// <param name="force">Force unit</param>
        /// <param name="length">Length unit</param>
        /// <param name="time">Time unit</param>
        /// <returns>Force*time/length</returns>
        private static string GetForceTimeDividedByLengthUnit(string force, string length, string time)
        {
            return $"{force}*{time}/{length}";
        }
        /// <summary>
        /// Constructs linear momentum unit using mass, length and time unit
        /// </summary>
        /// <param name="mass">Mass unit</param>
        /// <param name="length">Length unit</param>
        /// <param name="time">Time unit</param>
        /// <returns>Linear momentum unit</returns>
        private static string GetLinearMomentumUnit(string mass, string length, string time)
        {
            return $"{mass}*{length}/{time}";
        }
        /// <summary>
        /// Derives the force unit from mass and length unit
        /// </summary>
        /// <param name="mass">Mass unit</param>
        /// <param name="length">Length unit</param>
        /// <returns>Force unit</returns>
        private static string GetForceUnit(string mass, string length)
        {
            // Imperial masses map straight to their force unit whatever the length unit is: "kips"
            // gives "kipf", and "lb" or "slug" gives "lbf".
            switch (mass)
            {
                case "kips":
                    return "kipf";
                case "lb":
                case "slug":
                    return "lbf";
                default:
                    // Metric combinations are composed and then renamed to a registered force
                    // unit. Example: "tonne" and "m" give "tonne*m/s^2", which becomes "kN". Any
                    // combination not listed stays in composed form and is normally rejected by
                    // the registration check in ChangeForceUnit.
                    var force = $"{mass}*{length}/s^2";
                    switch (force)
                    {
                        // "kg*mm/s^2" is mapped to "N" even though it is a thousandth of a newton.
                        // The result is a display choice and does not scale any value.
                        case "kg*m/s^2":
                        case "kg*mm/s^2":
                        case "tonne*mm/s^2":
                            force = "N";
                            break;
                        case "tonne*m/s^2":
                            force = "kN";
                            break;
                    }
                    return force;
            }
        }
        /// <summary>
        /// Registers the unit as special unit of the quantity type so that it won't be derived from mass/length units.
        /// </summary>
        /// <typeparam name="T">Type of quantity.</typeparam>
        /// <param name="unit">Unit.</param>
        private void RegisterSpecialUnits<T>(string unit)
            where T : IQuantity
        {
            // The key is the quantity type's simple name. Registering the same unit twice adds a
            // duplicate entry, which Contains tolerates.
            var key = typeof(T).Name;
            List<string> units;
            if (specialUnits.TryGetValue(key, out units))
            {
                units.Add(unit);
                return;
            }
            // The first registration for a type creates its list.
            specialUnits.Add(key, new List<string> {unit});
        }
        /// <summary>
        /// Checks whether the unit is special unit of given quantity. 
        /// </summary>
        /// <typeparam name="T">Quantity type.</typeparam>
        /// <param name="unit">Unit.</param>
        /// <returns><c>true</c> if the unit is special unit of the quantity, <c>false</c> otherwise.</returns>
        private bool IsSpecialUnit<T>(string unit)
            where T : IQuantity
        {
            var key = typeof(T).Name;
            // Returns false for a quantity that has no special units registered. The dictionary
            // indexer is reached only after ContainsKey succeeds.
            return specialUnits.ContainsKey(key) && specialUnits[key].Contains(unit);
        }
        /// <summary>
        /// Performs the operations when acceleration unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the acceleration unit.</param>
        /// <param name="value">Updated value of the acceleration unit.</param>
        private void OnAccelerationUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Acceleration>(value);
        }

        /// <summary>
        /// Performs the operations when angle unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the angle unit.</param>
        /// <param name="value">Updated value of the angle unit.</param>
        private void OnAngleUnitChanged(string oldValue, string value)
        {
            // Angle, time and the remaining handlers only update the display unit. Nothing is
            // derived from these units.
            SetDisplayUnit<Angle>(value);
        }

        /// <summary>
        /// Performs the operations when area unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the area unit.</param>
        /// <param name="value">Updated value of the area unit.</param>
        private void OnAreaUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Area>(value);
        }

        /// <summary>
        /// Performs the operations when density unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the density unit.</param>
        /// <param name="value">Updated value of the density unit.</param>
        private void OnDensityUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Density>(value);
        }

        /// <summary>
        /// Performs the operations when force unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the force unit.</param>
        /// <param name="value">Updated value of the force unit.</param>
        private void OnForceUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Force>(value);
            // While services are not initialized (construction, deserialization), only the display
            // unit is updated. Derived units are left exactly as stored, so loading a workspace
            // does not rewrite saved units in whatever order the properties arrive.
            if (!areServicesInitialized)
                return;
            // A special force unit such as "kgf" or "tonnef" has no matching composed string
            // (there is no "kgf*m"), so the derived units keep their current values.
            if (IsSpecialUnit<Force>(ForceUnit))
                return;
            // The derived units below read ForceUnit, so they pick up the value just set. Example:
            // with ForceUnit "kN" and LengthUnit "m", moment becomes "kN*m" and pressure becomes
            // "kPa".
            ChangeMomentUnit();
            ChangeMomentAngleUnit();
            ChangePressureUnit();
            ChangeForceTimeLengthUnit();
            ChangeForceTimeDividedByLengthUnit();
            ChangeStiffnessUnit();            
        }

        /// <summary>
        /// Performs the operations when stiffness unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the stiffness unit.</param>
        /// <param name="value">Updated value of the stiffness unit.</param>
        private void OnStiffnessUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Stiffness>(value);
        }
        /// <summary>
        /// Performs the operations when force time length unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the force time length unit.</param>
        /// <param name="value">Updated value of the force time length unit.</param>
        private void OnForceTimeLengthUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<ForceTimeLength>(value);
        }

        /// <summary>
        /// Performs the operations when force time divided by length unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the force time divided by length unit.</param>
        /// <param name="value">Updated value of the force time divided by length unit.</param>
        private void OnForceTimeDividedByLengthUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<ForceTimeDividedByLength>(value);
        }

        /// <summary>
        /// Performs the operations when linear momentum unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the linear momentum unit.</param>
        /// <param name="value">Updated value of the linear momentum unit.</param>
        private void OnLinearMomentumUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<LinearMomentum>(value);
        }        
        /// <summary>
        /// Performs the operations when fraction unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the fraction unit.</param>
        /// <param name="value">Updated value of the fraction unit.</param>
        private void OnFractionUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Fraction>(value);
        }
        /// <summary>
        /// Performs the operations when kinematic viscosity unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the kinematic viscosity unit.</param>
        /// <param name="value">Updated value of the kinematic viscosity unit.</param>
        private void OnKinematicViscosityUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<KinematicViscosity>(value);
        }
        /// <summary>
        /// Performs the operations when length unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the length unit.</param>
        /// <param name="value">Updated value of the length unit.</param>
        private void OnLengthUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Length>(value);
            if (!areServicesInitialized)
                return;
            // Force is re-derived first because moment, pressure, stiffness and the force*time
            // units below are built from ForceUnit. Setting ForceUnit also re-runs
            // OnForceUnitChanged, which recomputes those same units once more; the calls that
            // follow give the same result.
            ChangeForceUnit();
            ChangeAccelerationUnit();
            ChangeDensityUnit();
            ChangeVelocityUnit();
            ChangeAreaUnit();
            ChangeVolumeUnit();
            ChangeKinematicViscosityUnit();
            ChangeMomentUnit();
            ChangeLengthAngleUnit();
            ChangeMomentAngleUnit();
            ChangePressureUnit();
            ChangeMassLengthUnit();
            ChangeMassMomentOfInertiaUnit();
            ChangeWaveSpectralDensityUnit();
            ChangeStiffnessUnit();
            ChangeForceTimeLengthUnit();
            ChangeLinearMomentumUnit();
            ChangeForceTimeDividedByLengthUnit();
        }

        /// <summary>
        /// Performs the operations when mass unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the mass unit.</param>
        /// <param name="value">Updated value of the mass unit.</param>
        private void OnMassUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Mass>(value);
            if (!areServicesInitialized)
                return;
            // Force is re-derived first for the same reason as in OnLengthUnitChanged. Setting
            // ForceUnit re-derives the force-based units through OnForceUnitChanged.
            ChangeForceUnit();
            ChangeDensityUnit();
            ChangeMassLengthUnit();
            ChangeMassMomentOfInertiaUnit();
            ChangeLinearMomentumUnit();
        }
        
        private void ChangeForceUnit()
        {
            // The check is against the current force unit. Once a special force unit is chosen,
            // changing mass or length never replaces it.
            if (IsSpecialUnit<Force>(ForceUnit))
                return;
            // A derived unit string is applied only when the provider has it registered. Otherwise
            // the current unit stays. Example: mass "kg" and length "ft" give "kg*ft/s^2", which
            // is not registered, so ForceUnit is unchanged.
            var forceUnit = GetForceUnit(MassUnit, LengthUnit);
            if (unitProvider.GetUnits<Force>().ContainsKey(forceUnit))
                ForceUnit = forceUnit;            
        }
        private void ChangeLinearMomentumUnit()
        {
            // The composed string includes the current time unit. With time "h", for example,
            // "kg*m/h" is not registered, so the momentum unit stays unchanged.
            if (IsSpecialUnit<LinearMomentum>(LinearMomentumUnit))
                return;
            var linearMomentumUnit = GetLinearMomentumUnit(MassUnit, LengthUnit, TimeUnit);
            if (unitProvider.GetUnits<LinearMomentum>().ContainsKey(linearMomentumUnit))
                LinearMomentumUnit = linearMomentumUnit;
        }
        private void ChangeForceTimeLengthUnit()
        {
            if (IsSpecialUnit<ForceTimeLength>(ForceTimeLengthUnit))
                return;
            // Built as force*time*length. Example: "kN", "m" and "s" give "kN*s*m", which matches
            // a registered name.
            var forceTimeLengthUnitt = GetForceTimeLengthUnit(ForceUnit, LengthUnit, TimeUnit);
            if (unitProvider.GetUnits<ForceTimeLength>().ContainsKey(forceTimeLengthUnitt))
                ForceTimeLengthUnit = forceTimeLengthUnitt;
        }
        private void ChangeForceTimeDividedByLengthUnit()
        {
            if (IsSpecialUnit<ForceTimeDividedByLength>(ForceTimeDividedByLengthUnit))
                return;
            // Example: "kN", "m" and "s" give "kN*s/m", which is registered at 1e3 N*s/m.
            var forceTimeDividedByLengthUnit = GetForceTimeDividedByLengthUnit(ForceUnit, LengthUnit, TimeUnit);
            if (unitProvider.GetUnits<ForceTimeDividedByLength>().ContainsKey(forceTimeDividedByLengthUnit))
                ForceTimeDividedByLengthUnit = forceTimeDividedByLengthUnit;
        }
        private void ChangeStiffnessUnit()
        {
            if (IsSpecialUnit<Stiffness>(StiffnessUnit))
                return;
            // Example: "kN" and "mm" give "kN/mm", which is registered at 1e6 N/m.
            var stiffnessUnit = GetStiffnessUnit(ForceUnit, LengthUnit);
            if (unitProvider.GetUnits<Stiffness>().ContainsKey(stiffnessUnit))
                StiffnessUnit = stiffnessUnit;           
        }
        private void ChangeAccelerationUnit()
        {
            if (IsSpecialUnit<Acceleration>(AccelerationUnit))
                return;
            // The time part is fixed to seconds, so the time unit does not affect acceleration.
            var accelerationUnit = GetAccelerationUnit(LengthUnit);
            if (unitProvider.GetUnits<Acceleration>().ContainsKey(accelerationUnit))
                AccelerationUnit = accelerationUnit;           
        }
        private void ChangeDensityUnit()
        {
            if (IsSpecialUnit<Density>(DensityUnit))
                return;
            // Example: "tonne" and "m" give "tonne/m^3", which is registered at 1e3 kg/m^3.
            var densityUnit = GetDensityUnit(MassUnit, LengthUnit);
            if (unitProvider.GetUnits<Density>().ContainsKey(densityUnit))
                DensityUnit = densityUnit;            
        }
        private void ChangeVelocityUnit()
        {
            if (IsSpecialUnit<Velocity>(VelocityUnit))
                return;
            // A special unit such as "knot" blocks the update, so a length change does not replace
            // it with "ft/s".
            var velocityUnit = GetVelocityUnit(LengthUnit);
            if (unitProvider.GetUnits<Velocity>().ContainsKey(velocityUnit))
                VelocityUnit = velocityUnit;
        }
        private void ChangeAreaUnit()
        {
            if (IsSpecialUnit<Area>(AreaUnit))
                return;
            // Example: "ft" gives "ft^2". Special units are checked first.
            var areaUnit = GetAreaUnit(LengthUnit);
            if (unitProvider.GetUnits<Area>().ContainsKey(areaUnit))
                AreaUnit = areaUnit;
        }
        private void ChangeVolumeUnit()
        {
            // "L" is special, so a selected litre unit survives length changes.
            if (IsSpecialUnit<Volume>(VolumeUnit)) return;
            var volumeUnit = GetVolumeUnit(LengthUnit);
            if (unitProvider.GetUnits<Volume>().ContainsKey(volumeUnit))
                VolumeUnit = volumeUnit;
        }
        private void ChangeKinematicViscosityUnit()
        {
            if (IsSpecialUnit<KinematicViscosity>(KinematicViscosityUnit)) return;
            // The time part is fixed to seconds, so the time unit does not affect kinematic
            // viscosity.
            var kinematicViscosityUnit = GetKinematicViscosityUnit(LengthUnit);
            if (unitProvider.GetUnits<KinematicViscosity>().ContainsKey(kinematicViscosityUnit))
                KinematicViscosityUnit = kinematicViscosityUnit;
        }
        private void ChangeMomentUnit()
        {
            // Example: "N" and "mm" give "N*mm". An unregistered combination such as "kgf*m" would
            // be rejected by the check below.
            if (IsSpecialUnit<Torque>(MomentUnit)) return;
            var torqueUnit = GetTorqueUnit(ForceUnit, LengthUnit);
            if (unitProvider.GetUnits<Torque>().ContainsKey(torqueUnit))
                MomentUnit = torqueUnit;
        }
        private void ChangeMassLengthUnit()
        {
            if (IsSpecialUnit<MassLength>(MassLengthUnit)) return;
            // Example: "tonne" and "mm" give "tonne*mm", which equals 1 kg*m.
            var massLengthUnit = GetMassLengthUnit(MassUnit, LengthUnit);
            if (unitProvider.GetUnits<MassLength>().ContainsKey(massLengthUnit))
                MassLengthUnit = massLengthUnit;
        }
        private void ChangeMassMomentOfInertiaUnit()
        {
            if (IsSpecialUnit<MassMomentOfInertia>(MassMomentOfInertiaUnit)) return;
            // Example: "lb" and "ft" give "lb*ft^2", which matches the library's
            // pound-foot-squared registration.
            var massMomentOfInertiaUnit = GetMassMomentOfInertiaUnit(MassUnit, LengthUnit);
            if (unitProvider.GetUnits<MassMomentOfInertia>().ContainsKey(massMomentOfInertiaUnit))
                MassMomentOfInertiaUnit = massMomentOfInertiaUnit;
        }
        private void ChangeWaveSpectralDensityUnit()
        {
            // The time part is fixed to seconds, so a chosen "h" or "y" variant is replaced by the
            // "*s" form whenever length changes.
            if (IsSpecialUnit<LengthSquaredTime>(WaveSpectralDensityUnit)) return;
            var waveSpectralDensityUnit = GetWaveSpectralDensityUnit(LengthUnit);
            if (unitProvider.GetUnits<LengthSquaredTime>().ContainsKey(waveSpectralDensityUnit))
                WaveSpectralDensityUnit = waveSpectralDensityUnit;
        }
        private void ChangePressureUnit()
        {
            if (IsSpecialUnit<Pressure>(PressureUnit)) return;
            // The renaming in GetPressureUnit runs before the registration check, so composed
            // metric forms resolve to "Pa", "kPa" or "MPa".
            var pressureUnit = GetPressureUnit(ForceUnit, LengthUnit);
            if (unitProvider.GetUnits<Pressure>().ContainsKey(pressureUnit))
                PressureUnit = pressureUnit;
        }
        private void ChangeMomentAngleUnit()
        {
            if (IsSpecialUnit<TorqueAngle>(MomentAngleUnit)) return;
            // The angle part is always radians, whatever AngleUnit is.
            var torqueAngleUnit = GetMomentAngleUnit(ForceUnit, LengthUnit);
            if (unitProvider.GetUnits<TorqueAngle>().ContainsKey(torqueAngleUnit))
                MomentAngleUnit = torqueAngleUnit;
        }
        private void ChangeLengthAngleUnit()
        {
            if (IsSpecialUnit<LengthAngle>(LengthAngleUnit)) return;
            // The angle part is always radians, whatever AngleUnit is.
            var lengthAngleUnit = GetLengthAngleUnit(LengthUnit);
            if (unitProvider.GetUnits<LengthAngle>().ContainsKey(lengthAngleUnit))
                LengthAngleUnit = lengthAngleUnit;
        }
        /// <summary>
        /// Performs the operations when moment angle unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the moment angle unit.</param>
        /// <param name="value">Updated value of the moment angle unit.</param>
        private void OnMomentAngleUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<TorqueAngle>(value);
        }

        /// <summary>
        /// Performs the operations when length angle unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the length angle unit.</param>
        /// <param name="value">Updated value of the length angle unit.</param>
        private void OnLengthAngleUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<LengthAngle>(value);
        }

        /// <summary>
        /// Performs the operations when pressure unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the pressure unit.</param>
        /// <param name="value">Updated value of the pressure unit.</param>
        private void OnPressureUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Pressure>(value);
        }

        /// <summary>
        /// Performs the operations when frequency unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the frequency unit.</param>
        /// <param name="value">Updated value of the frequency unit.</param>
        private void OnFrequencyUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Frequency>(value);
        }
        /// <summary>
        /// Performs the operations when mass length unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the mass length unit.</param>
        /// <param name="value">Updated value of the mass length unit.</param>
        private void OnMassLengthUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<MassLength>(value);
        }
        /// <summary>
        /// Performs the operations when mass moment of inertia unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the mass moment of inertia unit.</param>
        /// <param name="value">Updated value of the mass moment of inertia unit.</param>
        private void OnMassMomentOfInertiaUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<MassMomentOfInertia>(value);
        }
        /// <summary>
        /// Performs the operations when wave spectral density unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the wave spectral density unit.</param>
        /// <param name="value">Updated value of wave spectral density unit.</param>
        private void OnWaveSpectralDensityUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<LengthSquaredTime>(value);
        }

        /// <summary>
        /// Performs the operations when time unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the time unit.</param>
        /// <param name="value">Updated value of the time unit.</param>
        private void OnTimeUnitChanged(string oldValue, string value)
        {
            // Time is not propagated. Linear momentum picks up the time unit only on the next mass
            // or length change.
            SetDisplayUnit<Time>(value);
        }

        /// <summary>
        /// Performs the operations when moment unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of moment unit.</param>
        /// <param name="value">Updated value of the moment unit.</param>
        private void OnMomentUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Torque>(value);
        }

        /// <summary>
        /// Performs the operations when velocity unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of velocity unit.</param>
        /// <param name="value">Updated value of the velocity unit.</param>
        private void OnVelocityUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Velocity>(value);
        }

        /// <summary>
        /// Performs the operations when volume unit is changed.
        /// </summary>
        /// <param name="oldValue">Old value of volume unit.</param>
        /// <param name="value">Updated value of the volume unit.</param>
        private void OnVolumeUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Volume>(value);
        }

        /// <summary>
        /// TrySetDisplayUnit is used so an unknown unit string does not throw. The property still
        /// keeps whatever string was assigned.
        /// </summary>
        private void SetDisplayUnit<T>(string value)
            where T : IQuantity<T>
        {
            unitProvider.TrySetDisplayUnit<T>(value);
        }
        
        private void SetUnitProvider()
        {
            // InvariantCulture keeps unit parsing and formatting independent of the user's
            // regional settings.
            UnitProvider theUnitProvider = new UnitProvider(CultureInfo.InvariantCulture);

            //Length
            theUnitProvider.RegisterUnit(Length.Metre, "m");
            theUnitProvider.RegisterUnit(Length.Millimetre, "mm");
            theUnitProvider.RegisterUnit(Length.Foot, "ft");
            theUnitProvider.RegisterUnit(Length.Inch, "in");

            //Mass
            theUnitProvider.RegisterUnit(Mass.Kilogram, "kg");
            theUnitProvider.RegisterUnit(Mass.Tonne, "tonne");
            theUnitProvider.RegisterUnit(Mass.Kips, "kips");
            theUnitProvider.RegisterUnit(Mass.Pound, "lb");
            theUnitProvider.RegisterUnit(Mass.Slug, "slug");

            //Time
            theUnitProvider.RegisterUnit(Time.Second, "s");
            theUnitProvider.RegisterUnit(Time.Hour, "h");
            // "y" is a 365-day year. The same factor is used for the "m^2*y" family of units
            // below, so both stay consistent.
            theUnitProvider.RegisterUnit(365.0*Time.Day, "y");

            //Force
            theUnitProvider.RegisterUnit(Force.Newton, "N");
            theUnitProvider.RegisterUnit(1.0e3*Force.Newton, "kN");
            theUnitProvider.RegisterUnit(1.0e6*Force.Newton, "MN");
            theUnitProvider.RegisterUnit(Force.KilogramForce, "kgf");
            theUnitProvider.RegisterUnit(1.0e3*Force.KilogramForce, "tonnef");
            theUnitProvider.RegisterUnit(Force.KipForce, "kipf");
            // Registered as a multiple of newtons so that "lbf" is a Force unit that GetForceUnit
            // can return.
            theUnitProvider.RegisterUnit(4.4482216152605*Force.Newton, "lbf");

            //Angle
            theUnitProvider.RegisterUnit(Angle.Radian, "rad");
            theUnitProvider.RegisterUnit(Angle.Degree, "deg");

            //Acceleration
            theUnitProvider.RegisterUnit(Acceleration.MetrePerSecondSquared, "m/s^2");
            theUnitProvider.RegisterUnit(1.0e-3*Acceleration.MetrePerSecondSquared, "mm/s^2");
            theUnitProvider.RegisterUnit(0.3048*Acceleration.MetrePerSecondSquared, "ft/s^2");
            theUnitProvider.RegisterUnit(0.0254*Acceleration.MetrePerSecondSquared, "in/s^2");

            //Density
            theUnitProvider.RegisterUnit(Density.KilogramPerCubicMetre, "kg/m^3");
            theUnitProvider.RegisterUnit(1.0e9*Density.KilogramPerCubicMetre, "kg/mm^3");
            theUnitProvider.RegisterUnit(1.0e3*Density.KilogramPerCubicMetre, "tonne/m^3");
            theUnitProvider.RegisterUnit(1.0e12*Density.KilogramPerCubicMetre, "tonne/mm^3");
            theUnitProvider.RegisterUnit(Density.GramPerMillilitre, "g/mL");
            theUnitProvider.RegisterUnit(16018.46337396010*Density.KilogramPerCubicMetre, "kips/ft^3");
            theUnitProvider.RegisterUnit(27679904.7102031*Density.KilogramPerCubicMetre, "kips/in^3");
            theUnitProvider.RegisterUnit(Density.PoundPerCubicFoot, "lb/ft^3");
            theUnitProvider.RegisterUnit(Density.PoundPerCubicInch, "lb/in^3");
            theUnitProvider.RegisterUnit(515.378841516962*Density.KilogramPerCubicMetre, "slug/ft^3");

            //Velocity
            theUnitProvider.RegisterUnit(Velocity.MetrePerSecond, "m/s");
            theUnitProvider.RegisterUnit(1.0e-3*Velocity.MetrePerSecond, "mm/s");
            theUnitProvider.RegisterUnit(Velocity.KilometrePerHour, "km/h");
            theUnitProvider.RegisterUnit(Velocity.Knot, "knot");
            theUnitProvider.RegisterUnit(0.3048*Velocity.MetrePerSecond, "ft/s");
            theUnitProvider.RegisterUnit(0.0254*Velocity.MetrePerSecond, "in/s");
            theUnitProvider.RegisterUnit(0.44704*Velocity.MetrePerSecond, "mi/h");

            //Area
            theUnitProvider.RegisterUnit(Area.SquareMetre, "m^2");
            theUnitProvider.RegisterUnit(1.0e-6*Area.SquareMetre, "mm^2");
            theUnitProvider.RegisterUnit(Area.SquareFoot, "ft^2");
            theUnitProvider.RegisterUnit(0.00064516*Area.SquareMetre, "in^2");

            //Volume
            theUnitProvider.RegisterUnit(Volume.CubicMetre, "m^3");
            theUnitProvider.RegisterUnit(1.0e-9*Volume.CubicMetre, "mm^3");
            theUnitProvider.RegisterUnit(Volume.Litre, "L");
            theUnitProvider.RegisterUnit(0.028316846592*Volume.CubicMetre, "ft^3");
            theUnitProvider.RegisterUnit(1.6387064e-05*Volume.CubicMetre, "in^3");
           
            //Kinematic viscosity
            theUnitProvider.RegisterUnit(KinematicViscosity.SquareMetrePerSecond, "m^2/s");
            theUnitProvider.RegisterUnit(KinematicViscosity.SquareMillimetrePerSecond, "mm^2/s");
            theUnitProvider.RegisterUnit(0.09290304*KinematicViscosity.SquareMetrePerSecond, "ft^2/s");
            theUnitProvider.RegisterUnit(0.00064516*KinematicViscosity.SquareMetrePerSecond, "in^2/s");

            //Fraction
            theUnitProvider.RegisterUnit(Fraction.Frac, string.Empty);
            theUnitProvider.RegisterUnit(Fraction.Percent, "%");
            theUnitProvider.RegisterUnit(Fraction.Permil, "‰");
            theUnitProvider.RegisterUnit(Fraction.PartPerMillion, "ppm");

            //Torque
            theUnitProvider.RegisterUnit(Torque.NewtonMetre, "N*m");
            theUnitProvider.RegisterUnit(1.0e-3*Torque.NewtonMetre, "N*mm");
            theUnitProvider.RegisterUnit(1.0e3*Torque.NewtonMetre, "kN*m");
            // 1 kN*mm equals 1 N*m, so the base unit is used unscaled. The same holds for
            // "kN*mm*rad", "tonne*mm", "tonne*mm/s" and "kN*s*mm" further down.
            theUnitProvider.RegisterUnit(Torque.NewtonMetre, "kN*mm");
            theUnitProvider.RegisterUnit(1.0e6*Torque.NewtonMetre, "MN*m");
            // 1 MN*mm = 1e6 N * 1e-3 m = 1e3 N*m.
            theUnitProvider.RegisterUnit(1.0e3*Torque.NewtonMetre, "MN*mm");
            theUnitProvider.RegisterUnit(1355.8179483314*Torque.NewtonMetre, "kipf*ft");
            theUnitProvider.RegisterUnit(112.984829027617*Torque.NewtonMetre, "kipf*in");
            theUnitProvider.RegisterUnit(1.3558179483314*Torque.NewtonMetre, "lbf*ft");
            theUnitProvider.RegisterUnit(0.112984829027617*Torque.NewtonMetre, "lbf*in");

            //Stiffness
            theUnitProvider.RegisterUnit(1.0e3*Stiffness.NewtonPerMetre, "N/mm");
            theUnitProvider.RegisterUnit(1.0e3*Stiffness.NewtonPerMetre, "kN/m");
            theUnitProvider.RegisterUnit(1.0e6*Stiffness.NewtonPerMetre, "kN/mm");
            theUnitProvider.RegisterUnit(1.0e6*Stiffness.NewtonPerMetre, "MN/m");
            theUnitProvider.RegisterUnit(1.0e9*Stiffness.NewtonPerMetre, "MN/mm");
            theUnitProvider.RegisterUnit(14.5939041995*Stiffness.NewtonPerMetre, "lbf/ft");
            theUnitProvider.RegisterUnit(175.1268503937*Stiffness.NewtonPerMetre, "lbf/in");
            theUnitProvider.RegisterUnit(14593.902887139*Stiffness.NewtonPerMetre, "kipf/ft");
            theUnitProvider.RegisterUnit(175126.83464567*Stiffness.NewtonPerMetre, "kipf/in");

            //Length angle
            theUnitProvider.RegisterUnit(LengthAngle.MetreRadian, "m*rad");
            theUnitProvider.RegisterUnit(1.0e-3*LengthAngle.MetreRadian, "mm*rad");
            theUnitProvider.RegisterUnit(0.3048*LengthAngle.MetreRadian, "ft*rad");
            theUnitProvider.RegisterUnit(0.0254*LengthAngle.MetreRadian, "in*rad");

            //Moment angle
            theUnitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian, "N*m*rad");
            theUnitProvider.RegisterUnit(1.0e-3*TorqueAngle.NewtonMetreRadian, "N*mm*rad");
            theUnitProvider.RegisterUnit(1.0e3*TorqueAngle.NewtonMetreRadian, "kN*m*rad");
            theUnitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian, "kN*mm*rad");
            theUnitProvider.RegisterUnit(1.0e6*TorqueAngle.NewtonMetreRadian, "MN*m*rad");
            theUnitProvider.RegisterUnit(1.0e3*TorqueAngle.NewtonMetreRadian, "MN*mm*rad");
            theUnitProvider.RegisterUnit(1355.8179483314*TorqueAngle.NewtonMetreRadian, "kipf*ft*rad");
            theUnitProvider.RegisterUnit(112.984829027617*TorqueAngle.NewtonMetreRadian, "kipf*in*rad");
            theUnitProvider.RegisterUnit(1.3558179483314*TorqueAngle.NewtonMetreRadian, "lbf*ft*rad");
            theUnitProvider.RegisterUnit(0.112984829027617*TorqueAngle.NewtonMetreRadian, "lbf*in*rad");

            //Pressure
            theUnitProvider.RegisterUnit(Pressure.Pascal, "Pa");
            theUnitProvider.RegisterUnit(Pressure.Kilopascal, "kPa");
            theUnitProvider.RegisterUnit(Pressure.Megapascal, "MPa");
            theUnitProvider.RegisterUnit(47880.2589803358*Pressure.Pascal, "kipf/ft^2");
            theUnitProvider.RegisterUnit(6894757.29316836*Pressure.Pascal, "kipf/in^2");
            theUnitProvider.RegisterUnit(47.8802589803358*Pressure.Pascal, "lbf/ft^2");
            theUnitProvider.RegisterUnit(6894.75729316836*Pressure.Pascal, "lbf/in^2");

            //Frequency
            theUnitProvider.RegisterUnit(1.0/(2.0*Math.PI)*Frequency.Hertz, "rad/s");
            theUnitProvider.RegisterUnit(Frequency.Hertz, "Hz");

            //Mass length
            theUnitProvider.RegisterUnit(MassLength.KilogramMetre, "kg*m");
            theUnitProvider.RegisterUnit(1.0e-3*MassLength.KilogramMetre, "kg*mm");
            theUnitProvider.RegisterUnit(1.0e3*MassLength.KilogramMetre, "tonne*m");
            theUnitProvider.RegisterUnit(MassLength.KilogramMetre, "tonne*mm");
            theUnitProvider.RegisterUnit(138.254954376*MassLength.KilogramMetre, "kips*ft");
            theUnitProvider.RegisterUnit(11.521246198*MassLength.KilogramMetre, "kips*in");
            theUnitProvider.RegisterUnit(0.138254954376*MassLength.KilogramMetre, "lb*ft");
            theUnitProvider.RegisterUnit(0.011521246198*MassLength.KilogramMetre, "lb*in");
            theUnitProvider.RegisterUnit(4.44822162*MassLength.KilogramMetre, "slug*ft");

            //Mass moment of inertia
            theUnitProvider.RegisterUnit(MassMomentOfInertia.KilogramMetreSquared, "kg*m^2");
            theUnitProvider.RegisterUnit(1.0e-6*MassMomentOfInertia.KilogramMetreSquared, "kg*mm^2");
            theUnitProvider.RegisterUnit(1.0e3*MassMomentOfInertia.KilogramMetreSquared, "tonne*m^2");
            theUnitProvider.RegisterUnit(1.0e-3*MassMomentOfInertia.KilogramMetreSquared, "tonne*mm^2");
            theUnitProvider.RegisterUnit(MassMomentOfInertia.PoundFootSquared, "lb*ft^2");
            theUnitProvider.RegisterUnit(MassMomentOfInertia.PoundInchSquared, "lb*in^2");
            theUnitProvider.RegisterUnit(1.0e3*MassMomentOfInertia.PoundFootSquared, "kips*ft^2");
            theUnitProvider.RegisterUnit(1.0e3*MassMomentOfInertia.PoundInchSquared, "kips*in^2");
            theUnitProvider.RegisterUnit(32.174049*MassMomentOfInertia.PoundFootSquared, "slug*ft^2");

            //Length squared time
            theUnitProvider.RegisterUnit(Length.Metre.Value*Length.Metre.Value*Time.Second.Value* LengthSquaredTime.MeterSquaredSecond, "m^2*s");
            theUnitProvider.RegisterUnit(Length.Metre.Value*Length.Metre.Value*Time.Hour.Value*  LengthSquaredTime.MeterSquaredSecond, "m^2*h");
            theUnitProvider.RegisterUnit(Length.Metre.Value*Length.Metre.Value*365.0*Time.Day.Value*  LengthSquaredTime.MeterSquaredSecond, "m^2*y");
            theUnitProvider.RegisterUnit(Length.Millimetre.Value*Length.Millimetre.Value*Time.Second.Value*  LengthSquaredTime.MeterSquaredSecond, "mm^2*s");
            theUnitProvider.RegisterUnit(Length.Millimetre.Value*Length.Millimetre.Value*Time.Hour.Value*  LengthSquaredTime.MeterSquaredSecond, "mm^2*h");
            theUnitProvider.RegisterUnit(Length.Millimetre.Value*Length.Millimetre.Value*365.0*Time.Day.Value*  LengthSquaredTime.MeterSquaredSecond, "mm^2*y");
            theUnitProvider.RegisterUnit(Length.Foot.Value*Length.Foot.Value*Time.Second.Value* LengthSquaredTime.MeterSquaredSecond, "ft^2*s");
            theUnitProvider.RegisterUnit(Length.Foot.Value*Length.Foot.Value*Time.Hour.Value*  LengthSquaredTime.MeterSquaredSecond, "ft^2*h");
            theUnitProvider.RegisterUnit(Length.Foot.Value*Length.Foot.Value*365.0*Time.Day.Value*  LengthSquaredTime.MeterSquaredSecond, "ft^2*y");
            theUnitProvider.RegisterUnit(Length.Inch.Value*Length.Inch.Value*Time.Second.Value*LengthSquaredTime.MeterSquaredSecond, "in^2*s");
            theUnitProvider.RegisterUnit(Length.Inch.Value*Length.Inch.Value*Time.Hour.Value*  LengthSquaredTime.MeterSquaredSecond, "in^2*h");
            theUnitProvider.RegisterUnit(Length.Inch.Value*Length.Inch.Value*365.0*Time.Day.Value*  LengthSquaredTime.MeterSquaredSecond, "in^2*y");

            //LinearMomentum
            theUnitProvider.RegisterUnit(1.0e-3*LinearMomentum.KilogramMeterPerSecond, "kg*mm/s");
            theUnitProvider.RegisterUnit(1.0e3*LinearMomentum.KilogramMeterPerSecond, "tonne*m/s");
            theUnitProvider.RegisterUnit(LinearMomentum.KilogramMeterPerSecond, "tonne*mm/s");
            theUnitProvider.RegisterUnit(0.138254954376*LinearMomentum.KilogramMeterPerSecond, "lb*ft/s");
            theUnitProvider.RegisterUnit(0.011521246198*LinearMomentum.KilogramMeterPerSecond, "lb*in/s");
            theUnitProvider.RegisterUnit(138.254954376*LinearMomentum.KilogramMeterPerSecond, "kips*ft/s");
            theUnitProvider.RegisterUnit(11.521246198*LinearMomentum.KilogramMeterPerSecond, "kips*in/s");
            theUnitProvider.RegisterUnit(4.44822162*LinearMomentum.KilogramMeterPerSecond, "slug*ft/s");

            // ForceTimeLength
            theUnitProvider.RegisterUnit(1.0e-3*ForceTimeLength.NewtonSecondMeter, "N*s*mm");
            theUnitProvider.RegisterUnit(1.0e3*ForceTimeLength.NewtonSecondMeter, "kN*s*m");
            theUnitProvider.RegisterUnit(ForceTimeLength.NewtonSecondMeter, "kN*s*mm");
            theUnitProvider.RegisterUnit(1.0e6*ForceTimeLength.NewtonSecondMeter, "MN*s*m");
            theUnitProvider.RegisterUnit(1.0e3*ForceTimeLength.NewtonSecondMeter, "MN*s*mm");
            theUnitProvider.RegisterUnit(1355.8179483314*ForceTimeLength.NewtonSecondMeter, "kipf*s*ft");
            theUnitProvider.RegisterUnit(112.984829027617*ForceTimeLength.NewtonSecondMeter, "kipf*s*in");
            theUnitProvider.RegisterUnit(1.3558179483314*ForceTimeLength.NewtonSecondMeter, "lbf*s*ft");
            theUnitProvider.RegisterUnit(0.112984829027617*ForceTimeLength.NewtonSecondMeter, "lbf*s*in");

            // ForceTimeDividedByLength
            theUnitProvider.RegisterUnit(1.0e3*ForceTimeDividedByLength.NewtonSecondDividedByMeter, "N*s/mm");
            theUnitProvider.RegisterUnit(1.0e3*ForceTimeDividedByLength.NewtonSecondDividedByMeter, "kN*s/m");
            theUnitProvider.RegisterUnit(1.0e6*ForceTimeDividedByLength.NewtonSecondDividedByMeter, "kN*s/mm");
            theUnitProvider.RegisterUnit(1.0e6*ForceTimeDividedByLength.NewtonSecondDividedByMeter, "MN*s/m");
            theUnitProvider.RegisterUnit(1.0e9*ForceTimeDividedByLength.NewtonSecondDividedByMeter, "MN*s/mm");
            theUnitProvider.RegisterUnit(14593.902887139*ForceTimeDividedByLength.NewtonSecondDividedByMeter, "kipf*s/ft");
            theUnitProvider.RegisterUnit(175126.83464567*ForceTimeDividedByLength.NewtonSecondDividedByMeter, "kipf*s/in");
            theUnitProvider.RegisterUnit(14.5939041995*ForceTimeDividedByLength.NewtonSecondDividedByMeter, "lbf*s/ft");
            theUnitProvider.RegisterUnit(175.1268503937*ForceTimeDividedByLength.NewtonSecondDividedByMeter, "lbf*s/in");

            // The display unit for this quantity is set here as well as in the constructor,
            // because the constructor's WaveSpectralDensityUnit setter does nothing when the value
            // is unchanged.
            theUnitProvider.TrySetDisplayUnit(typeof(LengthSquaredTime), "m^2*s");
            // These calls register the library's own units for quantities that have none, or only
            // a few, listed above. The string-composed derivations still match only the names
            // registered here or above.
            theUnitProvider.RegisterUnits(typeof(ForceTimeLength));
            theUnitProvider.RegisterUnits(typeof(ForceTimeDividedByLength));
            theUnitProvider.RegisterUnits(typeof(ForceTimeSquaredDividedByLengthSquared));
            theUnitProvider.RegisterUnits(typeof(ForceTimeSquaredLength));
            theUnitProvider.RegisterUnits(typeof(LinearMomentum));
            theUnitProvider.RegisterUnits(typeof(Stiffness));
            theUnitProvider.RegisterUnits(typeof(Curvature));
            theUnitProvider.RegisterUnits(typeof(Energy));
            theUnitProvider.RegisterUnits(typeof(FirstMomentOfArea));
            theUnitProvider.RegisterUnits(typeof(RotationalStiffness));
            theUnitProvider.RegisterUnits(typeof(SecondMomentOfArea));
            theUnitProvider.RegisterUnits(typeof(SectionModulus));
            theUnitProvider.RegisterUnits(typeof(Temperature));
            theUnitProvider.RegisterUnits(typeof(TemperatureDifference));
            theUnitProvider.RegisterUnits(typeof(TypographicResolution));

            // Special units are display units that cannot be built from the mass, length and force
            // unit strings. While one of these is selected, the Change* helpers leave that
            // quantity and the units that depend on it alone, so a user's choice such as "h" or
            // "knot" is not overwritten.
            RegisterSpecialUnits<Time>("h");
            RegisterSpecialUnits<Time>("y");
            RegisterSpecialUnits<Force>("kgf");
            RegisterSpecialUnits<Force>("tonnef");
            RegisterSpecialUnits<Density>("g/mL");
            RegisterSpecialUnits<Velocity>("km/h");
            RegisterSpecialUnits<Velocity>("knot");
            RegisterSpecialUnits<Velocity>("mi/h");
            RegisterSpecialUnits<Volume>("L");
            // The provider is assigned only after every registration, so GetUnitProvider never
            // returns a half-filled table.
            unitProvider = theUnitProvider;
            // Setting the library-wide default means any code that uses UnitProvider.Default sees
            // this workspace's units. Each new workspace replaces it, so the last one constructed
            // wins.
            UnitProvider.Default = unitProvider;
        }

        /// <summary>
        /// Performs the operations when a concept in the workspace is deleted.
        /// </summary>
        /// <param name="message"></param>
        private void OnConceptDeleted(ConceptDeletedMessage message)
        {
            // Every descendant WorkspaceObject gets the chance to drop references to the deleted
            // concept. A deleted concept that is not a WorkspaceObject is passed as null.
            this.GetDescendants<WorkspaceObject>(false).ForEach(x =>
                x.UpdateForDeletion(message.Concept as WorkspaceObject, message.Parent));
        }
        /// <summary>
        /// Assigned upper bound first. Each setter checks the current error state, so a message
        /// goes out only once all three values validate together.
        /// </summary>
        private void SetNumberFormat(double upperBound, double lowerBound, int digitsCount)
        {
            ShowScientificNotationGreaterThanOrEqualTo = upperBound;
            ShowScientificNotationLessThan = lowerBound;
            NumberOfDigits = digitsCount;
        }

        private void PublishNumberFormatChanged()
        {
            // No message is sent before services exist, which covers construction and
            // deserialization.
            if (!AreServicesInitialized())
                return;

            // The property names are taken from expressions so that the error lookup keys follow
            // any rename.
            var formatPropUpperBound = ExpressionUtilities.GetName(() => ShowScientificNotationGreaterThanOrEqualTo);
            var formatPropLowerBound = ExpressionUtilities.GetName(() => ShowScientificNotationLessThan);
            var formatPropNumberOfDigits = ExpressionUtilities.GetName(() => NumberOfDigits);

            // The message is sent only when all three format settings validate. A rejected value,
            // such as an upper bound not above the lower bound or a digit count outside 1 to 15,
            // is stored but not broadcast.
            var errors = GetErrors();
            // The error collection is indexed by property name for each of the three settings.
            if (errors[formatPropUpperBound].Any() || errors[formatPropLowerBound].Any() || errors[formatPropNumberOfDigits].Any())
                return;

            // GetEventAggregator is used here, while IsModified uses the field directly. Both
            // return the same aggregator.
            GetEventAggregator().Publish(
                new NumberFormatChangedMessage(
                    ShowScientificNotationGreaterThanOrEqualTo,
                    ShowScientificNotationLessThan,
                    NumberOfDigits));
            
        }

        #endregion

        #region Json properties

        string massUnit;
        /// <summary>
        /// Unit of mass: Kilogram (default/SI compliant); Pound; Kip. If changed, update force unit too.
        /// </summary>        
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Mass))]
        [ValidUnit(typeof(Mass))]
        public string MassUnit
        {
            get
            {
                return massUnit;
            }
            set
            {
                // The old value is captured before SetValue overwrites the field. The handlers
                // accept it but do not use it.
                var oldValue = massUnit;
                // SetValue returns false for an equal value, so re-assigning the same unit
                // triggers no derivation.
                if (this.SetValue(ref massUnit, value))
                {
                    OnMassUnitChanged(oldValue, value);
                }
            }
        }

        string lengthUnit;
        /// <summary>
        /// Unit of length: Metre (default/SI compliant); Millimetre; Foot; Inch. If changed, update force unit too.
        /// </summary>       
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Length))]
        [ValidUnit(typeof(Length))]
        public string LengthUnit
        {
            get
            {
                return lengthUnit;
            }
            set
            {
                var oldValue = lengthUnit;
                // Changing the length unit re-derives force and every composed unit that includes
                // length, as long as services are initialized.
                if (this.SetValue(ref lengthUnit, value))
                {
                    OnLengthUnitChanged(oldValue, value);
                }
            }
        }

        string forceUnit;
        /// <summary>
        /// Unit of force. If changed, update moment unit too because moment unit depends on force unit.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Force))]
        [ValidUnit(typeof(Force))]
        public string ForceUnit
        {
            get
            {
                return forceUnit;
            }
            set
            {
                var oldValue = forceUnit;
                // Changing the force unit re-derives moment, moment*angle, pressure, stiffness and
                // the force*time units, unless the new force unit is special.
                if (this.SetValue(ref forceUnit, value))
                {
                    OnForceUnitChanged(oldValue, value);
                }
            }
        }

        string angleUnit;
        /// <summary>
        /// Unit of angle.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Angle))]
        [ValidUnit(typeof(Angle))]
        public string AngleUnit
        {
            get
            {
                return angleUnit;
            }
            set
            {
                var oldValue = angleUnit;
                if (this.SetValue(ref angleUnit, value))
                {
                    OnAngleUnitChanged(oldValue, value);
                }
            }
        }

        string timeUnit;
        /// <summary>
        /// Unit of time.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Time))]
        [ValidUnit(typeof(Time))]
        public string TimeUnit
        {
            get
            {
                return timeUnit;
            }
            set
            {
                var oldValue = timeUnit;
                if (this.SetValue(ref timeUnit, value))
                {
                    OnTimeUnitChanged(oldValue, value);
                }
            }
        }

        string accelerationUnit;
        /// <summary>
        /// Unit of acceleration.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Acceleration))]
        [ValidUnit(typeof(Acceleration))]
        public string AccelerationUnit
        {
            get
            {
                return accelerationUnit;
            }
            set
            {
                var oldValue = accelerationUnit;
                if (this.SetValue(ref accelerationUnit, value))
                {
                    OnAccelerationUnitChanged(oldValue, value);
                }
            }
        }

        string densityUnit;
        /// <summary>
        /// Unit of density.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Density))]
        [ValidUnit(typeof(Density))]
        public string DensityUnit
        {
            get
            {
                return densityUnit;
            }
            set
            {
                var oldValue = densityUnit;
                if (this.SetValue(ref densityUnit, value))
                {
                    OnDensityUnitChanged(oldValue, value);
                }
            }
        }

        string velocityUnit;
        /// <summary>
        /// Unit of velocity.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Velocity))]
        [ValidUnit(typeof(Velocity))]
        public string VelocityUnit
        {
            get
            {
                return velocityUnit;
            }
            set
            {
                var oldValue = velocityUnit;
                if (this.SetValue(ref velocityUnit, value))
                {
                    OnVelocityUnitChanged(oldValue, value);
                }
            }
        }

        string areaUnit;
        /// <summary>
        /// Unit of area.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Area))]
        [ValidUnit(typeof(Area))]
        public string AreaUnit
        {
            get
            {
                return areaUnit;
            }
            set
            {
                var oldValue = areaUnit;
                if (this.SetValue(ref areaUnit, value))
                {
                    OnAreaUnitChanged(oldValue, value);
                }
            }
        }

        string volumeUnit;
        /// <summary>
        /// Unit of volume.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Volume))]
        [ValidUnit(typeof(Volume))]
        public string VolumeUnit
        {
            get
            {
                return volumeUnit;
            }
            set
            {
                var oldValue = volumeUnit;
                if (this.SetValue(ref volumeUnit, value))
                {
                    OnVolumeUnitChanged(oldValue, value);
                }
            }
        }

        string kinematicViscosityUnit;
        /// <summary>
        /// Unit of kinematic viscosity.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(KinematicViscosity))]
        [ValidUnit(typeof(KinematicViscosity))]
        public string KinematicViscosityUnit
        {
            get
            {
                return kinematicViscosityUnit;
            }
            set
            {
                var oldValue = kinematicViscosityUnit;
                if (this.SetValue(ref kinematicViscosityUnit, value))
                {
                    OnKinematicViscosityUnitChanged(oldValue, value);
                }
            }
        }

        string fractionUnit;
        /// <summary>
        /// Unit of fraction.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Fraction))]
        [ValidUnit(typeof(Fraction))]
        public string FractionUnit
        {
            get
            {
                return fractionUnit;
            }
            set
            {
                var oldValue = fractionUnit;
                if (this.SetValue(ref fractionUnit, value))
                {
                    OnFractionUnitChanged(oldValue, value);
                }
            }
        }

        string momentUnit;
        /// <summary>
        /// Unit of moment
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Torque))]
        [ValidUnit(typeof(Torque))]
        public string MomentUnit
        {
            get
            {
                return momentUnit;
            }
            set
            {
                var oldValue = momentUnit;
                if (this.SetValue(ref momentUnit, value))
                {
                    OnMomentUnitChanged(oldValue, value);
                }
            }
        }

        string momentAngleUnit;
        /// <summary>
        /// Unit of moment angle
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(TorqueAngle))]
        [ValidUnit(typeof(TorqueAngle))]
        public string MomentAngleUnit
        {
            get
            {
                return momentAngleUnit;
            }
            set
            {
                var oldValue = momentAngleUnit;
                if (this.SetValue(ref momentAngleUnit, value))
                {
                    OnMomentAngleUnitChanged(oldValue, value);
                }
            }
        }
        string lengthAngleUnit;
        /// <summary>
        /// Unit of length angle
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(LengthAngle))]
        [ValidUnit(typeof(LengthAngle))]
        public string LengthAngleUnit
        {
            get
            {
                return lengthAngleUnit;
            }
            set
            {
                var oldValue = lengthAngleUnit;
                if (this.SetValue(ref lengthAngleUnit, value))
                {
                    OnLengthAngleUnitChanged(oldValue, value);
                }
            }
        }

        string pressureUnit;
        /// <summary>
        /// Unit of pressure.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Pressure))]
        [ValidUnit(typeof(Pressure))]
        public string PressureUnit
        {
            get
            {
                return pressureUnit;
            }
            set
            {
                var oldValue = pressureUnit;
                if (this.SetValue(ref pressureUnit, value))
                {
                    OnPressureUnitChanged(oldValue, value);
                }
            }
        }

        string frequencyUnit;
        /// <summary>
        /// Unit of frequency.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Frequency))]
        [ValidUnit(typeof(Frequency))]
        public string FrequencyUnit
        {
            get
            {
                return frequencyUnit;
            }
            set
            {
                var oldValue = frequencyUnit;
                if (this.SetValue(ref frequencyUnit, value))
                {
                    OnFrequencyUnitChanged(oldValue, value);
                }
            }
        }
        string massLengthUnit;
            /// <summary>
        /// Unit of mass*length.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(MassLength))]
        [ValidUnit(typeof(MassLength))]
        public string MassLengthUnit
        {
            get
            {
                return massLengthUnit;
            }
            set
            {
                var oldValue = massLengthUnit;
                if (this.SetValue(ref massLengthUnit, value))
                {
                    OnMassLengthUnitChanged(oldValue, value);
                }
            }
        }
            string massMomentOfInertiaUnit;
            /// <summary>
        /// Unit of mass*length^2.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(MassMomentOfInertia))]
        [ValidUnit(typeof(MassMomentOfInertia))]
        public string MassMomentOfInertiaUnit
        {
            get
            {
                return massMomentOfInertiaUnit;
            }
            set
            {
                var oldValue = massMomentOfInertiaUnit;
                if (this.SetValue(ref massMomentOfInertiaUnit, value))
                {
                    OnMassMomentOfInertiaUnitChanged(oldValue, value);
                }
            }
        }
            string waveSpectralDensityUnit;    
        /// <summary>
        /// Unit of length^2*time.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(LengthSquaredTime))]
        [ValidUnit(typeof(LengthSquaredTime))]
        public string WaveSpectralDensityUnit
        {
            get
            {
                return waveSpectralDensityUnit;
            }
            set
            {
                var oldValue = waveSpectralDensityUnit;
                if (this.SetValue(ref waveSpectralDensityUnit, value))
                {
                    OnWaveSpectralDensityUnitChanged(oldValue, value);
                }
            }
        }
        string stiffnessUnit;
        /// <summary>
        /// Unit of translational stiffness.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(Stiffness))]
        [ValidUnit(typeof(Stiffness))]
        public string StiffnessUnit
        {
            get
            {
                return stiffnessUnit;
            }
            set
            {
                var oldValue = stiffnessUnit;
                if (this.SetValue(ref stiffnessUnit, value))
                {
                    OnStiffnessUnitChanged(oldValue, value);
                }
            }
        }
        string forceTimeDividedByLengthUnit;
        /// <summary>
        /// Unit of force*time/length.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(ForceTimeDividedByLength))]
        [ValidUnit(typeof(ForceTimeDividedByLength))]
        public string ForceTimeDividedByLengthUnit
        {
            get
            {
                return forceTimeDividedByLengthUnit;
            }
            set
            {
                var oldValue = forceTimeDividedByLengthUnit;
                if (this.SetValue(ref forceTimeDividedByLengthUnit, value))
                {
                    OnForceTimeDividedByLengthUnitChanged(oldValue, value);
                }
            }
        }
        string forceTimeLengthUnit;
        /// <summary>
        /// Unit of Force*time*length.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(ForceTimeLength))]
        [ValidUnit(typeof(ForceTimeLength))]
        public string ForceTimeLengthUnit
        {
            get
            {
                return forceTimeLengthUnit;
            }
            set
            {
                var oldValue = forceTimeLengthUnit;
                if (this.SetValue(ref forceTimeLengthUnit, value))
                {
                    OnForceTimeLengthUnitChanged(oldValue, value);
                }
            }
        }
        string linearMomentumUnit;
        /// <summary>
        /// Unit of Linear momentum.
        /// </summary>
        [DataMember]
        [Scriptable(true, true)]
        [UnitList(typeof(LinearMomentum))]
        [ValidUnit(typeof(LinearMomentum))]
        public string LinearMomentumUnit
        {
            get
            {
                return linearMomentumUnit;
            }
            set
            {
                var oldValue = linearMomentumUnit;
                if (this.SetValue(ref linearMomentumUnit, value))
                {
                    OnLinearMomentumUnitChanged(oldValue, value);
                }
            }
        }
        #endregion
    }
}
