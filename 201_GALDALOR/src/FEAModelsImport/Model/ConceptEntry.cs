using GALDALOR.Commons.SurfaceConcepts;
using OBBEBEX.Commons.FEA.Model;

namespace FEAModelsImport.Model
{
    /// <summary>
    /// A surface made by the FEA model import and the plates of the model it was made from.
    /// </summary>
    public class ConceptEntry
    {
        public SurfaceConceptBase SurfaceConcept { get; set; }

        public List<Element> Elements { get; set; }
    }
}
