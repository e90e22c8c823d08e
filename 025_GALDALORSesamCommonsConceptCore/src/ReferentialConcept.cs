/*
 * Typed base for concepts that hold a Reference to one concept of type T, exposing it through the
 * untyped get and set methods of ReferentialConceptBase.
 */
using System;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public abstract class ReferentialConcept<T> : ReferentialConceptBase
        where T : Concept
    {
        protected ReferentialConcept() : base()
        {
        }

        protected ReferentialConcept(CompositeConcept parent, string name) : base(parent, name)
        {
        }

        /// <summary>
        /// Each read passes the backing field through ResolveReference before returning it; writes
        /// go through SetReference.
        /// </summary>
        [DataMember][Scriptable(true, true)][RequiredReference] public Reference<T> Reference { get { ResolveReference(ref reference); return reference; } set { SetReference(ref reference, value); } }

        public override Type GetReferenceType()
        {
            return typeof(T);
        }

        public override IConcept GetReference()
        {
            return Reference.HasValue ? Reference.Value : default(T);
        }

        public override void SetReference(IConcept concept)
        {
            var c = concept as T;
            // Concepts not of type T, null included, are ignored and the old reference stays.
            if (c != null)
            {
                Reference = new Reference<T>(c);
            }
        }

        private Reference<T> reference;
    }
}
