/*
 * Non-generic base that lets callers get, set and check the referenced concept's type without
 * knowing T.
 */
using System;
using System.Xml.Serialization;
using GALDALOR.Sesam.Commons.ApplicationCore;
using PropertyTools.DataAnnotations;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    // ReSharper disable once InconsistentNaming
    public abstract class ReferentialConceptBase : Concept
    {
        /// <summary>
        /// The workspace is hidden from the property grid and left out of XML serialization.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public IWorkspace CurrentWorkspaceBase { get; set; }

        public abstract IConcept GetReference();
        public abstract void SetReference(IConcept concept);
        public abstract Type GetReferenceType();

        protected ReferentialConceptBase()
        {
        }

        protected ReferentialConceptBase(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
