/*
 * Declares a reference type with no members, derived from ReferentialObject and specialized for
 * HydroModel.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    public class HydroModelReference : Sesam.Commons.ConceptCore.ReferentialObject<HydroModel> 
    { }
}
