/*
 * Represents an existential quantifier over a collection expression and renders it as XML or as
 * text, refusing to be built without a conditional. WriteXML emits an exists element holding
 * varname and in children, followed by the conditional's own XML. PredicateText and FullText both
 * derive from WriteNode, so all text forms match.
 */
using System;
using System.Xml;

using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;

namespace GALDALOR.BRIX.Rules
{
    public class ExistsPredicate : QuantificationPredicate
    {
        public ExistsPredicate(string varName, string inExpression, IPredicate whereClause, ExpressionType expressionSyntax)
            : base(Quantifier.Exists, varName, inExpression, whereClause, expressionSyntax)
        {
            // The base constructor has already parsed the in-expression when this check runs;
            // throwing here lets later members dereference Conditional.
            if (whereClause == null)
            {
                throw new ApplicationException((string.Format("ERROR: Incomplete exists predicate: Exists({0} in {1}...) has an empty conditional", varName, inExpression)));
            }
        }

        public override void WriteXML(XmlWriter writer)
        {
            writer.WriteStartElement("exists");
            writer.WriteStartElement("varname");
            writer.WriteString(VarName);
            writer.WriteEndElement();

            writer.WriteStartElement("in");
            writer.WriteString(InCollectionExpressionString);
            writer.WriteEndElement();

            Conditional.WriteXML(writer);

            writer.WriteEndElement(); // Exists 
        }


        #region IVisible interface

        public override string WriteNode
        {
            get
            {
                if (Conditional == null)
                    return "Not legal exist predicate";
                // The '?' prefix appears only when the in-expression uses ExploreScript syntax;
                // e.g. VarName x over items gives Exists(?x, items, c) instead of Exists(x, items,
                // c).
                if ((InCollectionExpression != null) && (InCollectionExpression.ExpressionType == ExpressionType.ExploreScript))
                {
                    return "Exists(?" + VarName + ", " + InCollectionExpressionString + ", " + Conditional.PredicateText + ")";
                }
                else
                {
                    return "Exists(" + VarName + ", " + InCollectionExpressionString + ", " + Conditional.PredicateText + ")";
                }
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
            // Appends to the caller's text rather than replacing it, treating null as empty.
            premiseText += WriteNode;
        }

    }
}
