namespace OcxImport.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Reflection;

    using OcxImport.Validators;

    /// <summary>
    /// Validates required fields, keeping per-type field info in a cache so reflection runs once
    /// per type.
    /// </summary>
    public interface IOcxValidate
    {
        /// <summary>
        /// Adds the value into the cash.
        /// </summary>
        /// <param name="type">The key.</param>
        /// <param name="item">The item.</param>
        void AddToCash(Type type, List<OcxTypeInfo> item);

        /// <summary>
        /// Gets the value from the cash.
        /// </summary>
        /// <param name="type">The key.</param>
        /// <returns>requested value.</returns>
        IEnumerable<OcxTypeInfo> GetFromCash(Type type);

        /// <summary>
        /// Gets value indicating if the specific type is cashed.
        /// </summary>
        /// <param name="type">type to check.</param>
        /// <returns>value indicating if the specific type is cashed.</returns>
        bool IsTypeInfoCashed(Type type);

        /// <summary>
        /// Gets the names of the required fields.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="itemType">The type of the item.</param>
        /// <returns>Names of required fields.</returns>
        string[] GetRequiredNames<T>(T item, Type itemType);

        /// <summary>
        /// Validates the field.
        /// </summary>
        void ValidateField<T>(T item, FieldInfo fieldInfo, ValidatorResultContainer results, string fieldName);

        /// <summary>
        /// Adds the validation error.
        /// </summary>
        /// <param name="results">The results.</param>
        /// <param name="fieldName">Name of the field.</param>
        void AddValidationError(ValidatorResultContainer results, string fieldName);
    }
}
