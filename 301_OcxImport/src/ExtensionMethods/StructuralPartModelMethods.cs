/*
 * Returns the first curve whose name ends with the given suffix, or null when none matches.
 */
using System.Linq;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.SurfaceConcepts;

namespace OcxImport.ExtensionMethods
{
    public static class StructuralPartModelMethods
    {
        public static CurveConcept GetCurve(this StructuralPartModel model, string curveNameEnding)
        {
            return model.Curves.FirstOrDefault(x =>x.Name.EndsWith(curveNameEnding));
        }
    }
}
