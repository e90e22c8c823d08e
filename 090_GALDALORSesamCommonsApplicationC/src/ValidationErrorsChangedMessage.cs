namespace GALDALOR.Sesam.Commons.ApplicationCore
{
    using GALDALOR.Commons.ModelCore;

    /// <summary>
    /// Published when the validation errors of a model object change.
    /// </summary>
    public class ValidationErrorsChangedMessage
    {
        public ValidationErrorsChangedMessage(ValidatableObject source)
        {
            Source = source;
        }

        public ValidatableObject Source { get; private set; }
    }
}
