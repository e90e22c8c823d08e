/*
 * Pairs a cell range of a rule table with a predicate that decides when the premise holds. Reading
 * Predicate never yields null: an absent predicate is replaced by an atomic predicate with the
 * expression "false;" in the item's syntax. Validate checks the range, the predicate itself and,
 * through RuleTableValidator, the predicate against the table. Loading comes in a current XML
 * layout, with Expression and Comment child elements, and an older layout handled by OpenXML.
 * ConvertTo rewrites the predicate into another syntax.
 */
using System;
using System.Xml;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Runtime;

namespace GALDALOR.BRIX.Rules.Design
{
    public class Premise : TableItem
    {
        public Premise(int sc, int ec, int sr, int er, Table table) : base(table)
        {
            cellRange = new CellRange(sc, ec, sr, er, table);
            cellRange.Color = System.Drawing.Color.LightSteelBlue;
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
        /// The getter stores the default it creates, so after the first read the field is no longer
        /// null. Methods that must see a missing predicate therefore read _predicate, not this
        /// property.
        /// </summary>
        public IPredicate Predicate
        {
            get
            {
                if (_predicate == null)
                {
                    _predicate = new AtomicPredicate("false;", ExpressionSyntax);
                }
                return _predicate;
            }
            set
            {
                _predicate = value;
                Touch();
            }
        }

        #region Public Functions

        /// <summary>
        /// Reads the field directly, so a premise whose predicate was never set or loaded fails
        /// here even though the property would supply a default. The table check runs whenever a
        /// predicate exists, even if the predicate's own check failed, and its result is combined
        /// with the others.
        /// </summary>
        public bool Validate(Table table)
        {
            bool result = true;

            if (!CellRange.Validate())
            {
                result = false;
                LogUtility.Error(String.Format("ERROR: Premise of table {0} has an invalid cell range: {1}", ParentTable.Name, this.CellRange), this, LogEventTypes.Error);
            }
            if (_predicate == null)
            {
                result = false;
                LogUtility.Error(String.Format("ERROR: Table {0}, cell {1} is invalid - Cell has no predicate expression", ParentTable.Name, this.CellRange), this, LogEventTypes.Error);
            }
            else if (!_predicate.Validate(null))
            {
                result = false;
                string predicateExpression = "";
                _predicate.FullText(ref predicateExpression);
                LogUtility.Error(String.Format("ERROR: Premise of table {0} has an invalid predicate {1}", ParentTable.Name, predicateExpression), this, LogEventTypes.Error);
            }

            if (_predicate != null)
            {
                result &= RuleTableValidator.ValidatePredicate(table, _predicate);
            }

            return result;
        }

        #endregion


        #region XML Methods

        /// <summary>
        /// Comment and Expression are written after the range attributes, which must come before
        /// any child element. Because the getter fills in a default, a premise with no predicate is
        /// saved with the "false;" expression.
        /// </summary>
        protected internal void WriteXML(XmlWriter writer)
        {
            writer.WriteStartElement("Premise");
            cellRange.WriteXML(writer);
            if (this.Predicate != null)
            {
                writer.WriteElementString("Comment", this.Predicate.Comment);
            }
            else
            {
                writer.WriteElementString("Comment", string.Empty);
            }
            writer.WriteStartElement("Expression");
            if (this.Predicate != null)
            {
                this.Predicate.WriteXML(writer);
            }
            writer.WriteEndElement();
            writer.WriteEndElement();
        }

        /// <summary>
        /// Only the first child node of Expression is taken as the predicate, and the comment is
        /// attached only when that predicate loaded. If nothing loads, the field falls back to the
        /// "false;" predicate, so after this call _predicate is not null.
        /// </summary>
        internal void LoadFromXml(XmlElement premiseElement)
        {
            XmlElement expressionElement = XmlUtility.GetSingleElementByName(premiseElement, "Expression");
            if (expressionElement != null && expressionElement.HasChildNodes)
            {
                XmlElement predicateXml = expressionElement.ChildNodes[0] as XmlElement;
                _predicate = Rulebase.LoadPredicateFromDOM(predicateXml, this.ExpressionSyntax);
                if (_predicate != null)
                {
                    _predicate.Comment = XmlUtility.GetSingleElementText(premiseElement, "Comment");
                }
            }
            if (_predicate == null)
            {
                _predicate = new AtomicPredicate("false;", this.ExpressionSyntax);
            }
            cellRange.LoadFromXml(premiseElement);
        }

        /// <summary>
        /// Conversion happens only when the predicate implements IObjectEdit&lt;IPredicate&gt;, by
        /// passing EditObject a callback that converts the predicate it receives. The new syntax is
        /// recorded whether or not the predicate was converted. Returns at once when the syntax is
        /// unchanged.
        /// </summary>
        internal void ConvertTo(ExpressionType newSyntax)
        {
            if (this.ExpressionSyntax == newSyntax) return;
            IExpressionConverter expressionTranslator = ExpressionConverter.NewConverter(this.ExpressionSyntax, newSyntax);

            if (this.Predicate is IObjectEdit<IPredicate>)
            {
                IObjectEdit<IPredicate> o_predicate = this.Predicate as IObjectEdit<IPredicate>;
               
                o_predicate.EditObject(delegate(IPredicate p, object o)
                {
                    expressionTranslator.ConvertPredicate(p);
                }, null);
            }
            this.ExpressionSyntax = newSyntax;
        }

        #endregion


        /// <summary>
        /// A null element leaves the predicate unset, which Validate reports as a cell with no
        /// predicate expression.
        /// </summary>
        internal void OpenXML(XmlNode node, XmlElement premiseElement)
        {
            if (premiseElement != null)
            {
                _predicate = Rulebase.LoadPredicateFromDOM(premiseElement, this.ExpressionSyntax);
            }
            else
            {
                _predicate = null;
            }

            cellRange.OpenXML(node);
        }

        #region Private Members

        private CellRange cellRange;
        private IPredicate _predicate;

        #endregion
    }
}
