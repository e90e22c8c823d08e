/*
 * Immutable description of an edge-loop problem found during import: the concept, face and related
 * objects involved, plus a message, a name, a category and whether it is the root cause.
 * EdgeLoopDiagnosisItem reads it to build report records.
 */
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceGeometry;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class EdgeLoopWarning : IImportWarning
    {
        public Concept GeometryConcept { get; }
        public List<object> RelatedObjects { get; } = new List<object>();
        public string Message { get; }
        public IExternalReference ExternalReference { get; }

        public string Name { get; }
        public EnumImportWarningCategory Category { get; }
        public Face Face { get; }
        public bool IsRootCause { get; }

        public EdgeLoopWarning(Concept geometryConcept, List<object> relatedObjects, IExternalReference externalReference, string message, Face face, bool isRootCause, String name, EnumImportWarningCategory category)
        {
            GeometryConcept = geometryConcept;
            ExternalReference = externalReference;
            // A null list leaves RelatedObjects empty; otherwise the items are copied, so later
            // changes to the caller's list do not reach this warning.
            if (relatedObjects != null)
            {
                RelatedObjects.AddRange(relatedObjects);
            }
            Message = message;
            Face = face;
            IsRootCause = isRootCause;
            Name = name;
            Category = category;
        }
    }
}
