using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace GALDALOR.Commons.ModelCore
{
    public abstract class ValidatableObject : Observable, INotifyDataErrorInfo
    {
        private ErrorsContainer<ValidationResult> errorsContainer;

        /// <summary>
        /// Occurs when the validation errors have changed for a property or for the entire object.
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        ///<summary>
        ///Gets a value that indicates whether the entity has validation errors.
        ///</summary>
        ///<returns>
        ///true if the entity currently has validation errors; otherwise, false.
        ///</returns>
        bool INotifyDataErrorInfo.HasErrors
        {
            get { return ErrorsContainer.HasErrors; }
        }

        /// <summary>
        /// Gets the errors container.
        /// </summary>
        /// <value>
        /// The errors container.
        /// </value>
        protected ErrorsContainer<ValidationResult> ErrorsContainer
        {
            get
            {
                if (errorsContainer == null)
                {
                    // Created on first use; it reports changes through RaiseErrorsChanged.
                    errorsContainer = new ErrorsContainer<ValidationResult>(RaiseErrorsChanged);
                }

                return errorsContainer;
            }
        }

        IEnumerable INotifyDataErrorInfo.GetErrors(string propertyName)
        {
            return ErrorsContainer.GetErrors(propertyName);
        }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        /// <returns></returns>
        public ILookup<string, ValidationResult> GetErrors()
        {
            return ErrorsContainer.GetErrors();
        }

        /// <summary>
        /// Determines whether this instance has errors.
        /// </summary>
        /// <returns>
        ///   <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </returns>
        public bool HasErrors()
        {
            return ((INotifyDataErrorInfo) this).HasErrors;
        }

        /// <summary>
        /// Validates this instance.
        /// </summary>
        public void Validate()
        {
            ValidateProperties();
            List<ValidationResult> results = new List<ValidationResult>();
            ValidateObject(results);
            // Object-level errors are stored under a null property name, separate from
            // per-property errors.
            ErrorsContainer.SetErrors(null, results);
        }

        protected internal void ValidateProperty(string propertyName, object value)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                // A null or empty name is refused, since object-level errors use the null key.
                throw new ArgumentNullException("propertyName");
            }
            ValidateProperty(new ValidationContext(this) {MemberName = propertyName}, value);
        }

        /// <summary>
        /// Raises the <see cref="ErrorsChanged" /> event.
        /// </summary>
        /// <param name="e">The <see cref="System.ComponentModel.DataErrorsChangedEventArgs"/> instance containing the event data.</param>
        protected virtual void OnErrorsChanged(DataErrorsChangedEventArgs e)
        {
            var errorsChanged = ErrorsChanged;
            if (errorsChanged != null)
            {
                errorsChanged(this, e);
            }
        }

        /// <summary>
        /// Handler for when property changes
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPropertyChanged(PropertyChangedEventArgsEx e)
        {
            // Validation runs before listeners are notified, so handlers see the updated errors.
            ValidateProperty(e.PropertyName, e.NewValue);
            base.OnPropertyChanged(e);
        }

        /// <summary>
        /// Raises the errors changed event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected void RaiseErrorsChanged(string propertyName)
        {
            OnErrorsChanged(new DataErrorsChangedEventArgs(propertyName));
        }

        protected void ValidateProperty<TProperty>(Expression<Func<TProperty>> propertyExpression)
        {
            ValidateProperty(ExpressionUtilities.GetName(propertyExpression));
        }

        protected internal void ValidateProperty(string propertyName)
        {
            if (string.IsNullOrEmpty(propertyName))
            {
                throw new ArgumentNullException("propertyName");
            }

            // An unknown property name yields null and the overload below throws.
            ValidateProperty(GetType().GetRuntimeProperty(propertyName));
        }

        protected void ValidateProperty(PropertyInfo property)
        {
            if (property == null)
            {
                throw new ArgumentNullException("property");
            }

            var value = property.GetValue(this, null);

            ValidateProperty(property.Name, value);

        }

        protected virtual void ValidateProperty(ValidationContext validationContext, object value)
        {
            if (validationContext == null)
            {
                throw new ArgumentNullException("validationContext");
            }

            List<ValidationResult> results = new List<ValidationResult>();
            // The results list replaces earlier errors for this member, so an empty list clears
            // them.
            Validator.TryValidateProperty(value, validationContext, results);
            ErrorsContainer.SetErrors(validationContext.MemberName, results);
        }

        /// <summary>
        /// Called when [validate object].
        /// </summary>
        /// <param name="results">The results.</param>
        protected virtual void ValidateObject(List<ValidationResult> results)
        {
        }

        /// <summary>
        /// Validates the properties.
        /// </summary>
        private void ValidateProperties()
        {
            // Only properties with validation attributes are checked by Validate.
            IEnumerable<PropertyInfo> properties = GetType().GetRuntimeProperties().Where(p => p.GetCustomAttributes<ValidationAttribute>().Any());
            foreach (var property in properties)
            {
                ValidateProperty(property);
            }
        }
    }
}
