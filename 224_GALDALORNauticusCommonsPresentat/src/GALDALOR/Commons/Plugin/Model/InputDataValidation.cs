/*
 * Base for input models that expose one error message, filled by two routes: subclasses call
 * Validate, which runs their InputValidation check, or WPF binding validation errors are fed in
 * through DataValidation_Error. Both routes set HasErrors and ErrorMessage and raise change
 * notifications for IsInputValid, HasErrors and ErrorMessage; only Validate also raises
 * ErrorsChanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Linq.Expressions;

namespace GALDALOR.Commons.Plugin.Model
{
    public abstract class InputDataValidation : Observable, INotifyDataErrorInfo
    {
        private List<ValidationError> _validationErrors;

        protected abstract bool InputValidation(out string errorMessage);

        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        public string ErrorMessage { get; private set; }

        public bool HasErrors { get; private set; }

        public bool IsInputValid => !HasErrors;

        protected void Validate()
        {
            string errorMessage;
            HasErrors = !InputValidation(out errorMessage);
            ErrorMessage = errorMessage;
            ErrorPropertyChanged();
            NotifyErrorsChanged();
        }

        /// <summary>
        /// The property name is ignored: every property reports the same message, and the list
        /// holds one entry even when that message is null.
        /// </summary>
        public IEnumerable GetErrors(string propertyName)
        {
            return new List<string> { ErrorMessage };
        }

        private void NotifyErrorsChanged()
        {
            // ErrorsChanged is raised once for each public property, so bindings on any of them
            // query GetErrors again.
            var props = GetType().GetProperties();
            foreach (var prop in props)
            {
                ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(prop.Name));
            }
        }

        #region Validation Rules support
        private List<ValidationError> ValidationErrors
        {
            get
            {
                if (_validationErrors == null)
                {
                    _validationErrors = new List<ValidationError>();
                }
                return _validationErrors;
            }
        }

        /// <summary>
        /// Has the signature of a Validation.Error event handler; errors are kept in the order they
        /// arrive.
        /// </summary>
        public void DataValidation_Error(object sender, ValidationErrorEventArgs e)
        {
            if (e.Action == ValidationErrorEventAction.Added)
            {
                ValidationErrors.Add(e.Error);
            }
            else
            {
                ValidationErrors.Remove(e.Error);
            }

            HasErrors = ValidationErrors.Count > 0;
            if (HasErrors)
            {
                // The oldest error still present supplies the message, so removing it moves the
                // message on to the next one.
                ErrorMessage = ValidationErrors[0].ErrorContent.ToString();
            }
            ErrorPropertyChanged();
        }

        private void ErrorPropertyChanged()
        {
            RaisePropertyChanged(() => IsInputValid);
            RaisePropertyChanged(() => HasErrors);
            RaisePropertyChanged(() => ErrorMessage);
        }
        #endregion Validation Rules Support
    }
}
