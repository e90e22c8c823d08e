/*
 * Checks whether a wind heeling moments object and a loading condition share the same HydroModel
 * ancestor. A null condition, an object that is not a Concept, or a missing parent model all count
 * as a match.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    public static class IWindHeelingMomentsHelper
    {
        public static bool IsInSameHydroModelOfLoadingCondition(this IWindHeelingMoments wm, LoadingCondition lc)
        {
            if (lc == null)
            {
                return true;
            }

            var concept = wm as GALDALOR.Sesam.Commons.ConceptCore.Concept;
            if (concept == null)
            {
                return true;
            }

            var hydroModel = concept.FindParent<HydroModel>();
            if (hydroModel == null)
            {
                return true;
            }

            var lcHydroModel = lc.FindParent<HydroModel>();
            return (hydroModel == lcHydroModel);
        }
    }
}
