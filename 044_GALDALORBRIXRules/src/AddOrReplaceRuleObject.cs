/*
 * Revision entries that change a rulebase's rule objects: one adds or replaces a rule object, and
 * the other deletes one by name. Each applies its change through the rulebase and writes itself to
 * XML. The add entry also stamps its rule object with the id of the revision it joins.
 */
using System.Xml;

using GALDALOR.BRIX.Rules.Expressions;

namespace GALDALOR.BRIX.Rules
{
    public class AddOrReplaceRuleObject : RevisionObject<Rulebase>
    {
        internal AddOrReplaceRuleObject(RuleObject ruleObject)
        {
            this.RuleObject = ruleObject;
        }

        public RuleObject RuleObject { get; private set; }

        #region Methods

        public override void Apply(Rulebase rulebase)
        {
            rulebase.AddOrReplace(this.RuleObject);
        }

        #endregion

        internal override void WriteXML(XmlWriter writer)
        {
            this.RuleObject.WriteXML( writer );
        }

        /// <summary>
        /// Handles post work for when the revision is successfully assigned
        /// </summary>
        protected override void RevisionAssigned()
        {
            // This runs on every assignment, including when a revision clears it to null. The null
            // check leaves RevisionId unchanged in that case.
            if (RuleObject != null && Revision != null)
            {
                RuleObject.RevisionId = Revision.Id;
            }
        }
    }

    public class DeleteRuleObject : RevisionObject<Rulebase>
    {
        internal DeleteRuleObject(string name)
        {
            RuleObjectName = name;
        }

        public string RuleObjectName { get; private set; }

        #region Methods

        public override void Apply(Rulebase rulebase)
        {
            rulebase.DeleteRuleObjectFromRuleObjectCache(RuleObjectName);
        }

        #endregion

        internal override void WriteXML(XmlWriter writer)
        {
            // The delete is stored as an empty element carrying only the name, such as
            // <delete.rule name="Premium"/>.
            writer.WriteStartElement("delete.rule");
            writer.WriteAttributeString("name", RuleObjectName);
            writer.WriteEndElement();
        }
    }
}
