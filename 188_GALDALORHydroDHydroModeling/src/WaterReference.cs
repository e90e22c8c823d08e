/*
 * Declares a reference type with no members, derived from ReferentialObject and specialized for
 * Water.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    public class WaterReference : Sesam.Commons.ConceptCore.ReferentialObject<Water>
    {
    }
}
