/*
 * Models a rule object that also carries a return type and a return value expression, and reads
 * and writes it as XML. Type is kept in a field but follows the first consequent whenever one
 * exists. ValueExpressionString parses its text into an expression, and ValueExpression keeps the
 * text in step with an assigned expression. Evaluate always throws, so a function is only
 * described, serialized and reloaded here, never computed. Loading runs the base load first, then
 * applies the type and the return expression.
 */
using System;
using System.Xml;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.BRIX.Rules.CodeGen;

namespace GALDALOR.BRIX.Rules
{
    public class Function : FunctionalObject, IQuantity
    {
        #region Constructor, variables, properties and destructor

        /// <summary>
        /// Read by the Type getter only while the function has no consequents; otherwise it is just
        /// the value copied into a consequent added later.
        /// </summary>
        private string _type;
        private string _valueExpressionString;
        /// <summary>
        /// Holds the ExpressionParser created by ValueExpressionString, or whatever expression was
        /// assigned through ValueExpression.
        /// </summary>
        private IExpression _valueExpression;

        internal Function(string name) : base(name)
        {

        }

        internal Function(string name, string type) : base(name)
        {
            _type = type;
        }

        /// <summary>
        /// A function created with only a name and an oid gets the type "double".
        /// </summary>
        internal Function(string name, Guid oid ) : this( name, "double", oid )
        {
        }

        internal Function(string name, string type, Guid oid) : base(name, oid)
        {
            _type = type;
        }
        #endregion Constructor, variables, properties and destructor

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>
        /// The type.
        /// </value>
        public string Type
        {
            get
            {
                // The first consequent enumerated takes precedence, so after a consequent is added
                // its own type is what callers see.
                return (this.Consequent != null) ? this.Consequent.Type : _type;
            }
            set
            {
                // The check is against the field, not the getter, so assigning a value equal to
                // the field neither pushes it to the consequent nor calls Touch.
                if (_type != value)
                {
                    _type = value;
                    if (Consequent != null)
                    {
                        Consequent.Type = value;
                    }
                    Touch();
                }
			}
        }

        /// <summary>
        /// Gets or sets the a value expression string.
        /// </summary>
        /// <value>
        /// The value expression string.
        /// </value>
        public string ValueExpressionString
        {
            get
            {
                return _valueExpressionString;
            }
            set
            {
				// Assigning the same text again skips both reparsing and Touch.
				if (value != _valueExpressionString)
				{
                    // The text is stored before parsing, so if Parse throws, this field holds the
                    // new text while _valueExpression still holds the previous expression.
                    _valueExpressionString = value;
					var parser = new ExpressionParser();
					parser.Parse(_valueExpressionString);
					_valueExpression = parser;
                    Touch();
				}
            }

        }

        /// <summary>
        /// Gets or sets the value expression.
        /// </summary>
        /// <value>
        /// The value expression.
        /// </value>
        public IExpression ValueExpression
        {
            get
            {
                return _valueExpression;
            }
            set
            {
                // Unlike the string setter, this does not call Touch, and a null value throws when
                // its Expression is read.
                _valueExpression = value;
                _valueExpressionString = _valueExpression.Expression;
            }
        }

        #region IQuantity  Members


        /// <summary>
        /// Evaluation of functions is not supported.
        /// </summary>
        /// <param name="context">The evaluation context.</param>
        /// <returns>Never returns.</returns>
        public object Evaluate( IContext context)
        {
            // Always throws, whatever the context, including null.
            throw new NotSupportedException("Function evaluation is not supported.");
        }

        #endregion

        #region BxXml  Members

        /// <summary>
        /// Called when [XML export].
        /// </summary>
        /// <param name="writer">The writer.</param>
        protected override void WriteXMLContent( XmlWriter writer )
        {
            // Written through the Type getter, so the consequent's type is stored when one exists.
            writer.WriteElementString("type", this.Type );
            writer.WriteStartElement( "comment" );
            writer.WriteString(this.Comment);
            writer.WriteEndElement();
            writer.WriteStartElement( "name" );
            writer.WriteString(this.Name);
            writer.WriteEndElement();
            writer.WriteStartElement( "description" );
            writer.WriteString(this.Description);
            writer.WriteEndElement();
            writer.WriteStartElement( "author" );
            writer.WriteString(this.Author);
            writer.WriteEndElement();
            writer.WriteStartElement( "authordate");
            writer.WriteString(this.AuthorDate);
            writer.WriteEndElement();

            // Local variables are written between authordate and source; their order follows the
            // variables dictionary.
            foreach ( var bxVar in Variables )
            {
                bxVar.WriteXML( writer );
            }
            writer.WriteStartElement( "source" );
            writer.WriteString(this.Source);
            writer.WriteEndElement();

            writer.WriteStartElement("priority");
            writer.WriteString(this.Priority.ToString());
            writer.WriteEndElement();

            // This premise element wraps an optional comment, the preactions, the premise's own
            // XML, and the true and false actions; it is closed at the second WriteEndElement
            // below.
            writer.WriteStartElement("premise");
            // The comment child is written only when the premise comment is non-null and
            // non-empty.
            if (this.Premise.Comment != null && Premise.Comment.Length > 0)
            {
                writer.WriteStartElement("comment");
                writer.WriteString(this.Premise.Comment);
				writer.WriteEndElement();
			}

            writer.WriteStartElement("preactions");
            
            foreach ( var action in this.PreActions )
            {
                action.WriteXML( writer );
            }
            writer.WriteEndElement();
            this.Premise.WriteXML( writer );

            writer.WriteStartElement("trueactions");

            foreach ( var action in this.TrueActions )
            {
                action.WriteXML( writer );
            }
            writer.WriteEndElement();

      
            writer.WriteStartElement("falseactions");

			foreach (var action in this.FalseActions)
			{
				action.WriteXML(writer);
			}
			writer.WriteEndElement();
			writer.WriteEndElement();

            // no Unique key for functions is the consequent name
            
            foreach (NamedConsequent consequent in Consequents)
            {
				consequent.WriteXML(writer);
            }

            // The return text is stored as the raw string rather than a re-rendered expression.
            writer.WriteElementString("return", ValueExpressionString );
        }

        /// <summary>
        /// Internal method used to load the xml content
        /// </summary>
        /// <param name="rulebase">The owning rulebase.</param>
        /// <param name="ruleObjectElement">The function element.</param>
        protected override void LoadXMLContent(Rulebase rulebase, XmlElement ruleObjectElement)
        {
            base.LoadXMLContent(rulebase, ruleObjectElement);
            XmlNode typeNode = ruleObjectElement.SelectSingleNode("type");
            // Type is applied to the consequent after the base load, because the consequents exist
            // only after that. With no consequent only the stored field is set.
            if (typeNode != null) { _type = typeNode.InnerText; if (Consequent != null) Consequent.Type = _type; }

            XmlNode returnNode = ruleObjectElement.SelectSingleNode("return");
            // Assigning through the property parses the text, so an unparsable return element
            // makes the whole load throw.
            if (returnNode != null) ValueExpressionString = returnNode.InnerText;
        }
        internal override string XmlElementName
        {
            get
            {
                return "function";
            }
        }
        #endregion


    }
}
