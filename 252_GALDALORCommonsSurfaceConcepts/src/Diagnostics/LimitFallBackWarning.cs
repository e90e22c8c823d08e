/*
 * Immutable warning tied to a concept and a panel, with related objects, a message, a count and a
 * name; unlike every other warning type here it has no Category.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class LimitFallBackWarning : IImportWarning
    {
        public Concept GeometryConcept { get; }
        public List<object> RelatedObjects { get; } = new List<object>();
        public IPanel Panel { get; }
        public string Message { get; }
        public int Count { get; }
        public string Name { get; }

        public LimitFallBackWarning(Concept geometryConcept, IPanel panel, List<object> relatedObjects, string message, int count, string name)
        {
            GeometryConcept = geometryConcept;
            Panel = panel;
            // A null list leaves RelatedObjects empty; otherwise the items are copied into the
            // warning's own list.
            if (relatedObjects != null)
            {
                RelatedObjects.AddRange(relatedObjects);
            }
            Message = message;
            Count = count;
            Name = name;
        }
    }
}
