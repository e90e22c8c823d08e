/*
 * Represents a universal quantifier, built like the exists form. Construction fails without a
 * conditional, and WriteXML nests varname, in and the conditional's XML inside a forall element.
 * The text members all derive from WriteNode.
 */
using System;
using System.Xml;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;

namespace GALDALOR.BRIX.Rules
{
    public class ForAllPredicate : QuantificationPredicate
    {
        public ForAllPredicate(string varName, string inExpression, IPredicate conditionalPredicate, ExpressionType expressionSyntax)
            : base(Quantifier.ForAll, varName, inExpression, conditionalPredicate, expressionSyntax)
        {
            // As in the exists form, the base constructor has already parsed the in-expression
            // when this null check throws.
            if (conditionalPredicate == null)
            {
                throw new ApplicationException((string.Format("ERROR: Incomplete forall predicate: Forall({0} in {1}...) has an empty conditional", varName, inExpression)));
            }
        }

        public override void WriteXML(XmlWriter writer)
        {
            writer.WriteStartElement("forall");
            writer.WriteStartElement("varname");
            writer.WriteString(VarName);
            writer.WriteEndElement();

            writer.WriteStartElement("in");
            writer.WriteString(InCollectionExpressionString);
            writer.WriteEndElement();

            Conditional.WriteXML(writer);

            writer.WriteEndElement(); // Forall 
        }


        #region IVisible interface

        public override string WriteNode
        {
            get
            {
                if (Conditional == null)
                    return "Not legal Forall predicate";
                // Unlike the exists form, the '?' prefix is added for every expression syntax;
                // e.g. VarName x over items gives Forall(?x, items, <conditional text>).
                return "Forall(?" + VarName + ", " + InCollectionExpressionString + ", " + Conditional.PredicateText + ")";
            }
        }
        #endregion

        public override string PredicateText
        {
            get
            {
                string premiseText = "";
                FullText(ref premiseText);
                return premiseText;
            }
        }

        public override void FullText(ref string premiseText)
        {
            if (premiseText == null)
                premiseText = String.Empty;
            // Appends to the caller's text, treating null as empty.
            premiseText += WriteNode;
        }
    }
}
