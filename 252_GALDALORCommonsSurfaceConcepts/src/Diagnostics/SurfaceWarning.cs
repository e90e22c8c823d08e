/*
 * Holds one surface import warning that can't be changed after construction: the concept it
 * concerns, the message, name, category, external reference, root-cause flag and related objects.
 * SurfaceDiagnosisItem reads it to build warning records.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class SurfaceWarning : IImportWarning
    {
        /// <summary>
        /// Never null. A null argument leaves the list empty, and the constructor copies the
        /// elements, so later changes to the caller's list don't show here.
        /// </summary>
        public List<object> RelatedObjects { get; } = new List<object>();

        public Concept GeometryConcept { get; }

        public string Message { get; }

        public IExternalReference ExternalReference { get; }

        public string Name { get; }

        public EnumImportWarningCategory Category { get; }

        public bool IsRootCause { get; }

        public SurfaceWarning(Concept geometryConcept, List<object> relatedObjects , IExternalReference externalReference ,
            string message, bool isRootCause, string name, EnumImportWarningCategory category)
        {

            GeometryConcept = geometryConcept;
            ExternalReference = externalReference;
            if (relatedObjects != null)
            {
                RelatedObjects.AddRange(relatedObjects);
            }
            Message = message;
            IsRootCause = isRootCause;
            Name = name;
            Category = category;
        }
    }

}
