using System.ComponentModel.DataAnnotations;

namespace OBBEBEX.Sigma.ModelCore
{
    /// <summary>
    /// A validation result that tells whether it is an error or only a warning.
    /// </summary>
    public class ValidationResultEx : ValidationResult
    {
        public ValidationResultEx(string errorMessage, Severity severity)
            : base(errorMessage)
        {
            Severity = severity;
        }

        public Severity Severity { get; private set; }
    }

    public enum Severity
    {
        Error,
        Warning,
        Info
    }
}
