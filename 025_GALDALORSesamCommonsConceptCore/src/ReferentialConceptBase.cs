/*
 * Non-generic base that lets callers read, set and type-check a concept's reference without
 * knowing its target type, plus a workspace slot.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public abstract class ReferentialConceptBase : Concept
    {
        public abstract IConcept GetReference();
        public abstract void SetReference(IConcept concept);
        public abstract Type GetReferenceType();

        protected ReferentialConceptBase() : base()
        {

        }

        protected ReferentialConceptBase(CompositeConcept parent, string name): base(parent, name)
		{
		}

        /// <summary>
        /// Kept out of XML serialization and hidden from property browsers.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public IWorkspace CurrentWorkspaceBase { get; set; }
    }
}
