/*
 * Reads attributes on the members of enum type T through reflection. A Description attribute gives
 * a member's display text, a GroupAttribute gives its group name, and a RulesetAttribute limits it
 * to rule categories. The current rule category comes from the workspace, and every text match is
 * by substring.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.SurfaceGeometry
{
    public class EnumAttributeHelper<T>
    {
        /// <summary>
        /// Returns the GroupName of the value's first GroupAttribute. When the value has none, it
        /// returns the value's name.
        /// </summary>
        public static string GetGroup(T en)
        {
            MemberInfo[] memInfo = en.GetType().GetMember(en.ToString());

            if (memInfo != null && memInfo.Length > 0)
            {
                object[] attrs = memInfo[0].GetCustomAttributes(typeof(GroupAttribute), false);

                if (attrs != null && attrs.Length > 0)
                {
                    return ((GroupAttribute)attrs[0]).GroupName;
                }
            }
            return en.ToString();
        }

        /// <summary>
        /// Collects the descriptions of described members. When a rule category is set, a member
        /// whose ruleset name does not contain it is skipped. Members without a group are always
        /// included, while grouped ones need a GroupName that contains group, so "Deck" matches
        /// "MainDeck".
        /// </summary>
        public static List<string> GetFunctionTypeDescriptionList(string group)
        {
            var ruleCategory = CurrentRuleCategory;
            var types = new List<string>();
            foreach (var m in typeof(T).GetMembers())
            {
                var atts = m.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                if (atts == null || atts.Length == 0)
                {
                    continue;
                }
                if (!string.IsNullOrWhiteSpace(ruleCategory))
                {
                    var rulesetAtts = m.GetCustomAttributes(typeof(RulesetAttribute), false);
                    if (rulesetAtts.Length > 0)
                    {
                        var rulesetName = ((RulesetAttribute) rulesetAtts[0]).RulesetName;
                        if (!string.IsNullOrWhiteSpace(rulesetName) && !rulesetName.Contains(ruleCategory))
                        {
                            continue;
                        }
                    }
                }
                var description = ((System.ComponentModel.DescriptionAttribute)atts[0]).Description;
                var groupAtts = m.GetCustomAttributes(typeof(GroupAttribute), false);
                if (groupAtts != null && groupAtts.Length > 0)
                {
                    if (((GroupAttribute) groupAtts[0]).GroupName.Contains(group))
                    {
                        types.Add(description);
                    }
                }
                else
                {
                    types.Add(description);
                }
            }
            return types;
        }


        /// <summary>
        /// Returns the value of the first member whose description contains descriptionToFind. When
        /// nothing matches, it returns the enum's first value.
        /// </summary>
        public static object GetTypeFromDescription(string descriptionToFind)
        {
            var type = typeof(T);
            var enumValues = Enum.GetValues(type);
            var members = type.GetMembers();
            object res = enumValues.GetValue(0);
            foreach (var m in members)
            {
                var atts = m.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);
                if (atts == null || atts.Length == 0)
                {
                    continue;
                }
                var description = ((System.ComponentModel.DescriptionAttribute)atts[0]).Description;
                if (!description.Contains(descriptionToFind))
                {
                    continue;
                }
                foreach (var val in enumValues)
                {
                    if (val.ToString() == m.Name)
                    {
                        res = val;
                        return res;
                    }
                }
                // The first member whose description matches ends the search, even if no enum
                // value has that member's name.
                return res;
            }
            return res;
        }

        /// <summary>
        /// Null when there is no workspace, which turns ruleset filtering off.
        /// </summary>
        private static string CurrentRuleCategory => SurfaceHelper.GetWorkspace()?.CurrentRuleCategory;
    }
}
