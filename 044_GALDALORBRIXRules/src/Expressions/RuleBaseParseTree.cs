/*
 * Builds a Rulebase from the parse tree of a rulebase definition. RulebaseElement picks its
 * children by grammar rule id, and its CreateRulebase asks the RulebaseManager for a new rulebase
 * and adds the using namespaces. It then passes the rulebase to the header, which adds base types,
 * description and id, and finally to either the body or the bare rule declarations. The body adds
 * its variable declarations before passing the rulebase on to its rule declarations, which create
 * one Rule per RuleElement found under them. Every element takes its children from the token's
 * UserObject slots, so the slot positions follow the grammar rule ids.
 */
using System;
using System.Collections.Generic;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;
using com.calitha.goldparser;
namespace GALDALOR.BRIX.Rules.Expressions
{
    #region Rulebase 

    public class RulebaseElement : Element
    {
        private RulebaseHeader _header;
        private RulebaseBodyElement _body;
        private RuleDeclarationsElement _ruleDeclarations;
        private List<Element> _usingStatementElements;

        internal RulebaseElement(NonterminalToken token, RulebaseHeader header)
            : base(token)
        {
            _header = header;

            Element usingStatementElements = null;
            Element body = null;
            Element ruleDeclarations = null;
            _body = null;

            // Each rule id fixes which token slots hold the using statements, the body and the
            // rule declarations. Any other id leaves all three null, so CreateRulebase adds
            // nothing beyond what the header contributes.
            switch (token.Rule.Id)
            {
                case 5: //RULEBASE := RULE_DECLARATIONS
                    ruleDeclarations = token.Tokens[0].UserObject as Element;
                    break;
                case 6: //<Rulebase> ::= RULEBASE_BODY 
                    body = token.Tokens[1].UserObject as Element;
                    break;
                case 7: //<Rulebase> ::= USING_STATEMENTS RULE_DECLARATIONS
                    usingStatementElements = token.Tokens[0].UserObject as Element;
                    ruleDeclarations = token.Tokens[1].UserObject as Element;
                    break;
                case 8:// <Rulebase> ::= USING_STATEMENTS RULEBASE_BODY
                    usingStatementElements = token.Tokens[0].UserObject as Element;
                    body = token.Tokens[2].UserObject as Element;
                    break;
            }
            // Only UsingStatementElement nodes are collected, so the cast in CreateRulebase always
            // succeeds.
            if (usingStatementElements != null)
            {
                Predicate<Element> matchUsingStatementElements = delegate(Element e)
                {
                    return e is UsingStatementElement;
                };
                _usingStatementElements = new List<Element>();

                usingStatementElements.FindElements(_usingStatementElements, matchUsingStatementElements, true);
            }
            // When a body is present, the rule declarations are not kept, and the first
            // RulebaseBodyElement found under the body node is used.
            if (body != null)
            {
                Predicate<Element> matchBodyElement = delegate(Element e)
                {
                    return e is RulebaseBodyElement;
                };
                List<Element> bodies = new List<Element>();
                body.FindElements(bodies, matchBodyElement, false);
                if (bodies.Count > 0)
                {
                    _body = bodies[0] as RulebaseBodyElement;
                }
            }
            // either _body or ruleDeclarations will be null at this point
            else if (ruleDeclarations != null)
            {
                _ruleDeclarations = ruleDeclarations as RuleDeclarationsElement;
            }
        }

        public Rulebase CreateRulebase(RulebaseManager rulebaseManager)
        {
            // The rulebase name must be given by the rulebase header element, if it exists.
            // If not it is given a default numbered name
            string rulebaseName = _header != null ? _header.RulebaseName : string.Format("Rulebase_{0}", _rulebaseNo);
            
            Rulebase rb = rulebaseManager.CreateRulebase(rulebaseName);
            // The static counter is shared by all instances and advances on every call, named or
            // not. For example, an unnamed, then a named, then another unnamed rulebase yield
            // "Rulebase_1", the header's name, then "Rulebase_3".
            _rulebaseNo++;  

            if (_usingStatementElements != null)
            {
                foreach (Element e in _usingStatementElements)
                {
                    UsingStatementElement use = e as UsingStatementElement;
                    System.Diagnostics.Debug.Assert(use != null);
                    rb.AddUsingNamespace(use.UsingNamespace);
                }
            }

            // Header data is applied after the using namespaces and before any variables or rules
            // are added.
            if (_header != null)
            {
                _header.CreateRulebase(rb);
            }
            if (_body != null)
            {
                _body.CreateRulebase(rb);
            }
            else if (_ruleDeclarations != null)
            {
                _ruleDeclarations.CreateRulebase(rb);
            }

            return rb;
        }

        /// <summary>
        /// Starts at 1, so the first unnamed rulebase is "Rulebase_1".
        /// </summary>
        static int _rulebaseNo = 1;
    }
    #endregion

    #region Rulebase Header Element
    public class RulebaseHeader : Element
    {
        private string _rulebaseName;
        private string _description;
        private string _rulebaseId;
        private AttributeList _attribList;
        private List<Element> _baseTypes;

        /// <summary>
        /// Adds support for parsing header metadata.
        /// </summary>
        /// <param name="token"></param>
        internal RulebaseHeader(NonterminalToken token,
                                string rulebaseName,
                                AttributeList attribList)
            : base(token)
        {
            _attribList = attribList;
            _rulebaseName = rulebaseName;

            Element baseTypeList = null;
            Element attributes = null;

            // Rule 16 carries a base type list in slot 3. Rule 17 has attributes in slot 0, which
            // shifts the base type list to slot 4. Any other rule leaves only the name and
            // attribute list.
            switch (token.Rule.Id)
            {
                case 16:
                    baseTypeList = token.Tokens[3].UserObject as BaseTypeList;
                    break;
                case 17:
                    baseTypeList = token.Tokens[4].UserObject as BaseTypeList;
                    attributes = token.Tokens[0].UserObject as Element;
                    break;
                default:
                    break;
            }

            // The base type list wraps a TypelistElement in its first child, and that element's
            // Typelist supplies the base type elements.
            if (baseTypeList != null)
            {
                NonterminalToken bt = baseTypeList.Token as NonterminalToken;
                TypelistElement typeList = bt.Tokens[0].UserObject as TypelistElement;
                _baseTypes = typeList.Typelist;
            }
            if (attributes != null)
            {
                // Attribute names are compared with ==, so only "Description" and "id" in exactly
                // this case are picked up, and the first match wins.
                RulebaseAttribute dAttrib = _FindAttribute(attributes, "Description");
                if (dAttrib != null)
                {
                    _description = dAttrib.AttributeValue;
                }
                
                RulebaseAttribute idAttrib = _FindAttribute(attributes, "id");
                if (idAttrib != null)
                {
                    _rulebaseId = idAttrib.AttributeValue;
                }
            }
        }

        public string RulebaseName { get { return _rulebaseName; } }
        public string Description { get { return _description; } }
        public string Id { get { return _rulebaseId; } }

        /// <summary>
        /// Base types are added in list order; entries that are not TypeRefElement and empty
        /// literal values are skipped.
        /// </summary>
        internal void CreateRulebase(Rulebase rulebase)
        {
            if (_baseTypes != null)
            {
                foreach (Element e in _baseTypes)
                {
                    TypeRefElement typeRef = e as TypeRefElement;
                    if (typeRef != null)
                    {
                        string baseType = typeRef.ComputeLiteralValue();
                        if (!string.IsNullOrEmpty(baseType))
                        {
                            rulebase.AddBaseType(baseType);
                        }
                    }
                }
            }

            // Description and id are written only when non-empty, so a missing attribute leaves
            // the rulebase's current value in place.
            if (!string.IsNullOrEmpty(_description))
            {
                rulebase.Description = _description;
            }
            if (!string.IsNullOrEmpty(_rulebaseId))
            {
                rulebase.Id = _rulebaseId;
            }
        }

        /// <summary>
        /// Collects every RulebaseAttribute with the given name under the root and returns the
        /// first one, or null when there is none.
        /// </summary>
        private RulebaseAttribute _FindAttribute(Element attributesRootElement, string name)
        {
            Predicate<Element> matchAttribute = delegate(Element e)
            {
                RulebaseAttribute a = e as RulebaseAttribute;
                return a != null && a.AttributeName == name;
            };

            RulebaseAttribute attrib = null;
            List<Element> attributes = new List<Element>();
            attributesRootElement.FindElements(attributes, matchAttribute, false);
            if (attributes.Count > 0)
            {
                attrib = attributes[0] as RulebaseAttribute;
            }
            return attrib;
        }
    }
    #endregion Rulebase Header Element

    # region RulebaseBody
    public class RulebaseBodyElement : Element
    {
        private List<Element> _rulebaseVariableElements;
        private RuleDeclarationsElement _ruleDeclarationsElement;

        internal RulebaseBodyElement(NonterminalToken token) : base(token)
        {
            Element variableDeclarations = null;

            // Rule 27 has only rule declarations. Rule 28 puts variable declarations in slot 0 and
            // rule declarations in slot 1.
            switch (token.Rule.Id)
            {
                case 27: //<RULEBASE_BODY> ::= RULE_DECLARATIONS
                    _ruleDeclarationsElement = token.Tokens[0].UserObject as RuleDeclarationsElement;
                    break;
                case 28: //<RULEBASE_BODY> ::= VARIABLE_DECLARATIONS RULE_DECLARATIONS
                    variableDeclarations = token.Tokens[0].UserObject as Element;
                    _ruleDeclarationsElement = token.Tokens[1].UserObject as RuleDeclarationsElement;
                    break;
            }

            if (variableDeclarations != null)
            {
                Predicate<Element> matchVarDeclarations = delegate(Element e)
                {
                    return e is VarDeclarationElement;
                };
                _rulebaseVariableElements = new List<Element>();
                variableDeclarations.FindElements(_rulebaseVariableElements, matchVarDeclarations, true);
            }
        }

        internal void CreateRulebase(Rulebase rulebase)
        {
            if (_rulebaseVariableElements != null)
            {
                // The predicate kept only VarDeclarationElement nodes, so this cast holds, and all
                // variables are added before any rule.
                foreach (VarDeclarationElement e in _rulebaseVariableElements)
                {
                    rulebase.AddVariable(e.Vardec);
                }
            }
            if (_ruleDeclarationsElement != null)
            {
                _ruleDeclarationsElement.CreateRulebase(rulebase);
            }
        }
    }
    #endregion

    #region Rule Declarations

    public class RuleDeclarationsElement : Element
    {
        private List<Element> _ruleElements;

        internal RuleDeclarationsElement(NonterminalToken token)
            : base(token)
        {
            _ruleElements = new List<Element>();
        }

        /// <summary>
        /// Rule elements are searched for when the rulebase is built, not in the constructor; each
        /// one found yields one Rule, added in the order found.
        /// </summary>
        internal void CreateRulebase(Rulebase rulebase)
        {
            Predicate<Element> matchRuleElements = delegate(Element e)
            {
                return e is RuleElement;
            };
            FindElements(_ruleElements, matchRuleElements, true);
            if (_ruleElements != null)
            {
                foreach (RuleElement ruleElement in _ruleElements)
                {
                    Rule rule = ruleElement.CreateRule();
                    rulebase.AddRule(rule);
                }
            }
        }
    }

    #endregion

}
