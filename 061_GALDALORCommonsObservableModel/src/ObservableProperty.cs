#region Using Directives

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

#endregion Using Directives

namespace GALDALOR.Commons.ObservableModel
{
    /// <summary>
    /// Value (not reference) type observable property
    /// </summary>
    [Serializable]
    public class ObservableProperty : IEquatable<ObservableProperty>
    {
        /// <summary>
        /// Used when the lambda body is not a direct property access.
        /// </summary>
        private const string InvalidLambdaExpression = "Invalid propertyExpression lambda expression";
        /// <summary>
        /// Thrown when a property with the same name, owner type and property type is already
        /// registered.
        /// </summary>
        private const string InvalidRegistration = "This propertyExpression has been registered";
        /// <summary>
        /// {0} receives the current OwnerType when an override target does not derive from it.
        /// </summary>
        private const string OverrideInvalidOwner = "The new owner type should derive from {0}";
        /// <summary>
        /// Used when TOwner is not an ObservableObject; this is checked at run time in
        /// GetPropertyMetadata.
        /// </summary>
        private const string InvalidOwner = "TOwner should derive from ObservableObject, only ObservableObject can be used as observable property owner";

        // Register inner static variables
        private static readonly HashSet<ObservableProperty> PropertyMetadataMap = new HashSet<ObservableProperty>();
        /// <summary>
        /// Cached for the owner checks in registration and in the hierarchy walk of GetProperties.
        /// </summary>
        private static readonly Type ObservableObjectType = typeof(ObservableObject);
        /// <summary>
        /// Taken around insertions into PropertyMetadataMap and around its enumeration in GetProperty
        /// and GetProperties.
        /// </summary>
        private static readonly object SyncRoot = new object();
        /// <summary>
        /// Cached at construction from Name, OwnerType and PropertyType.
        /// </summary>
        private readonly int hashCode;

        /// <summary>
        /// Creates a property without metadata; DefaultMetadata stays null for such an instance.
        /// </summary>
        private ObservableProperty(string name, Type propertyType, Type ownerType)
            : this(name, propertyType, ownerType, null)
        {
        }

        /// <summary>
        /// Protected so that subclasses supply metadata. All identity values and the hash are fixed
        /// here and never change afterwards.
        /// </summary>
        protected ObservableProperty(string name, Type propertyType, Type ownerType, PropertyMetadata propertyMetadata)
        {
            Name = name;
            PropertyType = propertyType;
            OwnerType = ownerType;
            // The hash is computed once from the three identity values. Their setters are private
            // and assigned only in this constructor, so the cached value stays consistent with
            // Equals. A null name throws NullReferenceException here.
            hashCode = this.Name.GetHashCode() ^ this.OwnerType.GetHashCode() ^ this.PropertyType.GetHashCode();
            DefaultMetadata = propertyMetadata;
        }

        /// <summary>
        /// Gets property name in current instance
        /// </summary>
        /// <value>The property name.</value>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the property type
        /// </summary>
        public Type PropertyType { get; private set; }

        /// <summary>
        /// Gets the type of the property in current instance
        /// </summary>
        /// <value>The owner object.</value>
        public Type OwnerType { get; private set; }

        /// <summary>
        /// Gets the default PropertyMetadata for current instance
        /// </summary>
        /// <value>The metadata.</value>
        public PropertyMetadata DefaultMetadata { get; private set; }

        /// <summary>
        /// Registers a referential ObservableProperty with ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type, should implement IObjectReference(nameof(IObjectReference{Guid})).</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> RegisterReferential<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<Guid>
        {
            // Guid-keyed reference with default options and no validation callback.
            return RegisterReferenceInternal<TOwner, TProperty, Guid>(propertyExpression, PropertyMetadataOptions.DefaultProperty, null, propertyChangedCallback);
        }

        /// <summary>
        /// Registers a referential ObservableProperty with ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type, should implement IObjectReference(nameof(IObjectReference{Guid})).</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> RegisterReferential<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions metadataOptions = PropertyMetadataOptions.DefaultProperty)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<Guid>
        {
            // Forwards to the three-type overload with TReference = Guid, which passes no
            // callbacks.
            return RegisterReferential<TOwner, TProperty, Guid>(propertyExpression, metadataOptions);
        }

        /// <summary>
        /// Registers a referential ObservableProperty with ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type, should implement IObjectReference(nameof(IObjectReference{Guid})).</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> RegisterReferential<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions metadataOptions, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<Guid>
        {
            return RegisterReferenceInternal<TOwner, TProperty, Guid>(propertyExpression, metadataOptions, null, propertyChangedCallback);
        }

        /// <summary>
        /// Registers a referential ObservableProperty with ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type, should implement IObjectReference(nameof(IObjectReference{Guid})).</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> RegisterReferential<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, ValidateValueCallback<TOwner, TProperty> validateValueCallback)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<Guid>
        {
            // Overload resolution picks the (options, validate) overload, which forwards with
            // TReference = Guid.
            return RegisterReferential(propertyExpression, PropertyMetadataOptions.DefaultProperty, validateValueCallback);
        }

        /// <summary>
        /// Registers a referential ObservableProperty with ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type, should implement IObjectReference(nameof(IObjectReference{Guid})).</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> RegisterReferential<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<Guid>
        {
            return RegisterReferenceInternal<TOwner, TProperty, Guid>(propertyExpression, PropertyMetadataOptions.DefaultProperty, validateValueCallback, propertyChangedCallback);
        }

        /// <summary>
        /// Registers a referential ObservableProperty with ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type, should implement IObjectReference(nameof(IObjectReference{Guid})).</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> RegisterReferential<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<Guid>
        {
            // Forwards through the three-type overload with TReference = Guid; no change callback
            // is passed.
            return RegisterReferential<TOwner, TProperty, Guid>(propertyExpression, metadataOptions, validateValueCallback);
        }

        /// <summary>
        /// Registers a referential ObservableProperty with ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type, should implement IObjectReference(nameof(IObjectReference{Guid})).</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> RegisterReferential<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<Guid>
        {
            return RegisterReferenceInternal<TOwner, TProperty, Guid>(propertyExpression, metadataOptions, validateValueCallback, propertyChangedCallback);
        }

        /// <summary>
        /// Registers a referential ObservableProperty with ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type, should implement IObjectReference(type parameter 2).</typeparam>
        /// <typeparam name="TReference">Referernce type that TProperty depend on</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> RegisterReferential<TOwner, TProperty, TReference>(Expression<Func<TOwner, TProperty>> propertyExpression)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<TReference>
        {
            // Default options, and every callback is null.
            return RegisterReferenceInternal<TOwner, TProperty, TReference>(propertyExpression, PropertyMetadataOptions.DefaultProperty, null, null);
        }

        /// <summary>
        /// Registers a referential ObservableProperty with ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type, should implement IObjectReference(type parameter 2).</typeparam>
        /// <typeparam name="TReference">Referernce type that TProperty depend on</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> RegisterReferential<TOwner, TProperty, TReference>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions metadataOptions)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<TReference>
        {
            // Caller-chosen options, and every callback is null.
            return RegisterReferenceInternal<TOwner, TProperty, TReference>(propertyExpression, metadataOptions, null, null);
        }


        /// <summary>
        /// Registers a referential ObservableProperty with ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type, should implement IObjectReference(type parameter 2).</typeparam>
        /// <typeparam name="TReference">Referernce type that TProperty depend on</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> RegisterReferential<TOwner, TProperty, TReference>(Expression<Func<TOwner, TProperty>> propertyExpression, ValidateValueCallback<TOwner, TProperty> validateValueCallback)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<TReference>
        {
            // Only the validation callback is set; the change callback is null.
            return RegisterReferenceInternal<TOwner, TProperty, TReference>(propertyExpression, PropertyMetadataOptions.DefaultProperty, validateValueCallback, null);
        }

        /// <summary>
        /// Registers a referential ObservableProperty with ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type, should implement IObjectReference(nameof(IObjectReference{Guid})).</typeparam>
        /// <typeparam name="TReference">Referernce type that TProperty depend on</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> RegisterReferential<TOwner, TProperty, TReference>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<TReference>
        {
            // Caller-chosen options and validation; the change callback is null.
            return RegisterReferenceInternal<TOwner, TProperty, TReference>(propertyExpression, metadataOptions, validateValueCallback, null);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression)
            where TOwner : ObservableObject
        {
            // Overload resolution picks the seven-parameter overload that takes defaultValue,
            // options, both main callbacks and both coerce callbacks. default(TProperty) is null
            // for reference types and zero or false for value types.
            return Register(propertyExpression, default(TProperty), PropertyMetadataOptions.DefaultProperty, null, null, null, null);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="propertyMetadataOptions">The property metadata options.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions propertyMetadataOptions)
            where TOwner : ObservableObject
        {
            // Same as above, with caller-chosen options and no callbacks.
            return Register(propertyExpression, default(TProperty), propertyMetadataOptions, null, null, null, null);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, ValidateValueCallback<TOwner, TProperty> validateValueCallback)
            where TOwner : ObservableObject
        {
            return Register(propertyExpression, default(TProperty), PropertyMetadataOptions.DefaultProperty, validateValueCallback, null, null, null);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback)
            where TOwner : ObservableObject
        {
            return Register(propertyExpression, default(TProperty), metadataOptions, validateValueCallback, null, null, null);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
        {
            return Register(propertyExpression, default(TProperty), PropertyMetadataOptions.DefaultProperty, null, propertyChangedCallback, null, null);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="defaultValue">The default property value.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, TProperty defaultValue)
            where TOwner : ObservableObject
        {
            // The caller's default value is used, with default options and no callbacks.
            return Register(propertyExpression, defaultValue, PropertyMetadataOptions.DefaultProperty, null, null, null, null);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="defaultValue">The default property value.</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, TProperty defaultValue, PropertyMetadataOptions metadataOptions)
            where TOwner : ObservableObject
        {
            return Register(propertyExpression, defaultValue, metadataOptions, null, null, null, null);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="defaultValue">The default property value.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, TProperty defaultValue, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
        {
            return Register(propertyExpression, defaultValue, PropertyMetadataOptions.DefaultProperty, null, propertyChangedCallback, null, null);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="defaultValue">The default property value.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, TProperty defaultValue, ValidateValueCallback<TOwner, TProperty> validateValueCallback)
            where TOwner : ObservableObject
        {
            return Register(propertyExpression, defaultValue, PropertyMetadataOptions.DefaultProperty, validateValueCallback, null, null, null);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions metadataOptions, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
        {
            return Register(propertyExpression, default(TProperty), metadataOptions, null, propertyChangedCallback, null, null);
        }
        
        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="defaultValue">The default property value.</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, TProperty defaultValue, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback)
            where TOwner : ObservableObject
        {
            return Register(propertyExpression, defaultValue, metadataOptions, validateValueCallback, null, null, null);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
        {
            // Default value is default(TProperty), with no factory and no coerce callbacks.
            return RegisterInternal(propertyExpression, default(TProperty), null, metadataOptions, validateValueCallback, propertyChangedCallback);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="defaultValue">The default property value.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, TProperty defaultValue, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
        {
            return RegisterInternal(propertyExpression, defaultValue, null, PropertyMetadataOptions.DefaultProperty, validateValueCallback, propertyChangedCallback);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="defaultValueFactory">The default property value generator function.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, Func<TOwner, TProperty> defaultValueFactory, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
        {
            // Both default(TProperty) and the factory are handed to PropertyMetadata; this
            // overload does not choose between them.
            return RegisterInternal(propertyExpression, default(TProperty), defaultValueFactory, PropertyMetadataOptions.DefaultProperty, validateValueCallback, propertyChangedCallback);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="defaultValueFactory">The default property value generator function.</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, Func<TOwner, TProperty> defaultValueFactory, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
        {
            // Same as above, with caller-chosen metadata options.
            return RegisterInternal(propertyExpression, default(TProperty), defaultValueFactory, metadataOptions, validateValueCallback, propertyChangedCallback);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="defaultValue">The default property value.</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, TProperty defaultValue, PropertyMetadataOptions metadataOptions, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
        {
            return RegisterInternal(propertyExpression, defaultValue, null, metadataOptions, null, propertyChangedCallback);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="defaultValue">The default property value.</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(string propertyName, Expression<Func<TOwner, TProperty>> propertyExpression, TProperty defaultValue, PropertyMetadataOptions metadataOptions, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
        {
            // This is the only public overload whose registered name may differ from the
            // expression's member name.
            return RegisterInternal(propertyName, propertyExpression, defaultValue, null, metadataOptions, null, propertyChangedCallback);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback)
            where TOwner : ObservableObject
        {
            return RegisterInternal(propertyExpression, default(TProperty), null, PropertyMetadataOptions.DefaultProperty, validateValueCallback, propertyChangedCallback);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <param name="coerceCommandCallback">The coerce command callback.</param>
        /// <param name="coerceValueCallback">The coerce value callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback, CoerceUndoCallback<TOwner, TProperty> coerceCommandCallback, CoerceValueCallback<TOwner, TProperty> coerceValueCallback = null)
            where TOwner : ObservableObject
        {
            // The undo coercion argument is passed as CoerceUndoCallback, and coerceValueCallback
            // is optional.
            return RegisterInternal(propertyExpression, default(TProperty), null, metadataOptions, validateValueCallback, propertyChangedCallback, coerceCommandCallback, coerceValueCallback);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <param name="coerceCommandCallback">The coerce command callback.</param>
        /// <param name="coerceValueCallback">The coerce value callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback, CoerceUndoCallback<TOwner, TProperty> coerceCommandCallback, CoerceValueCallback<TOwner, TProperty> coerceValueCallback = null)
            where TOwner : ObservableObject
        {
            return RegisterInternal(propertyExpression, default(TProperty), null, PropertyMetadataOptions.DefaultProperty, validateValueCallback, propertyChangedCallback, coerceCommandCallback, coerceValueCallback);
        }

        /// <summary>
        /// Registers a serializable ObservableProperty with TOwner as ObservableObject owner type
        /// </summary>
        /// <typeparam name="TOwner">ObservableProperty type</typeparam>
        /// <typeparam name="TProperty">Property type</typeparam>
        /// <param name="propertyExpression">The property expression in following format: {target} => {target}.{property}</param>
        /// <param name="defaultValue">The default property value.</param>
        /// <param name="metadataOptions">The property metadata options.</param>
        /// <param name="validateValueCallback">The validate value callback.</param>
        /// <param name="propertyChangedCallback">The property changed callback.</param>
        /// <param name="coerceCommandCallback">The coerce command callback.</param>
        /// <param name="coerceValueCallback">The coerce value callback.</param>
        /// <returns>Returns a ObservableProperty which represents property expression</returns>
        public static ObservableProperty<TProperty> Register<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, TProperty defaultValue, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback, CoerceUndoCallback<TOwner, TProperty> coerceCommandCallback = null, CoerceValueCallback<TOwner, TProperty> coerceValueCallback = null)
            where TOwner : ObservableObject
        {
            // Both coerce callbacks default to null, which makes this the catch-all target of the
            // shorter Register overloads.
            return RegisterInternal(propertyExpression, defaultValue, null, metadataOptions, validateValueCallback, propertyChangedCallback, coerceCommandCallback, coerceValueCallback);
        }

        /// <summary>
        /// Gets ObservableProperty by property name and owner type
        /// </summary>
        /// <typeparam name="TOwner">The type of the owner.</typeparam>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Returns ObservableProperty for current observable object</returns>
        public static ObservableProperty GetProperty<TOwner>(string propertyName)
            where TOwner : ObservableObject
        {
            // The lookup also finds properties registered on base types of TOwner.
            return GetProperty(propertyName, typeof(TOwner));
        }

        /// <summary>
        /// Gets ObservableProperty by property name and owner type
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="ownerType">The type of the owner.</param>
        /// <returns>Returns ObservableProperty for current observable object</returns>
        public static ObservableProperty GetProperty(string propertyName, Type ownerType)
        {
            // Forces ownerType's static initializers to run so its registrations exist before the
            // search. A null ownerType throws NullReferenceException here.
            RuntimeHelpers.RunClassConstructor(ownerType.TypeHandle);
            lock (SyncRoot)
            foreach (var observableProperty in PropertyMetadataMap)
            {
                // Matches a registration whose owner is ownerType or any of its base types, so a
                // name registered on a base class is found when querying a derived class. The
                // first match met while enumerating the map is returned.
                if (observableProperty.Name == propertyName && observableProperty.OwnerType.IsAssignableFrom(ownerType))
                {
                    return observableProperty;
                }
            }

            // No property with this name is registered on ownerType or its bases.
            return null;
        }

        /// <summary>
        /// Gets the type properties.
        /// </summary>
        /// <param name="ownerType">The type of the owner.</param>
        /// <returns>Returns a Dictionary whose key is property name, value is ObservableProperty instance</returns>
        public static Dictionary<string, ObservableProperty> GetProperties(Type ownerType)
        {
            var typeStack = new Stack<Type>();
            // Walks from ownerType up through its base types while they are still
            // ObservableObject. ObservableObject itself is included and the walk stops at its
            // base. A null ownerType or a type outside the hierarchy leaves the stack empty, and
            // an empty dictionary is returned.
            for (var type = ownerType; type != null && ObservableObjectType.IsAssignableFrom(type); type = type.BaseType)
            {
                typeStack.Push(type);
            }

            var observableProperties = new Dictionary<string, ObservableProperty>();
            // Stack enumeration is last-in first-out, so types are visited from the root
            // ObservableObject downward to ownerType.
            foreach (var type in typeStack)
            {
                // Runs each type's static constructor so that registrations made in its static
                // initializers are in the map before it is scanned. RunClassConstructor does
                // nothing for a type whose static constructor has already run.
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                lock (SyncRoot)
                foreach (var observableProperty in PropertyMetadataMap)
                {
                    // Only an exact owner match counts here; inheritance comes from the walk over
                    // typeStack, not from assignability.
                    if (observableProperty.OwnerType == type)
                    {
                        // Base types are visited first, so when a base and a derived type both
                        // register the same name, the base registration is kept. Example: Base
                        // registers "Title" and Derived registers "Title";
                        // GetProperties(typeof(Derived)) maps "Title" to Base's property.
                        if (!observableProperties.ContainsKey(observableProperty.Name))
                        {
                            observableProperties.Add(observableProperty.Name, observableProperty);
                        }
                    }
                }
            }

            return observableProperties;
        }

        /// <summary>
        /// Overrides the metadata.
        /// </summary>
        /// <param name="ownerType">The new type of the owner.</param>
        public void OverrideMetadata(Type ownerType)
        {
            // Public entry point; it behaves exactly like OverrideMetadataInternal.
            OverrideMetadataInternal(ownerType);
        }

        internal void OverrideMetadataInternal(Type newOwnerType)
        {
            // Calling this with the current owner type is a no-op.
            if (newOwnerType != this.OwnerType)
            {
                // The new owner must derive from OwnerType; the exception message names the
                // current owner.
                if (!this.OwnerType.IsAssignableFrom(newOwnerType))
                {
                    throw new InvalidOperationException(string.Format(OverrideInvalidOwner, this.OwnerType));
                }

                // Type.GetProperty(string) searches public properties, including inherited ones. A
                // non-public CLR property yields null and the metadata is left as it is. OwnerType
                // and the map entry are never changed here; only the metadata is told about
                // newOwnerType.
                var propertyInfo = newOwnerType.GetProperty(this.Name);
                if (propertyInfo != null)
                {
                    // GetCustomAttributes(true) includes attributes inherited from overridden
                    // members. DefaultMetadata is dereferenced without a check, so this requires a
                    // property that was created with metadata.
                    this.DefaultMetadata.OverrideAttributes(newOwnerType, propertyInfo.GetCustomAttributes(true).OfType<Attribute>().ToArray());
                }
            }
        }

        /// <summary>
        /// Determines whether the specified <see cref="ObservableProperty"/> is equal to the current instance.
        /// </summary>
        /// <param name="observableProperty">The <see cref="ObservableProperty"/> to compare with the current instance.</param>
        /// <returns><c>true</c>, if two object points to same ObservableProperty object, otherwise, <c>false</c></returns>
        public bool Equals(ObservableProperty observableProperty)
        {
            // Identity is name, owner type and property type; metadata is not compared. This lets
            // the map reject a second registration of the same triple, while the same name with a
            // different property type counts as a separate property.
            return observableProperty != null && observableProperty.Name == this.Name && observableProperty.OwnerType == this.OwnerType && observableProperty.PropertyType == this.PropertyType;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object"/> is equal to the current instance.
        /// </summary>
        /// <param name="obj">The <see cref="object"/> to compare with the current instance.</param>
        /// <returns><c>true</c>, if two object points to same ObservableProperty object, otherwise, <c>false</c></returns>
        public override bool Equals(object obj)
        {
            // Any object that is not an ObservableProperty becomes null through the as cast and
            // compares unequal.
            return Equals(obj as ObservableProperty);
        }

        /// <summary>
        /// Returns hash code of current instance
        /// </summary>
        /// <returns>System.Int32.</returns>
        public override int GetHashCode()
        {
            // Returns the value cached at construction; the map depends on it not changing while
            // the instance is stored.
            return hashCode;
        }

        /// <summary>
        /// Returns a <see cref="string"/> that represents this instance.
        /// </summary>
        /// <returns>Returns the String of current observable property</returns>
        public override string ToString()
        {
            // Example: "Customer.Title". Uses the short type name, without namespace.
            return this.OwnerType.Name + "." + this.Name;
        }

        /// <summary>
        /// Shared path for the Register overloads without an explicit name. The registered name is
        /// the member name taken from the expression.
        /// </summary>
        private static ObservableProperty<TProperty> RegisterInternal<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, TProperty defaultValue, Func<TOwner, TProperty> defaultValueFactory, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback, CoerceUndoCallback<TOwner, TProperty> coerceCommandCallback = null, CoerceValueCallback<TOwner, TProperty> coerceValueCallback = null)
            where TOwner : ObservableObject
        {
            bool isReadOnly;
            bool isPublic;
            string propertyName;
            var attributes = GetPropertyMetadata(propertyExpression, out isReadOnly, out isPublic, out propertyName);
            var propertyType = typeof(TProperty);
            // The accessor expression is compiled once per registration, and the delegate is
            // stored in the metadata.
            var propertyMetadata = new PropertyMetadata(propertyExpression.Compile(), defaultValue, defaultValueFactory, propertyType, attributes, isReadOnly, isPublic, metadataOptions, validateValueCallback, propertyChangedCallback, coerceCommandCallback, coerceValueCallback);
            // The property's name comes from the member in the lambda, e.g. x => x.Title registers
            // "Title".
            var observableProperty = new ObservableProperty<TProperty>(propertyName, typeof(TOwner), propertyMetadata);

            // Only the insert is locked, because PropertyMetadataMap is a plain HashSet. The
            // result of Add is what detects a duplicate. Metadata and the compiled getter are
            // built before the lock, so a rejected registration leaves the map unchanged.
            lock (SyncRoot)
            {
                // Add returns false when an equal property, with the same name, owner type and
                // property type, is already present.
                if (!PropertyMetadataMap.Add(observableProperty))
                {
                    throw new InvalidOperationException(InvalidRegistration);
                }
            }

            return observableProperty;
        }

        /// <summary>
        /// Same as the overload above, except that the caller's propertyName is used as the
        /// registered name.
        /// </summary>
        private static ObservableProperty<TProperty> RegisterInternal<TOwner, TProperty>(string propertyName, Expression<Func<TOwner, TProperty>> propertyExpression, TProperty defaultValue, Func<TOwner, TProperty> defaultValueFactory, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback, CoerceUndoCallback<TOwner, TProperty> coerceCommandCallback = null, CoerceValueCallback<TOwner, TProperty> coerceValueCallback = null)
            where TOwner : ObservableObject
        {
            bool isReadOnly;
            bool isPublic;
            string propertyName2;
            var attributes = GetPropertyMetadata(propertyExpression, out isReadOnly, out isPublic, out propertyName2);
            var propertyType = typeof(TProperty);
            var propertyMetadata = new PropertyMetadata(propertyExpression.Compile(), defaultValue, defaultValueFactory, propertyType, attributes, isReadOnly, isPublic, metadataOptions, validateValueCallback, propertyChangedCallback, coerceCommandCallback, coerceValueCallback);
            // The explicit propertyName, not the member name read from the expression, becomes the
            // registered name. It is therefore the key for equality, hashing and lookup by name.
            // The expression is still validated and still supplies the attributes, the access
            // flags and the compiled getter.
            var observableProperty = new ObservableProperty<TProperty>(propertyName, typeof(TOwner), propertyMetadata);

            lock (SyncRoot)
            {
                if (!PropertyMetadataMap.Add(observableProperty))
                {
                    // The message carries the explicit name so the colliding registration can be
                    // told apart.
                    throw new InvalidOperationException("This propertyExpression has been registered(" + propertyName + ")");
                }
            }

            return observableProperty;
        }

        /// <summary>
        /// Shared path for every RegisterReferential overload. It validates the expression, then
        /// compiles two delegates that call GetRealObject and GetReference through
        /// IObjectReference&lt;TReference&gt;, and stores them in ReferentialPropertyMetadata.
        /// </summary>
        private static ObservableProperty<TProperty> RegisterReferenceInternal<TOwner, TProperty, TReference>( Expression<Func<TOwner, TProperty>> propertyExpression, PropertyMetadataOptions metadataOptions, ValidateValueCallback<TOwner, TProperty> validateValueCallback, PropertyChangedCallback<TOwner> propertyChangedCallback, CoerceUndoCallback<TOwner, TProperty> coerceCommandCallback = null)
            where TOwner : ObservableObject
            where TProperty : IObjectReference<TReference>
        {
            bool isReadOnly;
            bool isPublic;
            string propertyName;
            var attributes = GetPropertyMetadata(propertyExpression, out isReadOnly, out isPublic, out propertyName);
            // Methods are resolved on the closed IObjectReference<TReference> interface rather
            // than on TProperty, so the compiled delegates accept any implementation and call
            // through the interface. Type.GetMethod by name alone throws AmbiguousMatchException
            // if the interface declares overloads of that name.
            var propertyType = typeof(IObjectReference<TReference>);
            var getRealObject = propertyType.GetMethod("GetRealObject");
            if (getRealObject == null)
            {
                throw new InvalidOperationException();
            }

            var getReference = propertyType.GetMethod("GetReference");
            if (getReference == null)
            {
                throw new InvalidOperationException();
            }

            var getRealObjectParameters = getRealObject.GetParameters();
            // Slot 0 holds the reference instance both methods are invoked on. Slots 1..n mirror
            // GetRealObject's own parameters in order, so the same ParameterExpression objects
            // serve as lambda parameters and as call arguments. Example: with one parameter this
            // array has length 2 and the argument array below has length 1.
            var getRealObjectParameterExpressions = new ParameterExpression[getRealObjectParameters.Length + 1];
            getRealObjectParameterExpressions[0] = Expression.Parameter(propertyType, "target");
            var getRealObjectExpressions = new Expression[getRealObjectParameters.Length];
            for (var i = 0; i < getRealObjectParameters.Length; i++)
            {
                var parameter = Expression.Parameter(getRealObjectParameters[i].ParameterType, getRealObjectParameters[i].Name);
                getRealObjectParameterExpressions[i + 1] = parameter;
                getRealObjectExpressions[i] = parameter;
            }

            // The delegate shape fixes GetRealObject to exactly one parameter of type TReference
            // with a reference-type result. Any other signature makes Expression.Lambda throw
            // here, at registration time, rather than on first use of the property.
            var getRealObjectCallExpression = Expression.Lambda<Func<IObjectReference<TReference>, TReference, object>>(Expression.Call(getRealObjectParameterExpressions[0], getRealObject, getRealObjectExpressions), getRealObjectParameterExpressions);
            // GetReference takes no arguments, so only the target parameter in slot 0 is used.
            var getReferenceCallExpression = Expression.Lambda<Func<IObjectReference<TReference>, TReference>>(Expression.Call(getRealObjectParameterExpressions[0], getReference), getRealObjectParameterExpressions[0]);
            var getRealObjectFunc = getRealObjectCallExpression.Compile();
            var getReferenceFunc = getReferenceCallExpression.Compile();
            // TProperty is recorded as the property type, while TReference and the two compiled
            // delegates describe the reference side. The public RegisterReferential overloads
            // never pass coerceCommandCallback, so from them it is always null.
            var propertyMetadata = new ReferentialPropertyMetadata(propertyExpression.Compile(), null, typeof(TProperty), attributes, isReadOnly, isPublic, metadataOptions, validateValueCallback, propertyChangedCallback, typeof(TReference), getRealObjectFunc, getReferenceFunc, coerceCommandCallback);
            var observableProperty = new ObservableProperty<TProperty>(propertyName, typeof(TOwner), propertyMetadata);

            lock (SyncRoot)
            {
                if (!PropertyMetadataMap.Add(observableProperty))
                {
                    throw new InvalidOperationException(InvalidRegistration);
                }
            }

            return observableProperty;
        }

        /// <summary>
        /// Validates the accessor lambda and reads the CLR property it points to. A null expression
        /// gives ArgumentNullException, a non-ObservableObject owner gives
        /// InvalidOperationException, and a body that is not a property access gives
        /// ArgumentException.
        /// </summary>
        private static Attribute[] GetPropertyMetadata<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> propertyExpression, out bool isReadOnly, out bool isPublic, out string propertyName)
        {
            if (propertyExpression == null)
            {
                throw new ArgumentNullException("propertyExpression");
            }

            // This method carries no generic constraint on TOwner, so the owner check is made at
            // run time.
            if (!ObservableObjectType.IsAssignableFrom(typeof(TOwner)))
            {
                throw new InvalidOperationException(InvalidOwner);
            }

            // The body must itself be the member access. A lambda wrapped in a conversion, such as
            // x => (object)x.Count, has a UnaryExpression body and is rejected.
            var memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException(InvalidLambdaExpression, "propertyExpression");
            }

            // Field access also produces a MemberExpression; this check rejects fields.
            var propertyInfo = memberExpression.Member as PropertyInfo;
            if (propertyInfo == null)
            {
                throw new ArgumentException(InvalidLambdaExpression, "propertyExpression");
            }

            propertyName = propertyInfo.Name;
            // Starts as read-only when there is no setter at all; the branch below refines it when
            // a setter exists.
            isReadOnly = !propertyInfo.CanWrite;
            isPublic = false;
            if (propertyInfo.CanWrite)
            {
                // GetSetMethod() with no arguments returns only a public setter. A private or
                // internal setter gives null, and the property is then treated as read-only.
                var methodInfo = propertyInfo.GetSetMethod();
                if (methodInfo != null)
                {
                    isReadOnly = !methodInfo.IsPublic;
                }
                else
                {
                    isReadOnly = true;
                }
            }

            if (propertyInfo.CanRead)
            {
                // isPublic reflects only the getter. It is true only with a public get accessor
                // and stays false for write-only properties and non-public getters.
                var getMethod = propertyInfo.GetGetMethod();
                if (getMethod != null)
                {
                    isPublic = getMethod.IsPublic;
                }
            }

            return GetCustomAttributes(propertyInfo);
        }

        private static Attribute[] GetCustomAttributes(ICustomAttributeProvider propertyInfo)
        {
            // inherit: true also collects attributes declared on overridden base members.
            var attributeCandidates = propertyInfo.GetCustomAttributes(true);
            if (attributeCandidates.Length == 0)
            {
                // Returns null rather than an empty array when there are no attributes, so
                // metadata built from such a property receives null.
                return null;
            }
            // OfType keeps only Attribute instances from the returned objects.
            return attributeCandidates.OfType<Attribute>().ToArray();
        }
    }
}
