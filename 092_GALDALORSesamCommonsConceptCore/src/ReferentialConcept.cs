/*
 * Concept that holds a typed reference to another concept of type T and exposes it through the
 * untyped API of ReferentialConceptBase.
 */
using System;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    // ReSharper disable once InconsistentNaming
    public abstract class ReferentialConcept<T> : ReferentialConceptBase
        where T : Concept
    {
        private Reference<T> reference;

        [Scriptable(true, true)]
        [RequiredReference]
        [DataMember]
        public Reference<T> Reference
        {
            get
            {
                // The field is passed by reference so ResolveReference can update it before it is
                // returned.
                ResolveReference(ref reference);
                return reference;
            }
            set { SetReference(ref reference, value); }
        }

        public override Type GetReferenceType()
        {
            return typeof(T);
        }

        public override IConcept GetReference()
        {
            // Returns null when the reference has no value.
            return Reference.HasValue ? Reference.Value : default(T);
        }

        public override void SetReference(IConcept concept)
        {
            // A null concept, or one that is not a T, leaves the current reference unchanged
            // without any error.
            var t = concept as T;
            if (t != null)
                Reference = new Reference<T>(t);
        }

        protected ReferentialConcept()
        {
        }

        protected ReferentialConcept(CompositeConcept parent, string name) : base(parent, name)
        {
        }
    }
}
