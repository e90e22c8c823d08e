/*
 * Pairs a concept with its copy/translate status; both are fixed at construction and read by
 * CopyTranslateResult when it builds warnings.
 */
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public class CopyTranslateResultObject
    {
        public Concept Object { get; }

        public CopyTranslateResultStatus Status { get; }

        public CopyTranslateResultObject(Concept obj, CopyTranslateResultStatus status)
        {
            Object = obj;
            Status = status;
        }
    }
}
