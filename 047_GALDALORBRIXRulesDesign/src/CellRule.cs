/*
 * Pairs a cell range of a rule table with a list of actions to run for it. Actions are added
 * already built or from an expression string parsed in the item's expression syntax, and each
 * addition marks the item dirty through Touch. Validate checks the range, each action, and that
 * every variable an action uses is declared in the given table. The rule loads either from the
 * current XML layout, with an Actions element, or from an older layout whose actions sit inside an
 * Expression attribute. ConvertTo rewrites all actions into another syntax.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    public class CellRule : TableItem
    {
        ///<summary>
        ///CellRule specify actions by cell.
        ///</summary>
        public CellRule(int sc, int ec, int sr, int er, Table table)
            : base(table)
        {
            // The range is built with the same bounds checks as any CellRange, so an illegal range
            // makes this constructor throw too.
            cellRange = new CellRange(sc, ec, sr, er, table);
            cellRange.Color = System.Drawing.Color.White;
            _actions = new List<Action>();

        }

        public CellRange CellRange
        {
            get { return cellRange; }
            set
            {
                cellRange = value;
                Touch();
            }
        }

        /// <summary>
        /// Adds an action to the CellRule
        /// </summary>
        public void AddAction(Action action)
        {
            _AddAction(action);
        }

        /// <summary>
        /// Adds an action expression to the CellRule
        /// </summary>
        public void AddAction(string actionExpression)
        {
            // The action is created in this rule's current syntax, which the constructor copies
            // from the table.
            Action action = new Action(actionExpression, ExpressionSyntax);
            _AddAction(action);
        }

        public List<Action> Actions { get { return _actions; } }

        /// <summary>
        /// Runs every check instead of stopping at the first failure, so one call logs all
        /// problems. The variables of an action are still checked when the action itself is
        /// invalid. Variables are looked up in the table passed in, while messages name
        /// ParentTable.
        /// </summary>
        public bool Validate(Table table)
        {
            bool result = true;
            if (!this.CellRange.Validate())
            {
                result = false;
                LogUtility.Error(String.Format("ERROR:Cell rule of table {0} has an invalid cell range: {1}", ParentTable.Name, this.CellRange), ParentTable, LogEventTypes.Error);
            }
            foreach (Action action in _actions)
            {
                if (!action.Validate())
                {
                    result = false;
                    LogUtility.Error(String.Format("Cell rule of table {0} has an invalid action: {1}", ParentTable.Name, action.Expression), ParentTable, LogEventTypes.Error);
                }

                // all variables should be declared in the rule table
                foreach (string varName in action.ActionExpression.Variables)
                {
                    if (!table.HasVariable(varName))
                    {
                        result = false;
                        LogUtility.Error(String.Format("Cell rule of table {0} has an invalid action: {1}. Variable {2} is not declared. This variable should be added to the list of table variables", ParentTable.Name, action.Expression, varName), ParentTable, LogEventTypes.Error);
                    }
                }
            }
            return result;
        }

        #region Private/Protected Members

        private CellRange cellRange;
        List<Action> _actions;

        #endregion

      
        #region XML Methods

        /// <summary>
        /// Produces a CellRule element whose range attributes come first, then the Actions element;
        /// the range must be written before any child element because attributes cannot follow
        /// child content.
        /// </summary>
        protected internal void WriteXML(XmlWriter writer)
        {
            writer.WriteStartElement("CellRule");
            cellRange.WriteXML(writer);
            writer.WriteStartElement("Actions");
            foreach (Action a in _actions)
            {
                a.WriteXML(writer);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Only the first Actions element is read, and each child element becomes one action parsed
        /// in this rule's syntax. Loaded actions are added straight to the list, so loading does
        /// not call Touch.
        /// </summary>
        internal void LoadFromXml(XmlElement cellRuleElement)
        {
            XmlNodeList actionElements = cellRuleElement.GetElementsByTagName("Actions");

            if (actionElements.Count > 0)
            {
                XmlElement actionListElement = actionElements.Item(0) as XmlElement;
                if (actionListElement != null)
                {
                    Action a;
                    foreach (XmlElement actionElement in actionListElement.ChildNodes)
                    {
                        a = Rulebase.LoadActionFromDOM(actionElement, ExpressionSyntax);
                        _actions.Add(a);
                    }
                }
            }
            cellRange.LoadFromXml(cellRuleElement);
        }

        /// <summary>
        /// Handles the older layout, where the actions are XML text stored in the Expression
        /// attribute. The text is wrapped in a root element so that several sibling action elements
        /// parse as one document, and every descendant named action is loaded. With no expression,
        /// an error is logged and no actions are added.
        /// </summary>
        public void OpenXML(XmlNode node)
        {
            string expression = "";
            XmlElement element = node as XmlElement;

            if (element.HasAttribute("Expression"))
            {
                expression = node.Attributes.GetNamedItem("Expression").Value;
            }
            
            if (!string.IsNullOrEmpty(expression))
            {
                XmlDocument doc = new XmlDocument();
                // Setting the resolver to null stops the parser from fetching external resources
                // such as DTDs while it parses the attribute text.
                doc.XmlResolver = null;
                doc.LoadXml(String.Format("<root>{0}</root>",expression));

                XmlElement root = doc.DocumentElement;
                Action a;
                foreach (XmlNode actionXml in root.GetElementsByTagName("action"))
                {
                    a = Rulebase.LoadActionFromDOM(actionXml, ExpressionSyntax);

                    _actions.Add(a);
                }
                cellRange.OpenXML(node);
            }
            else
            {
                LogUtility.Error(string.Format("Table {0}: The following CellRule element contains no action (old XML format): {1}.", ParentTable.Name, node.OuterXml), ParentTable, Runtime.LogEventTypes.Error);
            }
            cellRange.OpenXML(node);
        }


    #endregion

        /// <summary>
        /// Converts the actions in place and only then records the new syntax, so later AddAction
        /// calls with expression strings parse in the new syntax. Returns at once when the syntax
        /// is unchanged.
        /// </summary>
        internal void ConvertTo(ExpressionType newSyntax)
        {
            if (this.ExpressionSyntax == newSyntax) return;
            IExpressionConverter converter = ExpressionConverter.NewConverter(this.ExpressionSyntax, newSyntax);
            foreach (Action a in this.Actions)
            {
                converter.ConvertAction(a);
            }
            this.ExpressionSyntax = newSyntax;
        }

        private void _AddAction(Action action)
        {
            _actions.Add(action);
            Touch();
        }
    }
}
