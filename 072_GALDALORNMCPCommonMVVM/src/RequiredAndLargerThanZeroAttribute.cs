/*
 * Makes a value required and strictly larger than zero. Null fails with the standard required
 * message. Other values go to the larger-than-zero check, whose message is used when they fail.
 * The _isNull flag set in IsValid selects the message, so IsValid must run before
 * FormatErrorMessage.
 */
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.NMCP.Common.MVVM
{
    public class RequiredAndLargerThanZeroAttribute : ValidationAttribute
    {
        private readonly LargerThanZeroAttribute _largerThanZero;
        private readonly RequiredAttribute _required;
        private bool _isNull;

        public RequiredAndLargerThanZeroAttribute()
        {
            _required = new RequiredAttribute();
            _largerThanZero = new LargerThanZeroAttribute();
        }

        public override string FormatErrorMessage(string name)
        {
            if (!_isNull)
            {
                return _largerThanZero.FormatErrorMessage(name);
            }
            return _required.FormatErrorMessage(name);
        }

        public override bool IsValid(object value)
        {
            if (value == null)
            {
                // Remembered so that FormatErrorMessage picks the required message over the zero
                // message.
                _isNull = true;
                return false;
            }
            _isNull = false;
            return _largerThanZero.IsValid(value);
        }
    }
}
