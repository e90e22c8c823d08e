/*
 * Makes a value required and larger than or equal to zero at the same time. Null fails here,
 * unlike in the inner zero check. IsValid records in _isNull why the value failed, so
 * FormatErrorMessage gives the required message or the zero message. For the right text, the
 * message must be built after IsValid has run on the same value.
 */
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.NMCP.Common.MVVM
{
    public class RequiredAndLargerEqualThanZeroAttribute : ValidationAttribute
    {
        private readonly LargerEqualThanZeroAttribute _largerEqualThanZero;
        private readonly RequiredAttribute _required;
        private bool _isNull;

        public RequiredAndLargerEqualThanZeroAttribute()
        {
            _required = new RequiredAttribute();
            _largerEqualThanZero = new LargerEqualThanZeroAttribute();
        }

        public override string FormatErrorMessage(string name)
        {
            if (!_isNull)
            {
                return _largerEqualThanZero.FormatErrorMessage(name);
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
            return _largerEqualThanZero.IsValid(value);
        }
    }
}
