using System;
using System.Collections.Generic;
using com.calitha.goldparser;
using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules.Expressions
{
    /// <summary>
    /// Holds the optional rule header. The public flag comes from the caller, while name and
    /// priority are read from the attribute list.
    /// </summary>
    public class RuleHeaderElement : Element
    {
        /// <summary>
        /// The _is public
        /// </summary>
        private bool _isPublic;

        /// <summary>
        /// Initializes a new instance of the <see cref="RuleHeaderElement"/> class.
        /// </summary>
        /// <param name="token">The token.</param>
        /// <param name="isPublic">if set to <c>true</c> [is public].</param>
        internal RuleHeaderElement(NonterminalToken token, bool isPublic) : base(token)
        {
            _isPublic = isPublic;
            Element attributeRootElement = null;
            switch (token.Rule.Id)
            {
                // AttributeTag      
                case 36 : //<RuleHeader> ::= <AccessSpecifier> <Attributes> ':'
                    attributeRootElement = token.Tokens[1].UserObject as Element;
                    break;
                // The form with an access specifier starts with that specifier, so the
                // attributes sit at a different position in each.
                case 37:  //<RuleHeader> ::= <Attributes> ':'
                    attributeRootElement = token.Tokens[0].UserObject as Element;
                    break;
                
            }

            if (attributeRootElement != null)
            {
                Predicate<Element> pred = (e) => e is RulebaseAttribute;
                _attributeElementsList = new List<Element>();
                attributeRootElement.FindElements(_attributeElementsList, pred, true);
                // The name lookup is case-sensitive and uses "Name", while the priority lookup
                // uses "priority", so a differently cased key is ignored.
                RulebaseAttribute nameAttribute = _FindAttribute(attributeRootElement, "Name");
                if (nameAttribute != null)
                {
                    // An empty name counts as no name, and the rule then gets a numbered one.
                    _ruleName = nameAttribute.AttributeValue;
                }
                RulebaseAttribute priorityAttribute = _FindAttribute(attributeRootElement, "priority");
                if (priorityAttribute != null)
                {
                    string prioString = priorityAttribute.AttributeValue;
                    try
                    {
                        // A value that does not parse as an integer is swallowed and the priority
                        // stays 0. For example "high" gives 0, while "5" gives 5.
                        _rulePriority = int.Parse(prioString);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }
        /// <summary>
        /// The _attribute elements list
        /// </summary>
        private List<Element> _attributeElementsList;
        private string _ruleName = "";
        private int _rulePriority = 0;

        /// <summary>
        /// Gets a value indicating whether this instance is public.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is public; otherwise, <c>false</c>.
        /// </value>
        public bool IsPublic
        {
            get 
            {
                return _isPublic;
            }
        }

        /// <summary>
        /// Gets the name of the rule.
        /// </summary>
        /// <value>
        /// The name of the rule.
        /// </value>
        public string RuleName
        {
            get 
            {
                return _ruleName;
            }
        }

        /// <summary>
        /// Gets the priority.
        /// </summary>
        /// <value>
        /// The priority.
        /// </value>
        public int Priority
        {
            get
            {
                return _rulePriority;
            }
        }

        /// <summary>
        /// Creates the rule.
        /// </summary>
        /// <param name="rule">The rule.</param>
        internal void CreateRule(Rule rule)
        {
            // Only the priority is copied here. The name is used when the rule is built, and the
            // public flag is applied once the consequent exists.
            rule.Priority = _rulePriority;
        }

        /// <summary>
        /// FindAttribute will locate the first attribute element that matches the supplied name
        /// </summary>
        /// <param name="attributesRootElement">The attributes root element.</param>
        /// <param name="name">The name.</param>
        /// <returns></returns>
        private RulebaseAttribute _FindAttribute(Element attributesRootElement, string name)
        {
            Predicate<Element> pred = (e) => e is RulebaseAttribute && ((RulebaseAttribute)e).AttributeName == name;
            RulebaseAttribute result = null;
            var foundList = new List<Element>();
            // Only the first match is used, so if a name appears twice the earlier attribute wins.
            attributesRootElement.FindElements(foundList, pred, false);
            if (foundList.Count > 0)
            {
                result = foundList[0] as RulebaseAttribute;
            }

            return result;
        }

    }
}
