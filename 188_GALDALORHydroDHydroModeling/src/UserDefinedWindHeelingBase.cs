using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Xml.Serialization;
using OBBEBEX.Sigma.ModelCore;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// Attribute form of the list rule: an attached list must be non-empty and hold no value twice.
    /// A dependent property can switch the check off.
    /// </summary>
    public class NoDuplicatesValidationAttribute : LocalizedValidationAttribute
    {
        private readonly string dependentProperty;

        public NoDuplicatesValidationAttribute()
        { }

        /// <summary>
        /// dependent names a public instance bool property on the validated object. When that
        /// property is false, the list is not checked at all.
        /// </summary>
        public NoDuplicatesValidationAttribute(string dependent)
        {
            dependentProperty = dependent;
        }

        protected override ValidationResult IsValid(object value, ValidationContext validationContext)
        {
            IList list = value as IList;
            
            // The named property must exist and return bool. Otherwise GetProperty gives null or
            // the cast fails, and validation throws instead of returning a result.
            if (!string.IsNullOrEmpty(dependentProperty))
            {
                // Check what the type property is
                bool result = (bool)validationContext.ObjectType
                    .GetProperty(dependentProperty, BindingFlags.Instance | BindingFlags.Public)
                    .GetValue(validationContext.ObjectInstance);

                if (!result)
                {
                    return ValidationResult.Success;
                }
            }
            
            // A value that is not an IList is reported as empty, the same as null or zero items.
            if (list == null || list.Count == 0)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.Empty, "The list should not be empty.");
            }

            // Values are grouped by their default Equals, so with boxed quantities two entries
            // count as duplicates only when they compare equal.
            var hasDuplicate = list.Cast<object>()
                .GroupBy(x => x)
                .Any(g => g.Count() > 1);
            
            if (hasDuplicate)
            {
                return CreateLocalizedResult(validationContext, LocalizationKeys.Duplicated, "The list should not contain duplicate values.");
            }
            
            return ValidationResult.Success;
        }

        private enum LocalizationKeys { Empty, Duplicated }
    }
    
    /// <summary>The wind heeling moment implemented by the user
    /// </summary>
    public abstract class UserDefinedWindHeelingBase : ResultsCompositeConcept, IWindHeelingMoments, IDataSourceProvider, ITabDataSourcesMap
    {
        /// <summary>
        /// The keys are passed as localization keys. Results is also matched by name in
        /// GetDataSourcesByTab, so renaming it breaks the Calculator tab lookup.
        /// </summary>
        protected enum LocalizationKeys { SuccessfulCalculation, FaultedCalculation, MissingWindHeelingMomentTable, MissingWindHeelingForceTable, MissingElementModel, DuplicateRotationAxisAzimuthAngle, DuplicateWaterlineZ, DuplicateHeelAngle, Results, Empty, Duplicated }

        private string calculatorStatus;
        private Torque? windHeelingMoment;
        private ScopedScriptableList<Angle> azimuths;
        private ScopedScriptableList<Length> waterlineZs;
        private ScopedScriptableList<Angle> heelAngles;
        private UserDefinedWindHeelingMomentsType type;
        private Length waterlineZ;
        private Angle heelAngle;
        private Angle azimuth;

        public enum Tabs { Calculator }

        #region Derived classes' interface

        /// <summary>Gets all tables, including those for crosswind and downwind
        /// </summary>
        /// <returns>The http://msdn.microsoft.com/en-us/library/dd267742.aspx of
        ///          http://msdn.microsoft.com/en-us/library/dd386027.aspx for all
        ///          tables handled in this class
        /// </returns>
        protected abstract List<UserDefinedWindHeelingTableBase> GetAllTables();

        protected abstract void OnTypeChanged(object oldValue, object nweValue);
        protected abstract void InitializeTable();
        protected abstract void UpdateCalculator();

        public abstract WindHeelingMomentsContext CreateContext(Density airDensity, bool throwExceptions);
        #endregion Derived classes' interface

        #region Implementation Of IUserDefinedWindHeelingMomentTable

        [XmlIgnore]
        public string CalculatorStatus 
        { 
            get { return calculatorStatus; } 
            protected set { calculatorStatus = value; RaisePropertyChanged("CalculatorStatus"); } 
        }

        [XmlIgnore]
        public Torque? WindHeelingMoment 
        { 
            get { return windHeelingMoment; } 
            protected set { windHeelingMoment = value; RaisePropertyChanged("WindHeelingMoment"); } 
        }
        #endregion Implementation Of IUserDefinedWindHeelingMomentTable

        /// <summary>Initializes a new instance of the UserDefinedWindHeelingBase class.
        /// </summary>
        public UserDefinedWindHeelingBase()
        { }

        /// <summary>Initializes a new instance of the UserDefinedWindHeelingBase class.
        /// </summary>
        /// <param name="parent">The http://msdn.microsoft.com/en-us/library/dd273335.aspx to make this object a child of.
        /// </param>
        /// <param name="name">The http://msdn.microsoft.com/en-us/library/system.string.aspx to use as name of this object.
        /// </param>
        public UserDefinedWindHeelingBase(CompositeConcept parent, string name) : base(parent, name)
        { }

        /// <summary>Gets or sets the Type.
        /// </summary>
        [Scriptable(true)]
        [DataMember]
        public UserDefinedWindHeelingMomentsType Type
        {
            get 
            { 
                return type; 
            }
            set
            {
                // The old value is captured before SetValue overwrites the field, so OnTypeChanged
                // receives both values.
                var from = type;
                // Dependents are notified only when SetValue reports an actual change. Setting the
                // same Type again raises nothing and does not call OnTypeChanged.
                if (SetValue(ref type, value, "Type", PropertyChangedFlags.Recursive))
                {
                    // The three enable flags are computed from Type, so they must be re-raised
                    // here or bound views keep stale enablement.
                    RaisePropertyChanged("IsAzimuthTableEnable");
                    RaisePropertyChanged("IsWaterlineZTableEnable");
                    RaisePropertyChanged("IsHeelAngleTableEnable");
                    OnTypeChanged(from, value);
                }
            }
        }

        /// <summary>Returns the http://msdn.microsoft.com/en-us/library/system.exception.aspx instance appropriate
        ///          depending on whether there was a duplicate value in the table.
        /// </summary>
        /// <returns>The http://msdn.microsoft.com/en-us/library/system.exception.aspx instance if there's duplicate
        ///          value, otherwise null.
        /// </returns>
        protected Exception GetDuplicatedTableException()
        {
            // Only tables whose value for the active Type is set take part. A table with a null
            // value is skipped rather than counted as a duplicate.
            var tables = GetAllTables();

            var tableAngles = tables
                .Where(table => table.RotationAxisAzimuthAngle.HasValue)
                .Select(table => table.RotationAxisAzimuthAngle.Value)
                .ToList();

            var waterlineZs = tables
                .Where(table => table.WaterlineZ.HasValue)
                .Select(table => table.WaterlineZ.Value)
                .ToList();

            var heelAngles = tables
                .Where(table => table.HeelAngle.HasValue)
                .Select(table => table.HeelAngle.Value)
                .ToList();

            // Only the list matching the current Type is checked. Duplicates in the other two
            // lists never produce an exception here, and any other Type returns null.
            switch (this.Type)
            {
                case UserDefinedWindHeelingMomentsType.Azimuth:
                    if (ContainsDuplicatedValue(tableAngles))
                        return new ConceptException(this, LocalizationKeys.DuplicateRotationAxisAzimuthAngle, Name);
                    break;

                case UserDefinedWindHeelingMomentsType.WaterlineZ:
                    if (ContainsDuplicatedValue(waterlineZs))
                        return new ConceptException(this, LocalizationKeys.DuplicateWaterlineZ, Name);
                    break;

                case UserDefinedWindHeelingMomentsType.HeelAngle:
                    if (ContainsDuplicatedValue(heelAngles))
                        return new ConceptException(this, LocalizationKeys.DuplicateHeelAngle, Name);
                    break;
            }

            return null;
        }

        /// <summary>Returns an http://msdn.microsoft.com/en-us/library/system.exception.aspx instance appropriate
        ///          depending on whether there was a validation error in the tables.
        /// </summary>
        /// <returns>An http://msdn.microsoft.com/en-us/library/system.exception.aspx instance if there's a validation
        ///          error, otherwise null.
        /// </returns>
        protected Exception GetTableDimensionException()
        {

            // Errors are checked in a fixed order: HeelAngles, then WaterlineZs, then Azimuths.
            // Only the first error found is turned into an exception, and null means no stored
            // errors.
            ValidationResult error;
            error = ErrorsContainer.GetErrors("HeelAngles").FirstOrDefault();

            if (error != null)
            {
                return new ConceptException(error.ErrorMessage);
            }

            error = ErrorsContainer.GetErrors("WaterlineZs").FirstOrDefault();

            if (error != null)
            {
                return new ConceptException(error.ErrorMessage);
            }

            error = ErrorsContainer.GetErrors("Azimuths").FirstOrDefault();

            if (error != null)
            {
                return new ConceptException(error.ErrorMessage);
            }

            return null;
        }

        /// <summary>Gets or sets the WaterlineZ.
        /// </summary>
        [Scriptable(true)]
        [DataMember]
        public Length WaterlineZ
        {
            get { return waterlineZ; }
            set { SetValue(ref waterlineZ, value, "WaterlineZ", PropertyChangedFlags.AffectsResults); }
        }

        /// <summary>Gets or sets the RotationAngle.
        /// </summary>
        [Scriptable(true)]
        [DataMember]
        public Angle RotationAngle
        {
            get { return heelAngle; }
            set { SetValue(ref heelAngle, value, "RotationAngle", PropertyChangedFlags.AffectsResults); }
        }

        /// <summary>Gets or sets the RotationAxisAzimuthAngle.
        /// </summary>
        [Scriptable(true)]
        [DataMember]
        public Angle RotationAxisAzimuthAngle
        {
            get { return azimuth; }
            set { SetValue(ref azimuth, value, "RotationAxisAzimuthAngle", PropertyChangedFlags.AffectsResults); }
        }

        /// <summary>Gets the Azimuths.
        /// </summary>
        [Scriptable(true)]
        [EnableBy("IsAzimuthTableEnable")]
        [ValidationMethod("ValidateAzimuthTable")]
        public ScriptableList<Angle> Azimuths
        {
            get
            {
                // Lists are created lazily, once. The change handler is attached only at creation,
                // so replacing the field elsewhere would lose the subscription.
                if (this.azimuths == null)
                {
                    this.azimuths = new ScopedScriptableList<Angle>(this, "Azimuths");
                    this.azimuths.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.AzimuthsChanged);
                }
                return this.azimuths;
            }
        }

        /// <summary>Gets a value indicating whether the Azimuths table is enabled.
        /// </summary>
        /// <value>True if the Azimuths table is enabled, otherwise false.
        /// </value>
        public bool IsAzimuthTableEnable
        {
            // The enable flag is true for every Type except Azimuth. The validation methods and
            // the EnableBy attribute both depend on this value.
            get { return Type != UserDefinedWindHeelingMomentsType.Azimuth; }
        }

        /// <summary>Gets a value indicating whether the WaterlineZ table is enabled.
        /// </summary>
        /// <value>True if the WaterlineZ table is enabled, otherwise false.
        /// </value>
        public bool IsWaterlineZTableEnable
        {
            get { return !(Type == UserDefinedWindHeelingMomentsType.WaterlineZ); }
        }

        /// <summary>Gets a value indicating whether the HeelAngle table is enabled.
        /// </summary>
        /// <value>True if the HeelAngle table is enabled, otherwise false.
        /// </value>
        public bool IsHeelAngleTableEnable
        {
            get { return !(Type == UserDefinedWindHeelingMomentsType.HeelAngle); }
        }

        /// <summary>Gets the HeelAngles.
        /// </summary>
        [Scriptable(true)]
        [EnableBy("IsHeelAngleTableEnable")]
        [ValidationMethod("ValidateHeelAngleTable")]
        public ScriptableList<Angle> HeelAngles
        {
            get
            {
                if (this.heelAngles == null)
                {
                    this.heelAngles = new ScopedScriptableList<Angle>(this, "HeelAngles");
                    this.heelAngles.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.HeelAnglesChanged);
                }
                return this.heelAngles;
            }
        }

        /// <summary>Gets the WaterlineZs.
        /// </summary>
        [Scriptable(true)]
        [EnableBy("IsWaterlineZTableEnable")]
        [ValidationMethod("ValidateWaterlineZTable")]
        public ScriptableList<Length> WaterlineZs
        {
            get
            {
                if (this.waterlineZs == null)
                {
                    this.waterlineZs = new ScopedScriptableList<Length>(this, "WaterlineZs");
                    this.waterlineZs.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(this.WaterlineZsChanged);
                }
                return this.waterlineZs;
            }
        }

        /// <summary>Return true if type is subtype of CompositeConcept, otherwise false.
        /// </summary>
        /// <param name="childType">The type to check.
        /// </param>
        /// <param name="throwException">Whether to throw an exception or not.
        /// </param>
        /// <param name="includeMultiplicityCheck">Whether to include multiplicity check or not.
        /// </param>
        /// <returns>True if type is subtype of CompositeConcept, otherwise false.
        /// </returns>
        public override bool CanAdd(Type childType, bool throwException = false,
            bool includeMultiplicityCheck = true)
        {
            // Folder children are refused outright, before the base class rules are consulted.
            if (CompositeConcept.FolderType.IsAssignableFrom(childType))
                return false;

            return base.CanAdd(childType, throwException, includeMultiplicityCheck);
        }

        /// <summary>Called immediately after the class has been created.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            // Type is set before the lists are seeded, so the enable flags already reflect the
            // preference when the first values arrive.
            this.Type = GetPreference<UserDefinedWindHeelingMomentsType>(
                HydroModelingPreferenceKeys.UserDefinedWindHeelingMomentTableType,
                UserDefinedWindHeelingMomentsType.Azimuth);

            // Each list starts with a single zero so that it passes the non-empty rule from the
            // start. InitializeTable runs after this and can rely on all three lists being
            // populated.
            this.Azimuths.Add(new Angle(0));
            this.HeelAngles.Add(new Angle(0));
            this.WaterlineZs.Add(new Length(0));

            InitializeTable();
        }

        /// <summary>Updates the attributes that depends on other objects.
        /// </summary>
        protected override void UpdateCore(CancellationToken ct)
        {
            try
            {
                // A failing calculation does not propagate. It clears the moment and puts the
                // message into CalculatorStatus instead.
                UpdateCalculator();
            }
            catch (Exception e)
            {
                this.WindHeelingMoment = null;
                this.CalculatorStatus = LocalizationExtensions.FormatLocalizedString(
                    this, LocalizationKeys.FaultedCalculation, e.Message);
            }

            // These validations run whether or not the calculation succeeded. All three lists are
            // revalidated here.
            ValidateProperty("WaterlineZs");
            ValidateProperty("HeelAngles");
            ValidateProperty("Azimuths");
        }

        /// <summary>The method is meant to query an input-list if is contains a
        ///          duplicated value.
        /// </summary>
        protected static bool ContainsDuplicatedValue<T>(IEnumerable<T> list)
        {
            // An empty sequence yields false. Equality is the default Equals of T.
            var hasDuplicate = list.GroupBy(x => x).Any(g => g.Count() > 1);
            return hasDuplicate;
        }

        /// <summary>Notified on HeelAngles property changes.
        /// </summary>
        protected void HeelAnglesChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Edits made before services exist are ignored, so filling the lists in Initialize
            // does not trigger updates.
            if (!AreServicesInitialized())
                return;

            RequestUpdate();
        }

        /// <summary>Notified on WaterlineZs property changes.
        /// </summary>
        protected void WaterlineZsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!AreServicesInitialized())
                return;

            RequestUpdate();
        }

        /// <summary>Notified on Azimuths property changes.
        /// </summary>
        protected void AzimuthsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (!AreServicesInitialized())
                return;

            RequestUpdate();
        }

        /// <summary>
        /// Get the Workspace service.
        /// </summary>
        /// <returns>The workspace service.</returns>
        protected IWorkspaceService GetWorkspaceService()
        {
            return base.GetWorkspaceService();
        }

        #region Validation Methods

        /// <summary>Validates the Azimuths.
        /// </summary>
        protected ValidationResult ValidateAzimuthTable(string propertyName, object value)
        {
            // When the table is not enabled it always validates as success, whatever it contains.
            if (IsAzimuthTableEnable)
            {
                return ValidateTableItems(value);
            }
            else
            {
                return ValidationResult.Success;
            }
        }

        /// <summary>Validates the WaterlineZs.
        /// </summary>
        protected ValidationResult ValidateWaterlineZTable(string propertyName, object value)
        {
            if (IsWaterlineZTableEnable)
            {
                return ValidateTableItems(value);
            }
            else
            {
                return ValidationResult.Success;
            }
        }

        /// <summary>Validates the HeelAngles.
        /// </summary>
        protected ValidationResult ValidateHeelAngleTable(string propertyName, object value)
        {
            if (IsHeelAngleTableEnable)
            {
                return ValidateTableItems(value);
            }
            else
            {
                return ValidationResult.Success;
            }
        }

        /// <summary>
        /// Same rule as NoDuplicatesValidationAttribute: a null value, a non-list or an empty list
        /// fails first, and duplicates are tested only after that.
        /// </summary>
        protected ValidationResult ValidateTableItems(object value)
        {
            IList list = value as IList;

            if (list == null || list.Count == 0)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.Empty, "The list should not be empty.");
            }

            var hasDuplicate = list.Cast<object>()
                .GroupBy(x => x)
                .Any(g => g.Count() > 1);

            if (hasDuplicate)
            {
                return this.CreateLocalizedValidationResult(LocalizationKeys.Duplicated, "The list should not contain duplicate values.");
            }

            return ValidationResult.Success;
        }

        #endregion Validation Methods

        #region OnAttachedOverride & OnDetachedOverride

        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();

            var ws = GetWorkspaceService();

            // While a workspace is opening, the parent is not validated, so loading does not
            // trigger per-child validation.
            if (ws.IsOpeningWorkspace)
            {
                return;
            }

            // Validate the HeelingForceModel, that the property "WindHeelingMomentMethod" allows the UserDefinedWindHeelingMoment
            var parent = GetParent() as HeelingForceModel;

            if (parent != null)
            {
                // Attaching can change whether the parent's wind heeling method is valid, so the
                // parent is revalidated.
                parent.Validate();
            }
        }

        protected override void OnDetachedOverride(IWorkspaceObject oldParent)
        {
            // The old parent is validated before the base detach runs. It is skipped when it is
            // not a HeelingForceModel.
            var oldParentAsHeelingForceModel = oldParent as HeelingForceModel;

            if (oldParentAsHeelingForceModel != null)
            {
                oldParentAsHeelingForceModel.Validate();
            }

            base.OnDetachedOverride(oldParent);
        }

        #endregion OnAttachedOverride & OnDetachedOverride

        #region ITabDataSourcesMap members
        public DataSource GetDataSourcesByTab(string tabId, string resultSet, string subResultSetTitle)
        {
            Tabs tab;
            // Enum.TryParse is case-sensitive here and also accepts numeric strings, so "0" maps
            // to Calculator. Unknown ids give null.
            if (!Enum.TryParse(tabId, out tab))
                return null;

            var allSources = GetDataSources();

            if (tab == Tabs.Calculator)
            {
                // Returns null when no source is named after the Results key.
                return allSources.FirstOrDefault(s => s.Name == LocalizationKeys.Results.ToString());
            }

            return null;
        }
        #endregion ITabDataSourcesMap members

        public abstract IEnumerable<DataSource> GetDataSources();
    }
}
