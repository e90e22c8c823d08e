/*
 * Declares a reference type with no members, derived from ReferentialObject and specialized for
 * LoadingCondition.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    public class LoadingConditionReference : Sesam.Commons.ConceptCore.ReferentialObject<LoadingCondition> 
    { }
}
