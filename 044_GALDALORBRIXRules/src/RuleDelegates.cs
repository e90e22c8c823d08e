/*
 * Declares the callback signatures for rule and rulebase modification, and the kinds of rulebase
 * event, from creation to validation errors.
 */
using System.Xml.XPath;
using GALDALOR.BRIX.Rules.Scripting;

namespace GALDALOR.BRIX.Rules
{
    #region Delegates
    public delegate void RuleModified(RuleObject rule, RuleEventArgs eventInfo);
    public delegate void RulebaseModified(Rulebase rulebase, RulebaseEventArgs eventInfo);
    public enum RulebaseEventTypes
    {
        RulebaseCreated,
        RulebaseLoaded,
        RulebaseRemoved,
        RulebaseModified,
        RulebaseSaved,
        RulebaseValidationError
    }
    #endregion
}
