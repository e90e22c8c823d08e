/*
 * Defines an abstract workspace root that holds the document's metadata, its number-format
 * settings, its display units and the application services that the rest of the tree reaches
 * through it. The constructor builds a unit provider, installs it as the process-wide
 * UnitProvider.Default and applies the default number format, but publishes nothing because no
 * services exist yet. InitializeWorkspace must run next. It resolves and caches every service,
 * raises the flag that enables change messages and unit cascades, and subscribes to concept
 * deletions. Setting a base unit (length, mass or force) updates the provider's display unit and
 * then recomputes the derived unit names that are registered and not marked special.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Runtime.Serialization;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Graphics;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.IO;
using GALDALOR.Sesam.Commons.Quantities;
using PropertyTools.DataAnnotations;
using QuantityTypes;
using TorqueAngle = GALDALOR.Sesam.Commons.Quantities.TorqueAngle;
using LengthAngle = GALDALOR.Sesam.Commons.Quantities.LengthAngle;
using Mass = QuantityTypes.Mass;
using Temperature = QuantityTypes.Temperature;
using TemperatureDifference = QuantityTypes.TemperatureDifference;
using TypographicResolution = QuantityTypes.TypographicResolution;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    /// <summary>
    /// Base workspace.
    /// </summary>
    public abstract class WorkspaceBase : Folder, IWorkspace
    {
        #region Fields

        /// <summary>
        /// Maps a quantity type's simple name, without its namespace, to the unit strings that
        /// automatic derivation must leave alone. RegisterSpecialUnits fills it in SetUnitProvider,
        /// and IsSpecialUnit reads it at the start of every Change method.
        /// </summary>
        private readonly Dictionary<string, List<string>> specialUnits = new Dictionary<string, List<string>>();
        /// <summary>
        /// Built once per instance in the constructor. Every display-unit change and every
        /// registered-name lookup in the Change methods goes through this object, which
        /// SetUnitProvider also installs as UnitProvider.Default.
        /// </summary>
        private QuantityTypes.IUnitProvider unitProvider;
        private string fileName;
        private ObservableCollection<WorkspaceHistoryItem> history;
        /// <summary>
        /// Backing value for the explicit IModifiableObject.IsModified. SetFileName clears it
        /// directly, which skips the change message that the property setter would publish.
        /// </summary>
        private bool isModified;
        private DateTime created;
        private DateTime? lastModified;
        private string createdBy;
        private string lastModifiedBy;
        private string savedInVersion;
        /// <summary>
        /// These start at zero and the constructor overwrites them with the preference defaults.
        /// Their setters publish a NumberFormatChangedMessage only after InitializeWorkspace, and
        /// only when none of the three properties has a validation error.
        /// </summary>
        private double showScientificNotationGreaterThanOrEqualTo;
        private double showScientificNotationLessThan;
        private int numberOfDigits;

        /// <summary>
        /// The unit strings start as null because the constructor never assigns them. They change
        /// only through their setters, which SetInputUnits, the Change methods, scripts and other
        /// callers use. Each setter passes the new value to the provider as that quantity's display
        /// unit.
        /// </summary>
        private string massUnit;
        private string lengthUnit;
        private string forceUnit;
        private string angleUnit;
        private string timeUnit;
        private string accelerationUnit;
        private string densityUnit;
        private string velocityUnit;
        private string areaUnit;
        private string volumeUnit;
        private string kinematicViscosityUnit;
        private string fractionUnit;
        private string momentUnit;
        private string momentAngleUnit;
        private string lengthAngleUnit;
        private string pressureUnit;

        // Dependent services
        private IApplicationConstants applicationConstants;
        /// <summary>
        /// Becomes true once, at the end of InitializeWorkspace. Until then, writes to IsModified
        /// are dropped, number-format changes are not published and the base-unit setters skip the
        /// derived-unit cascade.
        /// </summary>
        private bool areServicesInitialized;
        private IBackgroundWorkerService backgroundWorkerService;
        private IContainerFacade containerFacade;
        private IChangeNotificationService changeNotificationService;
        private IEventAggregator eventAggregator;
        private IMessageBoxService messageBoxService;
        private IOpenFileDialogService openFileDialogService;
        private IJournalService journalService;
        private ILocalizationService localizationService;
        private IPlotExportService plotExportService;
        private IPictureExportService pictureExportService;
        private IPreferencesService preferencesService;
        private IApplicationPreferences applicationPreferences;
        private IScriptBuilder scriptBuilder;
        private IScriptingService scriptingService;
        private ITaskExecutionService taskExecutionService;
        private IUndoRedoService undoRedoService;
        private IWorkspaceService workspaceService;
        private IObjectFactory objectFactory;
        private IRenderingService renderingService;
        #endregion
        #region Constructor

        /// <summary>Initializes a new instance of the <see cref="WorkspaceBase" /> class.</summary>
        protected WorkspaceBase()
        {
            // SetUnitProvider must run first because it also fills the special-unit table that the
            // unit setters consult. SetNumberFormat then goes through the three property setters,
            // which publish nothing here because services are not initialized yet.
            SetUnitProvider();
            SetNumberFormat(PreferenceDefaults.ShowScientificNotationGreaterThanOrEqualTo, PreferenceDefaults.ShowScientificNotationLessThan, PreferenceDefaults.NumberOfDigits);
        }

        /// <summary>
        /// Builds the acceleration name with the time part fixed to seconds. For example, "mm"
        /// gives "mm/s^2". ChangeAccelerationUnit keeps the result only when the provider has
        /// exactly that key.
        /// </summary>
        private static string GetAccelerationUnit(string length)
        {
            return string.Format("{0}/s^2", length);
        }

        /// <summary>
        /// Example: mass "tonne" and length "m" give "tonne/m^3", which is registered. Mass "lb"
        /// with length "m" gives "lb/m^3", which is not, so ChangeDensityUnit leaves the density
        /// unit as it was.
        /// </summary>
        private static string GetDensityUnit(string mass, string length)
        {
            return string.Format("{0}/{1}^3", mass, length);
        }

        /// <summary>
        /// Time is always seconds here, so "ft" gives "ft/s". A special velocity such as "knot" or
        /// "km/h" can never come out of this builder.
        /// </summary>
        private static string GetVelocityUnit(string length)
        {
            return string.Format("{0}/s", length);
        }

        /// <summary>
        /// Example: "in" gives "in^2", and "mm" gives "mm^2". Both are registered area names.
        /// </summary>
        private static string GetAreaUnit(string length)
        {
            return string.Format("{0}^2", length);
        }

        /// <summary>
        /// Example: "ft" gives "ft^3". A litre volume cannot be produced this way, and "L" is
        /// registered as special.
        /// </summary>
        private static string GetVolumeUnit(string length)
        {
            return string.Format("{0}^3", length);
        }

        /// <summary>
        /// Example: "mm" gives "mm^2/s", which matches the registered square-millimetre-per-second
        /// unit.
        /// </summary>
        private static string GetKinematicViscosityUnit(string length)
        {
            return string.Format("{0}^2/s", length);
        }

        /// <summary>
        /// The force string is used exactly as given. Force "kN" with length "m" gives "kN*m",
        /// while "kgf*m" is not registered and would leave the moment unit unchanged.
        /// </summary>
        private static string GetTorqueUnit(string force, string length)
        {
            return string.Format("{0}*{1}", force, length);
        }

        /// <summary>
        /// The angle part is always radians, whatever AngleUnit holds. For example, "in" gives
        /// "in*rad".
        /// </summary>
        private static string GetLengthAngleUnit(string length)
        {
            return string.Format("{0}*rad", length);
        }

        /// <summary>
        /// Builds the same text as GetTorqueUnit with a fixed radian factor added. For example, "N"
        /// and "mm" give "N*mm*rad".
        /// </summary>
        private static string GetMomentAngleUnit(string force, string length)
        {
            return string.Format("{0}*{1}*rad", force, length);
        }

        private static string GetPressureUnit(string force, string length)
        {
            // Builds force over squared length first, then renames the SI combinations below to
            // pascal-based names. Any other text, such as "lbf/in^2", is returned as built and is
            // used only if it matches a registered key.
            string unit = string.Format("{0}/{1}^2", force, length);

            switch (unit)
            {
                case "N/m^2": unit = "Pa"; break;
                case "kN/m^2": unit = "kPa"; break;
                // Both N/mm^2 and MN/m^2 equal 1e6 Pa, so both become "MPa". A combination such as
                // "kN/mm^2" has no case here, stays as built and is not a registered pressure
                // name.
                case "N/mm^2":
                case "MN/m^2": unit = "MPa"; break;
            }

            return unit;
        }

        private static string GetForceUnit(string mass, string length)
        {
            // Imperial masses map straight to a force name whatever the length. "kips" gives
            // "kipf", and "lb" or "slug" gives "lbf". So with mass "lb", a length change from "ft"
            // to "in" leaves the force at "lbf".
            switch (mass)
            {
                case "kips": return "kipf";
                case "lb":
                case "slug": return "lbf";
            }

            // Other masses become mass*length/s^2, and the switch renames the listed combinations.
            // For example, "tonne" and "m" give "tonne*m/s^2", which is renamed to "kN". Unlisted
            // text such as "kg*ft/s^2" comes back unchanged, is not registered, and so is ignored
            // by ChangeForceUnit.
            var unit = string.Format("{0}*{1}/s^2", mass, length);
            switch (unit)
            {
                case "kg*m/s^2":
                case "kg*mm/s^2":
                case "tonne*mm/s^2": unit = "N"; break;
                case "tonne*m/s^2": unit = "kN"; break;
            }

            return unit;
        }


        /// <summary>
        /// Registers the special units.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="unit">The unit.</param>
        private void RegisterSpecialUnits<T>(string unit)
            where T : QuantityTypes.IQuantity
        {
            // Appends to the list for that type name, or creates the list on first use. Duplicates
            // are not checked, so registering a unit twice stores it twice, which does not change
            // the result of IsSpecialUnit.
            var typeName = typeof(T).Name;
            List<string> units;
            if (specialUnits.TryGetValue(typeName, out units))
            {
                units.Add(unit);
                return;
            }
            specialUnits.Add(typeName, new List<string> { unit });
        }

        /// <summary>
        /// Determines whether [is special unit] [the specified type].
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="unit">The unit.</param>
        /// <returns>
        ///   <c>true</c> if [is special unit] [the specified unit]; otherwise, <c>false</c>.
        /// </returns>
        private bool IsSpecialUnit<T>(string unit) where T : IQuantity
        {
            var typeName = typeof(T).Name;
            // Returns false when nothing is registered for the type name. The match is exact and
            // case-sensitive, so "KNOT" is not treated as the special "knot", and a null unit
            // never matches.
            return specialUnits.ContainsKey(typeName) && specialUnits[typeName].Contains(unit);
        }

        #endregion
        #region Properties

        /// <summary>Gets or sets the created.</summary>
        /// <value>The created.</value>
        [DataMember]
        [FormatString("yyyy-MM-dd HH:mm")]
        [ReadOnly(true)]
        public DateTime Created
        {
            get { return created; }

            set
            {
                // The equality guard stops repeated assignments from raising PropertyChanged.
                // InitializeTemplate sets this from the local clock.
                if (created == value)
                {
                    return;
                }
                created = value;
                RaisePropertyChanged(() => Created);
            }
        }

        /// <summary>Gets or sets the last modified date.</summary>
        /// <value>The last modified date.</value>
        [DataMember]
        [FormatString("yyyy-MM-dd HH:mm")]
        [ReadOnly(true)]
        public DateTime? LastModified
        {
            get { return lastModified; }

            set
            {
                // Equality on DateTime? is lifted, so assigning null over null counts as no change
                // and raises nothing. InitializeTemplate clears this value and OnSerializing
                // stamps it.
                if (lastModified == value)
                {
                    return;
                }

                lastModified = value;
                RaisePropertyChanged(() => LastModified);
            }
        }

        /// <summary>Gets or sets the created by.</summary>
        /// <value>The created by.</value>
        [DataMember]
        [ReadOnly(true)]
        public string CreatedBy
        {
            get { return createdBy; }

            set
            {
                // Uses plain string equality. InitializeTemplate fills this from
                // Environment.UserName.
                if (createdBy == value)
                {
                    return;
                }
                createdBy = value;
                RaisePropertyChanged(() => CreatedBy);
            }
        }

        /// <summary>Gets or sets the last modified by.</summary>
        /// <value>The last modified by.</value>
        [DataMember]
        [ReadOnly(true)]
        public string LastModifiedBy
        {
            get { return lastModifiedBy; }

            set
            {
                // OnSerializing sets this on every save, and it is cleared to null when a template
                // is initialized.
                if (lastModifiedBy == value)
                {
                    return;
                }
                lastModifiedBy = value;
                RaisePropertyChanged(() => LastModifiedBy);
            }
        }

        /// <summary>Gets or sets the version.</summary>
        /// <value>The version.</value>
        [DataMember]
        [ReadOnly(true)]
        public string SavedInVersion
        {
            get { return savedInVersion; }
            set
            {
                // OnSerializing writes this from the running application's version, so it shows
                // the version of the last save.
                if (savedInVersion == value)
                {
                    return;
                }
                savedInVersion = value;
                RaisePropertyChanged(() => SavedInVersion);
            }
        }

        /// <summary>
        /// Gets the history.
        /// </summary>
        /// <value>
        /// The history.
        /// </value>
        [DataMember]
        [List(false, false), FillTab, HeaderPlacement(HeaderPlacement.Collapsed)]
        public ObservableCollection<WorkspaceHistoryItem> History
        {
            // Created lazily on the first read, so the getter never returns null. The property has
            // no setter, so callers change the history only by adding or clearing items.
            get { return history ?? (history = new ObservableCollection<WorkspaceHistoryItem>()); }
        }

        /// <summary>
        /// Gets or sets the numbers greater than or equal to this threshold are
        /// displayed in scientific notation. The input value must be greater 
        /// than <see cref="ShowScientificNotationLessThan"/>.
        /// </summary>
        /// <value>
        /// The show scientific notation greater than boundary.
        /// </value>
        [DataMember]
        [Scriptable]
        [GreaterThanZero]
        [GreaterThanValueOf("ShowScientificNotationLessThan")]
        public double ShowScientificNotationGreaterThanOrEqualTo
        {
            get { return showScientificNotationGreaterThanOrEqualTo; }
            set
            {
                // SetValue returns true only when the stored value actually changes, so assigning
                // an equal value publishes nothing. This setter does no range check itself.
                // PublishNumberFormatChanged withholds the message while GetErrors reports an
                // error on any of the three format properties.
                if (SetValue(ref showScientificNotationGreaterThanOrEqualTo, value, () => ShowScientificNotationGreaterThanOrEqualTo))
                {
                    PublishNumberFormatChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the numbers less than this threshold are
        /// displayed in scientific notation. The input value must be greater
        /// than zero and lower than <see cref="ShowScientificNotationGreaterThanOrEqualTo"/>.
        /// </summary>
        /// <value>
        /// The show scientific notation greater than boundary.
        /// </value>
        [DataMember]
        [Scriptable]
        [GreaterThanZero]
        public double ShowScientificNotationLessThan
        {
            get { return showScientificNotationLessThan; }
            set
            {
                // Changing the lower bound can break the upper bound's GreaterThanValueOf rule.
                // For example, with the upper bound at 1e5, setting this to 1e6 gives such a pair.
                // The publish check reads the errors of all three properties, so such a pair is
                // not broadcast.
                if (SetValue(ref showScientificNotationLessThan, value, () => ShowScientificNotationLessThan))
                {
                    PublishNumberFormatChanged();
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of digits used to display a number,
        /// e.g. max 5 => display maximum 5 digits in a number. The input
        /// value must lie in the range [1, 15].
        /// </summary>
        /// <value>
        /// The maximum number of digits.
        /// </value>
        [DataMember]
        [Scriptable]
        [Range(1, 15)]
        public int NumberOfDigits
        {
            get { return numberOfDigits; }
            set
            {
                // This setter does not test the Range attribute. Whether a value such as 0 is
                // published depends on the errors that GetErrors reports for this property when
                // PublishNumberFormatChanged runs.
                if (SetValue(ref numberOfDigits, value, () => NumberOfDigits))
                {
                    PublishNumberFormatChanged();
                }
            }
        }

        /// <summary>
        /// Implemented explicitly, so it is reachable only through an IModifiableObject reference
        /// and not as a public member of the class.
        /// </summary>
        bool IModifiableObject.IsModified
        {
            get
            {
                return isModified;
            }

            set
            {
                // Before InitializeWorkspace the write is dropped entirely, not stored, because
                // eventAggregator is still null. After that, only a real change is stored and
                // publishes a ModifiedStateChanged workspace message.
                if (!AreServicesInitialized() || isModified == value)
                {
                    return;
                }

                isModified = value;

                eventAggregator.Publish(new WorkspaceChangedMessage(WorkspaceChangeAction.ModifiedStateChanged, this));
            }
        }

        /// <summary>Gets the enum for CSV culture.</summary>
        /// <value>The CSV culture.</value>
        public Culture CsvCulture
        {
            get
            {
                // Reads the preference on every access and falls back to Culture.Invariant.
                // preferencesService is assigned only in InitializeWorkspace, so that call must
                // come first.
                return preferencesService.Get(PreferenceKeys.CsvCultureLocal, Culture.Invariant);
            }
        }

        /// <summary>Gets or sets the startup directory.</summary>
        /// <value>The startup directory.</value>
        public string StartupDirectory { get; set; }

        #endregion
        #region Methods

        /// <summary>
        /// Determines whether the specified file can be dropped on the workspace.
        /// </summary>
        /// <param name="filename">The file name.</param>
        /// <returns><c>true</c> if the file can be dropped; otherwise, <c>false</c>.</returns>
        public abstract bool CanDropFile(string filename);

        /// <summary>
        /// Drops the specified file on the workspace.
        /// </summary>
        /// <param name="filename">The file name.</param>
        public abstract void DropFile(string filename);

        /// <summary>
        /// Exports the workspace as a template.
        /// </summary>
        public abstract void ExportAsTemplate();

        /// <summary>
        /// Determines whether [the specified child type] [the parent].
        /// </summary>
        /// <param name="childType">Type of the child.</param>
        /// <param name="throwException">if set to <c>true</c> [throw exception].</param>
        /// <returns>
        /// <c>true</c> if [the specified child] [the parent]; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
        {
            // Only types assignable to CompositeConcept.FilteringFolderType are accepted directly
            // under the workspace, and every other type returns false. FirstValidParent searches
            // the descendants for a parent that accepts those other types.
            if (CompositeConcept.FilteringFolderType.IsAssignableFrom(childType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns whether the concept can be deleted or not.
        /// </summary>
        /// <returns></returns>
        public override bool CanDelete()
        {
            // Always false, because the workspace is the root of the concept tree.
            return false;
        }

        /// <summary>
        /// Determines whether this instance can rename.
        /// </summary>
        /// <returns></returns>
        public override bool CanRename()
        {
            // Always false, so the root keeps its name for any caller that checks this before
            // renaming.
            return false;
        }

        /// <summary>Gets first valid parent.</summary>
        /// <param name="type">Type of the.</param>
        /// <returns>The first valid parent.</returns>
        public CompositeConcept FirstValidParent(Type type)
        {
            // Takes the first descendant, in GetDescendants order, that is a composite concept
            // accepting the type. The cast cannot fail because the predicate already required
            // CompositeConcept. If none is found it returns the workspace itself, even when CanAdd
            // on the workspace would be false, so callers always get a non-null parent.
            var next = (CompositeConcept)this.GetDescendants().FirstOrDefault(d => d is CompositeConcept && ((ICompositeConcept)d).CanAdd(type));
            if (next != null)
            {
                return next;
            }

            return this;
        }

        /// <summary>Gets the absolute path.</summary>
        /// <param name="path">The path.</param>
        /// <returns>The absolute path.</returns>
        public string GetAbsolutePath(string path)
        {
            // StartupDirectory is used as the root when it is set. SetFileName sets it from
            // GetPhysicalPath, so the fallback matters only before that call or after
            // StartupDirectory is set back to null.
            var root = StartupDirectory ?? GetPhysicalPath();
            return PathUtilities.GetAbsolutePath(root, path);
        }

        /// <summary>Gets the archive files.</summary>
        /// <returns>The archive files.</returns>
        public IEnumerable<string> GetArchiveFiles()
        {
            // This is an iterator, so the file name is read when enumeration starts, not when the
            // method is called. It yields a single null if SetFileName has not run.
            yield return GetFileName();
        }

        /// <summary>Gets the name of the dir.</summary>
        /// <returns>The dir name.</returns>
        public string GetDirectoryName()
        {
            // Path.GetDirectoryName returns null for a null path, so this is null until
            // SetFileName stores a name.
            return System.IO.Path.GetDirectoryName(GetFileName());
        }

        /// <summary>Gets the name of the file.</summary>
        /// <returns>The file name.</returns>
        public string GetFileName()
        {
            return fileName;
        }

        /// <summary>Gets the input files.</summary>
        /// <returns>The input files.</returns>
        public IEnumerable<string> GetInputFiles()
        {
            // The workspace itself lists no input files, and the iterator ends at once.
            // GetOutputFiles below behaves the same way.
            yield break;
        }

        /// <summary>Gets the output files.</summary>
        /// <returns>The output files.</returns>
        public IEnumerable<string> GetOutputFiles()
        {
            yield break;
        }

        /// <summary>Gets the unit provider.</summary>
        /// <returns>The unit provider.</returns>
        public IUnitProvider GetUnitProvider()
        {
            // Returns the provider built in the constructor. UnitProvider.Default may point
            // elsewhere if another workspace has been constructed since.
            return unitProvider;
        }

        /// <summary>Gets the units.</summary>
        /// <param name="unitType">Type of the unit.</param>
        /// <returns>The units.</returns>
        public IEnumerable<string> GetUnits(Type unitType)
        {
            // Returns the keys of the provider's unit dictionary for the type, that is, the unit
            // strings registered in SetUnitProvider. For Length these are "m", "mm", "ft" and
            // "in".
            return unitProvider.GetUnits(unitType).Keys;
        }

        void IWorkspace.InitializeWorkspace(IContainerFacade theContainerFacade)
        {
            // The container must be stored first, because GetService resolves through
            // containerFacade and any earlier call would dereference null.
            containerFacade = theContainerFacade;

            // Each service is resolved once here and cached. The Get...Service accessors further
            // down only return these fields.
            localizationService = this.GetService<ILocalizationService>();
            preferencesService = this.GetService<IPreferencesService>();
            applicationPreferences = this.GetService<IApplicationPreferences>();
            applicationConstants = this.GetService<IApplicationConstants>();
            taskExecutionService = this.GetService<ITaskExecutionService>();
            eventAggregator = this.GetService<IEventAggregator>();
            messageBoxService = this.GetService<IMessageBoxService>();
            openFileDialogService = this.GetService<IOpenFileDialogService>();
            journalService = this.GetService<IJournalService>();
            undoRedoService = this.GetService<IUndoRedoService>();
            scriptBuilder = this.GetService<IScriptBuilder>();
            scriptingService = this.GetService<IScriptingService>();
            backgroundWorkerService = this.GetService<IBackgroundWorkerService>();
            workspaceService = this.GetService<IWorkspaceService>();
            objectFactory = this.GetService<IObjectFactory>();
            plotExportService = this.GetService<IPlotExportService>();
            pictureExportService = this.GetService<IPictureExportService>();
            changeNotificationService = this.GetService<IChangeNotificationService>();
            renderingService = this.GetService<IRenderingService>();

            // The flag is raised only after every field is filled, so code guarded by
            // AreServicesInitialized never sees a partly resolved set of services.
            areServicesInitialized = true;

            // The subscription comes after the services are in place. From then on, every deletion
            // message reaches OnConceptDeleted, which fans it out to the workspace objects.
            Subscribe<ConceptDeletedMessage>(OnConceptDeleted);
        }

        /// <summary>Initializes the template.</summary>
        public void InitializeTemplate()
        {
            // Resets the authorship fields so that a workspace made from a template looks newly
            // created. LastModified and LastModifiedBy stay null until the first save.
            Created = DateTime.Now;
            CreatedBy = Environment.UserName;

            LastModified = null;
            LastModifiedBy = null;

            // The history is cleared before the creation entry is added, so a template always
            // starts with exactly one item. Its text comes from the CreatedWorkspace localization
            // key.
            History.Clear();
            var history = new WorkspaceHistoryItem();
            history.Initialize(this.GetLocalizedString<WorkspaceBase>(LocalizationKeys.CreatedWorkspace));

            History.Add(history);
        }

        /// <summary>Sets the input units.</summary>
        /// <param name="inputUnitFile">The input unit file.</param>
        public void SetInputUnits(string inputUnitFile)
        {
            // Each line is expected to be "Quantity;unit", for example "Length;mm". A missing or
            // unreadable path throws from the StreamReader constructor before any unit is changed.
            // A failure partway through leaves the earlier lines applied.
            using (var reader = new System.IO.StreamReader(inputUnitFile))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Fields after the second are ignored, and lines with fewer than two fields
                    // are skipped. Neither part is trimmed, so "Length; mm" would set the unit
                    // string " mm".
                    var units = line.Split(';');
                    if (units.Length >= 2)
                    {
                        var quantity = units[0];
                        var unit = units[1];
                        // Try setting if valid
                        switch (quantity)
                        {
                            // Quantity names match case-sensitively, and unknown names fall
                            // through to default and are ignored. Line order matters once services
                            // are initialized. A Length or Mass line recomputes force, density,
                            // area and the other derived units, which overwrites any value an
                            // earlier line set. Explicit derived units therefore stick only when
                            // they follow the base units.
                            case "Length":
                                LengthUnit = unit;
                                break;
                            case "Mass":
                                MassUnit = unit;
                                break;
                            case "Time":
                                TimeUnit = unit;
                                break;
                            case "Force":
                                ForceUnit = unit;
                                break;
                            case "Angle":
                                AngleUnit = unit;
                                break;
                            case "Acceleration":
                                AccelerationUnit = unit;
                                break;
                            case "Density":
                                DensityUnit = unit;
                                break;
                            case "Velocity":
                                VelocityUnit = unit;
                                break;
                            case "Area":
                                AreaUnit = unit;
                                break;
                            case "Volume":
                                VolumeUnit = unit;
                                break;
                            case "KinematicViscosity":
                                KinematicViscosityUnit = unit;
                                break;
                            case "Fraction":
                                FractionUnit = unit;
                                break;
                            case "LengthAngle":
                                LengthAngleUnit = unit;
                                break;
                            case "MomentAngle":
                                MomentAngleUnit = unit;
                                break;
                            case "Moment":
                                MomentUnit = unit;
                                break;
                            case "Pressure":
                                PressureUnit = unit;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each value falls back to its PreferenceDefaults entry when the key is missing. The
        /// values then go through the normal setters in SetNumberFormat order.
        /// </summary>
        public void InitializeFromPreferences(IPreferencesService thePreferenceService)
        {
            // Load preferences; separated from this.preferenceService so we 
            // don't trigger number format changed message
            SetNumberFormat(thePreferenceService.Get(PreferenceKeys.ShowScientificNotationGreaterThanOrEqualTo,
                                                     PreferenceDefaults.ShowScientificNotationGreaterThanOrEqualTo),
                            thePreferenceService.Get(PreferenceKeys.ShowScientificNotationLessThan,
                                                     PreferenceDefaults.ShowScientificNotationLessThan),
                            thePreferenceService.Get(PreferenceKeys.NumberOfDigits, PreferenceDefaults.NumberOfDigits));
        }

        /// <summary>Gets the display unit.</summary>
        /// <param name="type">The type.</param>
        /// <returns>The display unit.</returns>
        public string GetDisplayUnit(Type type)
        {
            // Types that are not quantities, including plain numeric types, have no display unit
            // and return null without reaching the provider.
            if (!typeof(QuantityTypes.IQuantity).IsAssignableFrom(type))
            {
                return null;
            }
            var unitProvider = GetUnitProvider();
            return unitProvider.GetDisplayUnit(type);
        }

        /// <summary>
        /// Runs on every save. It stamps the running version, the current user and the local time,
        /// then appends one SavedWorkspace history entry, so the history grows by one item per
        /// save.
        /// </summary>
        void IRelationalObject.OnSerializing()
        {
            // Save relational information
            SavedInVersion = ApplicationUtilities.GetApplicationVersion().ToString();
            LastModifiedBy = Environment.UserName;
            LastModified = DateTime.Now;
            var history = new WorkspaceHistoryItem();
            history.Initialize(this.GetLocalizedString<WorkspaceBase>(LocalizationKeys.SavedWorkspace));

            History.Add(history);
        }

        void IWorkspace.SetFileName(string newFileName)
        {
            // StartupDirectory is recomputed after the new name is stored, so relative paths
            // resolve against it. isModified is cleared on the field, so no ModifiedStateChanged
            // message is published for this reset.
            fileName = newFileName;
            StartupDirectory = GetPhysicalPath();
            isModified = false;
        }
        #endregion

        /// <summary>
        /// Finds an instance of <see cref="IConcept"/> matching the given criteria.
        /// </summary>
        /// <param name="predicate">Function reference.</param>
        /// <returns>The <see cref="IConcept"/>, or null if not found.</returns>
        IConcept IWorkspace.Find(Predicate<IConcept> predicate)
        {
            // Wraps the predicate in a lambda for the inherited Find, with null as the second
            // argument. The result is null when no concept matches.
            return Find(c => predicate(c), null);
        }

        #region User unit change

        private void OnAccelerationUnitChanged(string oldValue, string value)
        {
            // Non-base units update only the provider's display unit and start no cascade. Setting
            // AccelerationUnit to "in/s^2" leaves every other unit as it is, until the next length
            // change recomputes acceleration.
            SetDisplayUnit<Acceleration>(value);
        }

        private void OnAngleUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Angle>(value);
        }

        private void OnAreaUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Area>(value);
        }

        private void OnDensityUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Density>(value);
        }

        private void OnForceUnitChanged(string oldValue, string value)
        {
            // The display unit is updated even before InitializeWorkspace, but the cascade below
            // runs only afterwards. A special force such as "kgf" stops here and does not
            // re-derive moment or pressure.
            SetDisplayUnit<Force>(value);

            if (!areServicesInitialized)
            {
                return;
            }

            if (IsSpecialUnit<Force>(ForceUnit))
            {
                return;
            }

            // Moment, moment-angle and pressure depend on both force and length, and each Change
            // method reads the current ForceUnit and LengthUnit. Example: force "kN" and length
            // "m" give "kN*m", "kN*m*rad", and "kN/m^2", which is renamed to "kPa".
            ChangeMomentUnit();
            ChangeMomentAngleUnit();
            ChangePressureUnit();
        }

        private void OnFractionUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Fraction>(value);
        }

        private void OnKinematicViscosityUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<KinematicViscosity>(value);
        }

        private void OnLengthUnitChanged(string oldValue, string value)
        {
            // Before InitializeWorkspace, including while units are being deserialized, only the
            // display unit changes. Stored derived units are not recomputed over.
            SetDisplayUnit<Length>(value);

            if (!areServicesInitialized)
            {
                return;
            }

            // Any units depending on length should change
            ChangeForceUnit();
            // Force is recomputed first so that the later moment and pressure calls use the new
            // force. If the force changes, OnForceUnitChanged has already updated those units, and
            // the repeated calls here produce the same names, which SetValue treats as no change.
            // Trace for mass "kg", force "N", length "m" to "mm": force stays "N", acceleration
            // becomes "mm/s^2", density "kg/mm^3", velocity "mm/s", area "mm^2", volume "mm^3",
            // moment "N*mm", and pressure "MPa".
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
        }

        private void OnMassUnitChanged(string oldValue, string value)
        {
            // Mass affects only force and density. With mass "tonne" and length "m", force becomes
            // "kN" and density "tonne/m^3", and the new force then passes through
            // OnForceUnitChanged to moment, moment-angle and pressure.
            SetDisplayUnit<Mass>(value);

            if (!areServicesInitialized)
            {
                return;
            }

            // Any units depending on mass should change
            ChangeForceUnit();
            ChangeDensityUnit();
        }

        private void ChangeForceUnit()
        {
            // A special force such as "tonnef" chosen explicitly is kept through any later change
            // to mass or length.
            if (IsSpecialUnit<Force>(ForceUnit))
            {
                return;
            }

            // The built name is applied only when the provider has it registered. An unsupported
            // combination leaves the previous force unit in place instead of storing an unknown
            // string.
            var unit = GetForceUnit(MassUnit, LengthUnit);
            if (unitProvider.GetUnits<Force>().ContainsKey(unit))
            {
                ForceUnit = unit;
            }
        }

        private void ChangeAccelerationUnit()
        {
            if (IsSpecialUnit<Acceleration>(AccelerationUnit))
            {
                return;
            }

            // Example: length "ft" gives "ft/s^2", which is registered. An acceleration chosen
            // directly is overwritten by the next length change, because no acceleration unit is
            // registered as special.
            var unit = GetAccelerationUnit(LengthUnit);
            if (unitProvider.GetUnits<Acceleration>().ContainsKey(unit))
            {
                AccelerationUnit = unit;
            }
        }

        private void ChangeDensityUnit()
        {
            // "g/mL" is special, so a density chosen as g/mL survives later mass and length
            // changes.
            if (IsSpecialUnit<Density>(DensityUnit))
            {
                return;
            }

            var unit = GetDensityUnit(MassUnit, LengthUnit);
            if (unitProvider.GetUnits<Density>().ContainsKey(unit))
            {
                DensityUnit = unit;
            }
        }

        private void ChangeVelocityUnit()
        {
            // "km/h", "knot" and "mi/h" are special for velocity and are kept through length
            // changes. Any other velocity is replaced by length "/s".
            if (IsSpecialUnit<Velocity>(VelocityUnit))
            {
                return;
            }

            var unit = GetVelocityUnit(LengthUnit);
            if (unitProvider.GetUnits<Velocity>().ContainsKey(unit))
            {
                VelocityUnit = unit;
            }
        }

        private void ChangeAreaUnit()
        {
            // No area unit is registered as special in SetUnitProvider, so this check does not
            // stop the update. The area always follows the length when the squared name is
            // registered.
            if (IsSpecialUnit<Area>(AreaUnit))
            {
                return;
            }

            var unit = GetAreaUnit(LengthUnit);
            if (unitProvider.GetUnits<Area>().ContainsKey(unit))
            {
                AreaUnit = unit;
            }
        }

        private void ChangeVolumeUnit()
        {
            // The litre "L" is special, so a volume shown in litres stays in litres when the
            // length changes, for example to "m".
            if (IsSpecialUnit<Volume>(VolumeUnit))
            {
                return;
            }

            var unit = GetVolumeUnit(LengthUnit);
            if (unitProvider.GetUnits<Volume>().ContainsKey(unit))
            {
                VolumeUnit = unit;
            }
        }

        private void ChangeKinematicViscosityUnit()
        {
            // Kinematic viscosity has no special units. Example: length "ft" gives "ft^2/s", which
            // is registered.
            if (IsSpecialUnit<KinematicViscosity>(KinematicViscosityUnit))
            {
                return;
            }

            var unit = GetKinematicViscosityUnit(LengthUnit);
            if (unitProvider.GetUnits<KinematicViscosity>().ContainsKey(unit))
            {
                KinematicViscosityUnit = unit;
            }
        }

        private void ChangeMomentUnit()
        {
            // Uses the current ForceUnit, so a force just changed by ChangeForceUnit is taken into
            // account. For example, "lbf" and "in" give "lbf*in", which is registered.
            if (IsSpecialUnit<Torque>(MomentUnit))
            {
                return;
            }

            var unit = GetTorqueUnit(ForceUnit, LengthUnit);
            if (unitProvider.GetUnits<Torque>().ContainsKey(unit))
            {
                MomentUnit = unit;
            }
        }

        private void ChangePressureUnit()
        {
            // Example: "kipf" and "ft" give "kipf/ft^2", which passes through GetPressureUnit
            // unchanged and is registered.
            if (IsSpecialUnit<Pressure>(PressureUnit))
            {
                return;
            }

            var unit = GetPressureUnit(ForceUnit, LengthUnit);
            if (unitProvider.GetUnits<Pressure>().ContainsKey(unit))
            {
                PressureUnit = unit;
            }
        }

        private void ChangeMomentAngleUnit()
        {
            // Example: force "kN" and length "mm" give "kN*mm*rad", which is registered with the
            // same factor as "N*m*rad".
            if (IsSpecialUnit<TorqueAngle>(MomentAngleUnit))
            {
                return;
            }

            var unit = GetMomentAngleUnit(ForceUnit, LengthUnit);
            if (unitProvider.GetUnits<TorqueAngle>().ContainsKey(unit))
            {
                MomentAngleUnit = unit;
            }
        }

        private void ChangeLengthAngleUnit()
        {
            // Example: length "ft" gives "ft*rad". The angle part stays radians even when
            // AngleUnit is "deg".
            if (IsSpecialUnit<LengthAngle>(LengthAngleUnit))
            {
                return;
            }

            var unit = GetLengthAngleUnit(LengthUnit);
            if (unitProvider.GetUnits<LengthAngle>().ContainsKey(unit))
            {
                LengthAngleUnit = unit;
            }
        }

        private void OnMomentAngleUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<TorqueAngle>(value);
        }

        private void OnLengthAngleUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<LengthAngle>(value);
        }

        private void OnPressureUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Pressure>(value);
        }

        private void OnTimeUnitChanged(string oldValue, string value)
        {
            // A time change updates only the display unit. The derived names always use "s" and
            // never read TimeUnit.
            SetDisplayUnit<Time>(value);
        }

        private void OnMomentUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Torque>(value);
        }

        private void OnVelocityUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Velocity>(value);
        }

        private void OnVolumeUnitChanged(string oldValue, string value)
        {
            SetDisplayUnit<Volume>(value);
        }

        /// <summary>
        /// Passes the value to the provider's TrySetDisplayUnit and ignores the result. The
        /// property keeps whatever string was assigned, whatever the provider did with it.
        /// </summary>
        private void SetDisplayUnit<T>(string value)
            where T : IQuantity<T>
        {
            // Throwing here seems like a bit harsh/bad move, since a string is already used when serializing
            // Set front unit so that display reflects value (and so future values will be in specified unit)
            unitProvider.TrySetDisplayUnit<T>(value);
        }

        private void SetUnitProvider()
        {
            // Built with the invariant culture. This local variable shadows the field, so the
            // field and UnitProvider.Default are replaced only after every registration below has
            // finished.
            var unitProvider = new UnitProvider(System.Globalization.CultureInfo.InvariantCulture);

            // Register invariant units with visible unit text (lengths)
            unitProvider.RegisterUnit(Length.Metre, "m");
            unitProvider.RegisterUnit(Length.Millimetre, "mm");
            unitProvider.RegisterUnit(Length.Foot, "ft");
            unitProvider.RegisterUnit(Length.Inch, "in");

            // Register invariant units with visible unit text (masses)
            unitProvider.RegisterUnit(QuantityTypes.Mass.Kilogram, "kg");
            unitProvider.RegisterUnit(QuantityTypes.Mass.Tonne, "tonne");
            unitProvider.RegisterUnit(QuantityTypes.Mass.Kips, "kips");
            unitProvider.RegisterUnit(QuantityTypes.Mass.Pound, "lb");
            unitProvider.RegisterUnit(QuantityTypes.Mass.Slug, "slug");

            // Register invariant units with visible unit text (times)
            unitProvider.RegisterUnit(Time.Second, "s");
            unitProvider.RegisterUnit(Time.Hour, "h");
            unitProvider.RegisterUnit(365 * Time.Day, "y");

            // Register invariant units with visible unit text (forces)
            unitProvider.RegisterUnit(Force.Newton, "N");
            // Scaled units are registered as multiples of a base unit. For example, 1000 *
            // Force.Newton is registered under the text "kN", and that text is what ForceUnit
            // holds.
            unitProvider.RegisterUnit(1000 * Force.Newton, "kN");
            unitProvider.RegisterUnit(1000000 * Force.Newton, "MN");
            unitProvider.RegisterUnit(Force.KilogramForce, "kgf");  // kilogram-force
            unitProvider.RegisterUnit(1000 * Force.KilogramForce, "tonnef");  // tonne-force
            unitProvider.RegisterUnit(Force.KipForce, "kipf");
            unitProvider.RegisterUnit(4.4482216152605 * Force.Newton, "lbf"); // pound-force

            // Register invariant units with visible unit text (angles)
            unitProvider.RegisterUnit(Angle.Radian, "rad");
            unitProvider.RegisterUnit(Angle.Degree, "deg");

            // Register invariant units with visible unit text (accelerations)
            unitProvider.RegisterUnit(Acceleration.MetrePerSecondSquared, "m/s^2");
            // "mm/s^2" is 0.001 m/s^2. The foot and inch factors, 0.3048 and 0.0254, are those
            // lengths in metres.
            unitProvider.RegisterUnit(Acceleration.MetrePerSecondSquared * 0.001, "mm/s^2");
            unitProvider.RegisterUnit(0.3048 * Acceleration.MetrePerSecondSquared, "ft/s^2");
            unitProvider.RegisterUnit(0.0254 * Acceleration.MetrePerSecondSquared, "in/s^2");

            // Register invariant units with visible unit text (densities)
            unitProvider.RegisterUnit(Density.KilogramPerCubicMetre, "kg/m^3");
            // These factors follow from volume: 1 m^3 is 1e9 mm^3, so kg/mm^3 is 1e9 kg/m^3.
            // tonne/mm^3 is a further 1000 times that, which is 1e12.
            unitProvider.RegisterUnit(1e9 * Density.KilogramPerCubicMetre, "kg/mm^3");
            unitProvider.RegisterUnit(1000 * Density.KilogramPerCubicMetre, "tonne/m^3");
            unitProvider.RegisterUnit(1e12 * Density.KilogramPerCubicMetre, "tonne/mm^3");
            unitProvider.RegisterUnit(Density.GramPerMillilitre, "g/mL"); // Same as t/m^3
            unitProvider.RegisterUnit(16.0184633739601e3 * Density.KilogramPerCubicMetre, "kips/ft^3");
            unitProvider.RegisterUnit(27.679904710203076e6 * Density.KilogramPerCubicMetre, "kips/in^3");
            unitProvider.RegisterUnit(Density.PoundPerCubicFoot, "lb/ft^3");
            unitProvider.RegisterUnit(Density.PoundPerCubicInch, "lb/in^3");
            unitProvider.RegisterUnit(515.378841516962 * Density.KilogramPerCubicMetre, "slug/ft^3");

            // Register invariant units with visible unit text (velocities)
            unitProvider.RegisterUnit(Velocity.MetrePerSecond, "m/s");
            unitProvider.RegisterUnit(Velocity.MetrePerSecond * 0.001, "mm/s");
            unitProvider.RegisterUnit(Velocity.KilometrePerHour, "km/h");
            unitProvider.RegisterUnit(Velocity.Knot, "knot");
            unitProvider.RegisterUnit(0.3048 * Velocity.MetrePerSecond, "ft/s");
            unitProvider.RegisterUnit(0.0254 * Velocity.MetrePerSecond, "in/s");
            unitProvider.RegisterUnit(0.44704 * Velocity.MetrePerSecond, "mi/h");

            // Register invariant units with visible unit text (areas)
            unitProvider.RegisterUnit(Area.SquareMetre, "m^2");
            // 1 mm^2 is (0.001 m)^2, which is 1e-6 m^2. 1 in^2 is 0.0254^2, which is 0.00064516
            // m^2.
            unitProvider.RegisterUnit(Area.SquareMetre * 0.000001, "mm^2");
            unitProvider.RegisterUnit(Area.SquareFoot, "ft^2");
            unitProvider.RegisterUnit(Area.SquareMetre * 0.00064516, "in^2");

            // Register invariant units with visible unit text (volumes)
            unitProvider.RegisterUnit(Volume.CubicMetre, "m^3");
            // 1 mm^3 is (0.001 m)^3, which is 1e-9 m^3.
            unitProvider.RegisterUnit(1e-9 * Volume.CubicMetre, "mm^3");
            unitProvider.RegisterUnit(Volume.Litre, "L");
            unitProvider.RegisterUnit(0.0283168465920 * Volume.CubicMetre, "ft^3");
            unitProvider.RegisterUnit(0.000016387064 * Volume.CubicMetre, "in^3");

            // Register invariant units with visible unit text (kinematic viscosities)
            unitProvider.RegisterUnit(KinematicViscosity.SquareMetrePerSecond, "m^2/s");
            unitProvider.RegisterUnit(KinematicViscosity.SquareMillimetrePerSecond, "mm^2/s");
            unitProvider.RegisterUnit(0.09290304 * KinematicViscosity.SquareMetrePerSecond, "ft^2/s");
            unitProvider.RegisterUnit(0.00064516 * KinematicViscosity.SquareMetrePerSecond, "in^2/s");

            // Register invariant units with visible unit text (fractions)
            unitProvider.RegisterUnit(Fraction.Frac, "");
            unitProvider.RegisterUnit(Fraction.Percent, "%");
            unitProvider.RegisterUnit(Fraction.Permil, "‰");
            unitProvider.RegisterUnit(Fraction.PartPerMillion, "ppm");

            // Register invariant units with visible unit text (moments)
            unitProvider.RegisterUnit(Torque.NewtonMetre, "N*m");
            unitProvider.RegisterUnit(0.001 * Torque.NewtonMetre, "N*mm");
            unitProvider.RegisterUnit(1000 * Torque.NewtonMetre, "kN*m");
            // kN*mm is 1000 N times 0.001 m, which is 1 N*m, so it uses the same factor as "N*m".
            // Likewise MN*mm is 1e6 times 0.001, giving 1000 N*m.
            unitProvider.RegisterUnit(Torque.NewtonMetre, "kN*mm");
            unitProvider.RegisterUnit(1000000 * Torque.NewtonMetre, "MN*m");
            unitProvider.RegisterUnit(1000 * Torque.NewtonMetre, "MN*mm");
            unitProvider.RegisterUnit(1355.8179483314 * Torque.NewtonMetre, "kipf*ft"); // kip-force
            unitProvider.RegisterUnit(112.984829027617 * Torque.NewtonMetre, "kipf*in"); // kip-force
            unitProvider.RegisterUnit(1.3558179483314 * Torque.NewtonMetre, "lbf*ft"); // pound-force
            unitProvider.RegisterUnit(0.112984829027617 * Torque.NewtonMetre, "lbf*in"); // pound-force

            // Register invariant units with visible unit text (length angles)
            unitProvider.RegisterUnit(LengthAngle.MetreRadian, "m*rad");
            unitProvider.RegisterUnit(LengthAngle.MetreRadian * 0.001, "mm*rad");
            unitProvider.RegisterUnit(LengthAngle.MetreRadian * 0.3048, "ft*rad");
            unitProvider.RegisterUnit(LengthAngle.MetreRadian * 0.0254, "in*rad");

            // Register invariant units with visible unit text (torque)
            unitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian, "N*m*rad");
            unitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian * 0.001, "N*mm*rad");
            unitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian * 1000, "kN*m*rad");
            // The same products as for moment apply here with a radian factor. kN*mm*rad equals
            // N*m*rad, and MN*mm*rad is 1000 N*m*rad.
            unitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian, "kN*mm*rad");
            unitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian * 1000000, "MN*m*rad");
            unitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian * 1000, "MN*mm*rad");
            unitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian * 1355.8179483314, "kipf*ft*rad");
            unitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian * 112.984829027617, "kipf*in*rad");
            unitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian * 1.3558179483314, "lbf*ft*rad");
            unitProvider.RegisterUnit(TorqueAngle.NewtonMetreRadian * 0.112984829027617, "lbf*in*rad");

            // Register invariant units with visible unit text (pressures)
            unitProvider.RegisterUnit(Pressure.Pascal, "Pa");
            // Only "Pa", "kPa" and "MPa" exist as SI pressure names, which is why GetPressureUnit
            // renames SI combinations such as "kN/m^2" before the registration lookup.
            unitProvider.RegisterUnit(Pressure.Kilopascal, "kPa");
            unitProvider.RegisterUnit(Pressure.Megapascal, "MPa");
            unitProvider.RegisterUnit(Pressure.Pascal * 47.8802589803358e3, "kipf/ft^2");
            unitProvider.RegisterUnit(Pressure.Pascal * 6.89475729316836e6, "kipf/in^2");
            unitProvider.RegisterUnit(Pressure.Pascal * 47.8802589803358, "lbf/ft^2");
            unitProvider.RegisterUnit(Pressure.Pascal * 6894.75729316836, "lbf/in^2");

            // Register invariant units that are not currently in use
            unitProvider.RegisterUnits(typeof(Curvature));
            // These quantity types get the units defined by the quantity library rather than
            // custom text. No unit property on this class refers to them.
            unitProvider.RegisterUnits(typeof(Energy));
            unitProvider.RegisterUnits(typeof(FirstMomentOfArea));
            unitProvider.RegisterUnits(typeof(Frequency));
            unitProvider.RegisterUnits(typeof(MassMomentOfInertia));
            unitProvider.RegisterUnits(typeof(RotationalStiffness));
            unitProvider.RegisterUnits(typeof(SecondMomentOfArea));
            unitProvider.RegisterUnits(typeof(SectionModulus));
            unitProvider.RegisterUnits(typeof(Temperature));
            unitProvider.RegisterUnits(typeof(TemperatureDifference));
            unitProvider.RegisterUnits(typeof(TypographicResolution));

            // Register special units that should not be handled
            RegisterSpecialUnits<Time>("h");
            // A property holding one of these units is skipped by its Change method, so the user's
            // choice survives changes to length or mass. Each special unit is also registered
            // above, so it can still be selected directly.
            RegisterSpecialUnits<Time>("y");
            RegisterSpecialUnits<Force>("kgf");
            RegisterSpecialUnits<Force>("tonnef");
            RegisterSpecialUnits<Density>("g/mL");
            RegisterSpecialUnits<Velocity>("km/h");
            RegisterSpecialUnits<Velocity>("knot");
            RegisterSpecialUnits<Velocity>("mi/h");
            RegisterSpecialUnits<Volume>("L");

            // The field is assigned only now and then installed as UnitProvider.Default, which is
            // static. Constructing another workspace replaces the default for all code that reads
            // it.
            this.unitProvider = unitProvider;
            UnitProvider.Default = this.unitProvider;
        }

        #endregion

        #region Workspace event handlers

        private void OnConceptDeleted(ConceptDeletedMessage message)
        {
            // Every WorkspaceObject descendant receives the deleted concept and its former parent.
            // The as-cast passes null when the deleted concept is not a WorkspaceObject.
            this.GetDescendants<WorkspaceObject>().ForEach(x => x.UpdateForDeletion(message.Concept as WorkspaceObject, message.Parent));
        }

        #endregion

        #region Scriptable properties

        /// <summary>
        /// Sets the nested number format of the 3 properties
        /// </summary>
        private void SetNumberFormat(double upperBound, double lowerBound, int digitsCount)
        {
            // The setters run in this order, and each may publish on its own. After
            // initialization, one call can therefore emit up to three NumberFormatChangedMessages.
            // A step that leaves an invalid pair, such as a new lower bound above the old upper
            // bound, publishes nothing for that step.
            ShowScientificNotationGreaterThanOrEqualTo = upperBound;
            ShowScientificNotationLessThan = lowerBound;
            NumberOfDigits = digitsCount;
        }

        private void PublishNumberFormatChanged()
        {
            // Before InitializeWorkspace there is no event aggregator, so the constructor and
            // early preference loading publish nothing.
            if (!AreServicesInitialized())
            {
                return;
            }

            // Don't update number format if any of its properties have errors
            var scientificPropertyName = ExpressionUtilities.GetName(() => ShowScientificNotationGreaterThanOrEqualTo);
            var proportionPropertyName = ExpressionUtilities.GetName(() => ShowScientificNotationLessThan);
            var digitsPropertyName = ExpressionUtilities.GetName(() => NumberOfDigits);
            // The errors of all three format properties are checked together. An error on any one
            // of them withholds the whole message, so listeners never receive a format with an
            // invalid part.
            var errors = GetErrors();
            var isAnyError = errors[scientificPropertyName].Any() ||
                             errors[proportionPropertyName].Any() ||
                             errors[digitsPropertyName].Any();

            if (isAnyError)
            {
                return;
            }

            // Each message carries all three current values, not just the property that changed,
            // so a subscriber can apply it on its own.
            GetEventAggregator().Publish(new NumberFormatChangedMessage(ShowScientificNotationGreaterThanOrEqualTo,
                                                                        ShowScientificNotationLessThan,
                                                                        NumberOfDigits));
        }

        #endregion

        #region User unit

        /// <summary>
        /// Gets or sets the mass unit.
        /// </summary>
        /// <value>
        /// The mass unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Mass))]
        [UnitList(typeof(Mass))]
        [Scriptable]
        public string MassUnit
        {
            get
            {
                return massUnit;
            }

            set
            {
                // The old value is captured before SetValue overwrites the field.
                // OnMassUnitChanged runs only when the value really changed, and this equality
                // check is what ends the cascades.
                var oldValue = massUnit;
                if (SetValue(ref massUnit, value, "MassUnit"))
                {
                    OnMassUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the length unit.
        /// </summary>
        /// <value>
        /// The length unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Length))]
        [UnitList(typeof(Length))]
        [Scriptable]
        public string LengthUnit
        {
            get
            {
                return lengthUnit;
            }

            set
            {
                // Length is the start of the widest cascade. Once services are initialized, one
                // assignment here can rewrite up to ten derived unit properties.
                var oldValue = lengthUnit;
                if (SetValue(ref lengthUnit, value, "LengthUnit"))
                {
                    OnLengthUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the force unit.
        /// </summary>
        /// <value>
        /// The force unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Force))]
        [UnitList(typeof(Force))]
        [Scriptable]
        public string ForceUnit
        {
            get
            {
                return forceUnit;
            }

            set
            {
                // Both callers and ChangeForceUnit assign this. Either way, a real change
                // re-derives moment, moment-angle and pressure unless the new value is a special
                // force unit.
                var oldValue = forceUnit;
                if (SetValue(ref forceUnit, value, "ForceUnit"))
                {
                    OnForceUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the angle unit.
        /// </summary>
        /// <value>
        /// The angle unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Angle))]
        [UnitList(typeof(Angle))]
        [Scriptable]
        public string AngleUnit
        {
            get
            {
                return angleUnit;
            }

            set
            {
                // AngleUnit only sets the angle display unit. No derived name reads it, because
                // length-angle and moment-angle always use "rad".
                var oldValue = angleUnit;
                if (SetValue(ref angleUnit, value, "AngleUnit"))
                {
                    OnAngleUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the time unit.
        /// </summary>
        /// <value>
        /// The time unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Time))]
        [UnitList(typeof(Time))]
        [Scriptable]
        public string TimeUnit
        {
            get
            {
                return timeUnit;
            }

            set
            {
                var oldValue = timeUnit;
                if (SetValue(ref timeUnit, value, "TimeUnit"))
                {
                    OnTimeUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the acceleration unit.
        /// </summary>
        /// <value>
        /// The acceleration unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Acceleration))]
        [UnitList(typeof(Acceleration))]
        [Scriptable]
        public string AccelerationUnit
        {
            get
            {
                return accelerationUnit;
            }

            set
            {
                // ChangeAccelerationUnit also writes this on each length change, so a value set
                // here lasts only until the next length change that yields a registered name.
                var oldValue = accelerationUnit;
                if (SetValue(ref accelerationUnit, value, "AccelerationUnit"))
                {
                    OnAccelerationUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the density unit.
        /// </summary>
        /// <value>
        /// The density unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Density))]
        [UnitList(typeof(Density))]
        [Scriptable]
        public string DensityUnit
        {
            get
            {
                return densityUnit;
            }

            set
            {
                // ChangeDensityUnit rewrites this on mass and length changes unless the current
                // value is the special "g/mL".
                var oldValue = densityUnit;
                if (SetValue(ref densityUnit, value, "DensityUnit"))
                {
                    OnDensityUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the velocity unit.
        /// </summary>
        /// <value>
        /// The velocity unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Velocity))]
        [UnitList(typeof(Velocity))]
        [Scriptable]
        public string VelocityUnit
        {
            get
            {
                return velocityUnit;
            }

            set
            {
                var oldValue = velocityUnit;
                if (SetValue(ref velocityUnit, value, "VelocityUnit"))
                {
                    OnVelocityUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the area unit.
        /// </summary>
        /// <value>
        /// The area unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Area))]
        [UnitList(typeof(Area))]
        [Scriptable]
        public string AreaUnit
        {
            get
            {
                return areaUnit;
            }

            set
            {
                var oldValue = areaUnit;
                if (SetValue(ref areaUnit, value, "AreaUnit"))
                {
                    OnAreaUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the volume unit.
        /// </summary>
        /// <value>
        /// The volume unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Volume))]
        [UnitList(typeof(Volume))]
        [Scriptable]
        public string VolumeUnit
        {
            get
            {
                return volumeUnit;
            }

            set
            {
                var oldValue = volumeUnit;
                if (SetValue(ref volumeUnit, value, "VolumeUnit"))
                {
                    OnVolumeUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the kinematic viscosity unit.
        /// </summary>
        /// <value>
        /// The kinematic viscosity unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(KinematicViscosity))]
        [UnitList(typeof(KinematicViscosity))]
        [Scriptable]
        public string KinematicViscosityUnit
        {
            get
            {
                return kinematicViscosityUnit;
            }

            set
            {
                var oldValue = kinematicViscosityUnit;
                if (SetValue(ref kinematicViscosityUnit, value, "KinematicViscosityUnit"))
                {
                    OnKinematicViscosityUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the fraction unit.
        /// </summary>
        /// <value>
        /// The fraction unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Fraction))]
        [UnitList(typeof(Fraction))]
        [Scriptable]
        public string FractionUnit
        {
            get
            {
                return fractionUnit;
            }

            set
            {
                var oldValue = fractionUnit;
                if (SetValue(ref fractionUnit, value, "FractionUnit"))
                {
                    OnFractionUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the moment unit.
        /// </summary>
        /// <value>
        /// The moment unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Torque))]
        [UnitList(typeof(Torque))]
        [Scriptable]
        public string MomentUnit
        {
            get
            {
                return momentUnit;
            }

            set
            {
                // ChangeMomentUnit writes this on force and length changes. SetValue's equality
                // check makes a repeated computation of the same name do nothing.
                var oldValue = momentUnit;
                if (SetValue(ref momentUnit, value, "MomentUnit"))
                {
                    OnMomentUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the moment angle unit.
        /// </summary>
        /// <value>
        /// The moment angle unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(TorqueAngle))]
        [UnitList(typeof(TorqueAngle))]
        [Scriptable]
        public string MomentAngleUnit
        {
            get
            {
                return momentAngleUnit;
            }

            set
            {
                var oldValue = momentAngleUnit;
                if (SetValue(ref momentAngleUnit, value, "MomentAngleUnit"))
                {
                    OnMomentAngleUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the length angle unit.
        /// </summary>
        /// <value>
        /// The length angle unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(LengthAngle))]
        [UnitList(typeof(LengthAngle))]
        [Scriptable]
        public string LengthAngleUnit
        {
            get
            {
                return lengthAngleUnit;
            }

            set
            {
                var oldValue = lengthAngleUnit;
                if (SetValue(ref lengthAngleUnit, value, "LengthAngleUnit"))
                {
                    OnLengthAngleUnitChanged(oldValue, value);
                }
            }
        }

        /// <summary>
        /// Gets or sets the pressure unit.
        /// </summary>
        /// <value>
        /// The pressure unit.
        /// </value>
        [DataMember]
        [ValidUnit(typeof(Pressure))]
        [UnitList(typeof(Pressure))]
        [Scriptable]
        public string PressureUnit
        {
            get
            {
                return pressureUnit;
            }

            set
            {
                var oldValue = pressureUnit;
                if (SetValue(ref pressureUnit, value, "PressureUnit"))
                {
                    OnPressureUnitChanged(oldValue, value);
                }
            }
        }

        #endregion

        #region Services

        /// <summary>
        /// Reports the flag raised at the end of InitializeWorkspace. The IsModified setter and
        /// PublishNumberFormatChanged both check it before using eventAggregator.
        /// </summary>
        public override bool AreServicesInitialized()
        {
            return areServicesInitialized;
        }

        /// <summary>
        /// The explicit IWorkspace accessors return the same cached fields as the protected
        /// overrides below. All of them are null before InitializeWorkspace.
        /// </summary>
        IEventAggregator IWorkspace.GetEventAggregator()
        {
            return eventAggregator;
        }

        IJournalService IWorkspace.GetJournalService()
        {
            return journalService;
        }

        IScriptBuilder IWorkspace.GetScriptBuilder()
        {
            return scriptBuilder;
        }

        IScriptingService IWorkspace.GetScriptingService()
        {
            return scriptingService;
        }

        IUndoRedoService IWorkspace.GetUndoRedoService()
        {
            return undoRedoService;
        }

        /// <summary>
        /// This protected override, and the ones that follow, returns the field that
        /// InitializeWorkspace filled, without resolving again.
        /// </summary>
        protected override IChangeNotificationService GetChangeNotificationService()
        {
            return changeNotificationService;
        }

        protected override IBackgroundWorkerService GetBackgroundWorkerService()
        {
            return backgroundWorkerService;
        }

        protected override IEventAggregator GetEventAggregator()
        {
            return eventAggregator;
        }

        protected override IMessageBoxService GetMessageBoxService()
        {
            return messageBoxService;
        }

        protected override IOpenFileDialogService GetOpenFileDialogService()
        {
            return openFileDialogService;
        }

        protected override IJournalService GetJournalService()
        {
            return journalService;
        }

        protected override ILocalizationService GetLocalizationService()
        {
            return localizationService;
        }

        protected override IPlotExportService GetPlotExportService()
        {
            return plotExportService;
        }

        protected override IPictureExportService GetPictureExportService()
        {
            return pictureExportService;
        }

        protected override IPreferencesService GetPreferencesService()
        {
            return preferencesService;
        }

        protected override IApplicationPreferences GetApplicationPreferences()
        {
            return applicationPreferences;
        }

        protected override IApplicationConstants GetApplicationConstants()
        {
            return applicationConstants;
        }

        protected override IScriptBuilder GetScriptBuilder()
        {
            return scriptBuilder;
        }

        protected override IScriptingService GetScriptingService()
        {
            return scriptingService;
        }

        /// <summary>
        /// The service container given to InitializeWorkspace (null before it).
        /// </summary>
        internal IContainerFacade ContainerFacade => containerFacade;

        protected override T GetService<T>()
        {
            // Resolves through the container on every call, without caching. containerFacade is
            // null until InitializeWorkspace assigns it, so this must not run before then.
            return containerFacade.Resolve<T>();
        }

        protected override ITaskExecutionService GetTaskExecutionService()
        {
            return taskExecutionService;
        }

        protected override IUndoRedoService GetUndoRedoService()
        {
            return undoRedoService;
        }

        public override IWorkspaceService GetWorkspaceService()
        {
            return workspaceService;
        }

        /// <summary>
        /// Gets the object factory.
        /// </summary>
        /// <returns></returns>
        protected override IObjectFactory GetObjectFactory()
        {
            return objectFactory;
        }

        protected override IRenderingService GetRenderingService()
        {
            return renderingService;
        }

        #endregion

        /// <exclude />
        private enum LocalizationKeys
        {
            /// <summary>
            /// Keys passed to GetLocalizedString&lt;WorkspaceBase&gt; for the history entry texts.
            /// InitializeTemplate uses CreatedWorkspace, and OnSerializing uses SavedWorkspace.
            /// </summary>
            CreatedWorkspace,
            SavedWorkspace,
        }
    }
}
