namespace GALDALOR.Commons.GenericDataControl.Messages
{
    using System.Collections.Generic;


    /// <summary>
    /// Class for validation message. 
    /// </summary>
    public class GenericDataControlValidate
    {
        /// <summary>
        /// None is the zero value, so ValidateType stays None unless it is set.
        /// </summary>
        public enum ValidateStatus
        {
            None,
            UpdateSource,
            Validate
        }

        /// <summary>
        /// Specify if it should only update source or only validate
        /// 
        /// </summary>
        public ValidateStatus ValidateType { get; set; }

        /// <summary>
        /// Dictonary with validate status per key
        /// </summary>
        public Dictionary<string, ValidateStatus> ValidateDictonary { get; set; }

        public GenericDataControlValidate(Dictionary<string, ValidateStatus> validateDictonary)
        {
            // The dictionary is stored by reference, so later changes made by the caller show
            // through the message.
            ValidateDictonary = validateDictonary;
        }
    }
}
