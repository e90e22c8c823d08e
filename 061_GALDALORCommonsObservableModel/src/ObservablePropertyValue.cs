/*
 * Stores one property's committed value with an optional base value and derives error and warning
 * messages from attached validation results. CommitValue sets both values together, and Value
 * reads through the virtual InternalValue so subclasses can change where it is kept.
 */
namespace GALDALOR.Commons.ObservableModel
{
    using System;
    using System.Linq;
    using System.Collections.Generic;

    [Serializable]
    internal class ObservablePropertyValue
    {
        /// <summary>
        /// Both values are overwritten on every call, so omitting baseValue resets a previously
        /// stored base value to null.
        /// </summary>
        internal virtual void CommitValue(object finalValue, object baseValue = null)
        {
            this.BaseValue = baseValue;
            this.InternalValue = finalValue;
        }

        internal object Value
        {
            get { return this.InternalValue; }
        }

        internal string Error
        {
            get
            {
                if (this.ValidationResults != null)
                {
                    // Only the first result flagged as an error is reported; any later errors are
                    // ignored.
                    var errorResult = this.ValidationResults.FirstOrDefault(r => r.IsError);
                    if (errorResult != null)
                    {
                        return errorResult.Content;
                    }
                }

                return null;
            }
        }

        internal string Warning
        {
            get
            {
                if (this.ValidationResults != null)
                {
                    var warningResult = this.ValidationResults.FirstOrDefault(r => r.IsWarning);
                    if (warningResult != null)
                    {
                        return warningResult.Content;
                    }
                }

                return null;
            }
        }

        internal object BaseValue { get; private set; }

        internal bool HasError
        {
            // If the first error result has blank Content, HasError is false even when later error
            // results carry text.
            get { return !string.IsNullOrWhiteSpace(this.Error); }
        }

        internal bool HasWarning
        {
            get { return !string.IsNullOrWhiteSpace(this.Warning); }
        }

        internal IEnumerable<ValidationResult> ValidationResults { get; set; }

        protected virtual object InternalValue { get; set; }
    }
}
