/*
 * Immutable message pairing a concept with a concept type.
 */
using System;
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class OpenDocumentViewMessage
    {
        public OpenDocumentViewMessage(IConcept concept, Type conceptType = null)
        {
            Concept = concept;
            // Without an explicit type the concept's runtime type is used, so a null concept then
            // throws here.
            ConceptType = conceptType ?? concept.GetType();
        }

        public IConcept Concept { get; private set; }

        public Type ConceptType { get; private set; }
    }
}
