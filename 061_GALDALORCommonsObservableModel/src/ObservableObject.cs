/*
 * Stores property values per instance in a dictionary keyed by ObservableProperty. An entry is
 * created on first write, or on the first read of a default that is an object. SetValue and undo
 * or redo both enter SetValueCore, and undo or redo entries skip recording a new undo step.
 * Referential properties store a reference and resolve it lazily in Dereference. The undo/redo
 * service lives in a static table keyed by ServiceLifetimeID and is shared by every instance that
 * reports the same ID. initializationCount serves both BeginInit/EndInit and SuggestQuietly, which
 * mutes undo during internal setup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using GALDALOR.Commons.ObservableModel.Scripting;
using GALDALOR.Commons.ObservableModel.UndoRedo;

namespace GALDALOR.Commons.ObservableModel
{
    /// <summary>
    /// Owner of observable property values: each registered ObservableProperty keeps its value, base
    /// value and validation results in PropertyValueMap. Setting a value coerces, validates, commits,
    /// records undo at the undo/redo service of the object's service lifetime, and notifies.
    /// </summary>
    [Serializable]
    [TypeDescriptionProvider(typeof(ObservableObjectTypeDescriptionProvider))]
    public abstract class ObservableObject : INotifyPropertyChanged, ISupportInitialize, ICloneable
    {
        /// <summary>
        /// Undo/redo services by service lifetime ID; RelationalObject shares its root's ID, so one
        /// service serves a whole tree.
        /// </summary>
        private static readonly Dictionary<Guid, IUndoRedoService> UndoRedoServices = new Dictionary<Guid, IUndoRedoService>();

        /// <summary>
        /// A fresh GUID for each instance unless a subclass overrides ServiceLifetimeID. CloneCore
        /// replaces it, so a clone does not share the original's undo service.
        /// </summary>
        private Guid serviceLifetimeID = Guid.NewGuid();
        /// <summary>
        /// Not readonly because CloneCore gives the clone its own dictionary; MemberwiseClone would
        /// otherwise share this one.
        /// </summary>
        private Dictionary<ObservableProperty, ObservablePropertyValue> propertyValueMap = new Dictionary<ObservableProperty, ObservablePropertyValue>();
        /// <summary>
        /// Counts nested BeginInit calls; SuggestQuietly also raises it briefly.
        /// </summary>
        private int initializationCount;

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [Browsable(false)]
        public virtual Boolean HasError
        {
            // Only properties that have an entry are counted; a property never read or written
            // contributes nothing.
            get { return this.propertyValueMap.Values.Any(v => v.HasError); }
        }

        [Browsable(false)]
        public virtual Boolean HasWarning
        {
            get { return this.propertyValueMap.Values.Any(v => v.HasWarning); }
        }

        [Browsable(false)]
        public IUndoRedoService UndoRedoService
        {
            get
            {
                IUndoRedoService service;
                lock (UndoRedoServices)
                {
                    // The table is static and shared by objects on any thread, so every access
                    // takes its lock.
                    return UndoRedoServices.TryGetValue(this.ServiceLifetimeID, out service) ? service : null;
                }
            }
            set
            {
                lock (UndoRedoServices)
                {
                    if (value == null)
                    {
                        // Removing the mapping detaches the service from every object that reports
                        // this ID.
                        UndoRedoServices.Remove(this.ServiceLifetimeID);
                    }
                    else
                    {
                        UndoRedoServices[this.ServiceLifetimeID] = value;
                    }
                }
            }
        }

        [Browsable(false)]
        public bool IsInitializing
        {
            get { return this.initializationCount > 0; }
        }

        /// <summary>
        /// Changes made while initializing are not recorded for undo.
        /// </summary>
        protected internal virtual bool CanUndo
        {
            get { return !this.IsInitializing; }
        }

        protected virtual Guid ServiceLifetimeID
        {
            get { return this.serviceLifetimeID; }
        }

        internal IDictionary<ObservableProperty, ObservablePropertyValue> PropertyValueMap
        {
            get { return this.propertyValueMap; }
        }

        public void BeginInit()
        {
            // Nested calls are counted, so two BeginInit calls need two EndInit calls before
            // initialization ends.
            this.initializationCount++;
        }

        public void EndInit()
        {
            if (this.initializationCount > 0)
            {
                // An extra EndInit is ignored rather than driving the count below zero.
                this.initializationCount--;
            }
        }

        /// <summary>
        /// Called by the object factory between BeginInit and EndInit of a new object.
        /// </summary>
        protected internal virtual void Initialize()
        {
        }

        /// <summary>
        /// Validates the current value of every validatable property and refreshes the error state.
        /// </summary>
        public void Validate()
        {
            // Covers every registered property of the runtime type. GetEntry creates missing
            // entries, so afterwards every validatable property has stored results.
            foreach (var property in ObservableProperty.GetProperties(this.GetType()).Values)
            {
                if (property.DefaultMetadata != null && property.DefaultMetadata.IsValidatable)
                {
                    this.GetEntry(property).ValidationResults = this.ValidateValue(property, this.GetValue(property));
                }
            }
            // Raises HasError and HasWarning once at the end, whether or not anything changed.
            this.InvalidateErrorState();
        }

        public object GetValue(ObservableProperty property)
        {
            ObservablePropertyValue entry;
            if (!this.propertyValueMap.TryGetValue(property, out entry))
            {
                // With no entry, the default is computed for this object on every such read.
                var defaultValue = property.DefaultMetadata.GetDefaultValue(this);
                // Null, strings and value types are not stored: each read recomputes them and the
                // map stays empty. For example, an int default reads as 0 with no entry created.
                if (defaultValue == null || defaultValue is string || defaultValue.GetType().IsValueType)
                {
                    return defaultValue;
                }
                // A default object (a list, a child) is kept, so every read gets the same instance and
                // it joins this object's tree.
                this.Commit(property, defaultValue);
                // Done quietly, so this setup records no undo step and raises no PropertyChanged;
                // the old value is null.
                this.SuggestQuietly(new ObservablePropertyChangedEventArgs(property, null, defaultValue));
                return defaultValue;
            }
            // For referential properties Value holds the reference, and Dereference turns it into
            // the object.
            if (property.DefaultMetadata.IsReferentialProperty)
            {
                return this.Dereference(property, entry);
            }
            return entry.Value;
        }

        public TProperty GetValue<TProperty>(ObservableProperty<TProperty> property)
        {
            var value = this.GetValue((ObservableProperty)property);
            // Null maps to default(TProperty), so an int property holding null reads as 0.
            return value == null ? default(TProperty) : (TProperty)value;
        }

        public void SetValue(ObservableProperty property, object value)
        {
            this.SetValueCore(property, value, false);
        }

        public void SetValue<TProperty>(ObservableProperty<TProperty> property, TProperty value)
        {
            this.SetValueCore(property, value, false);
        }

        public void EnableProperty(ObservableProperty property, bool isEnabled)
        {
            // Only properties whose metadata supports enability get an EnabledPropertyValue; for
            // others this call does nothing.
            var entry = this.GetEntry(property) as EnabledPropertyValue;
            if (entry != null && entry.IsEnabled != isEnabled)
            {
                entry.IsEnabled = isEnabled;
                // Notifies under the name EnabledObservablePropertyDescriptor derives for the
                // property, so bindings to the enabled state update.
                this.OnPropertyChanged(EnabledObservablePropertyDescriptor.GetEnabledPropertyName(property));
            }
        }

        public bool IsPropertyEnabled(ObservableProperty property)
        {
            ObservablePropertyValue entry;
            var enabled = this.propertyValueMap.TryGetValue(property, out entry) ? entry as EnabledPropertyValue : null;
            // With no entry, or an entry that is not enablable, the property counts as enabled.
            return enabled == null || enabled.IsEnabled;
        }

        object ICloneable.Clone()
        {
            return this.CloneCore();
        }

        /// <summary>
        /// A member-wise copy with its own value entries, lifetime ID and no subscribers.
        /// </summary>
        protected virtual ObservableObject CloneCore()
        {
            var clone = (ObservableObject)this.MemberwiseClone();
            clone.PropertyChanged = null;
            clone.serviceLifetimeID = Guid.NewGuid();
            clone.propertyValueMap = new Dictionary<ObservableProperty, ObservablePropertyValue>();
            foreach (var pair in this.propertyValueMap)
            {
                // Each entry is rebuilt through CreateEntry, and its IsEnabled flag is not taken
                // from the original.
                var entry = clone.CreateEntry(pair.Key);
                entry.CommitValue(pair.Value.Value, pair.Value.BaseValue);
                entry.ValidationResults = pair.Value.ValidationResults;
                clone.propertyValueMap[pair.Key] = entry;
            }
            return clone;
        }

        protected internal virtual void InvalidateErrorState()
        {
            // Both events are raised unconditionally; listeners re-read the flags themselves.
            this.OnPropertyChanged("HasError");
            this.OnPropertyChanged("HasWarning");
        }

        /// <summary>
        /// Subclass hook that runs for each committed change before notification, including
        /// deserialized values and quiet setup.
        /// </summary>
        internal virtual void OnPropertyChangeSuggested(ObservablePropertyChangedEventArgs args)
        {
        }

        protected internal virtual void OnPropertyUndone(ObservableProperty property, object value)
        {
        }

        protected internal virtual void OnPropertyRedone(ObservableProperty property, object value)
        {
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        internal void SetValueFromUndoRedo(ObservableProperty property, object value)
        {
            this.SetValueCore(property, value, true);
        }

        /// <summary>
        /// Stores a value read from a file: no coercion, validation, undo or notification.
        /// </summary>
        internal void CommitValueFromDeserialization(ObservableProperty property, object value)
        {
            // GetCommittedValue reads the raw stored value without creating defaults or resolving
            // references, so loading a file triggers neither.
            var oldValue = this.GetCommittedValue(property);
            this.Commit(property, value);
            this.OnPropertyChangeSuggested(new ObservablePropertyChangedEventArgs(property, oldValue, value));
        }

        /// <summary>
        /// Stores the reference read from a file; it is resolved to the object on the first read.
        /// </summary>
        internal void CommitReferenceFromDeserealization(ObservableProperty property, object reference)
        {
            // Unlike CommitValueFromDeserialization this raises no suggestion; relations are set
            // up when Dereference resolves the reference.
            this.GetEntry(property).CommitValue(reference);
        }

        internal void CommitReferentialValue(ObservableProperty property, object value, bool notify)
        {
            // GetValue resolves a pending reference first, so the old value is an object, not a
            // reference.
            var oldValue = this.GetValue(property);
            this.Commit(property, value);
            var args = new ObservablePropertyChangedEventArgs(property, oldValue, value);
            this.OnPropertyChangeSuggested(args);
            if (notify)
            {
                this.Notify(args);
            }
        }

        private void SetValueCore(ObservableProperty property, object value, bool fromUndoRedo)
        {
            var metadata = property.DefaultMetadata;
            if (metadata.CoerceValueCallback != null)
            {
                // The coerced result replaces the value before comparison, so a value coerced to
                // the current one changes nothing.
                value = metadata.CoerceValueCallback.DynamicInvoke(this, value);
            }

            var oldValue = this.GetValue(property);
            var results = this.ValidateValue(property, value);
            var hasError = results != null && results.Any(r => r.IsError);
            var entry = this.GetEntry(property);
            // True when either the old or the new results exist; only two nulls in a row count as
            // no change.
            var errorStateChanged = entry.ValidationResults != null || results != null;
            // Results are stored even when the value is rejected, so HasError reports the rejected
            // input while the old value stays in place.
            entry.ValidationResults = results;

            // Equals compares boxed values by value, so setting 5 over 5 neither commits nor
            // records undo. A value with errors is dropped unless CommitValueOnError is set.
            if (Equals(oldValue, value) || (hasError && !metadata.CommitValueOnError))
            {
                if (errorStateChanged)
                {
                    this.InvalidateErrorState();
                }
                return;
            }

            this.Commit(property, value);
            var args = new ObservablePropertyChangedEventArgs(property, oldValue, value, fromUndoRedo);
            this.OnPropertyChangeSuggested(args);

            var undoRedoService = this.UndoRedoService;
            // Undo is recorded only for direct changes to undoable properties, when a service is
            // registered for this ID and the object is not initializing.
            if (!fromUndoRedo && metadata.IsUndoable && undoRedoService != null && this.CanUndo)
            {
                var scriptable = this as IScriptableObject;
                undoRedoService.AddUndoRedoAction(new ObservablePropertyChangeUndoRedoAction(scriptable == null ? null : scriptable.ScriptableName, this, property, oldValue, value));
            }

            // Runs after the undo step is recorded, so changes a handler makes are recorded after
            // this one.
            this.Notify(args);
            if (errorStateChanged)
            {
                this.InvalidateErrorState();
            }
        }

        private void Notify(ObservablePropertyChangedEventArgs args)
        {
            var metadata = args.Property.DefaultMetadata;
            if (metadata.PropertyChangedCallback != null)
            {
                // The metadata callback runs before the PropertyChanged event.
                metadata.PropertyChangedCallback.DynamicInvoke(this, args);
            }
            if (metadata.NotifyPropertyChange)
            {
                this.OnPropertyChanged(args.Property.Name);
            }
        }

        /// <summary>
        /// Attribute rules first, then the property's validation callback; a callback that throws
        /// gives an error carrying its message. Null when the property is not validatable.
        /// </summary>
        private IList<ValidationResult> ValidateValue(ObservableProperty property, object value)
        {
            var metadata = property.DefaultMetadata;
            if (!metadata.IsValidatable)
            {
                return null;
            }
            var args = new ValidationArgs(property);
            foreach (var attribute in metadata.GetAttributes<ValidationAttribute>())
            {
                if (!attribute.IsValid(value))
                {
                    // Each failing attribute adds an error whose message is formatted with the
                    // property name.
                    args.Append(ValidationResult.CreateError(attribute.FormatErrorMessage(property.Name), property, attribute));
                }
            }
            if (metadata.ValidateValueCallback != null)
            {
                try
                {
                    // DynamicInvoke wraps exceptions in TargetInvocationException; unwrapping it
                    // keeps the callback's own message.
                    metadata.ValidateValueCallback.DynamicInvoke(this, value, args);
                }
                catch (TargetInvocationException e)
                {
                    args.Append(ValidationResult.ErrorFromException(e.InnerException ?? e));
                }
            }
            // Returns null rather than an empty list when everything passes, which is what
            // errorStateChanged relies on.
            return args.Results.Count == 0 ? null : args.Results;
        }

        /// <summary>
        /// A referential value is stored as its reference, with the object kept as base value.
        /// </summary>
        private void Commit(ObservableProperty property, object value)
        {
            var entry = this.GetEntry(property);
            var referential = property.DefaultMetadata as ReferentialPropertyMetadata;
            if (referential != null && property.DefaultMetadata.IsReferentialProperty)
            {
                // A null value is stored as null without calling GetReferenceDelegate.
                entry.CommitValue(value == null ? null : referential.GetReferenceDelegate.DynamicInvoke(value), value);
            }
            else
            {
                entry.CommitValue(value);
            }
        }

        private object GetCommittedValue(ObservableProperty property)
        {
            ObservablePropertyValue entry;
            return this.propertyValueMap.TryGetValue(property, out entry) ? entry.Value : null;
        }

        /// <summary>
        /// Resolves a stored reference through this object's own resolver (for RelationalObject, its tree).
        /// </summary>
        private object Dereference(ObservableProperty property, ObservablePropertyValue entry)
        {
            // Returns the object when it is already resolved, or null when there is no reference
            // to resolve.
            if (entry.BaseValue != null || entry.Value == null)
            {
                return entry.BaseValue;
            }
            var metadata = (ReferentialPropertyMetadata)property.DefaultMetadata;
            var resolverType = typeof(IObjectReference<>).MakeGenericType(metadata.TypeOfReference);
            // Resolving needs this object to implement IObjectReference for the reference type.
            // Otherwise null is returned and the reference stays unresolved for later reads.
            if (!resolverType.IsInstanceOfType(this))
            {
                return null;
            }
            var realObject = metadata.GetRealObjectDelegate.DynamicInvoke(this, entry.Value);
            if (realObject != null)
            {
                // The object is kept as BaseValue so later reads skip resolution.
                entry.CommitValue(entry.Value, realObject);
                this.SuggestQuietly(new ObservablePropertyChangedEventArgs(property, null, realObject));
            }
            return realObject;
        }

        /// <summary>
        /// Sets up relations for a value that was there already (a default or a resolved reference)
        /// without reporting the model dirty.
        /// </summary>
        private void SuggestQuietly(ObservablePropertyChangedEventArgs args)
        {
            // Raising the count makes IsInitializing true, so CanUndo is false while the hook
            // runs; finally restores the count even if the hook throws.
            this.initializationCount++;
            try
            {
                this.OnPropertyChangeSuggested(args);
            }
            finally
            {
                this.initializationCount--;
            }
        }

        private ObservablePropertyValue GetEntry(ObservableProperty property)
        {
            ObservablePropertyValue entry;
            if (!this.propertyValueMap.TryGetValue(property, out entry))
            {
                entry = this.CreateEntry(property);
                // Referential entries start empty, while other entries start with their default
                // value.
                if (!property.DefaultMetadata.IsReferentialProperty)
                {
                    entry.CommitValue(property.DefaultMetadata.GetDefaultValue(this));
                }
                this.propertyValueMap.Add(property, entry);
            }
            return entry;
        }

        private ObservablePropertyValue CreateEntry(ObservableProperty property)
        {
            // Enablable properties get an EnabledPropertyValue so EnableProperty has a flag to
            // set.
            return property.DefaultMetadata.SupportsEnability ? new EnabledPropertyValue() : new ObservablePropertyValue();
        }
    }
}
