/*
 * Attribute that ties an enum member to a ruleset name, which EnumAttributeHelper compares with
 * the current rule category.
 */
using System;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class RulesetAttribute : Attribute
    {
        public string RulesetName;

        public RulesetAttribute(string rulesetName)
        {
            RulesetName = rulesetName;
        }
    }
}
