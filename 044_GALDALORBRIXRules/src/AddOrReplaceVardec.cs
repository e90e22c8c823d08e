/*
 * Revision entries for rulebase variable declarations: one adds a declaration and replaces any
 * existing one with the same name, and the other removes one by name. Both write themselves as
 * XML.
 */
using System.Xml;

namespace GALDALOR.BRIX.Rules
{
    public class AddOrReplaceVardec : RevisionObject<Rulebase>
    {
        internal AddOrReplaceVardec(Vardec variable) 
        {
            Variable = variable;
        }

        public Vardec Variable { get; private set; }

        #region Methods
        
        public override void Apply(Rulebase rulebase)
        {
            // Removing any existing declaration of the same name first makes this a replace, so
            // the added Variable is the one left under that name.
            if (rulebase.HasVariable(Variable.VarName))
            {
                rulebase.RemoveVariableDeclaration(Variable.VarName);
            }

            rulebase.AddRulebaseVariable(Variable);
        }

        #endregion

        internal override void WriteXML(XmlWriter writer)
        {
            Variable.WriteXML(writer);
        }
    }

    public class DeleteVardec : RevisionObject<Rulebase>
    {
        internal DeleteVardec(string name)
        {
            VariableName = name;
        }

        public string VariableName { get; private set; }

        #region Methods

        public override void Apply(Rulebase rulebase)
        {
            rulebase.RemoveVariableDeclaration(VariableName);
        }

        #endregion

        internal override void WriteXML(XmlWriter writer)
        {
            // The delete is stored as an empty element carrying only the name, such as
            // <delete.vardec name="rate"/>.
            writer.WriteStartElement("delete.vardec");
            writer.WriteAttributeString("name", VariableName);
            writer.WriteEndElement();
        }
    }
}
