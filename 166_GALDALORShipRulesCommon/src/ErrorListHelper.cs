/*
 * Adds a warning to a rule error list and does nothing when the list is null.
 */
using Weldetec.TaskExecution;

namespace GALDALOR.ShipRules.Common
{
    public static class ErrorListHelper
    {
        public static void AddWarning(RuleErrorList errorList, string message, string description)
        {
            if (errorList != null)
                errorList.AddWarning(message, description);
        }
    }
}
