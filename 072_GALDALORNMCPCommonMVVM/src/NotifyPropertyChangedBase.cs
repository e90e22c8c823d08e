using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq.Expressions;
using System.Reflection;
using GALDALOR.NMCP.Common.Core;


namespace GALDALOR.NMCP.Common.MVVM
{
    /// <summary>
    /// Implement INotifyPropertyChanged interface and raise property changed event
    /// </summary>
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged, IDataErrorInfo
    {
        // Public property used only to see the version change in the XAML watch window(use only for design time debugging)
        public string Version = VersionService.GetVersion();

        // private field for IDataErrorInfo 
        private const string  INITIALERROR  = @"initial error";
        /// <summary>
        /// Starts non-empty so HasError is true until the indexer has run for some property; after
        /// that it holds only the result for the most recently queried property.
        /// </summary>
        private       string _error         = INITIALERROR;
        /// <summary>
        /// Keyed by property name, with one message for each property that currently fails; kept in
        /// step by EnsureError.
        /// </summary>
        private readonly Dictionary<string, string> _errors = new Dictionary<string, string>();

        /// <summary>
        /// Property change event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raise property changed event
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <param name="isDataModel">
        /// Indicate if the property changed event belongs to data model or view model. 
        /// For data model, the "IsDirty" value is always set to true.
        /// </param>
        protected virtual void OnPropertyChanged(string propertyName, bool isDataModel = true)
        {
            // While serializing, no event is raised and IsDirty is left as it is, so loading or
            // saving does not mark the object as edited.
            if (CalculationContext.IsSerializing)
            {
                return;
            }
            // Copied to a local so that a handler removed between the null check and the call
            // cannot cause a null reference.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            // View-model changes (isDataModel false) and changes to Model itself never mark the
            // object dirty.
            if (isDataModel && propertyName != "Model")
            {
                IsDirty = true;
            }
        }

        /// <summary>
        /// Get all the properties in this view model with validation errors
        /// </summary>
        /// <returns>Name value pair of properties and errors</returns>
        public IDictionary<string, string> GetErrors()
        {
            // Returns the live dictionary, not a copy: it changes as properties are revalidated,
            // and a caller that modifies it also changes HasError.
            return _errors;
        }

        /// <summary>
        /// Raise property changed event based on specified expression
        /// </summary>
        /// <param name="expression">
        /// Lambda expression
        /// </param>
        protected void OnPropertyChanged(Expression<Func<object>> expression)
        {
            OnPropertyChanged(expression.GetName(), true);
        }

        /// <summary>
        /// Raise property changed event for the property the expression names; valueChanged marks the
        /// object dirty as isDataModel does.
        /// </summary>
        protected void OnPropertyChanged(Expression<Func<object>> expression, bool valueChanged)
        {
            OnPropertyChanged(expression.GetName(), valueChanged);
        }

        /// <summary>
        /// Set value of specified property and raise property changed event
        /// </summary>
        /// <param name="expression">Lambda expression</param>
        /// <param name="value">New value</param>
        protected void SetProperty(Expression<Func<object>> expression, object value)
        {
            PropertyInfo propertyInfo = expression.GetPropertyInfo();
            // If the expression does not resolve to a property, nothing is assigned, but the
            // change event still fires and IsDirty is still set.
            if (propertyInfo != null)
            {
                propertyInfo.SetValue(this, value, null);
            }
            OnPropertyChanged(expression);
        }

        /// <summary>
        /// Get or set flag indicating if the corresponding view has been updated
        /// </summary>
        public virtual bool IsDirty { get; set; }

        #region IDataErrorInfo (view -> dll)

        /// <summary>
        /// New functionality added in .Net4 that provided a simple mechanism for object level validation rules
        /// </summary>
        string IDataErrorInfo.Error
        {
            get { return _error; }
        }

        /// <summary>
        /// Perform input validation based on the validation attributes applied to the property
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <returns>Validation error if any</returns>
        string IDataErrorInfo.this[string propertyName]
        {
            get
            {
                _error = string.Empty;

                PropertyInfo propertyInfo = GetType().GetProperty(propertyName);
                // A name that matches no public property skips the attribute checks and goes
                // straight to Validate.
                if (propertyInfo != null)
                {
                    IEnumerable<ValidationAttribute> validationAttributes = propertyInfo.GetAttributes<ValidationAttribute>();
                    {
                        // Attributes are checked in turn and the first failure wins: its message
                        // is recorded and returned, and Validate is not called.
                        foreach (ValidationAttribute attribute in validationAttributes)
                        {
                            // Attributes that need no context are tested directly against the
                            // current value, and the message uses the property's description name.
                            if (!attribute.RequiresValidationContext)
                            {
                                if (!attribute.IsValid(propertyInfo.GetValue(this, null)))
                                {
                                    _error = attribute.FormatErrorMessage(propertyInfo.GetDescriptionName());
                                    EnsureError(propertyName, _error);
                                    return _error;
                                }
                            }
                            else
                            {
                                // Context-dependent attributes go through
                                // Validator.TryValidateProperty, which checks every validation
                                // attribute on the property; only the first resulting message is
                                // kept.
                                ValidationContext context = new ValidationContext(this, null, null);
                                context.MemberName = propertyName;
                                List<ValidationResult> validationResults = new List<ValidationResult>();
                                System.ComponentModel.DataAnnotations.Validator.TryValidateProperty(
                                    GetType().GetProperty(propertyName).GetValue(this,null), context, validationResults);
                                if(validationResults.Count >0)
                                {
                                    _error = validationResults[0].ErrorMessage;
                                    EnsureError(propertyName, _error);
                                    return _error;
                                }
                            }
                        }
                    }
                }

                // Validate target property
                _error = Validate(propertyName);
                // Reached only when every attribute passes; an empty result from Validate removes
                // the property from _errors.
                EnsureError(propertyName, _error);
                return _error;
            }
        }

        /// <summary>
        /// Indicate if there is error
        /// </summary>
        public bool HasError
        {
            get
            {
                // True when the last queried property failed or when any property still has a
                // recorded error.
                return !string.IsNullOrEmpty(_error) || _errors.Count > 0;
            }
        }
        /// <summary>
        /// Do the validation
        /// </summary>
        /// <param name="propertyName">Property name</param>
        /// <returns>Validation error</returns>
        protected virtual string Validate(string propertyName)
        {
            // Override to add rules that span several properties; return an empty string when the
            // property is valid.
            return string.Empty;
        }
        #endregion

        #region Format error
        /// <summary>
        /// Format error for "Less than" case
        /// </summary>
        /// <typeparam name="T">Data type</typeparam>
        /// <param name="a">First parameter</param>
        /// <param name="b">Second parameter</param>
        /// <returns>Error message</returns>
        protected string FormatLessThanError<T>(Expression<Func<T>> a, Expression<Func<T>> b)
        {
            if (a == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => a));
            }

            if (b == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => b));
            }

            // With descriptions "Inner diameter" and "Outer diameter", this gives "Inner diameter
            // should be less than the Outer diameter".
            return string.Format("{0} should be less than the {1}", 
                GetParameterName(a), GetParameterName(b));
        }

        /// <summary>
        /// Format error for "Equal or less than" case
        /// </summary>
        /// <typeparam name="T">Data type</typeparam>
        /// <param name="a">First parameter</param>
        /// <param name="b">Second parameter</param>
        /// <returns>Error message</returns>
        protected string FormatEqualOrLessThanError<T>(Expression<Func<T>> a, Expression<Func<T>> b)
        {
            if (a == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => a));
            }

            if (b == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => b));
            }

            return string.Format("{0} should equal or be less than the {1}",
                GetParameterName<T>(a), GetParameterName<T>(b));
        }

        /// <summary>
        /// Format error for the required field
        /// </summary>
        /// <typeparam name="T">Data type of input field</typeparam>
        /// <param name="a">Input field</param>
        /// <returns>Error message</returns>
        protected string FormatRequiredError<T>(Expression<Func<T>> a)
        {
            if (a == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => a));
            }
            return string.Format("{0} should be specified", GetParameterName(a));
        }

        /// <summary>
        /// Format error for "Larger than" case
        /// </summary>
        /// <typeparam name="T">Data type</typeparam>
        /// <param name="a">First parameter</param>
        /// <param name="b">Second parameter</param>
        /// <returns>Error message</returns>
        protected string FormatLargerThanError<T>(Expression<Func<T>> a, Expression<Func<T>> b)
        {
            if (a == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => a));
            }

            if (b == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => b));
            }

            return string.Format("{0} should be larger than the {1}",
                GetParameterName(a), GetParameterName(b));
        }

        /// <summary>
        /// Format error for "Larger or equal than" case
        /// </summary>
        /// <typeparam name="T">Data type</typeparam>
        /// <param name="a">First parameter</param>
        /// <param name="b">Second parameter</param>
        /// <returns>Error message</returns>
        protected string FormatEqualOrLargerThanError<T>(Expression<Func<T>> a, Expression<Func<T>> b)
        {
            if (a == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => a));
            }

            if (b == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => b));
            }

            return string.Format("{0} should be equal or larger than the {1}",
                GetParameterName(a), GetParameterName(b));
        }

        /// <summary>
        /// Format error message with specified parameters
        /// </summary>
        /// <param name="format">Error message format</param>
        /// <param name="args">Parameters</param>
        /// <returns>Error message</returns>
        protected string FormatError(string format, params Expression<Func<object>>[] args)
        {
            if (format == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => format));
            }

            if (args == null)
            {
                throw new ArgumentNullException(ReflectionHelper.GetName(() => args));
            }

            // Each expression resolves to its description name in argument order to fill {0}, {1},
            // and so on; a placeholder beyond the number of expressions makes string.Format throw
            // FormatException.
            string[] names = new string[args.Length];
            for (int i = 0; i < names.Length; i++)
            {
                names[i] = GetParameterName(args[i]);
            }
            return string.Format(format, names);
        }

        /// <summary>
        /// Retrieve parameter name
        /// </summary>
        /// <typeparam name="T">Data type of expression</typeparam>
        /// <param name="expression">Lambda expression</param>
        /// <returns>Parameter name</returns>
        protected string GetParameterName<T>(Expression<Func<T>> expression)
        {
            string description = expression.GetDescriptionName();
            return description;
        }
        #endregion

        #region Dictionary
        private void EnsureError(string propertyName, string error)
        {
            // A null or empty message clears the entry, so a property that becomes valid drops out
            // of GetErrors and no longer counts towards HasError.
            if (string.IsNullOrEmpty(error))
            {
                if (_errors.ContainsKey(propertyName))
                {
                    _errors.Remove(propertyName);
                }
            }
            else
            {
                // An existing entry is overwritten, which keeps at most one message per property.
                if (_errors.ContainsKey(propertyName))
                {
                    _errors[propertyName] = error;
                }
                else
                {
                    _errors.Add(propertyName, error);
                }
            }
        }
        #endregion

    }
}
