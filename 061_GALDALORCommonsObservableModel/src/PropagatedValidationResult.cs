/*
 * Adds a settable Source object to ValidationResult, passing the content and error flag straight
 * to the base constructor.
 */
using System;

namespace GALDALOR.Commons.ObservableModel
{
    [Serializable]
    public class PropagatedValidationResult : ValidationResult
    {
        public PropagatedValidationResult(string content, bool isError) 
            : base(content, isError)
        {
        }

        /// <summary>
        /// The constructor leaves this unset, so it stays null until a caller assigns it.
        /// </summary>
        public Object Source { get; set; }
    }
}
