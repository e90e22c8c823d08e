/*
 * Empty internal class in the Scripting namespace, with no members.
 */
using GALDALOR.ShipRules.Common.Model.MetaData;
using SomeOtherNamespace;

namespace Scripting
{
    internal class SomeRuleInterface
    {
    }
}
