/*
 * Declares a reference type derived from ReferentialObject and specialized for AdditionalMatrices.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    public class AdditionalMatricesReference : Sesam.Commons.ConceptCore.ReferentialObject<AdditionalMatrices>
    { }
}
