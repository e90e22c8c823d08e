namespace GALDALOR.BRIX.Navigation
{
	using System;
    using System.Text.RegularExpressions;

	/// <summary>
	/// <code>ValidationError</code> defines the container for a validation error.
	/// </summary>
	/// <navigation>
	/// design.event.datamodel
	/// </navigation>
    public class ValidationError
    {
        /// <summary>
        /// <code>owner</code> contains the object that the error refers to.
        /// </summary>
        private object _owner;

        /// <summary>
        /// <code>field</code> contains the name of the object's field that the error refers to.
        /// </summary>
        private string _field;

        /// <summary>
        /// <code>errorType</code> contains the type of error that has occurred.
        /// </summary>
        private ValidationErrorType _errorType;

        /// <summary>
        /// <code>message</code> contains the error message.
        /// </summary>
        private string _message;

        /// <summary>
        /// <code>ValidationError</code> is the constructor for a ValidationError.
        /// </summary>
        /// <param name="owner">object the error refers to.</param>
        /// <param name="field">name of the object's field that the error refers to.</param>
        /// <param name="errorType">type of the error that has occurred.</param>
        /// <param name="message">the error message.</param>
        public ValidationError(object owner, string field, ValidationErrorType errorType, string message)
        {
            _owner = owner;
            _field = field;
			// Field and message are never null after construction, so Message formatting and
			// callers need no null checks.
			if (_field == null) _field = string.Empty;
            _errorType = errorType;
            _message = message;
			if (_message == null) _message = string.Empty;
        }

        /// <summary>
        /// <code>Owner</code> gets the object the error refers to.
        /// </summary>
        public object Owner
        {
            get {return _owner;}
        }

        /// <summary>
        /// <code>Field</code> gets the name of the object's field that the error refers to.
        /// </summary>
        public string Field
        {
            get {return _field;}
        }

        /// <summary>
        /// <code>ErrorType</code> gets the type of error that has occurred.
        /// </summary>
        public ValidationErrorType ErrorType
        {
            get {return _errorType;}
        }

        /// <summary>
        /// <code>Message</code> gets the error message.
        /// </summary>
        public string Message
        {
            get {return _message;}
        }
    }

	/// <summary>
	/// <code>ValidationException</code> defines the container for a validation error.
	/// </summary>
	/// <navigation>
	/// design.event.datamodel
	/// </navigation>
    public class ValidationException : Exception
    {
        private string _menuGroupAlias;
        private ValidationError _error;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="menuGroupAlias">identifies the object.</param>
        /// <param name="error">error report.</param>
        public ValidationException(string menuGroupAlias, ValidationError error)
        {
            // This constructor leaves the base message unset; the Message override below builds
            // the text from the alias and the error.
            _menuGroupAlias = menuGroupAlias;
            _error = error;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="menuGroupAlias">identifies the object.</param>
        /// <param name="error">error report.</param>
        /// <param name="innerException">inner error.</param>
        public ValidationException(string menuGroupAlias, ValidationError error, Exception innerException)
            : base(String.Empty, innerException)
        {
            _menuGroupAlias = menuGroupAlias;
            _error = error;
        }

        /// <summary>
        /// <code>MenuGroupAlias</code> is a common name for identification by user.
        /// </summary>
        /// <value>identification of object.</value>
        public string MenuGroupAlias
        {
            get { return _menuGroupAlias; }
        }

        /// <summary>
        /// <code>Error</code> contains specific error information.
        /// </summary>
        /// <value>validation error.</value>
        public ValidationError Error
        {
            get { return _error; }
        }

        /// <summary>
        /// <code>Message</code> gets the exception message.
        /// </summary>
        /// <value>a message about the error.</value>
        public override string Message
        {
            // Error must not be null here, or reading Message throws NullReferenceException; the
            // facade methods pass e.Message on as errorMsg.
            get { return String.Format("Error validating menu group '{0}': {1}",
                                       MenuGroupAlias, Error.Message); }
        }
    }

    /// <summary>
    /// Validation helpers for menu groups and their fields.
    /// </summary>
    public class Validation
    {
        /// <summary>
        /// An alias must start with an ASCII letter followed by letters, digits or underscores,
        /// e.g. "Main_1" passes, "1Main" and "Main-1" fail.
        /// </summary>
        internal const string AliasRegex = "^[A-Za-z][A-Za-z0-9_]*$";

        /// <summary>
        /// <code>Validate</code> validates a menu group.
        /// </summary>
        /// <param name="menuGroup">The menu group to validate.</param>
        /// <param name="error">Returns the validation error, if any.</param>
        /// <returns>True if the menu group is valid.</returns>
        public static bool Validate(MenuGroup menuGroup, out ValidationError error)
        {
            if (menuGroup == null)
            {
                error = new ValidationError(null, string.Empty, ValidationErrorType.NullObject, "MenuGroup is null.");
                return false;
            }
            // Null is reported here, so MenuGroup.Validate is only called on a real instance.
            return menuGroup.Validate(out error);
        }

        internal static bool ValidateString(object owner, string path, string name, string value, int minLength, int maxLength, string legalRegex, out ValidationError error)
        {
            error = null;
            if (value == null)
            {
                error = new ValidationError(owner, name, ValidationErrorType.NullString, string.Format("{0}.{1} is null.", path, name));
                return false;
            }
            // A minLength or maxLength of zero or less disables that check.
            if (minLength > 0 && value.Length < minLength)
            {
                error = new ValidationError(owner, name, ValidationErrorType.ShortString, string.Format("{0}.{1}='{2}' is shorter than its minimum length ({3}).", path, name, value, minLength));
                return false;
            }
            if (maxLength > 0 && value.Length > maxLength)
            {
                error = new ValidationError(owner, name, ValidationErrorType.LongString, string.Format("{0}.{1}='{2}' is longer than its maximum length ({3}).", path, name, value, maxLength));
                return false;
            }
            if (legalRegex != null && legalRegex.Length > 0)
            {
                // A new Regex is built on every call; the pattern is used as given, so anchoring
                // depends on the pattern itself.
                Regex regex = new Regex(legalRegex);
                Match match = regex.Match(value);
                // The Index test rejects a match that starts after the first character, for
                // patterns without a leading "^"; trailing text still passes unless the pattern
                // ends with "$".
                if (!match.Success || match.Index != 0)
                {
                    error = new ValidationError(owner, name, ValidationErrorType.IllegalChars, string.Format("{0}.{1}='{2}' contains illegal characters, should match the regex '{3}'.", path, name, value, legalRegex));
                    return false;
                }
            }

            return true;
        }

        internal static bool ValidateEnum(object owner, string path, string name, object value, Type enumType, out ValidationError error)
        {
            error = null;
            // Enum.IsDefined throws if value is null or of a type that does not fit enumType,
            // instead of returning false.
            if (!Enum.IsDefined(enumType, value))
            {
                error = new ValidationError(owner, name, ValidationErrorType.UndefinedEnum, string.Format("{0}.{1}='{2}' has an undefined enum value.", path, name, value));
                return false;
            }
            return true;
        }
    }

	/// <summary>
	/// <code>ValidationErrorType</code> contains types of error that can arise during validation.
	/// </summary>
	/// <navigation>
	/// design.datamodel.data
	/// </navigation>
	public enum ValidationErrorType : int
	{
		/// <summary>
		/// object may not be null
		/// </summary>
		NullObject,

		/// <summary>
		/// parent object may not be null
		/// </summary>
		NullParent,

		/// <summary>
		/// parent object class is invalid for the particular subclass
		/// </summary>
		InvalidParent,

		/// <summary>
		/// child object collection may not be null
		/// </summary>
		NullChildCollection,

		/// <summary>
		/// child object may not be null
		/// </summary>
		NullChild,

		/// <summary>
		/// object referenced may not be null
		/// </summary>
		NullReference,

		/// <summary>
		/// referenced object is not part of this business object
		/// </summary>
		InvalidReference,

		/// <summary>
		/// reference object does not hold a back reference to this object
		/// </summary>
		MissingBackReference,

		/// <summary>
		/// alias is not unique within the menu group
		/// </summary>
		AliasNotUnique,

		/// <summary>
		/// string field is null, which may not be
		/// </summary>
		NullString,

		/// <summary>
		/// string is shorter than its minimum length
		/// </summary>
		ShortString,

		/// <summary>
		/// string is longer than its maximum length
		/// </summary>
		LongString,

		/// <summary>
		/// string has illegal characters
		/// </summary>
		IllegalChars,

		/// <summary>
		/// enumerated field has an undefined value
		/// </summary>
		UndefinedEnum
	}
}
