/*
 * Declares a reference type with no members, derived from ReferentialObject and specialized for
 * LoadingConditions.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    public class LoadingConditionsReference : Sesam.Commons.ConceptCore.ReferentialObject<LoadingConditions>
    {
    }
}
