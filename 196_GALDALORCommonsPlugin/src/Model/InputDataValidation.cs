/*
 * Tracks validation state for a view model by combining a subclass's own input check with binding
 * errors reported through DataValidation_Error. Validate runs the subclass check and merges in the
 * collected binding errors, while the handler updates the binding error list; both then refresh
 * HasErrors, ErrorMessage and IsInputValid through property change notifications.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Controls;

namespace GALDALOR.Commons.Plugin.Model
{
	public abstract class InputDataValidation : Observable, INotifyDataErrorInfo
	{
		private List<ValidationError> _validationErrors;

		public string ErrorMessage { get; private set; }

		public bool HasErrors { get; private set; }

		public bool IsInputValid => !HasErrors;

		public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

		protected abstract bool InputValidation(out string errorMessage);

		protected void Validate()
		{
			string errorMessage;

			bool inputValid = InputValidation(out errorMessage);
			// A passing subclass check still yields errors if bindings reported any, and the
			// earliest recorded binding error supplies the message.
			if (inputValid && ValidationErrors.Count > 0)
			{
				errorMessage = ValidationErrors[0].ErrorContent.ToString();
			}
			HasErrors = !inputValid || ValidationErrors.Count > 0;
			ErrorMessage = errorMessage;

			ErrorPropertyChanged();

			NotifyErrorsChanged();
		}

		public IEnumerable GetErrors(string propertyName)
		{
			// Returns the same single message for every property name; it may hold null when no
			// message was set.
			return new List<string> {ErrorMessage};
		}

		private void NotifyErrorsChanged()
		{
			// Raise the event with every property in this ViewModel

			foreach (PropertyInfo property in GetType().GetProperties())
			{
				ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(property.Name));
			}
		}

		private List<ValidationError> ValidationErrors
		{
			get
			{ 
				if(_validationErrors == null)
				{
					_validationErrors = new List<ValidationError>();
				}
				return _validationErrors;
			}
		}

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
			// When the last binding error is removed, ErrorMessage keeps its previous text; only
			// HasErrors turns false.
			if (HasErrors)
			{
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
	}
}
