/*
 * Lists the lifecycle states of a rulebase, from creation and loading through activation and
 * deactivation.
 */
using System.Xml.XPath;
using System.Xml.Serialization;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.Scripting;

namespace GALDALOR.BRIX.Rules
{
    #region Rulebase
    public enum RulebaseState
    {
        Created,
        Loading,
        Initialized,
        // design-time states of rule tables and interfaces
        Open,
        Revision,
        Active,
        Deactivated
    }
    #endregion
}
