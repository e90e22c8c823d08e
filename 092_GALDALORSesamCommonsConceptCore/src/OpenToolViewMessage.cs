/*
 * Immutable message carrying only a concept type, fixed by its constructor.
 */
using System;

namespace GALDALOR.Sesam.Commons.ConceptCore
{
    public class OpenToolViewMessage
    {
        public OpenToolViewMessage(Type conceptType)
        {
            ConceptType = conceptType;
        }

        public Type ConceptType { get; private set; }
    }
}
