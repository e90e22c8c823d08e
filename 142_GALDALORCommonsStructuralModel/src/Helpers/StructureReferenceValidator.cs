/*
 * Checks whether a stiffener or plate seam can be added to a panel. The object needs a path, and
 * the path must validate against the panel. Each concept the path references then has its surface
 * intersection curves added to the panel's stiffener topology. The first reference that yields no
 * curve turns the result into an error naming it.
 */
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.RefGeometry;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceGeometry.Helpers;

namespace GALDALOR.Commons.StructuralModel.Helpers
{
    public static class StructureReferenceValidator
    {
        public static ResultItem Validate(
            Panel panel,
            IScantlingsObjectWithPathDefinition? scantlingsObjWithPath)
        {
            // Anything that is not a Stiffener, including null, gets the plate-seam message
            // prefix.
            string objType = scantlingsObjWithPath is Stiffener ? "Cannot add stiffener. " : "Cannot add plate seam. ";

            if (scantlingsObjWithPath?.Path == null)
            {
                return new ResultItem
                {
                    Status = ResultStatus.Error,
                    Message = objType + "Path not defined."
                };
            }

            ResultItem result = scantlingsObjWithPath.Path.Validate(panel, out var references);
            if (result.Status == ResultStatus.Completed)
            {
                foreach (var reference in references)
                {
                    // The loop stops at the first failure, so curves already added for earlier
                    // references stay in the topology.
                    if (!AddIntersectionCurveToTopology(panel.StiffenerTopology, reference))
                    {
                        result.Status = ResultStatus.Error;
                        result.Message = objType + "Referenced concept does not exists: " + reference.ScriptableName;
                        return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Succeeds only for surface concepts that produce at least one curve in either output; any
        /// other concept type fails.
        /// </summary>
        private static bool AddIntersectionCurveToTopology(RefTopology topology, Concept reference)
        {
            if (reference is SurfaceConceptBase sc)
            {
                var curve = SurfaceHelper.AddSurfaceIntersectionCurveToTopology(topology, sc.Surface, out var intersectionCurves);
                return (curve?.Count ?? 0) > 0 || (intersectionCurves?.Count ?? 0) > 0;
            }

            return false;
        }
    }
}
