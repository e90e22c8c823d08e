using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.ModelCore
{
	/// <summary>
	/// Container for managing errors.
	/// </summary>
	public class ErrorsContainer<T>
	{
		private readonly Action<string> raiseErrorsChanged;
		private readonly Dictionary<string, List<T>> validationResults;
		private readonly object syncRoot = new object();

		public ErrorsContainer(Action<string> raiseErrorsChanged)
		{
			if (raiseErrorsChanged == null)
				throw new ArgumentNullException("raiseErrorsChanged");

			this.raiseErrorsChanged = raiseErrorsChanged;
			this.validationResults = new Dictionary<string, List<T>>();
		}

		/// <summary>
		/// Gets a value indicating whether the entity has validation errors.
		/// </summary>
		public bool HasErrors
		{
			get
			{
				// Read outside the lock.
				return this.validationResults.Count > 0;
			}
		}

		/// <summary>
		/// Gets the validation errors for a specified property or for the entire entity.
		/// </summary>
		/// <returns>The validation errors for the property or entity.</returns>
		public ILookup<string, T> GetErrors()
		{
			List<KeyValuePair<T, string>> sourceDictionary;
			// Pairs are copied under the lock and the lookup is built after it, so the lookup is a
			// snapshot.
			lock (syncRoot)
			{
				sourceDictionary = new List<KeyValuePair<T, string>>();
				foreach (var valResult in this.validationResults)
				{
					foreach (var val in valResult.Value)
					{
						sourceDictionary.Add(new KeyValuePair<T, string>(val, valResult.Key));
					}
				}
			}
			return sourceDictionary.ToLookup(r => r.Value, r => r.Key);
		}

		/// <summary>
		/// Gets the validation errors for a specified property or for the entire entity.
		/// </summary>
		/// <param name="propertyName">The name of the property to retrieve validation errors for;
		/// or null or <see cref="F:System.String.Empty" />,
		/// to retrieve entity-level errors.</param>
		/// <returns>The validation errors for the property or entity.</returns>
		public IEnumerable<T> GetErrors(string propertyName)
		{
			// Only null gathers errors from all properties; an empty string returns the
			// entity-level errors stored under that key.
			if (propertyName == null)
			{
				var messages = new List<T>();

				lock (syncRoot)
				{
					foreach (var result in this.validationResults.Values)
					{
						messages.AddRange(result);
					}
				}

				return messages;
			}
			else
			{
				List<T> result;

				// Read without the lock. The stored list itself is returned, not a copy.
				if (this.validationResults.TryGetValue(propertyName, out result))
				{
					return result;
				}
				else
				{
					// One shared empty array is returned for every property with no errors.
					return NoErrors;
				}
			}
		}

		private static readonly T[] NoErrors = new T[0];

		/// <summary>
		/// Sets the validation errors for a specified property or for the entire entity.
		/// </summary>
		/// <param name="propertyName">The name of the property to retrieve validation errors for;
		/// or null or <see cref="F:System.String.Empty" />,
		/// to retrieve entity-level errors.</param>
		/// <param name="newValidationResults">The validation errors for the property or entity.</param>
		public void SetErrors(string propertyName, IList<T> newValidationResults)
		{
			if (propertyName == null)
				propertyName = string.Empty;

			lock (syncRoot)
			{
				// A null or empty list removes the property, which keeps HasErrors accurate.
				var hadValue = newValidationResults != null && newValidationResults.Count > 0;
				if (hadValue)
				{
					// The errors are copied, so later changes to the caller's list do not reach
					// the container.
					this.validationResults[propertyName] = new List<T>(newValidationResults);
				}
				else if (validationResults.ContainsKey(propertyName))
				{
					this.validationResults.Remove(propertyName);
				}
			}
			// Raised after the lock is released and on every call, even when nothing changed.
			this.raiseErrorsChanged(propertyName);
		}
	}
}
