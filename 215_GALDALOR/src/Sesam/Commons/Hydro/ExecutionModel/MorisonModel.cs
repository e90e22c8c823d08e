using System.Collections.Generic;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Hydro.Analysis.ElementModel;
using GALDALOR.Sesam.Commons.Geometry.Evaluation;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel.Contexts;

namespace GALDALOR.Sesam.Commons.Hydro.ExecutionModel
{
    /// <summary>
    /// A Morison model: the beams of a structure whose buoyancy is taken from their sections.
    /// </summary>
    public class MorisonModel : FemModel
    {
        public MorisonModel()
        {
        }

        public MorisonModel(SuperElementModel model) : base(model)
        {
        }

        /// <summary>
        /// Sections whose beams give no buoyancy (handled as slender members).
        /// </summary>
        public List<MorionsSectionData> NonBuoyancySectionList { get; set; }

        /// <summary>
        /// Buoyant spheres added to the model.
        /// </summary>
        public List<SphereData> BuoyancySphereList { get; set; }

        /// <summary>
        /// Integrates the buoyancy of the beams, moved by the translation.
        /// </summary>
        public IVolumeIntegrator GetVolumeIntegrator()
        {
            return new MorisonModelVolumeIntegrator(GetModel(), false, false, GetTranslation());
        }
    }
}
