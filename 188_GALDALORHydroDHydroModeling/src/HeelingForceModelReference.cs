/*
 * Declares a reference type with no members, derived from ReferentialObject and specialized for
 * HeelingForceModel.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    public class HeelingForceModelReference : Sesam.Commons.ConceptCore.ReferentialObject<HeelingForceModel>
    {
    }
}
