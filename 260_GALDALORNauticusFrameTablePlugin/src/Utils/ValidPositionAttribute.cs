/*
 * Validation attribute that accepts frame-position strings or millimetre strings, with options to
 * let a missing leading "#" pass and to let empty values pass.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace GALDALOR.Nauticus.FrameTable.Plugin.Utils
{
    /// <summary>
    /// Position validation attribute aimed for position validation, allows only # frame + distance
    /// </summary>
    public class ValidPositionAttribute : ValidationAttribute
    {
        private bool _requireHash;
        private bool _canBeNull;

        public ValidPositionAttribute(bool requireHash = true, bool canBeNull = false)
        {
            _requireHash = requireHash;
            _canBeNull = canBeNull;
        }

        public bool RequireHash
        {
            get => _requireHash;
            set => _requireHash = value;
        }

        public bool CanBeNull
        {
            get => _canBeNull;
            set => _canBeNull = value;
        }

        protected override ValidationResult IsValid(object position, ValidationContext validationContext)
        {
            var value = position as string;
            // Because of the as-cast, a non-string value becomes null and passes here as empty
            // when CanBeNull is set.
            if (_canBeNull && string.IsNullOrEmpty(value))
                return ValidationResult.Success;

            // Example: "12+350" becomes "#12+350". A millimetre string such as "5000mm" becomes
            // "#5000mm" and still passes, because the millimetre pattern is anchored only at the
            // end.
            if (!_requireHash && value != null && !value.StartsWith("#"))
            {
                value = "#" + value;
            }

            // Null, empty or non-string values fail unless CanBeNull was set.
            if (string.IsNullOrEmpty(value) || !(FrameUtils.ValidatePosition(value) || FrameUtils.ValidatePositionInMm(value)))
                return new ValidationResult("A valid position is required. ('#[frameNo]+[distance]')");

            return ValidationResult.Success;
        }
    }
}
